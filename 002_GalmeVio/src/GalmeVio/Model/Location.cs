using GalmeVio.Domain;
using System;

namespace GalmeVio.Model
{
    /// <summary>
    /// A location for all those employees out there somewhere.
    /// </summary>
    public class Location : ILocation, ICodeEntity
    {
        /// <summary>
        /// (S_Code) Site Code.
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }

        /// <summary>
        /// (L_Folder) The site's folder.
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }

        /// <summary>
        /// (S_Description) Site Description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// (S_Address1) Line1 of Address.
        /// </summary>
        [DataMapping("S_Address1")]
        public string Address1 { get; set; }

        /// <summary>
        /// (S_Address2) Line2 of Address.
        /// </summary>
        [DataMapping("S_Address2")]
        public string Address2 { get; set; }

        /// <summary>
        /// (S_Address3) Line3 of Address.
        /// </summary>
        [DataMapping("S_Address3")]
        public string Address3 { get; set; }

        /// <summary>
        /// (S_PostCode) Post code.
        /// </summary>
        [DataMapping("S_PostCode")]
        public string Postcode { get; set; }

        /// <summary>
        /// (S_City) Town/City.
        /// </summary>
        [DataMapping("S_City")]
        public string City { get; set; }

        /// <summary>
        /// (S_State) State/County.
        /// </summary>
        [DataMapping("S_State")]
        public string State { get; set; }

        /// <summary>
        /// (S_Country) Country.
        /// </summary>
        [DataMapping("S_Country")]
        public string Country { get; set; }

        /// <summary>
        /// (S_ContactName) Contact.
        /// </summary>
        [DataMapping("S_ContactName")]
        public string ContactName { get; set; }

        /// <summary>
        /// (S_ContactPosition) Position.
        /// </summary>
        [DataMapping("S_ContactPosition")]
        public string ContactPosition { get; set; }

        /// <summary>
        /// (S_PhoneNumber) Phone number.
        /// </summary>
        [DataMapping("S_PhoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// (S_Mobile) Mobile number.
        /// </summary>
        [DataMapping("S_Mobile")]
        public string CellNumber { get; set; }

        /// <summary>
        /// (S_Email) Email.
        /// </summary>
        [DataMapping("S_Email")]
        public string Email { get; set; }

        /// <summary>
        /// (S_User1) Extra field.
        /// </summary>
        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }

        /// <summary>
        /// (S_User2) Extra field.
        /// </summary>
        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        /// <summary>
        /// (S_FolderCode) 
        /// </summary>
        [DataMapping("S_FolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string FolderCode { get; set; }

        /// <summary>
        /// (S_FolderName) 
        /// </summary>
        [DataMapping("S_FolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string FolderDescription { get; set; }

        /// <summary>
        /// (S_URL) Web site.
        /// </summary>
        [DataMapping("S_URL")]
        public string WebSite { get; set; }

        /// <summary>
        /// (S_FTP) FTP info.
        /// </summary>
        [DataMapping("S_FTP")]
        public string Ftp { get; set; }

        /// <summary>
        /// (G_Latitude) GPS value.
        /// </summary>
        [DataMapping("G_Latitude")]
        public double? Latitude { get; set; }

        /// <summary>
        /// (G_Longitude) GPS value.
        /// </summary>
        [DataMapping("G_Longitude")]
        public double? Longitude { get; set; }

        /// <summary>
        /// (F_Altitude) GPS value.
        /// </summary>
        [DataMapping("F_Altitude")]
        public double? Altitude { get; set; }

        /// <summary>
        /// (S_RFID) RFID UID.
        /// </summary>
        [DataMapping("S_RFID")]
        public string RFID { get; set; }

        /// <summary>
        /// (S_Barcode) Barcode.
        /// </summary>
        [DataMapping("S_Barcode")]
        public string Barcode { get; set; }

        /// <summary>
        /// (S_Fax) Fax.
        /// </summary>
        [DataMapping("S_Fax")]
        public string Fax { get; set; }

        /// <summary>
        /// (S_EntityType) The preset's class S_ClassCode.
        /// </summary>
        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }

        /// <summary>
        /// (S_EntityTypeName) The preset's class long description.
        /// </summary>
        [DataMapping("S_EntityTypeName")]
        [ChildModel("PresetClass")]
        public string PresetClass { get; set; }

        /// <summary>
        /// (S_ParentFolderCode) The parent's folder code.
        /// </summary>
        [DataMapping("S_ParentFolderCode")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ParentFolderCode { get; set; }

        /// <summary>
        /// (S_ParentFolderName) The parent's folder description.
        /// </summary>
        [DataMapping("S_ParentFolderName")]
        [ChildModel("LocationFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ParentFolder { get; set; }

        /// <summary>
        /// (S_Title) The personal title prefix such as MR.
        /// </summary>
        [DataMapping("S_Title")]
        public string Salutation { get; set; }

        /// <summary>
        /// (D_LastChDate) Date of last change.
        /// </summary>
        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }

        /// <summary>
        /// (T_LastChTime) Time of last change.
        /// </summary>
        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }

        /// <summary>
        /// (S_ContactDept) The contact's department.
        /// </summary>
        [DataMapping("S_ContactDept")]
        public string ContactDept { get; set; }

        /// <summary>
        /// (S_ImageName)
        /// </summary>
        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }

        /// <summary>
        /// (D_CreateDate) Date created.
        /// </summary>
        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// (S_CreateUser) User who created.
        /// </summary>
        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }

        /// <summary>
        /// (S_LastChUser) User who edited last.
        /// </summary>
        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }
    }
}
