/*
 * A record stored in Realm that stands in the selectable and listable entity interfaces as a flat
 * leaf entry, keyed by Code and entity type abbreviation and stamped with a Timestamp. It has no
 * hierarchy links, since its parent, child and count members return fixed null or zero values.
 */
using System;
using Realms;
using System.Collections.Generic;
using MobileBase;
using BRARENEX.MobileBase.Interface;

namespace BRARENEX.MobileBase.Model
{
    public class RecentItem : RealmObject, ISelectableEntity, IListableEntity, IEntity
    {
        #region Fields

        /// <summary>
        /// Both key fields are indexed, so Realm queries that filter on them can use the index.
        /// </summary>
        [Indexed]
        public string EntityTypeAbbr { get; set; }
        [Indexed]
        public string Code { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// This has no setter, so Realm does not store it, and it always reads as an empty string.
        /// </summary>
        public string Barcode
        {
            get { return string.Empty; }
        }
        public string HierarchyName { get; set; }
        public string HierarchyKey { get; set; }
        public string ParentCode
        {
            get => null;
        }
        public bool IsFolder { get; set; }
        public bool IsRootFolder { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsCaptured { get; set; }

        public IList<string> JobContexts { get; }
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>
        /// These return fixed values, so code walking the selection tree finds no parent or
        /// children here.
        /// </summary>
        public int SelectableChildCount
        {
            get => 0;
        }
        public List<ISelectableEntity> SelectableChildren
        {
            get => null;
        }
        public ISelectableEntity SelectableParent
        {
            get => null;
        }
        public List<ISelectableEntity> FolderChildren
        {
            get => null;
        }

        #endregion
    }
}
