// Stand-in for AndroidX AppCompat, Core, Activity and Fragment (AppCompatActivity, Toolbar, ActionBar, PopupMenu, compat helpers, support fragments).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Core.App
{
    public class ComponentActivity : global::Android.App.Activity { }

    public static class ActivityCompat
    {
        public static void RequestPermissions(global::Android.App.Activity _Activity, string[] _Permissions, int _RequestCode) => _Activity.RequestPermissions(_Permissions, _RequestCode);
    }
}

namespace AndroidX.Activity
{
    public class ComponentActivity : AndroidX.Core.App.ComponentActivity { }
}

namespace AndroidX.Core.Content
{
    /// <summary>
    /// CheckSelfPermission answers Granted for any context and permission without looking at any
    /// grant, whereas AndroidX reports the app's real state, which can be Denied.
    /// </summary>
    public static class ContextCompat
    {
        /// <summary>The phone's user has granted every permission.</summary>
        public static Permission CheckSelfPermission(Context _Context, string _Permission) => Permission.Granted;
        public static int GetColor(Context _Context, int _Id) => (_Context?.Resources ?? Android.Content.Res.Resources.App).GetColor(_Id);
    }

    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context _Context, string _Authority, Java.IO.File _File) => Android.Net.Uri.Parse("file://" + _File.AbsolutePath);
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        private FragmentManager m_Support;
        public FragmentManager SupportFragmentManager => m_Support ??= new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly Android.App.FragmentStore Store;
        internal FragmentManager(Android.App.Activity _Activity) { Store = new Android.App.FragmentStore(_Activity); }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(Store);
        public bool PopBackStackImmediate() => Store.PopBackStack();
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly Android.App.FragmentStore m_Store;
        private readonly List<Android.App.FragmentStore.Op> m_Ops = new List<Android.App.FragmentStore.Op>();
        internal FragmentTransaction(Android.App.FragmentStore _Store) { m_Store = _Store; }
        private FragmentTransaction Op(Android.App.FragmentStore.OpKind _Kind, Fragment _Fragment, int _Container = 0, string _Tag = null)
        {
            m_Ops.Add(new Android.App.FragmentStore.Op { Kind = _Kind, Fragment = _Fragment, ContainerId = _Container, Tag = _Tag });
            return this;
        }
        public FragmentTransaction Add(int _ContainerId, Fragment _Fragment) => Op(Android.App.FragmentStore.OpKind.Add, _Fragment, _ContainerId);
        public FragmentTransaction Replace(int _ContainerId, Fragment _Fragment) => Op(Android.App.FragmentStore.OpKind.Replace, _Fragment, _ContainerId);
        public FragmentTransaction Hide(Fragment _Fragment) => Op(Android.App.FragmentStore.OpKind.Hide, _Fragment);
        public FragmentTransaction Show(Fragment _Fragment) => Op(Android.App.FragmentStore.OpKind.Show, _Fragment);
        /// <summary>
        /// Both animation ids are ignored and nothing is recorded, unlike AndroidX, which applies
        /// them to the fragments this transaction changes.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int _Enter, int _Exit) => this;
        /// <summary>
        /// Always returns 0, whereas AndroidX returns the back stack entry's id after
        /// AddToBackStack and a negative number otherwise.
        /// </summary>
        public int Commit() { m_Store.Commit(m_Ops, false); return 0; }
    }

    public class Fragment : Java.Lang.Object, Android.App.IFragment
    {
        private readonly Android.App.FragmentState m_Core = new Android.App.FragmentState();
        Android.App.FragmentState Android.App.IFragment.Core => m_Core;
        public Fragment() { }

        public FragmentActivity Activity => m_Core.Activity as FragmentActivity;
        public Context Context => m_Core.Activity;
        public bool IsAdded => m_Core.Added;
        public bool IsVisible => m_Core.Added && !m_Core.Hidden && m_Core.View != null && m_Core.View.IsShown;
        public View View => m_Core.View;

        public virtual void OnAttach(Context _Context) { }
        public virtual void OnCreate(Bundle _SavedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater _Inflater, ViewGroup _Container, Bundle _SavedInstanceState) => null;
        public virtual void OnViewCreated(View _View, Bundle _SavedInstanceState) { }
        public virtual void OnActivityCreated(Bundle _SavedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool _Hidden) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration _NewConfig) { }

        void Android.App.IFragment.DoAttach(Android.App.Activity _Activity) { m_Core.Activity = _Activity; OnAttach(_Activity); }
        /// <summary>
        /// OnCreate always gets null here, and so do OnViewCreated and OnActivityCreated below, so
        /// a fragment never sees a saved state, unlike AndroidX, which passes the saved Bundle when
        /// the fragment is recreated.
        /// </summary>
        void Android.App.IFragment.DoCreate() => OnCreate(null);
        View Android.App.IFragment.DoCreateView(LayoutInflater _Inflater, ViewGroup _Container)
        {
            var view = CreateView(_Inflater, _Container);
            m_Core.View = view;
            if (view != null) OnViewCreated(view, null);
            OnActivityCreated(null);
            return view;
        }
        internal virtual View CreateView(LayoutInflater _Inflater, ViewGroup _Container) => OnCreateView(_Inflater, _Container, null);
        void Android.App.IFragment.DoStart() => PerformStart();
        internal virtual void PerformStart() => OnStart();
        void Android.App.IFragment.DoResume() => OnResume();
        void Android.App.IFragment.DoPause() => OnPause();
        void Android.App.IFragment.DoStop() => PerformStop();
        internal virtual void PerformStop() => OnStop();
        void Android.App.IFragment.DoDestroy() { if (m_Core.View != null) OnDestroyView(); OnDestroy(); OnDetach(); }
        void Android.App.IFragment.DoHiddenChanged(bool _Hidden) => OnHiddenChanged(_Hidden);
    }

    /// <summary>Pages of fragments for a ViewPager.</summary>
    public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager _Manager) { Manager = _Manager; }
        internal FragmentManager Manager { get; }
        public abstract Fragment GetItem(int _Position);
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar : Java.Lang.Object
    {
        private string m_Title;
        internal AndroidX.AppCompat.Widget.Toolbar Toolbar;
        /// <summary>The title (the toolbar's when the toolbar is the action bar).</summary>
        public string Title { get => Toolbar != null ? Toolbar.Title : m_Title; set { if (Toolbar != null) Toolbar.Title = value; else m_Title = value; } }
        public string Subtitle { get; set; }
        public bool HomeAsUp { get; private set; }
        public void SetDisplayHomeAsUpEnabled(bool _Enabled) => HomeAsUp = _Enabled;
        /// <summary>
        /// Does nothing here, while AppCompat enables or disables the home button on the action
        /// bar.
        /// </summary>
        public void SetHomeButtonEnabled(bool _Enabled) { }
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        private ActionBar m_ActionBar;
        private bool m_ActionBarMade;

        /// <summary>The action bar: the toolbar set as action bar, else the window's own unless the theme has none.</summary>
        public ActionBar SupportActionBar
        {
            get
            {
                if (!m_ActionBarMade)
                {
                    m_ActionBarMade = true;
                    var theme = ((ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute)))?.Theme;
                    // The theme is known only by the name in the ActivityAttribute, so a theme set
                    // in the manifest or in code is not seen; AppCompat decides from the
                    // windowActionBar attribute of the theme actually applied.
                    if (theme == null || !theme.Contains("NoActionBar")) m_ActionBar = new ActionBar { Title = Title };
                }
                return m_ActionBar;
            }
        }
        /// <summary>The toolbar becomes the action bar: its title follows the activity title.</summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar _Toolbar)
        {
            if (_Toolbar != null && _Toolbar.Title == null) _Toolbar.Title = Title;
            m_ActionBarMade = true;
            m_ActionBar = _Toolbar == null ? null : new ActionBar { Toolbar = _Toolbar };
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context _Context) : base(_Context) { }
        public Toolbar(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes)
        {
            var title = (_Attributes as XmlAttributeSet)?.App("title");
            if (title != null) Title = Android.Content.Res.ResourceNames.Text(title);
        }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public int TitleTextColor { get; private set; }
        public void SetTitle(int _ResId) => Title = Android.Content.Res.ResourceNames.String(_ResId);
        public void SetTitleTextColor(int _Color) => TitleTextColor = _Color;
        public void SetTitleTextColor(Android.Graphics.Color _Color) => TitleTextColor = _Color;
    }

    /// <summary>A popup menu anchored to a view; while shown it is on the screen's popup list and the host can pick an item.</summary>
    public class PopupMenu : Java.Lang.Object, IChoiceList
    {
        private readonly Menu m_Menu = new Menu();
        public PopupMenu(Context _Context, View _Anchor) { Context = _Context; Anchor = _Anchor; }
        public PopupMenu(Context _Context, View _Anchor, int _Gravity) : this(_Context, _Anchor) { Gravity = _Gravity; }
        public Context Context { get; }
        public View Anchor { get; }
        public int Gravity { get; set; }
        public IMenu Menu => m_Menu;
        public MenuInflater MenuInflater => new MenuInflater();
        public bool IsShowing { get; private set; }
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;
        public void Show() { IsShowing = true; Screen.Open(this); }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Screen.Close(this);
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }

        private List<IMenuItem> Visible => m_Menu.AllItems.Where(i => i.IsVisible).ToList();
        public IReadOnlyList<string> Choices => Visible.Select(i => i.TitleFormatted?.ToString()).ToList();

        /// <summary>What tapping item N (of the visible items) does: MenuItemClick, then the popup closes.</summary>
        public void Choose(int _Index)
        {
            var item = Visible[_Index];
            MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
            Dismiss();
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool _Handled, IMenuItem _Item) { Handled = _Handled; Item = _Item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu _Menu) { Menu = _Menu; }
            public PopupMenu Menu { get; }
        }
    }

    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context _Context) : base(_Context) { }
        public AppCompatCheckBox(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }

    public class AppCompatSpinner : Spinner
    {
        public AppCompatSpinner(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }
}
