/*
 * Contract for a coded entity that records one action logged against a work order: the standard
 * action, the engineer, when it was logged, the time spent and its parts and labour costs.
 */
using System;

namespace GalmeVio.Domain
{
    public interface IWorkOrderAction : ICodeEntity
    {
        string WorkOrderCode { get; set; }

        string StandardActionCode { get; set; }

        string StandardAction { get; set; }

        string Description { get; set; }

        DateTime? LoggedDate { get; set; }

        /// <summary>
        /// The log date and the log time are two separate nullable DateTime values, so either one
        /// can be null without the other.
        /// </summary>
        DateTime? LoggedTime { get; set; }

        string EngineerCode { get; set; }

        string Engineer { get; set; }

        int? TimeSpent { get; set; }

        decimal? PartsCost { get; set; }

        decimal? LabourCost { get; set; }

        string MoreText { get; set; }
    }
}
