using System;
using System.Net.Sockets;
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

		/// <summary>Another user writes through the back-end's command port.</summary>
		void Write (string from, string to, string text)
		{
			using var client = new TcpClient ("127.0.0.1", backend.Host.Port);
			var stream = client.GetStream ();
			stream.Write (Encoding.UTF8.GetBytes ("CMD," + from + ",cmd=chatmessage&userid=" + from + "&password=" + backend.Host.Pbx.Find (from).Password
				+ "&postvar1=" + to + "&postvar2=" + Pbx.ToHex (text) + "\nexit\n"));
			stream.ReadExactly (new byte [4]);
		}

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
	}
}
