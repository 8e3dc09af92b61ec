// Stand-in for the Java.Lang / Java.IO / Java.Util bindings of Mono.Android.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    /// <summary>Base of every bound Java object.</summary>
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        public IntPtr Handle => IntPtr.Zero;
        public virtual void Dispose() { }
        public T JavaCast<T>() where T : class => this as T;

        public static implicit operator Object(int _Value) => new Integer(_Value);
        public static implicit operator Object(bool _Value) => new Boolean(_Value);
        public static implicit operator Object(string _Value) => _Value == null ? null : new String(_Value);
        public static explicit operator int(Object _Value) => _Value is Integer i ? i.IntValue() : int.Parse(_Value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
        public static explicit operator bool(Object _Value) => _Value is Boolean b ? b.BooleanValue() : bool.Parse(_Value.ToString());
        public static explicit operator string(Object _Value) => _Value?.ToString();
    }

    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        string ToString();
    }

    public class String : Object, ICharSequence
    {
        private readonly string m_Value;
        public String(string _Value) { m_Value = _Value ?? string.Empty; }
        public int Length() => m_Value.Length;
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

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string _Message) : base(_Message) { }
    }

    public class Thread : Object
    {
        public static void Sleep(long _Millis) => System.Threading.Thread.Sleep((int)_Millis);
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string _Path) { AbsolutePath = _Path; }
        public File(File _Parent, string _Name) { AbsolutePath = System.IO.Path.Combine(_Parent.AbsolutePath, _Name); }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(AbsolutePath); return true; }
        public long Length() => System.IO.File.Exists(AbsolutePath) ? new System.IO.FileInfo(AbsolutePath).Length : 0;
        public override string ToString() => AbsolutePath;
    }

    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string _Message) : base(_Message) { }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale Default { get; } = new Locale();
    }
}

namespace Java.Lang
{
    public class Integer : Object
    {
        private readonly int m_Value;
        public Integer(int _Value) { m_Value = _Value; }
        public int IntValue() => m_Value;
        public static explicit operator int(Integer _Value) => _Value.m_Value;
        public override string ToString() => m_Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class Boolean : Object
    {
        private readonly bool m_Value;
        public Boolean(bool _Value) { m_Value = _Value; }
        public bool BooleanValue() => m_Value;
        public override string ToString() => m_Value.ToString();
    }
}
