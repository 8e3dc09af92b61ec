using PelleRel.Common;

namespace PelleRel.AndroidApp.ViewHolders;

/// <summary>
/// Common interface for list item model, to be implemented by all models for filter list items
/// </summary>
public interface IFilterPresentationItemViewHolder
{

    /// <summary>
    /// Method to bind the field to the viewholder
    /// </summary>
    /// <param name="_Item">The field to be bound</param>
    /// <param name="_Position">The position of the field in the list</param>
    void BindField(FilterPresentationItem _Item, int _Position);
}
