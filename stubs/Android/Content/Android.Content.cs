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
        public const string LayoutInflaterService = "layout_inflater";

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual Res.Resources Resources => Res.Resources.App;
        public virtual Res.Resources.Theme Theme { get; } = new Res.Resources.Theme();
        public virtual string PackageName => Android.App.Application.PackageNameValue;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public string GetString(int _ResId) => Res.ResourceNames.String(_ResId);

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

        public virtual Intent RegisterReceiver(BroadcastReceiver _Receiver, IntentFilter _Filter)
        {
            lock (BroadcastReceiver.Registered) { BroadcastReceiver.Registered.Add((this, _Receiver, _Filter)); }
            // Always null in this stub; Android returns the matching sticky broadcast, if there is
            // one.
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver _Receiver)
        {
            // Does nothing for a receiver that was never registered; Android throws
            // IllegalArgumentException.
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
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        /// <summary>
        /// Never set, so always null in this stub; Android's ContextWrapper returns the base
        /// context given to its constructor.
        /// </summary>
        public Context BaseContext { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1, GrantWriteUriPermission = 2, ClearTop = 0x4000000, NewTask = 0x10000000,
        ClearTask = 0x8000, SingleTop = 0x20000000
    }

    /// <summary>Describes an activity to start or a broadcast to send, with its extras.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        private Bundle m_Extras;

        public Intent() { }
        public Intent(string _Action) { Action = _Action; }
        /// <summary>
        /// The context is ignored; only the activity type is kept.
        /// </summary>
        public Intent(Context _Context, Type _Type) { ComponentType = _Type; }

        /// <summary>The activity class this intent names.</summary>
        public Type ComponentType { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Scheme => Data?.Scheme;
        public IList<string> Categories { get; private set; } = new List<string>();
        private Bundle ExtrasOrNew => m_Extras ??= new Bundle();

        public Intent SetAction(string _Action) { Action = _Action; return this; }
        public Intent SetData(Android.Net.Uri _Data) { Data = _Data; return this; }
        public Intent SetType(string _Type) { Type = _Type; return this; }
        public Intent SetDataAndType(Android.Net.Uri _Data, string _Type) { Data = _Data; Type = _Type; return this; }
        public Intent SetFlags(ActivityFlags _Flags) { Flags = _Flags; return this; }
        public Intent AddCategory(string _Category) { Categories.Add(_Category); return this; }

        public Intent PutExtra(string _Name, string _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, int _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, bool _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutExtra(string _Name, Bundle _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }
        public Intent PutStringArrayListExtra(string _Name, IList<string> _Value) { ExtrasOrNew.Values[_Name] = _Value; return this; }

        private object Extra(string _Name) => m_Extras?.Get(_Name);
        /// <summary>
        /// A non-string extra comes back as its ToString() here; Android's getStringExtra gives
        /// null for a value of another type.
        /// </summary>
        public string GetStringExtra(string _Name) => Extra(_Name) is object v ? v as string ?? v.ToString() : null;
        public int GetIntExtra(string _Name, int _Default) => Extra(_Name) is int v ? v : _Default;
        public bool GetBooleanExtra(string _Name, bool _Default) => Extra(_Name) is bool v ? v : _Default;
        public IList<string> GetStringArrayListExtra(string _Name) => Extra(_Name) as IList<string>;
    }

    /// <summary>Which intents a receiver accepts (action and categories).</summary>
    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> m_Actions = new List<string>();
        public IntentFilter(string _Action) { m_Actions.Add(_Action); }
        /// <summary>
        /// The intent's data and type are not checked in this stub; Android's filter with no data
        /// rejects an intent that carries data or a type.
        /// </summary>
        public bool Matches(Intent _Intent) =>
            m_Actions.Contains(_Intent.Action) && _Intent.Categories.All(c => c == Intent.CategoryDefault);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        internal static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Registered = new List<(Context, BroadcastReceiver, IntentFilter)>();
        public abstract void OnReceive(Context _Context, Intent _Intent);
        internal static void Reset() { lock (Registered) { Registered.Clear(); } }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
    }

    public interface IDialogInterface { }

    public interface IDialogInterfaceOnClickListener
    {
        void OnClick(IDialogInterface _Dialog, int _Which);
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
        /// <summary>
        /// Opens the uri's path as a local file; no content provider is asked, unlike Android.
        /// </summary>
        public System.IO.Stream OpenInputStream(Android.Net.Uri _Uri) => System.IO.File.OpenRead(_Uri.Path);
        /// <summary>
        /// The selection, its arguments and the sort order are ignored; the cursor always holds one
        /// row for the uri.
        /// </summary>
        public Android.Database.ICursor Query(Android.Net.Uri _Uri, string[] _Projection, string _Selection, string[] _SelectionArgs, string _SortOrder)
            => new Android.Database.FileCursor(_Uri, _Projection);
    }

    public static class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri _Uri, long _Id) => Android.Net.Uri.Parse(_Uri + "/" + _Id);
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, KeyboardHidden = 0x20, ScreenSize = 0x400 }

    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string m_Text;
        /// <summary>
        /// A null text gives an empty uri here; Android's Uri.parse throws on null.
        /// </summary>
        private Uri(string _Text) { m_Text = _Text ?? string.Empty; }
        public static Uri Parse(string _Text) => new Uri(_Text);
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
                // A uri without "//" gives the text after its first colon as its path here;
                // Android gives null for such an opaque uri. The query and fragment are never
                // split off the path, unlike Android.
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
        int GetColumnIndexOrThrow(string _Name);
        string GetString(int _Column);
        void Close();
    }

    /// <summary>A one-row cursor over a file uri (its path as _data, its name as _display_name).</summary>
    internal sealed class FileCursor : ICursor
    {
        private readonly string[] m_Columns;
        private readonly Android.Net.Uri m_Uri;
        public FileCursor(Android.Net.Uri _Uri, string[] _Columns) { m_Uri = _Uri; m_Columns = _Columns ?? new[] { "_data", "_display_name" }; }
        public bool MoveToFirst() => true;
        public int GetColumnIndex(string _Name) => Array.IndexOf(m_Columns, _Name);
        public int GetColumnIndexOrThrow(string _Name) { int i = GetColumnIndex(_Name); if (i < 0) throw new ArgumentException(_Name); return i; }
        public string GetString(int _Column) => m_Columns[_Column] == "_display_name" ? m_Uri.LastPathSegment : m_Uri.Path;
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
        public static class Images { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media"); } }
        public static class Video { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/video/media"); } }
        public static class Audio { public static class Media { public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/audio/media"); } }
        public static class Files { public static Android.Net.Uri GetContentUri(string _VolumeName) => Android.Net.Uri.Parse("content://media/" + _VolumeName + "/file"); }
    }

    public static class Settings { }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object { }
}
