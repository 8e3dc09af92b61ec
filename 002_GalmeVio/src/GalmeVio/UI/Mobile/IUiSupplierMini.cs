/*
 * Compact supplier record that declares the same members as the location and cost centre records:
 * identifiers, description, a three-line address, contact details, URL, FTP and GPS strings,
 * preset class and folder codes, and preset answers.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiSupplierMini
    {
        string Code { get; set; }
        string Barcode { get; set; }
        string RFID { get; set; }
        string Description { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Country { get; set; }
        string PostCode { get; set; }
        string Name { get; set; }
        string ContactEmail { get; set; }
        string Title { get; set; }
        string ContactPosition { get; set; }
        string ContactPhone { get; set; }
        string ContactFax { get; set; }
        string ContactDepartment { get; set; }
        string URL { get; set; }
        string FTP { get; set; }
        /// <summary>
        /// The location is held as a single GPS string rather than as numeric latitude and
        /// longitude.
        /// </summary>
        string GPS { get; set; }
        string PresetClassCode { get; set; }
        string FolderCode { get; set; }
        /// <summary>
        /// Global and ordinary preset answers are two lists of the same type.
        /// </summary>
        List<UiPresetAnswerMiniData> GlobalPresets { get; set; }
        List<UiPresetAnswerMiniData> Presets { get; set; }
    }
}
