using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Column names come from the DataMapping attributes, not from property names, so
    /// PresetClassCode maps to S_EntityType and EstimatedLife maps to L_Life.
    /// </summary>
    public class AssetType : IAssetType
    {
        #region primary identifiers

        /// <summary>
        /// The second argument marks S_Code as the key field, which DataMapping exposes as
        /// IsMandatory.
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }
        #endregion

        #region Hierarchy basics
        /// <summary>
        /// Primary identifier for the parent folder that this item is within.
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }

        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// The FolderCode (hierarchy) within which the item will sit.
        /// </summary>
        [DataMapping("S_FolderCode")]
        public string FolderCode { get; set; }

        /// <summary>
        /// The description of the hierarchy/folder code that the item will sit within.
        /// (this value is derived from the database).
        /// </summary>
        [DataMapping("S_FolderName")]
        public string FolderDescription { get; set; }

        /// <summary>
        /// EstimatedLife is nullable, so a missing life value stays distinct from zero.
        /// </summary>
        [DataMapping("L_Life")]
        public int? EstimatedLife { get; set; }

        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }

        [DataMapping("S_EntityTypeName")]
        public string PresetClass { get; set; }

        /// <summary>
        /// ParentFolderCode is the heirarchy structure that the folder code (heirarchy) will sit within.
        /// </summary>
        [DataMapping("S_ParentFolderCode")]
        public string ParentFolderCode { get; set; }

        /// <summary>
        /// The description of the ParentFolderCode
        /// This value is derived from the database and is NOT usable to create a hierarchy relationship.
        /// (use ParentFolderCode instead).
        /// </summary>
        [DataMapping("S_ParentFolderName")]
        public string ParentFolder { get; set; }

        /// <summary>
        /// The date and time of the last change are held in two separate columns and properties.
        /// </summary>
        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }

        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }
        #endregion

        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }

        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        #region non nullable

        /// <summary>
        /// IsLinear is a plain bool, so an unset value reads as false.
        /// </summary>
        [DataMapping("Y_Linear")]
        [PreferredUiDisplay("droplist")]
        public bool IsLinear { get; set; }

        #endregion
    }
}
