// Replacement of the Realm database: what the store knows of a model class (its stored properties, key, lists and backlinks).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Realms
{
    /// <summary>
    /// Reflection data the in-memory store keeps for each model type, built once per type and
    /// cached. It holds every declared field up to RealmObject, the stored properties
    /// (auto-property backing field, list flag, whether they link to RealmObjects), backlink fields
    /// with their source type and link property, and the first [PrimaryKey] property. Indexers,
    /// getter-less, [Ignored], IQueryable and read-only non-list properties are skipped.
    /// NormaliseKey turns strings into themselves, any other IConvertible except bool into long,
    /// and null into one shared marker, so an int key and a long key match.
    /// </summary>
    internal sealed class ModelInfo
    {
        private static readonly ConcurrentDictionary<Type, ModelInfo> s_Infos = new ConcurrentDictionary<Type, ModelInfo>();
        private const BindingFlags c_Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal sealed class StoredProperty
        {
            public PropertyInfo Property;
            public FieldInfo Backing;          // set for auto-properties
            public bool IsList;                // IList<> property
            public bool HoldsObjects;          // links to RealmObjects (one or a list)
            public bool CanWrite;
            public Type ElementType;           // item type of an IList<> property
        }

        internal sealed class BacklinkProperty
        {
            public FieldInfo Backing;
            public Type Source;
            public PropertyInfo Link;
        }

        public readonly Type Type;
        public readonly PropertyInfo PrimaryKey;
        public readonly StoredProperty[] Properties;
        public readonly BacklinkProperty[] Backlinks;
        public readonly FieldInfo[] Fields;    // every own field, for the snapshot a transaction keeps
        private readonly (FieldInfo Field, Type ListType)[] m_ListInits;

        public static ModelInfo Get(Type _Type) => s_Infos.GetOrAdd(_Type, t => new ModelInfo(t));

        private ModelInfo(Type _Type)
        {
            Type = _Type;
            var fields = new List<FieldInfo>();
            for (var t = _Type; t != null && t != typeof(RealmObject); t = t.BaseType)
                fields.AddRange(t.GetFields(c_Instance));
            Fields = fields.ToArray();

            var props = new List<StoredProperty>();
            var backlinks = new List<BacklinkProperty>();
            var inits = new List<(FieldInfo, Type)>();
            var all = _Type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var mapped = new HashSet<string>(all.Select(p => p.GetCustomAttribute<MapToAttribute>()?.Mapping).Where(m => m != null));
            foreach (var p in all)
            {
                if (p.DeclaringType == typeof(RealmObject) || p.GetIndexParameters().Length > 0 || p.GetGetMethod(true) == null)
                    continue;
                // A property named as another's [MapTo] is worked out from that stored one (an enum over an int, a key over the links).
                if (mapped.Contains(p.Name) && !p.IsDefined(typeof(MapToAttribute)))
                    continue;
                var backing = FindBacking(p);
                // Non-public properties are stored when they are auto-properties (e.g. a private key behind an enum).
                if (p.GetGetMethod() == null && backing == null)
                    continue;
                var pt = p.PropertyType;
                if (p.GetCustomAttribute<BacklinkAttribute>() is BacklinkAttribute bl)
                {
                    if (backing != null && pt.IsGenericType && pt.GetGenericTypeDefinition() == typeof(IQueryable<>))
                    {
                        var source = pt.GetGenericArguments()[0];
                        backlinks.Add(new BacklinkProperty { Backing = backing, Source = source, Link = source.GetProperty(bl.Property) });
                    }
                    continue;
                }
                if (p.IsDefined(typeof(IgnoredAttribute)) || (pt.IsGenericType && pt.GetGenericTypeDefinition() == typeof(IQueryable<>)))
                    continue;
                bool isList = pt.IsGenericType && pt.GetGenericTypeDefinition() == typeof(IList<>);
                bool canWrite = p.GetSetMethod(true) != null;
                if (!canWrite && !isList)
                    continue;
                var element = isList ? pt.GetGenericArguments()[0] : pt;
                if (isList && !canWrite && backing != null)
                    inits.Add((backing, typeof(List<>).MakeGenericType(element)));
                props.Add(new StoredProperty
                {
                    Property = p,
                    Backing = backing,
                    IsList = isList,
                    HoldsObjects = typeof(RealmObject).IsAssignableFrom(element),
                    CanWrite = canWrite,
                    ElementType = isList ? element : null,
                });
                if (PrimaryKey == null && p.IsDefined(typeof(PrimaryKeyAttribute)))
                    PrimaryKey = p;
            }
            Properties = props.ToArray();
            Backlinks = backlinks.ToArray();
            m_ListInits = inits.ToArray();
        }

        private static FieldInfo FindBacking(PropertyInfo _Property)
        {
            for (var t = _Property.DeclaringType; t != null && t != typeof(RealmObject); t = t.BaseType)
            {
                var f = t.GetField($"<{_Property.Name}>k__BackingField", c_Instance);
                if (f != null) return f;
            }
            return null;
        }

        public void InitialiseLists(RealmObject _Obj)
        {
            foreach (var (field, listType) in m_ListInits)
                if (field.GetValue(_Obj) == null)
                    field.SetValue(_Obj, Activator.CreateInstance(listType));
        }

        /// <summary>The primary key value as the store indexes it (strings as they are, integers as long).</summary>
        public object KeyOf(RealmObject _Obj) => PrimaryKey == null ? null : NormaliseKey(PrimaryKey.GetValue(_Obj));

        public static object NormaliseKey(object _Key)
        {
            switch (_Key)
            {
                case null: return NullKey.Instance;
                case string s: return s;
                case IConvertible c when !(c is bool): return Convert.ToInt64(c);
                default: return _Key;
            }
        }

        private sealed class NullKey { public static readonly NullKey Instance = new NullKey(); }

        public static bool Links(object _Value, RealmObject _Target)
        {
            if (ReferenceEquals(_Value, _Target)) return true;
            if (_Value is IEnumerable items && !(_Value is string))
                foreach (var item in items)
                    if (ReferenceEquals(item, _Target)) return true;
            return false;
        }
    }
}
