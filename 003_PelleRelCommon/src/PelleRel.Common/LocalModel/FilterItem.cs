using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// A filter the user chose for a summary list and asked to remember
    /// </summary>
    [Preserve(AllMembers = true)]
    public class FilterItem : RealmObject
    {
        public string ListType { get; set; }
        public string EntityType { get; set; }
        public int SubEntityType { get; set; }
        public string DisplayValue { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Ties the filter to the user who chose it.
        /// </summary>
        public User User { get; set; }

        public FilterItem()
        {
        }

        /// <summary>
        /// A filter of the signed-in user
        /// </summary>
        public FilterItem(string _ListType, string _EntityType, int _SubEntityType, string _DisplayValue, string _Value)
        {
            ListType = _ListType;
            EntityType = _EntityType;
            SubEntityType = _SubEntityType;
            DisplayValue = _DisplayValue;
            Value = _Value;
            // Looks up the signed-in user in the default realm; User is null when that user isn't
            // stored.
            User = Realm.GetInstance(Configuration.GetRealmConfiguration()).Find<User>(ApplicationState.UserID);
        }
    }
}
