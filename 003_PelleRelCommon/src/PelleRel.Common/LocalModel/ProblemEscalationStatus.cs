/*
 * Stores one escalation status keyed by Code, copied from a server UIEscalation whose Description
 * becomes Data. Every display property the list interfaces require returns that Data.
 */
using BRARENEX.MobileBase.Interface;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// A problem escalation status of the standard list kept on the phone
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ProblemEscalationStatus : RealmObject, IListableEntity, ICodeData
    {
        [PrimaryKey]
        public string Code { get; set; }
        public string Data { get; set; }
        public string DisplayColour { get; set; }
        public int Order { get; set; }

        public ProblemEscalationStatus()
        {

        }
        /// <summary>
        /// Built from the same UIEscalation type as ProblemEscalation with the same field mapping;
        /// only the stored type differs.
        /// </summary>
        public ProblemEscalationStatus(UIEscalation _UIEscalation)
        {
            Code = _UIEscalation.Code;
            Data = _UIEscalation.Description;
            DisplayColour = _UIEscalation.DisplayColour;
            Order = _UIEscalation.Order;
        }

        public override string ToString() { return Data; }
        public string DisplayName { get { return Data; } }
        public string Description { get { return Data; } }
        public string HierarchyName { get { return Data; } }
        /// <summary>
        /// Statuses carry no barcode, so this is always empty.
        /// </summary>
        public string Barcode { get { return string.Empty; } }

        public bool IsSelectable { get { return true; } }

        /// <summary>
        /// The type abbreviation is the class name.
        /// </summary>
        public string EntityTypeAbbr { get { return nameof(ProblemEscalationStatus); } }
    }
}
