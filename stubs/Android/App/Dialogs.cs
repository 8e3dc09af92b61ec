// Stand-in for the dialogs of Mono.Android (Dialog, AlertDialog and its Builder, date/time pickers): shown dialogs are on the Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Dialogs keep their content in a FrameLayout and are shown by joining the Screen list instead
    /// of a window. AlertDialog adds Press, Choose, Buttons and Choices so a host can act as the
    /// user, and its Builder records each setter and replays them on Create.
    /// </summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly FrameLayout m_Content;
        private bool m_Created;

        public Dialog(Context _Context) : this(_Context, 0) { }
        /// <summary>
        /// The theme is ignored here, while Android styles the dialog with it.
        /// </summary>
        public Dialog(Context _Context, int _Theme)
        {
            Context = _Context;
            m_Content = new FrameLayout(_Context) { Id = Android.Resource.Id.Content };
            Window = new Window(m_Content);
        }

        public Context Context { get; }
        public Window Window { get; }
        /// <summary>The activity the dialog belongs to.</summary>
        public Activity OwnerActivity => Context as Activity ?? (Context as ContextWrapper)?.BaseContext as Activity;
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; protected set; }
        /// <summary>The content root (the views of SetContentView).</summary>
        public ViewGroup ContentView => m_Content;

        protected virtual void OnCreate(Bundle _SavedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }

        public void SetContentView(int _LayoutResId) { m_Content.RemoveAllViews(); LayoutInflater.From(Context).Inflate(_LayoutResId, m_Content, true); }
        public void SetContentView(View _View) { m_Content.RemoveAllViews(); if (_View != null) m_Content.AddView(_View); }
        public T FindViewById<T>(int _Id) where T : View => m_Content.FindViewById(_Id) as T;
        public void SetCancelable(bool _Cancelable) => Cancelable = _Cancelable;
        public void SetTitle(string _Title) => Title = _Title;

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        public virtual void Show()
        {
            if (!m_Created) { m_Created = true; OnCreate(null); }
            if (IsShowing) return;
            IsShowing = true;
            OnStart();
            Screen.Open(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public void Hide() { IsShowing = false; Screen.Close(this); }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Screen.Close(this);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
    }

    /// <summary>An alert: title, message, up to three buttons, a list of items or a custom view.</summary>
    public class AlertDialog : Dialog, IChoiceList
    {
        internal readonly Dictionary<DialogButtonType, (string Text, Action<IDialogInterface, int> Handler)> m_Buttons = new Dictionary<DialogButtonType, (string, Action<IDialogInterface, int>)>();
        private readonly Dictionary<DialogButtonType, Button> m_ButtonViews = new Dictionary<DialogButtonType, Button>();
        internal string[] m_Items;
        internal bool[] m_Checked;
        internal int m_CheckedItem = -1;
        internal ItemsKind m_ItemsKind;
        internal Action<IDialogInterface, int> m_ItemHandler;
        internal Action<IDialogInterface, int, bool> m_MultiHandler;

        internal enum ItemsKind { None, Single, Multi }

        protected AlertDialog(Context _Context) : base(_Context) { }
        protected AlertDialog(Context _Context, int _Theme) : base(_Context, _Theme) { }

        public string Message { get; private set; }
        public void SetMessage(string _Message) => Message = _Message;
        public void SetView(View _View) => SetContentView(_View);

        /// <summary>The button (positive -1, negative -2, neutral -3); clicking it runs its handler and closes the dialog.</summary>
        public Button GetButton(int _WhichButton)
        {
            var which = (DialogButtonType)_WhichButton;
            if (!m_Buttons.TryGetValue(which, out var button)) return null;
            // The button is made on first request even before Show, whereas Android returns null
            // until the dialog has been created.
            if (!m_ButtonViews.TryGetValue(which, out var view))
            {
                view = new Button(Context) { Text = button.Text, Id = _WhichButton };
                view.Click += (s, e) =>
                {
                    m_Buttons[which].Handler?.Invoke(this, (int)which);
                    Dismiss();
                };
                m_ButtonViews[which] = view;
            }
            return view;
        }

        /// <summary>The buttons offered, with their texts.</summary>
        public IReadOnlyDictionary<DialogButtonType, string> Buttons => m_Buttons.ToDictionary(b => b.Key, b => b.Value.Text);

        /// <summary>What pressing a button does (its handler, then the dialog closes).</summary>
        public void Press(DialogButtonType _Which)
        {
            var button = GetButton((int)_Which) ?? throw new InvalidOperationException($"The dialog has no {_Which} button");
            if (button.Enabled) button.PerformClick();
        }

        public IReadOnlyList<string> Choices => m_Items ?? new string[0];

        /// <summary>What tapping item N does: a plain list answers and closes, a single-choice list checks it, a multi-choice list toggles it.</summary>
        public void Choose(int _Index)
        {
            if (m_Items == null || _Index < 0 || _Index >= m_Items.Length) throw new ArgumentOutOfRangeException(nameof(_Index));
            switch (m_ItemsKind)
            {
                case ItemsKind.Multi:
                    m_Checked[_Index] = !m_Checked[_Index];
                    m_MultiHandler?.Invoke(this, _Index, m_Checked[_Index]);
                    break;
                case ItemsKind.Single:
                    m_CheckedItem = _Index;
                    m_ItemHandler?.Invoke(this, _Index);
                    break;
                default:
                    m_ItemHandler?.Invoke(this, _Index);
                    Dismiss();
                    break;
            }
        }

        /// <summary>
        /// Unlike Android's builder, this one has no neutral button and no plain SetItems list, and
        /// each Create replays the recorded setters on a fresh dialog.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            private readonly Context m_Context;
            private readonly int m_Theme;
            private readonly List<Action<AlertDialog>> m_Steps = new List<Action<AlertDialog>>();

            public Builder(Context _Context) : this(_Context, 0) { }
            public Builder(Context _Context, int _Theme) { m_Context = _Context; m_Theme = _Theme; }

            private Builder Step(Action<AlertDialog> _Step) { m_Steps.Add(_Step); return this; }
            private static Action<IDialogInterface, int> Wrap(EventHandler<DialogClickEventArgs> _Handler) => (d, w) => _Handler?.Invoke(d, new DialogClickEventArgs(w));

            public Builder SetTitle(string _Title) => Step(d => d.SetTitle(_Title));
            public Builder SetMessage(string _Message) => Step(d => d.SetMessage(_Message));
            public Builder SetCancelable(bool _Cancelable) => Step(d => d.SetCancelable(_Cancelable));
            public Builder SetView(View _View) => Step(d => d.SetView(_View));

            private Builder Button(DialogButtonType _Which, string _Text, Action<IDialogInterface, int> _Handler) => Step(d => d.m_Buttons[_Which] = (_Text, _Handler));
            public Builder SetPositiveButton(string _Text, EventHandler<DialogClickEventArgs> _Handler) => Button(DialogButtonType.Positive, _Text, Wrap(_Handler));
            public Builder SetNegativeButton(string _Text, EventHandler<DialogClickEventArgs> _Handler) => Button(DialogButtonType.Negative, _Text, Wrap(_Handler));

            public Builder SetSingleChoiceItems(string[] _Items, int _CheckedItem, EventHandler<DialogClickEventArgs> _Handler) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Single; d.m_CheckedItem = _CheckedItem; d.m_ItemHandler = Wrap(_Handler); });
            public Builder SetMultiChoiceItems(string[] _Items, bool[] _Checked, EventHandler<DialogMultiChoiceClickEventArgs> _Handler) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Multi; d.m_Checked = _Checked ?? new bool[_Items.Length]; d.m_MultiHandler = (s, w, c) => _Handler?.Invoke(s, new DialogMultiChoiceClickEventArgs(w, c)); });

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(m_Context, m_Theme);
                foreach (var step in m_Steps) step(dialog);
                return dialog;
            }
        }
    }

    /// <summary>The date picker dialog: the host sets the date on DatePicker, then presses positive (DateSet is raised).</summary>
    public class DatePickerDialog : AlertDialog
    {
        public DatePickerDialog(Context _Context) : base(_Context)
        {
            DatePicker = new DatePicker(_Context);
            SetContentView(DatePicker);
            // The button texts are fixed English strings, whereas Android takes them from its
            // localized resources.
            m_Buttons[DialogButtonType.Positive] = ("OK", (d, w) => RaiseDateSet());
            m_Buttons[DialogButtonType.Negative] = ("Cancel", (d, w) => Cancel());
        }
        public DatePicker DatePicker { get; }
        public event EventHandler<DateSetEventArgs> DateSet;
        public void UpdateDate(int _Year, int _Month, int _Day) => DatePicker.UpdateDate(_Year, _Month, _Day);

        private void RaiseDateSet()
        {
            DateSet?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker _View, int _Year, int _MonthOfYear, int _DayOfMonth) { View = _View; Year = _Year; MonthOfYear = _MonthOfYear; DayOfMonth = _DayOfMonth; }
            public DatePicker View { get; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int Month => MonthOfYear;
            public int DayOfMonth { get; }
        }
    }

    /// <summary>The time picker dialog: the host sets the time on TimePicker, then presses positive.</summary>
    public class TimePickerDialog : AlertDialog
    {
        private readonly IOnTimeSetListener m_Listener;
        /// <summary>
        /// _Is24Hour is ignored here, whereas Android uses it to choose between the 24-hour and
        /// AM/PM picker.
        /// </summary>
        public TimePickerDialog(Context _Context, IOnTimeSetListener _Listener, int _Hour, int _Minute, bool _Is24Hour) : base(_Context)
        {
            m_Listener = _Listener;
            TimePicker = new TimePicker(_Context) { Hour = _Hour, Minute = _Minute };
            SetContentView(TimePicker);
            m_Buttons[DialogButtonType.Positive] = ("OK", (d, w) => RaiseTimeSet());
            m_Buttons[DialogButtonType.Negative] = ("Cancel", (d, w) => Cancel());
        }
        public TimePicker TimePicker { get; }
        public event EventHandler<TimeSetEventArgs> TimeSet;

        private void RaiseTimeSet()
        {
            TimeSet?.Invoke(this, new TimeSetEventArgs(TimePicker.Hour, TimePicker.Minute));
            m_Listener?.OnTimeSet(TimePicker, TimePicker.Hour, TimePicker.Minute);
        }

        public interface IOnTimeSetListener { void OnTimeSet(TimePicker _View, int _HourOfDay, int _Minute); }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int _HourOfDay, int _Minute) { HourOfDay = _HourOfDay; Minute = _Minute; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }
}
