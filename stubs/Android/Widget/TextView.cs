// Stand-in for the text widgets of Mono.Android (TextView, EditText, Button, AutoCompleteTextView).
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
    /// <summary>
    /// Imitates Android's text widgets. Layout attributes are read once at inflation, and setting
    /// Text runs the length filters before raising TextChanged and AfterTextChanged. Type and
    /// OnEditorAction act as a user typing or pressing the keyboard's action key.
    /// AutoCompleteTextView refreshes its suggestions only through Type, with a fixed threshold of
    /// two characters.
    /// </summary>
    public class TextView : View
    {
        private string m_Text = string.Empty;
        private IInputFilter[] m_Filters = new IInputFilter[0];
        private IOnEditorActionListener m_EditorActionListener;
        private Drawable[] m_CompoundDrawables = new Drawable[4];

        public TextView(Context _Context) : base(_Context) { }
        public TextView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        internal override void ApplyLayoutAttributes(XmlAttributeSet _Attributes)
        {
            base.ApplyLayoutAttributes(_Attributes);
            var text = _Attributes.Android("text");
            if (text != null) m_Text = Android.Content.Res.ResourceNames.Text(text);
            var hint = _Attributes.Android("hint");
            if (hint != null) Hint = Android.Content.Res.ResourceNames.Text(hint);
            var max = _Attributes.Android("maxLength");
            if (int.TryParse(max, out int length)) m_Filters = new IInputFilter[] { new InputFilterLengthFilter(length) };
            // Only number, textPassword and plain text are told apart; other input types and flags
            // such as textMultiLine, which Android keeps, become ClassText here.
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

        private void SetTextInternal(string _Value)
        {
            // Only length filters trim the text here; any other IInputFilter is kept but never
            // run, whereas Android passes text that is set through every filter.
            foreach (var filter in m_Filters.OfType<InputFilterLengthFilter>())
            {
                if (_Value.Length > filter.Max) _Value = _Value.Substring(0, filter.Max);
            }
            var old = m_Text;
            m_Text = _Value;
            TextChanged?.Invoke(this, new TextChangedEventArgs(_Value, 0, old.Length, _Value.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(this)));
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        #endregion

        #region Looks and input
        public string Hint { get; set; }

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
        public bool SingleLine { get; private set; }
        public int CurrentTextColor { get; private set; } = Color.Black;
        /// <summary>
        /// This is always PaddingRight plus 24, whatever the right drawable is; Android adds the
        /// drawable's measured width and its padding.
        /// </summary>
        public int TotalPaddingRight => PaddingRight + 24;

        public void SetTextColor(Color _Color) => CurrentTextColor = _Color;
        /// <summary>
        /// The unit is ignored and the size stored as given, unlike Android, which converts it from
        /// that unit.
        /// </summary>
        public void SetTextSize(ComplexUnitType _Unit, float _Size) => TextSize = _Size;
        public void SetTypeface(Typeface _Typeface, TypefaceStyle _Style) => Typeface = Typeface.Create(_Typeface, _Style);
        public void SetSingleLine(bool _SingleLine) => SingleLine = _SingleLine;
        /// <summary>
        /// SetLines, SetMaxLines and SetMinHeight do nothing here, while Android changes the view's
        /// height limits.
        /// </summary>
        public void SetLines(int _Lines) { }
        public void SetMaxLines(int _Lines) { }
        public void SetMinLines(int _Lines) => MinLines = _Lines;
        public void SetMinHeight(int _Height) { }
        public void SetFilters(IInputFilter[] _Filters) => m_Filters = _Filters ?? new IInputFilter[0];
        public Drawable[] GetCompoundDrawables() => m_CompoundDrawables;
        public void SetCompoundDrawablesWithIntrinsicBounds(int _Left, int _Top, int _Right, int _Bottom)
            => m_CompoundDrawables = new[] { _Left, _Top, _Right, _Bottom }.Select(id => id == 0 ? null : new Drawable { ResourceId = id }).ToArray();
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
            if (!handled && !SingleLine && InputType.HasFlag(InputTypes.TextFlagMultiLine)) Text += "\n";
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
    }

    public class Button : TextView
    {
        public Button(Context _Context) : base(_Context) { Clickable = true; }
        public Button(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { Clickable = true; }
    }

    public enum InputMethod { Needed = 1 }

    /// <summary>
    /// An edit box with a drop-down of suggestions from its adapter: once the typed text has the threshold's number of characters,
    /// the items that start with it (any case) drop down, one bound row each.
    /// </summary>
    public class AutoCompleteTextView : EditText
    {
        private const int c_Threshold = 2;
        private IListAdapter m_Adapter;
        private readonly List<View> m_Rows = new List<View>();
        private readonly List<int> m_Positions = new List<int>();

        public AutoCompleteTextView(Context _Context, IAttributeSet _Attributes) : base(_Context, _Attributes) { }

        public IListAdapter Adapter { get => m_Adapter; set { m_Adapter = value; Bind(); } }

        /// <summary>The suggestion rows shown.</summary>
        public IReadOnlyList<View> Rows => m_Rows;

        private void Bind()
        {
            m_Rows.Clear();
            m_Positions.Clear();
            if (m_Adapter == null || Text.Length < c_Threshold) return;
            for (int i = 0; i < m_Adapter.Count; i++)
            {
                // Only items that start with the text match; Android's ArrayAdapter filter also
                // matches items in which any space-separated word starts with it.
                if (m_Adapter.GetItem(i)?.ToString()?.StartsWith(Text, StringComparison.OrdinalIgnoreCase) != true) continue;
                m_Positions.Add(i);
                m_Rows.Add(m_Adapter.GetView(i, null, null));
            }
        }

        public bool IsPopupShowing { get; private set; }

        /// <summary>What typing does: the text changes, then the matching suggestions drop down.</summary>
        public override void Type(string _Text)
        {
            base.Type(_Text);
            Bind();
            IsPopupShowing = m_Rows.Count > 0;
        }

        /// <summary>Choosing suggestion N: the text becomes the item.</summary>
        public void TapRow(int _Position)
        {
            if (!IsPopupShowing || _Position < 0 || _Position >= m_Positions.Count) throw new ArgumentOutOfRangeException(nameof(_Position));
            Text = m_Adapter.GetItem(m_Positions[_Position])?.ToString() ?? string.Empty;
            IsPopupShowing = false;
        }
    }
}
