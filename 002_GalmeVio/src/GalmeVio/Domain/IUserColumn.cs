/*
 * Declares one grid column's id and its width as an int.
 */
using GalmeVio;

namespace GalmeVio.Domain
{
    public interface IUserColumn 
    {
        string ColId { get; set; }
        int ColWidth { get; set; }
    }
}
