// Stand-in for Google.Android.Material (Snackbar, TabLayout, TextInputLayout, Chip, FloatingActionButton).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Google.Android.Material.Snackbar
{
    public abstract class BaseTransientBottomBar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        public abstract class SnackbarBaseLayout : FrameLayout
        {
            protected SnackbarBaseLayout(Context _Context) : base(_Context) { }
        }
    }

    /// <summary>A snackbar: shown ones are recorded on the screen; the host can press its action.</summary>
    public class Snackbar : BaseTransientBottomBar
    {
        private Action<View> m_Action;
        private readonly SnackbarLayout m_Layout;
        private readonly TextView m_Text;
        private readonly global::Android.Widget.Button m_ActionButton;

        private Snackbar(View _View, string _Text, int _Duration)
        {
            Anchor = _View;
            Duration = _Duration;
            var context = _View?.Context ?? global::Android.App.Application.Context;
            m_Layout = new SnackbarLayout(context);
            m_Text = new TextView(context) { Id = global::Android.Content.Res.ResourceNames.IdOf("id", "snackbar_text"), Text = _Text };
            m_ActionButton = new global::Android.Widget.Button(context) { Id = global::Android.Content.Res.ResourceNames.IdOf("id", "snackbar_action"), Visibility = ViewStates.Gone };
            m_ActionButton.Click += (s, e) => { m_Action?.Invoke(m_ActionButton); Dismiss(); };
            m_Layout.AddView(m_Text);
            m_Layout.AddView(m_ActionButton);
        }

        /// <summary>
        /// Any view, even null, is taken here; Material looks for a CoordinatorLayout or the
        /// content frame as parent and throws IllegalArgumentException when it finds none.
        /// </summary>
        public static Snackbar Make(View _View, string _Text, int _Duration) => new Snackbar(_View, _Text, _Duration);

        public View Anchor { get; }
        public int Duration { get; set; }
        public View View => m_Layout;
        public string Text => m_Text.Text;
        public bool IsShown { get; private set; }

        public Snackbar SetAction(string _Text, Action<View> _Action)
        {
            m_Action = _Action;
            m_ActionButton.Text = _Text;
            m_ActionButton.Visibility = ViewStates.Visible;
            return this;
        }

        /// <summary>
        /// The bar counts as shown until Dismiss, whatever its Duration; Material hides a
        /// LengthShort or LengthLong bar by itself once its time runs out.
        /// </summary>
        public void Show()
        {
            IsShown = true;
            Screen.Snackbars.Add(this);
        }

        public void Dismiss() => IsShown = false;

        public class SnackbarLayout : SnackbarBaseLayout
        {
            public SnackbarLayout(Context _Context) : base(_Context) { }
        }

        public override string ToString() => Text;
    }
}

namespace Google.Android.Material.Internal
{
    public class FlowLayout : ViewGroup
    {
        public FlowLayout(Context _Context) : base(_Context) { }
        public FlowLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }

    public class VisibilityAwareImageButton : ImageButton
    {
        public VisibilityAwareImageButton(Context _Context) : base(_Context) { }
        public VisibilityAwareImageButton(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }
}

namespace Google.Android.Material.Chip
{
    /// <summary>A chip: checkable, with an optional close icon.</summary>
    public class Chip : AndroidX.AppCompat.Widget.AppCompatCheckBox
    {
        public Chip(Context _Context) : base(_Context) { }
        public Chip(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public bool Checkable { get; set; }
        public bool CloseIconVisible { get; set; }
        public global::Android.Graphics.Drawables.Drawable ChipIcon { get; set; }
        public global::Android.Graphics.Drawables.Drawable CloseIcon { get; set; }
        /// <summary>
        /// The listener is ignored here; Material's Chip calls it when the close icon is tapped.
        /// </summary>
        public void SetOnCloseIconClickListener(View.IOnClickListener _Listener) { }

        public override bool PerformClick()
        {
            if (Checkable) return base.PerformClick();
            return RaiseClick();
        }
    }

