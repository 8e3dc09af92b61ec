// Stand-in for the menus of Mono.Android (IMenu, IMenuItem, MenuInflater reading Resources/menu/<name>.xml).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content.Res;

namespace Android.Views
{
    /// <summary>
    /// Imitates Android menus: MenuInflater reads menu XML into Menu, MenuItem and SubMenu objects
    /// in document order, and FindItem looks through submenus too.
    /// </summary>
    [Flags]
    public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2 }

    public interface IMenu
    {
        IMenuItem FindItem(int _Id);
    }

    public interface ISubMenu : IMenu { }

    public interface IMenuItem
    {
        int ItemId { get; }
        Java.Lang.ICharSequence TitleFormatted { get; }
        IMenuItem SetIcon(int _IconRes);
        bool IsVisible { get; }
        IMenuItem SetVisible(bool _Visible);
        bool IsEnabled { get; }
    }

    /// <summary>A menu (options menu, popup menu): the items in order.</summary>
    public class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        /// <summary>The items, in order (visible or not).</summary>
        public IReadOnlyList<IMenuItem> AllItems => Items;
        public IMenuItem Add(int _GroupId, int _ItemId, int _Order, string _Title)
        {
            var item = new MenuItem(_ItemId, _GroupId, _Order, _Title);
            Items.Add(item);
            return item;
        }
        public IMenuItem FindItem(int _Id)
        {
            foreach (var item in Items)
            {
                if (item.ItemId == _Id) return item;
                var sub = item.SubMenu?.FindItem(_Id);
                if (sub != null) return sub;
            }
            return null;
        }
        public IMenuItem GetItem(int _Index) => Items[_Index];
        public int Size() => Items.Count;
    }

    internal sealed class SubMenu : Menu, ISubMenu
    {
        public SubMenu(IMenuItem _Item) { Item = _Item; }
        public IMenuItem Item { get; }
    }

    public class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int _ItemId, int _GroupId, int _Order, string _Title) { ItemId = _ItemId; GroupId = _GroupId; Order = _Order; Title = _Title; }
        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        /// <summary>The title text.</summary>
        public string Title { get; private set; }
        public Java.Lang.ICharSequence TitleFormatted => new Java.Lang.String(Title);
        public Android.Graphics.Drawables.Drawable Icon { get; private set; }
        public IMenuItem SetIcon(int _IconRes) { Icon = new Android.Graphics.Drawables.Drawable { ResourceId = _IconRes }; return this; }
        public bool IsVisible { get; private set; } = true;
        public IMenuItem SetVisible(bool _Visible) { IsVisible = _Visible; return this; }
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetEnabled(bool _Enabled) { IsEnabled = _Enabled; return this; }
        public bool IsCheckable { get; private set; }
        public IMenuItem SetCheckable(bool _Checkable) { IsCheckable = _Checkable; return this; }
        public bool IsChecked { get; private set; }
        public IMenuItem SetChecked(bool _Checked) { IsChecked = _Checked; return this; }
        public void SetShowAsAction(ShowAsAction _Action) { ShowAsAction = _Action; }
        /// <summary>Where the item shows: on the action bar (tapped as it is) or in the overflow menu (prepared as it opens).</summary>
        public ShowAsAction ShowAsAction { get; private set; }
        public ISubMenu SubMenu { get; internal set; }
        public override string ToString() => Title;
    }

    /// <summary>Fills a menu from Resources/menu/&lt;name&gt;.xml.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater() { }
        public MenuInflater(Android.Content.Context _Context) { }

        /// <summary>
        /// The menu is cast to this stub's Menu, so any other IMenu throws InvalidCastException,
        /// whereas Android's inflater accepts any menu.
        /// </summary>
        public void Inflate(int _MenuRes, IMenu _Menu) => Fill(ResourceNames.LoadXml(_MenuRes, "menu"), (Menu)_Menu, 0);

        private static void Fill(XElement _Element, Menu _Menu, int _GroupId)
        {
            foreach (var element in _Element.Elements())
            {
                string Attr(string _Name) => (string)element.Attribute(ResourceNames.AndroidNs + _Name);
                switch (element.Name.LocalName)
                {
                    case "group":
                        // Only the group's id is read; its visible, enabled and checkableBehavior
                        // attributes, which Android applies to the group's items, are ignored
                        // here.
                        Fill(element, _Menu, ResourceNames.Resolve(Attr("id")));
                        break;
                    case "item":
                        var id = Attr("id");
                        var order = int.TryParse(Attr("orderInCategory"), out int o) ? o : 0;
                        var item = (MenuItem)_Menu.Add(_GroupId, id == null ? 0 : ResourceNames.Resolve(id), order, ResourceNames.Text(Attr("title")) ?? string.Empty);
                        if (Attr("visible") == "false") item.SetVisible(false);
                        if (Attr("enabled") == "false") item.SetEnabled(false);
                        if (Attr("checkable") == "true") item.SetCheckable(true);
                        if (Attr("checked") == "true") item.SetChecked(true);
                        var show = (string)element.Attribute(ResourceNames.AppNs + "showAsAction") ?? Attr("showAsAction") ?? "";
                        // Only always and ifRoom are read; withText and collapseActionView, which
                        // Android keeps as flags, are dropped.
                        item.SetShowAsAction(show.Contains("always") ? ShowAsAction.Always : show.Contains("ifRoom") ? ShowAsAction.IfRoom : ShowAsAction.Never);
                        var icon = Attr("icon");
                        if (icon != null) item.SetIcon(ResourceNames.Resolve(icon));
                        var sub = element.Element("menu");
                        if (sub != null)
                        {
                            var subMenu = new SubMenu(item);
                            item.SubMenu = subMenu;
                            Fill(sub, subMenu, 0);
                        }
                        break;
                }
            }
        }
    }
}
