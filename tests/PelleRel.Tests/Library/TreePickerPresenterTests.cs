/*
 * Tests a generic tree picker presenter over a small tree of Realm nodes held in a throwaway
 * database. Build links the nodes through their in-memory Parent and Children properties, stores
 * them, and hands the presenter only the root, so every other node is reached through Children. A
 * recording view keeps the last selection and the folder passed when the add screen opens, and the
 * tests check selecting by code, the one-selection rule and the folder suggested for a new item.
 */
using System.Collections.Generic;
using System.Linq;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.TreePicker;
using MobileBase;
using Realms;
using Xunit;

namespace PelleRel.Tests.Library
{
    /// <summary>
    /// The tree picker: one selection at a time, the folder a new item goes to, and opening the path to an item chosen by code.
    /// </summary>
    public class TreePickerPresenterTests
    {
        /// <summary>
        /// Folders cannot be selected, a node without a parent is a root, and the hierarchy key is
        /// just the node's own code. Parent and Children are marked Ignored, so Realm does not
        /// store them and the tree exists only in the links that Build sets.
        /// </summary>
        public class Node : RealmObject, ISelectableEntity
        {
            [PrimaryKey] public string Code { get; set; }
            public string DisplayName { get; set; }
            public bool IsFolder { get; set; }
            [Ignored] public Node Parent { get; set; }
            [Ignored] public List<ISelectableEntity> Children { get; } = new List<ISelectableEntity>();
            public string EntityTypeAbbr => "LO";
            public string HierarchyName => DisplayName;
            public string Description => DisplayName;
            public string Barcode => null;
            public bool IsSelectable => !IsFolder;
            public bool IsRootFolder => Parent == null;
            public string ParentCode => Parent?.Code;
            public string HierarchyKey => Code;
            public bool IsCaptured => false;
            public IList<string> JobContexts { get; } = new List<string>();
            public int SelectableChildCount => Children.Count;
            public List<ISelectableEntity> SelectableChildren => Children;
            /// <summary>
            /// Keeps only the child nodes that are folders, while SelectableChildCount and
            /// SelectableChildren cover every child, items and folders alike.
            /// </summary>
            public List<ISelectableEntity> FolderChildren => Children.Where(c => c.IsFolder).ToList();
            public ISelectableEntity SelectableParent => Parent;
        }

        private class View : ITreePickerView
        {
            /// <summary>
            /// Starts as "none" so a test can tell an add screen that was never opened from one
            /// opened with no folder, which leaves null.
            /// </summary>
            public string AddedUnder = "none";
            public TreePickerField Selected;
            public void NotifySelectionChanged(TreePickerField _SelectedEntity) => Selected = _SelectedEntity;
            public void NotifyOpenChanged(TreePickerField _Folder) { }
            public void NavigateToEntityAdd(string _SuggestedParentCode) => AddedUnder = _SuggestedParentCode;
            public void NavigateToEntityAdd() => AddedUnder = null;
            public void NotifyDataSetChanged() { }
            public void NotifyDismissProgressDialog() { }
            public void NotifyShowWaitingProgressDialog() { }
        }

        // Site (folder) > Building (folder) > Room 1, Room 2; Site > Yard
        private static (TreePickerPresenter<Node> Presenter, View View) Build()
        {
            // A random file name gives each call its own database, so nodes stored by one test
            // never clash with another test's primary keys.
            var realm = Realm.GetInstance(new RealmConfiguration(System.IO.Path.GetRandomFileName()));
            var site = new Node { Code = "SITE", DisplayName = "Site", IsFolder = true };
            var building = new Node { Code = "BLD", DisplayName = "Building", IsFolder = true, Parent = site };
            var yard = new Node { Code = "YARD", DisplayName = "Yard", Parent = site };
            var room1 = new Node { Code = "R1", DisplayName = "Room 1", Parent = building };
            var room2 = new Node { Code = "R2", DisplayName = "Room 2", Parent = building };
            site.Children.AddRange(new ISelectableEntity[] { building, yard });
            building.Children.AddRange(new ISelectableEntity[] { room1, room2 });
            using (var transaction = realm.BeginWrite())
            {
                foreach (var node in new[] { site, building, yard, room1, room2 }) realm.Add(node);
                transaction.Commit();
            }
            var view = new View();
            return (new TreePickerPresenter<Node>(view, new List<ISelectableEntity> { site }, realm), view);
        }

        [Fact]
        public void SelectEntity_OpensThePathAndSelectsTheItem()
        {
            var (presenter, view) = Build();

            // Selecting R2 by code is expected to open Site and Building, the folders on its path,
            // and to report the selection to both the presenter and the view.
            presenter.SelectEntity("R2");

            var site = presenter.RootTreePickerFields.Single();
            var building = site.Children.Single(c => c.Code == "BLD");
            Assert.True(site.IsOpen && building.IsOpen);
            Assert.True(building.Children.Single(c => c.Code == "R2").IsSelected);
            Assert.Equal("R2", presenter.SelectedTreePickerField.Code);
            Assert.Equal("R2", view.Selected.Code);
        }

        [Fact]
        public void Selecting_KeepsOneSelection_AndUnselectingClearsIt()
        {
            var (presenter, _) = Build();
            var building = presenter.RootTreePickerFields.Single().Children.Single(c => c.Code == "BLD");
            var room1 = building.Children.Single(c => c.Code == "R1");
            var room2 = building.Children.Single(c => c.Code == "R2");

            // Selecting Room 2 while Room 1 is selected takes the selection away from Room 1, so
            // at most one field stays selected.
            room1.IsSelected = true;
            room2.IsSelected = true;
            Assert.False(room1.IsSelected);
            Assert.Same(room2, presenter.SelectedTreePickerField);

            room2.IsSelected = false;
            Assert.Null(presenter.SelectedTreePickerField);
        }

        [Theory]
        [InlineData("R1", "BLD")]     // an item: its folder
        [InlineData("BLD", "BLD")]    // a folder: itself
        [InlineData("YARD", "SITE")]
        [InlineData(null, null)]      // nothing selected: no suggested folder
        public void ActionAddSelected_SuggestsTheFolderOfTheSelection(string? selected, string? expectedFolder)
        {
            var (presenter, view) = Build();
            // With a null row nothing is selected, and the add screen is expected with a null
            // folder; R1 gives its folder BLD, the folder BLD gives itself, and YARD gives SITE.
            if (selected != null) presenter.SelectEntity(selected);

            presenter.ActionAddSelected();

            Assert.Equal(expectedFolder, view.AddedUnder);
        }
    }
}
