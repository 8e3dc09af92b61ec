/*
 * Holds a work group's code and description, plus three lists of lookup entries: items, files and
 * folder items.
 */
using GalmeVio.Domain;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    public class WorkGroupData : IWorkGroup
    {
        /// <summary>
        /// The lists are created here so callers can add to them at once, though the setters can
        /// still replace them with null.
        /// </summary>
        public WorkGroupData()
        {
            DcLookupItems = new List<IDcLookupItem>();
            DcLookupFiles = new List<IDcLookupItem>();
            DcLookupFolderItems = new List<IDcLookupFolderItem>();
        }
        public string Code { get; set; }
        public string Description { get; set; }
        public List<IDcLookupItem> DcLookupFiles { get; set; }
        public List<IDcLookupItem> DcLookupItems { get; set; }
        public List<IDcLookupFolderItem> DcLookupFolderItems { get; set; }
     }
}
