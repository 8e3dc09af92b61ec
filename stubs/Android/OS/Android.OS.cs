// Stand-in for Android.OS of Mono.Android (Bundle, Handler/Looper on the UI thread, Build, Environment).
using System;
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle _Other) { if (_Other != null) foreach (var pair in _Other.m_Values) m_Values[pair.Key] = pair.Value; }
        internal IDictionary<string, object> Values => m_Values;
        public ICollection<string> KeySet() => m_Values.Keys;
        public bool ContainsKey(string _Key) => m_Values.ContainsKey(_Key);
        public bool IsEmpty => m_Values.Count == 0;
        public void Remove(string _Key) => m_Values.Remove(_Key);
        public void PutString(string _Key, string _Value) => m_Values[_Key] = _Value;
        public void PutBoolean(string _Key, bool _Value) => m_Values[_Key] = _Value;
        public void PutInt(string _Key, int _Value) => m_Values[_Key] = _Value;
        public void PutLong(string _Key, long _Value) => m_Values[_Key] = _Value;
        public void PutDouble(string _Key, double _Value) => m_Values[_Key] = _Value;
        public void PutStringArrayList(string _Key, IList<string> _Value) => m_Values[_Key] = _Value;
        public string GetString(string _Key) => m_Values.TryGetValue(_Key, out var v) ? v as string : null;
        public string GetString(string _Key, string _Default) => m_Values.TryGetValue(_Key, out var v) && v is string s ? s : _Default;
        public bool GetBoolean(string _Key, bool _Default = false) => m_Values.TryGetValue(_Key, out var v) && v is bool b ? b : _Default;
        public int GetInt(string _Key, int _Default = 0) => m_Values.TryGetValue(_Key, out var v) && v is int i ? i : _Default;
        public long GetLong(string _Key, long _Default = 0) => m_Values.TryGetValue(_Key, out var v) && v is long l ? l : _Default;
        public double GetDouble(string _Key, double _Default = 0) => m_Values.TryGetValue(_Key, out var v) && v is double d ? d : _Default;
        public IList<string> GetStringArrayList(string _Key) => m_Values.TryGetValue(_Key, out var v) ? v as IList<string> : null;
        public object Get(string _Key) => m_Values.TryGetValue(_Key, out var v) ? v : null;
    }

    public interface IBinder { }

    public interface IParcelable { }

    /// <summary>The UI thread's looper.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => Android.App.UiThread.IsCurrent ? MainLooper : null;
        public static void Prepare() { }
    }

    /// <summary>Posts work to the UI thread.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper _Looper) { }
        public bool Post(Action _Action) { Android.App.UiThread.Post(_Action); return true; }
        public bool Post(Java.Lang.IRunnable _Runnable) { Android.App.UiThread.Post(_Runnable.Run); return true; }
        public bool PostDelayed(Action _Action, long _DelayMillis)
        {
            System.Threading.Tasks.Task.Delay((int)_DelayMillis).ContinueWith(_ => Android.App.UiThread.Post(_Action));
            return true;
        }
        public bool PostDelayed(Java.Lang.IRunnable _Runnable, long _DelayMillis) => PostDelayed(_Runnable.Run, _DelayMillis);
        public void RemoveCallbacksAndMessages(Java.Lang.Object _Token) { }
    }

    public enum BuildVersionCodes
    {
        Base = 1, Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33
    }

    public static class Build
    {
        public static string Manufacturer => "Stand-in";
        public static string Model => "Phone";
        public static string Brand => "Stand-in";
        public static string Device => "phone";
        public static string Serial => "0000";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }

    public static class Environment
    {
        public static string DirectoryDocuments => "Documents";
        public static string DirectoryDownloads => "Download";
        public static string DirectoryPictures => "Pictures";
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Android.App.Application.DeviceFolder("storage"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string _Type) => new Java.IO.File(System.IO.Path.Combine(Android.App.Application.DeviceFolder("storage"), _Type));
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long _Millis) { }
    }
}
