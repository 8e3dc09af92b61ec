using System.Threading.Tasks;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the sync log view
/// </summary>
public interface ISyncLogView
{
    /// <summary>
    /// Method that is called to refresh the list with updated details
    /// </summary>
   void RefreshSyncLogList();

    /// <summary>
    /// Method that is called to display SyncLog Errors
    /// </summary>
    /// <param name="_DialogTitle">the title of the dialog. this the value stored as R.string.[...]</param>
    /// <param name="_DialogMessage">the message of the dialog. this the value stored as R.string.[...]</param>
    /// <param name="_DialogPositiveButtonLabel">the label of the positive button</param>
    /// <param name="_DialogNegativeButtonLabel">the label of the negative button</param>
    /// <returns>Task</returns>
    Task<bool> ShowSyncLogErrorsDialog(string _DialogTitle, string _DialogMessage, string _DialogPositiveButtonLabel, string _DialogNegativeButtonLabel);

    /// <summary>
    /// Method to produce a Snack Bar message at the bottom of the page with the given text
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowSnackBar(string _Message);

    /// <summary>
    /// Method to navigate to the edit screen of the item in question
    /// </summary>
    /// <param name="_EntityType">The entity type</param>
    /// <param name="_EntityCode">The entity code</param>
    /// <param name="_Barcode">The barcode of the entity (if known)</param>
    /// <param name="_ActionCode">The action code of the entity (if any)</param>
    /// <param name="_PellerelAction">The type of PelleRelAction</param>
    void NavigateToEdit(string _EntityType, string _EntityCode, string _Barcode, string _ActionCode, string _PellerelAction);
}
