using System.Linq;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs A: start, registration and configuration.</summary>
	[Collection ("app")]
	public class JobsATests
	{
		const string Link = "open cybebex://com.cybebex.nextg/";
		readonly Backend backend;

		public JobsATests (Backend backend) => this.backend = backend;

		static TestPhone Empty ()
		{
			var phone = new TestPhone ();
			Assert.Contains ("Downloading configuration", phone.Start ());
			phone.DoUntil ("wait 500", "[activity] NotRegistered");
			return phone;
		}

		/// <summary>Behind the licence gate: installed, started from the launcher, its status connection open.</summary>
		TestPhone Installed (string user)
		{
			var phone = new TestPhone ();
			phone.Install (backend.Host.ConfigZip (user));
			int links = backend.Host.Pbx.Links (user);
			phone.Start ();
			for (int i = 0; i < 40 && backend.Host.Pbx.Links (user) <= links; i++)
				phone.Do ("wait 500");
			Assert.Contains ("[tabs]", phone.DoUntil ("wait 500", "[activity] MainActivity"));
			return phone;
		}

		bool Received (string url)
		{
			lock (backend.Host.HttpRequests)
				return backend.Host.HttpRequests.Any (r => r.Contains (url));
		}

		[Fact]
		public void A1_AnInstalledPhoneStartsWithItsTabsAndItsAboutScreenShowsCopyrightAndLinks ()
		{
			using var phone = Installed ("1001");
			string screen = phone.Do ("menu About");
			Assert.Contains ("#textViewCopyright \"Copyright © Cybebex\"", screen);
			Assert.Contains ("#textViewTermsOfUse \"Terms of Use\"", screen);
			Assert.Contains ("url:http://www.cybebex.example/privacy-policy", phone.Do ("tap textViewPrivacyPolicy"));
		}

		[Fact]
		public void A2_RegistrationShowsTheFormTheCodeImpliesAndTheRefusal ()
		{
			using var phone = Empty ();
			phone.Do ("tap registerbtn");
			Assert.Contains ("Invalid Code", phone.DoUntil ("tap buttonreg", "[dialog]"));
			phone.Do ("tap Ok");
			phone.Do ("type code Sales");
			string screen = phone.DoUntil ("tap buttonreg", "#inputMobilePhone");
			Assert.Contains ("#inputMobilePhone \"0701234567\"", screen);
			Assert.Contains ("#inputEmail \"user@example.com\"", screen);
			Assert.Contains ("Registration refused", phone.DoUntil ("tap buttonreg", "[dialog]"));
		}

		[Fact]
		public void A3_TheNotRegisteredScreenOffersADemoWhoseDownloadIsRefused ()
		{
			using var phone = Empty ();
			Assert.Contains ("\"Stand-in PBX\"", phone.Do ("tap downloaddemobtn"));
			phone.Do ("row list 0");
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("wait 500", "[activity] NotRegistered"));
			Assert.True (Received ("demoreq=1&action=e&imei=358240051111110"));
		}

		[Fact]
		public void A4_TheServersConfigCommandClosesTheStatusConnectionAndDownloadsAgain ()
		{
			using var phone = Installed ("1005");
			int links = backend.Host.Pbx.Links ("1005");
			backend.Host.Pbx.ForceUpdateConfig ("1005", false);
			Assert.Contains ("#qcheckbox \"Overwrite settings\" [x]", phone.DoUntil ("wait 500", "Overwrite settings"));
			Assert.Contains ("Downloading configuration", phone.Do ("tap Yes"));
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("wait 500", "[activity] NotRegistered"));
			Assert.Equal (links - 1, backend.Host.Pbx.Links ("1005"));
		}

		[Fact]
		public void A5_UnregisteringLogsTheLicenceOutAndLeavesThePhoneUnregistered ()
		{
			using var phone = Installed ("1002");
			Assert.Contains ("\"Unregister this device\"", phone.Do ("menu Unregister this device"));
			phone.Do ("tap OK");
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("wait 500", "[activity] NotRegistered"));
			Assert.True (Received ("/api/user-log-out/?licenseId=1002"));
		}

		[Fact]
		public void A6_BackAsksBeforeExitingAndQuitStopsTheService ()
		{
			using var phone = Installed ("1003");
			Assert.Contains ("Exit the program?", phone.Do ("back"));
			Assert.Contains ("[activity] MainActivity", phone.Do ("tap No"));
			string screen = phone.DoUntil ("menu Quit", "home screen");
			Assert.Contains ("(none: home screen)", screen);
			Assert.DoesNotContain ("[notification 64]", screen);
		}

		[Fact]
		public void A7_DeepLinksDialAndShowAColleague ()
		{
			using var phone = Installed ("1004");
			Assert.Contains ("[call] to 204", phone.DoUntil (Link + "call:204", "[call]"));
			Assert.Contains ("#popupheader1 \"Cecilia Holm\"", phone.DoUntil (Link + "status:1003", "popupheader1"));
		}
	}
}
