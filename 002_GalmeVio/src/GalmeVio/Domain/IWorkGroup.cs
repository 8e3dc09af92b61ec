/*
 * Declares a coded work group with a description and lists of lookup files, items and folder
 * items.
 */
using System.Collections.Generic;
using GalmeVio;

namespace GalmeVio.Domain
{
    public interface IWorkGroup : ICodeEntity
    {
        string Description { get; set; }
        List<IDcLookupItem> DcLookupFiles { get; set; }
        List<IDcLookupItem> DcLookupItems { get; set; }
        List<IDcLookupFolderItem> DcLookupFolderItems { get; set; }
    }
}
