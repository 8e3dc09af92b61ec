// Stand-in for the adapters and adapter views of Mono.Android (BaseAdapter, ArrayAdapter, Spinner): every row is bound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Imitates Android adapters and adapter views. Setting an adapter on an AdapterView calls Bind
    /// at once, which builds every row, unlike Android, which creates rows only as they are laid
    /// out on screen. Spinners report selection changes through a single posted UI-thread callback,
    /// and tapping a spinner opens a DropDown whose choice goes through TapRow.
    /// </summary>
    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int _Position);
        View GetView(int _Position, View _ConvertView, ViewGroup _Parent);
    }

    public interface IListAdapter : IAdapter { }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int _Position, View _ConvertView, ViewGroup _Parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        protected BaseAdapter() { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int _Position);
        public abstract View GetView(int _Position, View _ConvertView, ViewGroup _Parent);
        public virtual View GetDropDownView(int _Position, View _ConvertView, ViewGroup _Parent) => GetView(_Position, _ConvertView, _Parent);
    }

    /// <summary>A plain .NET object handed through a Java.Lang.Object slot.</summary>
    public sealed class JavaObjectWrapper : Java.Lang.Object
    {
        public JavaObjectWrapper(object _Value) { Value = _Value; }
        public object Value { get; }
        public override string ToString() => Value?.ToString();
    }

    /// <summary>Shows each item's text in the item layout (its TextView with the given id, or the root TextView).</summary>
    public class ArrayAdapter : BaseAdapter
    {
        protected readonly Context m_Context;
        private readonly int m_Resource;
        private readonly int m_TextViewId;
        private int m_DropDownResource;
        internal readonly IList m_Items;

        public ArrayAdapter(Context _Context, int _Resource, int _TextViewResourceId, IList _Items)
        {
            m_Context = _Context; m_Resource = _Resource; m_DropDownResource = _Resource; m_TextViewId = _TextViewResourceId;
            m_Items = _Items ?? new List<object>();
        }

        public override int Count => m_Items.Count;
        public override Java.Lang.Object GetItem(int _Position) => m_Items[_Position] is object item ? item as Java.Lang.Object ?? new JavaObjectWrapper(item) : null;
        public void SetDropDownViewResource(int _Resource) => m_DropDownResource = _Resource;

        public override View GetView(int _Position, View _ConvertView, ViewGroup _Parent) => Make(_Position, _ConvertView, _Parent, m_Resource);
        public override View GetDropDownView(int _Position, View _ConvertView, ViewGroup _Parent) => Make(_Position, _ConvertView, _Parent, m_DropDownResource);

        private View Make(int _Position, View _ConvertView, ViewGroup _Parent, int _Resource)
        {
            var view = _ConvertView ?? LayoutInflater.From(m_Context).Inflate(_Resource, _Parent, false);
            // When no TextView is found, the row is simply left unfilled here; Android's
            // ArrayAdapter throws instead, and with no text view id it requires the row's root to
            // be a TextView rather than searching its descendants.
            var text = m_TextViewId != 0 ? view.FindViewById<TextView>(m_TextViewId) : view as TextView ?? view.Descendants().OfType<TextView>().FirstOrDefault();
            if (text != null) text.Text = m_Items[_Position]?.ToString() ?? string.Empty;
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context _Context, int _Resource, T[] _Items) : base(_Context, _Resource, 0, _Items) { }
        public ArrayAdapter(Context _Context, int _Resource, IList<T> _Items) : base(_Context, _Resource, 0, _Items as IList ?? _Items.ToList()) { }
    }

    /// <summary>A view showing adapter items; every item row is bound when the adapter is set.</summary>
    public abstract class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        private IAdapter m_RawAdapter;
        protected readonly List<View> m_Rows = new List<View>();

        protected AdapterView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        public IAdapter RawAdapter { get => m_RawAdapter; set { m_RawAdapter = value; Bind(); } }

        /// <summary>The bound rows, one per adapter item.</summary>
        public IReadOnlyList<View> Rows => m_Rows;
        public int Count => m_RawAdapter?.Count ?? 0;
        public virtual int SelectedItemPosition { get; protected set; } = InvalidPosition;
        public View SelectedView => SelectedItemPosition >= 0 && SelectedItemPosition < m_Rows.Count ? m_Rows[SelectedItemPosition] : null;

        protected abstract void Bind();

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        protected void RaiseItemSelected(int _Position)
        {
            if (_Position >= 0) ItemSelected?.Invoke(this, new ItemSelectedEventArgs(_Position));
        }

        /// <summary>What tapping row N does.</summary>
        public abstract void TapRow(int _Position);

        /// <summary>What long-pressing row N does.</summary>
        public virtual bool LongTapRow(int _Position)
        {
            if (_Position < 0 || _Position >= Count) throw new ArgumentOutOfRangeException(nameof(_Position));
            return m_Rows[_Position].LongTap();
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int _Position) { Position = _Position; }
            public int Position { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(int _Position) : base(_Position) { }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public virtual T Adapter { get => RawAdapter as T; set => RawAdapter = value; }
    }

    /// <summary>A spinner: its children show the selected item, its rows are the drop-down items; selection changes raise ItemSelected on the UI thread, the first layout included.</summary>
    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        private int m_Reported = InvalidPosition;
        private bool m_ReportPosted;

        protected AbsSpinner(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        protected override void Bind()
        {
            m_Rows.Clear();
            RemoveAllViews();
            var adapter = RawAdapter as ISpinnerAdapter;
            if (adapter == null) return;
            if (SelectedItemPosition >= adapter.Count) SelectedItemPosition = adapter.Count - 1;
            if (SelectedItemPosition < 0 && adapter.Count > 0) SelectedItemPosition = 0;
            // Every drop-down row is built on bind here; Android builds drop-down rows only when
            // the popup opens, and only those it shows.
            for (int i = 0; i < adapter.Count; i++) m_Rows.Add(adapter.GetDropDownView(i, null, this));
            if (SelectedItemPosition >= 0) AddView(adapter.GetView(SelectedItemPosition, null, this));
            ReportSelection();
        }

        public void SetSelection(int _Position)
        {
            if (_Position < 0 || _Position >= Count) return;
            SelectedItemPosition = _Position;
            RemoveAllViews();
            AddView(((ISpinnerAdapter)RawAdapter).GetView(_Position, null, this));
            ReportSelection();
        }

        private void ReportSelection()
        {
            if (m_ReportPosted) return;
            m_ReportPosted = true;
            Android.App.UiThread.Post(() =>
            {
                m_ReportPosted = false;
                if (SelectedItemPosition == m_Reported || RawAdapter == null) return;
                m_Reported = SelectedItemPosition;
                RaiseItemSelected(SelectedItemPosition);
            });
        }

        /// <summary>What choosing drop-down row N does: the selection moves there.</summary>
        public override void TapRow(int _Position)
        {
            if (_Position < 0 || _Position >= Count) throw new ArgumentOutOfRangeException(nameof(_Position));
            SetSelection(_Position);
        }

        /// <summary>What tapping the spinner does: its drop-down opens as a popup of its items (choosing item N is TapRow(N)).</summary>
        public override bool Tap()
        {
            if (!IsShown || !Enabled || Count == 0) return false;
            Android.App.Screen.Open(new DropDown(this));
            return true;
        }

        /// <summary>The open drop-down of a spinner.</summary>
        private sealed class DropDown : Java.Lang.Object, Android.App.IChoiceList
        {
            private readonly AbsSpinner m_Spinner;
            public DropDown(AbsSpinner _Spinner) { m_Spinner = _Spinner; }
            public IReadOnlyList<string> Choices => m_Spinner.Rows.Select(Android.App.Screen.TextOf).ToList();

            public void Choose(int _Index)
            {
                m_Spinner.TapRow(_Index);
                Android.App.Screen.Close(this);
            }
        }
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }
}
