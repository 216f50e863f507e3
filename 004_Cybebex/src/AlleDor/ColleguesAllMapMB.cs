/*
 * Shows colleague positions, or the user's own, on a Mapbox map inside an Android activity.
 * OnCreate builds the screen and asks the map view for its map, and the map arrives later in
 * OnMapReady. OnMapReady stores and configures the map, adds the geofence polygons and draws all
 * colleagues. Between OnResume and OnPause the activity listens to one status event and redraws on
 * each update. The static maploaded flag holds back every redraw until a map exists, and lifecycle
 * calls are passed on to the map view.
 */
using System;
using System.Collections.Generic;
using Cybebex;

using GartaTec;
using Android.App;
using Android.Widget;
using Android.OS;
using TeltaLix;
using FortySevenDeg.SwipeListView;

using Android.Views;

using System.Collections;
using Java.Util;
using Android.Telephony;
using System.Net.Http;
using Android.Graphics.Drawables;
using Android.Content;
using System.Xml.Serialization;
using PullToRefresharp;
using Android.Views.Animations;
using Android.Graphics;
using Android.Locations;
using Android.Speech;
using Android.Nfc;
using Android.Webkit;

using Android.Graphics.Drawables.Shapes;

using Android.Net.Wifi;



using Android.Support.V4.Widget;


using Android.Content.PM;
using Mapbox.Maps;
using Java.Lang;
using Mapbox.Annotations;

using Android.Support.Design.Widget;



namespace AlleDor
{
  [Activity( Theme = "@style/Theme.AppCompat.Light", Label="ColleguesAllMapMB")]

	public class ColleguesAllMapMB : Activity, IOnMapReadyCallback
	{
		/// <summary>
		/// Saved state kept from OnCreate so that OnMapReady can pass it to MapboxHelper.SetupMap.
		/// </summary>
		Bundle mBundle;

		MMapView mMapView;
		/// <summary>
		/// Static, and passed by ref to the MapboxHelper calls, so those helpers can replace the
		/// instance.
		/// </summary>
		public static MapboxMap mMapMB;

		public Android.Views.View callmap;

		/// <summary>
		/// True only between OnResume and OnPause.
		/// </summary>
		public static bool isActive = false;
		/// <summary>
		/// Static selection set from outside. Null shows all colleagues, and MyStatus true shows
		/// the user's own position; it also chooses the title and the status event followed.
		/// </summary>
		public static  TeltaLix.MobComm.UserStatus vstatus;
		public static bool maploaded = false;

		bool debugtest = true;



		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			mMapView.OnSaveInstanceState(outState);
		}

		protected override void OnStop()
		{
			base.OnStop();

			var map = mMapView;
		}
		protected override void OnStart()
		{
			base.OnStart();

			var map = mMapView;
		}
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			mBundle = savedInstanceState;

		
			RequestWindowFeature(WindowFeatures.ActionBar);
			// The flag is static and can still be true from an earlier instance, so it is cleared
			// before this instance has a map.
			maploaded = false;

			int CollegeuesAllMap =  CybebexRes.getResId("CollegeuesAllMapMB", this, CybebexRes.ResourceTypes.layout);
			SetContentView( CollegeuesAllMap );
			View v = (FindViewById(Android.Resource.Id.Content)).RootView;

			// CheckMapbox may assign mMapView through ref. The map is only requested when the
			// check passes, and the reply comes in OnMapReady.
			if (MapboxHelper.CheckMapbox(this, ref mMapView, mBundle))
			{
				mMapView.GetMap(this);
			}
			
