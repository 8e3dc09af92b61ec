/*
 * Public mutable paging counters; TotalRecords is a long, while the two page counts are ints.
 */
namespace PelleRel.Common.Utils
{
    public class PageSummary
    {
        public int CurrentPage;
        public int TotalPages;
        public long TotalRecords;
    }
}
