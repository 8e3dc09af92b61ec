/*
 * Declares a date filter combining a match operator with a relative date scope, a relative type
 * and an integer interval.
 */
using GalmeVio;

namespace GalmeVio.Domain
{
	public interface IDateFilter
	{
		G.MatchScope Operator { get; set; }
		G.RelativeDateScope RelativeDateScope { get; set; }
		G.RelativeDateType RelativeType { get; set; }
		int RelativeInterval { get; set; }	
	}
}
