// Replacement of the Realm database: the store of one database path (its tables, key index and write transactions), saved to that file at each commit and read back when first opened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Threading;

namespace Realms
{
    internal sealed class RealmStore
    {
        private static readonly Dictionary<string, RealmStore> s_Stores = new Dictionary<string, RealmStore>(StringComparer.Ordinal);
        private static readonly MethodInfo s_BacklinkQuery = typeof(RealmStore).GetMethod(nameof(BacklinkQuery), BindingFlags.Instance | BindingFlags.NonPublic);

        private sealed class Table
        {
            public readonly List<RealmObject> Items = new List<RealmObject>();
            public readonly Dictionary<object, RealmObject> ByKey = new Dictionary<object, RealmObject>();
        }

        private sealed class ObjectState
        {
            public RealmObject Obj;
            public object[] Fields;
            public Dictionary<string, object> Values;
            public bool Removed;
            public List<(IList List, object[] Items)> Lists;
        }

        private sealed class Snapshot
        {
            public Dictionary<Type, RealmObject[]> Tables;
            public List<ObjectState> States;
        }

        private static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

        private readonly string m_Path;
        private readonly object m_Lock = new object();
        private readonly Dictionary<Type, Table> m_Tables = new Dictionary<Type, Table>();
        private readonly SemaphoreSlim m_Write = new SemaphoreSlim(1, 1);
        private volatile bool m_Active;
        private int m_Owner;
        private Snapshot m_Snapshot;

        private RealmStore(string _Path) { m_Path = _Path; }

        public static RealmStore Open(string _Path)
        {
            string path = Path.GetFullPath(_Path);
            lock (s_Stores)
            {
                if (!s_Stores.TryGetValue(path, out var store))
                {
                    s_Stores[path] = store = new RealmStore(path);
                    // The database file exists as Realm's does: what it holds is read back, a new one starts empty.
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        // Unlike Realm, whose file holds its own binary format, this file holds
                        // the JSON that Save writes. A lack of access or an I/O error on creating
                        // or reading it is passed over, so the store lives on in memory, where
                        // Realm would throw on opening.
                        if (File.Exists(path) && new FileInfo(path).Length > 0) store.Load();
                        else File.WriteAllBytes(path, Array.Empty<byte>());
                    }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
                return store;
            }
        }

        #region Transactions
        public bool IsInTransaction => m_Active && m_Owner == Environment.CurrentManagedThreadId;

        public Transaction BeginWrite()
        {
            if (IsInTransaction)
                throw new InvalidOperationException("The Realm is already in a write transaction.");
            m_Write.Wait();
            lock (m_Lock)
            {
                m_Snapshot = TakeSnapshot();
                m_Owner = Environment.CurrentManagedThreadId;
                m_Active = true;
            }
            return new Transaction(this);
        }

        public void EndWrite(bool _Commit)
        {
            lock (m_Lock)
            {
                if (!_Commit) Restore(m_Snapshot);
                m_Snapshot = null;
                m_Active = false;
                m_Owner = 0;
                // the database file keeps what is committed
                if (_Commit)
                {
                    try { Save(); }
                    catch (IOException) { }
                    catch (UnauthorizedAccessException) { }
                }
            }
            m_Write.Release();
        }

        private void CheckWrite()
        {
            // This check passes while any thread has a write open, not only the caller; Realm
            // throws when a managed object is changed outside a write transaction on the calling
            // thread.
            if (!m_Active)
                throw new InvalidOperationException("Cannot modify managed objects outside of a write transaction.");
        }

        private Snapshot TakeSnapshot()
        {
            var snapshot = new Snapshot { Tables = new Dictionary<Type, RealmObject[]>(), States = new List<ObjectState>() };
            foreach (var pair in m_Tables)
            {
                snapshot.Tables[pair.Key] = pair.Value.Items.ToArray();
                var info = ModelInfo.Get(pair.Key);
                foreach (var obj in pair.Value.Items)
                {
                    var state = new ObjectState { Obj = obj, Fields = new object[info.Fields.Length], Removed = obj.m_Removed, Lists = new List<(IList, object[])>() };
                    for (int i = 0; i < info.Fields.Length; i++)
                        state.Fields[i] = Keep(info.Fields[i].GetValue(obj), state);
                    if (obj.m_Values != null)
                        lock (obj.m_Values)
                        {
                            state.Values = new Dictionary<string, object>(obj.m_Values);
                            foreach (var value in state.Values.Values) Keep(value, state);
                        }
                    snapshot.States.Add(state);
                }
            }
            return snapshot;
        }

        private static object Keep(object _Value, ObjectState _State)
        {
            if (_Value is IList list && !(_Value is Array))
                _State.Lists.Add((list, list.Cast<object>().ToArray()));
            return _Value;
        }

