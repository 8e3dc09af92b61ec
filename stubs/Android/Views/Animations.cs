// Stand-in for Android.Views.Animations and Android.Views.InputMethods of Mono.Android.
using System;
using Android.Content;

namespace Android.Views.Animations
{
    /// <summary>
    /// Imitates Android's animation and soft-keyboard classes: running an animation reports its
    /// start and end at once, and every InputMethodManager shares one static shown flag.
    /// </summary>
    public interface IInterpolator { }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { public AccelerateDecelerateInterpolator() { } }

    /// <summary>An animation: it has no visible effect here; its listener hears start and end.</summary>
    public class Animation : Java.Lang.Object
    {
        private IAnimationListener m_Listener;
        public Animation() { }
        public long Duration { get; set; }
        public void SetAnimationListener(IAnimationListener _Listener) => m_Listener = _Listener;
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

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

    public static class AnimationUtils
    {
        /// <summary>
        /// The id is ignored and a blank animation is returned, unlike Android, which loads the
        /// animation resource and throws when it is missing.
        /// </summary>
        public static Animation LoadAnimation(Context _Context, int _Id) => new Animation();
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { None = 1, Search = 3, Next = 5, Done = 6, Previous = 7 }

    [Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1 }

    [Flags]
    public enum ShowFlags { Forced = 2 }

    /// <summary>The soft keyboard: remembers only whether it is shown.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public static bool KeyboardShown { get; private set; }
        public bool HideSoftInputFromWindow(Android.OS.IBinder _Token, HideSoftInputFlags _Flags) { KeyboardShown = false; return true; }
        public bool ShowSoftInput(View _View, ShowFlags _Flags) { KeyboardShown = true; return true; }
        public void ToggleSoftInput(ShowFlags _Show, HideSoftInputFlags _Hide) => KeyboardShown = !KeyboardShown;
    }
}
