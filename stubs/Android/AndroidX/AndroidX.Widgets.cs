// Stand-in for AndroidX RecyclerView, ViewPager and ConstraintLayout: every item is bound through its adapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>A list bound through its adapter: every position gets a view holder (OnCreateViewHolder + OnBindViewHolder), again on every change.</summary>
    public class RecyclerView : ViewGroup
    {
        private Adapter m_Adapter;
        private readonly List<ViewHolder> m_Holders = new List<ViewHolder>();
        private bool m_Binding; // as on Android, a change notice raised while an item binds does not rebind on the spot

        public RecyclerView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        public void SetAdapter(Adapter _Adapter)
        {
            if (m_Adapter != null) m_Adapter.Owners.Remove(this);
            m_Adapter = _Adapter;
            if (m_Adapter != null) m_Adapter.Owners.Add(this);
            BindAll();
        }

        /// <summary>
        /// Both calls do nothing in this stub, and rows are bound anyway. Android draws no rows
        /// without a layout manager and does draw the decorations.
        /// </summary>
        public void SetLayoutManager(LayoutManager _LayoutManager) { }
        public void AddItemDecoration(ItemDecoration _Decoration) { }
        public bool NestedScrollingEnabled { get; set; }

        /// <summary>The row views, one per adapter position.</summary>
        public IReadOnlyList<View> Rows => m_Holders.Select(h => h.ItemView).ToList();

        /// <summary>What tapping row N does (a tap on its item view).</summary>
        public bool TapRow(int _Position) => m_Holders[_Position].ItemView.Tap();

        /// <summary>What long-pressing row N does.</summary>
        public bool LongTapRow(int _Position) => m_Holders[_Position].ItemView.LongTap();

        /// <summary>
        /// Creates and binds a holder for every position, whereas Android creates holders only for
        /// visible rows and recycles them.
        /// </summary>
        internal void BindAll()
        {
            m_Holders.Clear();
            RemoveAllViews();
            if (m_Adapter == null) return;
            int count = m_Adapter.ItemCount;
            for (int position = 0; position < count; position++)
            {
                var holder = m_Adapter.OnCreateViewHolder(this, m_Adapter.GetItemViewType(position));
                holder.ItemViewType = m_Adapter.GetItemViewType(position);
                m_Holders.Add(holder);
                AddView(holder.ItemView);
                Bind(holder, position);
            }
        }

        internal void BindOne(int _Position)
        {
            if (m_Binding) return;
            if (_Position < 0 || _Position >= m_Holders.Count || m_Adapter == null || m_Adapter.ItemCount != m_Holders.Count) { BindAll(); return; }
            var holder = m_Holders[_Position];
            if (holder.ItemViewType != m_Adapter.GetItemViewType(_Position)) { BindAll(); return; }
            Bind(holder, _Position);
        }

        private void Bind(ViewHolder _Holder, int _Position)
        {
            _Holder.Position = _Position;
            m_Binding = true;
            try { m_Adapter.OnBindViewHolder(_Holder, _Position); }
            finally { m_Binding = false; }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Owners = new List<RecyclerView>();
            protected Adapter() { }
            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup _Parent, int _ViewType);
            public abstract void OnBindViewHolder(ViewHolder _Holder, int _Position);
            public virtual int GetItemViewType(int _Position) => 0;
            public void NotifyDataSetChanged() { foreach (var owner in Owners.ToList()) owner.BindAll(); }
            public void NotifyItemChanged(int _Position) { foreach (var owner in Owners.ToList()) owner.BindOne(_Position); }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View _ItemView) { ItemView = _ItemView ?? throw new ArgumentNullException(nameof(_ItemView)); }
            public View ItemView { get; }
            internal int Position = -1;
            public int AdapterPosition => Position;
            public int ItemViewType { get; internal set; }
        }

        public abstract class LayoutManager : Java.Lang.Object { }

        public abstract class ItemDecoration : Java.Lang.Object { }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;
        public LinearLayoutManager(Context _Context) : this(_Context, Vertical, false) { }
        public LinearLayoutManager(Context _Context, int _Orientation, bool _ReverseLayout) { Orientation = _Orientation; ReverseLayout = _ReverseLayout; }
        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
        public void ScrollToPositionWithOffset(int _Position, int _Offset) { }
    }

    public class DividerItemDecoration : RecyclerView.ItemDecoration
    {
        public const int Vertical = 1;
        public DividerItemDecoration(Context _Context, int _Orientation) { }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionNone = -2;
        public const int PositionUnchanged = -1;
        internal readonly List<ViewPager> Owners = new List<ViewPager>();
        public abstract int Count { get; }
        public virtual int GetItemPosition(Java.Lang.Object _Object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int _Position) => null;
        public virtual void NotifyDataSetChanged() { foreach (var owner in Owners.ToList()) owner.Populate(true); }
    }

    /// <summary>Pages of a pager: with a fragment adapter every page's fragment is added; the current page is shown, the others hidden.</summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter m_Adapter;
        private int m_CurrentItem;
        private readonly List<AndroidX.Fragment.App.Fragment> m_Pages = new List<AndroidX.Fragment.App.Fragment>();

        public ViewPager(Context _Context) : base(_Context) { }
        public ViewPager(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        public PagerAdapter Adapter
        {
            get => m_Adapter;
            set
            {
                m_Adapter?.Owners.Remove(this);
                m_Adapter = value;
                m_Adapter?.Owners.Add(this);
                m_CurrentItem = 0;
                Populate(false);
                AdapterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int CurrentItem { get => m_CurrentItem; set => SetCurrentItem(value, false); }
        public event EventHandler<PageSelectedEventArgs> PageSelected;
        internal event EventHandler AdapterChanged;

        public void SetCurrentItem(int _Item, bool _SmoothScroll)
        {
            // An out-of-range item is ignored here. Android clamps it to the first or last page.
            if (m_Adapter == null || _Item < 0 || _Item >= m_Adapter.Count) return;
            bool changed = _Item != m_CurrentItem;
            m_CurrentItem = _Item;
            ShowPages();
            if (!changed) return;
            PageSelected?.Invoke(this, new PageSelectedEventArgs(_Item));
        }

        internal void Populate(bool _Changed)
        {
            if (m_Adapter is AndroidX.Fragment.App.FragmentStatePagerAdapter fragments)
            {
                var store = fragments.Manager.Store;
                if (_Changed)
                {
                    foreach (var page in m_Pages.ToList())
                    {
                        if (m_Adapter.GetItemPosition(page) == PagerAdapter.PositionNone) store.Remove(page);
                    }
                }
                m_Pages.Clear();
                for (int i = 0; i < fragments.Count; i++)
                {
                    var page = fragments.GetItem(i);
                    m_Pages.Add(page);
                    // Every page's fragment is added at once, whereas Android keeps only the
                    // current page and its offscreen neighbours.
                    if (!page.IsAdded) store.Add(page, Id, "android:switcher:" + Id + ":" + i);
                }
            }
            if (m_Adapter != null && m_CurrentItem >= m_Adapter.Count) m_CurrentItem = Math.Max(0, m_Adapter.Count - 1);
            ShowPages();
            UiThread.Post(ShowPages);
            // as on Android, a tab bar set up with the pager builds its tabs again when the adapter reports a change
            if (_Changed) AdapterChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ShowPages()
        {
            for (int i = 0; i < m_Pages.Count; i++)
            {
                // Pages other than the current one are set to Gone. Android lays them out side by
                // side and scrolls between them.
                if (m_Pages[i].View != null) m_Pages[i].View.Visibility = i == m_CurrentItem ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int _Position) { Position = _Position; } public int Position { get; } }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context _Context) : base(_Context) { }
        public ConstraintLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }
}
