/*
 * Adds a bool, two strings and an int Order to ICodeEntity, all settable.
 */
namespace GalmeVio.Domain
{
    public interface IStandardList : ICodeEntity
    {
        bool IsGlobal { get; set; }
        string Description { get; set; }
        string DisplayColour { get; set; }
        int Order { get; set; }
    }
}
