// Stand-in for the phone's activity manager and window manager: the activity stack, dialogs, popups, toasts, snackbars (the host reads and answers them here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>Something that offers numbered choices to the user (a list dialog, a popup menu, a drop-down).</summary>
    public interface IChoiceList
    {
        IReadOnlyList<string> Choices { get; }
        void Choose(int _Index);
    }

    /// <summary>
    /// What the phone shows: the activity stack, open dialogs and popups, shown toasts and snackbars.
    /// The host starts the launcher, acts, pumps the UI thread (<see cref="UiThread.RunUntilIdle"/>) and reads these.
    /// </summary>
    public static class Screen
    {
        private static readonly List<Activity> s_Stack = new List<Activity>();
        private static readonly List<Dialog> s_Dialogs = new List<Dialog>();
        private static readonly List<object> s_Popups = new List<object>();

        /// <summary>The activities, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities => s_Stack.ToList();

        /// <summary>The activity on top (the one the user sees).</summary>
        public static Activity Current => s_Stack.LastOrDefault(a => !a.IsFinishing) ?? s_Stack.LastOrDefault();

        /// <summary>The dialogs shown now, oldest first.</summary>
        public static IReadOnlyList<Dialog> Dialogs => s_Dialogs.ToList();
        public static Dialog CurrentDialog => s_Dialogs.LastOrDefault();

        /// <summary>The popups shown now (PopupMenu, ListPopupWindow, PopupWindow), oldest first.</summary>
        public static IReadOnlyList<object> Popups => s_Popups.ToList();
        public static object CurrentPopup => s_Popups.LastOrDefault();

        /// <summary>Every toast shown, in order.</summary>
        public static List<Toast> Toasts { get; } = new List<Toast>();

        /// <summary>Every snackbar shown, in order.</summary>
        public static List<Google.Android.Material.Snackbar.Snackbar> Snackbars { get; } = new List<Google.Android.Material.Snackbar.Snackbar>();

        /// <summary>Intents for other apps (view a file, share, browse) that the phone was asked to start.</summary>
        public static List<Intent> ExternalIntents { get; } = new List<Intent>();

        /// <summary>Starts the app as the phone does: its Application class, then the activity marked MainLauncher; pumps until idle.</summary>
        public static Activity StartLauncher(Assembly _App)
        {
            Android.Runtime.ResourceIdManager.UpdateIdValues(_App);
            var appType = _App.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            UiThread.Invoke(() =>
            {
                if (appType != null)
                {
                    var app = (Application)Activator.CreateInstance(appType, true);
                    Application.Context = app;
                    app.OnCreate();
                }
            });
            var launcher = _App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                ?? throw new InvalidOperationException("No activity with MainLauncher = true in " + _App.GetName().Name);
            return Start(new Intent(Application.Context, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher));
        }

        /// <summary>Starts an activity as if another app asked for it; pumps until idle and returns the top activity.</summary>
        public static Activity Start(Intent _Intent)
        {
            if (_Intent.ComponentType != null) Android.Runtime.ResourceIdManager.UpdateIdValues(_Intent.ComponentType.Assembly);
            UiThread.Invoke(() => Launch(Application.Context, _Intent, -1, null));
            UiThread.RunUntilIdle();
            return Current;
        }

        /// <summary>The back key: closes the open popup or cancelable dialog, else goes to the activity.</summary>
        public static void Back()
        {
            UiThread.Invoke(() =>
            {
                if (s_Popups.LastOrDefault() is object popup) { Dismiss(popup); return; }
                if (s_Dialogs.LastOrDefault() is Dialog dialog) { if (dialog.Cancelable) dialog.Cancel(); return; }
                var current = Current;
                if (current == null) return;
                var down = new KeyEvent(KeyEventActions.Down, Keycode.Back);
                if (!current.DispatchKeyEvent(down)) return;
                current.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back));
            });
        }

        /// <summary>Chooses an options-menu item of the current activity (Android.Resource.Id.Home is the toolbar's up button).</summary>
        public static bool ChooseMenuItem(int _ItemId)
        {
            bool result = false;
            UiThread.Invoke(() =>
            {
                var activity = Current ?? throw new InvalidOperationException("No activity");
                if (activity.OptionsMenu == null) BuildMenu(activity);
                if (!(activity.OptionsMenu.FindItem(_ItemId) is MenuItem { ShowAsAction: not ShowAsAction.Never })) activity.OnPrepareOptionsMenu(activity.OptionsMenu);
                var item = activity.OptionsMenu.FindItem(_ItemId)
                    ?? (_ItemId == Android.Resource.Id.Home ? new MenuItem(_ItemId, 0, 0, "Up") : throw new InvalidOperationException($"No menu item {Android.Content.Res.ResourceNames.NameOf(_ItemId) ?? _ItemId.ToString()}"));
                if (!item.IsVisible || !item.IsEnabled) throw new InvalidOperationException($"Menu item {item.TitleFormatted} is not available");
                result = activity.OnOptionsItemSelected(item);
            });
            return result;
        }

        /// <summary>A fresh phone: no activities, dialogs, popups, toasts, receivers or queued work.</summary>
        public static void Reset()
        {
            UiThread.Reset();
            s_Stack.Clear(); s_Dialogs.Clear(); s_Popups.Clear(); Toasts.Clear(); Snackbars.Clear(); ExternalIntents.Clear();
            BroadcastReceiver.Reset();
            View.ResetFocus();
        }

        /// <summary>The text a view shows: its text, else the texts of the views inside it.</summary>
        public static string TextOf(View _View)
        {
            if (_View == null) return null;
            if (_View is TextView text) return text.Text;
            var texts = _View.Descendants().OfType<TextView>().Where(t => t.IsShown && !string.IsNullOrEmpty(t.Text)).Select(t => t.Text).ToList();
            return texts.Count == 0 ? null : string.Join(" | ", texts);
        }

        #region Activity stack
        internal static void Launch(Context _From, Intent _Intent, int _RequestCode, Action<int, Result, Intent> _ResultTarget)
        {
            var type = _Intent.ComponentType;
            var caller = _From as Activity ?? Current;
            if (type == null)
            {
                ExternalIntents.Add(_Intent);
                if (_RequestCode >= 0 && _ResultTarget != null) UiThread.Post(() => _ResultTarget(_RequestCode, Result.Canceled, null));
                return;
            }
            UiThread.Post(() => Create(type, _Intent, caller, _RequestCode, _ResultTarget));
        }

        private static void Create(Type _Type, Intent _Intent, Activity _Caller, int _RequestCode, Action<int, Result, Intent> _ResultTarget)
        {
            Android.Runtime.ResourceIdManager.UpdateIdValues(_Type.Assembly);
            var flags = _Intent.Flags;
            var existing = s_Stack.LastOrDefault(a => a.GetType() == _Type && !a.IsFinishing);
            if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
            {
                foreach (var activity in s_Stack.ToList()) Destroy(activity);
            }
            else if (existing != null && flags.HasFlag(ActivityFlags.ClearTop))
            {
                foreach (var above in s_Stack.Skip(s_Stack.IndexOf(existing) + 1).ToList()) Destroy(above);
                if (flags.HasFlag(ActivityFlags.SingleTop))
                {
                    existing.Intent = _Intent;
                    existing.PerformNewIntent(_Intent);
                    Bring(existing);
                    return;
                }
                Destroy(existing);
            }
            else if (existing != null && existing == Current && flags.HasFlag(ActivityFlags.SingleTop))
            {
                existing.PerformNewIntent(_Intent);
                return;
            }

            var previous = Current;
            if (previous != null && previous.State == LifeState.Resumed) previous.PerformPause();

            var created = (Activity)Activator.CreateInstance(_Type);
            created.Intent = _Intent;
            created.Caller = _Caller;
            created.RequestCode = _RequestCode;
            created.ResultTarget = _ResultTarget;
            s_Stack.Add(created);
            created.PerformCreate(null);
            if (created.IsFinishing) { Remove(created); return; }
            created.PerformStart();
            created.PerformResume();
            BuildMenu(created);
            if (previous != null && !previous.IsFinishing && previous.State == LifeState.Paused) previous.PerformStop();
        }

        private static void Bring(Activity _Activity)
        {
            if (_Activity.State == LifeState.Stopped) { _Activity.PerformRestart(); _Activity.PerformStart(); }
            if (_Activity.State != LifeState.Resumed) _Activity.PerformResume();
        }

        internal static void BuildMenu(Activity _Activity)
        {
            var menu = new Menu();
            if (_Activity.OnCreateOptionsMenu(menu)) _Activity.OnPrepareOptionsMenu(menu);
            _Activity.OptionsMenu = menu;
        }

        /// <summary>Finishing: the activity leaves the stack, its result goes to the caller, the one below comes back.</summary>
        internal static void Remove(Activity _Activity)
        {
            if (!s_Stack.Contains(_Activity)) return;
            bool wasTop = _Activity == s_Stack.Last();
            if (_Activity.State == LifeState.Resumed) _Activity.PerformPause();
            s_Stack.Remove(_Activity);
            if (_Activity.RequestCode >= 0 && _Activity.ResultTarget != null)
            {
                _Activity.ResultTarget(_Activity.RequestCode, _Activity.ResultCode, _Activity.ResultData);
            }
            if (wasTop && Current is Activity below && !below.IsFinishing) Bring(below);
            Destroy(_Activity);
        }

        private static void Destroy(Activity _Activity)
        {
            s_Stack.Remove(_Activity);
            foreach (var dialog in s_Dialogs.Where(d => d.OwnerActivity == _Activity).ToList()) s_Dialogs.Remove(dialog);
            if (_Activity.State == LifeState.Resumed) _Activity.PerformPause();
            if (_Activity.State == LifeState.Paused || _Activity.State == LifeState.Started) _Activity.PerformStop();
            if (_Activity.State != LifeState.Destroyed) _Activity.PerformDestroy();
            _Activity.IsFinishing = true;
        }
        #endregion

        #region Dialogs, popups, toasts
        internal static void Open(Dialog _Dialog) { if (!s_Dialogs.Contains(_Dialog)) s_Dialogs.Add(_Dialog); }
        internal static void Close(Dialog _Dialog) => s_Dialogs.Remove(_Dialog);
        internal static void Open(object _Popup) { if (!s_Popups.Contains(_Popup)) s_Popups.Add(_Popup); }
        internal static void Close(object _Popup) => s_Popups.Remove(_Popup);
        internal static void Record(Toast _Toast) => Toasts.Add(_Toast);

        private static void Dismiss(object _Popup)
        {
            switch (_Popup)
            {
                case PopupWindow window: window.Dismiss(); break;
                case ListPopupWindow list: list.Dismiss(); break;
                case AndroidX.AppCompat.Widget.PopupMenu menu: menu.Dismiss(); break;
                default: s_Popups.Remove(_Popup); break;
            }
        }
        #endregion
    }
}
