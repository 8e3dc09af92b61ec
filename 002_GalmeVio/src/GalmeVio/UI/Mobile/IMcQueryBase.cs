/*
 * Shared query shape: page number and size, a search string, location and location folder lists,
 * and an order-by clause.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IMcQueryBase
    {
        int PageNo { get; set; }
        int PageSize { get; set; }
        string SearchString { get; set; }
        List<string> Locations { get; set; }
        List<string> LocationFolders { get; set; }
        string OrderByClause { get; set; }
    }
}
