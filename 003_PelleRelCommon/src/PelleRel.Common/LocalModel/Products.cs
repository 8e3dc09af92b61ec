/*
 * A Realm-stored entity that models both folders and items in one hierarchy, with IsFolder telling
 * them apart. Constructors map the folder, folder leaf, product summary and entity update shapes
 * onto the same columns. Those given a Realm resolve the parent folder by code and build the
 * hierarchy key right away. Parent links each record to its folder, and the Children backlink
 * gives the reverse set, which feeds the child lists and counts used by list screens. HierarchyKey
 * joins codes from the root down with dashes; when it is empty, reading it builds the key and
 * writes it to the database.
 */
using Android.OS;
using BRARENEX.MobileBase.Interface;
using GalmeVio;
using GalmeVio.UI.Mobile;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelleRel.Common.LocalModel
{
    public class Products : RealmObject, ISelectableEntity
    {
        #region properties in line with base Realm Object

        [Indexed]
        public string Code { get; set; }

        [Indexed]
        public long FolderID { get; set; }
        public bool IsFolder { get; set; }
        public string Description { get; set; }
        public string FolderCode { get; set; }
        public string Barcode { get; set; }
        public string Warranty { get; set; }
        public string ActualDateTime { get; set; }
        public string ApiClientReference { get; set; }
        public long ParentFolderID { get; set; }
        public string ParentCode { get; set; }
        public string ParentFolderDescription { get; set; }
        public bool HasChildFolders { get; set; }
        public bool HasItems { get; set; }
        public bool IsRootFolder { get; set; }
        public int ItemCount { get; set; }
        public string FloorNumber { get; set; }
        public string AssetTypeCode { get; set; }
        public string EngineerCode { get; set; }
        public string UserKey2 { get; set; }
        public string UserKey1 { get; set; }
        public string PresetClassCode { get; set; }
        public string StockTypeCode { get; set; }
        #endregion


        public Products() { }
        public Products(UiProductsMini _UiProductsMini, Realm _Realm)
        {
            Code = _UiProductsMini.Code;
            Description = _UiProductsMini.Description;
            Barcode = _UiProductsMini.Barcode;
            PresetClassCode = _UiProductsMini.PresetClassCode;
            AssetTypeCode = _UiProductsMini.AssetTypeCode;
            StockTypeCode = _UiProductsMini.StockTypeCode;

            ParentCode = _UiProductsMini.FolderCode;
            // The parent must already be stored as a folder with this code; otherwise Parent stays
            // null and the hierarchy key is just Code.
            Parent = _Realm.All<Products>().
                            FirstOrDefault(x => x.Code == this.ParentCode
                                && x.IsFolder == true);

            // IsRootFolder is still false here, so only a missing parent makes the key plain Code.
            // Example: parent key "R-F1" and Code "P9" give "R-F1-P9". Reading Parent.HierarchyKey
            // may itself write the parent's key to the database.
            HierarchyKey = IsRootFolder || Parent == null ? Code ?? "" : Parent.HierarchyKey + "-" + Code;

            ParentFolderDescription = Parent?.Description;
        }

        /// <summary>
        /// The folder constructor copies the parent's id, code and description but sets no Parent
        /// link and no hierarchy key; the HierarchyKey getter builds the key later.
        /// </summary>
        public Products(UIFolder _UIFolder)
        {
            Code = _UIFolder.Code;
            FolderID = _UIFolder.FolderID;
            Barcode = _UIFolder.Barcode;
            Description = _UIFolder.Description;
            FloorNumber = _UIFolder.FloorNumber;
            IsFolder = true;

            IsRootFolder = _UIFolder.IsRootFolder;
            HasChildFolders = _UIFolder.HasChildFolders;
            HasItems = _UIFolder.HasItems;
            ItemCount = _UIFolder.ItemCount;
            ParentFolderDescription = _UIFolder.ParentFolder;
            ParentCode = _UIFolder.ParentFolderCode;
            ParentFolderID = _UIFolder.ParentFolderID;
        }

        /// <summary>
        /// A leaf is always an item: the folder flags and counts are cleared, and its folder is
        /// recorded only by id and code, with no Parent link.
        /// </summary>
        public Products(UIFolderLeaf _UIFolderLeaf)
        {
            Code = _UIFolderLeaf.Code;
            Barcode = _UIFolderLeaf.Barcode;
            Description = _UIFolderLeaf.Description;

            // Folder Variables
            FloorNumber = string.Empty;
            IsFolder = false;
            IsRootFolder = false;
            HasChildFolders = false;
            HasItems = false;
            ItemCount = 0;
            ParentFolderID = _UIFolderLeaf.FolderId;
            ParentCode = _UIFolderLeaf.FolderCode;

            // Leaf Variables
            ActualDateTime = _UIFolderLeaf.ActualDateTime;
            ApiClientReference = _UIFolderLeaf.ApiClientReference;
            AssetTypeCode = _UIFolderLeaf.AssetTypeCode;
            StockTypeCode = _UIFolderLeaf.StockTypeCode;
            EngineerCode = _UIFolderLeaf.EngineerCode;
            PresetClassCode = _UIFolderLeaf.PresetClassCode;
            UserKey1 = _UIFolderLeaf.UserKey1;
            UserKey2 = _UIFolderLeaf.UserKey2;
        }

        public Products(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            Code = _UiEntityUpdate.PhoneCode;

            string FolderCodeLocal;
            // A key missing from Items leaves the property null, since TryGetValue sets its out
            // value to default; the same holds for each lookup below.
            _UiEntityUpdate.Items.TryGetValue("FolderCode", out FolderCodeLocal);
            FolderCode = FolderCodeLocal;

            // The update's folder code serves as both FolderCode and the code used to find the
            // parent.
            ParentCode = FolderCodeLocal;
            Parent = _Realm.All<Products>().
                            FirstOrDefault(x => x.Code == this.ParentCode
                                && x.IsFolder == true);

            HierarchyKey = IsRootFolder || Parent == null ? Code ?? "" : Parent.HierarchyKey + "-" + Code;

            string AssetTypeCodeLocal;
            _UiEntityUpdate.Items.TryGetValue("AssetTypeCode", out AssetTypeCodeLocal);
            AssetTypeCode = AssetTypeCodeLocal;

            string StockTypeCodeLocal;
            _UiEntityUpdate.Items.TryGetValue("StockTypeCode", out StockTypeCodeLocal);
            StockTypeCode = StockTypeCodeLocal;

            string DescriptionLocal;
            _UiEntityUpdate.Items.TryGetValue("Description", out DescriptionLocal);
            Description = DescriptionLocal;

            string BarcodeLocal;
            _UiEntityUpdate.Items.TryGetValue("Barcode", out BarcodeLocal);
            Barcode = BarcodeLocal;

            string PresetClassCodeLocal;
            _UiEntityUpdate.Items.TryGetValue("PresetClassCode", out PresetClassCodeLocal);
            PresetClassCode = PresetClassCodeLocal;

            string WarrantyLocal;
            _UiEntityUpdate.Items.TryGetValue("Warranty", out WarrantyLocal);
            Warranty = WarrantyLocal;
        }

        public Products Parent { get; set; }

        [Backlink(nameof(Parent))]
        public IQueryable<Products> Children { get; }

        [Backlink(nameof(WorkGroupProduct.Products))]
        public IQueryable<WorkGroupProduct> WorkGroupProducts { get; }

        [MapTo("HierarchyKey")]
        private string _HierarchyKey { get; set; }

        public string HierarchyKey
        {
            get
            {
                if (string.IsNullOrEmpty(_HierarchyKey))
                {
                    // The key is built recursively up the Parent chain, so each ancestor with an
                    // empty key is filled on the way. Unlike the constructors, this path does not
                    // look at IsRootFolder.
                    string key = Parent == null ? Code ?? "" : Parent.HierarchyKey + "-" + Code;
                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    // The write joins a transaction that is already open, or else opens and
                    // commits its own, so reading this property can write to the database.
                    if (realm.IsInTransaction)
                    {
                        _HierarchyKey = key;
                    }
                    else
                    {
                        using (Transaction transaction = realm.BeginWrite())
                        {
                            _HierarchyKey = key;
                            transaction.Commit();
                        }
                    }
                }
                return _HierarchyKey;
            }
            set
            {
                _HierarchyKey = value;
            }
        }

        public int SelectableChildCount
        {
            // This counts every child, items as well as folders.
            get { return Children.Count(); }
        }

        public bool IsCaptured { get; set; }

        /// <summary>
        /// SearchAdapter reads this list to find an image blob id.
        /// </summary>
        public IList<string> JobContexts { get; }

        public List<ISelectableEntity> SelectableChildren
        {
            get
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                WorkGroup workGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                List<ISelectableEntity> selectableChildren = new List<ISelectableEntity>();
                // A child is added once for each of its work group links to the current work
                // group, so two such links add it twice.
                foreach (Products child in Children)
                {
                    foreach (WorkGroupProduct workGroupProduct in child.WorkGroupProducts)
                    {
                        if (workGroupProduct.WorkGroup.Equals(workGroup))
                        {
                            selectableChildren.Add(child);
                        }
                    }
                }
                return selectableChildren;
            }
        }

        public List<ISelectableEntity> FolderChildren
        {
            get
            {
                // Only folder children are returned; Adapter_SelectableEntity shows their count on
                // each row.
                return Children.Where(l => l.IsFolder).ToList<ISelectableEntity>();
            }
        }

        public ISelectableEntity SelectableParent
        {
            get { return Parent; }
        }

        public string DisplayName
        {
            get { return Description; }
        }

        public string HierarchyName
        {
            get { return Description; }
        }

        public bool IsSelectable
        {
            // Folders can never be selected; only items can.
            get { return !IsFolder; }
        }

        public string EntityTypeAbbr
        {
            // Folders and items return the same product abbreviation.
            get { return G.Entities.Product.ToString(); }
        }
    }
}
