using static GalmeVio.G;
namespace GalmeVio.Domain
{
    /// <summary>
    /// What is needed to return to a page: the entity and action, the selected tab and page, and
    /// the URLs.
    /// </summary>
    public interface ITalsaVik
    {
        G.EntityAction ActionType { get; set; }

        G.Entities EntityType { get; set; }

        string EntityCode { get; set; }

        string EntityActionCode { get; set; }

        bool IsSaveAttempt { get; set; }

        string LastError { get; set; }

        string Notes { get; set; }

        /// <summary>
        /// A tab index held as an int; the type does not bound it.
        /// </summary>
        int SelectedMainTab { get; set; }

        /// <summary>
        /// The action list page associated with this crumb.
        /// </summary>
        int SelectedPage { get; set; }

        string RawUrl { get; set; }

        /// <summary>
        /// URL to be redirected to if user selects to return to the breadcrumb tab.
        /// </summary>
        string NavUrl { get; set; }

        /// <summary>
        /// Held as a string, so this type does not check its format.
        /// </summary>
        string TimeStamp { get; set; }
    }
}
