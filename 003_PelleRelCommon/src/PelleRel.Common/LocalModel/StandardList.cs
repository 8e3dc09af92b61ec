/*
 * Stores a standard list as a Realm object keyed by Code, with its description in Data and its
 * items in a child list.
 */
using GalmeVio.Model;
using GalmeVio.UI.Mobile;
using PelleRel.Common.Interfaces;
using Realms;
using System.Collections.Generic;

namespace PelleRel.Common.LocalModel
{
    [Preserve(AllMembers = true)]
    public class StandardList : RealmObject, IStandardList, ICodeData
    {
        [PrimaryKey]
        public string Code { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// Has no setter, so items are added to this list rather than the list being replaced.
        /// </summary>
        public IList<StandardListItem> StandardListItems { get; }

        public StandardList()
        {

        }
        public StandardList(StdListType _StdListType)
        {
            Code = _StdListType.Code;
            Data = _StdListType.Description;
        }

    }
}
