// Stand-in for the phone and its user: starts the app as Android does, acts on it from the commands read on standard input and prints what the phone shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace PelleRel.Device
{
    public static class Program
    {
        private const string c_AppAssembly = "PelleRel.AndroidApp";

        private static int s_ToastsSeen;
        private static int s_SnackbarsSeen;
        private static int s_ErrorsSeen;
        private static int s_IntentsSeen;
        private static int s_SharesSeen;
        private static Dialog s_LastDialog;
        private static object s_LastPopup;
        private static Activity s_LastActivity;

        public static int Main(string[] _Args)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PELLEREL_DEVICE_DIR")))
            {
                Environment.SetEnvironmentVariable("PELLEREL_DEVICE_DIR",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pellerel-device"));
            }
            Console.WriteLine("device folder: " + Environment.GetEnvironmentVariable("PELLEREL_DEVICE_DIR"));

            Screen.StartLauncher(Assembly.Load(c_AppAssembly));
            Idle.Wait();
            Report();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try
                {
                    if (Execute(line)) Idle.Wait();
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException.Message : e.Message));
                }
                Report();
            }
            Console.Out.Flush();
            Environment.Exit(0);
            return 0;
        }

        #region Commands
        /// <summary>Does what the command says; true when the phone then runs until idle.</summary>
        private static bool Execute(string _Line)
        {
            string[] words = _Line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words[0];
            string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
            string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);

            switch (command)
            {
                case "screen":
                    Show();
                    s_LastActivity = Screen.Current;
                    return false;
                case "tap":
                case "longtap":
                    Tap(args, command == "longtap");
                    return true;
                case "type":
                    {
                        int space = rest.IndexOf(' ');
                        string id = space < 0 ? rest : rest.Substring(0, space);
                        string text = space < 0 ? string.Empty : rest.Substring(space + 1);
                        OnUi(() => Type(id, text));
                        return true;
                    }
                case "key":
                    if (args.Length < 2 || args[^1] != "enter") throw new ArgumentException("usage: key ID [ROW] enter");
                    OnUi(() =>
                    {
                        // the action key sends the field's action (its imeOptions), else Done
                        TextView input = Input(args[0], args.Length > 2 ? args[1] : null);
                        input.OnEditorAction(input.ImeOptions > Android.Views.InputMethods.ImeAction.None ? input.ImeOptions : Android.Views.InputMethods.ImeAction.Done);
                    });
                    return true;
                case "menu":
                    Screen.ChooseMenuItem(args[0] == "home" ? Android.Resource.Id.Home : IdOf(args[0]));
                    return true;
                case "back":
                    Screen.Back();
                    return true;
                case "dialog":
                    OnUi(() => Answer(args[0]));
                    return true;
                case "scan":
                    Scan(rest);
                    return true;
                case "camera":
                    if (!Android.Gms.Vision.CameraSource.Feed(rest)) throw new InvalidOperationException("no camera is open");
                    return true;
                case "rfid":
                    if (!Android.Hardware.RfidReader.IsConnected) throw new InvalidOperationException("the RFID reader is not connected");
                    Android.Hardware.RfidReader.Scan(args.Select(Tag).ToList());
                    return true;
                case "pick":
                    Xamarin.Essentials.FilePicker.NextFile = Path.GetFullPath(rest);
                    return false;
                case "wait":
                    return true;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
        }

        private static void OnUi(Action _Action) => UiThread.Invoke(_Action);

        /// <summary>EPC[@PERCENT]: a tag and the proximity the reader reports for it (50 when not given).</summary>
        private static (string Epc, int Percent) Tag(string _Word)
        {
            int at = _Word.IndexOf('@');
            return at < 0 ? (_Word, 50) : (_Word.Substring(0, at), int.Parse(_Word.Substring(at + 1)));
        }

        private static int IdOf(string _Name)
        {
            if (!ResourceNames.Has("id", _Name)) throw new ArgumentException("no id " + _Name);
            return ResourceNames.IdOf("id", _Name);
        }

        /// <summary>What the phone shows, top-most first: the open drop-downs, the open dialog, the current activity.</summary>
        private static IEnumerable<View> Surfaces()
        {
            foreach (var popup in Screen.Popups.OfType<PopupWindow>().Reverse()) if (popup.ContentView != null) yield return popup.ContentView;
            if (Screen.CurrentDialog?.ContentView != null) yield return Screen.CurrentDialog.ContentView;
            if (Screen.Current != null) yield return Screen.Current.Window.DecorView;
        }

        /// <summary>The top-most surface that has a view with the id.</summary>
        private static View SurfaceWith(string _Name)
        {
            int id = IdOf(_Name);
            return Surfaces().FirstOrDefault(s => s.FindViewById(id) != null) ?? throw new ArgumentException("no view " + _Name + " on this screen");
        }

        /// <summary>The view with the id on the top-most surface that has one.</summary>
        private static View Find(string _Name) => FindIn(SurfaceWith(_Name), IdOf(_Name));

        /// <summary>The view with the id on the surface: the first shown one (where hidden views share its id), else the first.</summary>
        private static View FindIn(View _Surface, int _Id) => _Surface.Descendants().FirstOrDefault(v => v.Id == _Id && v.IsShown) ?? _Surface.FindViewById(_Id);

        /// <summary>The preference with the key on a settings screen, else null.</summary>
        private static Android.Preferences.Preference Preference(string _Key) =>
            (Screen.Current as Android.Preferences.PreferenceActivity)?.FindPreference(_Key);

        /// <summary>The input ID, or the one in row ROW (see At) when a row is given.</summary>
        private static TextView Input(string _Name, string _Row = null) =>
            (_Row == null ? Find(_Name) : At(SurfaceWith(_Name), _Name, int.Parse(_Row))) as TextView ?? throw new ArgumentException(_Name + " is not an input");

        private static void Tap(string[] _Args, bool _Long)
        {
            if (_Args.Length == 0) throw new ArgumentException("usage: tap ID [ROW]");
            OnUi(() =>
            {
                if (!_Long && _Args.Length == 1 && Preference(_Args[0]) is Android.Preferences.Preference preference)
                {
                    preference.Tap();
                    return;
                }
                bool done = _Args.Length > 1 ? TapInRow(_Args[0], int.Parse(_Args[1]), _Long) : Touch(Find(_Args[0]), _Long);
                if (!done) Console.WriteLine("(nothing happens)");
            });
        }

        /// <summary>
        /// `tap ID ROW`: tab ROW of the tab bar ID; the view ID in row ROW when the rows of a list hold such views (the same layout in
        /// every row); else row ROW of the list ID; else the ROW-th shown view with the id (numbered as `screen` shows them).
        /// </summary>
        private static bool TapInRow(string _Name, int _Row, bool _Long)
        {
            View surface = SurfaceWith(_Name);
            if (FindIn(surface, IdOf(_Name)) is Google.Android.Material.Tabs.TabLayout tabs && tabs.IsShown)
            {
                if (_Row < 0 || _Row >= tabs.TabCount) throw new ArgumentException(_Name + " has no tab " + _Row);
                tabs.TapTab(_Row);
                return true;
            }
            if (At(surface, _Name, _Row) is View view) return Touch(view, _Long);
            var (row, owner, position, _) = Rows(FindIn(surface, IdOf(_Name))).ElementAtOrDefault(_Row);
            if (row == null) throw new ArgumentException(_Name + " has no row " + _Row);
            switch (owner)
            {
                case AdapterView adapterView when _Long: return adapterView.LongTapRow(position);
                case AdapterView adapterView: adapterView.TapRow(position); return true;
                case AutoCompleteTextView complete: complete.TapRow(position); return true;
                default: return Touch(row, _Long);
            }
        }

        /// <summary>
        /// The view ID in row ROW when the rows of a list hold such views (the same layout in every row); null when ID is a list
        /// (its row ROW is meant); else the ROW-th shown view with the id (numbered as `screen` shows them).
        /// </summary>
        private static View At(View _Surface, string _Name, int _Row)
        {
            int id = IdOf(_Name);
            foreach (View list in _Surface.Descendants().Where(v => v.IsShown && IsList(v)))
            {
                var rows = Rows(list);
                if (!rows.Any(r => OwnViews(r.Row).Any(v => v.Id == id))) continue;
                var row = rows.ElementAtOrDefault(_Row).Row ?? throw new ArgumentException(ResourceNames.ShortName(list.Id) + " has no row " + _Row);
                return OwnViews(row).FirstOrDefault(v => v.Id == id) ?? throw new ArgumentException("row " + _Row + " has no " + _Name);
            }
            if (Rows(FindIn(_Surface, id)) != null) return null;
            return Shown(_Surface, id).ElementAtOrDefault(_Row) ?? throw new ArgumentException("no " + _Name + " [" + _Row + "] on this screen");
        }

        /// <summary>
        /// A finger on the view: the first shown view from it inwards that takes touches gets it (a row, else the line of a tree node
        /// in it); false when nothing comes of it.
        /// </summary>
        private static bool Touch(View _View, bool _Long)
        {
            foreach (View view in OwnViews(_View).Where(v => v.IsShown))
            {
                if (_Long ? view.LongTap() : view.Tap()) return true;
                if (view is CompoundButton) return !_Long && view.Enabled;
                if (view.Clickable || view is Button || view is ImageButton || view is EditText) return false;
            }
            return false;
        }

        /// <summary>The shown views with the id outside the rows of lists, in screen order.</summary>
        private static List<View> Shown(View _Surface, int _Id) => OwnViews(_Surface).Where(v => v.Id == _Id && v.IsShown).ToList();

        private static void Type(string _Name, string _Text)
        {
            if (Preference(_Name) is Android.Preferences.EditTextPreference preference)
            {
                if (preference.Dialog?.IsShowing != true) throw new InvalidOperationException("tap " + _Name + " first");
                preference.EditText.Type(_Text);
                return;
            }
            // ID ROW TEXT where the screen shows the id more than once
            string[] words = _Text.Split(' ', 2);
            int id = IdOf(_Name);
            bool inRow = words.Length == 2 && int.TryParse(words[0], out _) && SurfaceWith(_Name).Descendants().Count(v => v.Id == id && v.IsShown) > 1;
            TextView input = inRow ? Input(_Name, words[0]) : Input(_Name);
            if (!input.IsShown || !input.Enabled || !input.FocusableInTouchMode) throw new InvalidOperationException(_Name + " cannot be typed in now");
            // "" is the empty text: the field is emptied
            string text = inRow ? words[1] : _Text;
            input.Type(text == "\"\"" ? string.Empty : text);
        }

        private static void Answer(string _Answer)
        {
            if (int.TryParse(_Answer, out int index))
            {
                IChoiceList choices = Screen.CurrentPopup as IChoiceList ?? Screen.CurrentDialog as IChoiceList
                    ?? throw new InvalidOperationException("no list is open");
                choices.Choose(index);
                return;
            }
            AlertDialog dialog = Screen.CurrentDialog as AlertDialog ?? throw new InvalidOperationException("no dialog is open");
            // a date (yyyy-MM-dd) or a time (HH:mm) turns the open picker to it
            if (dialog is DatePickerDialog datePicker && DateTime.TryParseExact(_Answer, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                datePicker.UpdateDate(date.Year, date.Month - 1, date.Day);
                return;
            }
            if (dialog is TimePickerDialog timePicker && DateTime.TryParseExact(_Answer, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
            {
                timePicker.TimePicker.Hour = time.Hour;
                timePicker.TimePicker.Minute = time.Minute;
                return;
            }
            switch (_Answer)
            {
                case "check":
                    (dialog.ContentView.Descendants().OfType<CompoundButton>().FirstOrDefault() ?? throw new InvalidOperationException("the dialog has no check box")).PerformClick();
                    break;
                case "positive": dialog.Press(DialogButtonType.Positive); break;
                case "negative": dialog.Press(DialogButtonType.Negative); break;
                case "neutral": dialog.Press(DialogButtonType.Neutral); break;
                default: throw new ArgumentException("usage: dialog positive|negative|neutral|check|N|yyyy-MM-dd|HH:mm");
            }
        }

        /// <summary>The hardware scanner reads the code: its profile for the app broadcasts the app's scan action with the data.</summary>
        private static void Scan(string _Code)
        {
            var intent = new Intent(ResourceNames.Value("string", "action_scanner_receiver"));
            intent.PutExtra("data", _Code);
            intent.PutExtra(ResourceNames.Value("string", "datawedge_intent_key_data"), _Code);
            Application.Context.SendBroadcast(intent);
        }
        #endregion

        #region What the phone shows
        /// <summary>After each command: the screen when it changed, then new messages, open dialogs and crashes.</summary>
        private static void Report()
        {
            if (Screen.Current != s_LastActivity)
            {
                s_LastActivity = Screen.Current;
                Show();
                return;
            }
            ShowMessages();
        }

        private static void ShowMessages()
        {
            foreach (var toast in Screen.Toasts.Skip(s_ToastsSeen)) Console.WriteLine("toast: " + toast.Text);
            s_ToastsSeen = Screen.Toasts.Count;
            foreach (var snackbar in Screen.Snackbars.Skip(s_SnackbarsSeen)) Console.WriteLine("snackbar: " + snackbar.Text);
            s_SnackbarsSeen = Screen.Snackbars.Count;
            foreach (var intent in Screen.ExternalIntents.Skip(s_IntentsSeen)) Console.WriteLine("opens: " + intent.Action + " " + intent.DataString);
            s_IntentsSeen = Screen.ExternalIntents.Count;
            foreach (var share in Xamarin.Essentials.Share.Requests.Skip(s_SharesSeen)) Console.WriteLine("shares: " + share.File?.FullPath);
            s_SharesSeen = Xamarin.Essentials.Share.Requests.Count;
            if (Screen.CurrentDialog != s_LastDialog)
            {
                s_LastDialog = Screen.CurrentDialog;
                if (s_LastDialog != null) ShowDialog(s_LastDialog);
            }
            if (Screen.CurrentPopup != s_LastPopup)
            {
                s_LastPopup = Screen.CurrentPopup;
                foreach (var popup in Screen.Popups.OfType<IChoiceList>()) ShowChoices("popup", popup.Choices);
                foreach (var window in Screen.Popups.OfType<PopupWindow>().Where(w => w.ContentView != null))
                {
                    Console.WriteLine("popup:");
                    ShowViews(window.ContentView, "  ");
                }
            }
            foreach (var error in UiThread.Errors.Skip(s_ErrorsSeen)) Console.WriteLine("crash: " + error.GetType().Name + ": " + error.Message);
            s_ErrorsSeen = UiThread.Errors.Count;
        }

        private static void Show()
        {
            s_LastDialog = null;
            s_LastPopup = null;
            Activity activity = Screen.Current;
            if (activity == null)
            {
                Console.WriteLine("screen: (home, the app is closed)");
                ShowMessages();
                return;
            }
            Console.WriteLine($"screen: {activity.GetType().Name} \"{activity.Title}\"");
            ShowViews(activity.Window.DecorView, "  ");
            if (activity is Android.Preferences.PreferenceActivity settings && settings.PreferenceScreen != null) ShowPreferences(settings.PreferenceScreen, "  ");
            if (activity.OptionsMenu != null)
            {
                for (int i = 0; i < activity.OptionsMenu.Size(); i++)
                {
                    IMenuItem item = activity.OptionsMenu.GetItem(i);
                    if (item.IsVisible) Console.WriteLine($"  menu {ResourceNames.ShortName(item.ItemId)} \"{item.TitleFormatted}\"" + (item.IsEnabled ? "" : " [disabled]"));
                }
            }
            ShowMessages();
        }

        private static string NameOf(View _View) =>
            _View.Id > 0 && ResourceNames.NameOf(_View.Id)?.StartsWith("id/") == true ? ResourceNames.ShortName(_View.Id) : null;

        private static void ShowViews(View _View, string _Indent)
        {
            string name = NameOf(_View);
            var rows = Rows(_View);
            if (name != null) Console.WriteLine(_Indent + Describe(name + Place(_View), _View));
            if (_View is Google.Android.Material.Tabs.TabLayout tabs)
            {
                // its tabs (`tap ID N` selects tab N)
                foreach (var tab in tabs.Tabs) Console.WriteLine($"{_Indent}    [{tab.Position}] {tab.Text}" + (tab.IsSelected ? " [selected]" : ""));
            }
            if (rows != null)
            {
                // a row: its texts, then the inputs and buttons in it (`tap ID ROW` reaches them); rows of a list inside a row follow it, indented
                for (int i = 0; i < rows.Count; i++)
                {
                    string indent = _Indent + "    " + new string(' ', 2 * rows[i].Depth);
                    var own = OwnViews(rows[i].Row).Where(v => v.IsShown).ToList();
                    Console.WriteLine($"{indent}[{i}] " + string.Join(" | ", own.OfType<TextView>().Where(t => !string.IsNullOrEmpty(t.Text)).Select(t => t.Text)));
                    foreach (View control in own.Where(v => v != rows[i].Row && NameOf(v) != null && (v is EditText || v is Button || v is ImageButton || v is AbsSpinner || v is Google.Android.Material.TextField.TextInputLayout)))
                        Console.WriteLine(indent + "    " + Describe(NameOf(control), control));
                }
                return;
            }
            if (_View is ViewGroup group)
            {
                foreach (View child in group.Children.ToList()) ShowViews(child, _Indent);
            }
        }

        /// <summary>" [N]" for the N-th shown view of an id that the screen shows more than once outside list rows (`tap ID N` reaches it).</summary>
        private static string Place(View _View)
        {
            if (!_View.IsShown) return string.Empty;
            View root = _View;
            while (root.Parent is View parent) root = parent;
            var same = Shown(root, _View.Id);
            return same.Count > 1 ? $" [{same.IndexOf(_View)}]" : string.Empty;
        }

        private static string Describe(string _Name, View _View)
        {
            var parts = new List<string> { _Name, "(" + _View.GetType().Name + ")" };
            if (_View is TextView text)
            {
                if (!string.IsNullOrEmpty(text.Text)) parts.Add("\"" + text.Text + "\"");
                if (!string.IsNullOrEmpty(text.Hint)) parts.Add("hint=\"" + text.Hint + "\"");
                if (!string.IsNullOrEmpty(text.Error)) parts.Add("error=\"" + text.Error + "\"");
            }
            if (_View is Google.Android.Material.TextField.TextInputLayout layout)
            {
                if (!string.IsNullOrEmpty(layout.Hint)) parts.Add("hint=\"" + layout.Hint + "\"");
                if (!string.IsNullOrEmpty(layout.Error)) parts.Add("error=\"" + layout.Error + "\"");
            }
            if (_View is AbsSpinner spinner && spinner.SelectedView != null) parts.Add("selected=\"" + Screen.TextOf(spinner.SelectedView) + "\"");
            if (_View is ImageView image && image.ImageResource != 0) parts.Add("image=" + ResourceNames.ShortName(image.ImageResource));
            if (_View is CompoundButton check && check.Checked) parts.Add("[checked]");
            if (!_View.IsShown) parts.Add("[hidden]");
            if (!_View.Enabled) parts.Add("[disabled]");
            return string.Join(" ", parts);
        }

        /// <summary>
        /// The rows of a list view (ListView, Spinner, RecyclerView, open drop-down suggestions) as the phone shows them:
        /// the rows of a list inside a row (the branches of a tree) follow that row, one level deeper; null for other views.
        /// </summary>
        private static List<(View Row, View List, int Position, int Depth)> Rows(View _View, int _Depth = 0)
        {
            IReadOnlyList<View> rows;
            switch (_View)
            {
                case AdapterView list: rows = list.Rows; break;
                case AndroidX.RecyclerView.Widget.RecyclerView recycler: rows = recycler.Rows; break;
                case AutoCompleteTextView complete when complete.IsPopupShowing: rows = complete.Rows; break;
                default: return null;
            }
            var all = new List<(View Row, View List, int Position, int Depth)>();
            for (int i = 0; i < rows.Count; i++)
            {
                all.Add((rows[i], _View, i, _Depth));
                if (_View is AbsSpinner) continue;
                foreach (View inner in Inner(rows[i]).Where(v => v.IsShown)) all.AddRange(Rows(inner, _Depth + 1));
            }
            return all;
        }

        /// <summary>A list of rows of its own, as opposed to a spinner's drop-down.</summary>
        private static bool IsList(View _View) => _View is AndroidX.RecyclerView.Widget.RecyclerView || _View is AdapterView && !(_View is AbsSpinner);

        /// <summary>The lists directly inside a row.</summary>
        private static IEnumerable<View> Inner(View _Row) =>
            _Row is ViewGroup group ? group.Children.ToList().SelectMany(c => IsList(c) ? new[] { c } : Inner(c)) : Enumerable.Empty<View>();

        /// <summary>The view and the views inside it, less the rows of lists (they are rows of their own), depth first.</summary>
        private static IEnumerable<View> OwnViews(View _View)
        {
            yield return _View;
            if (_View is ViewGroup group && !(_View is AdapterView) && !(_View is AndroidX.RecyclerView.Widget.RecyclerView))
            {
                foreach (View child in group.Children.ToList())
                    foreach (View v in OwnViews(child)) yield return v;
            }
        }

        private static void ShowPreferences(Android.Preferences.PreferenceGroup _Group, string _Indent)
        {
            foreach (var preference in _Group.Preferences.Where(p => p.Visible))
            {
                string value = preference switch
                {
                    Android.Preferences.EditTextPreference text => text.Text,
                    Android.Preferences.ListPreference list => list.Entry ?? list.Value,
                    Android.Preferences.TwoStatePreference check => check.Checked ? "[checked]" : "[unchecked]",
                    _ => null
                };
                Console.WriteLine($"{_Indent}{preference.Key} ({preference.GetType().Name}) \"{preference.Title}\""
                    + (string.IsNullOrEmpty(preference.Summary) ? "" : $" summary=\"{preference.Summary.Replace("\n", " ")}\"")
                    + (value == null ? "" : $" value=\"{value}\"") + (preference.Enabled ? "" : " [disabled]"));
                if (preference is Android.Preferences.PreferenceGroup group) ShowPreferences(group, _Indent + "  ");
            }
        }

        private static void ShowDialog(Dialog _Dialog)
        {
            if (!_Dialog.IsShowing) return;
            var alert = _Dialog as AlertDialog;
            Console.WriteLine($"dialog: \"{_Dialog.Title}\"" + (alert?.Message != null ? $" \"{alert.Message}\"" : ""));
            if (alert != null)
            {
                foreach (var button in alert.Buttons) Console.WriteLine($"  {button.Key.ToString().ToLowerInvariant()}: \"{button.Value}\"");
                if (alert.Choices.Count > 0) ShowChoices(" ", alert.Choices);
            }
            if (_Dialog is DatePickerDialog datePicker) Console.WriteLine($"  date: {datePicker.DatePicker.Year:D4}-{datePicker.DatePicker.Month + 1:D2}-{datePicker.DatePicker.DayOfMonth:D2}");
            if (_Dialog is TimePickerDialog timePicker) Console.WriteLine($"  time: {timePicker.TimePicker.Hour:D2}:{timePicker.TimePicker.Minute:D2}");
            ShowViews(_Dialog.ContentView, "  ");
            foreach (var input in _Dialog.ContentView.Descendants().OfType<TextView>().Where(v => v.Id <= 0 && (v is EditText || v is CompoundButton)))
                Console.WriteLine($"  ({input.GetType().Name}) \"{input.Text}\"" + (input is CompoundButton check ? (check.Checked ? " [checked]" : " [unchecked]") : ""));
        }

        private static void ShowChoices(string _Label, IReadOnlyList<string> _Choices)
        {
            for (int i = 0; i < _Choices.Count; i++) Console.WriteLine($" {_Label} [{i}] {_Choices[i]}");
        }
        #endregion
    }
}
