/*
 * Copies a cost centre and parses its ActualDateTime once, at construction, into the read-only
 * DTActualDateTime, following the same pattern as UIAssetTypeBatch.
 */
using System.Diagnostics;
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// UiCostCentreBatch 
    /// </summary>
    public class UICostCentreBatch : UICostCentre
    {
        public UICostCentreBatch(UICostCentre toCopy) : base(toCopy)
        {
            // A null ActualDateTime leaves DTActualDateTime null.
            if (ActualDateTime != null)
            {
                dtActualDateTime = HcGlobalTools.SetDate(ActualDateTime);
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly System.DateTime? dtActualDateTime;

        public System.DateTime? DTActualDateTime => dtActualDateTime;

    }
}
