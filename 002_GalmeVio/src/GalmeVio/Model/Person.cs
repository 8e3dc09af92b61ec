using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A person/site/entity record
    /// </summary>
    public class Person : IPerson, ICodeEntity
    {
        /// <summary>
        /// Entity Code
        /// </summary>
        [DataMapping("S_Code", true)]
        public string Code { get; set; }

        /// <summary>
        /// Folder ID number
        /// </summary>
        [DataMapping("L_Folder")]
        public long FolderId { get; set; }

        /// <summary>
        /// Name/description
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// Address line 1
        /// </summary>
        [DataMapping("S_Address1")]
        public string Address1 { get; set; }

        /// <summary>
        /// Address line 2
        /// </summary>
        [DataMapping("S_Address2")]
        public string Address2 { get; set; }

        /// <summary>
        /// Address line 3
        /// </summary>
        [DataMapping("S_Address3")]
        public string Address3 { get; set; }

        /// <summary>
        /// Post/Zip code
        /// </summary>
        [DataMapping("S_PostCode")]
        public string Postcode { get; set; }

        /// <summary>
        /// City/village
        /// </summary>
        [DataMapping("S_City")]
        public string City { get; set; }

        /// <summary>
        /// State/province
        /// </summary>
        [DataMapping("S_State")]
        public string State { get; set; }

        /// <summary>
        /// Country
        /// </summary>
        [DataMapping("S_Country")]
        public string Country { get; set; }

        /// <summary>
        /// Contact person's name
        /// </summary>
        [DataMapping("S_ContactName")]
        public string ContactName { get; set; }

        /// <summary>
        /// Contact person's position
        /// </summary>
        [DataMapping("S_ContactPosition")]
        public string ContactPosition { get; set; }

        /// <summary>
        /// Phone number
        /// </summary>
        [DataMapping("S_PhoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Cell/Mobile number
        /// </summary>
        [DataMapping("S_Mobile")]
        public string CellNumber { get; set; }

        /// <summary>
        /// Email address
        /// </summary>
        [DataMapping("S_Email")]
        public string Email { get; set; }

        /// <summary>
        /// Entity type
        /// </summary>
        [DataMapping("S_EntityType")]
        public string EntityType { get; set; }

        /// <summary>
        /// User-defined code 1
        /// </summary>
        [DataMapping("S_User1")]
        public string UserKey1 { get; set; }

        /// <summary>
        /// User-defined code 2
        /// </summary>
        [DataMapping("S_User2")]
        public string UserKey2 { get; set; }

        /// <summary>
        /// Folder Code
        /// </summary>
        [DataMapping("S_FolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string FolderCode { get; set; }

        /// <summary>
        /// Folder Name
        /// </summary>
        [DataMapping("S_FolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string FolderDescription { get; set; }

        /// <summary>
        /// Web Site URL
        /// </summary>
        [DataMapping("S_URL")]
        public string WebSite { get; set; }

        /// <summary>
        /// Ftp repository URL
        /// </summary>
        [DataMapping("S_FTP")]
        public string Ftp { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        [DataMapping("G_Latitude")]
        public double? Latitude { get; set; }

        /// <summary>
        /// Longitude
        /// </summary>
        [DataMapping("G_Longitude")]
        public double? Longitude { get; set; }

        /// <summary>
        /// Elevation / metres
        /// </summary>
        [DataMapping("F_Altitude")]
        public double? Altitude { get; set; }

        /// <summary>
        /// RFID tag number
        /// </summary>
        [DataMapping("S_RFID")]
        public string RFID { get; set; }

        /// <summary>
        /// Barcode number
        /// </summary>
        [DataMapping("S_Barcode")]
        public string Barcode { get; set; }

        /// <summary>
        /// Fax number
        /// </summary>
        [DataMapping("S_Fax")]
        public string Fax { get; set; }

        /// <summary>
        /// Cost centre code
        /// </summary>
        [DataMapping("S_CostCentre")]
        public string CostCentreCode { get; set; }

        /// <summary>
        /// Cost centre
        /// </summary>
        [DataMapping("S_CostCentreName")]
        [ChildModel("CostCentre")]
        [PreferredUiDisplay("selectlist")]
        public string CostCentre { get; set; }

        /// <summary>
        /// Location
        /// </summary>
        [DataMapping("S_Location")]
        public string LocationCode { get; set; }

        /// <summary>
        /// Display name shown for LocationCode. ChildModel("Location") ties it to the Location
        /// model, and "selectlist" asks for a list picker.
        /// </summary>
        [DataMapping("S_LocationName")]
        [ChildModel("Location")]
        [PreferredUiDisplay("selectlist")]
        public string Location { get; set; }

        /// <summary>
        /// Code half of the supplier pair. Supplier below holds the matching name.
        /// </summary>
        [DataMapping("S_Supplier")]
        public string SupplierCode { get; set; }
        /// <summary>
        /// Name of the supplier identified by SupplierCode, linked through the Supplier child model
        /// and shown as a list picker.
        /// </summary>
        [DataMapping("S_SupplierName")]
        [ChildModel("Supplier")]
        [PreferredUiDisplay("selectlist")]
        public string Supplier { get; set; }
        /// <summary>
        /// Maps the same S_EntityType column as EntityType, so both properties are bound to one
        /// column. Changing either mapping leaves the other still reading S_EntityType.
        /// </summary>
        [DataMapping("S_EntityType")]
        public string PresetClassCode { get; set; }
        /// <summary>
        /// Unlike the other child-model name fields, this one has no PreferredUiDisplay, so no
        /// control class is requested.
        /// </summary>
        [DataMapping("S_EntityTypeName")]
        [ChildModel("PresetClass")]
        public string PresetClass { get; set; }
        /// <summary>
        /// Uses the same PersonFolder child model and "selectFolderCode" control as FolderCode, but
        /// for the parent folder.
        /// </summary>
        [DataMapping("S_ParentFolderCode")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolderCode")]
        public string ParentFolderCode { get; set; }
        /// <summary>
        /// Parent folder name, paired with ParentFolderCode in the same way FolderDescription pairs
        /// with FolderCode.
        /// </summary>
        [DataMapping("S_ParentFolderName")]
        [ChildModel("PersonFolder")]
        [PreferredUiDisplay("selectFolder")]
        public string ParentFolder { get; set; }
        /// <summary>
        /// Maps the S_Title column; the property name differs from the column name.
        /// </summary>
        [DataMapping("S_Title")]
        public string Salutation { get; set; }
        /// <summary>
        /// The last change is stored as two nullable columns, a date and a separate time. Each gets
        /// its own picker class.
        /// </summary>
        [DataMapping("D_LastChDate")]
        [PreferredUiDisplay("selectdate")]
        public DateTime? LastChangeDate { get; set; }
        /// <summary>
        /// Time half of the last change. It is read and shown independently of LastChangeDate.
        /// </summary>
        [DataMapping("T_LastChTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LastChangeTime { get; set; }
        [DataMapping("S_ContactDept")]
        public string ContactDept { get; set; }
        [DataMapping("S_ImageName")]
        public string ImageName { get; set; }
        /// <summary>
        /// Creation has only a date column, with no time partner and no UI display hint.
        /// </summary>
        [DataMapping("D_CreateDate")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// User code that created the record; LastChUser below records the most recent editor.
        /// </summary>
        [DataMapping("S_CreateUser")]
        public string CreateUser { get; set; }
        [DataMapping("S_LastChUser")]
        public string LastChUser { get; set; }
    }
}
