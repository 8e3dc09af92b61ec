/*
 * Work order query that adds caller, engineer, asset person, priority and status lists to the
 * base, plus a DateFilter on the service date.
 */
using System.Collections.Generic;
using GalmeVio.Model;

namespace GalmeVio.UI.Mobile
{
    public interface IMcQueryWorkOrder : IMcQueryBase
    {
        List<string> Caller { get; set; }
        List<string> Engineer { get; set; }
        List<string> AssetPerson { get; set; }
        List<string> Priority { get; set; }
        List<string> Statuses { get; set; }
        DateFilter ServiceDate { get; set; }
    }
}
