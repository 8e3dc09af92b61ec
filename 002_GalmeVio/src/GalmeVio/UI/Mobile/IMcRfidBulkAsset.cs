/*
 * A list of RFIDs that share a single location, cost centre and person.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IMcRfidBulkAsset
    {
        List<string> RFIDs { get; set; }
        string Location { get; set; }
        string CostCentre { get; set; }
        string Person { get; set; }
    }
}