        private void Restore(Snapshot _Snapshot)
        {
            var kept = new HashSet<RealmObject>(_Snapshot.States.Select(s => s.Obj), ReferenceEqualityComparer.Instance);
            foreach (var table in m_Tables.Values)
                foreach (var obj in table.Items)
                    if (!kept.Contains(obj)) { obj.m_Store = null; obj.m_Values = null; }
            foreach (var state in _Snapshot.States)
            {
                var info = ModelInfo.Get(state.Obj.GetType());
                for (int i = 0; i < info.Fields.Length; i++)
                    info.Fields[i].SetValue(state.Obj, state.Fields[i]);
                state.Obj.m_Values = state.Values;
                state.Obj.m_Removed = state.Removed;
                state.Obj.m_Store = this;
                foreach (var (list, items) in state.Lists)
                {
                    list.Clear();
                    foreach (var item in items) list.Add(item);
                }
            }
            m_Tables.Clear();
            foreach (var pair in _Snapshot.Tables)
            {
                var table = GetTable(pair.Key);
                var info = ModelInfo.Get(pair.Key);
                foreach (var obj in pair.Value)
                {
                    table.Items.Add(obj);
                    if (info.PrimaryKey != null) table.ByKey[info.KeyOf(obj)] = obj;
                }
            }
        }
        #endregion

        #region File
        /// <summary>Writes the stored objects to the database file: per class, each object's stored properties; a link is [class, index].</summary>
        private void Save()
        {
            var places = new Dictionary<RealmObject, (string Type, int Index)>(ReferenceEqualityComparer.Instance);
            foreach (var pair in m_Tables)
            {
                string type = pair.Key.AssemblyQualifiedName;
                for (int i = 0; i < pair.Value.Items.Count; i++) places[pair.Value.Items[i]] = (type, i);
            }

            using var stream = File.Create(m_Path);
            using var writer = new Utf8JsonWriter(stream);
            void Link(object _Obj)
            {
                var obj = _Obj as RealmObject;
                // an object given to Add with update for a stored key stands for the stored one
                if (obj != null && !places.ContainsKey(obj) && !obj.m_Removed && Find(obj.GetType(), ModelInfo.Get(obj.GetType()).KeyOf(obj)) is RealmObject stored) obj = stored;
                if (obj == null || !places.TryGetValue(obj, out var place)) { writer.WriteNullValue(); return; }
                writer.WriteStartArray();
                writer.WriteStringValue(place.Type);
                writer.WriteNumberValue(place.Index);
                writer.WriteEndArray();
            }

            writer.WriteStartObject();
            foreach (var pair in m_Tables)
            {
                var info = ModelInfo.Get(pair.Key);
                writer.WriteStartArray(pair.Key.AssemblyQualifiedName);
                foreach (var obj in pair.Value.Items)
                {
                    writer.WriteStartObject();
                    foreach (var p in info.Properties)
                    {
                        object value;
                        try { value = p.Property.GetValue(obj); }
                        catch (TargetInvocationException) { continue; }
                        writer.WritePropertyName(p.Property.Name);
                        if (!p.HoldsObjects) WriteValue(writer, value, p.Property.PropertyType);
                        else if (!p.IsList) Link(value);
                        else
                        {
                            writer.WriteStartArray();
                            foreach (var item in (IEnumerable)value ?? Array.Empty<object>()) Link(item);
                            writer.WriteEndArray();
                        }
                    }
                    writer.WriteEndObject();
                }
                writer.WriteEndArray();
            }
            writer.WriteEndObject();
        }

        /// <summary>Writes a stored value: the common kinds directly (they are most of the file), the others through the serializer.</summary>
        private static void WriteValue(Utf8JsonWriter _Writer, object _Value, Type _Type)
        {
            switch (_Value)
            {
                case null: _Writer.WriteNullValue(); break;
                case string text: _Writer.WriteStringValue(text); break;
                case bool flag: _Writer.WriteBooleanValue(flag); break;
                case int number: _Writer.WriteNumberValue(number); break;
                case long number: _Writer.WriteNumberValue(number); break;
                case DateTimeOffset time: _Writer.WriteStringValue(time); break;
                default: JsonSerializer.Serialize(_Writer, _Value, _Type, s_Json); break;
            }
        }

