using System;
using System.Linq;
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// Catalogue of StartFromAreaCode values.
    /// </summary>
    public class LoginStartArea
    {
        /// <summary>
        /// Get a type based on its mapping code.
        /// </summary>
        /// <param name="mapCode">One or two character code.</param>
        /// <returns>The area enumerated type.</returns>
        public static Area GetTypeForMapCode(string mapCode)
        {
            // A null or empty code gives MainMenu, and so does every other code.
            if (string.IsNullOrEmpty(mapCode))
            {
                return Area.MainMenu;
            }

            return Area.MainMenu;
        }

        /// <summary>
        /// Get the map code using reflection.
        /// </summary>
        /// <param name="type">The folder type.</param>
        /// <returns>The code.</returns>
        public static string GetCode(Area type)
        {
            /* Scan the meta data for the value attribute and return that. */
            var code = "";
            // Finds the enum member by name, then reads its DataMapping short name; Area.Stock
            // gives "K".
            foreach (var m in typeof(Area).GetMembers())
                if (m.Name.Equals(type.ToString()))
                {
                    // A member with no DataMapping is skipped and the search goes on.
                    if (!(m.GetCustomAttributes(true).FirstOrDefault(aa => aa.GetType() == typeof(DataMapping)) is
                        DataMapping attr))
                        continue;
                    code = ((DataMapping) m.GetCustomAttributes(false).ElementAt(0)).ShortName;
                    break;
                }
            // Returns "" when no member carries a DataMapping.
            return code;
        }
        
        /// <summary>
        /// The name describes it.
        /// </summary>
        public enum Area
        {
            /// <summary>
            /// MainMenu is 0, so default(Area) is MainMenu.
            /// </summary>
            [DataMapping("M")] MainMenu = 0,
            [DataMapping("A")] Asset,
            [DataMapping("P")] Problem,
            [DataMapping("D")] DepreciationAsset,
            [DataMapping("W")] WorkOrder,
            [DataMapping("K")] Stock,
            [DataMapping("V")] MoveAssets,
            [DataMapping("S")] StockTransfer
        }
    }
}
