namespace GalmeVio.UI.Mobile
{
    /// <summary>
    /// The credential of a user: the token is returned by the login.
    /// </summary>
    public class Credential : ICredential
    {
        /// <summary>
        /// All three strings start null until a caller or the login fills them.
        /// </summary>
        public Credential()
        {
        }

        #region Members of ICredential

        public string Username { get; set; }

        public string Password { get; set; }

        public string Token { get; set; }

        #endregion
    }
}
