/*
 * Pairs a code with its list of UIAssetUnits entries.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUIAssetUnitsMini
    {
        string Code { get; set; }
        List<UIAssetUnits> Units { get; set; }
    }
}
