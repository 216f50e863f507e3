using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs E: sessions, push-to-talk, lone worker and alarms.</summary>
	[Collection ("app")]
	public class JobsETests : JobTests
	{
		public JobsETests (Backend backend) : base (backend) { }

		/// <summary>Another member's phone on the audio port: starts talking and sends a frame of sound.</summary>
		static void Talk (TcpClient member, string user, string password, int session)
		{
			var s = member.GetStream ();
			s.Write (Encoding.ASCII.GetBytes ($"AUDIOSTREAM,{user},{password},{session},4096,0,1,0,5,100000,16,22050,0,1,1,1000,\n"));
			foreach (var (cmd, size) in new[] { ("STAR", 0), ("DATA", 4410) }) {
				s.Write (Encoding.ASCII.GetBytes (cmd + new string (' ', 10)));
				s.Write (BitConverter.GetBytes (size));
				s.Write (new byte [size]);
			}
		}

		[Fact]
		public void SessionsTabShowsInvitationsAcceptsOpensTheHuntingSessionAndTurnsListeningOff ()
		{
			using var phone = Started ("1003", "ADMIN=1");
			string screen = phone.DoUntil ("tab 0", "Hunting session");
			Assert.Contains ("0 2 |", screen);   // the tab's badge: two invitations
			phone.Do ("swipe mlistview 1");
			phone.Do ("tap Accept the session");
			screen = phone.DoUntil ("tap OK", "0 1 |");
			Assert.Matches ("\"Hunting session\"\\s+TextView #sessiontype \"Started\"\\s+TextView #sessionrole \"Accepted\"", screen);

			screen = phone.Do ("row mlistview 1");
			Assert.Contains ("LinearLayout #talkarea", screen);
			Assert.True (Until (() => backend.Host.Pbx.Find ("1003").S ("AudioOnline") == "1"));
			phone.Do ("menu Pinned messages");   // the listen toggle (its title in the code)
			Assert.True (Until (() => backend.Host.Pbx.Find ("1003").S ("AudioOnline") == "0"));
		}

		[Fact]
		public void HuntingSessionShowsItsMapMarksAGeoItemAndTalksWithTheOtherMembers ()
		{
			using var phone = Started ("1001", "ADMIN=1");
			phone.DoUntil ("tab 0", "Hunting session");
			string screen = phone.DoUntil ("row mlistview 1", "polygon 59.38,18.05 59.42,18.05 59.42,18.15 59.38,18.15");
			Assert.Contains ("marker \"Stand 4\" 59.4,18.1", screen);
			phone.Do ("tap imagebuttonMenu");
			screen = phone.DoUntil ("tap Mark Game", "marker \"Game\"");
			Assert.Single (Regex.Matches (screen, "marker \"Stand 4\""));   // the session's geo items, shown again, once each
			var me = backend.Host.Pbx.Find ("1001");   // the own position as the back-end has it (another test may have moved Anna)
			Assert.Contains ($"marker \"Game\" {double.Parse (me.S ("gpslat"), CultureInfo.InvariantCulture):0.####},{double.Parse (me.S ("gpslong"), CultureInfo.InvariantCulture):0.####}", screen);

			phone.Do ("set microphone.level=2000");
			Assert.Contains ("#whoistalking \"Anna Berg\"", phone.DoUntil ("press talkarea", "#whoistalking \"Anna Berg\""));
			phone.Do ("wait 1000");   // talking for a second
			phone.Do ("release talkarea");
			Assert.True (Until (() => backend.Host.Pbx.Find ("1001").AudioBytes > 0));

			using var david = new TcpClient ("127.0.0.1", backend.Host.AudioPort);
			Talk (david, "1004", "david1004", 2);
			Assert.Contains ("#whoistalking \"David Lund\"", phone.DoUntil ("wait 500", "#whoistalking \"David Lund\""));
			Assert.Contains ("[speaker] 4410 bytes played", phone.DoUntil ("wait 500", "bytes played"));
		}

		[Fact]
		public void LoneWorkerSessionCarriesItsDurationAndTheCheckOutPromptsAnswersReachTheBackEnd ()
		{
			using var phone = Started ("1002", "CTADDONS=2.3");
			phone.Do ("tab functions");
			phone.DoUntil ("tap img:recording2", "marker \"Bertil Ek\" 57.7089,11.9746");   // the lone worker's tile; its map shows the own position
			phone.Do ("tap btnConfirmLocation");
			phone.Do ("row PickerSessionDurationHour 2");
			phone.Do ("row PickerSessionDurationMinute 30");
			Assert.Contains (@"Session length 2 hours , 30 minutes\nCheck in every 0 minutes\n", phone.Do ("tap btnCreateSession"));
			Assert.Contains ("[activity] LoneWorkerSession", phone.DoUntil ("tap OK", "[activity] LoneWorkerSession"));
			Assert.True (Until (() => Received ("1002", "cmd=createloneworker&", "&postvar1=2-30&postvar2=0&")));
			phone.Do ("back");

			// A session of 0 h 0 min is over at once: the back-end asks to check out, on the main screen behind the session's.
			phone.Do ("row PickerSessionDurationHour 0");
			phone.Do ("row PickerSessionDurationMinute 0");
			foreach (string answer in new[] { "OK", "No" }) {
				phone.Do ("tap btnCreateSession");
				phone.DoUntil ("tap OK", "[activity] LoneWorkerSession");
				Assert.Contains ("\"Check out of the lone worker session?\"", phone.DoUntil ("back", "\"Check out of the lone worker session?\""));
				phone.Do ("tap " + answer);
			}
			Assert.True (Received ("1002", "cmd=loneworkercheckout&"));
			Assert.True (Until (() => backend.Host.Pbx.Find ("1002").S ("AvailableReason") == "14"));
			backend.Host.Pbx.Command ("1002", "cmd=emergency&postvar1=0");   // as the alarm centre clears it

			// Fredrik has no location text; his second session takes his own status as the back-end sent it for the first.
			using var fredrik = Started ("1006", "CTADDONS=2.3");
			fredrik.Do ("tab functions");
			fredrik.Do ("tap img:recording2");
			for (int i = 0; i < 2; i++) {
				fredrik.Do ("tap btnConfirmLocation");
				fredrik.Do ("tap btnCreateSession");
				Assert.Contains ("[activity] LoneWorkerSession", fredrik.DoUntil ("tap OK", "[activity] LoneWorkerSession"));
				fredrik.DoUntil ("back", "\"Check out of the lone worker session?\"");
				fredrik.Do ("tap OK");
			}
			backend.Host.Pbx.ServerCommand ("1006", 34);                       // the back-end asks to check in
			Assert.Contains ("\"Check in to the lone worker session?\"", fredrik.DoUntil ("wait 500", "\"Check in to the lone worker session?\""));
			fredrik.Do ("tap OK");
			Assert.True (Until (() => Received ("1006", "cmd=loneworkercheckin&")));
		}

		bool Received (string user, params string[] parts)
		{
			lock (backend.Host.Pbx.Received)
				return backend.Host.Pbx.Received.Exists (r => r.StartsWith (user + " ") && Array.TrueForAll (parts, r.Contains));
		}

		[Fact]
		public void WithAnOrientationSettingOnTheSensorsStateReachesTheBackEnd ()
		{
			using var phone = Started ("1004", "DEVORUPDOWN=1");
			// the phone lies on its back (z = 1 g): UPSIDEDOWN, reported as DEVORUPDOWN asks
			Assert.True (Until (() => phone.Do ("sensor 0 0 9.81") != null && backend.Host.Pbx.Find ("1004").Orientations.Contains ("1 UPSIDEDOWN")));
		}

		[Fact]
		public void SensorTestRecordsTheReadingsSavesThemAsCsvAndMailsThem ()
		{
			using var phone = Started ("1005", "ADMIN=1");
			phone.Do ("menu Orientation and movement test");
			phone.Do ("tap debugonoff");   // start
			phone.Do ("sensor 0.5 0.25 9.8");
			Assert.Contains (@"TextView #debugdata ""\n0.5,0.25,9.8,", phone.Do ("sensor 1 2 3"));
			phone.Do ("tap debugonoff");   // stop: save as
			phone.Do ("type textInputEditText1 walk");
			string saved = System.Text.RegularExpressions.Regex.Match (phone.Do ("tap OK"), @"Saved in (\S+/walk\.csv)").Groups [1].Value;
			Assert.Matches (@"^0\.5;0\.25;9\.8;[-0-9 :.]+\n1;2;3;", System.IO.File.ReadAllText (saved));

			phone.Do ("tap Ok");
			phone.Do ("tap debugonoff");   // again, and saved under the suggested name
			phone.Do ("sensor 1 2 3");
			phone.Do ("tap debugonoff");
			Assert.Matches (@"Saved in \S+/SensorData_[^\n]+\.csv", phone.Do ("tap OK"));
			phone.Do ("tap Ok");
			Assert.Matches (@"\[left app\] android.intent.action.CHOOSER android.intent.action.SENDTO mailto:eva.strand%40pbx.example file://\S+SensorData_[^\n]+\.csv",
				phone.Do ("tap senddebugdata"));
		}
	}
}
