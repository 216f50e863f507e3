using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using StandIn;
using Xunit;

namespace Cybebex.Tests
{
	public class StandInServerTests
	{
		static string Frame (NetworkStream s)
		{
			byte[] len = Read (s, 4);
			return Encoding.UTF8.GetString (Read (s, BitConverter.ToInt32 (len, 0)));
		}

		static byte[] Read (NetworkStream s, int n)
		{
			byte[] b = new byte[n];
			for (int got = 0, r; got < n; got += r)
				if ((r = s.Read (b, got, n - got)) == 0)
					throw new EndOfStreamException ();
			return b;
		}

		static void Line (NetworkStream s, string line) => s.Write (Encoding.UTF8.GetBytes (line + "\n"));

		[Fact]
		public void AMoodTextSentOnTheCommandPortIsPushedToAnotherUsersStatusConnection ()
		{
			using (Host host = StandInServer.Start (0, 0))
			using (TcpClient bertil = new TcpClient ("127.0.0.1", host.Port))
			using (TcpClient anna = new TcpClient ("127.0.0.1", host.Port)) {
				NetworkStream status = bertil.GetStream (), cmd = anna.GetStream ();
				status.ReadTimeout = cmd.ReadTimeout = 5000;
				Line (status, "LOGIN,1002,bertil1002,353627076280612,5,0,0,1,1.0,1,Acme,X1,30");
				string list = Frame (status);
				Assert.Contains ("complete=\"1\"", list);
				Assert.Contains ("<Name>Anna Berg</Name>", list);
				Frame (status);   // the message groups
				Frame (status);   // the descriptions of his static quick rules
				Frame (status);   // the conversations
				Frame (status);   // Bertil's own presence, now online

				Line (cmd, "CMD,1001,cmd=setmoodtext&userid=1001&password=anna1001&postvar1=" + Pbx.ToHex ("At the desk"));
				string reply = Frame (cmd);
				Assert.StartsWith ("<?xml version=\"1.0\"?><ArrayOfUserStatus", reply);
				Assert.Contains ("<response>OK</response><commandstring>setmoodtext</commandstring>", reply);

				string pushed = Frame (status);
				Assert.Contains ("<userid>1001</userid>", pushed);
				Assert.Contains ("<Moodtext>At the desk</Moodtext>", pushed);
			}
		}
	}
}
