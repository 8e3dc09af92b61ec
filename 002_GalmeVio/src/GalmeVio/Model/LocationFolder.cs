using GalmeVio.Domain;
using System;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    /// <summary>
    /// Folder for Asset Locations.
    /// </summary>
    public class LocationFolder : IFolder, ICodeEntity
    {
        /// <summary>
        /// The database object's ID.
        /// </summary>
        public long FolderID { get; set; }
        
        /// <summary>
        /// The item's full path code.
        /// </summary>
        public string Code { get; set; }
        
        /// <summary>
        /// The item's description.
        /// </summary>
        public string Description { get; set; }
        
        /// <summary>
        /// The folder's direct parent folder ID.
        /// </summary>
        public long ParentFolderID { get; set; }
        
        /// <summary>
        /// The parent folder's full path code.
        /// </summary>
        public string ParentFolderCode { get; set; }
        
        /// <summary>
        /// The parent folder description.
        /// </summary>
        public string ParentFolder { get; set; }
        
        /// <summary>
        /// A collection of child folders.
        /// </summary>
        public List<IFolder> FolderChildren { get; set; }
        
        /// <summary>
        /// The Folder's floor number.
        /// </summary>
        public string FloorNumber { get; set; }
        
        /// <summary>
        /// When the item was last changed.
        /// </summary>
        public DateTime? LastChangeDate { get; set; }
        
        /// <summary>
        /// The time the item was last changed.
        /// </summary>
        public DateTime? LastChangeTime { get; set; }
        
        /// <summary>
        /// How many assets are in the folder.
        /// </summary>
        public int ItemCount { get; set; }
        
        /// <summary>
        /// What is in this folder, ASSETCLASS, LOCATION or LOCATIONFOLDER.
        /// </summary>
        public string HcType { get; set; }
    }
}
