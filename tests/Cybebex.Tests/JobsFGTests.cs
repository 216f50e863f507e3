using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs F and G: functions, web pages, settings, support, debug and admin.</summary>
	[Collection ("app")]
	public class JobsFGTests : JobTests
	{
		public JobsFGTests (Backend backend) : base (backend) { }

		/// <summary>An administrator's phone; the own status tab comes first (TABORDER=3).</summary>
		TestPhone Admin () => Started ("1001", "ADMIN=1", "TABORDER=3");

		bool Requested (string part1, string part2) => backend.Host.HttpRequests.ToList ().Any (r => r.Contains (part1) && r.Contains (part2));

		[Fact]
		public void F1_FunctionsTabShowsTheAddOnTilesAndEachOpensItsModule ()
		{
			using var phone = Started ("1001", "CTADDONS=1.2.3.9");
			string screen = phone.Do ("tab functions");
			Assert.Contains ("\"Location Manager\"", screen);
			Assert.Contains ("\"Status Manager\"", screen);
			Assert.Contains ("Button #btnCreateSession \"Start the session\"", phone.Do ("tap img:recording2"));   // the lone worker (add-on 3, "safet")
			phone.Do ("back");
			Assert.Contains ("Task manager", phone.Do ("tap img:checkbox"));
			phone.Do ("tap Ok");
			Assert.Contains ("url:http://www.cybebex.example/locationmanager.php (POST licid=1001)", phone.Do ("tap img:locationmanager"));
			phone.Do ("back");
			Assert.Contains ("SwipeListView #listhanv", phone.Do ("tap img:diversion"));
		}

		[Fact]
		public void F2_AServerPageIsPostedOpensInTheBrowserForAdminsClosesOnAQuickRuleLeaveUrlAndTransfersAnIncomingCall ()
		{
			using var phone = Admin ();
			phone.Do ("tab diversion");
			Assert.Contains ("url:http://www.cybebex.example/statusmanager.php (POST licid=1001)", phone.Do ("tap Status manager"));
			Assert.Contains ("[left app] android.intent.action.VIEW http://www.cybebex.example/statusmanager.php", phone.Do ("menu Open Url in Browser"));
			Assert.Contains ("[activity] MainActivity", phone.Do ("link http://www.cybebex.example/rules/index#/PresetRules"));

			// the incoming call on Cecilia's phone: the back-end pushes the caller popup to every phone of the user, and
			// the phones earlier tests left behind are fewer for her than for Anna
			using var cecilia = Started ("1003", "TRANSFERSUPPORTED=1");
			string screen = cecilia.DoUntil ("call ring +46705550123", "] +46705550123: +46705550123");   // a caller who is no colleague
			cecilia.Do ("call answer");
			for (int i = 0; i < 20 && backend.Host.Pbx.Find ("1003").S ("dialing") != "2"; i++)
				cecilia.Do ("wait 500");
			cecilia.Do ("wait 3000");                                           // the call's state reaches the phone (the page offers the transfer only then)
			Assert.Contains ("url:http://www.cybebex.example/caller.php?number=+46705550123", cecilia.Do ("tap notification " + Regex.Match (screen, @"\[notification (\d+)\] \+46705550123").Groups [1].Value));
			cecilia.Do ("menu Transfer the call");
			cecilia.Do ("type 200 205");
			cecilia.Do ("tap fbuttonsend");
			for (int i = 0; i < 20 && backend.Host.Pbx.Find ("1005").Call?.Number != "+46705550123"; i++)
				cecilia.Do ("wait 500");
			Assert.Equal ("+46705550123", backend.Host.Pbx.Find ("1005").Call?.Number);   // Eva has the caller now
			backend.Host.Pbx.Command ("1005", "cmd=enddialing&password=eva1005");
			cecilia.Do ("call end");
		}

		[Fact]
		public void G1_SavedSettingsAreCheckedAndStartTheLocationReporting ()
		{
			using var phone = Started ("1001");
			phone.Do ("menu Settings");
			phone.Do ("tap 200");
			phone.Do ("type 202 ");
			string screen = phone.Do ("tap fbuttonsave");
			Assert.Contains ("EditText #202 \"\" hint:\"The field may not be empty\"", screen);
			Assert.Contains ("Button #fbuttonsave \"Save\"", screen);
			phone.Do ("type 202 Anna Berg");
			Assert.Contains ("[activity] MainActivity", phone.Do ("tap fbuttonsave"));
			for (int i = 0; i < 15 && !backend.Host.Pbx.Find ("1001").S ("gpslat").StartsWith ("59.3326"); i++) {
				phone.Do ("set position=59.3326,18.0649");
				phone.Do ("wait 1000");
			}
			Assert.StartsWith ("18.0649", backend.Host.Pbx.Find ("1001").S ("gpslong"));
		}

		[Fact]
		public void G2_SupportShowsTheLicenceAndCopiesAndSendsTheClientInfo ()
		{
			using var phone = Started ("1001");
			string screen = phone.Do ("menu Support");
			Assert.Contains ("\"License id: 1001\"", screen);
			Assert.Contains ("EditText #uniqueIdLabel \"358240051111110\"", screen);
			Assert.Contains ("\"Configuration: Stand-in PBX\"", screen);
			Assert.Contains ("[clipboard] GUID: 358240051111110", phone.Do ("tap CopyLicenseButton"));
			Assert.Contains ("url:http://www.cybebex.example/clientinfo.php?imei=358240051111110&osversion=5&licid=1001", phone.Do ("tap sendinfoButton"));
			phone.Do ("back");
			Assert.Contains ("url:http://www.cybebex.example/reseller.php?licid=1001", phone.Do ("tap ResellerInfoButton"));
			phone.Do ("back");
			Assert.Contains ("[activity] DebugLogin", phone.Do ("tap StartDebug"));
		}

		[Fact]
		public void G3_AboutShowsTheTermsOfUse ()
		{
			using var phone = Started ("1001");
			Assert.Contains ("\"Privacy Policy\"", phone.Do ("menu About"));
			Assert.Contains ("url:http://www.cybebex.example/eula", phone.Do ("tap Terms of Use"));
		}

		[Fact]
		public void G4_TheDebugMenuNeedsTheConfiguredPasswordAndSendsTheLiveLog ()
		{
			using var phone = Started ("1001");
			phone.Do ("menu Support");
			phone.Do ("tap StartDebug");
			phone.Do ("type password debug");
			Assert.Contains ("Invalid password, Contact Cybebex if you need to debug", phone.Do ("tap loginbut"));
			phone.Do ("tap Ok");
			phone.Do ("type password standin-debug");
			Assert.Contains ("ToggleButton #debugonoff \"OFF\"", phone.Do ("tap loginbut"));
			phone.Do ("tap debugonoff");
			phone.Do ("back");
			Assert.Contains ("MyActivityLifecycleCallbacks OnActivityPaused", phone.Do ("tap StartDebug"));
			Assert.Matches ("OK: [1-9][0-9]* characters of log received", phone.DoUntil ("tap senddebugdata", "characters of log received"));
			Assert.True (Requested ("adddebugdata.php?imei=358240051111110", "logdata="));
			phone.Do ("tap Ok");
			Assert.Contains ("TextView #debugdata \"\"", phone.Do ("tap clearbugdata"));
		}

		[Fact]
		public void G5_AnAdminImpersonatesALicenceFromTheBackendsList ()
		{
			using var phone = Admin ();
			phone.DoUntil ("menu Impersonate", "Nordic Telecom Partner AB");
			Assert.Contains ("Please select a user to impersonate", phone.Do ("tap button1"));
			phone.Do ("tap Ok");
			phone.Do ("row spinner1 1");
			Assert.Contains ("\"Nordic Telecom Partner AB\\nSupport desk\\nEva Strand (1005)\"", phone.Do ("row spinner3 1"));
			Assert.Contains ("\"Stand-in PBX AB\\nStand-in PBX\\nAnna Berg (1001)\"", phone.Do ("row spinner1 0"));
			phone.Do ("row spinner3 1");
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("tap button1", "[activity] NotRegistered"));
			Assert.True (Requested ("make.example", "imei=358240052222220"));
		}

		[Fact]
		public void G6_AnAdminTriggersAnotherConfigurationAndIsAskedToUpdate ()
		{
			using var phone = Admin ();
			Assert.Contains ("url:http://www.cybebex.example/helpers/admintriggerdownload.php?action=0&imei=358240051111110", phone.Do ("menu Trigger a configuration"));
			Assert.Contains ("TextView #qheader", phone.Do ("back"));
			Assert.Contains ("[activity] NotRegistered", phone.DoUntil ("tap qbutton1", "[activity] NotRegistered"));
		}
	}
}
