using GalmeVio.Model;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A page of data sent to the mobile client, with the date and time of the server.
    /// </summary>
    public class McPageData<T> : PageData<T>, IMcPageData
    {
        public McPageData()
        {
        }

        #region Members of IMcPageData

        /// <summary>
        /// Held as a string, so the sender decides its date and time format.
        /// </summary>
        public string ServerDateTime { get; set; }

        #endregion
    }
}
