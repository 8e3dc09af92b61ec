/*
 * Holds the full data of a problem. It carries the linked entities as codes, the raised and
 * required dates, user keys, escalation codes, two coordinate pairs, and the nested preset
 * answers, files, actions and asset summary.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// Mobile model of a problem (help-desk job).
    /// </summary>
    public class UiProblemMini : IUiProblemMini
    {
        public UiProblemMini()
        {
        }

        #region Public properties

        public string Code { get; set; }

        public string Description { get; set; }

        public string ProblemTypeCode { get; set; }

        public string LocationCode { get; set; }

        public string CallerCode { get; set; }

        public string CallerFreeText { get; set; }

        public string OwnerCode { get; set; }

        public string EngineerCode { get; set; }

        public string StatusCode { get; set; }

        public string PriorityCode { get; set; }

        public string AssetCode { get; set; }

        public string ProblemClassCode { get; set; }

        public string MoreText { get; set; }

        /// <summary>
        /// LocationLatitude/LocationLongitude and Latitude/Longitude are separate pairs of doubles.
        /// Both default to 0, so an unset pair cannot be told from a real value of 0.
        /// </summary>
        public double LocationLatitude { get; set; }

        public double LocationLongitude { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// All dates and times are text, held as separate date and time parts; nothing here checks
        /// or combines them.
        /// </summary>
        public string RequiredDate { get; set; }

        public string TimeRequired { get; set; }

        public string DateRaised { get; set; }

        public string TimeRaised { get; set; }

        public string UserKey1 { get; set; }

        public string UserKey2 { get; set; }

        public string UserDate1 { get; set; }

        public string UserDate2 { get; set; }

        public string EscalationStatusCode { get; set; }

        public string EscalationCode { get; set; }

        /// <summary>
        /// Every list and ProblemAsset is null until assigned, so check for null before reading
        /// them.
        /// </summary>
        public List<UiPresetAnswerMiniData> GlobalPresets { get; set; }

        public List<UiPresetAnswerMiniData> Presets { get; set; }

        public List<UiFileMini> Files { get; set; }

        public List<UiActionsMini> Actions { get; set; }

        public UiAssetSummaryMini ProblemAsset { get; set; }

        #endregion
    }
}
