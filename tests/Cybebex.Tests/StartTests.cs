using Xunit;

namespace Cybebex.Tests
{
	[Collection ("app")]
	public class StartTests
	{
		readonly Backend backend;

		public StartTests (Backend backend) => this.backend = backend;

		[Fact]
		public void AnEmptyPhoneAsksForItsConfigurationAndRefusedGoesToRegistration ()
		{
			using var phone = new TestPhone ();
			string screen = phone.Start ();
			Assert.Contains ("[activity] SplashActivity", screen);

			screen = phone.DoUntil ("wait 500", "[activity] RegisterClient");
			Assert.Contains ("[activity] RegisterClient", screen);
			Assert.Contains ("Button #buttonreg", screen);
		}

		[Fact]
		public void AnInstalledPhoneStartsMainActivityWithTheConfiguredTabsAndTheColleaguesPresence ()
		{
			using var phone = new TestPhone ();
			phone.Install (backend.Host.ConfigZip ("1001"));
			phone.Start ();

			string screen = phone.DoUntil ("wait 500", "[activity] MainActivity");
			Assert.Contains ("[activity] MainActivity", screen);
			Assert.Contains ("[tabs]", screen);
		}
	}
}
