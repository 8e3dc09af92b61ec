using GalmeVio.Domain;

namespace GalmeVio.Model
{
    /// <summary>
    /// A data class that represents a simple option list item
    /// </summary>
    public class ShortListItem: ICodeEntity
    {
        public string Description { get; set; }
        public string Code { get; set; }
    }

    /// <summary>
    /// A data class that represents a special case filter item
    /// to drive the special case dropdown in the grid search filter 
    /// user interface.
    /// </summary>
    public class SpecialCaseFilter
    {
       /// <summary>
       /// Same shape as ShortListItem but without ICodeEntity, so it cannot be passed where that
       /// interface is required.
       /// </summary>
       public string Code { get; set; }
       public string Description { get; set; }
    }
}
