using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.Utils;
using MobileBase;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for Stock Management view implementation
/// </summary>
public interface IStockManagementView
{
    /// <summary>
    /// Method to navigate to an Entity Picker
    /// </summary>
    /// <param name="_Field">The field to be selected</param>
    /// <param name="_Position">The index of the selected</param>
    void NavigateToTreePicker(SelectableEntityPresentationField _Field, int _Position);

    /// <summary>
    /// Method to notify the view that the field being displayed has changed
    /// </summary>
    void NotifyDataSetChanged();
    
    /// <summary>
    /// Method to notify the view that a field has had its value changed at the specified _Index
    /// </summary>
    /// <param name="_Index">The list item field to be updated</param>
    void NotifyPropertyDataChangedAt(int _Index);

    /// <summary>
    /// Method to play the resource sound played when a barcode is scanned
    /// </summary>
    void PlayBarcodeScannedSound();

    /// <summary>
    /// Method to play the resource sound played when a barcode is not found
    /// </summary>
    void PlayBarcodeNotFoundSound();
    
    /// <summary>
    /// Method to show a message to the use
    /// </summary>
    /// <remarks>Let's the view determine if its a toast or a snack bar</remarks>
    /// <param name="_Message">The prompt</param>
    /// <param name="_MessageType">The type of message</param>
    void PromptMessage(string _Message, Constants.MessageType _MessageType);

    /// <summary>
    /// Method to dismiss the progress dialog
    /// </summary>
    void NotifyDismissProgressDialog();

    /// <summary>
    /// Method to show the progress dialog
    /// </summary>
    void ShowWaitingProgressDialog();
    
    /// <summary>
    /// Method that is called when the field set at a specified index is added or changed
    /// </summary>
    /// <param name="_SetType">The set type index of the item added or changed</param>
    /// <param name="_Index">The list item index that needs to be updated</param>
    void NotifyIndexOfDataSetChanged(string _SetType, int _Index);

    /// <summary>
     /// Method that is called by the view layer when a back button press is detected
     /// </summary>
    void NavigateBack();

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
    /// Method that is called when any of the Upper Management user properties is changed
    /// </summary>
    void NavigateToOrDismissProperties();

    /// <summary>
    /// Method to present the user with a set of outcomes
    /// </summary>
    /// <param name="_Title">The dialog title</param>
    /// <param name="_Message">The dialog message</param>
    /// <param name="_Outcomes">The outcomes as an array</param>
    /// <returns>The outcome</returns>
    Task<Outcome> PresentOutcomesForResult(string _Title, string _Message, Outcome[] _Outcomes);

    /// <summary>
    /// Method to navigate to the create a new entity
    /// </summary>
    /// <param name="_Title">The title of the new tab</param>
    /// <param name="_EntityType">The entity type of the new object</param>
    /// <param name="_PrefillBarcode">The barcode to prefill in the new object</param>
    void NavigateToCreateEntity(string _Title, string _EntityType, string _PrefillBarcode);
}
