/*
 * Declares a static class holding a permission-result delegate and an empty service-stop method,
 * plus a camera page type whose constructor and torch methods have no body.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Hardware;
using Android.OS;
using Android.Provider;
using Android.Widget;

using Newtonsoft.Json;

using Java.Text;

using Globalization = Java.Util.Locale;

using Android.Support.V4.App;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Support.V4.Content;
using Android;
using Android.Telephony;
using Android.Support.V4.View;

namespace Cybebex
{
	public static class MActivityHelper
	{
		/// <summary>
		/// Its parameters match Android's permission-result callback: the request code, the
		/// requested permissions and their grant results.
		/// </summary>
		internal static Action<int, string[], Permission[]> PermDelegate;

		internal static void StopCybebexService()
		{
		}
	}

	public class FullCameraPage
	{
		public class CameraPage
		{
			internal void StopTorch()
			{
			}

			internal void SetTorch(bool on)
			{
			}

			public CameraPage()
			{
			}
		}
	}
}
