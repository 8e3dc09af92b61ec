using System;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// An action on a problem
    /// </summary>
    public class ProblemAction : IProblemAction, ICodeEntity
    {
        /// <summary>
        /// ID sequence number
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// Problem ID
        /// </summary>
        [ChildModel("Problem")]
        [DataMapping("S_ProblemCode")]
        public string ProblemCode { get; set; }

        /// <summary>
        /// Date
        /// </summary>
        [DataMapping("D_LoggedDate")]
        public DateTime? LoggedDate { get; set; }

        /// <summary>
        /// Time
        /// </summary>
        [DataMapping("T_LoggedTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LoggedTime { get; set; }

        /// <summary>
        /// Engineer ID
        /// </summary>
        [DataMapping("S_Engineer")]
        public string EngineerCode { get; set; }

        /// <summary>
        /// Engineer name
        /// </summary>
        [DataMapping("S_EngineerName")]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string Engineer { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }

        /// <summary>
        /// Action type
        /// </summary>
        [DataMapping("S_ActionType")]
        public string ActionTypeCode { get; set; }

        /// <summary>
        /// Action type description
        /// </summary>
        [DataMapping("S_ActionTypeDesc")]
        public string ActionType { get; set; }

        /// <summary>
        /// Summary of problems incurred
        /// </summary>
        [DataMapping("S_Summary")]
        public string ProblemSummary { get; set; }

        /// <summary>
        /// Labour costs
        /// </summary>
        [DataMapping("M_LabourCost")]
        public decimal? LabourCost { get; set; }

        /// <summary>
        /// Parts cost
        /// </summary>
        [DataMapping("M_PartsCost")]
        public decimal? PartsCost { get; set; }

        /// <summary>
        /// Time spent
        /// </summary>
        [DataMapping("P_TimeSpent")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? TimeSpent { get; set; }

        /// <summary>
        /// Action preset class code
        /// </summary>
        [DataMapping("S_PresetClass")]
        public string ActionPresetClassCode { get; set; }

        /// <summary>
        /// Action preset class name
        /// </summary>
        [DataMapping("S_PresetClassName")]
        public string ActionPresetClass { get; set; }

        /// <summary>
        /// USer identification code (used to restrict visibility)
        /// </summary>
        [DataMapping("S_UserId")]
        public string UserId { get; set; }

        /// <summary>
        /// Variable-length remarks field
        /// </summary>
        public string MoreText { get; set; }
    }
}
