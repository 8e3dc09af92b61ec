using System.Collections.Generic;
using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.CustomArgs;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the sync status view
/// </summary>
public interface ISyncStatusView
{
    /// <summary>
    /// Method to show the online or offline state in the status bar at the top of the page
    /// </summary>
    /// <param name="_IsOnline">True when the app works online</param>
    void UpdateTopStatusBar(bool _IsOnline);

    /// <summary>
    /// Method to show a dialog and wait for the user to press the positive or negative button
    /// </summary>
    /// <param name="_DialogTitle">The title of the dialog</param>
    /// <param name="_DialogMessage">The message of the dialog</param>
    /// <param name="_DialogPositiveButtonLabel">The label of the positive button</param>
    /// <param name="_DialogNegativeButtonLabel">The label of the negative button</param>
    /// <returns><c>bool</c> true if the user responded positively and false if they responded negatively</returns>
    Task<bool> NotifyShowDialogAsync(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel);

    /// <summary>
    /// Method to show a snack bar message
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowMessage(string _Message);

    /// <summary>
    /// Method to show the sync progress dialog
    /// </summary>
    /// <param name="_IsOnline">True when the app works online (no upload progress is shown)</param>
    /// <param name="_Title">The title of the dialog</param>
    /// <param name="_ButtonText">The caption of the dialog's button</param>
    void ShowProgressDialog(bool _IsOnline, string _Title, string _ButtonText);

    /// <summary>
    /// Method to dismiss the sync progress dialog
    /// </summary>
    void DismissProgressDialog();

    /// <summary>
    /// Method to change the caption of the sync progress dialog's button
    /// </summary>
    /// <param name="_ButtonText">The caption</param>
    void UpdateProgressDialogButton(string _ButtonText);

    /// <summary>
    /// Method to show the time the sync has taken
    /// </summary>
    /// <param name="_Message">The message to display</param>
    void RefreshSyncTimeTaken(string _Message);

    /// <summary>
    /// Method to fill every progress bar when the sync has finished
    /// </summary>
    void NotifyProgressBarsSyncFinished();

    /// <summary>
    /// Method to empty every progress bar
    /// </summary>
    void ResetProgressBars();

    /// <summary>
    /// Method to show the given buttons
    /// </summary>
    /// <param name="_Fields">The buttons and fields of the page</param>
    void UpdateMenu(List<FoundationPresentationField> _Fields);

    /// <summary>
    /// Method to navigate to the sync log
    /// </summary>
    void NavigateToSyncLog();

    /// <summary>
    /// Method to refresh the button or field at the given index
    /// </summary>
    /// <param name="_Index">The index of the button or field</param>
    void NotifyIndexOfDataSetChanged(int _Index);

    /// <summary>
    /// Method to show the progress of the sync of a data set
    /// </summary>
    /// <param name="_Message">The progress message</param>
    /// <param name="_Entity">The data set</param>
    /// <param name="_TotalPages">The total of the progress</param>
    /// <param name="_CurrentPage">The progress so far</param>
    void UpdateProgressBar(string _Message, SyncEntityTypes _Entity, int _TotalPages, int _CurrentPage);
}
