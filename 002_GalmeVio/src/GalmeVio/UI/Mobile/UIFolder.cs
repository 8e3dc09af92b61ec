using System.Collections.Generic;
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    public class UIFolder : IUIModelBase, ICodeEntity
    {
        public UIFolder()
        {
        }

        public string Barcode { get; set; }

        /// <summary>
        /// HcType property: Holding container (folder) type
        /// </summary>
        public string HcType { get; set; }

        /// <summary>
        /// FolderId property: DB level ID of the folder
        /// </summary>
        public long FolderID { get; set; }

        public long ParentFolderID { get; set; }

        public string ParentFolderCode { get; set; }

        public string ParentFolder { get; set; }

        public bool HasChildFolders { get; set; }

        /// <summary>
        /// Derived only from ItemCount. HasChildFolders, by contrast, is stored and is not worked
        /// out from Children.
        /// </summary>
        public bool HasItems => ItemCount > 0;

        /// <summary>
        /// A FolderID of 0 marks the root. For example, FolderID 0 gives true and FolderID 12 gives
        /// false.
        /// </summary>
        public bool IsRootFolder => FolderID == 0;


        /// <summary>
        /// Stays null until assigned, whatever HasChildFolders says.
        /// </summary>
        public List<UIFolder> Children { get; set; }

        public int ItemCount { get; set; }

        public string FloorNumber { get; set; }

        /// <summary>
        /// Description property: Descriptive text of the folder
        /// </summary>
        public string Description { get; set; }

        #region Members of ICodeEntity

        /// <summary>
        /// Code property: the unique code of the entity
        /// </summary>
        public string Code { get; set; }

        #endregion

    }
}
