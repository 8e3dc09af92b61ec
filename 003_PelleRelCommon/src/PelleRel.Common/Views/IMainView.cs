using System.Threading.Tasks;
using MobileBase;

namespace PelleRel.Common.Views;

/// <summary>
/// Methods required by the main view
/// </summary>
public interface IMainView
{
    /// <summary>
    /// Method that is called by the presenter when the menu (NavigationView) needs to be refreshed
    /// </summary>
    void UpdateMenu();

    /// <summary>
    /// Method that is called by the presenter when the user taps the settings option of the menu
    /// </summary>
    void NavigateToSettings();

    /// <summary>
    /// Method that is called by the presenter when the user taps Logout option of the menu
    /// </summary>
    void NavigateToLogin();

    /// <summary>
    /// Method to navigate to the _EntityType list by the selected menu item.
    /// </summary>
    /// <param name="_EntityType">Selected Entity</param>
    void NavigateToList(string _EntityType);

    /// <summary>
    /// Method to navigate to the Audit Properties screen
    /// </summary>
    void NavigateToAuditProperties();

    /// <summary>
    /// Method that is called by the presenter to navigate to the audit screen 
    /// </summary>
    void NavigateToAudit();

    /// <summary>
    /// Method that is called by the presenter to navigate to the Sync Log
    /// </summary>
    void NavigateToSyncLog();

    /// <summary>
    /// Method that is called by the presenter to show a message to the user
    /// </summary>
    /// <param name="_Message">The message</param>
    void ShowSnackBar(string _Message);      

    /// <summary>
    /// Method that is reponsible for navigating to Sync Status.
    /// </summary>
    void NavigateToSyncStatus();

    /// <summary>
    /// Method to upadte the progress bar.
    /// </summary>
    /// <param name="_TitleText">The title for the progress bar</param>
    /// <param name="_SubTitleText">The sub title for the progress bar</param>
    /// <param name="_StatusText">The status label for the progress bar</param>
    /// <param name="_IconName">The name of the icon to display on the progress bar</param>
    void NotifyUpdateProgressBar(string _TitleText, string _SubTitleText, string _StatusText, string _IconName);

    /// <summary>
    /// Method that is reponsible for navigating to Asset Units.
    /// </summary>
    void NavigateToAssetUnits();

    /// <summary>
    /// Method that is reponsible for navigating to Stock Transfer.
    /// </summary>
    void NavigateToStockTransfer();

    /// <summary>
    /// Method that is reponsible for navigating to Stock Management (Annual Stock Take).
    /// </summary>
    void NavigateToStockManagement();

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
    Task<bool> NotifyShowDialogAsync(string _DialogTitle,
        string _DialogMessage,
        string _DialogPositiveButtonLabel,
        string _DialogNegativeButtonLabel,
        IconType _IconType = IconType.Error);
}
