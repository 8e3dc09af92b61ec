/*
 * Holds a username and a password together with a token string.
 */
namespace GalmeVio.UI.Mobile
{
    public interface ICredential
    {
        string Username { get; set; }
        string Password { get; set; }
        string Token { get; set; }
    }
}
