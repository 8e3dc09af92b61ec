/*
 * Compact action record tied to an entity code, with its date, time, engineer, costs and the parts
 * it used.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiActionsMini
    {
        string EntityCode { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        string StandardActionCode { get; set; }
        string MoreText { get; set; }
        string ActionDate { get; set; }
        string ActionTime { get; set; }
        string EngineerCode { get; set; }
        /// <summary>
        /// The costs are strings, while the time spent is split into whole hours and minutes held
        /// as ints.
        /// </summary>
        string PartsCost { get; set; }
        string AdditionalPartsCost { get; set; }
        string LabourCost { get; set; }
        int TimeSpentHours { get; set; }
        int TimeSpentMinutes { get; set; }
        List<UiActionPartsMini> ActionParts { get; set; }
    }
}
