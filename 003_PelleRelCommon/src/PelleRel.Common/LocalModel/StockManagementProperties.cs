using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The stock management properties of a user: the stock area applied to the stock counted
    /// </summary>
    [Preserve(AllMembers = true)]
    public class StockManagementProperties : RealmObject
    {
        /// <summary>
        /// One row per user, keyed by the user id.
        /// </summary>
        [PrimaryKey]
        public string UserID { get; set; }
        public string LocationCode { get; set; }
        public bool ApplyLocation { get; set; }

        public StockManagementProperties()
        {
        }

        /// <summary>
        /// LocationCode stays null and ApplyLocation false until set.
        /// </summary>
        public StockManagementProperties(string _UserID)
        {
            UserID = _UserID;
        }
    }
}
