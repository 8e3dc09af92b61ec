/*
 * Asset query that adds cost centre, person and RFID lists to the base paging and location
 * filters.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IMcQueryAsset : IMcQueryBase
    {
        List<string> CostCentres { get; set; }
        List<string> CostCentreFolders { get; set; }
        List<string> People { get; set; }
        List<string> PeopleFolders { get; set; }
        List<string> RFID { get; set; }
    }
}
