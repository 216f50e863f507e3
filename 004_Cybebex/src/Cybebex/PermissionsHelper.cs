/*
 * Asks for coarse and fine location permission on an activity. When fine location is already
 * granted it returns at once. Otherwise it requests both, either directly or, when the platform
 * says a rationale is due, from the OK action of an indefinite snackbar. The grant result comes
 * back to the activity under request code 0.
 */
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content.PM;
using Android.Provider;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;


namespace Cybebex
{
	public class PermissionsHelper
	{
		private const int RequestLocationId = 0;

		readonly string[] PermissionsLocation =
		{
			Manifest.Permission.AccessCoarseLocation,
			Manifest.Permission.AccessFineLocation
		};
		public async Task GetLocationCompatAsync(Activity activity)
		{			
			if (ContextCompat.CheckSelfPermission(activity, Manifest.Permission.AccessFineLocation) == (int)Permission.Granted)
				return;

			// The snackbar stays until it is dismissed, and no request is made unless OK is
			// tapped.
			if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, Manifest.Permission.AccessFineLocation))
			{				
				Snackbar.Make(activity.FindViewById(Android.Resource.Id.Content), "Location access is required to show coffee shops nearby.",
						Snackbar.LengthIndefinite).SetAction("OK", v => ActivityCompat.RequestPermissions(activity, PermissionsLocation, RequestLocationId)).Show();
			}
			else
			{				
				ActivityCompat.RequestPermissions(activity, PermissionsLocation, RequestLocationId);
			}
		}
	}
}
