using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The sort order the user chose for a summary list and asked to remember
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SortItem : RealmObject
    {
        public string ListType { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public User User { get; set; }

        public SortItem()
        {
        }

        /// <summary>
        /// A sort order of the signed-in user
        /// </summary>
        public SortItem(string _ListType, string _Label, string _Value)
        {
            ListType = _ListType;
            Label = _Label;
            Value = _Value;
            // Links the record to the signed-in user by finding ApplicationState.UserID in the
            // default realm; User is null when that id is not stored.
            User = Realm.GetInstance(Configuration.GetRealmConfiguration()).Find<User>(ApplicationState.UserID);
        }
    }
}
