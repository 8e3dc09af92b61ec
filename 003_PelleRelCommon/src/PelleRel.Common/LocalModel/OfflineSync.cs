/*
 * Stores eight timestamps in a Realm record, one per sync area, each marking when that area was
 * last synchronized. Every property reads and writes a private backing field while the object is
 * unmanaged (not yet part of a Realm), and reads and writes Realm storage by property name once it
 * is managed. The nested helper lets Realm create blank instances and copy the pending field
 * values into storage when an object is added. The helper reports no primary key, so records are
 * not looked up or merged by key.
 */
using System;
using PelleRel.Common.Interfaces;
using Realms;
using Realms.Weaving;
namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// Links the class to RealmHelper, which Realm uses to build and populate instances of this
    /// type.
    /// </summary>
    [Preserve(true, false)]
    [Woven(typeof(OfflineSync.RealmHelper))]
    public class OfflineSync : RealmObject, IOfflineSync
    {
        /// <summary>
        /// These backing fields hold values only while the object is unmanaged; once managed, the
        /// getters ignore them. An unset field keeps default(DateTimeOffset), the minimum value
        /// with zero offset.
        /// </summary>
        private DateTimeOffset _lastAssetsOfflineSync;
        private DateTimeOffset _lastProblemsOfflineSync;
        private DateTimeOffset _lastWorkOrdersOfflineSync;
        private DateTimeOffset _lastDeletedEntitiesOfflineSync;
        private DateTimeOffset _lastTreeSync;
        private DateTimeOffset _lastAssetBarcodesOfflineSync;
        private DateTimeOffset _lastCoreDataSync;
        private DateTimeOffset _lastStockOfflineSync;

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastAssetsOfflineSync
        {
            // The IsManaged check decides the storage source, so the same property works before
            // and after the object is added to a Realm.
            get
            {
                if (IsManaged)
                {
                    // The string must match the property name exactly; renaming the property
                    // without this literal breaks the lookup in storage.
                    return GetDateTimeOffsetValue("LastAssetsOfflineSync");
                }
                return _lastAssetsOfflineSync;
            }
            set
            {
                // An unmanaged set updates the field and raises PropertyChanged for
                // "LastAssetsOfflineSync" itself; the managed branch below makes no such call.
                if (!IsManaged)
                {
                    _lastAssetsOfflineSync = value;
                    RaisePropertyChanged("LastAssetsOfflineSync");
                    return;
                }
                // Writing to managed storage this way is only valid inside a Realm write
                // transaction.
                SetDateTimeOffsetValue("LastAssetsOfflineSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastProblemsOfflineSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastProblemsOfflineSync");
                }
                return _lastProblemsOfflineSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastProblemsOfflineSync = value;
                    RaisePropertyChanged("LastProblemsOfflineSync");
                    return;
                }
                SetDateTimeOffsetValue("LastProblemsOfflineSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastWorkOrdersOfflineSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastWorkOrdersOfflineSync");
                }
                return _lastWorkOrdersOfflineSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastWorkOrdersOfflineSync = value;
                    RaisePropertyChanged("LastWorkOrdersOfflineSync");
                    return;
                }
                SetDateTimeOffsetValue("LastWorkOrdersOfflineSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastDeletedEntitiesOfflineSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastDeletedEntitiesOfflineSync");
                }
                return _lastDeletedEntitiesOfflineSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastDeletedEntitiesOfflineSync = value;
                    RaisePropertyChanged("LastDeletedEntitiesOfflineSync");
                    return;
                }
                SetDateTimeOffsetValue("LastDeletedEntitiesOfflineSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastTreeSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastTreeSync");
                }
                return _lastTreeSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastTreeSync = value;
                    RaisePropertyChanged("LastTreeSync");
                    return;
                }
                SetDateTimeOffsetValue("LastTreeSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastAssetBarcodesOfflineSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastAssetBarcodesOfflineSync");
                }
                return _lastAssetBarcodesOfflineSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastAssetBarcodesOfflineSync = value;
                    RaisePropertyChanged("LastAssetBarcodesOfflineSync");
                    return;
                }
                SetDateTimeOffsetValue("LastAssetBarcodesOfflineSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastCoreDataSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastCoreDataSync");
                }
                return _lastCoreDataSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastCoreDataSync = value;
                    RaisePropertyChanged("LastCoreDataSync");
                    return;
                }
                SetDateTimeOffsetValue("LastCoreDataSync", value);
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastStockOfflineSync
        {
            get
            {
                if (IsManaged)
                {
                    return GetDateTimeOffsetValue("LastStockOfflineSync");
                }
                return _lastStockOfflineSync;
            }
            set
            {
                if (!IsManaged)
                {
                    _lastStockOfflineSync = value;
                    RaisePropertyChanged("LastStockOfflineSync");
                    return;
                }
                SetDateTimeOffsetValue("LastStockOfflineSync", value);
            }
        }

        /// <summary>
        /// The parameterless constructor is needed because CreateInstance builds instances with it.
        /// </summary>
        [Preserve]
        public OfflineSync()
        {
        }

        /// <summary>
        /// Realm reaches this type only through the Woven attribute on OfflineSync.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public void CopyToRealm(RealmObject instance, bool update, bool skipDefaults)
            {
                // The cast throws InvalidCastException if given any RealmObject other than an
                // OfflineSync.
                var typedInstance = (OfflineSync)instance;
                // Reading the private field rather than the property matters: the property getter
                // would read storage once the object is managed.
                typedInstance.LastAssetsOfflineSync = typedInstance._lastAssetsOfflineSync;
                typedInstance.LastProblemsOfflineSync = typedInstance._lastProblemsOfflineSync;
                typedInstance.LastWorkOrdersOfflineSync = typedInstance._lastWorkOrdersOfflineSync;
                typedInstance.LastDeletedEntitiesOfflineSync = typedInstance._lastDeletedEntitiesOfflineSync;
                typedInstance.LastTreeSync = typedInstance._lastTreeSync;
                typedInstance.LastAssetBarcodesOfflineSync = typedInstance._lastAssetBarcodesOfflineSync;
                typedInstance.LastCoreDataSync = typedInstance._lastCoreDataSync;
                typedInstance.LastStockOfflineSync = typedInstance._lastStockOfflineSync;
            }

            /// <summary>
            /// Returns a blank unmanaged instance, with every timestamp at its default, for Realm
            /// to fill in.
            /// </summary>
            public RealmObject CreateInstance()
            {
                return new OfflineSync();
            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // Always sets null and returns false, so the type has no primary key.
                value = null;
                return false;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }
    }
}