    public class ChipGroup : Google.Android.Material.Internal.FlowLayout
    {
        public ChipGroup(Context _Context) : base(_Context) { }
        public ChipGroup(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : Google.Android.Material.Internal.VisibilityAwareImageButton
    {
        public FloatingActionButton(Context _Context) : base(_Context) { }
        public FloatingActionButton(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public global::Android.Content.Res.ColorStateList SupportBackgroundTintList { get; set; }
    }
}

namespace Google.Android.Material.TextField
{
    /// <summary>The frame of an edit box: hint and error live here.</summary>
    public class TextInputLayout : LinearLayout
    {
        private string m_Error;
        public TextInputLayout(Context _Context) : base(_Context) { }
        public TextInputLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes)
        {
            var hint = (_Attributes as XmlAttributeSet)?.Android("hint");
            if (hint != null) Hint = global::Android.Content.Res.ResourceNames.Text(hint);
        }

        public string Hint { get; set; }
        /// <summary>The error shown (setting one turns errors on).</summary>
        public string Error { get => m_Error; set { m_Error = value; if (!string.IsNullOrEmpty(value)) ErrorEnabled = true; } }
        /// <summary>Whether errors show: the first time, the error's line joins the frame (as its second child, below the edit box).</summary>
        public bool ErrorEnabled { get => m_ErrorEnabled; set { m_ErrorEnabled = value; if (value && ChildCount < 2) AddView(new TextView(Context)); } }
        private bool m_ErrorEnabled;
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>Tabs, set up from a ViewPager; the host taps a tab to select it.</summary>
    public class TabLayout : HorizontalScrollView
    {
        public const int ModeScrollable = 0;

        private readonly List<Tab> m_Tabs = new List<Tab>();
        private AndroidX.ViewPager.Widget.ViewPager m_Pager;
        private int m_Selected = -1;

        public TabLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        public int TabMode { get; set; }
        public int TabCount => m_Tabs.Count;
        public IReadOnlyList<Tab> Tabs => m_Tabs;
        public Tab GetTabAt(int _Index) => _Index >= 0 && _Index < m_Tabs.Count ? m_Tabs[_Index] : null;

        public event EventHandler<TabSelectedEventArgs> TabSelected;

        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager _Pager)
        {
            m_Pager = _Pager;
            Rebuild();
            _Pager.AdapterChanged += (s, e) => Rebuild();
            _Pager.PageSelected += (s, e) => { if (e.Position != m_Selected && e.Position < m_Tabs.Count) SelectTab(m_Tabs[e.Position]); };
        }

        private void Rebuild()
        {
            m_Tabs.Clear();
            m_Selected = -1;
            var adapter = m_Pager?.Adapter;
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
            {
                var tab = new Tab(this);
                tab.SetText(adapter.GetPageTitleFormatted(i)?.ToString());
                tab.Position = i;
                m_Tabs.Add(tab);
            }
            // The current page's tab is marked selected without raising TabSelected here, whereas
            // Material's TabLayout selects it through its usual path, which notifies its
            // listeners.
            if (m_Tabs.Count > 0) { m_Selected = Math.Min(m_Pager.CurrentItem, m_Tabs.Count - 1); }
        }

        internal void SelectTab(Tab _Tab)
        {
            int index = m_Tabs.IndexOf(_Tab);
            // Tapping the selected tab again does nothing here, and no tab is reported as left;
            // Material's TabLayout tells listeners of both the unselected tab and a reselection.
            if (index < 0 || index == m_Selected) return;
            m_Selected = index;
            TabSelected?.Invoke(this, new TabSelectedEventArgs(_Tab));
            if (m_Pager != null && m_Pager.CurrentItem != index) m_Pager.SetCurrentItem(index, true);
        }

        /// <summary>What tapping tab N does.</summary>
        public void TapTab(int _Index) => SelectTab(m_Tabs[_Index]);

        public class Tab : Java.Lang.Object
        {
            private readonly TabLayout m_Parent;
            internal Tab(TabLayout _Parent) { m_Parent = _Parent; }
            public int Position { get; internal set; }
            public string Text { get; private set; }
            public bool IsSelected => m_Parent.m_Selected == Position;
            public Tab SetText(string _Text) { Text = _Text; return this; }
            public void Select() => m_Parent.SelectTab(this);
        }

        public class TabSelectedEventArgs : EventArgs { public TabSelectedEventArgs(Tab _Tab) { Tab = _Tab; } public Tab Tab { get; } }
    }
}
