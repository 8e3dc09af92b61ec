/*
 * Declares a holder that exposes a read-write list of IPresetItem.
 */
using System.Collections.Generic;
namespace GalmeVio.Domain
{
    public interface IPresetExtended
    {
        List<IPresetItem> Presets { get; set; }
    }
}
