/*
 * Holds a date filter as four settable values: an operator plus a relative scope, type and
 * interval. The empty constructor leaves each one at its type's default.
 */
using System.ComponentModel.DataAnnotations;
using GalmeVio;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class DateFilter : IDateFilter
    {
        public DateFilter() {}

        public G.MatchScope Operator { get; set; }
        public G.RelativeDateScope RelativeDateScope { get; set; }
        public G.RelativeDateType RelativeType { get; set; }
        public int RelativeInterval { get; set; }
    }
}
