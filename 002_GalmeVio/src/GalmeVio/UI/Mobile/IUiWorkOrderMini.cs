/*
 * Declares the settable shape of a work order for the mobile UI. Related records are referred to
 * by string codes, and dates and times are held as strings. Presets, an asset summary and actions
 * are attached as nested objects.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    public interface IUiWorkOrderMini
    {
        string Code { get; set; }
        string Description { get; set; }
        string ProblemCode { get; set; }
        string DateRaised { get; set; }
        string MoreText { get; set; }
        string CallerCode { get; set; }
        string EngineerCode { get; set; }
        string LocationCode { get; set; }
        string AssetCode { get; set; }
        string TaskCode { get; set; }
        string PresetClassCode { get; set; }
        /// <summary>
        /// Position is held as two doubles, and the interface sets no range or unit for them.
        /// </summary>
        double Latitude { get; set; }
        double Longitude { get; set; }

        string ServiceDate { get; set; }
        string ServiceTime { get; set; }

        string StatusCode { get; set; }
        string PriorityCode { get; set; }

        /// <summary>
        /// Global presets and work-order presets are separate lists of the same element type, and
        /// either can be replaced as a whole through its setter.
        /// </summary>
        List<UiPresetAnswerMiniData> GlobalPresets { get; set; }
        List<UiPresetAnswerMiniData> Presets { get; set; }
        UiAssetSummaryMini WorkOrderAsset { get; set; }
        List<UiActionsMini> Actions { get; set; }

        string ServiceNote { get; set; }
        string SafetyNote { get; set; }
        string UserKey1 { get; set; }
        string UserKey2 { get; set; }
    }
}
