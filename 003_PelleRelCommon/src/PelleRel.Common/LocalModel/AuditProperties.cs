using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// The audit properties of a user: the location, person and cost centre applied to the assets audited
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AuditProperties : RealmObject
    {
        /// <summary>
        /// UserID is the primary key, so each user has at most one row of audit properties.
        /// </summary>
        [PrimaryKey]
        public string UserID { get; set; }
        public string LocationCode { get; set; }
        public bool ApplyLocation { get; set; }
        public string PersonCode { get; set; }
        public bool ApplyPerson { get; set; }
        public string CostCentreCode { get; set; }
        public bool ApplyCostCentre { get; set; }

        public AuditProperties()
        {
        }

        /// <summary>
        /// Creates a user's row; codes start null and every Apply flag starts false.
        /// </summary>
        public AuditProperties(string _UserID)
        {
            UserID = _UserID;
        }
    }
}
