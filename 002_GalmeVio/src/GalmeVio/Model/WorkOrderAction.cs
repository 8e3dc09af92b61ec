using System;
using GalmeVio.Domain;


namespace GalmeVio.Model
{
    /// <summary>
    /// StandardActionCode reads S_Action, while StandardAction has only a UI hint and no column
    /// binding. WorkOrderCode reads S_EntityCode. LoggedDate and LoggedTime are separate columns,
    /// so a full logged moment needs both. TimeSpent is a nullable int shown through the
    /// timeelapsedtextbox display.
    /// </summary>
    public class WorkOrderAction : IWorkOrderAction
    {
        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        [DataMapping("S_Code")]
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets WorkOrderCode.
        /// </summary>
        [DataMapping("S_EntityCode")]
        public string WorkOrderCode { get; set; }

        /// <summary>
        /// Gets or sets StandardActionCode.
        /// </summary>
        [DataMapping("S_Action")]
        public string StandardActionCode { get; set; }

        /// <summary>
        /// Gets or sets StandardAction.
        /// </summary>
        [PreferredUiDisplay("droplist")]
        public string StandardAction { get; set; }

        /// <summary>
        /// Gets or sets Description.
        /// </summary>
        [DataMapping("S_Description")]
        public string Description { get; set; }


        /// <summary>
        /// Gets or sets LoggedDate.
        /// </summary>
        [DataMapping("D_LoggedDate")]
        public DateTime? LoggedDate { get; set; }


        /// <summary>
        /// Gets or sets LoggedTime.
        /// </summary>
        [DataMapping("T_LoggedTime")]
        [PreferredUiDisplay("selecttime")]
        public DateTime? LoggedTime { get; set; }


        /// <summary>
        /// Gets or sets EngineerCode.
        /// </summary>
        [DataMapping("S_Engineer")]
        public string EngineerCode { get; set; }

        /// <summary>
        /// Gets or sets Engineer.
        /// </summary>
        [DataMapping("S_EngineerName")]
        [ChildModel("Person")]
        [PreferredUiDisplay("selectlist")]
        public string Engineer { get; set; }


        /// <summary>
        /// Gets or sets TimeSpent.
        /// </summary>
        [DataMapping("P_TimeSpent")]
        [PreferredUiDisplay("timeelapsedtextbox")]
        public int? TimeSpent { get; set; }


        /// <summary>
        /// Gets or sets PartsCost.
        /// </summary>
        [DataMapping("M_PartsCost")]
        public decimal? PartsCost { get; set; }

        /// <summary>
        /// Gets or sets LabourCost.
        /// </summary>
        [DataMapping("M_LabourCost")]
        public decimal? LabourCost { get; set; }


        /// <summary>
        /// MoreText has no DataMapping attribute, so it holds only what is assigned to it directly.
        /// </summary>
        public string MoreText { get; set; }
    }
}
