using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using MobileBase;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the Stock Transfer layer implementation
/// </summary>
public interface IStockTransferView
{
    /// <summary>
    /// Method that is called when the field set at a specified index is added or changed
    /// </summary>
    /// <param name="_IndexOf">The index of the list item to be updated</param>
    void NotifyIndexOfDataSetChanged(int _IndexOf);

    /// <summary>
    /// Method to show a dialog to the user
    /// </summary>
    /// <param name="_DialogTitle">The dialog title</param>
    /// <param name="_DialogMessage">The dialog message</param>
    /// <param name="_DialogPositiveButtonLabel">The dialog positive button label</param>
    /// <param name="_DialogNegativeButtonLabel">The dialog negative button label</param>
    /// <param name="_IconType">The type of the icon</param>
    /// <returns>Task</returns>
    Task<bool> NotifyShowDialogAsync(string _DialogTitle,
        string _DialogMessage,
        string _DialogPositiveButtonLabel,
        string _DialogNegativeButtonLabel,
        IconType _IconType = IconType.Error);

    /// <summary>
    /// Method that is called to navigate back to the previous screen
    /// </summary>
    void NavigateBack();

    /// <summary>
    /// Method that is called by the view layer when the Save Button visibility should be changed
    /// </summary>
    /// <param name="_Visible">boolean that represents whether the button should be visible (true) or not (false)</param>
    void SetSaveButtonVisibility(bool _Visible);

    /// <summary>
    /// Method that is called by the view layer when is should DataCapture the barcode
    /// </summary>
    /// <param name="_Field">The field</param>
    /// <param name="_Position">The position</param>
    void ActionBarcodeCapture(BasePresentationField _Field, int _Position);

    /// <summary>
    /// Method that is called by the view layer when should show a progress dialog
    /// </summary>
    void NotifyShowProgressDialog();

    /// <summary>
    /// Method that is called by the view layer when should dismiss a progress dialog
    /// </summary>
    void NotifyDismissProgressDialog();

    /// <summary>
    /// Method that is called when the data set has changed
    /// </summary>
    void NotifyDataSetChanged();

    /// <summary>
    /// Method to produce a Snack Bar message at the bottom of the page with the given text
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowSnackBar(string _Message);

    /// <summary>
    /// Method that is called by the presenter to navigate to a tree picker
    /// </summary>
    /// <param name="_Field">The field</param>
    /// <param name="_Position">value of the position of the field in a list</param>
    void NavigateToTreePicker(SelectableEntityPresentationField _Field, int _Position);

    /// <summary>
    /// Method that is called by the presenter when audio should be played
    /// </summary>
    /// <param name="_IsPositive">boolean that represents whether the button should play a positive sound (true) or a negative sound (false)</param>
    void PlaySound(bool _IsPositive);
}
