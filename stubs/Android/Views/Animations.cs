// Stand-in for Android.Views.Animations and Android.Views.InputMethods of Mono.Android.
using System;
using Android.Content;

namespace Android.Views.Animations
{
    public interface IInterpolator { }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { public AccelerateDecelerateInterpolator() { } }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { public LinearInterpolator() { } }
    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { public AccelerateInterpolator() { } }
    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { public DecelerateInterpolator() { } }

    /// <summary>An animation: it has no visible effect here; its listener hears start and end.</summary>
    public class Animation : Java.Lang.Object
    {
        private IAnimationListener m_Listener;
        public Animation() { }
        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public bool FillAfter { get; set; }
        public int RepeatCount { get; set; }
        public IInterpolator Interpolator { get; set; }
        public void SetAnimationListener(IAnimationListener _Listener) => m_Listener = _Listener;
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public void Cancel() { }

        internal void Run()
        {
            m_Listener?.OnAnimationStart(this);
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            m_Listener?.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public interface IAnimationListener
        {
            void OnAnimationEnd(Animation _Animation);
            void OnAnimationRepeat(Animation _Animation);
            void OnAnimationStart(Animation _Animation);
        }

        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation _A) { Animation = _A; } public Animation Animation { get; } }
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation _A) { Animation = _A; } public Animation Animation { get; } }
    }

    public class AlphaAnimation : Animation { public AlphaAnimation(float _From, float _To) { } }
    public class TranslateAnimation : Animation { public TranslateAnimation(float _FromX, float _ToX, float _FromY, float _ToY) { } }
    public class RotateAnimation : Animation
    {
        public RotateAnimation(float _From, float _To) { }
        public RotateAnimation(float _From, float _To, Dimension _PivotXType, float _PivotX, Dimension _PivotYType, float _PivotY) { }
    }
    public class ScaleAnimation : Animation { public ScaleAnimation(float _FromX, float _ToX, float _FromY, float _ToY) { } }
    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context _Context, int _Id) => new Animation();
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { ImeNull = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    [Flags]
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    [Flags]
    public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }

    /// <summary>The soft keyboard: remembers only whether it is shown.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public static bool KeyboardShown { get; private set; }
        public bool IsActive => KeyboardShown;
        public bool HideSoftInputFromWindow(Android.OS.IBinder _Token, HideSoftInputFlags _Flags) { KeyboardShown = false; return true; }
        public bool ShowSoftInput(View _View, ShowFlags _Flags) { KeyboardShown = true; return true; }
        public bool ShowSoftInput(View _View, ShowSoftInputFlags _Flags) { KeyboardShown = true; return true; }
        public void ToggleSoftInput(ShowFlags _Show, HideSoftInputFlags _Hide) => KeyboardShown = !KeyboardShown;
    }
}
