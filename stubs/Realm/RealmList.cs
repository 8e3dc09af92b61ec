// Replacement of the Realm database: the list behind a managed object's IList<> property; objects added to it join the database.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Realms
{
    internal sealed class RealmList<T> : Collection<T>
    {
        private readonly RealmStore m_Store;

        public RealmList(RealmStore _Store, IEnumerable<T> _Items) : base(new List<T>(_Items))
        {
            m_Store = _Store;
        }

        protected override void InsertItem(int index, T item) => base.InsertItem(index, Manage(item));

        protected override void SetItem(int index, T item) => base.SetItem(index, Manage(item));

        private T Manage(T _Item)
        {
            if (_Item is RealmObject obj && (obj.m_Store != m_Store || obj.m_Removed))
                return (T)(object)m_Store.Add(obj, true);
            return _Item;
        }
    }
}
