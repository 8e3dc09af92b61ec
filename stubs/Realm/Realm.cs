// Replacement of the Realm database: Realm, an instance over the in-memory store of one database path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Realms
{
    /// <summary>
    /// An open database. Every instance opened with the same <see cref="RealmConfigurationBase.DatabasePath"/>
    /// works on the same in-memory store, as instances of one Realm file do.
    /// </summary>
    public sealed class Realm
    {
        private readonly RealmStore m_Store;

        private Realm(RealmStore _Store) { m_Store = _Store; }

        public static Realm GetInstance(RealmConfigurationBase config)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            return new Realm(RealmStore.Open(config.DatabasePath));
        }

        /// <summary>True while this thread has a write transaction open on the database.</summary>
        public bool IsInTransaction => m_Store.IsInTransaction;

        public Transaction BeginWrite() => m_Store.BeginWrite();

        /// <summary>Every stored object of type <typeparamref name="T"/>, live and queryable with LINQ.</summary>
        public IQueryable<T> All<T>() where T : RealmObject => m_Store.Query<T>(null).AsQueryable();

        /// <summary>The object whose primary key is <paramref name="primaryKey"/>, or null.</summary>
        public T Find<T>(string primaryKey) where T : RealmObject => (T)m_Store.Find(typeof(T), primaryKey);

        /// <summary>The object whose primary key is <paramref name="primaryKey"/>, or null.</summary>
        public T Find<T>(long? primaryKey) where T : RealmObject => (T)m_Store.Find(typeof(T), primaryKey);

        /// <summary>
        /// Stores the object and the objects it links to. An object whose primary key is already stored
        /// replaces the stored values when <paramref name="update"/> is true, otherwise it is refused.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            return (T)m_Store.Add(obj, update);
        }

        public void Remove(RealmObject obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            m_Store.Remove(obj);
        }

        public void RemoveAll<T>() where T : RealmObject => m_Store.RemoveAll(typeof(T));

        public void RemoveAll() => m_Store.RemoveAll(null);
    }
}
