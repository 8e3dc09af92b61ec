/*
 * Declares a lighter work order listing that takes its code from ICodeEntity and carries a
 * location name and an asset barcode in place of nested objects.
 */
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    public interface IUiWorkOrderSummaryMini : ICodeEntity
    {
        string Description { get; set; }

        string StatusCode { get; set; }
        string PriorityCode { get; set; }

        string ServiceDate { get; set; }
        string ServiceTime { get; set; }

        string LocationCode { get; set; }
        string LocationName { get; set; }

        string AssetBarcode { get; set; }
        string DateRaised { get; set; }
    }
}
