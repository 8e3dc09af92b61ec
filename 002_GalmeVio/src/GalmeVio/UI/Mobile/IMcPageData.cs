/*
 * Page data that adds the server's date and time as a string.
 */
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    public interface IMcPageData : IPageDataBase
    {
        string ServerDateTime { get; set; }
    }
}
