using System;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Text;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Messaging: the conversations, the chat, the contact picker, a message's view, pinned messages, the own picture.</summary>
	[Collection ("app")]
	public class JobsDTests
	{
		readonly Backend backend;

		public JobsDTests (Backend backend) => this.backend = backend;

		TestPhone Started (string userid)
		{
			var phone = new TestPhone ();
			phone.Install (backend.Host.ConfigZip (userid));
			phone.Start ();
			phone.DoUntil ("wait 500", "[activity] MainActivity");
			return phone;
		}

		/// <summary>Another user's commands through the back-end's command port, e.g. "chatmessage", "1003", "hello".</summary>
		void Command (string from, string cmd, params string[] postvars)
		{
			using var client = new TcpClient ("127.0.0.1", backend.Host.Port);
			var stream = client.GetStream ();
			string query = "cmd=" + cmd + "&userid=" + from + "&password=" + backend.Host.Pbx.Find (from).Password;
			for (int i = 0; i < postvars.Length; i++)
				query += "&postvar" + (i + 1) + "=" + postvars [i];
			stream.Write (Encoding.UTF8.GetBytes ("CMD," + from + "," + query + "\nexit\n"));
			stream.ReadExactly (new byte [4]);
		}

		void Write (string from, string to, string text) => Command (from, "chatmessage", to, Pbx.ToHex (text));

		[Fact]
		public void D1_TheConversationsAreSearchedHiddenAndAnUnknownSenderIsLookedUpAndOpened ()
		{
			using var phone = Started ("1005");
			phone.Do ("tab 2");
			Write ("1003", "1005", "Coffee at three?");
			Write ("1006", "1005", "Hello Eva, Fredrik here");
			string screen = phone.DoUntil ("wait 500", "Fredrik Nyberg");
			Assert.Contains ("Cecilia Holm", screen);
			Assert.Contains ("1006", backend.Host.Pbx.Find ("1005").Favourites);   // the unknown sender, fetched from the back-end

			screen = phone.Do ("type gensearch cecil");
			Assert.DoesNotContain ("#chatpeople \"Fredrik Nyberg\"", screen);
			phone.Do ("swipe mlistview 0");
			phone.Do ("tap swipebutton0");
			screen = phone.Do ("tap okbutton");
			Assert.DoesNotContain ("#chatpeople \"Cecilia Holm\"", screen);
			screen = phone.Do ("menu showhiddenmessages");
			Assert.Contains ("#chatpeople \"Cecilia Holm\"", screen);

			phone.Do ("type gensearch ");
			screen = phone.Do ("row mlistview 0");
			Assert.Contains ("[activity] Chat", screen);
			Assert.Contains ("Hello Eva, Fredrik here", screen);
		}
	
		[Fact]
		public void D2_AChatLoadsItsHistorySendsTextAndAPhotoThatTheColleagueReceivesAndEditsAGroup ()
		{
			for (int i = 1; i <= 12; i++)
				Write ("1003", "1002", "History " + i);
			for (int i = 1; i <= 45; i++)
				Write ("1005", "1002", "Later " + i);
			Command ("1002", "createmessagegroup", "1003", Pbx.ToHex ("Project X"));
			using var cecilia = Started ("1003");
			using var phone = Started ("1002");
			phone.Do ("tab 2");
			phone.Do ("type gensearch cecil");
			string screen = phone.Do ("row mlistview 0");
			Assert.Contains ("#chattext \"History 12\"", screen);
			Assert.DoesNotContain ("#chattext \"History 1\"", screen);
			screen = phone.Do ("pull listViewChat");
			screen = phone.DoUntil ("wait 500", "#chattext \"History 1\"");
			Assert.Contains ("#chattext \"History 1\"", screen);

			phone.Do ("type editTextChat See you at the fair");
			phone.Do ("tap buttonsend");
			screen = phone.DoUntil ("wait 500", "img:greenarrow");   // delivered to Cecilia's phone
			Assert.Contains ("img:greenarrow", screen);
			phone.Do ("tap buttonattachment");
			phone.Do ("tap but_0_0");   // take a photo

			cecilia.Do ("tab 2");
			cecilia.Do ("type gensearch bertil");
			screen = cecilia.Do ("row mlistview 0");
			Assert.Contains ("See you at the fair", screen);
			screen = cecilia.DoUntil ("wait 500", ".jpg\"");
			screen = cecilia.Do ("row listViewChat " + (Regex.Matches (screen.Substring (screen.IndexOf ("#listViewChat")), @"row (\d+):").Count - 1));   // the photo, the newest
			screen = cecilia.DoUntil ("wait 500", "picture:1x1");   // fetched through the attachment protocol
			Assert.Contains ("[activity] PopupView", screen);
			Assert.Contains ("picture:1x1", screen);

			screen = phone.Do ("row currentchatname 1");   // Project X
			Assert.Contains ("ImageButton #groups", screen);
			phone.Do ("tap groups");
			phone.Do ("tap DEPARTMENTS");
			phone.Do ("type mSearchView eva");
			phone.DoUntil ("wait 500", "Eva Strand");
			phone.Do ("row listcollegues 0");
			phone.Do ("back");
			Assert.Equal (new[] { "1005", "1002" }, backend.Host.Pbx.MembersOf ("Project X"));
		}
	}
}
