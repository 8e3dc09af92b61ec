/*
 * Holds a cost centre: its codes, barcode and RFID, its address and contact details, and its
 * preset answers. It has the same shape as UiLocationMini and UiPeopleMini but a separate type.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Mobile model of a cost centre.
    /// </summary>
    public class UiCostCentreMini : IUiCostCentreMini
    {
        public UiCostCentreMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Barcode { get; set; }

        public string RFID { get; set; }

        public string Description { get; set; }

        public string AddressLine1 { get; set; }

        public string AddressLine2 { get; set; }

        public string AddressLine3 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public string PostCode { get; set; }

        public string Name { get; set; }

        public string ContactEmail { get; set; }

        public string Title { get; set; }

        public string ContactPosition { get; set; }

        public string ContactPhone { get; set; }

        public string ContactFax { get; set; }

        public string ContactDepartment { get; set; }

        public string URL { get; set; }

        public string FTP { get; set; }

        /// <summary>
        /// Held as one text value; nothing here splits it into coordinates.
        /// </summary>
        public string GPS { get; set; }

        public string PresetClassCode { get; set; }

        public string FolderCode { get; set; }

        /// <summary>
        /// GlobalPresets and Presets are separate lists of preset answers. Each is null until
        /// assigned, so check for null before reading either list.
        /// </summary>
        public List<UiPresetAnswerMiniData> GlobalPresets { get; set; }

        public List<UiPresetAnswerMiniData> Presets { get; set; }

        #endregion
    }
}
