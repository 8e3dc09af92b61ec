// Replacement of the Realm database: the helper interface that woven model classes implement.
namespace Realms.Weaving
{
    public interface IRealmObjectHelper
    {
        void CopyToRealm(RealmObject instance, bool update, bool skipDefaults);
        RealmObject CreateInstance();
        bool TryGetPrimaryKeyValue(RealmObject instance, out object value);
    }
}
