// Stand-in for Android.Text of Mono.Android (text events, spans, input types and filters, transformation methods).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000, NumberVariationPassword = 0x10,
        TextFlagCapCharacters = 0x1000, TextFlagCapWords = 0x2000, TextFlagCapSentences = 0x4000, TextFlagAutoCorrect = 0x8000,
        TextFlagMultiLine = 0x20000, TextFlagNoSuggestions = 0x80000,
        TextVariationEmailAddress = 0x20, TextVariationPassword = 0x80, TextVariationVisiblePassword = 0x90,
        DatetimeVariationDate = 0x10, DatetimeVariationTime = 0x20
    }

    [Flags]
    public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

    public interface IEditable : Java.Lang.ICharSequence
    {
        void Clear();
        IEditable Append(string _Text);
    }

    public interface ISpannable : Java.Lang.ICharSequence
    {
        void SetSpan(Java.Lang.Object _What, int _Start, int _End, SpanTypes _Flags);
    }

    public interface IInputFilter { }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable _Text);
        void BeforeTextChanged(Java.Lang.ICharSequence _Text, int _Start, int _Count, int _After);
        void OnTextChanged(Java.Lang.ICharSequence _Text, int _Start, int _Before, int _Count);
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int _Max) { Max = _Max; }
        public int Max { get; }
    }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string m_Text;
        public SpannableString(string _Text) { m_Text = _Text ?? string.Empty; }
        public SpannableString(Java.Lang.ICharSequence _Text) : this(_Text?.ToString()) { }
        public List<(Java.Lang.Object What, int Start, int End)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();
        public void SetSpan(Java.Lang.Object _What, int _Start, int _End, SpanTypes _Flags) => Spans.Add((_What, _Start, _End));
        public int Length() => m_Text.Length;
        public override string ToString() => m_Text;
        public IEnumerator<char> GetEnumerator() => m_Text.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => m_Text.GetEnumerator();
    }

    /// <summary>The editable text of an edit box.</summary>
    public class Editable : Java.Lang.Object, IEditable
    {
        private readonly Android.Widget.TextView m_Owner;
        internal Editable(Android.Widget.TextView _Owner) { m_Owner = _Owner; }
        public void Clear() => m_Owner.Text = string.Empty;
        public IEditable Append(string _Text) { m_Owner.Append(_Text); return this; }
        public int Length() => (m_Owner.Text ?? string.Empty).Length;
        public override string ToString() => m_Owner.Text ?? string.Empty;
        public IEnumerator<char> GetEnumerator() => ToString().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => ToString().GetEnumerator();
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> _Text, int _Start, int _BeforeCount, int _AfterCount)
        { Text = _Text; Start = _Start; BeforeCount = _BeforeCount; AfterCount = _AfterCount; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable _Editable) { Editable = _Editable; }
        public IEditable Editable { get; }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string _Text) => string.IsNullOrEmpty(_Text);
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod { }
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public PasswordTransformationMethod() { }
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public HideReturnsTransformationMethod() { }
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
    public class DigitsKeyListener : Java.Lang.Object
    {
        public static DigitsKeyListener GetInstance(string _Accepted) => new DigitsKeyListener();
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object { public ForegroundColorSpan(Android.Graphics.Color _Color) { Color = _Color; } public Android.Graphics.Color Color { get; } }
    public class BackgroundColorSpan : Java.Lang.Object { public BackgroundColorSpan(Android.Graphics.Color _Color) { Color = _Color; } public Android.Graphics.Color Color { get; } }
    public class StyleSpan : Java.Lang.Object { public StyleSpan(Android.Graphics.TypefaceStyle _Style) { } }
    public class UnderlineSpan : Java.Lang.Object { public UnderlineSpan() { } }
}
