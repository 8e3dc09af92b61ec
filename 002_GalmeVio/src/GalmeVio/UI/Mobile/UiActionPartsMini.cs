/*
 * Links a part to an action through ActionCode and ItemCode. QuantityUsed is text, so it must be
 * parsed before any arithmetic.
 */
namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// A part used by an action.
    /// </summary>
    public class UiActionPartsMini : IUiActionPartsMini
    {
        public UiActionPartsMini()
        {
        }

        #region Public properties

        public string SourceType { get; set; }

        public string ActionCode { get; set; }

        public string ItemCode { get; set; }

        public string QuantityUsed { get; set; }

        #endregion
    }
}
