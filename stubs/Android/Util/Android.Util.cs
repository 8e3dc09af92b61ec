// Stand-in for Android.Util of Mono.Android (Log, DisplayMetrics, TypedValue, SparseArray, attribute sets).
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Android.Util
{
    /// <summary>Writes log lines to the standard error stream.</summary>
    public static class Log
    {
        public static bool Enabled { get; set; } = Environment.GetEnvironmentVariable("PELLEREL_LOG") == "1";
        private static int Write(string _Level, string _Tag, string _Message)
        {
            // Lines go to standard error only when Enabled is set and are dropped otherwise, and 0
            // is returned; Android's Log always writes to logcat and returns the bytes written.
            if (Enabled) Console.Error.WriteLine($"{_Level}/{_Tag}: {_Message}");
            return 0;
        }
        public static int Error(string _Tag, string _Message) => Write("E", _Tag, _Message);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1f;
        public int DensityDpi { get; set; } = 160;
        public float ScaledDensity { get; set; } = 1f;
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType _Unit, float _Value, DisplayMetrics _Metrics)
        {
            switch (_Unit)
            {
                // A null DisplayMetrics counts as density 1 here; Android throws on null metrics
                // for dip and sp.
                case ComplexUnitType.Dip: return _Value * (_Metrics?.Density ?? 1f);
                case ComplexUnitType.Sp: return _Value * (_Metrics?.ScaledDensity ?? 1f);
                default: return _Value;
            }
        }
    }

    public class SparseArray : Java.Lang.Object
    {
        private readonly SortedList<int, Java.Lang.Object> m_Items = new SortedList<int, Java.Lang.Object>();
        public SparseArray() { }
        public void Put(int _Key, Java.Lang.Object _Value) => m_Items[_Key] = _Value;
        public int Size() => m_Items.Count;
        public Java.Lang.Object ValueAt(int _Index) => m_Items.Values[_Index];
    }

    public interface IAttributeSet { }

    /// <summary>The attributes of one layout element.</summary>
    public sealed class XmlAttributeSet : IAttributeSet
    {
        public XmlAttributeSet(XElement _Element) { Element = _Element; }
        public XElement Element { get; }
        public string GetAttributeValue(string _Namespace, string _Name) => (string)Element.Attribute(XName.Get(_Name, _Namespace ?? string.Empty));
        /// <summary>android:name value.</summary>
        public string Android(string _Name) => GetAttributeValue(Android_Content_Res.AndroidNs.NamespaceName, _Name);
        /// <summary>app:name value.</summary>
        public string App(string _Name) => GetAttributeValue(Android_Content_Res.AppNs.NamespaceName, _Name);
    }

    internal static class Android_Content_Res
    {
        public static XNamespace AndroidNs => global::Android.Content.Res.ResourceNames.AndroidNs;
        public static XNamespace AppNs => global::Android.Content.Res.ResourceNames.AppNs;
    }
}
