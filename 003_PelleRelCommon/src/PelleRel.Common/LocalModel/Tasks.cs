/*
 * Realm-persisted task record keyed by Code. The UI-task constructor copies the task's Description
 * into Data, along with its service and safety notes, so each stored task holds four strings taken
 * from one UITask.
 */
using Realms;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;

namespace PelleRel.Common.LocalModel
{
    public class Tasks : RealmObject,ICodeData,ITasks
    {
        [PrimaryKey, Preserve]
        public string Code { get; set; }
        [Preserve]
        public string Data { get; set; }
        [Preserve]
        public string ServiceNotes { get; set; }
        [Preserve]
        public string SafetyNotes { get; set; }
        [Preserve]
        public Tasks()
        {
        }

        public Tasks(UITask _UiTask)
        {
            Code = _UiTask.Code;
            Data = _UiTask.Description;
            ServiceNotes = _UiTask.ServiceNotes;
            SafetyNotes = _UiTask.SafetyNotes;
        }
    }
}
