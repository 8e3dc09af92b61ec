// Stand-in for Android.Media, Android.Animation and Android.Bluetooth of Mono.Android (sounds play silently, animators jump to their end).
using System;
using Android.Content;

namespace Android.Media
{
    /// <summary>A sound: the sounds played are counted by resource.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private MediaPlayer(int _ResId) { ResourceId = _ResId; }
        public int ResourceId { get; }
        public bool IsPlaying { get; private set; }
        /// <summary>The sound resources played, in order.</summary>
        public static System.Collections.Generic.List<int> Played { get; } = new System.Collections.Generic.List<int>();
        public static MediaPlayer Create(Context _Context, int _ResId) => new MediaPlayer(_ResId);
        /// <summary>
        /// Unlike Android, nothing sounds: IsPlaying stays false and Completion fires inside Start.
        /// </summary>
        public void Start() { IsPlaying = false; lock (Played) Played.Add(ResourceId); Completion?.Invoke(this, EventArgs.Empty); }
        public event EventHandler Completion;
        public void Release() { }
    }
}

namespace Android.Animation
{
    public class Animator : Java.Lang.Object
    {
        public long Duration { get; protected set; }
        public event EventHandler AnimationStart;
        public event EventHandler AnimationEnd;
        public virtual void Start()
        {
            AnimationStart?.Invoke(this, EventArgs.Empty);
            Run();
            // AnimationEnd comes on the next UI pass, whatever Duration says.
            Android.App.UiThread.Post(() => AnimationEnd?.Invoke(this, EventArgs.Empty));
        }
        internal virtual void Run() { }
    }

    /// <summary>An animator that moves straight to its end value (Update is raised once with it).</summary>
    public class ValueAnimator : Animator
    {
        private int[] m_Values = new int[0];
        public static ValueAnimator OfInt(params int[] _Values) => new ValueAnimator { m_Values = _Values };
        public ValueAnimator SetDuration(long _Duration) { Duration = _Duration; return this; }
        public Java.Lang.Object AnimatedValue { get; private set; }
        public event EventHandler<AnimatorUpdateEventArgs> Update;
        internal override void Run()
        {
            if (m_Values.Length == 0) return;
            AnimatedValue = new Java.Lang.Integer(m_Values[m_Values.Length - 1]);
            Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator _Animation) { Animation = _Animation; }
            public ValueAnimator Animation { get; }
        }
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object { }
}
