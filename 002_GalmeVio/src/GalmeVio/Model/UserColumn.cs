/*
 * Holds a column id and width, starting as an empty string and 0.
 */
using GalmeVio.Domain;

namespace GalmeVio.Model
{
    public class UserColumn : IUserColumn
    {
        public UserColumn() 
        {
            ColId = "";
            ColWidth = 0;
        }
        public string ColId { get; set; }
        public int ColWidth { get; set; }
    }
}
