using System;
using System.Linq;
using System.Threading;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>The background service: status connection and server commands, location, telemetry, push, log upload.</summary>
	[Collection ("app")]
	public class JobsHTests : JobTests
	{
		public JobsHTests (Backend backend) : base (backend) { }

		/// <summary>The operator repeats a server command until the phone shows the text (the phone has logged in); gives the screens.</summary>
		string Pushing (TestPhone phone, string user, string expected, int code, params string[] para)
		{
			string screens = "";
			for (var end = DateTime.UtcNow.AddSeconds (20); !screens.Contains (expected) && DateTime.UtcNow < end;) {
				backend.Host.Pbx.ServerCommand (user, code, para);
				screens += phone.Do ("wait 500");
			}
			return screens;
		}
		[Fact]
		public void TheServiceKeepsTheStatusConnectionInTheForegroundAndCarriesOutTheServerCommands ()
		{
			using var phone = Started ("1004");
			Pbx pbx = backend.Host.Pbx;
			string screen = Pushing (phone, "1004", "[toast] Fire drill at 14:00", 7, "", "Fire drill at 14:00");
			Assert.Contains ("[notification 64] nextG", screen);

			pbx.Drop ("1004");   // the back-end drops the connection: the service connects again
			Assert.Contains ("[toast] Back online", Pushing (phone, "1004", "[toast] Back online", 7, "", "Back online"));

			pbx.ServerCommand ("1004", 23, "", "Version 2.1 is available");   // a code without a handler
			pbx.ServerCommand ("1004", 8, "HIDNRSTAT", "1");                   // set a configuration value, then
			pbx.ServerCommand ("1004", 13);                                    // report the status now
			pbx.ServerCommand ("1004", 4, "1099", "The gate code is 4711");   // a chat from someone not among the colleagues
			pbx.ServerCommand ("1004", 37, "0812345678", "Carl Customer", "false");   // remote dial
			screen = phone.DoUntil ("wait 500", "[call] to");
			phone.Do ("call end");
			Assert.Contains ("[call] to +4686000200,00812345678", screen);   // through the switchboard, with the line access (LA)
			Assert.Contains ("nextG: Version 2.1 is available", screen);
			Assert.Contains ("1099: The gate code is 4711", screen);   // the sender's id stands for the name
			Assert.True (Until (() => pbx.Find ("1004").S ("hiddennumber") == "1"));
		}

		[Fact]
		public void WithLocationOnThePhonesPositionReachesTheBackEndAndColleaguesSeeIt ()
		{
			using (var phone = Started ("1005")) {
				phone.Do ("menu Settings");
				phone.Do ("tap 200");   // Report location
				phone.Do ("tap fbuttonsave");
				phone.Do ("wait 5500");   // the app sends one position in 5 s at most
				Assert.Contains ("\"Stora Torget 1, 753 20 Uppsala\"", phone.DoUntil ("set position=59.8586,17.6389", "Uppsala"));   // the own location row
				Assert.True (Until (() => backend.Host.Pbx.Find ("1005").S ("gpslat").StartsWith ("59.8586")));
				phone.Do ("menu Settings");
				phone.Do ("tap 200");   // Report location off
				phone.Do ("tap fbuttonsave");
				phone.Do ("wait 5500");
				phone.Do ("set position=59.3293,18.0686");
				phone.Do ("wait 3000");
				Assert.StartsWith ("59.8586", backend.Host.Pbx.Find ("1005").S ("gpslat"));   // no position is sent any more
			}
			using var colleague = Started ("1002");
			string screen = colleague.DoUntil ("tab 1", "Eva Strand", 40);
			Assert.Contains ("#position", screen.Substring (screen.IndexOf ("\"Eva Strand\"")).Split ("row ") [0]);
		}

		[Fact]
		public void BatteryNetworkBluetoothAndRingerReachTheBackEndAsTheSettingsAsk ()
		{
			using var phone = Started ("1003", "SENDBATSTAT=1", "SENDNETINFO=1", "SENDBLUETOOTHINFO=1", "SENDPROFSTAT=1");
			phone.Do ("set battery.level=15");
			phone.Do ("set ringer.mode=Silent");
			phone.Do ("set bluetooth.device=Car kit");
			phone.Do ("set net.type=Mobile");
			User u = backend.Host.Pbx.Find ("1003");
			Assert.True (Until (() => u.S ("BatteryStatus") == "1" && u.S ("PhoneSoundProfile") == "2" && u.Bluetooth == "Car kit"
				&& u.S ("Wifi") == "0" && u.S ("currentnetworkname") == "Telia"));
			phone.Do ("set battery.level=5");   // five percent is a nearly empty battery, not five tenths of a full one
			Assert.True (Until (() => u.S ("BatteryStatus") == "0"));
		}

		[Fact]
		public void ThePushChannelIsRegisteredWithTheBackEnd ()
		{
			using var phone = Started ("1002");
			// the token the push service made for this device (its ANDROID_ID) and this app
			Assert.True (Until (() => backend.Host.Pbx.Find ("1002").PushToken.StartsWith ("9774d56d682e549c-com.cybebex.nextg-")));
		}

		[Fact]
		public void ACrashPostsTheLogAndTheConfigurationToTheLogServer ()
		{
			using var phone = Started ("1001");
			// a talk event without its media address makes the app crash
			Assert.Contains ("[crash] NullPointerException", Pushing (phone, "1001", "[crash]", 38, "talk"));
			Assert.True (Until (() => {
				lock (backend.Host.Pbx.LogUploads)
					return backend.Host.Pbx.LogUploads.Any (f => f ["logdata"].Contains ("UnhandledExceptionRaiser: NullPointerException")
						&& f ["confdata"].Contains ("CTUSERNAME=1001") && f ["imei"] != "");
			}));
		}
	}
}
