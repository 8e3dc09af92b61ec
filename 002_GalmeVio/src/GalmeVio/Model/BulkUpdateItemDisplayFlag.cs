/*
 * A code and description paired with an integer colour for a bulk update item.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class BulkUpdateItemDisplayFlag : IBulkUpdateItemDisplayFlag
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public int Colour { get; set; }
    }
}
