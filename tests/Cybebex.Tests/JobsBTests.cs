using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs B: presence, colleagues and status, each started from the launcher behind the licence gate.</summary>
	[Collection ("app")]
	public class JobsBTests : JobTests
	{
		public JobsBTests (Backend backend) : base (backend) { }

		/// <summary>Another client of the back-end: one CMD line on its port as that user.</summary>
		string Cmd (string user, string query)
		{
			using var client = new TcpClient ("127.0.0.1", backend.Host.Port);
			var stream = client.GetStream ();
			stream.Write (Encoding.UTF8.GetBytes ("CMD," + user + "," + query + "\nexit\n"));
			var length = new byte [4];
			stream.ReadExactly (length);
			var reply = new byte [BitConverter.ToInt32 (length)];
			stream.ReadExactly (reply);
			return Encoding.UTF8.GetString (reply);
		}
		/// <summary>Opens the popup of the colleague in the colleagues tab.</summary>
		static string Popup (TestPhone phone, string name)
		{
			string screen = phone.DoUntil ("tab 1", "\"" + name + "\"");
			return phone.Do ("row listcollegues " + RowOf (screen, "\"" + name + "\""));
		}

		User U (string user) => backend.Host.Pbx.Find (user);

		bool Received (string user, string part) { lock (backend.Host.Pbx.Received) return backend.Host.Pbx.Received.Any (r => r.StartsWith (user + " ") && r.Contains (part)); }

		[Fact]
		public void B1_ColleaguesShowTheBackEndsUsersWithLivePresenceAndFilter ()
		{
			using var phone = Started ("1005");
			string screen = phone.DoUntil ("tab 1", "\"Lunch 13:00\"");
			Assert.Contains ("\"Bertil Ek\"", screen);

			Cmd ("1002", "cmd=enddialing");                                     // Bertil, on another client: off the phone (a call shows his device)
			Cmd ("1002", "cmd=mob.internal.presence&postvar1=Lunch&postvar2=12:30");
			Assert.Contains ("\"Bertil Ek\"\n                TextView #Text2 \"Sales\"\n                TextView #Text3 \"Lunch 12:30\"",
				phone.DoUntil ("wait 500", "\"Lunch 12:30\""));
			Cmd ("1002", "cmd=mob.internal.removepresence");

			Assert.DoesNotContain ("\"Bertil Ek\"", phone.Do ("menu Go"));   // the search bar opens on Eva's favourites: none
			screen = phone.DoUntil ("tap DEPARTMENTS", "\"David Lund\"");      // her department, Support
			Assert.DoesNotContain ("\"Bertil Ek\"", screen);
			Assert.Contains ("\"Bertil Ek\"", phone.DoUntil ("tap ALL", "\"Bertil Ek\""));
			phone.Do ("menu Collegues Sort");                                  // by department, then by availability: Cecilia at lunch first
			Assert.Equal ("0", RowOf (phone.Do ("menu Collegues Sort"), "\"Cecilia Holm\""));
		}

		[Fact]
		public void B1_AColleaguesFailedLoneWorkerCheckInShowsAsHisEmergency ()
		{
			using var phone = Started ("1005");
			phone.DoUntil ("tab 1", "\"Bertil Ek\"");
			Cmd ("1002", "cmd=emergency&postvar1=1&postvar2=13");             // Bertil's lone worker check-in failed: not available, reason 13
			try {
				Assert.Contains ("\"Bertil Ek\"\n                TextView #Text2 \"Sales\"\n                TextView #Text3 \"Emergency: failed check-in\"",
					phone.DoUntil ("wait 500", "\"Emergency: failed check-in\""));
			} finally {
				Cmd ("1002", "cmd=emergency&postvar1=0");
			}
		}

		[Fact]
		public void B2_ColleaguePopupDialsFromTheDeskPhoneAndMails ()
		{
			using var phone = Started ("1005");
			string screen = Popup (phone, "Bertil Ek");
			Assert.DoesNotContain ("#popupheader1", Press (phone, screen, "Call from the desk phone: Extension 202"));   // the popup closes
			Assert.True (Until (() => Received ("1005", "cmd=pbx.utilities.dialfromdeskphone&userid=1005&password=eva1005&postvar1=202")));
			Assert.Contains ("SENDTO mailto:bertil.ek%40pbx.example", Press (phone, Popup (phone, "Bertil Ek"), "Email"));
		}

		[Fact]
		public void B3_FavouritesChangeInThePopupAndBySwipeAndTheBackEndKeepsThem ()
		{
			using var phone = Started ("1005");
			Press (phone, Popup (phone, "Cecilia Holm"), "Add to favourites");
			string screen = phone.DoUntil ("menu Go", "\"Cecilia Holm\"");     // the favourites filter
			Assert.DoesNotContain ("\"Bertil Ek\"", screen);
			Assert.Contains ("1003", backend.Host.Pbx.Find ("1005").Favourites);

			phone.Do ("swipe listcollegues 0");
			phone.Do ("tap Remove favourite");
			Assert.True (Until (() => backend.Host.Pbx.Find ("1005").Favourites.Count == 0));
			Assert.DoesNotContain ("\"Cecilia Holm\"", phone.Do ("wait 500"));
		}

		[Fact]
		public void B4_MyStatusAndAColleaguesDetailShowTheirRowsAndATapRunsTheRow ()
		{
			using var phone = Started ("1003");
			string screen = phone.DoUntil ("wait 500", "\"Lunch 13:00\"");
			Assert.Contains ("#statusname \"Cecilia Holm\"", screen);
			Assert.Contains ("#extensiontext \"Extension 203\"", screen);
			Assert.Contains ("#department \"Sales\"", screen);

			string mobile = U ("1002").S ("MobileNumber");
			U ("1002").Status ["MobileNumber"] = "";                            // without a mobile number his diversion still shows its target
			try {
				Cmd ("1002", "cmd=mob.internal.callforward.allcalls&postvar1=0705550123");
				Press (phone, Popup (phone, "Bertil Ek"), "Bertil Ek");           // info: Bertil's detail
				screen = phone.DoUntil ("wait 500", "\"All calls diverted");
				Assert.Contains ("\"All calls diverted allcalls 0705550123\"", screen);
			} finally {
				U ("1002").Status ["MobileNumber"] = mobile;
				Cmd ("1002", "cmd=mob.internal.callforward.allcalls.remove");
			}
			Assert.Contains ("#sharetext \"On the road\"", screen);
			Assert.Contains ("SENDTO mailto:bertil.ek%40pbx.example", phone.Do ("row statuslistViewc " + RowOf (screen, "\"bertil.ek@pbx.example\"")));
		}
	
		[Fact]
		public void B5_MyPresenceMoodInOfficeAndLocationChangeFromTheStatusTab ()
		{
			using var phone = Started ("1004", "CTMODULESERVERLICENSE=1.4");      // with the geofence module
			string screen = phone.DoUntil ("wait 500", "\"Location not shared\"");
			phone.Do ("type sharetext Working from home");
			phone.Do ("enter sharetext");
			Assert.True (Until (() => U ("1004").S ("Moodtext") == "Working from home"));

			phone.Do ("swipe statuslistView " + RowOf (screen, "\"No presence set\""));
			phone.Do ("tap Presence");                                         // the presence menu of the diversion tab
			phone.Do ("row listhanv 0");                                       // Lunch
			screen = phone.DoUntil ("tab 0", "\"Lunch\"");
			phone.Do ("swipe statuslistView " + RowOf (screen, "\"Lunch\""));
			phone.Do ("tap Remove presence");
			Assert.True (Until (() => U ("1004").S ("presence") == ""));

			phone.Do ("row statuslistView " + RowOf (screen, "\"In or out of the office not known\""));
			Assert.True (Until (() => U ("1004").S ("InOffice") == "1"));
			phone.Do ("swipe statuslistView " + RowOf (screen, "\"Location not shared\""));
			phone.Do ("tap Share my location");                              // share my location
			Assert.True (Until (() => phone.Do ("set position=59.3300,18.0700") != null && U ("1004").S ("gpslat").StartsWith ("59.33")));
			phone.Do ("swipe statuslistView " + RowOf (screen, "\"Location not shared\""));
			phone.Do ("tap Create a geofence");
			Assert.True (Until (() => U ("1004").S ("CurrentGeoFenceIds") != ""));
			phone.Do ("type sharetext At the customer");                       // still typing when the presence changes
			Cmd ("1004", "cmd=mob.internal.presence&postvar1=Lunch&postvar2=13:00");
			Assert.Contains ("#sharetext \"At the customer\"", phone.DoUntil ("wait 500", "\"Lunch"));
			Cmd ("1004", "cmd=mob.internal.removepresence");
			phone.Do ("type sharetext ");
			phone.Do ("enter sharetext");
		}

		[Fact]
		public void B5_QuickRulesFromTheBackEndAreEditedTurnedOnAndOpenTheirPage ()
		{
			using var phone = Started ("1002");
			phone.Do ("tab 3");
			string screen = phone.DoUntil ("tap Quick rules", "\"Lunch on weekdays\"");
			const string on = "#swipebutton0 \"Off\"(?:(?!row \\d)[\\s\\S])*\"";   // the row of a rule that is on offers "off"
			Assert.Matches (on + "Gone home at five\"", screen);
			Assert.DoesNotMatch (on + "Lunch on weekdays\"", screen);
			string row = RowOf (screen, "\"Lunch on weekdays\"");
			phone.Do ("swipe listhanv " + row);
			phone.Do ("tap On");
			Assert.True (Until (() => Regex.IsMatch (phone.Do ("screen"), on + "Lunch on weekdays\"")));   // the back-end's list again

			Assert.Contains ("url:http://www.cybebex.example/rules/mydiversionsedit?id=11 (POST licid=1002)", phone.Do ("row listhanv " + row));
			Assert.Contains ("\"Lunch on weekdays\"", phone.Do ("link http://www.cybebex.example/rules/mydiversionsedit#/PresetRules"));
			phone.Do ("swipe listhanv " + row);
			phone.Do ("tap Off");
			Assert.True (Until (() => Received ("1002", "cmd=mob.internal.setqikrule&postvar1=11&postvar2=0")));

			screen = phone.DoUntil ("tab 0", "\"Edit\"");          // the in-office row, with the quick rule the back-end described
			phone.Do ("swipe statuslistView " + RowOf (screen, "\"In the office\""));
			phone.Do ("tap Edit");
			Assert.Contains ("url:http://www.cybebex.example/rules/mydiversionsedit?id=13\n", phone.DoUntil ("tap okbutton", "[activity] ServerWebView"));   // the back-end's answer: the rule's page
			Assert.True (Received ("1002", "cmd=mob.internal.editqikrule&postvar1=7&postvar2=1&postvar3=1"));
		}

		[Fact]
		public void B6_DiversionMenuLeavesSendAnIpCommandAndDialThePbx ()
		{
			using var phone = Started ("1003");
			phone.Do ("tab 3");
			Assert.Contains ("\"Gone home\"", phone.Do ("row listhanv 0"));   // Presence, one level down
			phone.Do ("row listhanv 2");
			Assert.True (Until (() => U ("1003").S ("presence") == "Gone home"));
			phone.Do ("row listhanv 1");                                       // Diversion
			Assert.Contains ("[left app] android.intent.action.CALL tel:+4686000299,*21*", phone.Do ("row listhanv 1"));   // the sample's DTMFP pause before the code
			phone.Do ("call end");                                             // hang up, so Cecilia is not left in a call
			Cmd ("1003", "cmd=mob.internal.presence&postvar1=Lunch&postvar2=13:00");
		}

		[Fact]
		public void B7_AFormChecksItsFieldsAndSendsThem ()
		{
			using var phone = Started ("1004");
			phone.Do ("tab 3");
			phone.Do ("row listhanv 1");
			phone.Do ("row listhanv 0");                                       // All calls to: a number field
			Assert.Contains ("EditText #200 \"\" hint:\"The field may not be empty\"", phone.Do ("tap fbuttonsend"));
			phone.Do ("type 200 +46701234567");
			phone.Do ("tap fbuttonsend");
			Assert.True (Until (() => U ("1004").S ("forward").EndsWith ("701234567")));

			phone.Do ("row listhanv 0");
			Assert.Contains ("TimePicker #200", phone.Do ("row listhanv 3"));  // Out, back at: a time and its picker
			phone.Do ("row 200 3");                                            // back in one hour
			Assert.True (Until (() => U ("1004").S ("presence") == "Out"));
			Assert.Equal (DateTime.Now.AddHours (1).Hour, int.Parse (U ("1004").S ("presencepara").Split (':') [0]));
			Cmd ("1004", "cmd=mob.internal.callforward.allcalls.remove");
			Cmd ("1004", "cmd=mob.internal.removepresence");
		}

		[Fact]
		public void B8_HuntGroupsShowMyStateAndJoinAndLeave ()
		{
			using var phone = Started ("1002");
			string screen = phone.DoUntil ("wait 500", "Logged in (1)");
			screen = phone.Do ("row statuslistView " + RowOf (screen, "Logged in (1)"));
			Assert.Contains ("img:exit2_64_g\n          TextView #huntgrouptext \"Sales (301)\"", screen);
			Assert.Contains ("img:exit2_64_r", phone.DoUntil ("row listHuntGroups 0", "img:exit2_64_r"));   // leave Sales
			Assert.Equal ("0", U ("1002").S ("groupsall"));
			phone.Do ("menu Login all");
			Assert.True (Until (() => U ("1002").S ("groupsall") == "1"));

			phone.Do ("back");
			screen = Press (phone, Popup (phone, "Cecilia Holm"), "Cecilia Holm");   // a colleague's groups
			phone.Do ("row statuslistViewc " + RowOf (screen, "Logged in"));
			Cmd ("1004", "cmd=mob.internal.presence&postvar1=Lunch&postvar2=13:00");   // while another colleague's status changes
			Assert.Contains ("\"Sales (301)\"", phone.Do ("wait 3000"));
			Cmd ("1004", "cmd=mob.internal.removepresence");
		}

		[Fact]
		public void B9_HuntGroupInfoShowsTheMembersAndTheirNumbers ()
		{
			using var phone = Started ("1003");
			string screen = phone.DoUntil ("wait 500", "Logged in (0)");
			phone.Do ("row statuslistView " + RowOf (screen, "Logged in (0)"));
			screen = phone.DoUntil ("tap acdgroupinfo", "\"Cecilia Holm\"");   // the group's members
			Assert.Contains ("\"Bertil Ek\"\n          ImageView #acdgroupinfo img:exit2_64_g", screen);
			Assert.Contains ("\"Cecilia Holm\"\n          ImageView #acdgroupinfo img:exit2_64_r", screen);
			screen = phone.Do ("row listHuntGroups 1");
			Assert.Contains ("\"Extension 203\"", screen);
			Assert.DoesNotContain ("#popupheader1", Press (phone, screen, "Extension 203"));   // dialled: the popup closes
		}

		[Fact]
		public void B10_MeetingShowsItsDetailsAndIsProlongedAndEnded ()
		{
			using var phone = Started ("1005");
			string screen = phone.DoUntil ("wait 500", "\"Project review\"");
			string row = RowOf (screen, "\"Project review\"");
			screen = phone.Do ("row statuslistView " + row);
			Assert.Contains ("[title] Project review | Room 4", screen);
			Assert.Contains ("#caldesc \"Quarterly figures\"", screen);
			Assert.Contains ("#callend \"15:00\"", screen);
			Assert.Contains ("\"David Lund\"", screen);
			Cmd ("1004", "cmd=mob.internal.presence&postvar1=Lunch&postvar2=12:45");   // an attendee's presence shows while the meeting is open
			Assert.Contains ("#Text2 \"Lunch\"", phone.DoUntil ("wait 500", "#Text2 \"Lunch\""));
			Cmd ("1004", "cmd=mob.internal.removepresence");
			phone.Do ("back");

			phone.Do ("swipe statuslistView " + row);
			phone.Do ("tap Prolong the meeting");
			Assert.True (Until (() => U ("1005").S ("Cal_End") == "15:15"));
			phone.Do ("swipe statuslistView " + row);
			phone.Do ("tap End the meeting");
			Assert.True (Until (() => U ("1005").S ("Cal_subject") == ""));
		}

		[Fact]
		public void B11_MapsShowTheColleaguesWhereTheyAre ()
		{
			using (var mapbox = Started ("1005", "MAPPROVIDER=1", "CTMODULESERVERLICENSE=1.4")) {
				mapbox.DoUntil ("tab 1", "\"Bertil Ek\"");
				for (int i = 0; i < 4; i++)
					mapbox.Do ("menu Collegues Sort");                         // name, department, availability, location row, location
				Assert.Contains ("marker \"Bertil Ek\" 57.7089,11.9746", mapbox.Do ("screen"));
				Cmd ("1001", "cmd=location&postvar1=2026-12-13T10:00:00&postvar2=59.34&postvar3=18.08");   // Anna moves: her one marker moves
				Assert.Single (Regex.Matches (mapbox.DoUntil ("wait 500", "marker \"Anna Berg\" 59.34,18.08"), "marker \"Anna Berg\""));
				Cmd ("1001", "cmd=location&postvar1=2026-12-13T10:05:00&postvar2=0&postvar3=0");            // Anna leaves the map: her marker goes
				Assert.True (Until (() => !mapbox.Do ("wait 500").Contains ("marker \"Anna Berg\"")));
				Cmd ("1001", "cmd=location&postvar1=2026-12-13T10:10:00&postvar2=59.34&postvar3=18.08");   // and comes back with one marker
				Assert.Single (Regex.Matches (mapbox.DoUntil ("wait 500", "marker \"Anna Berg\""), "marker \"Anna Berg\""));
				mapbox.Do ("marker Bertil Ek");
				Assert.Contains ("#popupheader3 \"Gothenburg\"", mapbox.Do ("marker Bertil Ek"));
			}
			using var google = Started ("1003");
			string screen = Press (google, Popup (google, "Bertil Ek"), "Show on Map");
			Assert.Contains ("[activity] ColleguesAllMap\n", screen);
			Assert.Contains ("marker \"Bertil Ek\" 57.7089,11.9746", screen);
			Cmd ("1001", "cmd=location&postvar1=2026-12-13T10:20:00&postvar2=59.35&postvar3=18.09");   // a status redraws the map
			google.DoUntil ("wait 500", "marker \"Anna Berg\" 59.35,18.09");
			Assert.Single (Regex.Matches (google.Do ("marker Bertil Ek"), @"\[dialog\]"));   // a tap on his info window opens one popup
		}

		[Fact]
		public void B12_ConnectionDialogShowsTheLinkClearsAnEmergencyAndReconnects ()
		{
			using var phone = Started ("1004");
			Cmd ("1004", "cmd=emergency&postvar1=1&postvar2=3");              // the alarm, raised on another device
			string screen = "";                                                 // the logo, again until the alarm has reached the phone
			Assert.True (Until (() => (screen = phone.Do ("home")).Contains ("Turn off the alarm") || phone.Do ("back") == null));
			Assert.Contains ("#connectiontext \"Online 127.0.0.1:" + backend.Host.Port + "\"", screen);
			phone.Do ("tap resetemergency");
			Assert.True (Until (() => U ("1004").S ("Available") == "1"));

			backend.Host.Pbx.ServerCommand ("1004", 11, "1", "");             // the back-end stops the phone's status connection (SERVERSERVERCOMMAND)
			Assert.True (Until (() => backend.Host.Pbx.Links ("1004") == 0));
			Assert.Contains ("Button #restartbutton \"Connect\"", phone.DoUntil ("home", "#connectiontext \"Offline "));
			phone.Do ("tap restartbutton");
			Assert.True (Until (() => backend.Host.Pbx.Links ("1004") == 1));
		}
	}
}
