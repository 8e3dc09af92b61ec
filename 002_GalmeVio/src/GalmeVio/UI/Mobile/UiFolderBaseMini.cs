namespace GalmeVio.UI.Mobile
{
    public class UiFolderBaseMini : IUiFolderBaseMini
    {
        public UiFolderBaseMini()
        {
        }

        /// <summary>
        /// Sets only HcType; every other member stays null.
        /// </summary>
        public UiFolderBaseMini(string type)
        {
            HcType = type;
        }

        /// <summary>
        /// Both parameters are strings, so swapping type and code still compiles. Keep the order:
        /// type first, then code. All other members stay null.
        /// </summary>
        public UiFolderBaseMini(string type, string code)
        {
            HcType = type;

            Code = code;
        }

        #region Public Members

        /// <summary>
        /// PresetClassCode property: Preset Class ID
        /// </summary>
        public string PresetClassCode { get; set; }

        #endregion


        #region Members of IUiGalmeVio

        /// <summary>
        /// Code property: The code or barcode to find the GalmeVio
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Description property: The description of the GalmeVio
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Barcode property: Primary barcode associated with the holding container
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// FolderCode property: The parent folder filter within a holding container
        /// </summary>
        public string FolderCode { get; set; }
        public string FolderName { get; set; }
        
        public string ParentFolderCode { get; set; }
        public string HcType { get; set; }

        public string ActualDateTime { get; set; }

        #endregion
    }
}
