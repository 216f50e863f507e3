using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;

namespace Cybebex
{
	/// <summary>
	/// The user's medical data for alarms, as configured.
	/// </summary>
	public partial class MMedicalData
	{
		public string dateOfBirth {
			get { return ConfClass.GetConfString("DATEOFBIRTH"); }
		}

		public string biologicalSex {
			get { return ConfClass.GetConfString("BIOLOGICALSEX"); }
		}

		public string blodType {
			get { return ConfClass.GetConfString("BLODTYPE"); }
		}
	}

	public partial class MPermissions
	{
		/// <summary>
		/// Asks for the fine location permission (request code 102) and waits for the answer.
		/// </summary>
		public async Task<bool> LocationPermission()
		{
			if ((int)Android.OS.Build.VERSION.SdkInt < 23)
				return true;
			var activity = AndroidHelpers.mainactivity;
			if (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.AccessFineLocation) == Permission.Granted)
				return true;
			var answer = new TaskCompletionSource<bool>();
			Action<int, string[], Permission[]> handler = (requestCode, permissions, grantResults) => {
				if (requestCode == 102)
					answer.TrySetResult(grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted);
			};
			MActivityHelper.PermDelegate += handler;
			try {
				ActivityCompat.RequestPermissions(activity, new String[] { Android.Manifest.Permission.AccessFineLocation }, 102);
				return await answer.Task;
			} finally {
				MActivityHelper.PermDelegate -= handler;
			}
		}
	}

	public static partial class AttachmentHelper
	{
		/// <summary>
		/// Handles a picked or captured file for the own status (no chat): 1 when it was taken,
		/// 0 when not; results of other requests (a form, a picker) are not attachments.
		/// </summary>
		public static int CheckAttachmentResult(int requestCode, Intent data, Context context)
		{
			if (requestCode < IntentRequests.REQUEST_VIDEO_CAPTURE || requestCode > IntentRequests.CROP)
				return 0;
			return CheckAttachmentResult(requestCode, data, context, GartaTec.StatusDataHandler.myuserstatus, 0) ? 1 : 0;
		}
	}

	public partial class GoogleMapHelper
	{
		public static bool SetupMap(Context context, ref GoogleMap mMap)
		{
			return SetupMap(context, ref mMap, true);
		}
	}
}
