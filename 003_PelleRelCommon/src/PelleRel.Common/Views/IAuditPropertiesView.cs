using BRARENEX.MobileBase.PresentationFields;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the Audit Properties Editing View
/// </summary>
public interface IAuditPropertiesView
{
    /// <summary>
    /// Method that is called to navigate to the Tree Picker
    /// </summary>
    /// <param name="_SelectableEntityField">The field that triggered the Tree Picker</param>
    /// <param name="_Position">The position of the field should it be in a list</param>
    void NavigateToTreePicker(SelectableEntityPresentationField _SelectableEntityField, int _Position);

    /// <summary>
    /// Method that is called from the presenter to notify that the contents of a text edit field should be changed
    /// </summary>
    /// <param name="_Index">The position of the field that needs to be updated</param>
    void NotifyDataChangedAt(int _Index);

    /// <summary>
    /// Method that is called to change the state of a checkbox
    /// </summary>
    /// <param name="_Index">The position of the checkbox</param>
    void NotifyCheckboxChangedAt(int _Index);

    /// <summary>
    /// Method that is called to notify the view that the audit has ended and that we should exit out of the screen
    /// </summary>
    /// <param name="_DidSave">Did we save during the audit?</param>
    void NotifyFinished(bool _DidSave);
}
