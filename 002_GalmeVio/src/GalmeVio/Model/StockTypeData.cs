/*
 * Holds a stock type record: its code and description, the folder and parent folder it sits in,
 * user keys, a preset class, an image name, and create and change audit stamps. Each of these is
 * tagged with a DataMapping name.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class StockTypeData :
        IStockType,
        ICodeEntity
    {
        [DataMapping("S_Code")]
        public string Code { get; set; }
        /// <summary>
        /// FolderId is a non-nullable long, so an unset folder reads as 0.
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }
        [DataMapping("S_Description")]
        public string Description { get; set; }
        [DataMapping("S_FolderCode")]
        public string FolderCode { get; set; }
        [DataMapping("S_FolderName")]
        public string FolderDescription { get; set; }
        [DataMapping("S_ParentFolderCode")]
        public string ParentFolderCode { get; set; }
        [DataMapping("S_ParentFolderName")]
        public string ParentFolder { get; set; }
        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }
        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }
        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }
        /// <summary>
        /// Only PresetClass carries a ChildModel; the code half of the pair, mapped to
        /// S_EntityType, has none.
        /// </summary>
        [DataMapping("S_EntityTypeName"), ChildModel("PresetClass")]
        public string PresetClass { get; set; }
        [DataMapping("Y_UseIntegers")]
        public bool IsUseIntegers { get; set; }
        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }
        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }
        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }
        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }
        /// <summary>
        /// The last change is split into a date property and a time property, each with its own
        /// picker hint. CreateDate has no time partner and no hint.
        /// </summary>
        [DataMapping("D_LastChDate"),PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }
        [DataMapping("T_LastChTime"),PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }
    }
}
