/*
 * Wraps one ISelectableEntity as a node of a picker tree and tracks whether the node is open and
 * selected. It reports each change through its own events and to its TreePickerPresenter, which
 * keeps the single current selection and tells the view. Child nodes are built lazily on first
 * access from the entity's folder or selectable children, depending on SelectionType, and cached
 * for the node's lifetime. Depth is 0 for root nodes and grows by one per level.
 */
using BRARENEX.MobileBase.Interface;
using MobileBase;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRARENEX.MobileBase.TreePicker
{
    public class TreePickerField
    {
        #region Fields

        private bool m_IsOpen;
        private bool m_IsSelected;

        private List<TreePickerField> m_Children;

        #endregion

        #region Constructors

        public TreePickerField(TreePickerPresenter _Presenter, ISelectableEntity _Entity, int _Depth, TreeSelectionType _SelectionType)
        {
            Presenter = _Presenter;
            Entity = _Entity;
            Depth = _Depth;
            SelectionType = _SelectionType;
        }

        #endregion

        #region Properties

        public TreePickerPresenter Presenter { get; protected set; }

        public event EventHandler<EventArgs> SelectionChanged;
        public event EventHandler<EventArgs> OpenChanged;
        public event EventHandler<EventArgs> AddEntity;

        public string Code => Entity.Code;

        public string DisplayName => Entity.DisplayName;

        public bool IsCaptured => Entity.IsCaptured;

        public bool IsOpen
        {
            get => m_IsOpen;
            // Every assignment raises OpenChanged and notifies the presenter, even when the value
            // does not change.
            set
            {
                m_IsOpen = value;

                // Closing cascades: each open child is set closed through its own setter, which
                // closes its children in turn, so a whole open subtree collapses.
                if (!m_IsOpen)
                {
                    closeChildren(this);
                }

                OpenChanged?.Invoke(this, new EventArgs());
                Presenter.OpenChanged(this);
            }
        }

        private void closeChildren(TreePickerField _ParentField)
        {
            // Reading Children here builds the child list if it has not been built yet.
            foreach (TreePickerField folder in _ParentField.Children)
            {
                if (folder.IsOpen)
                {
                    folder.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// Folder mode counts a node as a folder only when it has folder children; the selectable
        /// modes treat any folder entity, or any entity with selectable children, as expandable.
        /// </summary>
        public bool IsFolder
        {
            get
            {
                switch (SelectionType)
                {
                    case TreeSelectionType.Folder:
                        return Entity.IsFolder ? Entity.FolderChildren.Count > 0 : false;
                    case TreeSelectionType.SelectableOnly:
                    case TreeSelectionType.SelectableAndFolders:
                        return Entity.IsFolder ? true : Entity.SelectableChildCount > 0;
                    default:
                        return Entity.IsFolder;
                }
            }
        }

        public bool IsRootFolder => Entity.IsRootFolder;

        public bool IsSelectable => Entity.IsSelectable;

        public bool IsSelected
        {
            get => m_IsSelected;
            set
            {
                // The presenter call may set IsSelected false on the previously selected node,
                // which re-enters this setter for that node.
                m_IsSelected = value;

                SelectionChanged?.Invoke(this, new EventArgs());
                Presenter.SelectionChanged(this);
            }
        }

        public void AddItem()
        {
            AddEntity?.Invoke(this, new EventArgs());
        }

        public int Depth { get; set; }

        public TreeSelectionType SelectionType { get; set; }

        public ISelectableEntity Entity { get; set; }

        public List<TreePickerField> Children
        {
            get
            {
                // Built once, so later changes to the entity's child lists do not reach this node.
                if (m_Children == null)
                {
                    List<ISelectableEntity> candidateChildren;

                    int candidateDepth = Depth + 1;

                    switch (SelectionType)
                    {
                        case TreeSelectionType.Folder:
                            candidateChildren = Entity.FolderChildren;
                            m_Children = TreePickerPresenter.CreateTreePickerFields(Presenter, candidateChildren, candidateDepth, SelectionType);
                            break;

                        case TreeSelectionType.SelectableOnly:
                        case TreeSelectionType.SelectableAndFolders:
                            candidateChildren = Entity.SelectableChildren;
                            if (candidateChildren?.Count > 0)
                            {
                                // Copied first so RemoveAll leaves the entity's own list
                                // untouched; a captured child is kept only when its JobContexts
                                // contain the presenter's JobContext.
                                List<ISelectableEntity> filteredChildren = candidateChildren.ToList();
                                filteredChildren.RemoveAll(c => c.IsCaptured && !c.JobContexts.Contains(Presenter.JobContext));
                                m_Children = TreePickerPresenter.CreateTreePickerFields(Presenter, filteredChildren, candidateDepth, SelectionType);

                            }
                            else
                            {
                                m_Children = TreePickerPresenter.CreateTreePickerFields(Presenter, null, candidateDepth, SelectionType);
                            }
                            break;

                        // For any other selection type nothing is built and null is returned.
                        default:
                            break;
                    }
                }

                return m_Children;

            }
        }

        /// <summary>
        /// Counts the rows visible below this node: each child counts once, plus its own count when
        /// open. Three children, one open and holding two closed children, gives 3 + 2 = 5.
        /// </summary>
        public int OpenChildCount
        {
            get
            {
                int childCount = 0;
                foreach (TreePickerField child in Children)
                {
                    System.Console.WriteLine($"OpenChildCount {child.DisplayName} {child.IsOpen} {child.GetHashCode()}");
                    if (child.IsOpen)
                    {
                        childCount += child.OpenChildCount;
                    }
                    childCount++;
                }
                return childCount;
            }
        }


        /// <summary>
        /// Opens this node, removes its code from _Path and follows _Path[0] down one level at a
        /// time, using up the list as it goes. With path [A, B] called on A, A opens, then B opens,
        /// and B's child with the item's code is returned. Returns null when any step finds no
        /// matching child.
        /// </summary>
        public TreePickerField CascadeOpen(List<ISelectableEntity> _Path, ISelectableEntity _Item)
        {
            IsOpen = true;

            _Path.RemoveAll(f => f.Code == Code);

            if (_Path.Count > 0)
            {
                return Children.FirstOrDefault(c => c.Code == _Path[0].Code)?.CascadeOpen(_Path, _Item);
            }

            return Children.FirstOrDefault(c => c.Code == _Item.Code);
        }

        public int ChildrenCount
        {
            get
            {
                return Children.Count;
            }
        }
        #endregion


    }
}
