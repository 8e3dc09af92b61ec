/*
 * Plain holder for one update item: a Code plus the S_JobCode and S_Data strings, with no logic.
 */
using GalmeVio.Domain;

namespace GalmeVio.UI.Mobile
{
    public class UiEntityUpdateItem : IUiEntityUpdateItem, ICodeEntity
    {
        #region Members of ICodeEntity

        public string Code { get; set; }

        #endregion

        #region Members of IUiEntityUpdateItem

        public string S_JobCode { get; set; }

        public string S_Data { get; set; }

        #endregion
    }
}
