/*
 * Holds one supplier record: code, folder placement, postal address, contact person and channels,
 * geographic position, identifiers such as barcode and RFID, a preset class, and create and change
 * users. Every property is an auto-property tagged with a DataMapping name. There is no
 * constructor logic, so strings and nullable numbers start as null and FolderId starts at 0.
 */
using System;
using GalmeVio.Domain;


// ReSharper disable StringLiteralTypo

namespace GalmeVio.Model
{
    public class Supplier :
        ISupplier,
        ICodeEntity
    {
        /// <summary>
        /// Code is the only property here whose DataMapping passes true as a second argument, the
        /// same as StockData's Code.
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }
        [DataMapping("S_Description")]
        public string Description { get; set; }
        [DataMapping("S_Address1")]
        public string Address1 { get; set; }
        [DataMapping("S_Address2")]
        public string Address2 { get; set; }
        [DataMapping("S_Address3")]
        public string Address3 { get; set; }
        [DataMapping("S_PostCode")]
        public string Postcode { get; set; }
        [DataMapping("S_City")]
        public string City { get; set; }
        [DataMapping("S_State")]
        public string State { get; set; }
        [DataMapping("S_Country")]
        public string Country { get; set; }
        [DataMapping("S_ContactName")]
        public string ContactName { get; set; }
        [DataMapping("S_ContactPosition")]
        public string ContactPosition { get; set; }
        [DataMapping("S_PhoneNumber")]
        public string PhoneNumber { get; set; }
        [DataMapping("S_Mobile")]
        public string CellNumber { get; set; }
        [DataMapping("S_Email")]
        public string Email { get; set; }
        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }
        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        /// <summary>
        /// This folder pair and the parent-folder pair below both use ChildModel("SupplierFolder"),
        /// with selectFolderCode on the code and selectFolder on the name, so the two pairs carry
        /// identical hints.
        /// </summary>
        [DataMapping("S_FolderCode"),ChildModel("SupplierFolder"), PreferredUiDisplay("selectFolderCode")]
        public string FolderCode { get; set; }

        [DataMapping("S_FolderName"),ChildModel("SupplierFolder"), PreferredUiDisplay("selectFolder")]
        public string FolderDescription { get; set; }

        [DataMapping("S_URL")]
        public string WebSite { get; set; }
        [DataMapping("S_FTP")]
        public string Ftp { get; set; }
        /// <summary>
        /// Latitude and Longitude use the G_ prefix and Altitude uses the F_ prefix, but all three
        /// are double? and stay null when no position is set.
        /// </summary>
        [DataMapping("G_Latitude")]
        public double? Latitude { get; set; }
        [DataMapping("G_Longitude")]
        public double? Longitude { get; set; }
        [DataMapping("F_Altitude")]
        public double? Altitude { get; set; }
        [DataMapping("S_RFID")]
        public string RFID { get; set; }
        [DataMapping("S_Barcode")]
        public string Barcode { get; set; }
        [DataMapping("S_Fax")]
        public string Fax { get; set; }

        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }
        /// <summary>
        /// PresetClass carries ChildModel("PresetClass") while PresetClassCode has no hint, the
        /// same split StockTypeData uses for its S_EntityType pair.
        /// </summary>
        [DataMapping("S_EntityTypeName"), ChildModel("PresetClass")]
        public string PresetClass { get; set; }
        [DataMapping("S_ParentFolderCode"), ChildModel("SupplierFolder"), PreferredUiDisplay("selectFolderCode")]
        public string ParentFolderCode { get; set; }
        [DataMapping("S_ParentFolderName"), ChildModel("SupplierFolder"), PreferredUiDisplay("selectFolder")]
        public string ParentFolder { get; set; }
        [DataMapping("S_Title")]
        public string Salutation { get; set; }
        [DataMapping("S_ContactDept")]
        public string ContactDept { get; set; }
        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }
        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }
        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }
    }
}
