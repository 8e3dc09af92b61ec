using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;

namespace PelleRel.Common.Views;

/// <summary>
/// Asset Unit Activity interface
/// </summary>
public interface IAssetUnitView
{
    /// <summary>
    /// Method to produce a Snack Bar message at the bottom of the page with the given text
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowSnackBar(string _Message);

    /// <summary>
    /// Method that is called when the data set has changed
    /// </summary>
    void NotifyDataSetChanged();

    /// <summary>
    /// Method that is called when the field at a specified index is added or changed
    /// </summary>
    /// <param name="_IndexOf">The index of the item added or changed</param>
    void NotifyIndexOfDataSetChanged(int _IndexOf);

    /// <summary>
    /// Method to show the progress dialog
    /// </summary>
    void NotifyShowProgressDialog();

    /// <summary>
    /// Method to dismiss the progress dialog
    /// </summary>
    void NotifyDismissProgressDialog();

    /// <summary>
    /// Method to scan the given barcode field
    /// </summary>
    /// <param name="_Field">The field to scan to barcode for</param>
    /// <param name="_Position">value of the position of the field in a list</param>
    void ActionBarcodeCapture(BasePresentationField _Field, int _Position);

    /// <summary>
    /// Method to show a dialog to the user
    /// </summary>
    /// <param name="_DialogTitle">the title of the dialog. this the value stored as R.string.[...]</param>
    /// <param name="_DialogMessage">the message of the dialog. this the value stored as R.string.[...]</param>
    /// <param name="_DialogPositiveButtonLabel">The positive Button's label</param>
    /// <param name="_DialogNegativeButtonLabel">The negative Button's label</param>
    /// <returns>bool which represents the button clicked, true being positive false being negative</returns>
    Task<bool> NotifyShowDialogAsync(string _DialogTitle,
        string _DialogMessage,
        string _DialogPositiveButtonLabel,
        string _DialogNegativeButtonLabel);

    /// <summary>
    /// Method to navigate back to the previous screen
    /// </summary>
    void NavigateBack();

    /// <summary>
    /// Method that is called by the view layer when the Save Button visibility should be changed
    /// </summary>
    /// <param name="_Visible">boolean that represents whether the button should be visible (true) or not (false)</param>
    void SetSaveButtonVisibility(bool _Visible);

    /// <summary>
    /// Method that is called by the view layer when audio should be played
    /// </summary>
    /// <param name="_IsPositive">boolean that represents whether the button should play a positive sound (true) or a negative sound (false)</param>
    void PlaySound(bool _IsPositive);
}
