using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the entity edit layer implementation
/// </summary>
public interface IEditView
{
    /// <summary>
    /// Method that is called by the view layer when it should save its state
    /// </summary>
    void NotifyDataSetChanged();

    /// <summary>
    /// Method to produce a Snack Bar message at the bottom of the page with the given text
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowSnackBar(string _Message);

    /// <summary>
    /// Method that is called when the entity at a specified index is added or changed
    /// </summary>
    /// <param name="_SetType">The set type of the item added or changed</param>
    /// <param name="_Index">The index of the item added or changed</param>
    void NotifyIndexOfDataSetChanged(string _SetType, int _Index);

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
    /// Method to navigate to a tree picker
    /// </summary>
    /// <param name="_Field">The field</param>
    /// <param name="_Position">value of the position of the field in a list</param>
    void NavigateToTreePicker(SelectableEntityPresentationField _Field, int _Position);

    /// <summary>
    /// Method to navigate back to the previous screen
    /// </summary>
    void NavigateBack();   

    /// <summary>
    /// Method that is called to show the progress dialog
    /// </summary>
    void NotifyShowProgressDialog();

    /// <summary>
    /// Method that is called to dismiss the progress dialog
    /// </summary>
    void NotifyDismissProgressDialog();

    /// <summary>
    /// Method to navigate to the asset list with a prefilled barcode
    /// </summary>
    /// <param name="_Barcode">The barcode of the asset</param>
    void NotifyCreateNewAsset(string _Barcode);

    /// <summary>
    /// Method to create a new prefilled action
    /// </summary>
    /// <param name="_EntityCode">The code of the entity</param>
    /// <param name="_ActionCode">The code of the action</param>
    /// <param name="_EntityType">The entity type</param>
    void CreateAction(string _EntityCode, string _ActionCode, string _EntityType);

    /// <summary>
    /// Method that is called when the save button is pressed and is successful
    /// </summary>
    /// <param name="_EntityCode">The code of the entity</param>
    /// <param name="_EntityType">The entity type</param>
    void NotifyEntitySaveSuccessful(string _EntityCode, string _EntityType);

    /// <summary>
    /// Method to navigate to the edit screen for the action on the specified entity
    /// </summary>
    /// <param name="_EntityCode">The code of the entity</param>
    /// <param name="_ActionCode">The code of the action</param>
    /// <param name="_EntityType">The entity type</param>
    /// <param name="_EntityDescription">The description of the entity</param>
    void NavigateToActionEdit(string _EntityCode, string _ActionCode, string _EntityType, string _EntityDescription);

    /// <summary>
    /// Method that is called by the view layer when audio should be played
    /// </summary>
    /// <param name="_IsPositive">boolean that represents whether the button should play a positive sound (true) or a negative sound (false)</param>
    void PlaySound(bool _IsPositive);

    /// <summary>
    /// Method that is called the view should open a file on the device
    /// </summary>   
    void OpenFile(string _FilePath);

    /// <summary>
    /// Method that is called by the presenter to refresh the side menu
    /// </summary>
    void ActionRefreshTabsMenu();

    /// <summary>
    /// Method that is called by the presenter to refresh the toolbar
    /// </summary>
    void ActionRefreshToolbar();

    /// <summary>
    /// Method that is called to DataCapture a Barcode
    /// </summary>
    /// <param name="_Field">The field that is being updated by this action</param>
    /// <param name="_Position">value of the position of the field in a list</param>
    void ActionBarcodeCapture(BasePresentationField _Field, int _Position);

    /// <summary>
    /// Method that is called to DataCapture an RFID Tag
    /// </summary>
    /// <param name="_Field">The field that is being updated by this action</param>
    /// <param name="_Position">value of the position of the field in a list</param>
    void ActionRfidCapture(BasePresentationField _Field, int _Position);

    /// <summary>
    /// Method that is called to initiate the RFID Locate Screen to find tags
    /// </summary>
    /// <param name="_Field">The field that is being updated by this action</param>
    /// <param name="_Position">value of the position of the field in a list</param>
    void ActionRfidLocate(BasePresentationField _Field, int _Position);

    /// <summary>
    /// Method that is called set the visibility of the RFID Locate action button
    /// </summary>
    /// <param name="_Visibility">boolean that represents whether the button should be visible (true) or not (false)</param>
    public void ActionSetFloatingActionButtonThreeVisibility(bool _Visibility);

    /// <summary>
    /// Method that is called set the visibility of Barcode Scan action button
    /// </summary>
    /// <param name="_Visibility">boolean that represents whether the button should be visible (true) or not (false)</param>
    void ActionSetFloatingActionButtonVisibility(bool _Visibility);
}
