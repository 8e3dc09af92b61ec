/*
 * Holds a problem type record as mapped auto-properties. These cover its code, the folder it sits
 * in (by numeric id and by code and name), the parent folder, create and last-change audit fields,
 * and default engineer, priority, escalation and notify values. Apart from the date and time
 * pickers, no property carries ChildModel or PreferredUiDisplay. Each code and its name are set
 * independently.
 */
using GalmeVio.Domain;
using System;

namespace GalmeVio.Model
{
    public class ProblemType :

        IProblemType,
        ICodeEntity

    {
        #region ICodeEntity

        [DataMapping("S_Code", true)]
        public string Code { get; set; }


        #endregion ICodeEntity

        /// <summary>
        /// A non-nullable long, so an unassigned folder reads 0. FolderCode and FolderDescription
        /// are separate strings and are not derived from this id.
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }


        [DataMapping("S_Description")]
        public string Description { get; set; }


        [DataMapping("S_FolderCode")]
        public string FolderCode { get; set; }


        [DataMapping("S_FolderName")]
        public string FolderDescription { get; set; }


        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }


        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }


        [DataMapping("S_DefaultEngineer")]
        public string DefaultEngineer { get; set; }


        [DataMapping("S_DefaultEngineerName")]
        public string DefaultEngineerName { get; set; }


        /// <summary>
        /// The only property in this class without a DataMapping.
        /// </summary>
        public string ActionTypeGroup { get; set; }


        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }


        [DataMapping("S_EntityTypeName")]
        public string PresetClass { get; set; }


        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }


        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }


        [DataMapping("S_Escalation")]
        public string EscalationCode { get; set; }


        [DataMapping("S_EscalationName")]
        public string Escalation { get; set; }


        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }


        [DataMapping("S_Notify")]
        public string Notify { get; set; }


        [DataMapping("S_NotifyName")]
        public string NotifyName { get; set; }


        [DataMapping("S_ParentFolderCode")]
        public string ParentFolderCode { get; set; }


        [DataMapping("S_ParentFolderName")]
        public string ParentFolder { get; set; }


        /// <summary>
        /// Here Priority holds the S_Priority code and PriorityName holds the name, whereas in
        /// ProblemData Priority is the name.
        /// </summary>
        [DataMapping("S_Priority")]
        public string Priority { get; set; }


        [DataMapping("S_PriorityName")]
        public string PriorityName { get; set; }


        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }


        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

    }
}
