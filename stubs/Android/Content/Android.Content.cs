// Stand-in for Android.Content of Mono.Android (Context, Intent with extras, broadcasts, dialog interfaces).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    /// <summary>An app environment: resources, services, activities and broadcasts.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string VibratorService = "vibrator";
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Res.Resources Resources => Res.Resources.App;
        public virtual Res.Resources.Theme Theme { get; } = new Res.Resources.Theme();
        public virtual string PackageName => Android.App.Application.PackageNameValue;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual Java.IO.File FilesDir => new Java.IO.File(Android.App.Application.DeviceFolder("files"));
        public virtual Java.IO.File CacheDir => new Java.IO.File(Android.App.Application.DeviceFolder("cache"));

        public string GetString(int _ResId) => Res.ResourceNames.String(_ResId);
        public string GetString(int _ResId, params Java.Lang.Object[] _FormatArgs) => string.Format(GetString(_ResId), _FormatArgs);
        public Java.Lang.ICharSequence GetText(int _ResId) => new Java.Lang.String(GetString(_ResId));

        public virtual Java.Lang.Object GetSystemService(string _Name)
        {
            switch (_Name)
            {
                case InputMethodService: return new Android.Views.InputMethods.InputMethodManager();
                case VibratorService: return new Vibrator();
                case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
                default: return null;
            }
        }

        public virtual void StartActivity(Intent _Intent) => Android.App.Screen.Launch(this, _Intent, -1, null);
        public void StartActivity(Type _Type) => StartActivity(new Intent(this, _Type));

        public virtual Intent RegisterReceiver(BroadcastReceiver _Receiver, IntentFilter _Filter)
        {
            lock (BroadcastReceiver.Registered) { BroadcastReceiver.Registered.Add((this, _Receiver, _Filter)); }
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver _Receiver)
        {
            lock (BroadcastReceiver.Registered) { BroadcastReceiver.Registered.RemoveAll(r => r.Receiver == _Receiver); }
        }

        /// <summary>Delivers the intent (on the UI thread) to every registered receiver whose filter matches.</summary>
        public virtual void SendBroadcast(Intent _Intent)
        {
            List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> targets;
            lock (BroadcastReceiver.Registered) { targets = BroadcastReceiver.Registered.Where(r => r.Filter == null || r.Filter.Matches(_Intent)).ToList(); }
            foreach (var target in targets)
            {
                Android.App.UiThread.Post(() => target.Receiver.OnReceive(target.Context, _Intent));
            }
        }

        public virtual ISharedPreferences GetSharedPreferences(string _Name, FileCreationMode _Mode) => SharedPreferences.Get(_Name);
    }

    public enum FileCreationMode { Private = 0 }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context _Base) { BaseContext = _Base; }
        public Context BaseContext { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1, GrantWriteUriPermission = 2, ClearTop = 0x4000000, NewTask = 0x10000000,
        ClearTask = 0x8000, SingleTop = 0x20000000, NoHistory = 0x40000000
    }

    /// <summary>Describes an activity to start or a broadcast to send, with its extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";

        private Bundle m_Extras;

        public Intent() { }
        public Intent(string _Action) { Action = _Action; }
        public Intent(string _Action, Android.Net.Uri _Uri) { Action = _Action; Data = _Uri; }
        public Intent(Context _Context, Type _Type) { ComponentType = _Type; }
        public Intent(Intent _Other)
        {
            Action = _Other.Action; Data = _Other.Data; Type = _Other.Type; Flags = _Other.Flags; ComponentType = _Other.ComponentType;
            Categories = new List<string>(_Other.Categories);
            if (_Other.m_Extras != null) m_Extras = new Bundle(_Other.m_Extras);
        }

        /// <summary>The activity class this intent names.</summary>
        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Scheme => Data?.Scheme;
        public IList<string> Categories { get; private set; } = new List<string>();
        public Bundle Extras => m_Extras;
        private Bundle ExtrasOrNew => m_Extras ??= new Bundle();

        public Intent SetAction(string _Action) { Action = _Action; return this; }
        public Intent SetData(Android.Net.Uri _Data) { Data = _Data; return this; }
        public Intent SetType(string _Type) { Type = _Type; return this; }
        public Intent SetDataAndType(Android.Net.Uri _Data, string _Type) { Data = _Data; Type = _Type; return this; }
        public Intent SetFlags(ActivityFlags _Flags) { Flags = _Flags; return this; }
        public Intent AddFlags(ActivityFlags _Flags) { Flags |= _Flags; return this; }
        public Intent AddCategory(string _Category) { Categories.Add(_Category); return this; }
        public Intent SetClass(Context _Context, Type _Type) { ComponentType = _Type; return this; }
        public static Intent CreateChooser(Intent _Target, string _Title) => _Target;

        public bool HasExtra(string _Name) => m_Extras != null && m_Extras.ContainsKey(_Name);
        public Intent PutExtra(string _Name, string _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, int _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, long _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, bool _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, double _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, float _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, string[] _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, int[] _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, Bundle _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, IParcelable _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtras(Bundle _Extras) { if (_Extras != null) foreach (var pair in _Extras.Values) ExtrasOrNew.Values[pair.Key] = pair.Value; return this; }
        public Intent PutExtras(Intent _Source) => PutExtras(_Source?.m_Extras);
        public Intent PutStringArrayListExtra(string _Name, IList<string> _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }

        private object Extra(string _Name) => m_Extras?.Get(_Name);
        public string GetStringExtra(string _Name) => Extra(_Name) is object v ? v as string ?? v.ToString() : null;
        public int GetIntExtra(string _Name, int _Default) => Extra(_Name) is int v ? v : _Default;
        public long GetLongExtra(string _Name, long _Default) => Extra(_Name) is long v ? v : Extra(_Name) is int i ? i : _Default;
        public bool GetBooleanExtra(string _Name, bool _Default) => Extra(_Name) is bool v ? v : _Default;
        public double GetDoubleExtra(string _Name, double _Default) => Extra(_Name) is double v ? v : _Default;
        public float GetFloatExtra(string _Name, float _Default) => Extra(_Name) is float v ? v : _Default;
        public string[] GetStringArrayExtra(string _Name) => Extra(_Name) as string[];
        public int[] GetIntArrayExtra(string _Name) => Extra(_Name) as int[];
        public Bundle GetBundleExtra(string _Name) => Extra(_Name) as Bundle;
        public IList<string> GetStringArrayListExtra(string _Name) => Extra(_Name) as IList<string>;
        public void RemoveExtra(string _Name) => m_Extras?.Remove(_Name);
    }

    /// <summary>Which intents a receiver accepts (action and categories).</summary>
    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> m_Actions = new List<string>();
        private readonly List<string> m_Categories = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string _Action) { m_Actions.Add(_Action); }
        public void AddAction(string _Action) => m_Actions.Add(_Action);
        public void AddCategory(string _Category) => m_Categories.Add(_Category);
        public int CountActions() => m_Actions.Count;
        public bool Matches(Intent _Intent) =>
            m_Actions.Contains(_Intent.Action) && _Intent.Categories.All(c => m_Categories.Contains(c) || c == Intent.CategoryDefault);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Registered = new List<(Context, BroadcastReceiver, IntentFilter)>();
        public abstract void OnReceive(Context _Context, Intent _Intent);
        public bool IsOrderedBroadcast => false;
        public void AbortBroadcast() { }

        /// <summary>Receivers registered now (the host's view of who listens).</summary>
        public static IReadOnlyList<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers
        {
            get { lock (Registered) { return Registered.ToList(); } }
        }

        internal static void Reset() { lock (Registered) { Registered.Clear(); } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
    }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface _Dialog, int _Which);
    }

    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface _Dialog);
    }

    public interface IDialogInterfaceOnDismissListener
    {
        void OnDismiss(IDialogInterface _Dialog);
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int _Which) { Which = _Which; }
        public int Which { get; }
    }

    public class DialogMultiChoiceClickEventArgs : DialogClickEventArgs
    {
        public DialogMultiChoiceClickEventArgs(int _Which, bool _IsChecked) : base(_Which) { IsChecked = _IsChecked; }
        public bool IsChecked { get; }
    }

    public class ContentResolver : Java.Lang.Object
    {
        public System.IO.Stream OpenInputStream(Android.Net.Uri _Uri) => System.IO.File.OpenRead(_Uri.Path);
        public System.IO.Stream OpenOutputStream(Android.Net.Uri _Uri) => System.IO.File.Create(_Uri.Path);
        public Android.Database.ICursor Query(Android.Net.Uri _Uri, string[] _Projection, string _Selection, string[] _SelectionArgs, string _SortOrder)
            => new Android.Database.FileCursor(_Uri, _Projection);
        public string GetType(Android.Net.Uri _Uri) => null;
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri _Uri, long _Id) => Android.Net.Uri.Parse(_Uri + "/" + _Id);
    }

    public interface ISharedPreferences
    {
        string GetString(string _Key, string _Default);
        bool GetBoolean(string _Key, bool _Default);
        int GetInt(string _Key, int _Default);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string _Key, string _Value);
        ISharedPreferencesEditor PutBoolean(string _Key, bool _Value);
        ISharedPreferencesEditor PutInt(string _Key, int _Value);
        ISharedPreferencesEditor Remove(string _Key);
        bool Commit();
        void Apply();
    }

    /// <summary>Shared preferences kept in memory for the life of the process.</summary>
    internal sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private static readonly Dictionary<string, SharedPreferences> s_All = new Dictionary<string, SharedPreferences>();
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static SharedPreferences Get(string _Name) { lock (s_All) { return s_All.TryGetValue(_Name ?? "", out var p) ? p : s_All[_Name ?? ""] = new SharedPreferences(); } }
        public static void Reset() { lock (s_All) { s_All.Clear(); } }
        public string GetString(string _Key, string _Default) => Values.TryGetValue(_Key, out var v) && v is string s ? s : _Default;
        public bool GetBoolean(string _Key, bool _Default) => Values.TryGetValue(_Key, out var v) && v is bool b ? b : _Default;
        public int GetInt(string _Key, int _Default) => Values.TryGetValue(_Key, out var v) && v is int i ? i : _Default;
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutString(string _Key, string _Value) { Values[_Key] = _Value; return this; }
        public ISharedPreferencesEditor PutBoolean(string _Key, bool _Value) { Values[_Key] = _Value; return this; }
        public ISharedPreferencesEditor PutInt(string _Key, int _Value) { Values[_Key] = _Value; return this; }
        public ISharedPreferencesEditor Remove(string _Key) { Values.Remove(_Key); return this; }
        public bool Commit() => true;
        public void Apply() { }
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, KeyboardHidden = 0x20, Keyboard = 0x10, ScreenSize = 0x400, Locale = 4, UiMode = 0x200 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, Sensor = 4, Locked = 14 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string m_Text;
        private Uri(string _Text) { m_Text = _Text ?? string.Empty; }
        public static Uri Parse(string _Text) => new Uri(_Text);
        public static Uri FromFile(Java.IO.File _File) => new Uri("file://" + _File.AbsolutePath);
        public string Scheme { get { int i = m_Text.IndexOf(':'); return i > 0 ? m_Text.Substring(0, i) : null; } }
        public string Authority
        {
            get
            {
                int start = m_Text.IndexOf("://", StringComparison.Ordinal);
                if (start < 0) return null;
                start += 3;
                int end = m_Text.IndexOf('/', start);
                return end < 0 ? m_Text.Substring(start) : m_Text.Substring(start, end - start);
            }
        }
        public string Path
        {
            get
            {
                int start = m_Text.IndexOf("://", StringComparison.Ordinal);
                if (start < 0) return Scheme == null ? m_Text : m_Text.Substring(m_Text.IndexOf(':') + 1);
                int end = m_Text.IndexOf('/', start + 3);
                return end < 0 ? string.Empty : m_Text.Substring(end);
            }
        }
        public string LastPathSegment => System.IO.Path.GetFileName(Path);
        public override string ToString() => m_Text;
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndexOrThrow(string _Name);
        int GetColumnIndex(string _Name);
        string GetString(int _Column);
        int Count { get; }
        void Close();
    }

    /// <summary>A one-row cursor over a file uri (its path as _data, its name as _display_name).</summary>
    internal sealed class FileCursor : ICursor
    {
        private readonly string[] m_Columns;
        private readonly Android.Net.Uri m_Uri;
        public FileCursor(Android.Net.Uri _Uri, string[] _Columns) { m_Uri = _Uri; m_Columns = _Columns ?? new[] { "_data", "_display_name" }; }
        public bool MoveToFirst() => true;
        public bool MoveToNext() => false;
        public int GetColumnIndex(string _Name) => Array.IndexOf(m_Columns, _Name);
        public int GetColumnIndexOrThrow(string _Name) { int i = GetColumnIndex(_Name); if (i < 0) throw new ArgumentException(_Name); return i; }
        public string GetString(int _Column) => m_Columns[_Column] == "_display_name" ? m_Uri.LastPathSegment : m_Uri.Path;
        public int Count => 1;
        public void Close() { }
        public void Dispose() { }
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        public static bool IsDocumentUri(Android.Content.Context _Context, Android.Net.Uri _Uri) => _Uri?.Scheme == "content" && _Uri.Path.Contains("/document/");
        public static string GetDocumentId(Android.Net.Uri _Uri) => System.Uri.UnescapeDataString(_Uri.LastPathSegment ?? string.Empty);
    }

    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
        public static class Images { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media"); } }
        public static class Video { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media"); } }
        public static class Audio { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media"); } }
    }

    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(Android.Content.ContentResolver _Resolver, string _Name) => "0000000000000000";
        }
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();
        public static string GetFileExtensionFromUrl(string _Url) => System.IO.Path.GetExtension(_Url)?.TrimStart('.');
        public string GetMimeTypeFromExtension(string _Extension) => null;
    }
}
