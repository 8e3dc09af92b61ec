/*
 * Holds the data for one asset as shown in the mobile UI: identity and descriptive text, linked
 * product, type, condition, cost centre, location, person and supplier objects, audit and offline
 * flags, RFID data and issue and return dates. Beyond property storage it has only a parameterless
 * constructor and a copy constructor that assigns most properties from another instance. Dates and
 * times are kept as plain strings, so this class does no parsing.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Display UI Asset class.
    /// </summary>
    public class UIAsset : IUiAsset, IUIModelBase
    {
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public UIAsset()
        {
        }

        /// <summary>
        /// Constructor for copy (e.g. cloning).
        /// </summary>
        public UIAsset(UIAsset toCopy)
        {
            // toCopy must not be null, because the first read of Code would throw a
            // NullReferenceException. Every assignment is a plain one, so reference-typed members
            // end up shared with the source rather than duplicated.
            Code = toCopy.Code;
            Description = toCopy.Description;
            Barcode = toCopy.Barcode;
            SerialNumber = toCopy.SerialNumber;
            Product = toCopy.Product;
            AssetType = toCopy.AssetType;
            Condition = toCopy.Condition;
            CostCentre = toCopy.CostCentre;
            Location = toCopy.Location;
            DefLocation = toCopy.DefLocation;
            Person = toCopy.Person;
            DefPerson = toCopy.DefPerson;
            Status = toCopy.Status;
            // Files, and below it GlobalPresets, Presets and Custom, copy only the list reference,
            // so adding or removing items through the copy also changes the source's list.
            Files = toCopy.Files;
            LastAuditDate = toCopy.LastAuditDate;
            GlobalPresets = toCopy.GlobalPresets;
            Presets = toCopy.Presets;
            // GPSLocation and the separate Latitude and Longitude doubles are copied
            // independently, and nothing here keeps them in step.
            GPSLocation = toCopy.GPSLocation;
            Latitude = toCopy.Latitude;
            Longitude = toCopy.Longitude;
            UserKey1 = toCopy.UserKey1;
            UserKey2 = toCopy.UserKey2;
            UserDate1 = toCopy.UserDate1;
            UserDate2 = toCopy.UserDate2;
            Supplier = toCopy.Supplier;
            ActualDateTime = toCopy.ActualDateTime;
            ApiClientReference = toCopy.ApiClientReference;
            Custom = toCopy.Custom;
            AuditType = toCopy.AuditType;
            MovementSetting = toCopy.MovementSetting;
            UpdateType = toCopy.UpdateType;
            // The offline flags and time carry over unchanged, so a copy keeps the source's
            // pending offline state.
            OfflineUpdate = toCopy.OfflineUpdate;
            OfflineInsert = toCopy.OfflineInsert;
            OfflineTime = toCopy.OfflineTime;
            RFID = toCopy.RFID;
            IsRFIDASCII = toCopy.IsRFIDASCII;
            MoreText = toCopy.MoreText;
            IssueDate = toCopy.IssueDate;
            IssueTime = toCopy.IssueTime;
            ReturnDate = toCopy.ReturnDate;
            ReturnTime = toCopy.ReturnTime;
        }

        public string Barcode { get; set; }
        public string SerialNumber { get; set; }
        public UIAssetProduct Product { get; set; }
        public UICondition Condition { get; set; }
        public UICostCentre CostCentre { get; set; }
        public UILocation Location { get; set; }
        public UILocation DefLocation { get; set; }
        public UIPerson Person { get; set; }
        public UIPerson DefPerson { get; set; }
        public UIGPSLocation GPSLocation { get; set; }
        /// <summary>
        /// Reads as 0 when never set, since double is a value type.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// User  field 1
        /// </summary>
        public string UserKey1 { get; set; }
        /// <summary>
        /// User  field 2
        /// </summary>
        public string UserKey2 { get; set; }
        /// <summary>
        /// User  field 3
        /// </summary>
        public string UserDate1 { get; set; }
        /// <summary>
        /// User  field 4
        /// </summary>
        public string UserDate2 { get; set; }
        public UISupplier Supplier { get; set; }
        public string ActualDateTime { get; set; }
        public string ApiClientReference { get; set; }
        public MovementSetting MovementSetting { get; set; }
        public bool OfflineUpdate { get; set; }
        public bool OfflineInsert { get; set; }
        /// <summary>
        /// Stored as a string, like the other date and time fields here, and nothing in this class
        /// validates or parses it.
        /// </summary>
        public string OfflineTime { get; set; }
        /// <summary>
        /// The copy constructor does not assign this, so a copy starts with it at its default
        /// value.
        /// </summary>
        public issueOrReturnPayload issueOrReturnPayload { get; set; }
        public string RFID { get; set; }
        public bool IsRFIDASCII { get; set; }
        public string MoreText { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public UIAssetType AssetType { get; set; }
        public UIAssetStatus Status { get; set; }
        public IList<UIFile> Files { get; set; }
        public string LastAuditDate { get; set; }
        public IList<UIPreset> GlobalPresets { get; set; }
        public IList<UIPreset> Presets { get; set; }
        public string IssueDate { get; set; }
        public string IssueTime { get; set; }
        public string ReturnDate { get; set; }
        public string ReturnTime { get; set; }

        public List<CustomItem> Custom { get; set; }
        public string AuditType { get; set; }
        public string UpdateType { get; set; }
    }
}
