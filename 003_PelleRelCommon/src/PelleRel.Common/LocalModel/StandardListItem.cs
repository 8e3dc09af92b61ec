/*
 * Stores a standard list item as a Realm object keyed by Code and presents it through
 * IListableEntity.
 */
using BRARENEX.MobileBase.Interface;
using GalmeVio.Model;
using PelleRel.Common.Interfaces;
using Realms;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class StandardListItem : RealmObject, IStandardListItem, ICodeData, IListableEntity
    {
        [PrimaryKey]
        public string Code { get; set; }
        public string Data { get; set; }

        public StandardListItem()
        {

        }
        public StandardListItem(StdListItem _StdListItem)
        {
            Code = _StdListItem.Code;
            Data = _StdListItem.Description;
        }

        /// <summary>
        /// Only Code and Data are stored; these getters have no backing field and all return Data,
        /// so an item built from a StdListItem whose Description is "Open" shows "Open" as its
        /// text, name, description and hierarchy name.
        /// </summary>
        public override string ToString() { return Data; }
        public string DisplayName { get { return Data; } }
        public string Description { get { return Data; } }
        public string HierarchyName { get { return Data; } }
        /// <summary>
        /// No barcode or type abbreviation applies to these items, so both give empty strings.
        /// </summary>
        public string Barcode { get { return string.Empty; } }

        public bool IsSelectable { get { return true; } }

        public string EntityTypeAbbr
        {
            get
            {
                return "";
            }
        }
    }
}
