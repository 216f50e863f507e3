/*
 * Shows colleague locations on a Google map, either one colleague's, the user's own or all
 * colleagues', depending on the static vstatus. OnResume subscribes to status events and lets
 * GoogleMapHelper create or reuse the map view, and forwards the activity lifecycle to that
 * MapView. Once the map reports it has loaded, markers are drawn and zoomed. Later status events
 * redraw them without zooming, and only after the map has loaded.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;


using Android.OS;
using Android.Gms.Common;

using Android.Gms.Maps;
using Android.Gms.Maps.Model;

using Android.Runtime;



using Cybebex;
using GartaTec;

using static TeltaLix.MobComm;

using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Views.InputMethods;



using TeltaLix;

namespace AlleDor
{
	[Activity(Theme="@style/AppThemeDay", Label = "ColleguesAllMap")]


	public class ColleguesAllMap : Activity, GoogleMap.IOnMapLoadedCallback
	{
		private GoogleMap mMap;
		private Bundle mBundle;
		private MapView mMapView;
		public View callmap;
		/// <summary>
		/// Set true between OnResume and OnPause, so other code can tell whether this screen is in
		/// the foreground.
		/// </summary>
		public static bool isActive = false;
		/// <summary>
		/// Chosen before the activity starts. Null means all colleagues, and MyStatus means the
		/// user's own location; it picks the title, the status event and the markers.
		/// </summary>
		public static UserStatus vstatus;

		/// <summary>
		/// Gates UserStatusReceived, so events that arrive before OnMapLoaded do not try to draw on
		/// a map that is not ready.
		/// </summary>
		public static Boolean maploaded = false;




		protected override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);

			// Kept so the saved state can be handed to the MapView when GoogleMapHelper creates it
			// in OnResume or UpdateStatus.
			mBundle = savedInstanceState;

			LayoutHelper.SetContextTheme (this);

			maploaded = false;


            SetContentView(CybebexRes.getResId("CollegeuesAllMap", this, CybebexRes.ResourceTypes.layout));


			// Maps are initialized only in this configuration. A missing Play Services install is
			// shown to the user instead of crashing the activity.
			if (ConfClass.ctisip && !ConfClass.isblackberry) {
				try {
					MapsInitializer.Initialize (this);
				} catch (GooglePlayServicesNotAvailableException ex) {
					MessageBox.Show (this, ex.Message);
				}
			}


			if (ActionBar != null) {
				ActionBar.SetLogo(CybebexRes.getResId("position", this, CybebexRes.ResourceTypes.drawable));

				if (vstatus == null) {
					ActionBar.Title = "mycolleagueslocation".translate();
				} 
				else if (vstatus.MyStatus) {
					ActionBar.Title = "mylocation".translate();
				} else {
					ActionBar.Title = "colleaguelocation".translate();
				}

				ActionBar.Subtitle = "";
			}

		}

		protected override void OnPause() {
			base.OnPause();

			// Mirrors the choice in OnResume. A new delegate for the same method and target still
			// removes the earlier subscription, because delegates compare by target and method.
			if (vstatus != null && vstatus.MyStatus) {
				StatusDataHandler.onMyUserStatusReceived -= new StatusDataHandler.SingleStatusCallBack (UserStatusReceived);
			} else {
				StatusDataHandler.onUserStatusReceived -= new StatusDataHandler.SingleStatusCallBack (UserStatusReceived);
			}

			isActive = false;

			if (mMapView != null) {
				mMapView.OnPause();
			}
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			if (mMapView != null) {
				mMapView.OnDestroy ();
			}
		}

		protected override void OnResume() {
			base.OnResume();



			isActive = true;

			if (ActionBar != null) {
				ActionBar.SetBackgroundDrawable ((Drawable)LayoutHelper.viewbackgrounddrawable);
			}


			if (vstatus != null && vstatus.MyStatus) {
				StatusDataHandler.onMyUserStatusReceived += new StatusDataHandler.SingleStatusCallBack (UserStatusReceived);
			} else {
				StatusDataHandler.onUserStatusReceived += new StatusDataHandler.SingleStatusCallBack (UserStatusReceived);
			}


			callmap = base.FindViewById<View> (CybebexRes.getResId("callmap", this, CybebexRes.ResourceTypes.id));


			// May create mMapView and mMap through the ref parameters. Only after this call can
			// the null check below forward OnResume to the view.
			GoogleMapHelper.CheckGoogleMap ((Context) this, callmap, ref mMapView, ref mMap, mBundle,  this as GoogleMap.IOnMapLoadedCallback);

			if (mMapView != null) {
				mMapView.OnResume ();
			}
		}


		/// <summary>
		/// Called once the map has finished loading. The first drawing passes true so the camera
		/// zooms to the markers.
		/// </summary>
		public void OnMapLoaded()
		{
			maploaded = true;
			UpdateStatus (true);
		}

		//////////////////////////// COLLEAGUES ALL MAP ///////////////////////////////////////
		public void UpdateStatus(Boolean dozoom = true)
		{
			
			// Both checks must pass before markers are added, so nothing is drawn while the map
			// view or the map is unavailable.
			if (GoogleMapHelper.CheckGoogleMap ((Context) this, callmap, ref mMapView, ref mMap, mBundle,  this as GoogleMap.IOnMapLoadedCallback)) {


				if (GoogleMapHelper.SetupMap (this, ref mMap, true)) {
					GoogleMapHelper.AddAllCollegues (this, true, ref mMap, vstatus, dozoom);
				}
			}
		}


		/// <summary>
		/// Status events can come from outside the UI thread, so the redraw is posted with
		/// RunOnUiThread. It passes false so the user's current zoom is kept.
		/// </summary>
		public void UserStatusReceived(UserStatus us) {

			try {
				if (maploaded) {
					this.RunOnUiThread (() => {
						UpdateStatus (false);
					});
				}
			} catch (System.Exception e10K) {
				Logging.WriteLogEntry ("Update userstatus thread problems "+e10K.Message, (int)Logging.LogType.EVENT, true);
			}
		}


	}
}
