using System;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs D4-D7: the contact picker, a message's view, pinned messages, the own picture.</summary>
	[Collection ("app")]
	public class JobsDViewTests : JobTests, IDisposable
	{
		public JobsDViewTests (Backend backend) : base (backend) { }

		/// <summary>The back-end lets go of the closed phones' status connections, which nothing reads any more.</summary>
		public void Dispose ()
		{
			backend.Host.Pbx.Drop ("1001");
			backend.Host.Pbx.Drop ("1003");
		}

		/// <summary>A message from a user's other client, through the back-end; gives its id.</summary>
		string Write (string from, string to, string text) =>
			Regex.Match (backend.Host.Pbx.Command (from, "cmd=chatmessage&postvar1=" + to + "&postvar2=" + Pbx.ToHex (text)), "<chdbid>(\\d+)<").Groups [1].Value;

		string Chat (string user, string with) => backend.Host.Pbx.Command (user, "cmd=getchatmessages&postvar1=0&postvar2=0&postvar3=" + with);

		/// <summary>Opens the chat with the colleague from the messages tab and the message in it.</summary>
		static string OpenMessage (TestPhone phone, string colleague, string text)
		{
			string screen = phone.DoUntil ("tab 2", "\"" + colleague + "\"");
			phone.DoUntil ("row mlistview " + RowOf (screen, "#chatpeople \"" + colleague + "\""), text);
			screen = phone.Do ("wait 1000");   // the chat's history has come (a tap while it loads finds no message)
			return phone.DoUntil ("row listViewChat " + RowOf (screen, text), "[activity] PopupView");
		}

		[Fact]
		public void D4_TheDialPadsPickerShowsFavouritesAndADepartmentAndDialsThePickedNumber ()
		{
			using var phone = Started ("1001", "USEKEYPAD=1");
			phone.Do ("tab call");
			string screen = phone.DoUntil ("tap favourites", "\"David Lund\"");
			Assert.Contains ("[title] Favourites | Pick one to call", screen);
			Assert.Contains ("\"Bertil Ek\"", screen);   // Anna's favourites
			Assert.DoesNotContain ("\"Eva Strand\"", screen);
			phone.Do ("swipe listcollegues " + RowOf (screen, "\"Bertil Ek\""));   // a swiped row's chat is with that row's colleague
			Assert.Contains ("[title] Chat | Bertil Ek", phone.Do ("tap Chat"));
			phone.Do ("back");
			phone.DoUntil ("tap DEPARTMENTS", "\"Anna Berg\"");
			phone.Do ("tap FAVOURITES");
			screen = phone.DoUntil ("type mSearchView david", "#popupheader1", 1);
			Assert.DoesNotContain ("\"Bertil Ek\"", screen);
			screen = phone.Do ("row listcollegues " + RowOf (screen, "\"David Lund\""));   // two numbers: pick one
			Assert.Contains ("#popupheader1 \"David Lund\"", screen);
			screen = phone.Do ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"Select Mobile \\+46701000204\"").Groups [1].Value);
			Assert.Contains ("[left app] android.intent.action.CALL tel:+4686000200,00701000204", screen);   // through the switchboard
			Assert.Equal ("0701000204", backend.Host.Pbx.Find ("1001").Call?.Number);
			phone.DoUntil ("call end", "#dialdisplay \"\"");
			Assert.True (Until (() => backend.Host.Pbx.Find ("1001").Call == null));   // hung up
		}

		[Fact]
		public void D5_AMessageShowsItsLinksWhoseCommandsRunAndIsDeleted ()
		{
			string id = Write ("1003", "1004", "Ask Bertil Ek or see www.pbx.example/orders");   // from Cecilia's other client
			var png = new byte [] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 3 };   // 4x3
			string photo = Regex.Match (backend.Host.Pbx.Attachment (new[] { "ATTACHMENT", "1004", "david1004", "1", "24", "photo.jpg", "0", "1003", "1", "0", "0", "" }, png),
				"<chdbid>(\\d+)<").Groups [1].Value;   // David's photo
			using var phone = Started ("1003");
			string screen = OpenMessage (phone, "David Lund", "\"Ask Bertil Ek or see www.pbx.example/orders\"");
			Assert.Contains ("href=\"cybebex://com.cybebex.nextg/status:1002\"><img src=\"info.png\">Bertil Ek</a>", screen);   // a colleague
			Assert.Contains ("href=\"http://www.pbx.example/orders\"", screen);
			Assert.Contains ("#popupheader1 \"Bertil Ek\"", phone.Do ("link cybebex://com.cybebex.nextg/status:1002"));   // the link's command
			phone.Do ("back");

			screen = phone.Do ("tap " + Regex.Match (screen, @"#(m\d) img:delete").Groups [1].Value);
			Assert.Contains ("[activity] Chat", screen);
			Assert.True (Until (() => !Chat ("1003", "1004").Contains ("<chdbid>" + id + "<")));

			screen = phone.Do ("screen");
			screen = phone.DoUntil ("row listViewChat " + Regex.Matches (screen.Substring (screen.IndexOf ("#listViewChat")), @"row (\d+)").Last ().Groups [1].Value, "#imageview picture:4x3");   // the photo, the newest
			Assert.Contains ("#imageview picture:4x3", screen);   // fetched from the back-end and decoded
			Assert.Matches ("SENDTO mailto:david.lund%40pbx.example file:.*\\.jpg", phone.Do ("tap " + Regex.Match (screen, @"#(m\d) img:email_to_another_contact").Groups [1].Value));   // mailed on with the file
			backend.Host.Pbx.Command ("1004", "cmd=removechat&postvar1=" + photo);
		}

		[Fact]
		public void D5_AMessageSentOfflineFailsAndIsSentAgainFromItsPopup ()
		{
			string id = Write ("1004", "1003", "Is the meeting still at 14?");
			using var phone = Started ("1003");
			string screen = phone.DoUntil ("tab 2", "\"David Lund\"");
			phone.DoUntil ("row mlistview " + RowOf (screen, "#chatpeople \"David Lund\""), "Is the meeting still at 14?");
			phone.Do ("set net.connected=false");   // the phone has no network: the app sends nothing
			phone.Do ("type editTextChat Meeting moved to 15:00");
			screen = phone.Do ("tap buttonsend");
			screen = phone.Do ("row listViewChat " + RowOf (screen, "Meeting moved to 15:00"));
			Assert.Contains ("[dialog] My Message", screen);
			string hex = Pbx.ToHex ("Meeting moved to 15:00");
			Assert.DoesNotContain (hex, Chat ("1003", "1004"));

			phone.Do ("set net.connected=true");
			phone.Do ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"Try to send again\"").Groups [1].Value);
			Assert.True (Until (() => Chat ("1004", "1003").Contains (hex)));   // David has it
			backend.Host.Pbx.Command ("1003", "cmd=removechat&postvar1=" + Regex.Match (Chat ("1003", "1004"), "<chdbid>(\\d+)</chdbid><chuseridfrom>1003</chuseridfrom><chuserid>1004</chuserid><groupid>0</groupid><chText>" + hex).Groups [1].Value);
			backend.Host.Pbx.Command ("1003", "cmd=removechat&postvar1=" + id);
		}

		[Fact]
		public void D5_AMessageThatFailedOfflineStaysFailedWhenTheNextIsSent ()
		{
			string id = Write ("1004", "1003", "Lunch at twelve?");
			using var phone = Started ("1003");
			string screen = phone.DoUntil ("tab 2", "\"David Lund\"");
			phone.DoUntil ("row mlistview " + RowOf (screen, "#chatpeople \"David Lund\""), "Lunch at twelve?");
			phone.Do ("set net.connected=false");
			phone.Do ("type editTextChat Running late");
			phone.Do ("tap buttonsend");
			phone.Do ("set net.connected=true");
			phone.Do ("type editTextChat Table for two");
			phone.Do ("tap buttonsend");
			Assert.True (Until (() => Regex.IsMatch (screen = phone.Do ("screen"), "img:send_right\\s+TextView #chatfrom \"Cecilia Holm [^\"]*\"\\s+TextView #chattext \"Table for two\"")));   // the second is sent
			Assert.Contains ("#chattext \"Running late\"", screen);
			Assert.DoesNotMatch ("img:send_right\\s+TextView #chatfrom \"Cecilia Holm [^\"]*\"\\s+TextView #chattext \"Running late\"", screen);   // the first is still not
			backend.Host.Pbx.Command ("1003", "cmd=removechat&postvar1=" + Regex.Match (Chat ("1003", "1004"), "<chdbid>(\\d+)</chdbid><chuseridfrom>1003</chuseridfrom><chuserid>1004</chuserid><groupid>0</groupid><chText>" + Pbx.ToHex ("Table for two")).Groups [1].Value);
			backend.Host.Pbx.Command ("1003", "cmd=removechat&postvar1=" + id);
		}

		[Fact]
		public void D6_APinnedMessageIsFoundInThePinnedListAndOpensFromIt ()
		{
			string id = Write ("1004", "1003", "Invoice 4711 is approved");
			using var phone = Started ("1003");
			string screen = OpenMessage (phone, "David Lund", "\"Invoice 4711 is approved\"");
			string pin = Regex.Match (screen, @"#(m\d) img:pin").Groups [1].Value;
			phone.Do ("tap " + pin);
			Assert.True (Until (() => backend.Host.Pbx.Find ("1003").Pinned.Contains (int.Parse (id))));   // on the status connection
			phone.Do ("back");
			phone.Do ("back");

			screen = phone.DoUntil ("menu Pinned messages", "\"Invoice 4711 is approved\"");
			Assert.Contains ("[title] Pinned messages", screen);
			Assert.DoesNotContain ("\"Invoice 4711 is approved\"", phone.Do ("type Search tomorrow"));
			screen = phone.Do ("type Search 4711");
			screen = phone.Do ("row mlistview " + RowOf (screen, "\"Invoice 4711 is approved\""));
			Assert.Contains ("[activity] PopupView", screen);
			Assert.Contains ("Invoice 4711 is approved</span>", screen);
			phone.Do ("tap " + pin);   // unpinned again
			Assert.True (Until (() => !backend.Host.Pbx.Find ("1003").Pinned.Contains (int.Parse (id))));
			backend.Host.Pbx.Command ("1003", "cmd=removechat&postvar1=" + id);
		}

		[Fact]
		public void D7_AnOwnPhotoIsUploadedForColleaguesAndDeleted ()
		{
			using var phone = Started ("1003");
			string screen = phone.Do ("tap statususerimage");
			screen = phone.DoUntil ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"Take a photo\"").Groups [1].Value, "Picture Uploaded");
			Assert.Contains ("Picture Uploaded, Please wait for it to refresh", screen);
			Assert.NotEqual ("", backend.Host.Pbx.Find ("1003").S ("phonebookpic"));
			Assert.Contains ("<phonebookpic>", backend.Host.Pbx.Command ("1005", "cmd=getuserstatus&postvar1=1003"));   // a colleague sees it
			phone.Do ("tap Ok");

			screen = phone.Do ("tap statususerimage");
			phone.Do ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"Reset my picture\"").Groups [1].Value);
			Assert.True (Until (() => backend.Host.Pbx.Find ("1003").S ("phonebookpic") == ""));

			screen = phone.Do ("tap statususerimage");   // the camera's photo, chosen from the gallery
			screen = phone.Do ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"Choose a photo\"").Groups [1].Value);
			Assert.Contains ("[left app] android.intent.action.CHOOSER android.intent.action.GET_CONTENT", screen);
			phone.DoUntil ("wait 500", "Picture Uploaded");
			Assert.NotEqual ("", backend.Host.Pbx.Find ("1003").S ("phonebookpic"));
			phone.Do ("tap Ok");
			screen = phone.Do ("tap statususerimage");
			phone.Do ("tap but_" + Regex.Match (screen, "#text_(\\d+_\\d+) \"Reset my picture\"").Groups [1].Value);
			Assert.True (Until (() => backend.Host.Pbx.Find ("1003").S ("phonebookpic") == ""));
		}
	}
}
