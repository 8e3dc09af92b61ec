// Replacement of the Realm database: RealmObject, the base of every stored model, with the accessors the woven models call.
using System;
using System.Collections.Generic;

namespace Realms
{
    /// <summary>
    /// Base of the stored models. Plain models keep their values in their own properties; woven models
    /// read and write through the Get/Set…Value accessors once managed, which keep the values here.
    /// </summary>
    public class RealmObject
    {
        internal RealmStore m_Store;
        internal Dictionary<string, object> m_Values;
        internal bool m_Removed;

        protected RealmObject()
        {
            // Getter-only IList<> properties start as empty lists, as woven models have them.
            ModelInfo.Get(GetType()).InitialiseLists(this);
        }

        /// <summary>True once the object belongs to a database.</summary>
        public bool IsManaged => m_Store != null;

        /// <summary>True while the object is managed and not removed.</summary>
        public bool IsValid => m_Store != null && !m_Removed;

        protected void RaisePropertyChanged(string propertyName) { }

        #region Woven accessors
        private object GetValue(string _Name)
        {
            var values = m_Values;
            if (values == null) return null;
            lock (values)
                return values.TryGetValue(_Name, out var value) ? value : null;
        }

        private void SetValue(string _Name, object _Value)
        {
            if (m_Values == null) m_Values = new Dictionary<string, object>();
            lock (m_Values)
                m_Values[_Name] = _Value;
        }

        private void SetUniqueValue(string _Name, object _Value)
        {
            var current = GetValue(_Name);
            if (current != null && !Equals(current, _Value))
                throw new InvalidOperationException($"Once set, the primary key {GetType().Name}.{_Name} cannot be changed.");
            SetValue(_Name, _Value);
        }

        private T Get<T>(string _Name) => GetValue(_Name) is T value ? value : default;

        protected string GetStringValue(string propertyName) => Get<string>(propertyName);
        protected void SetStringValue(string propertyName, string value) => SetValue(propertyName, value);
        protected void SetStringValueUnique(string propertyName, string value) => SetUniqueValue(propertyName, value);

        protected bool GetBooleanValue(string propertyName) => Get<bool>(propertyName);
        protected void SetBooleanValue(string propertyName, bool value) => SetValue(propertyName, value);

        protected double GetDoubleValue(string propertyName) => Get<double>(propertyName);
        protected void SetDoubleValue(string propertyName, double value) => SetValue(propertyName, value);

        protected DateTimeOffset GetDateTimeOffsetValue(string propertyName) => Get<DateTimeOffset>(propertyName);
        protected void SetDateTimeOffsetValue(string propertyName, DateTimeOffset value) => SetValue(propertyName, value);

        protected RealmInteger<T> GetRealmIntegerValue<T>(string propertyName) where T : struct => Get<RealmInteger<T>>(propertyName);
        protected void SetRealmIntegerValue<T>(string propertyName, RealmInteger<T> value) where T : struct => SetValue(propertyName, value);
        protected void SetRealmIntegerValueUnique<T>(string propertyName, RealmInteger<T> value) where T : struct => SetUniqueValue(propertyName, value);

        protected T GetObjectValue<T>(string propertyName) where T : RealmObject => Get<T>(propertyName);

        protected void SetObjectValue<T>(string propertyName, T value) where T : RealmObject
        {
            // A managed object links only to objects of its own database.
            if (value != null && m_Store != null && value.m_Store != m_Store)
                value = (T)m_Store.Add(value, true);
            SetValue(propertyName, value);
        }

        protected IList<T> GetListValue<T>(string propertyName)
        {
            if (GetValue(propertyName) is IList<T> list) return list;
            list = m_Store != null ? new RealmList<T>(m_Store, new T[0]) : new List<T>();
            if (m_Values == null) m_Values = new Dictionary<string, object>();
            lock (m_Values)
                m_Values[propertyName] = list;
            return list;
        }
        #endregion
    }
}
