/*
 * Cost centre record whose properties map to database columns through DataMapping, with folder
 * fields placing it in a hierarchy of CostCentreFolder nodes. ChildModel attributes name a related
 * model type, and PreferredUiDisplay suggests an editor; both are given as plain strings. In this
 * class, S_ columns back string properties, D_ and T_ columns back nullable DateTime, and F_ and
 * G_ columns back nullable doubles.
 */
using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class CostCentre : ICostCentre
    {
        #region primary identifiers

        /// <summary>
        /// The true second argument makes IsMandatory return true, and this is the only DataMapping
        /// in the class that sets it.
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
        [ChildModel("CostCentreFolder")]
        [DataMapping("S_FolderCode")]
        [PreferredUiDisplay("selectFolderCode")]
        public string FolderCode { get; set; }

        /// <summary>
        /// The description of the hierarchy/folder code that the item will sit within.
        /// (this value is derived from the database).
        /// </summary>
        [ChildModel("CostCentreFolder")]
        [DataMapping("S_FolderName")]
        [PreferredUiDisplay("selectFolder")]
        public string FolderDescription { get; set; }

        /// <summary>
        /// ParentFolderCode is the heirarchy structure that the folder code (heirarchy) will sit within.
        /// </summary>
        [ChildModel("CostCentreFolder")]
        [DataMapping("S_ParentFolderCode")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ParentFolderCode { get; set; }

        /// <summary>
        /// The description of the ParentFolderCode
        /// This value is derived from the database and is NOT usable to create a hierarchy relationship.
        /// (use ParentFolderCode instead).
        /// </summary>
        [ChildModel("CostCentreFolder")]
        [PreferredUiDisplay("selectFolder")]
        [DataMapping("S_ParentFolderName")]
        public string ParentFolder { get; set; }
        #endregion

        /// <summary>
        /// Address lines, postcode, city, state and country map one-to-one to their S_ columns,
        /// with no UI hints.
        /// </summary>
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

        /// <summary>
        /// CellNumber reads the S_Mobile column, so the property name and the column name differ
        /// here.
        /// </summary>
        [DataMapping("S_Mobile")]
        public string CellNumber { get; set; }

        [DataMapping("S_Email")]
        public string Email { get; set; }

        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }

        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        #region non nullable

        /// <summary>
        /// WebSite maps to S_URL, and Ftp maps to S_FTP.
        /// </summary>
        [DataMapping("S_URL")]
        public string WebSite { get; set; }

        [DataMapping("S_FTP")]
        public string Ftp { get; set; }

        /// <summary>
        /// Latitude and Longitude use G_ columns, while Altitude uses an F_ column; all three are
        /// nullable doubles, so a missing coordinate stays distinct from zero.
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

        /// <summary>
        /// PresetClassCode holds the code, and the name sits in PresetClass, which is the only one
        /// of the pair tagged with ChildModel.
        /// </summary>
        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }

        [ChildModel("PresetClass")]
        [DataMapping("S_EntityTypeName")]
        public string PresetClass { get; set; }

        /// <summary>
        /// Salutation is stored in the S_Title column.
        /// </summary>
        [DataMapping("S_Title")]
        public string Salutation { get; set; }

        #endregion

        /// <summary>
        /// Last change date and time come from separate columns, each with its own UI hint:
        /// selectdate and selecttime.
        /// </summary>
        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }

        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }

        #region non nullable

        [DataMapping("S_ContactDept")]
        public string ContactDept { get; set; }

        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }

        /// <summary>
        /// CreateDate carries no PreferredUiDisplay, unlike LastChangeDate.
        /// </summary>
        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// CreateUser and LastChUser hold user names as plain strings from their S_ columns.
        /// </summary>
        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }

        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }
        #endregion
    }
}
