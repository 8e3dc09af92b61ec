/*
 * Carries one work order for the mobile side: the codes that point at its caller, engineer,
 * location, asset and task, plus a nested asset summary, actions, files and preset answers, all as
 * plain auto-properties with no logic or defaults.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Mobile model of a work order.
    /// </summary>
    public class UiWorkOrderMini : IUiWorkOrderMini
    {
        public UiWorkOrderMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Description { get; set; }

        public string ProblemCode { get; set; }

        /// <summary>
        /// Dates and times are kept as strings, with service date and service time in two separate
        /// fields, so no parsing or format check happens here.
        /// </summary>
        public string DateRaised { get; set; }

        public string MoreText { get; set; }

        public string CallerCode { get; set; }

        public string EngineerCode { get; set; }

        public string LocationCode { get; set; }

        public string AssetCode { get; set; }

        public string TaskCode { get; set; }

        public string PresetClassCode { get; set; }

        /// <summary>
        /// Latitude and Longitude are doubles, so they default to 0 rather than null, and an order
        /// whose position was never set reads as 0, 0.
        /// </summary>
        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string ServiceDate { get; set; }

        public string ServiceTime { get; set; }

        public string StatusCode { get; set; }

        public string PriorityCode { get; set; }

        public List<UiPresetAnswerMiniData> GlobalPresets { get; set; }

        public List<UiPresetAnswerMiniData> Presets { get; set; }

        public UiAssetSummaryMini WorkOrderAsset { get; set; }

        public List<UiActionsMini> Actions { get; set; }

        public string ServiceNote { get; set; }

        public string SafetyNote { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public List<UiFileMini> Files { get; set; }

        #endregion
    }
}
