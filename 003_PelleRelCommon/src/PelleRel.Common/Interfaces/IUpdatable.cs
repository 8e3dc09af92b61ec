using GalmeVio.UI.Mobile;
using Realms;

namespace PelleRel.Common.Interfaces;

/// <summary>
/// Common interface for Updatable entities (assets, problems and work orders)
/// </summary>
public interface IUpdatable
{
    /// <summary>
    /// Method to update the single improtant field in a given entity
    /// </summary>
    /// <param name="_UiEntityUpdate">The entity type, field id and value to be updated</param>
    /// <param name="_Realm">The realm to save the changes to</param>
    void UpdateEntity(UiEntityUpdate _UiEntityUpdate, Realm _Realm);
}
