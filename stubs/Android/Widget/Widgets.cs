// Stand-in for the other widgets of Mono.Android (buttons, images, progress, layouts, pickers, toasts, popups).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class CompoundButton : Button
    {
        private bool m_Checked;
        public CompoundButton(Context _Context) : base(_Context) { }
        public CompoundButton(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        internal override void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            base.ApplyLayoutAttributes(_Attributes);
            if (_Attributes.Android("checked") == "true") m_Checked = true;
        }

        /// <summary>Checked state; a change raises CheckedChange.</summary>
        public virtual bool Checked
        {
            get => m_Checked;
            set
            {
                if (m_Checked == value) return;
                m_Checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public void Toggle() => Checked = !Checked;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public override bool PerformClick() { Toggle(); return RaiseClick(); }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool _IsChecked) { IsChecked = _IsChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context _Context) : base(_Context) { }
        public CheckBox(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }

    public class ImageView : View
    {
        public ImageView(Context _Context) : base(_Context) { }
        public ImageView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public ImageView(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }

        internal override void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            base.ApplyLayoutAttributes(_Attributes);
            var src = _Attributes.Android("src") ?? _Attributes.App("srcCompat");
            if (src != null) ImageResource = Android.Content.Res.ResourceNames.Resolve(src);
        }

        /// <summary>The drawable resource shown (0 when none or a bitmap).</summary>
        public int ImageResource { get; private set; }
        public Drawable Drawable { get; private set; }
        /// <summary>
        /// The filter is kept as a colour int, where Android's ImageView exposes a ColorFilter
        /// object.
        /// </summary>
        public int ColorFilter { get; private set; }
        public void SetImageResource(int _ResId) { ImageResource = _ResId; Drawable = new Drawable { ResourceId = _ResId }; }
        public void SetColorFilter(Color _Color) => ColorFilter = _Color;
        /// <summary>
        /// The blending mode is ignored in this stub; Android combines the colour with the image by
        /// the given Porter-Duff mode.
        /// </summary>
        public void SetColorFilter(Color _Color, PorterDuff.Mode _Mode) => ColorFilter = _Color;
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context _Context) : base(_Context) { Clickable = true; }
        public ImageButton(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { Clickable = true; }
        public ImageButton(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context _Context) : base(_Context) { }
        public ProgressBar(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public ProgressBar(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }

        internal override void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            base.ApplyLayoutAttributes(_Attributes);
            if (int.TryParse(_Attributes.Android("max"), out int max)) Max = max;
            if (int.TryParse(_Attributes.Android("progress"), out int progress)) Progress = progress;
            if (_Attributes.Android("indeterminate") == "true") Indeterminate = true;
        }

        public bool Indeterminate { get; set; }
        public int Max { get; set; } = 100;
        public int Min { get; set; }
        /// <summary>
        /// Any value is kept as given in this stub, while Android clamps progress into the range
        /// from Min to Max.
        /// </summary>
        public int Progress { get; set; }
        public int SecondaryProgress { get; set; }
        /// <summary>
        /// The animate flag is ignored and the value is not clamped, unlike Android, which can
        /// animate the change and keeps progress between Min and Max.
        /// </summary>
        public void SetProgress(int _Progress, bool _Animate) => Progress = _Progress;
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context _Context) : base(_Context) { }
        public FrameLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public FrameLayout(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }
        internal override ViewGroup.LayoutParams GenerateLayoutParams(int _Width, int _Height) => new LayoutParams(_Width, _Height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int _Width, int _Height) : base(_Width, _Height) { }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context _Context) : base(_Context) { }
        public LinearLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public LinearLayout(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }

        internal override void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            base.ApplyLayoutAttributes(_Attributes);
            if (_Attributes.Android("orientation") == "vertical") Orientation = Orientation.Vertical;
        }

        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags _Gravity) => Gravity = _Gravity;
        internal override ViewGroup.LayoutParams GenerateLayoutParams(int _Width, int _Height) => new LayoutParams(_Width, _Height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int _Width, int _Height) : base(_Width, _Height) { }
            public GravityFlags Gravity { get; set; }
            public float Weight { get; set; }
        }
    }

    public enum LayoutRules { LeftOf = 0, AlignParentRight = 11, CenterInParent = 13, CenterVertical = 15, AlignParentEnd = 21 }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context _Context) : base(_Context) { }
        public RelativeLayout(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public RelativeLayout(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }
        internal override ViewGroup.LayoutParams GenerateLayoutParams(int _Width, int _Height) => new LayoutParams(_Width, _Height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int _Width, int _Height) : base(_Width, _Height) { }
            public Dictionary<LayoutRules, int> Rules { get; } = new Dictionary<LayoutRules, int>();
            public void AddRule(LayoutRules _Verb, int _Subject) => Rules[_Verb] = _Subject;
        }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context _Context) : base(_Context) { }
        public TimePicker(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public int Hour { get; set; }
        public int Minute { get; set; }
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context _Context) : base(_Context) { }
        public DatePicker(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public int Year { get; internal set; } = DateTime.Today.Year;
        public int Month { get; internal set; } = DateTime.Today.Month - 1;
        public int DayOfMonth { get; internal set; } = DateTime.Today.Day;
        public void UpdateDate(int _Year, int _Month, int _Day) { Year = _Year; Month = _Month; DayOfMonth = _Day; }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A toast: shown toasts are recorded on the screen.</summary>
    public class Toast : Java.Lang.Object
    {
        public Toast(Context _Context) { }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public static Toast MakeText(Context _Context, string _Text, ToastLength _Length) => new Toast(_Context) { Text = _Text, Duration = _Length };
        /// <summary>
        /// Nothing is displayed and Duration has no effect; the toast is only recorded, where
        /// Android shows it on screen for the short or long time.
        /// </summary>
        public void Show() => Android.App.Screen.Record(this);
        public override string ToString() => Text;
    }

    /// <summary>A floating window with a content view; while shown it is on the screen's popup list.</summary>
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View _ContentView, int _Width, int _Height) { ContentView = _ContentView; Width = _Width; Height = _Height; }
        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float Elevation { get; set; }
        public InputMethod InputMethodMode { get; set; }
        public SoftInput SoftInputMode { get; set; }
        public bool IsShowing { get; private set; }
        public event EventHandler DismissEvent;
        /// <summary>
        /// The anchor and both offsets are ignored, so the popup opens with no position; Android
        /// places it below the anchor, moved by the offsets.
        /// </summary>
        public void ShowAsDropDown(View _Anchor, int _X, int _Y) => Show();
        private void Show() { IsShowing = true; Android.App.Screen.Open(this); }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Android.App.Screen.Close(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A drop-down list anchored to a view; its rows come from the adapter and the host can pick one.</summary>
    public class ListPopupWindow : Java.Lang.Object, Android.App.IChoiceList
    {
        private IListAdapter m_Adapter;
        public ListPopupWindow(Context _Context) { Context = _Context; }
        public Context Context { get; }
        public View AnchorView { get; set; }
        public bool Modal { get; set; }
        public bool IsShowing { get; private set; }
        public void SetAdapter(IListAdapter _Adapter) => m_Adapter = _Adapter;
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public event EventHandler DismissEvent;
        public List<View> Rows { get; } = new List<View>();

        public void Show()
        {
            Rows.Clear();
            if (m_Adapter != null) for (int i = 0; i < m_Adapter.Count; i++) Rows.Add(m_Adapter.GetView(i, null, null));
            IsShowing = true;
            Android.App.Screen.Open(this);
        }

        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Android.App.Screen.Close(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public IReadOnlyList<string> Choices => Enumerable.Range(0, m_Adapter?.Count ?? 0).Select(i => Android.App.Screen.TextOf(Rows.ElementAtOrDefault(i)) ?? m_Adapter.GetItem(i)?.ToString()).ToList();

        public void Choose(int _Index)
        {
            if (m_Adapter == null || _Index < 0 || _Index >= m_Adapter.Count) throw new ArgumentOutOfRangeException(nameof(_Index));
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(_Index));
        }
    }
}
