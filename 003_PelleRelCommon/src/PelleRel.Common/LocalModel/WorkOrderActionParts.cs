/*
 * Realm-persisted row for one part used on an action. It is tied to the action and item by code
 * strings rather than object references, and it keeps the quantity as text.
 */
using GalmeVio.UI.Mobile;
using Realms;

namespace PelleRel.Common.LocalModel
{
    public class WorkOrderActionParts : RealmObject,IUiActionPartsMini
    {
        [Preserve]
        public string SourceType { get; set; }
        [Preserve]
        public string ActionCode { get; set; }
        [Preserve]
        public string ItemCode { get; set; }
        [Preserve]
        public string QuantityUsed { get; set; }
        [Preserve]
        public WorkOrderActionParts()
        {

        }
    }
}
