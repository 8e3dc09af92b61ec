/*
 * Declares paging totals and position: record and page counts, the current page and the page size.
 */
namespace GalmeVio.Domain
{
    public interface IPageDataBase
    {
        int TotalRecords { get; set; }

        int TotalPages { get; set; }

        int CurrentPage { get; set; }

        int PageSize { get; set; }
    }
}
