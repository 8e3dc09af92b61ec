/*
 * Status of an entity update, with one derived flag, IsProcessed, computed from JobStatusCode and
 * LastError on each read.
 */
namespace GalmeVio.UI.Mobile
{
    public class UiEntityUpdateStatus : IEntityUpdateStatus
    {
        #region Members of ICodeEntity

        public string Code { get; set; }

        #endregion

        #region Members of IResponseBase

        public string EntityType { get; set; }

        public string EntityCode { get; set; }

        public string PhoneCode { get; set; }

        public string LastError { get; set; }

        #endregion

        #region Members of IEntityUpdateStatus

        public string ProcessedDateTime { get; set; }

        public string UserId { get; set; }

        public string JobStatusCode { get; set; }

        /// <summary>
        /// True only when JobStatusCode is exactly "A" and LastError is null or empty; the
        /// comparison is ordinal and case-sensitive. Examples: "A" with LastError "x" gives false,
        /// "a" gives false, and null gives false.
        /// </summary>
        public bool IsProcessed
        {
            get
            {
                // This check comes first so Equals below is never called on a null string.
                if (string.IsNullOrEmpty(JobStatusCode))
                {
                    return false;
                }

                if (!string.IsNullOrEmpty(LastError))
                {
                    return false;
                }


                return (JobStatusCode.Equals("A"));

            }
        }

        #endregion

        #region Members of IUiEntityUpdateStatus

        public string ActionCode { get; set; }

        public string UpdatedEntity { get; set; }

        public string PellerelAction { get; set; }

        #endregion
    }
}
