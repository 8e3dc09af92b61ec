/*
 * Keeps one asset condition in the local Realm database, copied from the server's condition with
 * its colour and Order, and shows it in lists through IListableEntity, where every text property
 * returns Data.
 */
using BRARENEX.MobileBase.Interface;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    /// <summary>
    /// An asset condition of the standard list kept on the phone
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Conditions : RealmObject, IListableEntity, ICodeData
    {
        [PrimaryKey]
        public string Code { get; set; }
        public string Data { get; set; }
        public string DisplayColour { get; set; }
        public int Order { get; set; }

        public Conditions()
        {

        }
        /// <summary>
        /// Used when loading conditions from the server; Order is stored, but this class has no
        /// comparison of its own that uses it.
        /// </summary>
        public Conditions(UICondition _UICondition)
        {
            Code = _UICondition.Code;
            Data = _UICondition.Description;
            DisplayColour = _UICondition.DisplayColour;
            Order = _UICondition.Order;
        }

        public override string ToString() { return Data; }
        public string DisplayName { get { return Data; } }
        public string Description { get { return Data; } }
        public string HierarchyName { get { return Data; } }
        /// <summary>
        /// A condition carries no barcode, so an empty string is returned instead of null.
        /// </summary>
        public string Barcode { get { return string.Empty; } }

        public bool IsSelectable { get { return true; } }

        public string EntityTypeAbbr { get { return nameof(Conditions); } }
    }
}