        /// <summary>Reads the objects back from the database file, as Save wrote them, in their order.</summary>
        private void Load()
        {
            var file = JsonNode.Parse(File.ReadAllText(m_Path)).AsObject();
            var made = file.ToDictionary(t => t.Key, t => t.Value.AsArray().Select(_ => (RealmObject)Activator.CreateInstance(Type.GetType(t.Key, true), true)).ToArray());
            RealmObject Linked(JsonNode _Link) => _Link is JsonArray link ? made[(string)link[0]][(int)link[1]] : null;

            foreach (var table in file)
            {
                var info = ModelInfo.Get(Type.GetType(table.Key, true));
                var objects = table.Value.AsArray();
                for (int i = 0; i < objects.Count; i++)
                {
                    var obj = made[table.Key][i];
                    foreach (var p in info.Properties)
                    {
                        if (!objects[i].AsObject().TryGetPropertyValue(p.Property.Name, out var node)) continue;
                        if (!p.IsList)
                        {
                            p.Property.SetValue(obj, p.HoldsObjects ? Linked(node) : node?.Deserialize(p.Property.PropertyType, s_Json));
                            continue;
                        }
                        if (node == null) continue;
                        var list = (IList)p.Property.GetValue(obj);
                        if (list == null)
                            p.Property.SetValue(obj, list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(p.ElementType)));
                        foreach (var item in node.AsArray())
                            list.Add(p.HoldsObjects ? Linked(item) : item?.Deserialize(p.ElementType, s_Json));
                    }
                }
            }

            lock (m_Lock)
            {
                foreach (var objects in made.Values)
                    foreach (var obj in objects) Add(obj, true, new HashSet<RealmObject>(ReferenceEqualityComparer.Instance));
                foreach (var objects in made.Values.Where(o => o.Length > 0))
                {
                    var items = GetTable(objects[0].GetType()).Items;
                    items.Clear();
                    items.AddRange(objects);
                }
            }
        }
        #endregion

        #region Reading
        private Table GetTable(Type _Type)
        {
            if (!m_Tables.TryGetValue(_Type, out var table))
                m_Tables[_Type] = table = new Table();
            return table;
        }

        /// <summary>The stored objects of <typeparamref name="T"/>, read afresh at each enumeration.</summary>
        public IEnumerable<T> Query<T>(Func<T, bool> _Filter) where T : RealmObject
        {
            RealmObject[] items;
            lock (m_Lock)
                items = m_Tables.TryGetValue(typeof(T), out var table) ? table.Items.ToArray() : Array.Empty<RealmObject>();
            foreach (T item in items)
                if (_Filter == null || _Filter(item))
                    yield return item;
        }

        private IQueryable<T> BacklinkQuery<T>(RealmObject _Target, PropertyInfo _Link) where T : RealmObject
            => Query<T>(source => _Link != null && ModelInfo.Links(_Link.GetValue(source), _Target)).AsQueryable();

        public RealmObject Find(Type _Type, object _Key)
        {
            // A class without a primary key has no object to find.
            if (ModelInfo.Get(_Type).PrimaryKey == null)
                return null;
            lock (m_Lock)
                return m_Tables.TryGetValue(_Type, out var table) && table.ByKey.TryGetValue(ModelInfo.NormaliseKey(_Key), out var obj) ? obj : null;
        }
        #endregion

        #region Writing
        public RealmObject Add(RealmObject _Obj, bool _Update)
        {
            CheckWrite();
            lock (m_Lock)
                return Add(_Obj, _Update, new HashSet<RealmObject>(ReferenceEqualityComparer.Instance));
        }

        private RealmObject Add(RealmObject _Obj, bool _Update, HashSet<RealmObject> _Visiting)
        {
            if (_Obj == null) return null;
            if ((_Obj.m_Store == this && !_Obj.m_Removed) || !_Visiting.Add(_Obj)) return _Obj;

            var info = ModelInfo.Get(_Obj.GetType());
            var table = GetTable(info.Type);

            // Read the values as they stand before the object is managed.
            var values = new object[info.Properties.Length];
            var read = new bool[info.Properties.Length];
            for (int i = 0; i < values.Length; i++)
            {
                try { values[i] = info.Properties[i].Property.GetValue(_Obj); read[i] = true; }
                catch (TargetInvocationException) { }
            }
            // The objects it links to join the store; links point at the stored objects.
            for (int i = 0; i < values.Length; i++)
            {
                if (!read[i] || !info.Properties[i].HoldsObjects || values[i] == null) continue;
                if (!info.Properties[i].IsList)
                    values[i] = Add((RealmObject)values[i], _Update, _Visiting);
                else
                {
                    var list = (IList)values[i];
                    for (int j = 0; j < list.Count; j++)
                    {
                        var stored = Add((RealmObject)list[j], _Update, _Visiting);
                        if (!ReferenceEquals(stored, list[j])) list[j] = stored;
                    }
                }
            }

            object key = info.PrimaryKey != null ? ModelInfo.NormaliseKey(info.PrimaryKey.GetValue(_Obj)) : null;
            if (key != null && table.ByKey.TryGetValue(key, out var existing) && !ReferenceEquals(existing, _Obj))
            {
                if (!_Update)
                    throw new InvalidOperationException($"An object of type {info.Type.Name} with the primary key '{info.PrimaryKey.GetValue(_Obj)}' already exists.");
                _Obj.m_Values = existing.m_Values ?? new Dictionary<string, object>();
                for (int i = 0; i < values.Length; i++)
                {
                    var p = info.Properties[i];
                    if (!read[i] || p.Property == info.PrimaryKey) continue;
                    Assign(existing, p, values[i]);
                    // The object given now reads the stored lists, as another view of the same object.
                    if (p.IsList && values[i] != null)
                        Relink(_Obj, info, p, values[i], p.Property.GetValue(existing));
                }
                _Obj.m_Store = this;
                _Obj.m_Removed = false;
                FillBacklinks(_Obj, existing, info);
                return existing;
            }

            _Obj.m_Values = new Dictionary<string, object>();
            _Obj.m_Store = this;
            _Obj.m_Removed = false;
            for (int i = 0; i < values.Length; i++)
            {
                var p = info.Properties[i];
                if (!read[i]) continue;
                if (p.IsList && values[i] != null)
                    Relink(_Obj, info, p, values[i], WrapList(p.ElementType, (IEnumerable)values[i]));
                else if (p.Backing == null && p.CanWrite)
                    p.Property.SetValue(_Obj, values[i]);           // woven accessors now keep it
                else if (p.Backing != null && p.HoldsObjects)
                    p.Backing.SetValue(_Obj, values[i]);
            }
            table.Items.Add(_Obj);
            if (key != null) table.ByKey[key] = _Obj;
            FillBacklinks(_Obj, _Obj, info);
            return _Obj;
        }

