/*
 * Holds the paging, filter, search and sort values of an asset query for IMcQueryAsset, with no
 * behaviour of its own.
 */
using GalmeVio.UI.Mobile;
using System.Collections.Generic;

namespace PelleRel.Common.LocalModel
{
    public class AssetQuery : IMcQueryAsset
    {
        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public List<string> Locations { get; set; }
        public List<string> People { get; set; }
        public List<string> CostCentres { get; set; }
        public List<string> RFID { get; set; }
        public string OrderByClause { get; set; }
        public string SearchString { get; set; }
        public List<string> PeopleFolders { get; set; }
        public List<string> LocationFolders { get; set; }
        public List<string> CostCentreFolders { get; set; }

        /// <summary>
        /// Sets nothing, so each list property stays null and PageNo and PageSize stay zero until a
        /// caller assigns them.
        /// </summary>
        public AssetQuery()
        {

        }

    }
}
