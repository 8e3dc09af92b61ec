/*
 * Holds the values needed to create an asset, built either empty or by copying from a UIAsset.
 * Product, type, condition, person, location and cost centre are kept as nested objects, alongside
 * a default person and location, coordinates, user fields and RFID data.
 */
namespace GalmeVio.UI.Mobile
{
    public class UiAssetCreate : IUIModelBase
    {
        public UiAssetCreate()
        {

        }

        /// <summary>
        /// Nested objects are assigned by reference, so the new instance and toCopy share the same
        /// product, type, condition, person, location and cost centre objects; a change made
        /// through either is seen by both.
        /// </summary>
        public UiAssetCreate(UIAsset toCopy)
        {
            Code = toCopy.Code;
            Description = toCopy.Description;
            
            Barcode = toCopy.Barcode;
            SerialNumber = toCopy.SerialNumber;
            AssetType = toCopy.AssetType;
            Product = toCopy.Product;
            AssetType = toCopy.AssetType;
            Condition = toCopy.Condition;
            Person = toCopy.Person;
            DefPerson = toCopy.DefPerson;
            Location = toCopy.Location;
            DefLocation = toCopy.DefLocation;

            CostCentre = toCopy.CostCentre;

            // Latitude and Longitude are doubles, so an instance from the parameterless
            // constructor holds 0 for both rather than a missing value.
            Latitude = toCopy.Latitude;
            Longitude = toCopy.Longitude;
            UserKey1 = toCopy.UserKey1;
            UserKey2 = toCopy.UserKey2;
            UserDate1 = toCopy.UserDate1;
            UserDate2 = toCopy.UserDate2;
            RFID = toCopy.RFID;
            IsRFIDASCII = toCopy.IsRFIDASCII;
            ActualDateTime = toCopy.ActualDateTime;
            ApiClientReference = toCopy.ApiClientReference;
        }


        public string Barcode { get; set; }

        public string SerialNumber { get; set; }

        public UIAssetProduct Product { get; set; }

        public UIAssetType AssetType { get; set; }

        public UICondition Condition { get; set; }

        public UIPerson Person { get; set; }

        public UIPerson DefPerson { get; set; }

        public UILocation Location { get; set; }

        public UILocation DefLocation { get; set; }

        public UICostCentre CostCentre { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public string UserDate1 { get; set; }

        public string UserDate2 { get; set; }

        public string RFID { get; set; }

        /// <summary>
        /// Copied alongside RFID; false unless set.
        /// </summary>
        public bool IsRFIDASCII { get; set; }

        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }

        #region Members of ICodeEntity

        public string Code { get; set; }

        #endregion

        #region Members of IUIModelBase

        public string Description { get; set; }

        #endregion
    }
}
