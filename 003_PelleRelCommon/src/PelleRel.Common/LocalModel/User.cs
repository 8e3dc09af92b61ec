/*
 * Defines the Realm-stored user record and a separate credentials class that is kept in secure
 * storage instead. A User is keyed by UserID and carries settings, a UserSecurity link and flags
 * for remembering filters and sorting per area. Its filter and sort collections are filled by
 * Realm from the items that point back at it. UserCredentials saves itself as JSON under its
 * UserID, and Fetch and Remove look the entry up by that same name, blocking on the asynchronous
 * storage calls.
 */
using Realms;
using System.Diagnostics.CodeAnalysis;
using PelleRel.Common.Diagnostics;
using Newtonsoft.Json;
using System.Linq;
using BRARENEX.MobileBase.Essentials;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class User : RealmObject
    {
        [PrimaryKey, Preserve]
        public string UserID { get; set; }
        [Preserve]
        public string UserCode { get; set; }
        [Preserve]
        public string UserName { get; set; }
        [Preserve]
        public bool IsOnline { get; set; } = true;
        [Preserve]
        public int AutoSyncInterval { get; set; } = 0;
        [Preserve]
        public bool StoredCrentials { get; set; } = false;
        [Preserve]
        public UserSecurity UserSecurity { get; set; }
        [Preserve]
        public bool AssetFiltersAndSortRemembered { get; set; } = false;
        [Preserve]
        public bool WorkOrderFiltersAndSortRemembered { get; set; } = false;
        [Preserve]
        public bool ProblemFiltersAndSortRemembered { get; set; } = false;

        /// <summary>
        /// Backlinks are computed by Realm from every FilterItem whose User refers to this object,
        /// so the property has no setter and is never written directly.
        /// </summary>
        [Backlink(nameof(FilterItem.User)), Preserve]
        public IQueryable<FilterItem> FilterItems { get; }
        [Backlink(nameof(SortItem.User)), Preserve]
        public IQueryable<SortItem> SortItems { get; }

        [Preserve]
        public User()
        {
        }
    }

    public class UserCredentials
    {
        public string UserID { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }

        public void Store()
        {
            try
            {
                // Serializes all three properties, Password and Token included, into one JSON
                // string.
                var _Json = JsonConvert.SerializeObject(this);
                // Wait blocks until the write finishes; a failure surfaces as an
                // AggregateException, so the logged message is the wrapper's message rather than
                // the inner one.
                SecureStorage.Instance.SetAsync(UserID, _Json).Wait();
                Log.Info($"Stored credentials for {UserID} in secure storage");
            }
            catch (System.Exception e)
            {
                Log.WarningAsync($"Failed to store credentials: {e.Message}");
            }
        }

        /// <summary>
        /// Get a set of credentials for one username
        /// </summary>
        /// <param name="_Username"></param>
        public static UserCredentials Fetch(string _Username)
        {
            try
            {
                var _Json = SecureStorage.Instance.GetAsync(_Username).Result;
                // A missing key yields null and falls through to the "unable to locate" log and a
                // null return.
                if (null != _Json)
                {
                    var _Credential = JsonConvert.DeserializeObject<UserCredentials>(_Json);
                    Log.Info($"Fetched credentials for {_Username} from secure storage");
                    return _Credential;
                }
            }
            catch (System.Exception e)
            {
                Log.WarningAsync($"Failed to fetch credentials: {e.Message}");
            }

            Log.Info($"Unable to locate credentials for {_Username} in secure storage");
            return null;
        }

        public static void Remove(string _Username)
        {
            // Logged before the removal runs, whether or not an entry exists for the name.
            Log.Info($"Removed stored credentials for {_Username} in secure storage");
            SecureStorage.Instance.Remove(_Username);
        }
    }
}
