namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Display UI AssetAudit class. For batch processing.
    /// </summary>
    public class UIAssetAudit : UIModel
    {
        /// <summary>
        /// Related records are referred to by code strings rather than by the UI objects that
        /// UIAsset carries, so a batch entry holds only plain text.
        /// </summary>
        public string LocationCode { get; set; }
        public string PersonCode { get; set; }
        public string SupplierCode { get; set; }
        public string CostCentreCode { get; set; }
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
        public string ActualDateTime { get; set; }
        public string ApiClientReference { get; set; }
    }
}
