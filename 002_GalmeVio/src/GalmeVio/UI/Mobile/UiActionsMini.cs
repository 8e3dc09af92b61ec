/*
 * Holds one action of a parent entity, named by EntityCode, together with its standard action, its
 * costs, its date and time and the parts it used.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Mobile model of an action of a problem or a work order.
    /// </summary>
    public class UiActionsMini : IUiActionsMini
    {
        public UiActionsMini()
        {
        }

        #region Public properties

        public string EntityCode { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public string StandardActionCode { get; set; }

        public string MoreText { get; set; }

        public string ActionDate { get; set; }

        public string ActionTime { get; set; }

        public string EngineerCode { get; set; }

        /// <summary>
        /// All three costs are text and must be parsed before they are summed.
        /// </summary>
        public string PartsCost { get; set; }

        public string AdditionalPartsCost { get; set; }

        public string LabourCost { get; set; }

        /// <summary>
        /// Time spent is split into whole hours and minutes; for example, 90 minutes is 1 and 30.
        /// </summary>
        public int TimeSpentHours { get; set; }

        public int TimeSpentMinutes { get; set; }

        /// <summary>
        /// Null until assigned, so check it before enumerating.
        /// </summary>
        public List<UiActionPartsMini> ActionParts { get; set; }

        #endregion
    }
}
