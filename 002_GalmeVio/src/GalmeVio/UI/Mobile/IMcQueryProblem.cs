/*
 * Problem query that adds caller, engineer and owner lists, each paired with a folder list, plus
 * asset person, status, priority and escalation filters.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IMcQueryProblem : IMcQueryBase
    {
        List<string> Caller { get; set; }
        List<string> CallerFolders { get; set; }

        List<string> Engineer { get; set; }
        List<string> EngineerFolders { get; set; }

        List<string> Owner { get; set; }
        List<string> OwnerFolders { get; set; }

        /// <summary>
        /// AssetPerson has no matching folder list.
        /// </summary>
        List<string> AssetPerson { get; set; }

        List<string> Statuses { get; set; }
        List<string> Priority { get; set; }
        List<string> Escalation { get; set; }
    }
}
