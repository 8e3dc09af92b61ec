namespace PelleRel.Common.Views;

 /// <summary>
/// Interface to implement the view layer
/// </summary>
public interface ISummaryListView
{
    /// <summary>
    /// Method to navigate to the item editor screen
    /// </summary>
    /// <param name="_SummaryListItem">The item to be edited</param>
    void NavigateToItem(Interfaces.ISummaryListItem _SummaryListItem);  

    /// <summary>
    /// Method to create a new item
    /// </summary>
    void CreateItem();

    /// <summary>
    /// Method to show a progress dialog
    /// </summary>
    void ShowWaitingProgressDialog();

    /// <summary>
    /// Method to dismiss the dialog
    /// </summary>
    void DismissProgressDialog();

    /// <summary>
    /// Method to navigate to an asset by it's rfid tag
    /// </summary>
    /// <param name="_SummaryListItem">The item representing an asset</param>
    void NavigateToRFIDLocate(Interfaces.ISummaryListItem _SummaryListItem);

    /// <summary>
    /// Method to show a message
    /// </summary>
    /// <param name="_Message">The message to display. This is not a resource id</param>
    void ShowMessage(string _Message);
}
