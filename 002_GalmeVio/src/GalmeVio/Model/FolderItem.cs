using GalmeVio.Domain;
using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// The result of SearchManager.ListFolders, with code, description and folder info.
    /// </summary>
    public class FolderItem : IFolder, ICodeEntity
    {
        /// <summary>
        /// (L_Folder) This item's database ID.
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderID { get; set; }

        /// <summary>
        /// (S_FolderCode) The item Code (may be full folder path).
        /// </summary>
        [DataMapping("S_FolderCode")]
        public string Code { get; set; }

        /// <summary>
        /// (S_Description) The record's description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// (L_Parent) The parent folder's database ID.
        /// </summary>
        [DataMapping("L_Parent")]
        public long ParentFolderID { get; set; }

        /// <summary>
        /// (S_ParentCode) The parent folder's Code (may be a parent folder path).
        /// </summary>
        [DataMapping("S_ParentCode")]
        public string ParentFolderCode { get; set; }

        /// <summary>
        /// (S_ParentName) The parent folder's description.
        /// </summary>
        [DataMapping("S_ParentName")]
        public string ParentFolder { get; set; }

        /// <summary>
        /// Child folders.
        /// </summary>
        public List<IFolder> FolderChildren { get; set; }

        /// <summary>
        /// (S_Floor) The folder's floor number.
        /// </summary>
        [DataMapping("S_Floor")]
        public string FloorNumber { get; set; }

        /// <summary>
        /// (D_LastChDate) Date last changed.
        /// </summary>
        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }

        /// <summary>
        /// (T_LastChTime) Time last changed.
        /// </summary>
        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }

        /// <summary>
        /// Number of items in the folder.
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// What is in this folder, ASSETTYPE, etc.
        /// </summary>
        public string HcType { get; set; }
        

        /// <summary>
        /// Initialise the fields.
        /// </summary>
        public FolderItem()
        {
            // Every string is set to "" instead of being left null, so callers can compare or
            // concatenate codes and descriptions without null checks. The zero IDs equal the
            // default and mean no database row or parent has been assigned.
            this.FolderID = 0;
            this.Code = "";
            this.Description = "";
            this.ParentFolderID = 0;
            this.ParentFolderCode = "";
            this.ParentFolder = "";
            // Children start as an empty list so a tree builder can add to it directly. ItemCount,
            // HcType and the change date and time are not set here, so they stay 0, null, null and
            // null.
            this.FolderChildren = new List<IFolder>();
            this.FloorNumber = "";
        }
    }
}
