using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	/// <summary>Jobs B (issue 10): presence, colleagues and status, each started from the launcher behind the licence gate.</summary>
	[Collection ("app")]
	public class JobsBTests
	{
		readonly Backend backend;

		public JobsBTests (Backend backend) => this.backend = backend;

		TestPhone Open (string user, params string[] settings)
		{
			var phone = new TestPhone ();
			phone.Install (backend.Host.ConfigZip (user, settings));
			phone.Start ();
			phone.DoUntil ("wait 500", "[tabs]");
			return phone;
		}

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

		static bool Until (Func<bool> condition)
		{
			for (var end = DateTime.UtcNow.AddSeconds (10); !condition () && DateTime.UtcNow < end;)
				System.Threading.Thread.Sleep (200);
			return condition ();
		}

		bool Received (string user, string part) { lock (backend.Host.Pbx.Received) return backend.Host.Pbx.Received.Any (r => r.StartsWith (user + " ") && r.Contains (part)); }

		[Fact]
		public void B1_ColleaguesShowTheBackEndsUsersWithLivePresenceAndFilter ()
		{
			using var phone = Open ("1005");
			string screen = phone.DoUntil ("tab 1", "\"Lunch 13:00\"");
			Assert.Contains ("\"Bertil Ek\"", screen);

			Cmd ("1002", "cmd=setmoodtext&postvar1=" + Pbx.ToHex ("Back at four"));
			Assert.Contains ("\"Back at four\"", phone.DoUntil ("wait 500", "\"Back at four\""));
			Cmd ("1002", "cmd=setmoodtext&postvar1=" + Pbx.ToHex ("On the road"));

			Assert.DoesNotContain ("\"Bertil Ek\"", phone.Do ("menu Go"));   // the search bar opens on Eva's favourites: none
			screen = phone.DoUntil ("tap DEPARTMENTS", "\"David Lund\"");      // her department, Support
			Assert.DoesNotContain ("\"Bertil Ek\"", screen);
			Assert.Contains ("\"Bertil Ek\"", phone.DoUntil ("tap GENALL", "\"Bertil Ek\""));
		}

		[Fact]
		public void B2_ColleaguePopupDialsFromTheDeskPhoneAndMails ()
		{
			using var phone = Open ("1005");
			phone.DoUntil ("tab 1", "\"Bertil Ek\"");
			string screen = phone.Do ("row listcollegues 1");
			Assert.Contains ("\"dialfromdeskphone settingsdefaultextension 202\"", screen);

			phone.Do ("tap but_2_2");
			Assert.True (Until (() => Received ("1005", "cmd=pbx.utilities.dialfromdeskphone&userid=1005&password=eva1005&postvar1=202")));
			phone.Do ("row listcollegues 1");
			Assert.Contains ("SENDTO mailto:bertil.ek%40pbx.example", phone.Do ("tap but_1_0"));
		}

		[Fact]
		public void B3_FavouritesChangeInThePopupAndBySwipeAndTheBackEndKeepsThem ()
		{
			using var phone = Open ("1005");
			phone.DoUntil ("tab 1", "\"Cecilia Holm\"");
			phone.Do ("row listcollegues 2");
			phone.Do ("tap but_0_1");                                          // add Cecilia
			string screen = phone.DoUntil ("menu Go", "\"Cecilia Holm\"");     // the favourites filter
			Assert.DoesNotContain ("\"Bertil Ek\"", screen);
			Assert.Contains ("1003", backend.Host.Pbx.Find ("1005").Favourites);

			phone.Do ("swipe listcollegues 0");
			phone.Do ("tap removefavourite");
			Assert.True (Until (() => backend.Host.Pbx.Find ("1005").Favourites.Count == 0));
			Assert.DoesNotContain ("\"Cecilia Holm\"", phone.Do ("wait 500"));
		}

		[Fact]
		public void B4_MyStatusAndAColleaguesDetailShowTheirRowsAndATapRunsTheRow ()
		{
			using var phone = Open ("1003");
			string screen = phone.DoUntil ("wait 500", "\"Lunch 13:00\"");
			Assert.Contains ("#statusname \"Cecilia Holm\"", screen);
			Assert.Contains ("#extensiontext \"settingsdefaultextension 203\"", screen);
			Assert.Contains ("#department \"Sales\"", screen);

			phone.DoUntil ("tab 1", "\"Bertil Ek\"");
			phone.Do ("row listcollegues 1");
			screen = phone.Do ("tap but_0_0");                                 // info: Bertil's detail
			Assert.Contains ("#sharetext \"On the road\"", screen);
			Assert.Contains ("\"bertil.ek@pbx.example\"", screen);
			Assert.Contains ("SENDTO mailto:bertil.ek%40pbx.example", phone.Do ("row statuslistViewc 5"));
		}
	}
}
