/*
 * Drives a picker tree view. The abstract presenter turns root entities into open top-level
 * TreePickerFields, keeps the one selected field, passes open and selection changes to
 * ITreePickerView, and works out which folder an add action should target. Fields call
 * SelectionChanged and OpenChanged from their setters, so the presenter and its fields update each
 * other. The generic subclass finds entities by code in a Realm, so an item can be selected by
 * code with every ancestor opened on the way.
 */
using BRARENEX.MobileBase.Interface;
using MobileBase;
using Realms;
using System.Collections.Generic;
using System.Linq;

namespace BRARENEX.MobileBase.TreePicker
{
    public abstract class TreePickerPresenter
    {
        private readonly ITreePickerView m_View;
        private readonly List<ISelectableEntity> m_RootItems;

        #region Properties

        public string JobContext { get; }
        public TreeSelectionType SelectionType { get; }

        public List<TreePickerField> RootTreePickerFields { get; set; }

        public TreePickerField SelectedTreePickerField { get; set; }

        public System.EventHandler OnRefreshClicked { get; set; }

        #endregion
        /// <summary>
        /// The fields are assigned before InitialiseRootTreePickerFields because opening each root
        /// field calls OpenChanged, which uses m_View.
        /// </summary>
        protected TreePickerPresenter(ITreePickerView _View, List<ISelectableEntity> _RootItems, string _JobContext, TreeSelectionType _SelectionType)
        {
            m_View = _View;
            m_RootItems = _RootItems;
            JobContext = _JobContext;
            SelectionType = _SelectionType;

            InitialiseRootTreePickerFields();
        }

        public abstract void SelectEntity(string _SelectedItemCode);

        public abstract void ActionRefreshClicked();

        private void InitialiseRootTreePickerFields() 
        {
            RootTreePickerFields = CreateTreePickerFields(this, m_RootItems, 0, SelectionType);

            foreach (TreePickerField field in RootTreePickerFields)
            {
                field.IsOpen = true;
            }
        }

        /// <summary>
        /// Tracks one current selection, matching by Code. Selecting a new field first sets the old
        /// one unselected, which re-enters this method and clears SelectedTreePickerField before
        /// the new field is stored; deselecting the current field clears it. The view gets the
        /// current selection, possibly null, on every call with a non-null field.
        /// </summary>
        public void SelectionChanged(TreePickerField _Field)
        {
            if (_Field != null)
            {
                if (_Field.IsSelected)
                {
                    if (SelectedTreePickerField != null && SelectedTreePickerField.Code != _Field.Code)
                    {
                        SelectedTreePickerField.IsSelected = false;
                    }
                    SelectedTreePickerField = _Field;
                }

                if (!_Field.IsSelected && SelectedTreePickerField != null && _Field.Code == SelectedTreePickerField.Code)
                {
                    SelectedTreePickerField = null;
                }
                else if (_Field.IsFolder)
                {
                    SelectedTreePickerField = _Field;
                }

                m_View.NotifySelectionChanged(SelectedTreePickerField);
            }
        }

        public void OpenChanged(TreePickerField _Folder)
        {
            if (_Folder != null)
            {
                m_View.NotifyOpenChanged(_Folder);
            }
        }

        /// <summary>
        /// Null or empty input gives an empty list, and fields come back sorted by DisplayName, not
        /// in input order.
        /// </summary>
        public static List<TreePickerField> CreateTreePickerFields(TreePickerPresenter _Presenter, List<ISelectableEntity> _Children, int _Depth, TreeSelectionType _SelectionType)
        {
            var fields = new List<TreePickerField>();

            if (_Children != null && _Children.Count > 0)
            {
                foreach (ISelectableEntity item in _Children)
                {
                    TreePickerField field = new TreePickerField(_Presenter, item, _Depth, _SelectionType);                    
                    fields.Add(field);
                }
            }
            return fields.OrderBy(s => s.DisplayName).ToList();
        }

        public List<TreePickerField> CreateTreePickerFields(List<ISelectableEntity> _Children)
        {
            return CreateTreePickerFields(this, _Children, 0, SelectionType);
        }

        /// <summary>
        /// Walks up SelectableParent until a parent matches a root field and returns that root
        /// field. On the way back it appends each ancestor, so _Path runs root first: for item X
        /// under B under root A, _Path becomes [A, B] and A is returned.
        /// </summary>
        protected TreePickerField PopulatePathToRoot(List<ISelectableEntity> _Path, ISelectableEntity _Item)
        {
            var folder = RootTreePickerFields.FirstOrDefault(f => f.Code == _Item.SelectableParent.Code);

            if (folder == null)
            {
                folder = PopulatePathToRoot(_Path, _Item.SelectableParent);
            }

            _Path.Add(_Item.SelectableParent);

            return folder;
        }

        /// <summary>
        /// A selected folder is its own target; otherwise the nearest ancestor whose entity is a
        /// folder is used, or null if there is none. With nothing selected, the parameterless
        /// navigation is used.
        /// </summary>
        public void ActionAddSelected()
        {
            string folderCode = null;
            if (SelectedTreePickerField != null)
            {

                ISelectableEntity parentEntity = SelectedTreePickerField.Entity.SelectableParent;

                while (parentEntity != null && !parentEntity.IsFolder)
                {
                    parentEntity = parentEntity.SelectableParent;
                }

                if (SelectedTreePickerField.IsFolder)
                {
                    folderCode = SelectedTreePickerField.Code;
                }
                else if (parentEntity != null)
                {
                    folderCode = parentEntity.Code;
                }

                m_View.NavigateToEntityAdd(folderCode);
                return;
            }

            m_View.NavigateToEntityAdd();
        }

        public virtual void NotifyDataSetChanged()
        {
            m_View.NotifyDataSetChanged();
        }

    }

    public class TreePickerPresenter<T> : TreePickerPresenter 
        where T : RealmObject, ISelectableEntity
    {

        protected Realm Realm;

        /// <summary>
        /// The empty default JobContext is the value captured children are checked against when
        /// child lists are filtered.
        /// </summary>
        public TreePickerPresenter(ITreePickerView _View, List<ISelectableEntity> _RootItems, Realm _Realm, string _JobContext = "", TreeSelectionType _SelectionType = TreeSelectionType.SelectableOnly) 
            : base(_View, _RootItems, _JobContext, _SelectionType)
        {
            Realm = _Realm;
        }

        /// <summary>
        /// Unknown codes do nothing. A root entity is looked up among the root fields, and any
        /// other is reached by building its path to a root and cascading open. The field found is
        /// then selected, which runs SelectionChanged.
        /// </summary>
        public override void SelectEntity(string _SelectedItemCode)
        {
            ISelectableEntity selectedEntity = Realm.All<T>().FirstOrDefault(x => x.Code == _SelectedItemCode);

            if (selectedEntity != null)
            {
                TreePickerField folder;
               
                if (selectedEntity.SelectableParent == null)
                {
                    folder = RootTreePickerFields.FirstOrDefault(f => f.Code == _SelectedItemCode);
                }
                else
                {
                    var path = new List<ISelectableEntity>();
                    folder = PopulatePathToRoot(path, selectedEntity).CascadeOpen(path, selectedEntity);
                }

                if (folder != null)
                {
                    folder.IsSelected = true;
                }
            }
        }

        public override void ActionRefreshClicked()
        {
            // OnRefreshClicked is a plain delegate property, invoked with this presenter and null
            // arguments.
            OnRefreshClicked?.Invoke(this, null);
        }
    }
}
