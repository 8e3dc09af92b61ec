using System.Collections.Generic;
using MobileBase;

namespace BRARENEX.MobileBase.Interface {
    /// <summary>
    /// An interface for all selectable entities.
    /// </summary>
    public interface IListableEntity : IEntity {

        /// <summary>
        /// Effectively gets whatever value is chosen to represent the display string of the entity to the user.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// HierarchyName value feed by lower level hierarchyName.
        /// Specially for MobileEntteis, separated by ==.
        /// </summary>
        string HierarchyName { get; }

        /// <summary>
        /// A description of the item.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// A barcode associated with the item.
        /// </summary>
        string Barcode { get; }

        /// <summary>
        /// Whether or not the item is selectable.
        /// </summary>
        bool IsSelectable { get; }

    }

    /// <summary>
    /// An interface for all selectinon entities i.e. entities that can be selected from a tree. A selectable entity can
    /// represent an entity that may not itself be selectable but whose children as collected by the SelectableChildren
    /// property can.
    /// </summary>
    public interface ISelectableEntity : IListableEntity {

        /// <summary>
        /// Whether or not the item is a folder.
        /// </summary>
        bool IsFolder { get; }

        /// <summary>
        /// Whether or not the item is a root folder node. This is used for rendering and should not generally be in context.
        /// </summary>
        bool IsRootFolder { get; }

        /// <summary>
        /// The code of the parent of the item. Root-level items will have a null value for the parent code.
        /// </summary>
        string ParentCode { get; }

        /// <summary>
        /// The chain of ancestor codes divided by hierarchy separator. For example:
        /// L1-code==L2-code==L3-code
        /// </summary>
        string HierarchyKey { get; }

        /// <summary>
        /// Whether or not the item has been captured. This is used in the UI layer to mark selectable
        // items as used. It cannot be part of JSON parsing because IsCaptured could be affected by calling 
        // functions, so please be conscious of setting IsCaptured where required.
        /// </summary>
        bool IsCaptured { get; }

        /// <summary>
        /// Job codes involved with the item. This is a helper field to identify which jobs an entity belongs to, and
        /// should not be set by business code.
        /// </summary>
        IList<string> JobContexts { get; }
        
        /// <summary>
        /// The number of children of the item (whether or not they are selectable).
        /// </summary>
        int SelectableChildCount { get; }

        /// <summary>
        /// A list of direct selectable children of the item. This must be initialised explicitly; it is not 
        /// initialised in a call to the contructor. This means you can have an uninitialised entity.
        /// It must be initialized with SetChildren() at least once in the rendering call chain.
        /// </summary>
        List<ISelectableEntity> SelectableChildren { get; }

        /// <summary>
        /// A list of the FOLDER-ONLY descendents of this item. It is left empty if there are no descendants (it is not null).
        /// It must be initialized with SetChildren() at least once in the rendering call chain.
        /// </summary>
        List<ISelectableEntity> FolderChildren { get; }

        /// <summary>
        /// A list of the parents of the item up the hierarchy. The first parent will be the immediate parent
        /// and last will be the root-most parent.
        /// It must be initialized with GetSelectableParent() at least once in 
        /// the calling chain.
        /// </summary>
        ISelectableEntity SelectableParent { get; }
    }

}
