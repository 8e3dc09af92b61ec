/*
 * Cost centre model with a copy constructor that takes over every value field, so a batch subclass
 * can be built from an existing instance.
 */
namespace GalmeVio.UI.Mobile
{
    public class UICostCentre : UIModel
    {
        public UICostCentre()
        {
        }

        /// <summary>
        /// Copies Code and Description plus all six properties declared here; they are strings or a
        /// long, so the copy does not change when the source is edited later.
        /// </summary>
        public UICostCentre(UICostCentre toCopy)
        {
            Code = toCopy.Code;
            Description = toCopy.Description;
            Barcode = toCopy.Barcode;

            FolderId = toCopy.FolderId;
            FolderCode = toCopy.FolderCode;

            PresetClassCode = toCopy.PresetClassCode;

            ActualDateTime = toCopy.ActualDateTime;
            ApiClientReference = toCopy.ApiClientReference;
        }


        /// <summary>
        /// FolderId property: ID of Parent folder (0 for whole-file folders)
        /// </summary>
        public long FolderId { get; set; }

        public string FolderCode { get; set; }

        /// <summary>
        /// PresetClassCode property: Preset Class ID
        /// </summary>
        public string PresetClassCode { get; set; }

        public string Barcode { get; set; }

        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }
    }
}
