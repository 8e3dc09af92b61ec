using System.Threading.Tasks;
using BRARENEX.MobileBase.PresentationFields;
using PelleRel.Common.Interfaces;
using PelleRel.Common.Utils;
using MobileBase;

namespace PelleRel.Common.Views;

/// <summary>
/// Interface for asset audit view implementation
/// </summary>
public interface IAssetAuditView
{
    /// <summary>
    /// Method to notify the view that an audit request is started
    /// </summary>
    /// <param name="_ForBarcode">The barcode being audited</param>
    void NotifyAuditRequestStarted(string _ForBarcode);

    /// <summary>
    /// Method to notify the view that the audit request has ended
    /// </summary>
    /// <param name="_ForBarcode">The barcode that was being audited</param>
    void NotifyAuditRequestEnded(string _ForBarcode);

    /// <summary>
    /// Method to notify the view that the field being displayed has changed
    /// </summary>
    void NotifyPropertiesChanged();

    /// <summary>
    /// Method to notify the view that a field has had its value changed at the specified _Index
    /// </summary>
    /// <param name="_Index">The list item field to be updated</param>
    void NotifyPropertyChangedAt(int _Index);

    /// <summary>
    /// Method to notify the view that the contents of the field being displayed has changed
    /// </summary>
    void NotifyListChanged();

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
        IconType _IconType);

    /// <summary>
    /// Method to present the user with a set of outcomes
    /// </summary>
    /// <param name="_Title">The dialog title</param>
    /// <param name="_Message">The dialog message</param>
    /// <param name="_Outcomes">The outcomes as an array</param>
    /// <returns>The outcome</returns>
    Task<Outcome> PresentOutcomesForResult(string _Title, string _Message, params Outcome[] _Outcomes);

    /// <summary>
    /// Method to navigate to the Properties screen
    /// </summary>
    void NavigateToProperties();

    /// <summary>
    /// Method to navigate to an Entity Picker
    /// </summary>
    /// <param name="_SelectableField">The field to be selected</param>
    /// <param name="_Index">The index of the selected</param>
    void NavigateToTreePicker(SelectableEntityPresentationField _SelectableField, int _Index);

    /// <summary>
    /// Method to navigate to the create a new entity
    /// </summary>
    /// <param name="_Title">The title of the new tab</param>
    /// <param name="_EntityType">The entity type of the new object</param>
    /// <param name="_PrefillBarcode">The barcode to prefill in the new object</param>
    void NavigateToCreateEntity(string _Title, string _EntityType, string _PrefillBarcode);

    /// <summary>
    /// Method to navigate to an asset, problem, or work order
    /// </summary>
    /// <param name="_Item">The item to be navigated to</param>
    void NavigateToItem(ISummaryListItem _Item);
    
    /// <summary>
    /// Method to refresh the audit count on the Asset List right side menu
    /// </summary>
    void NotifyRefreshAuditedCount();
}
