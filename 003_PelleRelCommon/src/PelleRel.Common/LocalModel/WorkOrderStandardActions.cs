/*
 * Stores a work order standard action, built from a short-list item, as a Realm object keyed by
 * Code and presents it through IListableEntity.
 */
using BRARENEX.MobileBase.Interface;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class WorkOrderStandardActions : RealmObject, IListableEntity, ICodeData
    {

        [PrimaryKey]
        public string Code { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// A const is static, so Realm does not store it; EntityTypeAbbr returns it for every
        /// action.
        /// </summary>
        public const string ShortListType = "StandardActions";

        public WorkOrderStandardActions()
        {

        }
        public WorkOrderStandardActions(UIShortListItem _ShortListItem)
        {
            Code = _ShortListItem.Code;
            Data = _ShortListItem.Description;
        }

        public override string ToString() { return Data; }
        public string DisplayName { get { return Data; } }
        public string Description { get { return Data; } }
        public string HierarchyName { get { return Data; } }
        public string Barcode { get { return string.Empty; } }

        public bool IsSelectable { get { return true; } }
        /// <summary>
        /// Reads and writes Code directly, so setting PhoneCode changes the primary key rather than
        /// a separate field.
        /// </summary>
        public string PhoneCode { get { return Code; } set { Code = value; } }

        public string EntityTypeAbbr
        {
            get
            {
                return ShortListType;
            }
        }
    }
}
