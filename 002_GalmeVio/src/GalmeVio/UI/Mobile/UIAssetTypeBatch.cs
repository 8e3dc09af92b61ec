/*
 * Copies an asset type and, once at construction, turns its ActualDateTime string into the
 * read-only nullable DTActualDateTime; later edits to ActualDateTime do not change it.
 */
using System.Diagnostics;
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    public class UIAssetTypeBatch : UIAssetType
    {
        public UIAssetTypeBatch(UIAssetType toCopy) : base(toCopy)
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
