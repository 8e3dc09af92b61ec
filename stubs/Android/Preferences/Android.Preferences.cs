// Stand-in for Android.Preferences of Mono.Android: a PreferenceActivity built from Resources/xml/<name>.xml, values kept in the app's default preferences.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;

namespace Android.Preferences
{
    public class Preference : Java.Lang.Object
    {
        public Preference(Context _Context) { Context = _Context; }
        public Context Context { get; }
        public string Key { get; set; }
        public string Title { get; set; }
        public string Summary { get; set; }
        public Drawable Icon { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public bool Persistent { get; set; } = true;
        internal string DefaultValue { get; set; }
        public PreferenceGroup Parent { get; internal set; }

        public event EventHandler<PreferenceChangeEventArgs> PreferenceChange;
        public event EventHandler<PreferenceClickEventArgs> PreferenceClick;

        /// <summary>The stored value of this preference (the app's default preferences), or the default from the XML.</summary>
        protected string Stored
        {
            // Reading ignores Persistent in this stub, so a non-persistent preference still shows
            // any value stored under its key; Android gives the default when the preference is not
            // persistent.
            get => Key == null ? DefaultValue : Xamarin.Essentials.Preferences.Get(Key, DefaultValue);
            set { if (Key != null && Persistent) Xamarin.Essentials.Preferences.Set(Key, value); }
        }

        /// <summary>Asks the change listeners; true when the new value may be kept (as onPreferenceChange answers).</summary>
        protected bool CallChangeListener(object _NewValue)
        {
            if (PreferenceChange == null) return true;
            var args = new PreferenceChangeEventArgs(true, this, _NewValue is Java.Lang.Object o ? o : new Java.Lang.String(Convert.ToString(_NewValue, System.Globalization.CultureInfo.InvariantCulture)));
            PreferenceChange(this, args);
            return args.Handled;
        }

        /// <summary>What tapping the preference does: PreferenceClick, then the preference's own action (e.g. its edit dialog).</summary>
        public virtual void Tap()
        {
            if (!Enabled) return;
            if (PreferenceClick != null)
            {
                var args = new PreferenceClickEventArgs(true, this);
                PreferenceClick(this, args);
                if (args.Handled && !(this is DialogPreference)) return;
            }
            OnClick();
        }

        protected virtual void OnClick() { }

        public class PreferenceChangeEventArgs : EventArgs
        {
            public PreferenceChangeEventArgs(bool _Handled, Preference _Preference, Java.Lang.Object _NewValue) { Handled = _Handled; Preference = _Preference; NewValue = _NewValue; }
            /// <summary>Whether the new value is kept.</summary>
            public bool Handled { get; set; }
            public Preference Preference { get; }
            public Java.Lang.Object NewValue { get; }
        }

        public class PreferenceClickEventArgs : EventArgs
        {
            public PreferenceClickEventArgs(bool _Handled, Preference _Preference) { Handled = _Handled; Preference = _Preference; }
            public bool Handled { get; set; }
            public Preference Preference { get; }
        }

        public override string ToString() => Title;
    }

    public class PreferenceGroup : Preference
    {
        private readonly List<Preference> m_Children = new List<Preference>();
        public PreferenceGroup(Context _Context) : base(_Context) { }
        public IReadOnlyList<Preference> Preferences => m_Children;
        public bool AddPreference(Preference _Preference) { m_Children.Add(_Preference); _Preference.Parent = this; return true; }
        public bool RemovePreference(Preference _Preference) { _Preference.Parent = null; return m_Children.Remove(_Preference); }

        public Preference FindPreference(string _Key)
        {
            if (Key == _Key) return this;
            foreach (var child in m_Children)
            {
                if (child.Key == _Key) return child;
                if (child is PreferenceGroup group && group.FindPreference(_Key) is Preference found) return found;
            }
            return null;
        }
    }

    public class PreferenceScreen : PreferenceGroup { public PreferenceScreen(Context _Context) : base(_Context) { } }
    public class PreferenceCategory : PreferenceGroup { public PreferenceCategory(Context _Context) : base(_Context) { } }

    /// <summary>A preference edited in a dialog: tapping it opens an AlertDialog the host answers.</summary>
    public abstract class DialogPreference : Preference
    {
        protected DialogPreference(Context _Context) : base(_Context) { }
        public string DialogTitle { get; set; }
        public AlertDialog Dialog { get; protected set; }
    }

    public class EditTextPreference : DialogPreference
    {
        public EditTextPreference(Context _Context) : base(_Context) { }
        public string Text { get => Stored; set => Stored = value; }
        /// <summary>The edit box of the open dialog.</summary>
        public Android.Widget.EditText EditText { get; private set; }

        protected override void OnClick()
        {
            // EditText is null until the first tap and is replaced on each tap in this stub;
            // Android's EditTextPreference creates its EditText once, in its constructor.
            EditText = new Android.Widget.EditText(Context) { Text = Text ?? string.Empty };
            Dialog = new AlertDialog.Builder(Context).SetTitle(DialogTitle ?? Title).SetView(EditText)
                .SetPositiveButton("OK", (s, e) => { var value = EditText.Text; if (CallChangeListener(value)) Text = value; })
                .SetNegativeButton("Cancel", (s, e) => { }).Create();
            Dialog.Show();
        }
    }

