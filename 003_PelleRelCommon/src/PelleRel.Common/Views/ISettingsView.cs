using System.Threading.Tasks;

namespace PelleRel.Common.Views;

/// <summary>
/// To create the interface for settings view
/// </summary>
public interface ISettingsView
{
    /// <summary>
    /// Method to show the user a model dialog
    /// </summary>
    /// <param name="_DialogTitle">Title of the dialog</param>
    /// <param name="_DialogMessage">Message of the dialog</param>
    /// <param name="_DialogPositiveButtonLabel">Button label of the positive button</param>
    /// <param name="_DialogNegativeButtonLabel">Button label of the negative button</param>
    /// <param name="_IsShowCheckbox">Whether a checkbox should be shown in the dialog</param>
    /// <param name="_CheckboxText">Text to display on the checkbox</param>
    /// <returns>
    /// true if the answer was positive
    /// false if the answer was negative
    /// </returns>
    Task<bool> NotifyShowDialogAsync(
        string _DialogTitle,
        string _DialogMessage,
        string _DialogPositiveButtonLabel,
        string _DialogNegativeButtonLabel,
        bool _IsShowCheckbox = false,
        string _CheckboxText = "");

    /// <summary>
    /// Method to notify user of a message
    /// </summary>
    /// <param name="_Message">message translatekey</param>
    void NotifyShowMessage(string _Message);

    /// <summary>
    /// Method that is called by the view layer when the url address has changed
    /// </summary>
    /// <param name="_IsChanged">whether the server url has changed</param>
    /// <param name="_Message">message translate key</param>
    void NotifyServerUrlChange(bool _IsChanged, string _Message);

    /// <summary>
    ///  Method that is called by the service layer when progress dialog should be shown
    /// </summary>
    void NotifyShowProgressDialog();

    /// <summary>
    ///  Method that is called by the service layer when progress dialog should be dismissed
    /// </summary>
    Task<bool> NotifyDismissProgressDialog();
}