        private object WrapList(Type _ElementType, IEnumerable _Items)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(_ElementType));
            foreach (var item in _Items) list.Add(item);
            return Activator.CreateInstance(typeof(RealmList<>).MakeGenericType(_ElementType), this, list);
        }

        /// <summary>Puts <paramref name="_NewList"/> wherever the object held <paramref name="_OldList"/> for the property.</summary>
        private static void Relink(RealmObject _Obj, ModelInfo _Info, ModelInfo.StoredProperty _Property, object _OldList, object _NewList)
        {
            if (ReferenceEquals(_OldList, _NewList)) return;
            if (_Property.Backing == null && !_Property.CanWrite)
                _Obj.m_Values[_Property.Property.Name] = _NewList;      // a woven list
            else if (_Property.Backing == null)
                _Property.Property.SetValue(_Obj, _NewList);
            foreach (var field in _Info.Fields)
                if (ReferenceEquals(field.GetValue(_Obj), _OldList))
                    field.SetValue(_Obj, _NewList);
        }

        private static void Assign(RealmObject _Target, ModelInfo.StoredProperty _Property, object _Value)
        {
            if (_Property.CanWrite)
            {
                if (_Property.Backing != null) _Property.Backing.SetValue(_Target, _Value);
                else _Property.Property.SetValue(_Target, _Value);
                return;
            }
            if (_Property.Property.GetValue(_Target) is IList list && !ReferenceEquals(list, _Value))
            {
                list.Clear();
                if (_Value is IEnumerable items)
                    foreach (var item in items) list.Add(item);
            }
        }

        private void FillBacklinks(RealmObject _Obj, RealmObject _Target, ModelInfo _Info)
        {
            foreach (var backlink in _Info.Backlinks)
                backlink.Backing.SetValue(_Obj, s_BacklinkQuery.MakeGenericMethod(backlink.Source).Invoke(this, new object[] { _Target, backlink.Link }));
        }

        public void Remove(RealmObject _Obj)
        {
            CheckWrite();
            lock (m_Lock)
            {
                if (_Obj.m_Store != this || !m_Tables.TryGetValue(_Obj.GetType(), out var table) || !table.Items.Remove(_Obj))
                    throw new InvalidOperationException("The object is not managed by this Realm.");
                var info = ModelInfo.Get(_Obj.GetType());
                if (info.PrimaryKey != null) table.ByKey.Remove(info.KeyOf(_Obj));
                // The removed object keeps its values and stays readable, and other objects' links
                // and lists still hold it; Realm throws on reading a deleted object and drops it
                // from other objects' links and lists.
                _Obj.m_Removed = true;
            }
        }

        public void RemoveAll(Type _Type)
        {
            CheckWrite();
            lock (m_Lock)
                foreach (var pair in m_Tables)
                {
                    if (_Type != null && pair.Key != _Type) continue;
                    // As in Remove, these objects stay readable and stay in other objects' links,
                    // unlike Realm.
                    foreach (var obj in pair.Value.Items) obj.m_Removed = true;
                    pair.Value.Items.Clear();
                    pair.Value.ByKey.Clear();
                }
        }
        #endregion
    }
}