    public class ListPreference : DialogPreference
    {
        public ListPreference(Context _Context) : base(_Context) { }
        internal string[] Entries = new string[0];
        internal string[] EntryValues = new string[0];
        public string Value { get => Stored; set => Stored = value; }
        public string Entry { get { int i = FindIndexOfValue(Value); return i >= 0 && i < Entries.Length ? Entries[i] : null; } }
        public string[] GetEntries() => Entries;
        public string[] GetEntryValues() => EntryValues;
        public void SetEntries(string[] _Entries) => Entries = _Entries ?? new string[0];
        public void SetEntryValues(string[] _Values) => EntryValues = _Values ?? new string[0];
        public int FindIndexOfValue(string _Value) => _Value == null ? -1 : Array.IndexOf(EntryValues, _Value);
        public void SetValueIndex(int _Index) => Value = EntryValues[_Index];

        protected override void OnClick()
        {
            Dialog = new AlertDialog.Builder(Context).SetTitle(DialogTitle ?? Title)
                .SetSingleChoiceItems(Entries, FindIndexOfValue(Value), (s, e) =>
                {
                    var value = EntryValues[e.Which];
                    if (CallChangeListener(value)) Value = value;
                    Dialog.Dismiss();
                })
                .SetNegativeButton("Cancel", (s, e) => { }).Create();
            Dialog.Show();
        }
    }

    public abstract class TwoStatePreference : Preference
    {
        protected TwoStatePreference(Context _Context) : base(_Context) { }
        /// <summary>
        /// Checked is kept as the string "True" or "False" in this stub, while Android keeps a
        /// boolean in the shared preferences.
        /// </summary>
        public bool Checked { get => bool.TryParse(Stored, out bool b) && b; set => Stored = value.ToString(); }
        protected override void OnClick() { var value = !Checked; if (CallChangeListener(value)) Checked = value; }
    }

    public class CheckBoxPreference : TwoStatePreference { public CheckBoxPreference(Context _Context) : base(_Context) { } }
    public class SwitchPreference : TwoStatePreference { public SwitchPreference(Context _Context) : base(_Context) { } }

    /// <summary>An activity showing preferences from an XML resource.</summary>
    public class PreferenceActivity : Activity
    {
        /// <summary>The root of the preferences shown.</summary>
        public PreferenceScreen PreferenceScreen { get; private set; }

        public void AddPreferencesFromResource(int _XmlResId)
        {
            var root = ResourceNames.LoadXml(_XmlResId, "xml");
            PreferenceScreen ??= new PreferenceScreen(this);
            var built = Build(root);
            if (built is PreferenceGroup group)
            {
                if (PreferenceScreen.Key == null) PreferenceScreen.Key = group.Key;
                foreach (var child in group.Preferences.ToList()) PreferenceScreen.AddPreference(child);
            }
        }

        public Preference FindPreference(string _Key) => PreferenceScreen?.FindPreference(_Key);

        private Preference Build(XElement _Element)
        {
            string Attr(string _Name) => (string)_Element.Attribute(ResourceNames.AndroidNs + _Name);
            Preference preference;
            switch (_Element.Name.LocalName)
            {
                case "PreferenceScreen": preference = new PreferenceScreen(this); break;
                case "PreferenceCategory": preference = new PreferenceCategory(this); break;
                case "EditTextPreference": preference = new EditTextPreference(this) { DialogTitle = ResourceNames.Text(Attr("dialogTitle")) }; break;
                case "ListPreference":
                    var list = new ListPreference(this) { DialogTitle = ResourceNames.Text(Attr("dialogTitle")) };
                    list.SetEntries(Array(Attr("entries")));
                    list.SetEntryValues(Array(Attr("entryValues")));
                    preference = list;
                    break;
                case "CheckBoxPreference": preference = new CheckBoxPreference(this); break;
                case "SwitchPreference": preference = new SwitchPreference(this); break;
                // An element this stub does not know, including a custom preference class, becomes
                // a plain Preference; Android's inflater instead creates the named class, and
                // fails on a tag it cannot resolve.
                default: preference = new Preference(this); break;
            }
            preference.Key = Attr("key");
            preference.Title = ResourceNames.Text(Attr("title"));
            preference.Summary = ResourceNames.Text(Attr("summary"));
            preference.DefaultValue = ResourceNames.Text(Attr("defaultValue"));
            if (Attr("enabled") == "false") preference.Enabled = false;
            if (Attr("persistent") == "false") preference.Persistent = false;
            if (preference is PreferenceGroup group)
            {
                foreach (var child in _Element.Elements()) group.AddPreference(Build(child));
            }
            return preference;
        }

        private static string[] Array(string _Reference)
        {
            if (_Reference == null || !_Reference.StartsWith("@array/", StringComparison.Ordinal)) return new string[0];
            var name = _Reference.Substring(7);
            return (ResourceNames.Value("string-array", name) ?? ResourceNames.Value("array", name) ?? string.Empty).Split('\u0001', StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
