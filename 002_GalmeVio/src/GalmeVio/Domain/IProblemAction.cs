/*
 * Declares a read-write record contract extending ICodeEntity. Its costs, time spent and logged
 * date and time are nullable, so an implementer must be able to accept and report an absent value
 * for each of them.
 */
using System;
namespace GalmeVio.Domain
{
    public interface IProblemAction : ICodeEntity { 
		string Description { get; set; } 
		string ProblemCode { get; set; } 
		DateTime? LoggedDate { get; set; } 
		DateTime? LoggedTime { get; set; } 
		string EngineerCode { get; set; } 
		string Engineer { get; set; } 
		string ActionTypeCode { get; set; } 
		string ActionType { get; set; } 
		string ProblemSummary { get; set; } 
		decimal? LabourCost { get; set; } 
		decimal? PartsCost { get; set; } 
		int? TimeSpent { get; set; } 
		string ActionPresetClassCode { get; set; } 
		string ActionPresetClass { get; set; } 
		string UserId { get; set; } 
		string MoreText { get; set; } 
	}
}
