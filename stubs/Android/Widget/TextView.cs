// Stand-in for the text widgets of Mono.Android (TextView, EditText, Button, AutoCompleteTextView, CheckedTextView).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        private string m_Text = string.Empty;
        private IInputFilter[] m_Filters = new IInputFilter[0];
        private readonly List<ITextWatcher> m_Watchers = new List<ITextWatcher>();
        private IOnEditorActionListener m_EditorActionListener;
        private Drawable[] m_CompoundDrawables = new Drawable[4];

        public TextView(Context _Context) : base(_Context) { }
        public TextView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public TextView(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { }

        internal override void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            base.ApplyLayoutAttributes(_Attributes);
            var text = _Attributes.Android("text");
            if (text != null) m_Text = Android.Content.Res.ResourceNames.Text(text);
            var hint = _Attributes.Android("hint");
            if (hint != null) Hint = Android.Content.Res.ResourceNames.Text(hint);
            var max = _Attributes.Android("maxLength");
            if (int.TryParse(max, out int length)) m_Filters = new IInputFilter[] { new InputFilterLengthFilter(length) };
            if (_Attributes.Android("inputType") is string inputType)
            {
                if (inputType.Contains("number")) InputType = InputTypes.ClassNumber;
                else if (inputType.Contains("textPassword")) InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                else InputType = InputTypes.ClassText;
            }
            // imeOptions="actionSearch" and the like: the action the keyboard's action key sends
            if (Enum.TryParse(_Attributes.Android("imeOptions")?.Split('|')[0].Replace("action", ""), true, out ImeAction action)) ImeOptions = action;
        }

        #region Text
        /// <summary>The text; setting it raises the text-change events, as the platform does.</summary>
        public virtual string Text
        {
            get => m_Text;
            set => SetTextInternal(value ?? string.Empty);
        }

        public Java.Lang.ICharSequence TextFormatted
        {
            get => new Java.Lang.String(m_Text);
            set { TextSpans = value as ISpannable; SetTextInternal(value?.ToString() ?? string.Empty); }
        }

        /// <summary>The spans of the text when it was set as a spannable.</summary>
        public ISpannable TextSpans { get; private set; }

        private void SetTextInternal(string _Value)
        {
            foreach (var filter in m_Filters.OfType<InputFilterLengthFilter>())
            {
                if (_Value.Length > filter.Max) _Value = _Value.Substring(0, filter.Max);
            }
            var old = m_Text;
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, _Value.Length));
            foreach (var watcher in m_Watchers.ToList()) watcher.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, _Value.Length);
            m_Text = _Value;
            TextChanged?.Invoke(this, new TextChangedEventArgs(_Value, 0, old.Length, _Value.Length));
            foreach (var watcher in m_Watchers.ToList()) watcher.OnTextChanged(new Java.Lang.String(_Value), 0, old.Length, _Value.Length);
            var editable = new Editable(this);
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
            foreach (var watcher in m_Watchers.ToList()) watcher.AfterTextChanged(editable);
        }

        public void SetText(string _Text) => Text = _Text;
        public void SetText(int _ResId) => Text = Android.Content.Res.ResourceNames.String(_ResId);
        public void SetText(Java.Lang.ICharSequence _Text, BufferType _Type) => TextFormatted = _Text;
        public void SetText(string _Text, BufferType _Type) => Text = _Text;
        public void Append(string _Text) => Text = m_Text + _Text;
        public int Length() => m_Text.Length;

        public enum BufferType { Normal, Spannable, Editable }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public void AddTextChangedListener(ITextWatcher _Watcher) => m_Watchers.Add(_Watcher);
        public void RemoveTextChangedListener(ITextWatcher _Watcher) => m_Watchers.Remove(_Watcher);
        #endregion

        #region Looks and input
        public string Hint { get; set; }
        public Java.Lang.ICharSequence HintFormatted { get => Hint == null ? null : new Java.Lang.String(Hint); set => Hint = value?.ToString(); }
        public void SetHint(int _ResId) => Hint = Android.Content.Res.ResourceNames.String(_ResId);

        /// <summary>The error shown on the field (null when none).</summary>
        public string Error { get; set; }
        public void SetError(string _Error, Drawable _Icon) => Error = _Error;

        public GravityFlags Gravity { get; set; }
        public InputTypes InputType { get; set; } = InputTypes.ClassText;
        public ImeAction ImeOptions { get; set; }
        public float TextSize { get; set; } = 14;
        public Typeface Typeface { get; set; } = Typeface.Default;
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public int MinLines { get; set; }
        public int MaxLines { get; set; }
        public int Lines { get; private set; }
        public int MinHeight { get; private set; }
        public bool SingleLine { get; private set; }
        public int CurrentTextColor { get; private set; } = Color.Black;
        public int TotalPaddingRight => PaddingRight + 24;
        public int TotalPaddingLeft => PaddingLeft;
        public Java.Lang.Object KeyListener { get; set; }
        public bool TextIsSelectable { get; set; }

        public void SetTextColor(Color _Color) => CurrentTextColor = _Color;
        public void SetTextColor(int _Color) => CurrentTextColor = _Color;
        public void SetTextColor(Android.Content.Res.ColorStateList _Colors) => CurrentTextColor = _Colors?.DefaultColor ?? 0;
        public void SetHintTextColor(Color _Color) { }
        public void SetTextSize(ComplexUnitType _Unit, float _Size) => TextSize = _Size;
        public void SetTypeface(Typeface _Typeface, TypefaceStyle _Style) => Typeface = Typeface.Create(_Typeface, _Style);
        public void SetSingleLine(bool _SingleLine) => SingleLine = _SingleLine;
        public void SetSingleLine() => SingleLine = true;
        public void SetLines(int _Lines) => Lines = _Lines;
        public void SetMaxLines(int _Lines) => MaxLines = _Lines;
        public void SetMinLines(int _Lines) => MinLines = _Lines;
        public void SetMinHeight(int _Height) => MinHeight = _Height;
        public void SetHorizontallyScrolling(bool _Whether) { }
        public void SetFilters(IInputFilter[] _Filters) => m_Filters = _Filters ?? new IInputFilter[0];
        public IInputFilter[] GetFilters() => m_Filters;
        public Drawable[] GetCompoundDrawables() => m_CompoundDrawables;
        public void SetCompoundDrawablesWithIntrinsicBounds(int _Left, int _Top, int _Right, int _Bottom)
            => m_CompoundDrawables = new[] { _Left, _Top, _Right, _Bottom }.Select(id => id == 0 ? null : new Drawable { ResourceId = id }).ToArray();
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable _Left, Drawable _Top, Drawable _Right, Drawable _Bottom)
            => m_CompoundDrawables = new[] { _Left, _Top, _Right, _Bottom };
        public void SetCompoundDrawables(Drawable _Left, Drawable _Top, Drawable _Right, Drawable _Bottom)
            => m_CompoundDrawables = new[] { _Left, _Top, _Right, _Bottom };
        #endregion

        #region Editor action
        public event EventHandler<EditorActionEventArgs> EditorAction;
        public void SetOnEditorActionListener(IOnEditorActionListener _Listener) => m_EditorActionListener = _Listener;

        /// <summary>
        /// The keyboard's action key (Done, Next, ...): raises EditorAction and the listener; true when handled. An action other than
        /// Done, Next or Previous that they leave unhandled reaches the view as the Enter key (down, then up), as on Android.
        /// </summary>
        public bool OnEditorAction(ImeAction _Action)
        {
            var keyEvent = new KeyEvent(KeyEventActions.Down, Keycode.Enter);
            bool handled = false;
            if (EditorAction != null)
            {
                var args = new EditorActionEventArgs(true, _Action, keyEvent);
                EditorAction(this, args);
                handled = args.Handled;
            }
            if (m_EditorActionListener != null) handled |= m_EditorActionListener.OnEditorAction(this, _Action, keyEvent);
            if (!handled && _Action != ImeAction.Done && _Action != ImeAction.Next && _Action != ImeAction.Previous)
                handled = DispatchKeyEvent(keyEvent) | DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Enter));
            if (!handled && !SingleLine && InputType.HasFlag(InputTypes.TextFlagMultiLine)) Append("\n");
            return handled;
        }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView _View, ImeAction _ActionId, KeyEvent _Event);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool _Handled, ImeAction _ActionId, KeyEvent _Event) { Handled = _Handled; ActionId = _ActionId; Event = _Event; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
        #endregion

        /// <summary>What typing does: the field takes focus and its text becomes the given text.</summary>
        public virtual void Type(string _Text)
        {
            if (!IsShown || !Enabled) return;
            RequestFocus();
            Text = _Text;
        }

        public override string ToString() => GetType().Name + "(" + m_Text + ")";
    }

    public class EditText : TextView
    {
        public EditText(Context _Context) : base(_Context) { Focusable = true; FocusableInTouchMode = true; }
        public EditText(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { Focusable = true; FocusableInTouchMode = true; }
        public EditText(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { Focusable = true; FocusableInTouchMode = true; }
        public IEditable EditableText => new Editable(this);
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public void SetSelection(int _Index) { SelectionStart = SelectionEnd = _Index; }
        public void SetSelection(int _Start, int _End) { SelectionStart = _Start; SelectionEnd = _End; }
        public void SelectAll() { SelectionStart = 0; SelectionEnd = Text.Length; }
    }

    public class Button : TextView
    {
        public Button(Context _Context) : base(_Context) { Clickable = true; }
        public Button(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { Clickable = true; }
        public Button(Context _Context, IAttributeSet _Attributes, int _DefStyle) : base(_Context, _Attributes, _DefStyle) { Clickable = true; }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context _Context) : base(_Context) { }
        public CheckedTextView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }
        public bool Checked { get; set; }
    }

    public enum InputMethod { FromFocusable = 0, Needed = 1, NotNeeded = 2 }

    /// <summary>An edit box with a drop-down of suggestions from its adapter; every suggestion row is bound.</summary>
    public class AutoCompleteTextView : EditText
    {
        private IListAdapter m_Adapter;
        private readonly List<View> m_Rows = new List<View>();
        private readonly AdapterObserver m_Observer;

        public AutoCompleteTextView(Context _Context) : base(_Context) { m_Observer = new AdapterObserver(Bind); }
        public AutoCompleteTextView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { m_Observer = new AdapterObserver(Bind); }

        public IListAdapter Adapter { get => m_Adapter; set => SetAdapter(value); }

        public void SetAdapter<T>(T _Adapter) where T : IListAdapter
        {
            m_Adapter?.UnregisterDataSetObserver(m_Observer);
            m_Adapter = _Adapter;
            m_Adapter?.RegisterDataSetObserver(m_Observer);
            Bind();
        }

        /// <summary>The suggestion rows, one per adapter item.</summary>
        public IReadOnlyList<View> Rows => m_Rows;

        private void Bind()
        {
            m_Rows.Clear();
            if (m_Adapter == null) return;
            for (int i = 0; i < m_Adapter.Count; i++) m_Rows.Add(m_Adapter.GetView(i, null, null));
        }

        public int Threshold { get; set; } = 2;
        public int DropDownWidth { get; set; }
        public int DropDownHeight { get; set; }
        public int ListSelection { get; set; }
        public bool IsPopupShowing { get; private set; }
        public void ShowDropDown() { IsPopupShowing = true; Bind(); }
        public void DismissDropDown() => IsPopupShowing = false;
        public void PerformCompletion() { }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;

        /// <summary>Choosing suggestion N: the text becomes the item, then ItemClick is raised.</summary>
        public void TapRow(int _Position)
        {
            if (m_Adapter == null || _Position < 0 || _Position >= m_Adapter.Count) throw new ArgumentOutOfRangeException(nameof(_Position));
            var row = _Position < m_Rows.Count ? m_Rows[_Position] : null;
            Text = m_Adapter.GetItem(_Position)?.ToString() ?? string.Empty;
            IsPopupShowing = false;
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, row, _Position, m_Adapter.GetItemId(_Position)));
        }
    }
}
