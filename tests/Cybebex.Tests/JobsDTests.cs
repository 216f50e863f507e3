using System;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs D1-D3: the conversations, the chat, creating a conversation.</summary>
	[Collection ("app")]
	public class JobsDTests : JobTests
	{
		public JobsDTests (Backend backend) : base (backend) { }

		/// <summary>Another user's client sends a chat message through the back-end.</summary>
		void Write (string from, string to, string text) =>
			backend.Host.Pbx.Command (from, "cmd=chatmessage&postvar1=" + to + "&postvar2=" + Pbx.ToHex (text));

		bool Received (string user, string part) { lock (backend.Host.Pbx.Received) return backend.Host.Pbx.Received.Any (r => r.StartsWith (user + " ") && r.Contains (part)); }

		[Fact]
		public void D1_ConversationsAreSearchedHiddenAndAnUnknownSenderIsLookedUpAndOpened ()
		{
			using var phone = Started ("1001");
			phone.Do ("tab 2");
			Write ("1003", "1001", "Coffee at three?");
			Write ("1006", "1001", "Hello Anna, Fredrik here");   // not in Anna's colleague list
			string screen = phone.DoUntil ("wait 500", "\"Fredrik Nyberg\"");
			Assert.Contains ("#chatpeople \"Cecilia Holm\"", screen);

			screen = phone.Do ("type Search cecil");
			Assert.DoesNotContain ("\"Fredrik Nyberg\"", screen);
			phone.Do ("swipe mlistview 0");
			Assert.Contains ("\"Hide this conversation?\"", phone.Do ("tap swipebutton0"));
			phone.Do ("tap okbutton");
			phone.Do ("type Search ");
			screen = phone.Do ("menu Hide hidden messages");
			Assert.DoesNotContain ("\"Cecilia Holm\"", screen);
			Assert.Contains ("#chatpeople \"Fredrik Nyberg\"", screen);
			Assert.Contains ("#chatpeople \"Cecilia Holm\"", phone.Do ("menu Show hidden messages"));
			backend.Host.Pbx.Command ("1001", "cmd=getchatmessages&postvar1=0&postvar2=-1&postvar3=1003");   // Cecilia's message read on Anna's other client
			Assert.True (Until (() => !phone.Do ("type Search cecil").Contains ("#totalmessages")));   // nothing unread: the swipe unhides
			phone.Do ("swipe mlistview 0");
			phone.Do ("tap swipebutton0");
			phone.Do ("tap okbutton");
			Assert.Contains ("#chatpeople \"Cecilia Holm\"", phone.Do ("menu Hide hidden messages"));

			phone.Do ("type Search fred");
			screen = phone.DoUntil ("row mlistview 0", "[activity] Chat");
			Assert.Contains ("\"Hello Anna, Fredrik here\"", phone.DoUntil ("wait 500", "\"Hello Anna, Fredrik here\""));
			bool lookedup = Received ("1001", "cmd=addfavourite&userid=1001&password=anna1001&postvar1=1006");   // the unknown sender, fetched from the back-end
			backend.Host.Pbx.Command ("1001", "cmd=removefavourite&postvar1=1006");
			Assert.True (lookedup);
		}

		[Fact]
		public void D2_AChatLoadsItsHistorySendsTextAndAPhotoToTheColleaguesPhoneAndEditsAGroup ()
		{
			for (int i = 1; i <= 12; i++)
				Write ("1003", "1002", "History " + i);
			for (int i = 1; i <= 45; i++)
				Write ("1002", "1006", "Note " + i);   // Bertil's newer messages elsewhere: the phone starts with the latest 50
			backend.Host.Pbx.Command ("1002", "cmd=createmessagegroup&postvar1=1001/1003&postvar2=" + Pbx.ToHex ("Project X"));
			using var cecilia = Started ("1003");
			using var phone = Started ("1002");
			phone.Do ("tab 2");
			phone.Do ("type Search cecil");
			string screen = phone.DoUntil ("row mlistview 0", "\"History 12\"");
			Assert.DoesNotContain ("\"History 1\"", screen);                   // the latest ten
			Assert.Contains ("\"History 1\"", phone.DoUntil ("pull listViewChat", "\"History 1\""));   // and the rest of the history

			phone.Do ("type editTextChat See you at the fair");
			phone.Do ("tap buttonsend");
			Assert.Contains ("img:greenarrow", phone.DoUntil ("wait 500", "img:greenarrow"));   // delivered to Cecilia's phone
			Press (phone, phone.DoUntil ("tap buttonattachment", "Take a photo"), "Take a photo");                 // a photo from the camera
			Assert.Contains ("[dialog] \n  Turn on location sharing first", Press (phone, phone.DoUntil ("tap buttonattachment", "Send my position"), "Send my position"));   // location sharing is off
			phone.Do ("tap Ok");

			cecilia.Do ("tab 2");
			cecilia.Do ("type Search bertil");
			cecilia.DoUntil ("row mlistview 0", ".jpg\"");
			screen = cecilia.Do ("wait 1000");   // the chat's history has come (a tap while it loads finds no message)
			Assert.Contains ("\"See you at the fair\"", screen);
			screen = cecilia.DoUntil ("row listViewChat " + RowOf (screen, ".jpg\""), "picture:1x1");   // fetched through the attachment protocol
			Assert.Contains ("[activity] PopupView", screen);
			Assert.Contains ("picture:1x1", screen);

			screen = phone.Do ("screen");
			phone.Do ("row currentchatname " + RowOf (screen.Substring (screen.IndexOf ("#currentchatname")), "\"Project X\""));
			phone.Do ("type editTextChat Stand at six");
			phone.Do ("tap buttonsend");                                                        // to the group
			Assert.Contains ("Bertil Ek: Stand at six", cecilia.DoUntil ("wait 500", "Stand at six"));
			screen = cecilia.DoUntil ("back", "[activity] Chat");                               // not in Bertil's own chat
			Assert.Contains ("\"See you at the fair\"", screen);
			Assert.DoesNotContain ("\"Stand at six\"", screen);
			screen = phone.Do ("tap groups");                                                   // the group's members, all picked
			Assert.Equal (2, Regex.Matches (screen, @"row \d+ \(checked\)").Count);
			phone.Do ("row listcollegues " + RowOf (screen, "\"Anna Berg\""));
			screen = phone.Do ("back");
			Assert.Equal (new[] { "1003", "1002" }, backend.Host.Pbx.MembersOf ("Project X"));   // Anna dropped, Cecilia kept
		}

		[Fact]
		public void D2_AChatWhoseGroupIsGoneIsPickedAgainFromTheChatsList ()
		{
			string group = Regex.Match (backend.Host.Pbx.Command ("1002", "cmd=createmessagegroup&postvar1=1001&postvar2=" + Pbx.ToHex ("Fair crew")), "<chdbid>(\\d+)<").Groups [1].Value;
			Write ("1002", "g" + group, "Crew meets at eight");
			using var phone = Started ("1001");
			backend.Host.Pbx.Command ("1002", "cmd=deletemessagegroup&postvar1=" + group);   // Anna keeps the conversation of a group that is gone
			phone.Do ("tab 2");
			Assert.True (Until (() => phone.Do ("type Search unknown").Contains ("\"Unknown Group\"")));
			phone.DoUntil ("row mlistview 0", "[activity] Chat");
			string screen = phone.Do ("tap Ok");                                                // its members are not known
			screen = phone.DoUntil ("row currentchatname " + RowOf (screen.Substring (screen.IndexOf ("#currentchatname")), "\"Sales team\""), "Sales meeting moved to Friday");
			screen = phone.DoUntil ("row currentchatname " + RowOf (screen.Substring (screen.IndexOf ("#currentchatname")), "\"Unknown\""), "Crew meets at eight");
			Assert.Contains ("\"Crew meets at eight\"", screen);                              // the gone group again, not the chats of group 0
		}

		[Fact]
		public void D3_CreateAConversationWithAPickedContactOpensTheChat ()
		{
			using var phone = Started ("1001");
			phone.Do ("tab 2");
			string screen = phone.Do ("menu Create conversation");
			Assert.Contains ("[title] New conversation", screen);
			screen = phone.DoUntil ("row listcollegues " + RowOf (screen, "\"David Lund\""), "[activity] Chat");
			Assert.Contains ("[title] Chat | David Lund", screen);
			Assert.Contains ("TextView #chatitemdesc \"David Lund\"", screen.Substring (screen.IndexOf ("(selected)")));
		}
	}
}
