using System.Linq;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs A: start, registration and configuration.</summary>
	[Collection ("app")]
	public class JobsATests : JobTests
	{
		const string Link = "open cybebex://com.cybebex.nextg/";
		public JobsATests (Backend backend) : base (backend) { }

		/// <summary>An empty phone asks for its configuration and, refused, shows the not-registered screen.</summary>
		TestPhone Empty ()
		{
			var phone = new TestPhone ();
			int asked = Count ("action=d&");
			phone.Start ();
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("wait 500", "[activity] NotRegistered"));
			Assert.Equal (asked + 1, Count ("action=d&"));
			return phone;
		}

		/// <summary>Behind the licence gate: installed, started from the launcher, its status connection open.</summary>
		TestPhone Installed (string user)
		{
			var phone = new TestPhone ();
			phone.Install (backend.Host.ConfigZip (user));
			int links = backend.Host.Pbx.Links (user);
			phone.Start ();
			Assert.Contains ("[tabs]", phone.DoUntil ("wait 500", "[activity] MainActivity"));
			WaitForLinks (phone, user, links + 1);
			return phone;
		}

		void WaitForLinks (TestPhone phone, string user, int links)
		{
			for (int i = 0; i < 40 && backend.Host.Pbx.Links (user) != links; i++)
				phone.Do ("wait 500");
			Assert.Equal (links, backend.Host.Pbx.Links (user));
		}

		int Count (string url)
		{
			lock (backend.Host.HttpRequests)
				return backend.Host.HttpRequests.Count (r => r.Contains (url));
		}

		[Fact]
		public void A1_AnInstalledPhoneStartsWithItsTabsAndItsAboutScreenShowsCopyrightAndLinks ()
		{
			string storage;
			using (var first = Installed ("1001")) {
				first.Do ("quit");
				storage = first.Storage;
			}
			using var phone = new TestPhone (storage);   // started again, it keeps its configuration
			phone.Start ();
			Assert.Contains ("[tabs]", phone.DoUntil ("wait 500", "[tabs]"));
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
			int demos = Count ("demoreq=1&action=e&imei=358240051111110");
			Assert.Contains ("\"Stand-in PBX\"", phone.Do ("tap downloaddemobtn"));
			phone.Do ("row list 0");
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("wait 500", "[activity] NotRegistered"));
			Assert.Equal (1, Count ("demoreq=1&action=e&imei=358240051111110") - demos);
		}

		[Fact]
		public void A4_TheServersConfigCommandClosesTheStatusConnectionAndDownloadsAgain ()
		{
			using var phone = Installed ("1005");
			int links = backend.Host.Pbx.Links ("1005");
			backend.Host.Pbx.ForceUpdateConfig ("1005", false);
			Assert.Contains ("#qcheckbox \"Overwrite settings\" [x]", phone.DoUntil ("wait 500", "Overwrite settings"));
			int asked = Count ("action=d&");
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("tap Yes", "[activity] NotRegistered"));
			Assert.Equal (asked + 1, Count ("action=d&"));
			WaitForLinks (phone, "1005", links - 1);
		}

		[Fact]
		public void A5_UnregisteringLogsTheLicenceOutAndLeavesThePhoneUnregistered ()
		{
			using var phone = Installed ("1002");
			int logouts = Count ("/api/user-log-out/?licenseId=1002");
			Assert.Contains ("\"Unregister this device\"", phone.Do ("menu Unregister this device"));
			phone.Do ("tap OK");
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("wait 500", "[activity] NotRegistered"));
			Assert.Equal (1, Count ("/api/user-log-out/?licenseId=1002") - logouts);
		}

		[Fact]
		public void A6_BackAsksBeforeExitingAndQuitStopsTheService ()
		{
			using var phone = Installed ("1003");
			Assert.Contains ("Exit the program?", phone.Do ("back"));
			Assert.Contains ("[activity] MainActivity", phone.Do ("tap No"));
			int links = backend.Host.Pbx.Links ("1003");
			Assert.Contains ("(none: home screen)", phone.DoUntil ("menu Quit", "home screen"));
			WaitForLinks (phone, "1003", links - 1);
		}

		[Fact]
		public void A7_DeepLinksDialAndShowAColleague ()
		{
			using var phone = Installed ("1004");
			Assert.Contains ("[call] to +4686000200,202", phone.DoUntil (Link + "call:202", "[call]"));   // through the sample's switchboard (SWTBNR, DTMFP)
			Assert.Contains ("#popupheader1 \"Cecilia Holm\"", phone.DoUntil (Link + "status:1003", "popupheader1"));
			Assert.Contains ("[tabs] *0 ", phone.DoUntil (Link + "status:@204", "[tabs] *0 "));   // the own one (by the main id): the own status tab
		}
	}
}
