/*
 * Declares a folder node on ICodeEntity that links upward through a parent ID, code and name, and
 * downward through a list of child IFolder items, forming a tree.
 */
using System;
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    public interface IFolder : ICodeEntity
    {
        long FolderID { get; set; }

        string Description { get; set; }

        long ParentFolderID { get; set; }

        string ParentFolderCode { get; set; }

        string ParentFolder { get; set; }

        List<IFolder> FolderChildren { get; set; }

        string FloorNumber { get; set; }

        DateTime? LastChangeDate { get; set; }

        DateTime? LastChangeTime { get; set; }

        int ItemCount { get; set; }

        string HcType { get; set; }
    }
}
