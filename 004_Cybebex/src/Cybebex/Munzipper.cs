using TeltaLix;
using GartaTec;
using Cybebex;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Android.Media;
using Android.Provider;
using Android.Content.PM;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.InputMethodServices;
using Android.Net;
using Android.Views.InputMethods;
using System.Net.Http;
using Java.Net;

using NotificationCompatBuilder = Android.Support.V4.App.NotificationCompat.Builder;

namespace Cybebex
{
	public class MUnzipper: IMunzip
	{
		public MUnzipper()
		{
			
		}

		#region IMunzip

		/// <summary>
		/// CybebexUnzip.UnZip takes the destination first and the source second, the reverse of
		/// this method's parameter order.
		/// </summary>
		public bool Unzip (string source, string dest)
		{
            return CybebexUnzip.UnZip(dest, source);
		}


		#endregion



	}

}
