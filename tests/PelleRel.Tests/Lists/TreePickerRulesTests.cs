/*
 * Checks how a tree picker presenter shapes folders for each selection type, using the presenter
 * tests' node type in a four-level tree with a throwaway database and a view that ignores every
 * call. Site builds the tree, creates the presenter and returns its single root field, which the
 * tests inspect directly.
 */
using System.Collections.Generic;
using System.Linq;
using BRARENEX.MobileBase.Interface;
using BRARENEX.MobileBase.TreePicker;
using MobileBase;
using Realms;
using Xunit;
using Node = PelleRel.Tests.Library.TreePickerPresenterTests.Node;

namespace PelleRel.Tests.Lists
{
    /// <summary>
    /// The tree picker's folders: what a folder shows for each selection type, and closing a folder closes the folders inside it.
    /// </summary>
    public class TreePickerRulesTests
    {
        private sealed class View : ITreePickerView
        {
            public void NotifySelectionChanged(TreePickerField _SelectedEntity) { }
            public void NotifyOpenChanged(TreePickerField _Folder) { }
            public void NavigateToEntityAdd(string _SuggestedParentCode) { }
            public void NavigateToEntityAdd() { }
            public void NotifyDataSetChanged() { }
            public void NotifyDismissProgressDialog() { }
            public void NotifyShowWaitingProgressDialog() { }
        }

        // Site > Building > Floor > Room; Site > Yard
        private static TreePickerField Site(TreeSelectionType _SelectionType)
        {
            // A random file name gives every call a new, empty database.
            var realm = Realm.GetInstance(new RealmConfiguration(System.IO.Path.GetRandomFileName()));
            var site = new Node { Code = "SITE", DisplayName = "Site", IsFolder = true };
            var building = new Node { Code = "BLD", DisplayName = "Building", IsFolder = true, Parent = site };
            var floor = new Node { Code = "FLR", DisplayName = "Floor", IsFolder = true, Parent = building };
            var room = new Node { Code = "ROOM", DisplayName = "Room", Parent = floor };
            var yard = new Node { Code = "YARD", DisplayName = "Yard", Parent = site };
            site.Children.AddRange(new ISelectableEntity[] { building, yard });
            building.Children.Add(floor);
            floor.Children.Add(room);
            // Only the site node is passed as a root, and the selection type under test is the
            // last argument.
            var presenter = new TreePickerPresenter<Node>(new View(), new List<ISelectableEntity> { site }, realm, "", _SelectionType);
            return presenter.RootTreePickerFields.Single();
        }

        [Theory]
        [InlineData(TreeSelectionType.Folder, new[] { "BLD" }, false)]
        [InlineData(TreeSelectionType.Single, new[] { "BLD", "YARD" }, true)]
        [InlineData(TreeSelectionType.List, new[] { "BLD", "YARD" }, true)]
        public void AFolderShows_WhatTheSelectionTypeOffers(TreeSelectionType _SelectionType, string[] _Children, bool _FloorIsAFolder)
        {
            // In Folder mode the site lists only Building, since Yard is an item; Floor's only
            // child is the Room item, and in that mode it is not counted as a folder, while the
            // other modes list Yard and keep Floor a folder.
            var site = Site(_SelectionType);

            Assert.Equal(_Children, site.Children.Select(c => c.Code));
            var floor = site.Children.Single(c => c.Code == "BLD").Children.Single();
            Assert.Equal(_FloorIsAFolder, floor.IsFolder);
        }

        [Fact]
        public void ClosingAFolder_ClosesTheFoldersInsideIt()
        {
            var site = Site(TreeSelectionType.Single);
            var building = site.Children.Single(c => c.Code == "BLD");
            // Building and Floor are opened, then only Site is closed, and both inner folders are
            // expected to close with it.
            building.IsOpen = true;
            building.Children.Single().IsOpen = true;

            site.IsOpen = false;

            Assert.False(building.IsOpen);
            Assert.False(building.Children.Single().IsOpen);
        }
    }
}
