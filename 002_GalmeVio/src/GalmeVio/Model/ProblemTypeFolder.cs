/*
 * Holds a folder node: its numeric id and parent id, code and description, parent code and name,
 * child folder list, counts and last-change date and time, all as unattributed auto-properties.
 */
using GalmeVio.Domain;
using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    public class ProblemTypeFolder :

        IFolder,
        ICodeEntity


    {
        #region IFolder

        public long FolderID { get; set; }


        public string Code { get; set; }


        public string Description { get; set; }


        /// <summary>
        /// A non-nullable long, so a folder whose parent was never set reads 0.
        /// </summary>
        public long ParentFolderID { get; set; }


        public string ParentFolderCode { get; set; }


        public string ParentFolder { get; set; }


        /// <summary>
        /// Starts null and is never filled in this class. It is typed as IFolder, so children of
        /// any folder implementation fit.
        /// </summary>
        public List<IFolder> FolderChildren { get; set; }


        public string FloorNumber { get; set; }


        public DateTime? LastChangeDate { get; set; }


        public DateTime? LastChangeTime { get; set; }


        public int ItemCount { get; set; }


        public string HcType { get; set; }

        #endregion IFolder

    }
}
