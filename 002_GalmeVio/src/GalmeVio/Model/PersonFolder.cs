using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A folder of persona items
    /// </summary>
    public class PersonFolder : IFolder, ICodeEntity
    {
        /// <summary>
        /// ID number
        /// </summary>
        public long FolderID { get; set; }

        /// <summary>
        /// Folder name/code
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Folder description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// This folder's parent ID
        /// </summary>
        public long ParentFolderID { get; set; }

        /// <summary>
        /// Code of this folder's parent
        /// </summary>
        public string ParentFolderCode { get; set; }

        /// <summary>
        /// Parent folder description
        /// </summary>
        public string ParentFolder { get; set; }

        /// <summary>
        /// Child folders, if any
        /// </summary>
        public List<IFolder> FolderChildren { get; set; }

        /// <summary>
        /// Building floor number
        /// </summary>
        public string FloorNumber { get; set; }

        /// <summary>
        /// Last change date
        /// </summary>
        public DateTime? LastChangeDate { get; set; }

        /// <summary>
        /// Last change time
        /// </summary>
        public DateTime? LastChangeTime { get; set; }

        /// <summary>
        /// The number of items created in this folder
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        /// Either Asset or Non-Asset
        /// </summary>
        public string HcType { get; set; }
    }
}
