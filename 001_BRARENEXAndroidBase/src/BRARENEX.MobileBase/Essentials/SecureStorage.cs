using System.Threading.Tasks;

namespace BRARENEX.MobileBase.Essentials
{
	/// <summary>
	/// Access to the OS secure storage (Xamarin.Essentials) through one shared instance.
	/// </summary>
	public class SecureStorage
	{
		/// <summary>
		/// One shared instance. Each member passes the key straight to
		/// Xamarin.Essentials.SecureStorage.
		/// </summary>
		public static SecureStorage Instance { get; } = new SecureStorage();

		public Task<string> GetAsync(string _Key) => Xamarin.Essentials.SecureStorage.GetAsync(_Key);

		public Task SetAsync(string _Key, string _Value) => Xamarin.Essentials.SecureStorage.SetAsync(_Key, _Value);

		public bool Remove(string _Key) => Xamarin.Essentials.SecureStorage.Remove(_Key);
	}
}
