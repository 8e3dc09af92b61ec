using System.Threading.Tasks;
using MobileBase;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the disconnected activity view implementation
/// </summary>
public interface IDisconnectedView
{
    /// <summary>
    /// Method to show a snack bar message
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowMessage(string _Message);
    
    /// <summary>
    /// Method to show a progress dialog 
    /// </summary>
    void ShowWaitingProgressDialog(string _Message);

    /// <summary>
    /// Method to dismiss the progress dialog
    /// </summary>
    void DismissWaitingProgressDialog();

    /// <summary>
    /// Method that is called when import process has completed
    /// </summary>
    void NotifyComplete();

    /// <summary>
    /// Method to notify the view that it should show a progress dialog with the given _Message and wait for the user 
    /// to confirm by opressing the positive or negative buttons
    /// </summary>
    /// <param name="_DialogTitle">The title of the dialog</param>
    /// <param name="_DialogMessage">The message of the dialog</param>
    /// <param name="_DialogPositiveButtonLabel">The prompt for the positive button</param>
    /// <param name="_DialogNegativeButtonLabel">The prompt for the negative button</param>
    /// <param name="_IconType">The type of the Icon</param>
    /// <returns><c>bool</c> true if the user responded positively and false if they responded negatively</returns>
    Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel, IconType _IconType);

    /// <summary>
    /// Method to notify the view that the password entered was incorrect.
    /// </summary>
    /// <param name="_Error">The error to display</param>
    void ShowPasswordError(string _Error);

    /// <summary>
    /// Method to notify the view that the file details should be refreshed
    /// </summary>
    void RefreshFileDetails();

    /// <summary>
    /// Method that is called to resolve a file chosen on the device file system
    /// </summary>
    /// <param name="_FilePath">The initial path</param>
    /// <returns>The resolved file path </returns>
    string ResolvePath(string _FilePath);

    /// <summary>
    /// Method to change the state of the Import bottun
    /// </summary>
    /// <param name="_IsEnabled">True is enabled and false if not</param>
    void ImportButtonState(bool _IsEnabled);
}
