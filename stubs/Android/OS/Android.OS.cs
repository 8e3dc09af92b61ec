// Stand-in for Android.OS of Mono.Android (Bundle, Handler/Looper on the UI thread, Build, Environment).
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Bundle() { }
        internal IDictionary<string, object> Values => m_Values;
        public void PutString(string _Key, string _Value) => m_Values[_Key] = _Value;
        public void PutBoolean(string _Key, bool _Value) => m_Values[_Key] = _Value;
        public object Get(string _Key) => m_Values.TryGetValue(_Key, out var v) ? v : null;
    }

    public interface IBinder { }

    /// <summary>The UI thread's looper.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Posts work to the UI thread.</summary>
    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// The looper is ignored in this stub, so every Handler posts to the UI thread; an Android
        /// Handler posts to the queue of the looper it was given.
        /// </summary>
        public Handler(Looper _Looper) { }
        public bool Post(Java.Lang.IRunnable _Runnable) { Android.App.UiThread.Post(_Runnable.Run); return true; }
    }

    public enum BuildVersionCodes { N = 24, Tiramisu = 33 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at API level 33 in this stub; Android reports the API level of the device it
            /// runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public static class Environment
    {
        public static string DirectoryDocuments => "Documents";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Android.App.Application.DeviceFolder("storage"));
    }

    public class Vibrator : Java.Lang.Object { }
}
