/*
 * Keeps a work order preset class and its preset questions in Realm, so it can be listed and
 * picked. Data holds the description, and every display property returns it. CreatePresetFields
 * reads PresetQuestions, IsGlobal and Data to build one form field per question.
 */
using System.Collections.Generic;
using BRARENEX.MobileBase.Interface;
using GalmeVio.UI.Mobile;
using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// A preset class of the work order records with its questions (Data is its description)
    /// </summary>
    [Preserve(AllMembers = true)]
    public class WorkOrderPresetClasses : RealmObject, IPresetClasses, IListableEntity
    {
        [PrimaryKey]
        public string Code { get; set; }
        public string Data { get; set; }
        public bool IsGlobal { get; set; }
        /// <summary>
        /// A get-only list managed by Realm. The constructor from UiPresetClass leaves it empty, so
        /// questions have to be added to it afterwards.
        /// </summary>
        public IList<PresetQuestion> PresetQuestions { get; }

        public WorkOrderPresetClasses()
        {

        }

        public WorkOrderPresetClasses(UiPresetClass _PresetClass)
        {
            Code = _PresetClass.Code;
            Data = _PresetClass.Description;
            IsGlobal = _PresetClass.IsGlobal;
        }

        public override string ToString() { return Data; }
        public string DisplayName { get { return Data; } }
        public string Description { get { return Data; } }
        public string HierarchyName { get { return Data; } }
        /// <summary>
        /// Has no barcode: always an empty string.
        /// </summary>
        public string Barcode { get { return string.Empty; } }

        public bool IsSelectable { get { return true; } }

        /// <summary>
        /// The type name, as produced by nameof.
        /// </summary>
        public string EntityTypeAbbr { get { return nameof(WorkOrderPresetClasses); } }
    }
}
