// Stand-in for the Java.Lang / Java.IO / Java.Util bindings of Mono.Android.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>Base of every bound Java object.</summary>
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        /// <summary>
        /// Empty here; Mono.Android's Dispose releases the object's Java reference.
        /// </summary>
        public virtual void Dispose() { }

        public static implicit operator Object(string _Value) => _Value == null ? null : new String(_Value);
        public static explicit operator int(Object _Value) => _Value is Integer i ? i.IntValue() : int.Parse(_Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
    }

    public interface ICharSequence : IEnumerable<char>
    {
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        private readonly string m_Value;
        public String(string _Value) { m_Value = _Value ?? string.Empty; }
        public override string ToString() => m_Value;
        public IEnumerator<char> GetEnumerator() => m_Value.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => m_Value.GetEnumerator();
    }

    public interface IRunnable { void Run(); }

    public class Runnable : Object, IRunnable
    {
        private readonly Action m_Action;
        public Runnable(Action _Action) { m_Action = _Action; }
        public void Run() => m_Action?.Invoke();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        /// <summary>
        /// The path is kept as given; Java's File makes a relative path absolute against the
        /// working folder.
        /// </summary>
        public File(string _Path) { AbsolutePath = _Path; }
        public string AbsolutePath { get; }
        public override string ToString() => AbsolutePath;
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object { }
}

namespace Java.Lang
{
    public class Integer : Object
    {
        private readonly int m_Value;
        public Integer(int _Value) { m_Value = _Value; }
        public int IntValue() => m_Value;
        public override string ToString() => m_Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
