/*
 * Holds the field labels of each area, such as asset, location or stock, as dictionaries keyed by
 * field key.
 */
using System.Collections.Generic;

namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The labels of the fields of each area, by field key.
    /// </summary>
    public class UIText
    {
        public UIText()
        {
        }

        #region Public properties

        /// <summary>
        /// Every dictionary is null until it is assigned. Reading a missing key through the indexer
        /// throws KeyNotFoundException, so use TryGetValue when a key may be absent.
        /// </summary>
        public Dictionary<string, string> Asset { get; set; }

        public Dictionary<string, string> AssetType { get; set; }

        public Dictionary<string, string> CostCentre { get; set; }

        public Dictionary<string, string> Labels { get; set; }

        public Dictionary<string, string> Location { get; set; }

        public Dictionary<string, string> Problem { get; set; }

        public Dictionary<string, string> Product { get; set; }

        public Dictionary<string, string> ProblemType { get; set; }

        public Dictionary<string, string> WorkOrder { get; set; }

        public Dictionary<string, string> Stock { get; set; }

        public Dictionary<string, string> Supplier { get; set; }

        #endregion
    }
}
