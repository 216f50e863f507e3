/*
 * A fragment where the user picks a lone-worker session length and check-in interval, confirms
 * their location and creates the session, next to a map of their own position and geofences.
 * SetupPickers wires three spinners whose selections are written into SessionHours, SessionMinutes
 * and SessionCheckinMinutes. The confirm button copies coordinates and location text from the
 * current user status. Creating a session asks for confirmation, sends these values through
 * ConfClass and then opens the session view. The map is used only after OnMapReady sets maploaded,
 * and between OnResume and OnPause the fragment follows own-status updates from StatusDataHandler.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Java.Lang;
using Android.Locations;
using Android.Graphics;

namespace AlleDor
{
	[Activity (Label = "LoneWorker")]			
	public class LoneWorker: Android.App.Fragment,Mapbox.Maps.IOnMapReadyCallback
	{
		/// <summary>
		/// Latest own user status; refreshed on resume and by MyUserStatusReceived, and read by the
		/// confirm and create buttons.
		/// </summary>
		TeltaLix.MobComm.UserStatus us;
		Button alarmbutton;
		View view;
		Context context;
		Spinner PickerSessionDurationHour;
		Spinner PickerSessionDurationMinute;
		Spinner PickerCheckInFrequency;

		//Mapbox implementation

		public int parentfunc;
		/// <summary>
		/// Set to the newest instance in OnCreateView.
		/// </summary>
		public static LoneWorker Instance;
		public Mapbox.Maps.MapboxMap mMapMB;
		/// <summary>
		/// True only after OnMapReady; UpdateMap and the map lifecycle forwards do nothing before
		/// it.
		/// </summary>
		bool maploaded;
		public Cybebex.MMapView mMapViewMB;
		private LinearLayout mapview;
		/// <summary>
		/// Saved state from OnCreate, passed to the Mapbox setup and check calls.
		/// </summary>
		private Bundle mBundle;
		Button btnCreateSession;
		Button btnConfirmLocation;

		/// <summary>
		/// -1 until the matching spinner raises ItemSelected; the values are passed to session
		/// creation as they stand.
		/// </summary>
		int SessionMinutes = -1;
		int SessionHours = -1;
		int SessionCheckinMinutes = -1;
		string LocationText = string.Empty;
		/// <summary>
		/// Empty until the confirm location button is pressed.
		/// </summary>
		string fgpslat = string.Empty;
		string fgpslon = string.Empty;

		public LoneWorker (int _parentfunc = 0): base()
		{
			this.parentfunc = _parentfunc;
		}

		// Mapbox implementations

		public void OnMapReady(Mapbox.Maps.MapboxMap map)
		{
			// Set first, so UpdateMap below passes its maploaded check and adds the own position.
			maploaded = true;
			mMapMB = map;
			mMapViewMB.Map = map;

			Cybebex.MapboxHelper.SetupMap(context,ref mMapMB, mBundle, true, TeltaLix.MapboxSessionType.Session, false);		

			UpdateMap (true);

			// Geofence polygons arrive in a callback and are drawn through RunOnUiThread on the
			// fragment's activity. Each polygon gets a cyan fill at alpha 0.5 and a marker at its
			// first vertex. The marker is built as a user status with type 6 and an extension of
			// "6 " plus the polygon name, e.g. "6 Depot" for a fence named Depot.
			Cybebex.MapboxHelper.GetGeoFenceOverlays(new Cybebex.MapboxHelper.GeoFenceDelegate((polygons) => {
				(context as Activity).RunOnUiThread(() => {
						foreach(Cybebex.MapboxHelper.MBPolyGon pg in polygons)
						{
							var options = new Mapbox.Annotations.PolygonOptions();
							options.AddAll(new Java.Util.ArrayList(pg.polys));
							options.SetAlpha(0.5f);
							options.SetFillColor((int)Android.Graphics.Color.Cyan);

							mMapMB.AddPolygon(options);

							TeltaLix.MobComm.UserStatus status = new TeltaLix.MobComm.UserStatus();
							status.UserType = 6;
							status.gpslat = pg.polys[0].Latitude.ToString();
							status.gpslong = pg.polys[0].Longitude.ToString();
							status.Name = pg.Name;
							status.Extension = 6.ToString() + " " + pg.Name;
							Cybebex.MapboxHelper.AddMarker( context, ref mMapMB, mMapViewMB, status, false, false, false);
						}
				});
			}), 0);
		}

		//Map functions
		public void UpdateMap(bool dozoom = true)
		{
			// Before the map is ready this does nothing; afterwards it adds the own position and
			// resumes the map view.
			if(maploaded)
			{
				Cybebex.MapboxHelper.AddMySelf( context, ref mMapMB, mMapViewMB);
				mMapViewMB.OnResume();
			}
		}

		public bool CheckMap( )
		{
			return Cybebex.MapboxHelper.CheckMapbox(context, mapview, ref mMapViewMB, mBundle);
		}

		public static Android.Graphics.Color GetFormItemBackColor()
		{
			// White when the LIGHTTHEME setting is true, black otherwise.
			if(Cybebex.StringExtensions.GetConfBool("LIGHTTHEME"))
				return Android.Graphics.Color.White;
			return Android.Graphics.Color.Black;
		}

		/// <summary>
		/// Each spinner lists the configured values as a number plus a translated unit, with the
		/// number kept as the item value; selecting an item parses it back. For example, picking
		/// the entry for 2 from LoneWorkerHours sets SessionHours to 2. Check-in frequency reuses
		/// the LoneWorkerMinutes list. This must run after OnCreateView has found the spinners and
		/// set context.
		/// </summary>
		public void SetupPickers()
		{
			PickerSessionDurationHour.SetBackgroundColor( GetFormItemBackColor() );
			List<Cybebex.FormPickerData> grouptypes = new List<Cybebex.FormPickerData>();

			foreach(int i in Cybebex.ConfClass.LoneWorkerHours)
			{
				grouptypes.Add( new Cybebex.FormPickerData(i +" "+ Cybebex.StringExtensions.translate("genhours"),i.ToString(),Cybebex.FormItems.res_time));
			}
					
			PickerSessionDurationHour.Clickable = true;

			Cybebex.FormItems.FormPickerAdapter grouppickeradapter = new Cybebex.FormItems.FormPickerAdapter(Activity, grouptypes, Cybebex.LayoutHelper.rowheight);
			PickerSessionDurationHour.Adapter=grouppickeradapter;
			PickerSessionDurationHour.ItemSelected +=new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(delegate(object sender,AdapterView.ItemSelectedEventArgs e)	{
				SessionHours=Cybebex.StringExtensions.ToInt(grouppickeradapter.items[e.Position].value);
			});

			PickerSessionDurationMinute.SetBackgroundColor( GetFormItemBackColor() );
			List<Cybebex.FormPickerData> adtypes = new List<Cybebex.FormPickerData>();

			foreach(int i in Cybebex.ConfClass.LoneWorkerMinutes)
			{
				adtypes.Add( new Cybebex.FormPickerData(i +" "+ Cybebex.StringExtensions.translate("genminutes"),i.ToString(),Cybebex.FormItems.res_time));
			}

			PickerSessionDurationMinute.Clickable = true;

			Cybebex.FormItems.FormPickerAdapter grouppickeradapter2 = new Cybebex.FormItems.FormPickerAdapter(Activity, adtypes, Cybebex.LayoutHelper.rowheight);
			PickerSessionDurationMinute.Adapter=grouppickeradapter2;
			PickerSessionDurationMinute.ItemSelected +=new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(delegate(object sender,AdapterView.ItemSelectedEventArgs e)	
			{
				SessionMinutes=Cybebex.StringExtensions.ToInt(grouppickeradapter2.items[e.Position].value);
			});

			PickerCheckInFrequency.SetBackgroundColor( GetFormItemBackColor() );
			List<Cybebex.FormPickerData> mintypes = new List<Cybebex.FormPickerData>();

			foreach(int i in Cybebex.ConfClass.LoneWorkerMinutes)
			{
				mintypes.Add( new Cybebex.FormPickerData(i +" "+ Cybebex.StringExtensions.translate("genminutes"),i.ToString(),Cybebex.FormItems.res_time));
			}

			PickerCheckInFrequency.Clickable = true;

			Cybebex.FormItems.FormPickerAdapter grouppickeradapter3 = new Cybebex.FormItems.FormPickerAdapter(context as Activity, mintypes, Cybebex.LayoutHelper.rowheight);
			PickerCheckInFrequency.Adapter=grouppickeradapter3;
			PickerCheckInFrequency.ItemSelected +=new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(delegate(object sender,AdapterView.ItemSelectedEventArgs e)
			{
				SessionCheckinMinutes=Cybebex.StringExtensions.ToInt(grouppickeradapter3.items[e.Position].value);
			});
		}

		// Lifecycle events
		public override void OnViewCreated (View view, Bundle savedInstanceState)
		{
			base.OnViewCreated (view, savedInstanceState);
		}

		public override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);            
			// Kept for the later map setup in OnMapReady and for CheckMapbox.
			mBundle = savedInstanceState;
		}


		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView( inflater, container, savedInstanceState);
			LayoutInflater inf = Cybebex.LayoutHelper.SetContextTheme(this, inflater, "MapThemeDay", "MapThemeNight");

			// The access token is set before any map view work below.
			Cybebex.MapboxHelper.SetAccessToken(this.Activity);

			// context must be set before SetupPickers and the button handlers, which use it.
			context = this.Activity;	

			us=GartaTec.StatusDataHandler.myuserstatus;

			view = inf.Inflate(Cybebex.CybebexRes.getResId("LoneWorker", inf.Context, Cybebex.CybebexRes.ResourceTypes.layout), container, false);
			view.SetBackgroundColor(Cybebex.LayoutHelper.GetColor(TeltaLix.Colors.BackGround));

			LoneWorker.Instance = this; 

			alarmbutton = (Button)view.FindViewById(Cybebex.CybebexRes.getResId("alarmbutton",context,Cybebex.CybebexRes.ResourceTypes.id));
			PickerSessionDurationHour = (Spinner)view.FindViewById(Cybebex.CybebexRes.getResId("PickerSessionDurationHour",context,Cybebex.CybebexRes.ResourceTypes.id));	
			PickerSessionDurationMinute = (Spinner)view.FindViewById(Cybebex.CybebexRes.getResId("PickerSessionDurationMinute",context,Cybebex.CybebexRes.ResourceTypes.id));	
			PickerCheckInFrequency = (Spinner)view.FindViewById(Cybebex.CybebexRes.getResId("PickerCheckInFrequency",context,Cybebex.CybebexRes.ResourceTypes.id));	
			btnCreateSession = (Button)view.FindViewById(Cybebex.CybebexRes.getResId("btnCreateSession",context,Cybebex.CybebexRes.ResourceTypes.id));	
			btnConfirmLocation = (Button)view.FindViewById(Cybebex.CybebexRes.getResId("btnConfirmLocation",context,Cybebex.CybebexRes.ResourceTypes.id));	
			btnCreateSession.Text = Cybebex.StringExtensions.translate("createsession");
			btnConfirmLocation.Text = Cybebex.StringExtensions.translate("confirmlocation");

			SetupPickers();
			// Confirm location takes the own position; create session asks with the summary, sends
			// it and opens the session screen.
			btnConfirmLocation.Click += (s, e) => { fgpslat = us.gpslat; fgpslon = us.gpslong; LocationText = us.locationtext ?? string.Empty; };
			// The confirmation text is built at click time from the current selections. The result
			// handed to the callback is not read: on completion the session view opens on the UI
			// thread with the status and the chosen times.
			btnCreateSession.Click += (s, e) => Cybebex.MessageBox.YesNo(context, null,
				(o, a) => Cybebex.ConfClass.CreateLoneWorkerSession(us, SessionHours, SessionMinutes, SessionCheckinMinutes, fgpslat, fgpslon, LocationText,
					r => Cybebex.MRunOnUiThread.Run((Activity)context, () => Cybebex.MStartView.Show(TeltaLix.MViews.LoneWorkerSession,
						new List<object> { us, SessionHours, SessionMinutes, SessionCheckinMinutes }), "LoneWorker CreateSession")),
				null, Cybebex.ConfClass.LoneWorkerSessionConfirmString(SessionHours, SessionMinutes, SessionCheckinMinutes, LocationText));

			// GetMap requests the map asynchronously; OnMapReady is called later with this
			// fragment as the callback.
			if(Cybebex.MapboxHelper.CheckMapbox(view, ref mMapViewMB, mBundle)) 
			{
				mMapViewMB.GetMap(this);
			}
		
			return view;
		}

		/// <summary>
		/// Handler for own-status updates: the new status is stored, then the map is redrawn on the
		/// UI thread, so confirm location picks up the newest position.
		/// </summary>
		public void MyUserStatusReceived(TeltaLix.MobComm.UserStatus _us)
		{
			us=_us;
			Cybebex.MRunOnUiThread.Run((Activity)context, (Action)(() => {
				UpdateMap();         
			}),"LoneWorker MyUserStatusReceived");
		}

		public override void OnStart ()
		{    
			base.OnStart ();
		}

		public override void OnDestroy ()
		{
			base.OnDestroy ();
			if(maploaded)
			{
				// Map view lifecycle calls are forwarded only once the map has loaded, here and in
				// the overrides below.
				mMapViewMB.OnDestroy();
			}
		}


		public override void OnResume ()
		{
			// True while this fragment is in front; OnPause sets it back to false.
			MainActivityHelper.mainFunctionActive = true;

			GartaTec.StatusDataHandler.onMyUserStatusReceived += MyUserStatusReceived;
			// Re-read here because no updates are received while paused.
			us=GartaTec.StatusDataHandler.myuserstatus;
			base.OnResume();
			if(parentfunc!=0) 
			{
				// Marks the host tab as not at its root and records LoneWorker as the current
				// fragment; OnPause reverses both.
				TeltaLix.MainFunctions.SetTabrootStatus(parentfunc,false);
				MainActivityHelper.currentfragid = (int)TeltaLix.MainFunctions.func.LoneWorker;
			}

			UpdateMap();
		}
		public override void OnLowMemory()
		{
			base.OnLowMemory();
			if (mMapViewMB != null && maploaded) mMapViewMB.OnLowMemory();
		}   

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			if (mMapViewMB != null && maploaded) mMapViewMB.OnSaveInstanceState(outState);
		}


		public override void OnPause()
		{
			MainActivityHelper.mainFunctionActive = false;
			GartaTec.StatusDataHandler.onMyUserStatusReceived -= MyUserStatusReceived;
			base.OnPause();
			if(parentfunc!=0) 
			{
				TeltaLix.MainFunctions.SetTabrootStatus(parentfunc,true);
				MainActivityHelper.currentfragid = parentfunc;	
			}
			if (mMapViewMB != null && maploaded) mMapViewMB.OnPause();
		}
	}
}
