/*
 * Persists a tree of problem-type folders and leaf items in Realm, built from UI folder,
 * folder-leaf or entity-update records. Each record links upward through Parent, and Realm keeps
 * Children as the matching backlink. HierarchyKey holds the dash-joined path of codes from the
 * root. Constructors that take a Realm look up the parent among stored folders by code, so a
 * parent must be stored before its children for Parent and the key to be set. The
 * ISelectableEntity members let a selection view walk the tree, where only leaves can be picked
 * and children are filtered to the application's current work group.
 */
using BRARENEX.MobileBase;
using BRARENEX.MobileBase.Interface;
using GalmeVio;
using GalmeVio.UI.Mobile;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public partial class ProblemTypes : RealmObject, ISelectableEntity
    {
        #region
        #region Constructors

        public ProblemTypes()
        {

        }

        /// <summary>
        /// Builds a leaf linked to a stored folder whose Code equals the leaf's FolderCode. Barcode
        /// and the other leaf detail fields stay unset here.
        /// </summary>
        public ProblemTypes(UIFolderLeaf _UIFolderLeaf, Realm _Realm)
        {
            Code = _UIFolderLeaf.Code;
            Description = _UIFolderLeaf.Description ?? string.Empty;
            PresetClassCode = _UIFolderLeaf.PresetClassCode ?? string.Empty;
            FolderCode = _UIFolderLeaf.FolderCode ?? string.Empty;

            ParentCode = FolderCode;
            Parent = (_Realm.All<ProblemTypes>().FirstOrDefault(x => (x.Code == this.ParentCode) && (x.IsFolder == true)));
            // IsRootFolder is still false at this point, so only a found Parent matters: parent
            // key "A" and code "B" give "A-B". With no parent the key is the leaf's own Code.
            // Reading Parent.HierarchyKey may itself compute and store the parent's key.
            HierarchyKey = (IsRootFolder == false && Parent != null) ? Parent.HierarchyKey + "-" + Code : Code ?? "";
            ActionTypeGroupCode = _UIFolderLeaf.ForeignKey;
        }

        /// <summary>
        /// Builds a folder. It sets no Parent link and no HierarchyKey, so its key is computed
        /// lazily on first read, and ParentCode is kept only as text.
        /// </summary>
        public ProblemTypes(UIFolder _UIFolder)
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

            ParentFolderDescription = _UIFolder.ParentFolder ?? string.Empty;
            ParentCode = _UIFolder.ParentFolderCode ?? string.Empty;
            ParentFolderID = _UIFolder.ParentFolderID;
        }

        /// <summary>
        /// Builds a leaf without a Realm. ParentCode comes from the leaf's FolderCode, but
        /// FolderCode, Parent and HierarchyKey stay unset.
        /// </summary>
        public ProblemTypes(UIFolderLeaf _UIFolderLeaf)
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
            ActionTypeGroupCode = _UIFolderLeaf.ForeignKey ?? string.Empty;

        }

        /// <summary>
        /// Builds an entry from a change record, taking PhoneCode as Code and the other values from
        /// the record's Items dictionary.
        /// </summary>
        public ProblemTypes(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            Code = _UiEntityUpdate.PhoneCode;
            // TryGetValue leaves the out string null when the key is absent, so each missing item
            // ends up as an empty string.
            _UiEntityUpdate.Items.TryGetValue("FolderCode", out string _FolderCode);
            FolderCode = _FolderCode ?? string.Empty;
            ParentCode = _FolderCode ?? string.Empty;

            Parent = (_Realm.All<ProblemTypes>().FirstOrDefault(x => (x.Code == this.ParentCode) && (x.IsFolder == true)));
            HierarchyKey = (IsRootFolder == false && Parent != null) ? Parent.HierarchyKey + "-" + Code : Code ?? "";

            _UiEntityUpdate.Items.TryGetValue("Description", out string _Description); Description = _Description ?? string.Empty;
            _UiEntityUpdate.Items.TryGetValue("PresetClassCode", out string _PresetClassCode); PresetClassCode = _PresetClassCode ?? string.Empty;
        }

        #endregion


        #region Realm Database Fields

        /// <summary>
        /// Code is the value that parent lookups and hierarchy keys are built from, and it is
        /// indexed for those lookups.
        /// </summary>
        [Indexed]
        [Preserve]
        public string Code { get; set; }

        [Indexed]
        [Preserve]
        public long FolderID { get; set; }

        [Preserve]
        public bool IsFolder { get; set; }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public string FolderCode { get; set; }

        [Preserve]
        public string Barcode { get; set; }

        [Preserve]
        public string ActualDateTime { get; set; }

        [Preserve]
        public string ApiClientReference { get; set; }

        [Preserve]
        public long ParentFolderID { get; set; }

        [Preserve]
        public string ParentCode { get; set; }

        [Preserve]
        public string ParentFolderDescription { get; set; }

        [Preserve]
        public bool HasChildFolders { get; set; }

        [Preserve]
        public bool HasItems { get; set; }

        [Preserve]
        public bool IsRootFolder { get; set; }

        [Preserve]
        public int ItemCount { get; set; }

        [Preserve]
        public string FloorNumber { get; set; }

        [Preserve]
        public string AssetTypeCode { get; set; }

        [Preserve]
        public string EngineerCode { get; set; }

        [Preserve]
        public string UserKey2 { get; set; }

        [Preserve]
        public string UserKey1 { get; set; }

        [Preserve]
        public string PresetClassCode { get; set; }

        [Preserve]
        public string ActionTypeGroupCode { get; set; }


        [Preserve]
        public ProblemTypes Parent { get; set; }

        /// <summary>
        /// Realm fills this with every ProblemTypes whose Parent is this object. The collection is
        /// read-only and changes only through Parent.
        /// </summary>
        [Backlink(nameof(Parent))]
        [Preserve]
        public IQueryable<ProblemTypes> Children { get; }


        /// <summary>
        /// The stored column is named HierarchyKey, while the public property of that name wraps it
        /// with lazy filling.
        /// </summary>
        [MapTo(nameof(HierarchyKey))]
        [Preserve]
        private string _HierarchyKey { get; set; }
        public string HierarchyKey
        {
            get
            {
                // An empty stored key is computed on read. With no Parent it is the Code;
                // otherwise it is the parent's key plus "-" and the Code. That parent read can
                // recurse up the tree and store each missing key on the way. For example, root "R"
                // and child "C" give "R-C".
                if (string.IsNullOrEmpty(this._HierarchyKey))
                {
                    var _NewHierarchyKey = (Parent == null) ? Code ?? "" : (this.Parent.HierarchyKey + "-" + this.Code);
                    var _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                    // Realm writes must happen inside a write transaction. The existing
                    // transaction is reused when one is open; otherwise a transaction is opened
                    // and committed just for this write.
                    if (_Realm.IsInTransaction)
                    {
                        _HierarchyKey = _NewHierarchyKey;
                    }
                    else
                    {
                        using (var _Transaction = _Realm.BeginWrite())
                        {
                            _HierarchyKey = _NewHierarchyKey;
                            _Transaction.Commit();
                        }
                    }
                }
                return _HierarchyKey;
            }

            // The setter writes the stored value directly and does no computation.
            set=>_HierarchyKey=value;
        }
        #endregion

        #region Database Children References
        /// <summary>
        /// Lists the work-group links that point at this problem type. SelectableChildren uses
        /// these links to filter children.
        /// </summary>
        [Backlink(nameof(WorkGroupProblemType.ProblemTypes))]
        [Preserve]
        public IQueryable<WorkGroupProblemType> WorkGroupProblemTypes { get; }
        #endregion


        #region Interface Properties
        /// <summary>
        /// Counts all children, folders and children outside the work group included. This can
        /// therefore be larger than SelectableChildren.Count.
        /// </summary>
        public int SelectableChildCount => this.Children.Count();

        [Preserve]
        public bool IsCaptured { get; set; }

        [Preserve]
        public IList<string> JobContexts { get; }

        #endregion
        #endregion
    }

    public partial class ProblemTypes
    {
        #region Referance Database Children

        #endregion



        #region Interface Properties

        /// <summary>
        /// Returns the children that have a link to the WorkGroup found by
        /// ApplicationState.WorkGroupCode. A child is added once per matching link, so two such
        /// links add it twice. When no work group matches, no link is equal and the list is empty.
        /// </summary>
        public List<ISelectableEntity> SelectableChildren { get
            {
                var _Realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var _ApplicationWorkGroup = _Realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);

                var _ApplicationWorkgroupProblemTypes = new List<ISelectableEntity>();
                foreach (var _ProblemType in this.Children) {
                    foreach (var _WorkGroupProblemType in _ProblemType.WorkGroupProblemTypes) {
                        if (_WorkGroupProblemType.WorkGroup.Equals(_ApplicationWorkGroup)) {
                            _ApplicationWorkgroupProblemTypes.Add(_ProblemType);
                        }
                    }
                }
                return _ApplicationWorkgroupProblemTypes;
            }
        }

        public List<ISelectableEntity> FolderChildren {
            get
            {
                // Returns only folder children and applies no work-group filter.
                return this.Children.Where(l => l.IsFolder).ToList<ISelectableEntity>();
            }
        }

        public ISelectableEntity SelectableParent => this.Parent;

        public string DisplayName => this.Description;

        public string HierarchyName => this.Description;

        /// <summary>
        /// Only leaves can be selected; folders serve for navigation only.
        /// </summary>
        public bool IsSelectable => !this.IsFolder;

        public string EntityTypeAbbr => G.Entities.ProblemTypes.ToString();
        #endregion
    }
}
