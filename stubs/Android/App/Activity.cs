// Stand-in for Android.App.Activity / Application of Mono.Android: the lifecycle runs as on a phone, driven by the Screen.
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private static Context s_Context;
        public Application() { }

        /// <summary>The application context.</summary>
        public static Context Context
        {
            get => s_Context ??= new Application();
            internal set => s_Context = value;
        }

        public virtual void OnCreate() { }

        /// <summary>The app's package name (the "package" of AndroidManifest.xml next to the app, else the app's assembly name).</summary>
        internal static string PackageNameValue
        {
            get
            {
                if (s_PackageName != null) return s_PackageName;
                var manifest = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
                if (File.Exists(manifest)) s_PackageName = (string)System.Xml.Linq.XDocument.Load(manifest).Root.Attribute("package");
                return s_PackageName ??= Android.Runtime.ResourceIdManager.ApplicationResource?.Assembly.GetName().Name?.ToLowerInvariant() ?? "app";
            }
        }
        private static string s_PackageName;

        /// <summary>The phone's storage folder (PELLEREL_DEVICE_DIR, else ~/.pellerel-device), with the given sub-folder created.</summary>
        public static string DeviceFolder(string _Sub)
        {
            var root = System.Environment.GetEnvironmentVariable("PELLEREL_DEVICE_DIR");
            if (string.IsNullOrEmpty(root)) root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".pellerel-device");
            var folder = string.IsNullOrEmpty(_Sub) ? root : Path.Combine(root, _Sub);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    internal enum LifeState { Initial, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public class Activity : ContextThemeWrapper
    {
        private readonly FrameLayout m_Content;
        private FragmentManager m_FragmentManager;
        private bool m_BackTracking;
        private string m_Title;
        private bool m_SurfacesDestroyed;

        public Activity()
        {
            m_Content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
            Window = new Window(m_Content);
        }

        #region State
        internal LifeState State { get; set; }
        internal Activity Caller { get; set; }
        internal int RequestCode { get; set; } = -1;
        internal Action<int, Result, Intent> ResultTarget { get; set; }
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }
        internal event Action<LifeState> StateChanged;

        public Intent Intent { get; set; }
        public Window Window { get; }
        public bool IsFinishing { get; internal set; }
        public override Context ApplicationContext => Application.Context;
        public MenuInflater MenuInflater => new MenuInflater(this);
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public View CurrentFocus => Window.CurrentFocus;
        public FragmentManager FragmentManager => m_FragmentManager ??= new FragmentManager(this);

        /// <summary>The options menu as last built (null before the activity is shown).</summary>
        public Menu OptionsMenu { get; internal set; }

        public string Title { get => m_Title ?? GetType().GetCustomAttributes(typeof(ActivityAttribute), true).OfType<ActivityAttribute>().FirstOrDefault()?.Label; set => m_Title = value; }

        internal void Enter(LifeState _State) { State = _State; StateChanged?.Invoke(_State); }
        #endregion

        #region Lifecycle (overridden by the app)
        protected virtual void OnCreate(Bundle _SavedInstanceState) { }
        protected virtual void OnPostCreate(Bundle _SavedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent _Intent) { }
        protected virtual void OnActivityResult(int _RequestCode, Result _ResultCode, Intent _Data) { }
        public virtual void OnRequestPermissionsResult(int _RequestCode, string[] _Permissions, Permission[] _GrantResults) { }

        public virtual bool OnCreateOptionsMenu(IMenu _Menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu _Menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem _Item) => false;

        public virtual void OnBackPressed()
        {
            if (m_FragmentManager != null && m_FragmentManager.PopBackStackImmediate()) return;
            if (this is AndroidX.Fragment.App.FragmentActivity support && support.SupportFragmentManager.PopBackStackImmediate()) return;
            Finish();
        }

        public virtual bool OnKeyDown(Keycode _KeyCode, KeyEvent _Event)
        {
            if (_KeyCode == Keycode.Back) { m_BackTracking = true; return true; }
            return false;
        }

        public virtual bool OnKeyUp(Keycode _KeyCode, KeyEvent _Event)
        {
            if (_KeyCode == Keycode.Back && m_BackTracking) { m_BackTracking = false; OnBackPressed(); return true; }
            return false;
        }

        public virtual bool DispatchKeyEvent(KeyEvent _Event)
        {
            var focused = CurrentFocus;
            if (focused != null && focused.DispatchKeyEvent(_Event)) return true;
            return _Event.Action == KeyEventActions.Down ? OnKeyDown(_Event.KeyCode, _Event) : OnKeyUp(_Event.KeyCode, _Event);
        }

        internal void PerformCreate(Bundle _State) { OnCreate(_State); Enter(LifeState.Created); OnPostCreate(_State); }
        internal void PerformStart() { OnStart(); Enter(LifeState.Started); }
        internal void PerformRestart() => OnRestart();
        internal void PerformResume()
        {
            OnResume(); Enter(LifeState.Resumed); OnPostResume();
            if (m_SurfacesDestroyed) foreach (var surface in Surfaces()) surface.CreateSurface();
            m_SurfacesDestroyed = false;
        }
        internal void PerformPause() { OnPause(); Enter(LifeState.Paused); }
        /// <summary>Stops the activity; its window is no longer shown, so its surfaces are destroyed until it resumes, as on a phone.</summary>
        internal void PerformStop()
        {
            OnStop(); Enter(LifeState.Stopped);
            foreach (var surface in Surfaces()) surface.DestroySurface();
            m_SurfacesDestroyed = true;
        }
        private System.Collections.Generic.List<SurfaceView> Surfaces() => Window.DecorView.Descendants().OfType<SurfaceView>().ToList();
        internal void PerformDestroy() { OnDestroy(); Enter(LifeState.Destroyed); }
        internal void PerformNewIntent(Intent _Intent) => OnNewIntent(_Intent);
        internal void PerformActivityResult(int _RequestCode, Result _ResultCode, Intent _Data) => OnActivityResult(_RequestCode, _ResultCode, _Data);
        #endregion

        #region Content
        public virtual void SetContentView(int _LayoutResId)
        {
            m_Content.RemoveAllViews();
            LayoutInflater.Inflate(_LayoutResId, m_Content, true);
        }

        public View FindViewById(int _Id) => m_Content.FindViewById(_Id);
        public T FindViewById<T>(int _Id) where T : View => m_Content.FindViewById(_Id) as T;
        #endregion

        #region Navigation
        public override void StartActivity(Intent _Intent) => Screen.Launch(this, _Intent, -1, null);
        public virtual void StartActivityForResult(Intent _Intent, int _RequestCode) => Screen.Launch(this, _Intent, _RequestCode, PerformActivityResult);

        public void SetResult(Result _ResultCode) { ResultCode = _ResultCode; ResultData = null; }
        public void SetResult(Result _ResultCode, Intent _Data) { ResultCode = _ResultCode; ResultData = _Data; }

        /// <summary>Closes the activity (on the UI thread): it leaves the stack and its result goes to the caller.</summary>
        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            UiThread.Post(() => Screen.Remove(this));
        }

        /// <summary>
        /// Both animation ids are ignored here, while Android plays them for the transition just
        /// started or finished.
        /// </summary>
        public void OverridePendingTransition(int _EnterAnim, int _ExitAnim) { }

        public void RunOnUiThread(Action _Action)
        {
            if (UiThread.IsCurrent) _Action(); else UiThread.Post(_Action);
        }
        #endregion

        #region Permissions (the phone's user grants every permission asked)
        /// <summary>
        /// Always false here, whereas Android returns true after the user has denied the permission
        /// without choosing not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string _Permission) => false;

        public void RequestPermissions(string[] _Permissions, int _RequestCode)
        {
            // No dialog is shown: a result is posted with every requested permission Granted,
            // while Android asks the user and reports each choice, Denied included.
            UiThread.Post(() => OnRequestPermissionsResult(_RequestCode, _Permissions, _Permissions.Select(_ => Permission.Granted).ToArray()));
        }
        #endregion

        public override string ToString() => GetType().Name;
    }
}
