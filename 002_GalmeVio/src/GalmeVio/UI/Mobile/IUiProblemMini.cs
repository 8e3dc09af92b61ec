using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <remarks>
    /// File - these have been retrieved via ?type=resources in HC Smart QR codes
    ///        they have been embedded in payloads of a WO in EventHistory dbo
    /// Actions - these have been retrieved via parametrised IDs in HC Methods in a 
    ///        fully validated, formatted state and are being displayed in the user's 
    ///        "event detail" area. Alternately they have been retrieved via 
    ///        ?type=resources in QR codes whereupon they were embedded in an HCEvent
    ///         WO and cached separately in the EventActions dbo.
    /// </remarks>
    public interface IUiProblemMini
    {
        string Code { get; set; }
        string Description { get; set; }
        string ProblemTypeCode { get; set; }
        string LocationCode { get; set; }
        string CallerCode { get; set; }
        /// <summary>
        /// CallerFreeText is held beside CallerCode as a separate field.
        /// </summary>
        string CallerFreeText { get; set; }
        string OwnerCode { get; set; }
        string EngineerCode { get; set; }
        string StatusCode { get; set; }
        string PriorityCode { get; set; }
        string AssetCode { get; set; }
        string ProblemClassCode { get; set; }
        string MoreText { get; set; }
        /// <summary>
        /// Location coordinates and the problem's own coordinates are separate doubles that cannot
        /// be null.
        /// </summary>
        double LocationLatitude { get; set; }
        double LocationLongitude { get; set; }
        double Latitude { get; set; }
        double Longitude { get; set; }
        /// <summary>
        /// The required and raised moments are each split into separate date and time strings.
        /// </summary>
        string RequiredDate { get; set; }
        string TimeRequired { get; set; }
        string DateRaised { get; set; }
        string TimeRaised { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
        string UserDate1 { get; set; }
        string UserDate2 { get; set; }

        string EscalationStatusCode { get; set; }
        string EscalationCode { get; set; }

        List<UiPresetAnswerMiniData> GlobalPresets { get; set; }
        List<UiPresetAnswerMiniData> Presets { get; set; }
        List<UiFileMini> Files { get; set; }
        List<UiActionsMini> Actions { get; set; }

        /// <summary>
        /// ProblemAsset embeds an asset summary alongside the plain AssetCode, so the two are set
        /// separately.
        /// </summary>
        UiAssetSummaryMini ProblemAsset { get; set; }
   }
}
