using System.Text.RegularExpressions;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs C: calls, call log and voicemail.</summary>
	[Collection ("app")]
	public class JobsCTests : JobTests
	{
		public JobsCTests (Backend backend) : base (backend) { }

		/// <summary>The number of the list row on the screen that shows the text.</summary>
		static int Row (string screen, string text) =>
			int.Parse (Regex.Match (screen, @"row (\d+)[^:]*:(?:(?!\n *row \d)[\s\S])*" + Regex.Escape (text)).Groups [1].Value);

		[Fact]
		public void C1DialPadCallsThroughFastDialShowsTheCallAndHangsUp ()
		{
			using var phone = Started ("1004", "USEKEYPAD=1", "IPCALLTHROUGH=1");   // the keypad and fast dial
			phone.Do ("tab call");
			phone.Do ("longtap zero");
			foreach (char digit in "46705550123")
				phone.Do ("tap " + new[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" } [digit - '0']);
			phone.Do ("wait 5000");   // the pad's own rate limit
			string screen = phone.DoUntil ("tap call", "#four \"Transfer\"");
			Assert.Contains ("[left app] android.intent.action.CALL tel:+4686000200", screen);   // the main number puts it through
			Assert.Contains ("#dialdisplay \"0705550123\"", screen);
			Assert.Equal ("0705550123", backend.Host.Pbx.Find ("1004").Call.Number);   // +46 became the area code

			Assert.Contains ("\"Transfer to\"", phone.Do ("tap four"));   // the in-call key opens the call's form
			phone.Do ("tap fbuttoncancel");
			phone.DoUntil ("call end", "#dialdisplay \"\"");
			Assert.Null (backend.Host.Pbx.Find ("1004").Call);
		}

		[Fact]
		public void C2CallAColleaguesExtensionAndTransferAnIncomingCall ()
		{
			using var phone = Started ("1004");
			string screen = phone.DoUntil ("tab colleguesintnr", "Cecilia Holm");
			phone.Do ("row listcollegues " + Row (screen, "\"Cecilia Holm\""));
			Assert.Contains ("[left app] android.intent.action.CALL tel:+4686000200,203", phone.Do ("tap but_1_2"));   // through the switchboard
			Assert.Equal ("1004", backend.Host.Pbx.Find ("1003").Call?.Peer);   // Cecilia's phone rings
			phone.Do ("call end");
			phone.Do ("back");

			backend.Host.Pbx.Command ("1002", "cmd=startdialing&password=bertil1002&postvar1=204/");   // Bertil calls
			screen = phone.DoUntil ("call ring +4686000202", "] Bertil Ek: 202");
			phone.Do ("call answer");
			phone.Do ("tap notification " + Regex.Match (screen, @"\[notification (\d+)\] Bertil Ek").Groups [1].Value);
			Assert.Contains ("\"Transfer the call\"", phone.Do ("wait 500"));
			phone.Do ("tap but_0_1");
			phone.Do ("type 200 205");
			phone.Do ("tap fbuttonsend");
			phone.Do ("wait 500");
			Assert.Equal ("1002", backend.Host.Pbx.Find ("1005").Call?.Peer);   // Eva now has Bertil's call
			backend.Host.Pbx.Command ("1002", "cmd=enddialing&password=bertil1002");
			phone.Do ("call end");
		}

		[Fact]
		public void C3MissedCallsRowOpensTheCallLogFilteredAndResetsThem ()
		{
			using var phone = Started ("1001");
			string screen = phone.DoUntil ("wait 500", "missed calls from +46705550123");
			screen = phone.DoUntil ("row statuslistView " + Row (screen, "missed calls from +46705550123"), "#callogname");
			Assert.DoesNotContain ("row 1:", screen);   // only the missed one
			Assert.Contains ("\"Call back via the PBX: Work phone +46705550123\"", phone.Do ("row listViewCallog 0"));
			phone.Do ("back");
			Assert.Contains ("\"Eva Strand\"", phone.Do ("menu Calllog sort"));   // outgoing
			Assert.DoesNotContain ("missed calls", phone.Do ("back"));
		}

		[Fact]
		public void C4VoicemailSearchDownloadReadAndDelete ()
		{
			using var phone = Started ("1002");
			phone.Do ("row statuslistView " + Row (phone.DoUntil ("wait 500", "Listen to voicemail"), "Listen to voicemail"));
			phone.DoUntil ("wait 500", "\"Anna Berg\"");
			Assert.DoesNotContain ("\"Anna Berg\"", phone.Do ("type Search nobody"));
			phone.Do ("type Search anna");
			phone.Do ("swipe listViewVoiceMail 0");
			phone.Do ("tap swipebutton0");   // download
			phone.Do ("wait 1000");
			Assert.Contains ("[activity] PopupView", phone.Do ("row listViewVoiceMail 0"));   // read and play
			string voicemail = backend.Host.Pbx.Command ("1002", "cmd=getvoicemail&password=bertil1002");
			Assert.Contains ("<Read>true</Read><downloaded>true</downloaded>", voicemail);

			phone.Do ("back");
			phone.Do ("swipe listViewVoiceMail 0");
			phone.Do ("tap swipebutton0");   // downloaded: only delete is left
			phone.Do ("tap okbutton");
			phone.Do ("wait 1000");   // (the list keeps its last row when the answer is empty, as the adapter says)
			Assert.DoesNotContain ("9003", backend.Host.Pbx.Command ("1002", "cmd=getvoicemail&password=bertil1002"));
		}

		[Fact]
		public void C5IncomingColleagueShowsTheOverlayAndLooksUpThroughTheLauncher ()
		{
			using var phone = Started ("1003");
			backend.Host.Pbx.Command ("1005", "cmd=startdialing&password=eva1005&postvar1=203/");   // Eva calls Cecilia
			string screen = phone.DoUntil ("call ring +4686000205", "Incoming call from\\nEva Strand");
			Assert.Contains ("] Eva Strand: 205", screen);   // the notification
			screen = phone.DoUntil ("tap Lookup", "#popupheader1 \"Eva Strand\"");
			Assert.Contains ("\"Extension 205\"", screen);
			backend.Host.Pbx.Command ("1005", "cmd=enddialing&password=eva1005");
			phone.Do ("call end");
			phone.Do ("back");   // the popup
			phone.DoUntil ("call ring 0705550177", "[overlay]");   // then an outside number: its lookup is the caller page, not Eva
			Assert.Contains ("caller.php?number=0705550177", phone.DoUntil ("tap Lookup", "[activity] ServerWebView"));
			phone.Do ("call end");
		}

		[Fact]
		public void C6MexReroutesAnOutgoingCallThroughTheSwitchboardAndReportsIt ()
		{
			using var phone = Started ("1005");
			phone.Do ("tab diversion");
			phone.Do ("menu Mex on/off");
			Assert.Contains ("[call] to +4686000200,00705550177 Offhook", phone.DoUntil ("call dial 0705550177", "[call]"));
			Assert.Equal ("0705550177", backend.Host.Pbx.Find ("1005").Call?.Number);
			phone.Do ("call end");
			phone.Do ("wait 500");
			Assert.Null (backend.Host.Pbx.Find ("1005").Call);
		}
	}
}
