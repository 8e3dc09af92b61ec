using Xamarin.Essentials;

namespace PelleRel.Common.Settings
{
    /// <summary>
    /// Settings kept in the OS secure storage: the trust the user gave the server's certificate.
    /// </summary>
    public class SecureSettings
    {
        private const string c_ServerCertificateStateKey = "server_certificate_state";
        private const string c_ServerCertificatePublicKeyKey = "server_certificate_public_key";

        /// <summary>
        /// Gets the app's secure settings
        /// </summary>
        public static SecureSettings Instance { get; } = new SecureSettings();

        /// <summary>
        /// Gets or sets the state of the server certificate (Trusted, Prompt, UserAccepted)
        /// </summary>
        public string ServerCertificateState
        {
            get => Get(c_ServerCertificateStateKey);
            set => Set(c_ServerCertificateStateKey, value);
        }

        /// <summary>
        /// Gets or sets the public key of the server certificate the user was asked about
        /// </summary>
        public string ServerCertificatePublicKey
        {
            get => Get(c_ServerCertificatePublicKeyKey);
            set => Set(c_ServerCertificatePublicKeyKey, value);
        }

        private static string Get(string _Key) => SecureStorage.GetAsync(_Key).Result;

        private static void Set(string _Key, string _Value)
        {
            if (_Value == null)
                SecureStorage.Remove(_Key);
            else
                SecureStorage.SetAsync(_Key, _Value).Wait();
        }
    }
}
