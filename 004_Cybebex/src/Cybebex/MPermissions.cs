/*
 * Requests the Android camera permission at runtime and lets callers await the user's answer.
 * CameraPermission returns true at once below API 23 or when the permission is already granted.
 * Otherwise it replaces the completion source, requests the permission with code 101 and awaits
 * the answer. The result arrives through MActivityHelper.PermDelegate, subscribed in the
 * constructor, which stores the grant in permgranted and completes the task.
 */
using System;
using TeltaLix;
using System.Threading.Tasks;

using Android.Content;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Graphics;
using Android.Support.V4.App;

namespace Cybebex
{
	public partial class MPermissions: IPermissions
	{
		public MPermissions()
		{
			MActivityHelper.PermDelegate += MActivityHelper_PermDelegate;

		}

		bool permgranted;

		/// <summary>
		/// Replaced for each camera request and completed when its answer arrives; the answer
		/// is stored in permgranted.
		/// </summary>
		TaskCompletionSource<bool> IsSomethingLoading = new TaskCompletionSource<bool>();

		#region IPermissions

		public async Task<bool> CameraPermission()
		{
			if ((int)Android.OS.Build.VERSION.SdkInt < 23) {
				return true;
			}
			var activity = AndroidHelpers.mainactivity;

			if (ContextCompat.CheckSelfPermission (activity, Android.Manifest.Permission.Camera) == Permission.Granted) {
				return true;
			} else {
				IsSomethingLoading = new TaskCompletionSource<bool>();
				ActivityCompat.RequestPermissions (activity, new String[]{ Android.Manifest.Permission.Camera }, 101);
			}

			await IsSomethingLoading.Task;

			return permgranted;
		}

		void MActivityHelper_PermDelegate (int requestCode, string[] permissions, Permission[] grantResults)
		{
			if (requestCode == 101) {
				permgranted = grantResults != null && grantResults.Length > 0 && grantResults[0] == Permission.Granted;
				// Completing with true only wakes the waiter; the answer itself is read from
				// permgranted.
				IsSomethingLoading.TrySetResult (true);
			}
		}

		#endregion
	}

}