			if (this.ActionBar != null)
			{
				this.ActionBar.SetLogo(CybebexRes.getResId("position", this, CybebexRes.ResourceTypes.drawable));
				if (vstatus==null)
				{
					this.ActionBar.Title = "mycolleagueslocation".translate();
				}
				else
					if (vstatus.MyStatus)
				{
					this.ActionBar.Title = "mylocation".translate();
				}
				else
				{
					this.ActionBar.Title = "colleaguelocation".translate();
				}
				this.ActionBar.Subtitle = "";
			}
	
		}

		/// <summary>
		/// Does nothing before the map is ready. After that it re-adds every colleague marker
		/// through AddAllCollegues and resumes the map view.
		/// </summary>
		public void UpdateMap(bool dozoom = true)
		{
			if (maploaded)
			{
				MapboxHelper.AddAllCollegues(this, true, ref mMapMB, mMapView, vstatus, dozoom);

				mMapView.OnResume();
			
			}
		}
		public void OnMapReady(MapboxMap map)
		{
			maploaded = true;

			mMapMB = map;
			mMapView.Map = map;

	
			MapboxHelper.SetupMap(this, ref mMapMB, mBundle, true, MapboxSessionType.Collegues);



				// The geofence callback marshals its work to the UI thread. Each fence becomes a
				// half-transparent cyan polygon plus a marker with the fence name at its first
				// vertex, so every fence needs at least one point.
				MapboxHelper.GetGeoFenceOverlays(delegate(List<MapboxHelper.MBPolyGon> polygons)
					{
						RunOnUiThread(() =>
							{
								foreach (var p in polygons)
								{
									var pg = new PolygonOptions();
									pg.AddAll(new Java.Util.ArrayList(p.polys));
									pg.SetAlpha(0.5f);
									pg.SetFillColor((int)Color.Cyan);

									mMapMB.AddPolygon(pg);

									TeltaLix.MobComm.UserStatus u = new TeltaLix.MobComm.UserStatus();
									u.UserType = 6;
									u.gpslat = p.polys[0].Latitude.ToString();
									u.gpslong = p.polys[0].Longitude.ToString();
									u.Name = p.Name;

									MapboxHelper.AddMarker(this, ref mMapMB, mMapView, u, false, false, false);
								}
							});
					},0);

		
			UpdateMap(true);


		
		}

		public static OnBackPressedDelegate onBackPressed;

		public delegate void OnBackPressedDelegate();

		/// <summary>
		/// If another component sets onBackPressed, that delegate replaces the default handling and
		/// the activity is not finished.
		/// </summary>
		public override void OnBackPressed()
		{
			if (onBackPressed != null)
			{
				onBackPressed();
			}
			else
			{
				base.OnBackPressed();
			}
		}


		protected override void OnPause()
		{
			base.OnPause();



			// This must detach the same event that OnResume attached. Both methods choose it from
			// vstatus, so vstatus must not change while the activity is resumed.
			if (vstatus != null && vstatus.MyStatus)
			{
				StatusDataHandler.onMyUserStatusReceived  -= 	UserStatusReceived;
			}
			else
			{
				StatusDataHandler.onUserStatusReceived    -= 	UserStatusReceived;
			}

			isActive = false;

			// mMapView stays null when CheckMapbox did not assign it.
			if (mMapView != null)
			{
				mMapView.OnPause();
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (mMapView != null)
			{
				mMapView.OnDestroy();
			}
		}

		public override void OnLowMemory()
		{
			base.OnLowMemory();
			if (mMapView != null)
			{
				mMapView.OnLowMemory();
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			isActive = true;

			if (this.ActionBar != null)
			{
				this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
			}

			// Exactly one handler is attached per resume, and OnPause removes it again, so
			// repeated resumes don't stack handlers.
			if (vstatus != null && vstatus.MyStatus)
			{
				StatusDataHandler.onMyUserStatusReceived += 	UserStatusReceived;
			}
			else
			{
				StatusDataHandler.onUserStatusReceived +=  	UserStatusReceived;
			}


			callmap = FindViewById<View> (CybebexRes.getResId ("callmap", this, CybebexRes.ResourceTypes.id));

		
			UpdateMap(true);


			mMapView.OnResume();
		}

		public void OnMapLoaded()
		{
			maploaded = true;
			UpdateMap(true);
		}

		public void UpdateStatus(bool dozoom = true)
		{
		}

		/// <summary>
		/// Ignores updates until the map is loaded, then redraws on the UI thread without zooming
		/// so incoming updates don't move the view. Failures are logged rather than thrown.
		/// </summary>
		public void UserStatusReceived(TeltaLix.MobComm.UserStatus us)
		{
			try
			{
				if (maploaded)
				{
					RunOnUiThread(() =>
						{
							UpdateMap(false);
						});
				}
			}
			catch (System.Exception uiexx)
			{
				Logging.WriteLogEntry("Update userstatus thread problems " + uiexx.Message);
			}
		}
	}
}
