/*
 * Stores one node of a tree of folders and leaf items as a Realm object, built from several
 * incoming record shapes (a mini asset type, a folder, a folder leaf or a field-update bag). Nodes
 * link upward through Parent. Realm derives Children and WorkGroupAssetTypes from those links and
 * from work-group link records. HierarchyKey is a dash-joined path of codes from the root down to
 * this node; if it is empty when read, it is computed and written back to the database. The
 * selection members expose children filtered by the current work group, and only non-folder nodes
 * count as selectable.
 */
using BRARENEX.MobileBase.Interface;
using GalmeVio;
using GalmeVio.UI.Mobile;
using PelleRel.Common;
using PelleRel.Common.Sync;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static GalmeVio.G;

namespace PelleRel.Common.LocalModel
{
    public class AssetTypes : RealmObject, ISelectableEntity
    {
        [Indexed]
        public string Code { get; set; }

        [Indexed]
        public long FolderID { get; set; }

        public bool IsFolder { get; set; }

        public string Description { get; set; }

        public string EstimatedLife { get; set; }

        public string FolderCode { get; set; }

        public string Barcode { get; set; }

        public string ActualDateTime { get; set; }

        public string ApiClientReference { get; set; }

        public long ParentFolderID { get; set; }

        public string ParentCode { get; set; }

        public string ParentFolder { get; set; }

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

        /// <summary>
        /// Setting this link is what makes the node appear in the parent's Children, and it is the
        /// source the HierarchyKey path is built from.
        /// </summary>
        public AssetTypes Parent { get; set; }

        /// <summary>
        /// Read-only and computed by Realm from every node whose Parent points here; it cannot be
        /// assigned, only changed by setting Parent on the children.
        /// </summary>
        [Backlink(nameof(AssetTypes.Parent))]
        public IQueryable<AssetTypes> Children { get; }

        [Backlink(nameof(WorkGroupAssetType.AssetTypes))]
        public IQueryable<WorkGroupAssetType> WorkGroupAssetTypes { get; }

        /// <summary>
        /// Persisted under the column name HierarchyKey; the public property below reads and fills
        /// this field.
        /// </summary>
        [MapTo(nameof(HierarchyKey))]
        private string _HierarchyKey { get; set; }

