// Stand-in for Android.Views.View / ViewGroup of Mono.Android: views keep their state and raise their events when the host acts on them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public interface IViewParent { }

    public partial class View : Java.Lang.Object
    {
        private static View s_Focused;
        private ViewStates m_Visibility = ViewStates.Visible;
        private IOnTouchListener m_TouchListener;

        public View(Context _Context) { Context = _Context; }
        public View(Context _Context, IAttributeSet _Attributes) : this(_Context) { }
        public View(Context _Context, IAttributeSet _Attributes, int _DefStyle) : this(_Context) { }
        protected View(IntPtr _Handle, Android.Runtime.JniHandleOwnership _Transfer) { }

        #region State
        public Context Context { get; internal set; }
        public virtual int Id { get; set; } = -1;
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility
        {
            get => m_Visibility;
            set { m_Visibility = value; if (value != ViewStates.Visible && IsFocused) ClearFocus(); }
        }
        public virtual bool Enabled { get; set; } = true;
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public bool Clickable { get; set; }
        public virtual bool Selected { get; set; }
        public float Rotation { get; set; }
        public string ContentDescription { get; set; }
        public Drawable Background { get; set; }
        public Android.Content.Res.ColorStateList BackgroundTintList { get; set; }
        public int BackgroundColor { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.App;
        public Android.OS.IBinder WindowToken { get; } = new Token();
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        public bool IsFocused => s_Focused == this;
        public bool HasFocus => s_Focused != null && (s_Focused == this || s_Focused.IsDescendantOf(this));
        public bool IsShown { get { for (View v = this; v != null; v = v.Parent as View) if (v.Visibility != ViewStates.Visible) return false; return true; } }
        /// <summary>
        /// Width and Height give the layout parameter when it is positive, else 411 and 48
        /// (MatchParent, -1, gives 411); in Android they are the size from the last layout pass,
        /// and 0 before one.
        /// </summary>
        public int Width => Size(LayoutParameters?.Width ?? 0, 411);
        public int Height => Size(LayoutParameters?.Height ?? 0, 48);
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        private static int Size(int _Param, int _Default) => _Param > 0 ? _Param : _Default;

        private sealed class Token : Android.OS.IBinder { }

        internal bool IsDescendantOf(View _Ancestor)
        {
            for (var v = Parent as View; v != null; v = v.Parent as View) if (v == _Ancestor) return true;
            return false;
        }

        /// <summary>The element attributes the view was inflated from (null when made in code).</summary>
        public XmlAttributeSet LayoutAttributes { get; internal set; }

        /// <summary>Reads the layout attributes this view understands.</summary>
        internal virtual void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            LayoutAttributes = _Attributes;
            var id = _Attributes.Android("id");
            if (id != null) Id = Android.Content.Res.ResourceNames.Resolve(id);
            switch (_Attributes.Android("visibility"))
            {
                case "gone": m_Visibility = ViewStates.Gone; break;
                case "invisible": m_Visibility = ViewStates.Invisible; break;
            }
            if (_Attributes.Android("enabled") == "false") Enabled = false;
            if (_Attributes.Android("clickable") == "true") Clickable = true;
            if (_Attributes.Android("focusable") == "true") Focusable = true;
            if (_Attributes.Android("focusableInTouchMode") == "true") FocusableInTouchMode = true;
            var description = _Attributes.Android("contentDescription");
            if (description != null) ContentDescription = Android.Content.Res.ResourceNames.Text(description);
            var tag = _Attributes.Android("tag");
            if (tag != null) Tag = new Java.Lang.String(Android.Content.Res.ResourceNames.Text(tag));
            var background = _Attributes.Android("background");
            if (background != null && background.StartsWith("@drawable/", StringComparison.Ordinal)) Background = new Drawable { ResourceId = Android.Content.Res.ResourceNames.Resolve(background) };
        }
        #endregion

        #region Methods the code calls
        public T FindViewById<T>(int _Id) where T : View => FindViewById(_Id) as T;

        public View FindViewById(int _Id)
        {
            if (_Id == -1 || _Id == 0) return null;
            return FindViewTraversal(_Id);
        }

        internal virtual View FindViewTraversal(int _Id) => Id == _Id ? this : null;

        /// <summary>This view and all views below it, depth first.</summary>
        public IEnumerable<View> Descendants()
        {
            yield return this;
            if (this is ViewGroup group)
            {
                foreach (var child in group.Children.ToList())
                    foreach (var v in child.Descendants()) yield return v;
            }
        }

        public void SetVisibility(ViewStates _Visibility) => Visibility = _Visibility;
        public virtual void SetBackgroundColor(Android.Graphics.Color _Color) { BackgroundColor = _Color; Background = new ColorDrawable(_Color); }
        public void SetPadding(int _Left, int _Top, int _Right, int _Bottom) { PaddingLeft = _Left; PaddingTop = _Top; PaddingRight = _Right; PaddingBottom = _Bottom; }
        public void Invalidate() { }
        /// <summary>
        /// Measure does nothing in this stub, and MeasuredWidth and MeasuredHeight only repeat
        /// Width and Height; in Android, Measure computes the measured size from the specs.
        /// </summary>
        public void Measure(int _WidthSpec, int _HeightSpec) { }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        /// <summary>
        /// ClearAnimation does nothing in this stub, so Animation keeps the last animation started;
        /// Android cancels that animation and clears it.
        /// </summary>
        public void ClearAnimation() { }
        public Animations.Animation Animation { get; private set; }

        /// <summary>Runs the animation: its listener hears start and end on the UI thread.</summary>
        public void StartAnimation(Animations.Animation _Animation)
        {
            Animation = _Animation;
            Android.App.UiThread.Post(() => _Animation?.Run());
        }

        public bool RequestFocus()
        {
            // Focusable and FocusableInTouchMode are not checked in this stub, so any shown,
            // enabled view takes focus; Android returns false for a view that is not focusable.
            // Focus is also one static value shared by every window here, while in Android each
            // window keeps its own.
            if (!IsShown || !Enabled) return false;
            if (s_Focused == this) return true;
            var previous = s_Focused;
            s_Focused = this;
            previous?.OnFocusChanged(false);
            OnFocusChanged(true);
            return true;
        }

        public virtual void ClearFocus()
        {
            if (s_Focused != this) return;
            s_Focused = null;
            OnFocusChanged(false);
        }

        /// <summary>The focused view of the phone, if any.</summary>
        public static View FocusedView => s_Focused;
        internal static void ResetFocus() => s_Focused = null;

        protected virtual void OnFocusChanged(bool _GainFocus)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(_GainFocus));
        }

        public virtual bool OnTouchEvent(MotionEvent _Event) => false;
        #endregion

        #region Events and listeners
        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;

        public void SetOnTouchListener(IOnTouchListener _Listener) => m_TouchListener = _Listener;

        /// <summary>Click: raises Click.</summary>
        public virtual bool PerformClick() => RaiseClick();

        internal bool RaiseClick()
        {
            bool handled = Click != null;
            Click?.Invoke(this, EventArgs.Empty);
            return handled;
        }

        /// <summary>Long click: raises LongClick.</summary>
        public virtual bool PerformLongClick()
        {
            bool handled = false;
            if (LongClick != null)
            {
                var args = new LongClickEventArgs(true);
                LongClick(this, args);
                handled = args.Handled;
            }
            return handled;
        }

        /// <summary>Delivers a touch event to the touch handlers, then to OnTouchEvent; true when consumed.</summary>
        public bool DispatchTouchEvent(MotionEvent _Event)
        {
            if (m_TouchListener != null && m_TouchListener.OnTouch(this, _Event)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, _Event);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(_Event);
        }

        /// <summary>Delivers a key event to the key handlers; true when consumed.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent _Event)
        {
            if (KeyPress != null)
            {
                var args = new KeyEventArgs(true, _Event.KeyCode, _Event);
                KeyPress(this, args);
                if (args.Handled) return true;
            }
            return false;
        }

        /// <summary>
        /// What a finger tap does: nothing on a hidden or disabled view; otherwise the touch handlers see
        /// down and up, and unless they consume it the view takes focus (when it can) and is clicked.
        /// </summary>
        public virtual bool Tap()
        {
            if (!IsShown || !Enabled) return false;
            bool consumed = DispatchTouchEvent(MotionEvent.Obtain(0, 0, MotionEventActions.Down, 1, 1, 0));
            consumed |= DispatchTouchEvent(MotionEvent.Obtain(0, 1, MotionEventActions.Up, 1, 1, 0));
            if (consumed) return true;
            if (FocusableInTouchMode) RequestFocus();
            return PerformClick();
        }

        /// <summary>What a long press does: nothing on a hidden or disabled view, else a long click.</summary>
        public virtual bool LongTap() => IsShown && Enabled && PerformLongClick();
        #endregion

        #region Nested types
        public interface IOnClickListener { void OnClick(View _View); }
        public interface IOnTouchListener { bool OnTouch(View _View, MotionEvent _Event); }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool _HasFocus) { HasFocus = _HasFocus; }
            public bool HasFocus { get; }
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool _Handled) { Handled = _Handled; }
            public bool Handled { get; set; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool _Handled, MotionEvent _Event) { Handled = _Handled; Event = _Event; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool _Handled, Keycode _KeyCode, KeyEvent _Event) { Handled = _Handled; KeyCode = _KeyCode; Event = _Event; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int _Size, MeasureSpecMode _Mode) => _Size | (int)_Mode;
        }
        #endregion
    }

    public enum MeasureSpecMode { Unspecified = 0 }

    /// <summary>A view holding child views.</summary>
    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> m_Children = new List<View>();

        public ViewGroup(Context _Context) : base(_Context) { }
        public ViewGroup(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public ViewGroup(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }

        /// <summary>The child views, in order.</summary>
        public IReadOnlyList<View> Children => m_Children;
        public int ChildCount => m_Children.Count;
        public View GetChildAt(int _Index) => _Index >= 0 && _Index < m_Children.Count ? m_Children[_Index] : null;
        public int IndexOfChild(View _Child) => m_Children.IndexOf(_Child);

        public virtual void AddView(View _Child) => AddView(_Child, -1);

        public virtual void AddView(View _Child, int _Index)
        {
            // In this stub, a child that already has a parent is moved here silently; Android
            // throws IllegalStateException until the child is first removed from its old parent.
            if (_Child.Parent is ViewGroup old) old.m_Children.Remove(_Child);
            if (_Child.LayoutParameters == null) _Child.LayoutParameters = GenerateLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            _Child.Parent = this;
            if (_Index < 0 || _Index > m_Children.Count) m_Children.Add(_Child); else m_Children.Insert(_Index, _Child);
            OnChildAdded(_Child);
        }

        internal virtual void OnChildAdded(View _Child) { }

        public virtual void RemoveView(View _Child)
        {
            if (m_Children.Remove(_Child))
            {
                if (_Child.HasFocus) FocusedView?.ClearFocus();
                _Child.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in m_Children.ToList()) RemoveView(child);
        }

        internal override View FindViewTraversal(int _Id)
        {
            if (Id == _Id) return this;
            foreach (var child in m_Children.ToList())
            {
                var found = child.FindViewTraversal(_Id);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>The layout parameters a child of this group gets.</summary>
        internal virtual LayoutParams GenerateLayoutParams(int _Width, int _Height) => new MarginLayoutParams(_Width, _Height);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int _Width, int _Height) { Width = _Width; Height = _Height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int _Width, int _Height) : base(_Width, _Height) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int _Left, int _Top, int _Right, int _Bottom) { LeftMargin = _Left; TopMargin = _Top; RightMargin = _Right; BottomMargin = _Bottom; }
        }
    }

    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View m_View;
        internal ViewPropertyAnimator(View _View) { m_View = _View; }
        /// <summary>
        /// In this stub, Rotation is set at once and SetInterpolator ignores its argument; Android
        /// animates the change over the animator's duration.
        /// </summary>
        public ViewPropertyAnimator Rotation(float _Value) { m_View.Rotation = _Value; return this; }
        public ViewPropertyAnimator SetInterpolator(Animations.IInterpolator _Interpolator) => this;
    }

    [Flags]
    public enum GravityFlags { Top = 48, Left = 3, Center = 17 }

    [Flags]
    public enum SoftInput { AdjustResize = 16, AdjustPan = 32 }

    public class Window : Java.Lang.Object
    {
        internal Window(View _DecorView) { DecorView = _DecorView; }
        /// <summary>The root of the window's views.</summary>
        public View DecorView { get; internal set; }
        public SoftInput SoftInputMode { get; private set; }
        public void SetSoftInputMode(SoftInput _Mode) => SoftInputMode = _Mode;
        public View CurrentFocus => View.FocusedView != null && View.FocusedView.RootView == DecorView ? View.FocusedView : null;
    }

    public enum Keycode { Back = 4, Tab = 61, Enter = 66, Del = 67 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    public class InputEvent : Java.Lang.Object { }

    public class KeyEvent : InputEvent
    {
        public KeyEvent(KeyEventActions _Action, Keycode _Code) { Action = _Action; KeyCode = _Code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MotionEventActions { Down = 0, Up = 1 }

    public class MotionEvent : InputEvent
    {
        private float m_X, m_Y;
        /// <summary>
        /// In this stub, Obtain keeps only the action and the position and drops the down time,
        /// event time and meta state, unlike Android's MotionEvent.
        /// </summary>
        public static MotionEvent Obtain(long _DownTime, long _EventTime, MotionEventActions _Action, float _X, float _Y, int _MetaState)
            => new MotionEvent { Action = _Action, m_X = _X, m_Y = _Y };
        public MotionEventActions Action { get; private set; }
        public float GetX() => m_X;
        public float GetY() => m_Y;
    }

    public class GestureDetector : Java.Lang.Object
    {
        private readonly IOnGestureListener m_Listener;
        private MotionEvent m_Down;
        public GestureDetector(Context _Context, IOnGestureListener _Listener) { m_Listener = _Listener; }

        public bool OnTouchEvent(MotionEvent _Event)
        {
            switch (_Event.Action)
            {
                case MotionEventActions.Down: m_Down = _Event; return m_Listener.OnDown(_Event);
                case MotionEventActions.Up:
                    // In this stub, a fling is any up more than 50 px from its down on either
                    // axis, with a velocity ten times the distance (down x 10, up x 100 gives
                    // 900). Android judges flings by measured speed, and it also raises the
                    // scroll, show-press and long-press callbacks, which this stub never calls.
                    if (m_Down != null && (Math.Abs(m_Down.GetX() - _Event.GetX()) > 50 || Math.Abs(m_Down.GetY() - _Event.GetY()) > 50))
                        return m_Listener.OnFling(m_Down, _Event, (_Event.GetX() - m_Down.GetX()) * 10, (_Event.GetY() - m_Down.GetY()) * 10);
                    return m_Listener.OnSingleTapUp(_Event);
                default: return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent _Event);
            bool OnFling(MotionEvent _Event1, MotionEvent _Event2, float _VelocityX, float _VelocityY);
            void OnLongPress(MotionEvent _Event);
            bool OnScroll(MotionEvent _Event1, MotionEvent _Event2, float _DistanceX, float _DistanceY);
            void OnShowPress(MotionEvent _Event);
            bool OnSingleTapUp(MotionEvent _Event);
        }
    }

    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback _Callback);
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder _Holder, Android.Graphics.Format _Format, int _Width, int _Height);
        void SurfaceCreated(ISurfaceHolder _Holder);
        void SurfaceDestroyed(ISurfaceHolder _Holder);
    }

    /// <summary>A drawing surface: its callbacks hear "created" and "changed" once it is in a window, "destroyed" when its activity stops.</summary>
    public class SurfaceView : View
    {
        private sealed class Holder_ : ISurfaceHolder
        {
            private readonly SurfaceView m_View;
            public Holder_(SurfaceView _View) { m_View = _View; }
            public readonly List<ISurfaceHolderCallback> Callbacks = new List<ISurfaceHolderCallback>();
            public void AddCallback(ISurfaceHolderCallback _Callback)
            {
                Callbacks.Add(_Callback);
                Android.App.UiThread.Post(() =>
                {
                    if (Callbacks.Contains(_Callback)) Create(_Callback);
                });
            }
            private void Create(ISurfaceHolderCallback _Callback)
            {
                _Callback.SurfaceCreated(this);
                _Callback.SurfaceChanged(this, Android.Graphics.Format.Rgba8888, m_View.Width, m_View.Height);
            }
            public void Created()
            {
                foreach (var callback in Callbacks.ToList()) Create(callback);
            }
            public void Destroyed()
            {
                foreach (var callback in Callbacks.ToList()) callback.SurfaceDestroyed(this);
            }
        }

        private readonly Holder_ m_Holder;
        public SurfaceView(Context _Context) : base(_Context) { m_Holder = new Holder_(this); }
        public SurfaceView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { m_Holder = new Holder_(this); }
        public ISurfaceHolder Holder => m_Holder;
        internal void CreateSurface() => m_Holder.Created();
        internal void DestroySurface() => m_Holder.Destroyed();
    }

    public class ContextThemeWrapper : ContextWrapper
    {
    }
}
