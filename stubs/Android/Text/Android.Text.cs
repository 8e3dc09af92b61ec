// Stand-in for Android.Text of Mono.Android (text events, input types and filters, transformation methods).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1, ClassNumber = 2, NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000, TextFlagCapCharacters = 0x1000,
        TextFlagMultiLine = 0x20000, TextFlagNoSuggestions = 0x80000, TextVariationPassword = 0x80
    }

    public interface IEditable : Java.Lang.ICharSequence { }

    public interface IInputFilter { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        /// <summary>
        /// This stub only records Max and never shortens text; Android's length filter cuts typed
        /// or pasted text to at most Max characters.
        /// </summary>
        public InputFilterLengthFilter(int _Max) { Max = _Max; }
        public int Max { get; }
    }

    /// <summary>The editable text of an edit box.</summary>
    public class Editable : Java.Lang.Object, IEditable
    {
        private readonly Android.Widget.TextView m_Owner;
        internal Editable(Android.Widget.TextView _Owner) { m_Owner = _Owner; }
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
}

namespace Android.Text.Method
{
    public interface ITransformationMethod { }
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public PasswordTransformationMethod() { }
    }
    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public HideReturnsTransformationMethod() { }
    }
}
