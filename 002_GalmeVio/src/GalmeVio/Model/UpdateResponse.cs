/*
 * Holds the outcome of an update as a success flag and a message.
 */
namespace GalmeVio.Model 
{
    public class UpdateResponse
    {
        #region Propterties

        #region Success

        /// <summary>
        /// Each property reads and writes its own private field, so a new instance reports false
        /// and a null message.
        /// </summary>
        private bool blSuccess;

        /// <summary>
        /// Gets or sets Success.
        /// </summary>
        public bool Success
        {
            get { return blSuccess; }
            set { blSuccess = value; }
        }

        #endregion

        #region Message

        private string strMessage;

        /// <summary>
        /// Gets or sets Message.
        /// </summary>
        public string Message
        {
            get { return strMessage; }
            set { strMessage = value; }
        }

        #endregion

        #endregion
    }
}
