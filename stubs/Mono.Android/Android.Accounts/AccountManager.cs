// Stand-in for Android's android.accounts.AccountManager and Account: the one account of the device settings
// (account, account.type).
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Accounts
{
	[Register ("android/accounts/AccountManager", DoNotGenerateAcw = true)]
	public partial class AccountManager : Java.Lang.Object
	{
		public static AccountManager Get (Context context) => new AccountManager ();

		public Account[] GetAccounts () => string.IsNullOrEmpty (DeviceSettings.Get ("account")) ? new Account [0]
			: new[] { new Account (DeviceSettings.Get ("account"), DeviceSettings.Get ("account.type")) };
	}

	[Register ("android/accounts/Account", DoNotGenerateAcw = true)]
	public partial class Account : Java.Lang.Object, Android.OS.IParcelable
	{
		public Account (string name, string type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; }

		public string Type { get; }
	}
}
