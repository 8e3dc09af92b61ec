/*
 * Keeps one node of the people tree in the phone's Realm database, in the same form as Locations.
 * Four constructors take a mini person, a folder, a folder leaf or an entity update, and Parent
 * links a node to a stored folder found by its code. Children and WorkGroupPeople are backlinks
 * over Parent and over the work group person links. HierarchyKey is the dash-joined chain of codes
 * from the top folder, saved when first read empty. Through ISelectableEntity only leaves are
 * selectable, and SelectableChildren lists only children linked to the current work group.
 */
using BRARENEX.MobileBase.Interface;
using GalmeVio;
using GalmeVio.UI.Mobile;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// A person or person folder of the tree kept on the phone
    /// </summary>
    public class People : RealmObject, ISelectableEntity,  IListableEntity
    {
        public People()
        {
        }

        /// <summary>
        /// Links Parent to the first stored folder with Code equal to FolderCode; with no stored
        /// match Parent stays null, so folders must be stored before the people in them.
        /// </summary>
        public People(UiPeopleMini _UiPeopleMini, Realm _Realm)
        {
            Code = _UiPeopleMini.Code;
            Description = _UiPeopleMini.Description;
            Barcode = _UiPeopleMini.Barcode;
            PresetClassCode = _UiPeopleMini.PresetClassCode;
            FolderCode = _UiPeopleMini.FolderCode;
            ParentCode = FolderCode;
            Parent = _Realm.All<People>().FirstOrDefault(x => x.Code == ParentCode && x.IsFolder);
        }

        /// <summary>
        /// A folder built here gets ParentCode and ParentFolderID but no Parent, so it does not
        /// show under any folder's Children until Parent is set.
        /// </summary>
        public People(UIFolder _UIFolder)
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
        /// A leaf is fixed as a non-folder with no floor, child folders or items. Parent is left
        /// unset, while ParentCode and ParentFolderID keep the link, and ForeignKey goes to
        /// ActionTypeGroupCode.
        /// </summary>
        public People(UIFolderLeaf _UIFolderLeaf)
        {
            Code = _UIFolderLeaf.Code;
            Barcode = _UIFolderLeaf.Barcode;
            Description = _UIFolderLeaf.Description;
            FloorNumber = string.Empty;
            IsFolder = false;
            IsRootFolder = false;
            HasChildFolders = false;
            HasItems = false;
            ItemCount = 0;
            ParentFolderID = _UIFolderLeaf.FolderId;
            ParentCode = _UIFolderLeaf.FolderCode;
            ActualDateTime = _UIFolderLeaf.ActualDateTime;
            ApiClientReference = _UIFolderLeaf.ApiClientReference;
            AssetTypeCode = _UIFolderLeaf.AssetTypeCode;
            EngineerCode = _UIFolderLeaf.EngineerCode;
            PresetClassCode = _UIFolderLeaf.PresetClassCode;
            UserKey1 = _UIFolderLeaf.UserKey1;
            UserKey2 = _UIFolderLeaf.UserKey2;
            ActionTypeGroupCode = _UIFolderLeaf.ForeignKey;
        }

        /// <summary>
        /// Each field is read from Items by its key name; a key the update lacks stores null for
        /// that property.
        /// </summary>
        public People(UiEntityUpdate _UiEntityUpdate, Realm _Realm)
        {
            Code = _UiEntityUpdate.PhoneCode;
            _UiEntityUpdate.Items.TryGetValue("FolderCode", out string folderCode);
            FolderCode = folderCode;
            ParentCode = folderCode;
            Parent = _Realm.All<People>().FirstOrDefault(x => x.Code == ParentCode && x.IsFolder);
            // With IsRootFolder still false, a found parent with key "P1" and Code "P2" gives
            // "P1-P2"; without a parent the key is Code alone.
            HierarchyKey = IsRootFolder || Parent == null ? (Code ?? "") : Parent.HierarchyKey + "-" + Code;
            _UiEntityUpdate.Items.TryGetValue("Description", out string description);
            Description = description;
            _UiEntityUpdate.Items.TryGetValue("Barcode", out string barcode);
            Barcode = barcode;
            _UiEntityUpdate.Items.TryGetValue("PresetClassCode", out string presetClassCode);
            PresetClassCode = presetClassCode;
        }

        [Indexed]
        public string Code { get; set; }

        [Indexed]
        public long FolderID { get; set; }

        public bool IsFolder { get; set; }

        public string Description { get; set; }

        public string FolderCode { get; set; }

        public string Barcode { get; set; }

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

        public string ActionTypeGroupCode { get; set; }

        public People Parent { get; set; }

        [Backlink(nameof(People.Parent))]
        public IQueryable<People> Children { get; }

        [Backlink(nameof(WorkGroupPerson.People))]
        public IQueryable<WorkGroupPerson> WorkGroupPeople { get; }

        [MapTo("HierarchyKey")]
        private string _HierarchyKey { get; set; }

        public string HierarchyKey
        {
            get
            {
                // Builds the key on first read from Parent.HierarchyKey, which recurses to the top
                // folder and may save keys on the way; a null Code gives "", and that empty result
                // is rebuilt on each read.
                if (string.IsNullOrEmpty(_HierarchyKey))
                {
                    var key = Parent == null ? (Code ?? "") : Parent.HierarchyKey + "-" + Code;

                    var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());

                    // Changes to a managed object need a write transaction: the getter reuses one
                    // already open, otherwise it opens and commits its own, so a read can cause a
                    // database write.
                    if (realm.IsInTransaction)
                    {
                        _HierarchyKey = key;
                    }
                    else
                    {
                        using (var trans = realm.BeginWrite())
                        {
                            _HierarchyKey = key;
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
        /// Counts every child, not only those SelectableChildren keeps for the current work group.
        /// </summary>
        public int SelectableChildCount => Children.Count();


        public bool IsCaptured { get; set; }

        public IList<String> JobContexts { get; }

        /// <summary>
        /// Adds a child once for every work group link whose WorkGroup equals the work group of
        /// ApplicationState.WorkGroupCode; if Find returns null for that code, no link matches and
        /// the list is empty.
        /// </summary>
        public List<ISelectableEntity> SelectableChildren
        {
            get
            {
                var realm = Realm.GetInstance(Configuration.GetRealmConfiguration());
                var wg = realm.Find<WorkGroup>(ApplicationState.WorkGroupCode);
                var retv = new List<ISelectableEntity>();
                foreach (var child in Children)
                {
                    foreach(WorkGroupPerson wgs in child.WorkGroupPeople)
                    {
                        bool relevant = wgs.WorkGroup.Equals(wg);
                        if (relevant)
                        {
                            retv.Add(child);
                        }
                    }
                }
                return retv;
            }
        }
        public List<ISelectableEntity> FolderChildren => Children.Where(l => l.IsFolder == true).ToList<ISelectableEntity>();
        public ISelectableEntity SelectableParent => Parent;
        public string DisplayName => Description;
        public string HierarchyName => Description;
        /// <summary>
        /// Folders are browsed; only leaves are picked.
        /// </summary>
        public bool IsSelectable => !IsFolder;
        public string EntityTypeAbbr => G.Entities.People.ToString();
    }
}
