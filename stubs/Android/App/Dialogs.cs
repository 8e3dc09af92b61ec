// Stand-in for the dialogs of Mono.Android (Dialog, AlertDialog and its Builder, date/time pickers, progress dialog): shown dialogs are on the Screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly FrameLayout m_Content;
        private bool m_Created;
        private IDialogInterfaceOnDismissListener m_DismissListener;
        private IDialogInterfaceOnCancelListener m_CancelListener;

        public Dialog(Context _Context) : this(_Context, 0) { }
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
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);

        protected virtual void OnCreate(Bundle _SavedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }

        public void SetContentView(int _LayoutResId) { m_Content.RemoveAllViews(); LayoutInflater.From(Context).Inflate(_LayoutResId, m_Content, true); }
        public void SetContentView(View _View) { m_Content.RemoveAllViews(); if (_View != null) m_Content.AddView(_View); }
        public View FindViewById(int _Id) => m_Content.FindViewById(_Id);
        public T FindViewById<T>(int _Id) where T : View => m_Content.FindViewById(_Id) as T;
        public void SetCancelable(bool _Cancelable) => Cancelable = _Cancelable;
        public void SetCanceledOnTouchOutside(bool _Cancel) { }
        public void SetTitle(string _Title) => Title = _Title;
        public void SetTitle(int _ResId) => Title = Android.Content.Res.ResourceNames.String(_ResId);
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener _Listener) => m_DismissListener = _Listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener _Listener) => m_CancelListener = _Listener;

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
            m_DismissListener?.OnDismiss(this);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            m_CancelListener?.OnCancel(this);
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

        internal enum ItemsKind { None, Plain, Single, Multi }

        protected AlertDialog(Context _Context) : base(_Context) { }
        protected AlertDialog(Context _Context, int _Theme) : base(_Context, _Theme) { }

        public string Message { get; private set; }
        public int IconResource { get; private set; }
        public void SetMessage(string _Message) => Message = _Message;
        public void SetIcon(int _ResId) => IconResource = _ResId;
        public void SetView(View _View) => SetContentView(_View);

        public void SetButton(int _WhichButton, string _Text, EventHandler<DialogClickEventArgs> _Handler) =>
            m_Buttons[(DialogButtonType)_WhichButton] = (_Text, (d, w) => _Handler?.Invoke(d, new DialogClickEventArgs(w)));
        public void SetButton(DialogButtonType _WhichButton, string _Text, EventHandler<DialogClickEventArgs> _Handler) => SetButton((int)_WhichButton, _Text, _Handler);

        /// <summary>The button (positive -1, negative -2, neutral -3); clicking it runs its handler and closes the dialog.</summary>
        public Button GetButton(int _WhichButton)
        {
            var which = (DialogButtonType)_WhichButton;
            if (!m_Buttons.TryGetValue(which, out var button)) return null;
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

        public Button GetButton(DialogButtonType _WhichButton) => GetButton((int)_WhichButton);

        /// <summary>The buttons offered, with their texts.</summary>
        public IReadOnlyDictionary<DialogButtonType, string> Buttons => m_Buttons.ToDictionary(b => b.Key, b => b.Value.Text);

        /// <summary>What pressing a button does (its handler, then the dialog closes).</summary>
        public void Press(DialogButtonType _Which)
        {
            var button = GetButton((int)_Which) ?? throw new InvalidOperationException($"The dialog has no {_Which} button");
            if (button.Enabled) button.PerformClick();
        }

        public IReadOnlyList<string> Choices => m_Items ?? new string[0];
        public IReadOnlyList<bool> CheckedItems => m_ItemsKind == ItemsKind.Multi ? m_Checked : m_Items?.Select((_, i) => i == m_CheckedItem).ToArray();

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

        public class Builder : Java.Lang.Object
        {
            private readonly Context m_Context;
            private readonly int m_Theme;
            private readonly List<Action<AlertDialog>> m_Steps = new List<Action<AlertDialog>>();

            public Builder(Context _Context) : this(_Context, 0) { }
            public Builder(Context _Context, int _Theme) { m_Context = _Context; m_Theme = _Theme; }
            public Context Context => m_Context;

            private Builder Step(Action<AlertDialog> _Step) { m_Steps.Add(_Step); return this; }
            private static Action<IDialogInterface, int> Wrap(EventHandler<DialogClickEventArgs> _Handler) => (d, w) => _Handler?.Invoke(d, new DialogClickEventArgs(w));
            private static Action<IDialogInterface, int> Wrap(IDialogInterfaceOnClickListener _Listener) => (d, w) => _Listener?.OnClick(d, w);
            private static string Str(int _ResId) => Android.Content.Res.ResourceNames.String(_ResId);

            public Builder SetTitle(string _Title) => Step(d => d.SetTitle(_Title));
            public Builder SetTitle(int _ResId) => SetTitle(Str(_ResId));
            public Builder SetTitle(Java.Lang.ICharSequence _Title) => SetTitle(_Title?.ToString());
            public Builder SetMessage(string _Message) => Step(d => d.SetMessage(_Message));
            public Builder SetMessage(int _ResId) => SetMessage(Str(_ResId));
            public Builder SetMessage(Java.Lang.ICharSequence _Message) => SetMessage(_Message?.ToString());
            public Builder SetIcon(int _ResId) => Step(d => d.SetIcon(_ResId));
            public Builder SetIcon(Android.Graphics.Drawables.Drawable _Icon) => Step(d => d.SetIcon(_Icon?.ResourceId ?? 0));
            public Builder SetCancelable(bool _Cancelable) => Step(d => d.SetCancelable(_Cancelable));
            public Builder SetView(View _View) => Step(d => d.SetView(_View));
            public Builder SetView(int _LayoutResId) => Step(d => d.SetContentView(_LayoutResId));
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener _Listener) => Step(d => d.SetOnCancelListener(_Listener));
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener _Listener) => Step(d => d.SetOnDismissListener(_Listener));

            private Builder Button(DialogButtonType _Which, string _Text, Action<IDialogInterface, int> _Handler) => Step(d => d.m_Buttons[_Which] = (_Text, _Handler));
            public Builder SetPositiveButton(string _Text, EventHandler<DialogClickEventArgs> _Handler) => Button(DialogButtonType.Positive, _Text, Wrap(_Handler));
            public Builder SetPositiveButton(int _ResId, EventHandler<DialogClickEventArgs> _Handler) => SetPositiveButton(Str(_ResId), _Handler);
            public Builder SetPositiveButton(string _Text, IDialogInterfaceOnClickListener _Listener) => Button(DialogButtonType.Positive, _Text, Wrap(_Listener));
            public Builder SetNegativeButton(string _Text, EventHandler<DialogClickEventArgs> _Handler) => Button(DialogButtonType.Negative, _Text, Wrap(_Handler));
            public Builder SetNegativeButton(int _ResId, EventHandler<DialogClickEventArgs> _Handler) => SetNegativeButton(Str(_ResId), _Handler);
            public Builder SetNegativeButton(string _Text, IDialogInterfaceOnClickListener _Listener) => Button(DialogButtonType.Negative, _Text, Wrap(_Listener));
            public Builder SetNeutralButton(string _Text, EventHandler<DialogClickEventArgs> _Handler) => Button(DialogButtonType.Neutral, _Text, Wrap(_Handler));
            public Builder SetNeutralButton(int _ResId, EventHandler<DialogClickEventArgs> _Handler) => SetNeutralButton(Str(_ResId), _Handler);
            public Builder SetNeutralButton(string _Text, IDialogInterfaceOnClickListener _Listener) => Button(DialogButtonType.Neutral, _Text, Wrap(_Listener));

            public Builder SetItems(string[] _Items, EventHandler<DialogClickEventArgs> _Handler) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Plain; d.m_ItemHandler = Wrap(_Handler); });
            public Builder SetItems(string[] _Items, IDialogInterfaceOnClickListener _Listener) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Plain; d.m_ItemHandler = Wrap(_Listener); });
            public Builder SetSingleChoiceItems(string[] _Items, int _CheckedItem, EventHandler<DialogClickEventArgs> _Handler) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Single; d.m_CheckedItem = _CheckedItem; d.m_ItemHandler = Wrap(_Handler); });
            public Builder SetSingleChoiceItems(string[] _Items, int _CheckedItem, IDialogInterfaceOnClickListener _Listener) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Single; d.m_CheckedItem = _CheckedItem; d.m_ItemHandler = Wrap(_Listener); });
            public Builder SetMultiChoiceItems(string[] _Items, bool[] _Checked, EventHandler<DialogMultiChoiceClickEventArgs> _Handler) =>
                Step(d => { d.m_Items = _Items; d.m_ItemsKind = ItemsKind.Multi; d.m_Checked = _Checked ?? new bool[_Items.Length]; d.m_MultiHandler = (s, w, c) => _Handler?.Invoke(s, new DialogMultiChoiceClickEventArgs(w, c)); });
            public Builder SetAdapter(IListAdapter _Adapter, EventHandler<DialogClickEventArgs> _Handler) =>
                SetItems(Enumerable.Range(0, _Adapter.Count).Select(i => Screen.TextOf(_Adapter.GetView(i, null, null)) ?? _Adapter.GetItem(i)?.ToString()).ToArray(), _Handler);

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(m_Context, m_Theme);
                foreach (var step in m_Steps) step(dialog);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>The date picker dialog: the host sets the date on DatePicker, then presses positive (DateSet is raised).</summary>
    public class DatePickerDialog : AlertDialog
    {
        private IOnDateSetListener m_Listener;
        public DatePickerDialog(Context _Context) : base(_Context)
        {
            DatePicker = new DatePicker(_Context);
            SetContentView(DatePicker);
            m_Buttons[DialogButtonType.Positive] = ("OK", (d, w) => RaiseDateSet());
            m_Buttons[DialogButtonType.Negative] = ("Cancel", (d, w) => Cancel());
        }
        public DatePickerDialog(Context _Context, EventHandler<DateSetEventArgs> _Handler, int _Year, int _Month, int _Day) : this(_Context)
        {
            DateSet += _Handler;
            UpdateDate(_Year, _Month, _Day);
        }
        public DatePickerDialog(Context _Context, IOnDateSetListener _Listener, int _Year, int _Month, int _Day) : this(_Context)
        {
            m_Listener = _Listener;
            UpdateDate(_Year, _Month, _Day);
        }
        public DatePicker DatePicker { get; }
        public event EventHandler<DateSetEventArgs> DateSet;
        public void UpdateDate(int _Year, int _Month, int _Day) => DatePicker.UpdateDate(_Year, _Month, _Day);
        public void SetOnDateSetListener(IOnDateSetListener _Listener) => m_Listener = _Listener;

        private void RaiseDateSet()
        {
            DateSet?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
            m_Listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
        }

        public interface IOnDateSetListener { void OnDateSet(DatePicker _View, int _Year, int _Month, int _DayOfMonth); }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker _View, int _Year, int _MonthOfYear, int _DayOfMonth) { View = _View; Year = _Year; MonthOfYear = _MonthOfYear; DayOfMonth = _DayOfMonth; }
            public DatePicker View { get; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int Month => MonthOfYear;
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }

    /// <summary>The time picker dialog: the host sets the time on TimePicker, then presses positive.</summary>
    public class TimePickerDialog : AlertDialog
    {
        private readonly IOnTimeSetListener m_Listener;
        public TimePickerDialog(Context _Context, IOnTimeSetListener _Listener, int _Hour, int _Minute, bool _Is24Hour) : base(_Context)
        {
            m_Listener = _Listener;
            TimePicker = new TimePicker(_Context) { Hour = _Hour, Minute = _Minute };
            SetContentView(TimePicker);
            m_Buttons[DialogButtonType.Positive] = ("OK", (d, w) => RaiseTimeSet());
            m_Buttons[DialogButtonType.Negative] = ("Cancel", (d, w) => Cancel());
        }
        public TimePickerDialog(Context _Context, EventHandler<TimeSetEventArgs> _Handler, int _Hour, int _Minute, bool _Is24Hour) : this(_Context, (IOnTimeSetListener)null, _Hour, _Minute, _Is24Hour)
        {
            TimeSet += _Handler;
        }
        public TimePicker TimePicker { get; }
        public event EventHandler<TimeSetEventArgs> TimeSet;
        public void UpdateTime(int _Hour, int _Minute) { TimePicker.Hour = _Hour; TimePicker.Minute = _Minute; }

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

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context _Context) : base(_Context) { }
        public bool Indeterminate { get; set; }
        public int Max { get; set; }
        public int Progress { get; set; }
        public void SetProgressStyle(ProgressDialogStyle _Style) { }
        public static ProgressDialog Show(Context _Context, string _Title, string _Message)
        {
            var dialog = new ProgressDialog(_Context);
            dialog.SetTitle(_Title);
            dialog.SetMessage(_Message);
            dialog.Show();
            return dialog;
        }
    }

    public enum ProgressDialogStyle { Spinner = 0, Horizontal = 1 }
}
