/*
 * Holds the paging, filter, search, sort and service-date values of a work order query for
 * IMcQueryWorkOrder, with no behaviour of its own.
 */
using GalmeVio.Model;
using GalmeVio.UI.Mobile;
using System.Collections.Generic;

namespace PelleRel.Common.LocalModel
{
    public class WorkOrderQuery : IMcQueryWorkOrder
    {
        public int PageNo { get; set; }
        public int PageSize { get; set; }
        public List<string> Locations { get; set; }
        public List<string> LocationFolders { get; set; }
        public List<string> Caller { get; set; }
        public List<string> CallerFolders { get; set; }
        public List<string> Engineer { get; set; }
        public List<string> EngineerFolders { get; set; }
        public List<string> AssetPerson { get; set; }
        public List<string> Priority { get; set; }
        public List<string> Statuses { get; set; }
        public string OrderByClause { get; set; }
        public string SearchString { get; set; }
        public DateFilter ServiceDate { get; set; }

        /// <summary>
        /// Sets nothing, so the filter lists stay null and the paging numbers stay zero until a
        /// caller assigns them.
        /// </summary>
        public WorkOrderQuery()
        {

        }

    }
}