        /// <summary>
        /// Gets and set HierarchyKey. if HierarchyKey is null or empty then evaluate -
        /// 1. If this.Parent is null then Indexter = this.Code
        /// 2. If Parent is not null then Indexter = Parent.Indexter + "-" this.Code
        /// </summary>
        public string HierarchyKey
        {
            get
            {
                // Example: root folder "B1" with child folder "F2" with leaf "X" yields "B1-F2-X".
                // Reading Parent.HierarchyKey recurses upward, so an empty key on an ancestor is
                // filled and saved first.
                if (string.IsNullOrEmpty(_HierarchyKey))
                {
                    string hierarchykey = Parent == null ? Code ?? "" : Parent.HierarchyKey + "-" + Code;
                    Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    // Writing a field of a stored object needs an open write transaction, so the
                    // caller's open transaction is reused rather than a second one being started.
                    if (realm.IsInTransaction)
                    {
                        _HierarchyKey = hierarchykey;
                    }
                    else
                    {
                        using (var trans = realm.BeginWrite())
                        {
                            _HierarchyKey = hierarchykey;
                            trans.Commit();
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

        /// <summary>
        /// Counts all children, folders and leaves alike, with no work-group filter, so it can
        /// differ from the size of SelectableChildren.
        /// </summary>
        public int SelectableChildCount => Children.Count();

        public bool IsCaptured { get; set; }

        public IList<string> JobContexts { get; }


        public AssetTypes()
        {

        }

        /// <summary>
        /// The parent is resolved by looking up a stored folder whose Code equals the incoming
        /// FolderCode. If none matches, the key falls back to this node's own code.
        /// </summary>
        public AssetTypes(IUiAssetTypeMini _UiAssetTypeMini, Realm _Realm)
        {
            Code = _UiAssetTypeMini.Code;
            Description = _UiAssetTypeMini.Description ?? string.Empty;
            EstimatedLife = _UiAssetTypeMini.EstimatedLife ?? string.Empty;
            PresetClassCode = _UiAssetTypeMini.PresetClassCode ?? string.Empty;
            FolderCode = _UiAssetTypeMini.FolderCode ?? string.Empty;
            ParentCode = FolderCode;
            Parent = _Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == this.ParentCode && x.IsFolder == true);
            // IsRootFolder is still false here, so only the Parent lookup decides the key.
            // Example: FolderCode "F2" matching a folder keyed "B1-F2" and Code "X" gives
            // "B1-F2-X".
            HierarchyKey = !IsRootFolder && Parent != null ? Parent.HierarchyKey + "-" + Code : (Code ?? "");
        }

        /// <summary>
        /// Parent is not linked here, so HierarchyKey stays empty until it is read. Text fields the
        /// folder source lacks are set to empty strings rather than left null.
        /// </summary>
        public AssetTypes(UIFolder _UIFolder)
        {
            Code = _UIFolder.Code;
            FolderID = _UIFolder.FolderID;
            Barcode = _UIFolder.Barcode ?? string.Empty;
            Description = _UIFolder.Description ?? string.Empty;
            FloorNumber = _UIFolder.FloorNumber ?? string.Empty;
            IsFolder = true;
            IsRootFolder = _UIFolder.IsRootFolder;
            HasChildFolders = _UIFolder.HasChildFolders;
            HasItems = _UIFolder.HasItems;
            ItemCount = _UIFolder.ItemCount;
            ParentFolder = _UIFolder.ParentFolder ?? string.Empty;
            ParentCode = _UIFolder.ParentFolderCode ?? string.Empty;
            ParentFolderID = _UIFolder.ParentFolderID;
            EstimatedLife = string.Empty;
            ActualDateTime = string.Empty;
            ApiClientReference = string.Empty;
            AssetTypeCode = string.Empty;
            EngineerCode = string.Empty;
            PresetClassCode = string.Empty;
            UserKey1 = string.Empty;
            UserKey2 = string.Empty;
        }

        /// <summary>
        /// The leaf knows its folder only by ID and code. The Parent link and hierarchy key are
        /// left unset.
        /// </summary>
        public AssetTypes(UIFolderLeaf _UIFolderLeaf)
        {
            Code = _UIFolderLeaf.Code;
            Barcode = _UIFolderLeaf.Barcode ?? string.Empty;
            Description = _UIFolderLeaf.Description ?? string.Empty;
            FloorNumber = string.Empty;
            IsFolder = false;
            IsRootFolder = false;
            HasChildFolders = false;
            HasItems = false;
            ItemCount = 0;
            ParentFolderID = _UIFolderLeaf.FolderId;
            ParentCode = _UIFolderLeaf.FolderCode ?? string.Empty;
            ActualDateTime = _UIFolderLeaf.ActualDateTime ?? string.Empty;
            ApiClientReference = _UIFolderLeaf.ApiClientReference ?? string.Empty;
            AssetTypeCode = _UIFolderLeaf.AssetTypeCode ?? string.Empty;
            EngineerCode = _UIFolderLeaf.EngineerCode ?? string.Empty;
            PresetClassCode = _UIFolderLeaf.PresetClassCode ?? string.Empty;
            UserKey1 = _UIFolderLeaf.UserKey1 ?? string.Empty;
            UserKey2 = _UIFolderLeaf.UserKey2 ?? string.Empty;
            EstimatedLife = string.Empty;
            ParentFolder = string.Empty;
        }

        /// <summary>
        /// Keys missing from Items leave the out variable null, and each one is then stored as an
        /// empty string.
        /// </summary>
        public AssetTypes(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            Code = _UiEntityUpdate.PhoneCode;
            _UiEntityUpdate.Items.TryGetValue("FolderCode", out string folderCode);
            FolderCode = folderCode ?? string.Empty;
            ParentCode = folderCode ?? string.Empty;
            Parent = _Realm.All<AssetTypes>().FirstOrDefault(x => x.Code == this.ParentCode && x.IsFolder == true);
            HierarchyKey = !IsRootFolder && Parent != null ? Parent.HierarchyKey + "-" + Code : (Code ?? "");
            _UiEntityUpdate.Items.TryGetValue("Description", out string description);
            Description = description ?? string.Empty;
            _UiEntityUpdate.Items.TryGetValue("EstimatedLife", out string estimatedlife);
            EstimatedLife = estimatedlife ?? string.Empty;
            _UiEntityUpdate.Items.TryGetValue("PresetClassCode", out string presetclasscode);
            PresetClassCode = presetclasscode ?? string.Empty;
        }

        /// <summary>
        /// The callback runs only after the fetch for this FolderID completes, so the UI re-reads
        /// Children once new rows exist. If the fetch throws, the callback is skipped.
        /// </summary>
        protected async Task FetchChildrenAsync(Action _ChildrenChangedCallback)
        {
            await SyncManager.Instance.FetchChildLocationsAsync(FolderID, "");
            _ChildrenChangedCallback();
        }

        public List<ISelectableEntity> SelectableChildren
        {
            get
            {
                Realm realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                // Primary-key lookup of the current work group; it yields null when no work group
                // with that code is stored.
                WorkGroup _WorkGroup = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                List<ISelectableEntity> selectableEntities = new List<ISelectableEntity>();

                // Only direct children are checked, and each child is kept if any of its
                // work-group links refers to the current work group.
                foreach (AssetTypes _AssetTypes in this.Children)
                {
                    // A child is added once for each matching link, so two links to the same work
                    // group add it twice.
                    foreach (WorkGroupAssetType _WorkGroupAssetType in _AssetTypes.WorkGroupAssetTypes)
                    {
                        if (_WorkGroupAssetType.WorkGroup.Equals(_WorkGroup))
                            selectableEntities.Add(_AssetTypes);
                    }
                }

                return selectableEntities;
            }
        }

        public List<ISelectableEntity> FolderChildren
        {
            get
            {
                // Keeps folder children only, without the work-group filter used by
                // SelectableChildren.
                IQueryable<AssetTypes> childFolders = Children.Where(l => l.IsFolder);
                return childFolders.ToList<ISelectableEntity>();

            }
        }

        public ISelectableEntity SelectableParent => Parent;

        public string DisplayName => Description;

        public string HierarchyName => Description;

        /// <summary>
        /// Folders serve only for navigation; only leaf items can be picked.
        /// </summary>
        public bool IsSelectable => !IsFolder;

        /// <summary>
        /// Every node reports the Folders abbreviation, leaf items included.
        /// </summary>
        public string EntityTypeAbbr => Entities.Folders.ToString();
    }
}
