namespace PelleRel.Common.Views;

/// <summary>
/// Interface for the login layer implementation
/// </summary>
public interface ILoginView
{
    /// <summary>
    /// Method that is called by the presenter when login is successful
    /// </summary>
    void NotifyLoginSuccess();

    /// <summary>
    /// Method that is called by the presenter when authentication fails
    /// </summary>
    /// <param name="_Operation">The operation that failed</param>
    /// <param name="_Message">The message to be displayed</param>
    void NotifyAuthenticationFailed(string _Operation, string _Message);

    /// <summary>
    /// Method that is called by the presenter to navigate to the settings page
    /// </summary>
    void NavigateToSettings();

    /// <summary>
    /// Method that is called by the presenter to navigate to the file settings page
    /// </summary>
    void NavigateToFileSettings(string _FileName, string _FilePath);

    /// <summary>
    /// Method that is called by the presenter to show a message to the user
    /// </summary>
    /// <param name="_Message">The message Key</param>
    void ShowSnackBar(string _Message);
}
