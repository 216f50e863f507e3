/*
 * Shows colleagues, the user's own position and server-supplied overlays on a Mapbox map. The
 * CheckMapbox overloads create or find the map view and pass it to doCheckMapbox, which stores it
 * in xmMapview. SetupMap applies style and click handlers and stores the map in xmMap, and
 * MarkerClick later needs both fields to open an info window. AddMarker and its callers
 * AddAllSessions, AddAllCollegues and AddMySelf turn UserStatus records into markers, track them
 * in the shared markers list and then move the camera. GeoJSON layers, geofences and geo items
 * arrive through asynchronous callbacks and are handed to caller delegates. On a pressed info
 * window, a short tap opens a colleague popup and a hold of one second starts push-to-talk
 * recording.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using MightyLittleGeodesy.Positions;
using Cybebex;
using Mapbox.Camera;
using Mapbox.Annotations;
using Mapbox.Geometry;
using Mapbox.Maps;
using Mapbox;
using TeltaLix;
using Java.Util;
using System;
using GartaTec;
using Android.Views.Animations;

using static TeltaLix.MobComm;

using System.Threading;


namespace Cybebex
{
	/// <summary>
	/// All state lives in static fields, so every caller shares one current map, map view, context
	/// and marker list. Whichever of SetupMap, doCheckMapbox, AddMarker or the AddAll methods ran
	/// last decides what xmMap and xmMapview point at.
	/// </summary>
	public class MapboxHelper
	{

		/// <summary>
		/// Zoom level used by every single-point camera move in this class: the user's own
		/// position, a focused user, a lone map item or the device location.
		/// </summary>
		public static int Zoom = 18;
		public static int Zoom2 = 50;
		public static float Bearing = 155.0f;
		public static float Tilt = 65.0f;

        /// <summary>
        /// Set by each CheckMapbox overload and by SetupMap, so it holds whichever context reached
        /// one of them last.
        /// </summary>
        public static Context _context;
        public static UserMarkers _markers;

        /// <summary>
        /// MarkerClick anchors info windows to xmMap and xmMapview.mView, so SetupMap (or an Add…
        /// call) and doCheckMapbox must have run before a marker is clicked.
        /// </summary>
        public static Mapbox.Maps.MapboxMap xmMap = null;
        public static MMapView xmMapview = null;

		/// <summary>
		/// stopwatch, Clicked and PressCount describe the press currently held on an info window in
		/// View_Touch. PressCount lets the delayed hold check tell whether the press it started for
		/// is still the current one.
		/// </summary>
		public static Stopwatch stopwatch = new Stopwatch();
		public static bool Clicked;
		static int PressCount;
		/// <summary>
		/// Holds the userid whose info window is being pressed, and is empty otherwise. AddMarker
		/// returns early for that id, so the marker under the finger is not removed and re-added
		/// mid-press.
		/// </summary>
		public static string ActiveAnnoation = "";
		public static InfoWindow currentInfoWindow;
		/// <summary>
		/// Only read in this class: it is passed unchanged to every ColleguePopup.ShowMapPopup
		/// call.
		/// </summary>
		public static UpdateMapMarkers updmarkers = null;

		/// <summary>
		/// Taken by MarkerClick, AddAllSessions and AddAllCollegues around their marker loops. It
		/// is a different lock from the Sync object inside UserMarkers, which guards only that
		/// class's own methods.
		/// </summary>
		public static object markersSync = new object();
		public static MarkerListener ml = new MarkerListener();

        /// <summary>
        /// Written by SetupMap. AddMarker reads it to choose a marker's snippet text.
        /// </summary>
        public static MapboxSessionType SessionType = MapboxSessionType.Collegues;

        /// <summary>
        /// Creates the list on first access, so reads through this property return a list rather
        /// than null.
        /// </summary>
        public static UserMarkers markers
        {
            get
            {
                if (_markers == null)
                {
                    _markers = new UserMarkers();
                }
                return _markers;
            }
        }


        /// <summary>
        /// Animates the camera so the whole bounds fit the map, leaving padding pixels on each
        /// edge; the default is 10, the same padding AddAllSessions and AddAllCollegues use.
        /// </summary>
        internal static void setMapRegion(Mapbox.Geometry.LatLngBounds mapRegion, MapboxMap map, int padding = 10)
        {
            map.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(mapRegion, padding));
        }


        /// <summary>
        /// Picks the token by CybebexAppInfo.AppId: apps 3, 4 and 6 each have their own, and any
        /// other id falls to the default branch.
        /// </summary>
        public static string AccessToken
        {
          get

                    {
                        switch (CybebexAppInfo.AppId)
                        {
                         case 3: return "YOUR_MAPBOX_ACCESS_TOKEN_APP3";
                         case 4: return "YOUR_MAPBOX_ACCESS_TOKEN_APP4";
                         case 6: return "YOUR_MAPBOX_ACCESS_TOKEN_APP6";
                        default: return "YOUR_MAPBOX_ACCESS_TOKEN";
                        }
                    }
        }

        /// <summary>
        /// Starts Mapbox's account manager for the given context, using the token chosen by
        /// AccessToken.
        /// </summary>
        public static void SetAccessToken(Context context)
        {
            Mapbox.MapboxAccountManager.Start(context, AccessToken);
        }


        /// <summary>
        /// Creates the map view only when mMapView is null. How it is attached depends on the
        /// flags, and every path ends in doCheckMapbox, which makes the view visible and runs
        /// OnCreate.
        /// </summary>
        public static bool CheckMapbox(Context context, LinearLayout view, ref MMapView mMapView, Bundle mBundle, bool fragment = false, bool addtoview = false)
        {
            _context = context;
            if (mMapView == null)
            {
                
                mMapView = new MMapView(context, fragment);
                
                LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(
                                            ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                param.Width = ViewGroup.LayoutParams.MatchParent;
                param.Height = ViewGroup.LayoutParams.MatchParent;

                // Plain view: added straight into the LinearLayout. Fragment: committed into the
                // container whose id is view.Id, but only when the context is an Activity. With
                // addtoview set, attaching waits for the block below.
                if(!fragment && !addtoview)
                     view.AddView(mMapView.mView, param);
                else if (fragment && context is Android.App.Activity)
                {
                    // The fragment is added under the tag "com.mapbox.map" inside the container
                    // view.Id, so that LinearLayout needs a valid id.
                    using (var transaction = (context as Android.App.Activity)?.FragmentManager.BeginTransaction())
                    {
                        transaction.Add(view.Id, mMapView.mFrag, "com.mapbox.map");
                        transaction.Commit();

                    }
                }
            }

            // Runs whether or not mMapView was just created, so each call with addtoview appends
            // the view again.
            if(addtoview)
            {
                LinearLayout.LayoutParams param = new LinearLayout.LayoutParams(
                    ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                param.Width = ViewGroup.LayoutParams.MatchParent;
                param.Height = ViewGroup.LayoutParams.MatchParent;
                view.AddView(mMapView.mView, param);
            }

            // Style, OnCreate and the xmMapview assignment happen here, after the view is
            // attached.
            return MapboxHelper.doCheckMapbox(ref mMapView, mBundle);
        }

		/// <summary>
		/// Wraps a MapView that already exists in a layout under the resource name "googlemapmb",
		/// found beneath the given view.
		/// </summary>
		public static bool CheckMapbox(View act, ref MMapView mMapView, Bundle mBundle)
		{
            _context = act.Context;
			if (mMapView == null)
			{
                int resourceId = CybebexRes.getResId("googlemapmb", act.Context, CybebexRes.ResourceTypes.id);

                mMapView = new MMapView(act.FindViewById<Mapbox.Maps.MapView>(resourceId), false);
			}

			return doCheckMapbox(ref mMapView, mBundle);
		}

		/// <summary>
		/// Activity variant: returns false without calling doCheckMapbox when the activity's layout
		/// has no "googlemapmb" MapView.
		/// </summary>
		public static bool CheckMapbox(Android.App.Activity act, ref MMapView mMapView, Bundle mBundle)
		{
			_context = act;
			if (mMapView == null)
			{
				int resourceId = CybebexRes.getResId("googlemapmb", act, CybebexRes.ResourceTypes.id);
                if (act.FindViewById<Mapbox.Maps.MapView>(resourceId) != null)
                    mMapView = new MMapView(act.FindViewById<Mapbox.Maps.MapView>(resourceId), false);
                else
                    return false;
            }

			return doCheckMapbox(ref mMapView, mBundle);
		}


        
        /// <summary>
        /// Returns false only when no view was supplied. Otherwise it makes the view visible and
        /// runs OnCreate with the saved bundle, which may be null on a fresh start. It also makes
        /// this view the shared xmMapview.
        /// </summary>
        public static bool doCheckMapbox(ref MMapView mMapView, Bundle mBundle)
        {
			if (mMapView != null)
			{
                mMapView.Visibility = ViewStates.Visible;

                // The style is set before OnCreate, so the first render already uses the light,
                // dark, satellite or streets style chosen by MapTypeFromSettings.
                mMapView.StyleUrl = MapTypeFromSettings();

                mMapView.OnCreate(mBundle);

                xmMapview = mMapView;
                return true;
			}
			return false;
        }


        public static void MapClick(object sender, MapboxMap.MapClickEventArgs e)
		{
		}


		/// <summary>
		/// Touch handler for info-window views; MarkerClick wires it up. A press starts a
		/// one-second timer on a worker thread. If the finger is still down then, the view turns
		/// red and recording starts for that user, and releasing sends the recording. A release
		/// before the timer fires opens the colleague popup instead.
		/// </summary>
		private static void View_Touch(object sender, View.TouchEventArgs touchEventArgs)
		{
			string userid = "";

			Android.Views.View v = sender as Android.Views.View;

            // MarkerClick stores the status's userid in the view Tag; that id is looked up here,
            // and userid stays empty when no status matches.
            UserStatus vstatus = StatusDataHandler.colleguesstatus.GetStatusByUserid((string)v.Tag, true, true);

            if (vstatus != null)
				userid = vstatus.userid;

			// Masking drops the pointer-index bits, so Down is recognised whichever pointer
			// produced it.
			switch (touchEventArgs.Event.Action & MotionEventActions.Mask)
			{
				case MotionEventActions.Down:
				case MotionEventActions.Move:

					// Down and later Move events share this branch, and Clicked ensures only the
					// first event of a press starts the stopwatch and the worker.
					if (!Clicked)
					{
                        stopwatch.Start();
						int press = ++PressCount;
						Clicked = true;
						// The captured press number guards against overlapping presses. If a tap
						// is released at 400 ms and a new press starts at 700 ms, PressCount is 2.
						// The first worker wakes at 1000 ms, sees press 1 ≠ 2 and does nothing;
						// the second worker wakes at 1700 ms and records only if that press is
						// still held.
						MThreadPool.QueueUserWorkItem(() =>
						{
						    System.Threading.Thread.Sleep(1000);
							if (Clicked && press == PressCount)
							{
							    LayoutHelper.OnUiThread(() => v.SetBackgroundColor(Color.Red));
							    SessionHelper.activeUserid = userid;
							    PTTHelper.StartRecording();
							}

						}, "IncomingCallPopup Restore", 50000);
						
					}
					// Set on every Down or Move, so AddMarker leaves this user's marker alone
					// until Up or Cancel clears it.
					ActiveAnnoation = userid;

					break;

				// Clearing Clicked here makes a worker that has not yet woken skip recording,
				// which turns a short press into a tap.
				case MotionEventActions.Up:
					v.SetBackgroundColor(Color.Transparent);
					Clicked = false;
                    stopwatch.Stop();
					var tst = stopwatch.ElapsedMilliseconds;
                    stopwatch.Reset();

					// A hold that started recording ends by sending it; a tap opens the popup only
					// when a status was found for the tag.
					if (PTTHelper.recording)
					{
						PTTHelper.SendRecording();
                    }
					else
					{
						if (vstatus != null)
							ColleguePopup.ShowMapPopup(vstatus,updmarkers);
					}

					ActiveAnnoation = "";

					break;
				// Cancel resets the same state as Up and sends any recording in progress, but
				// never opens the popup.
				case MotionEventActions.Cancel:
					v.SetBackgroundColor(Color.Transparent);
					Clicked = false;
					stopwatch.Stop();
					stopwatch.Reset();
					if (PTTHelper.recording)
						PTTHelper.SendRecording();
					ActiveAnnoation = "";
					break;
				default:
					var tag = string.Empty;
					break;
			}
		}

		/// <summary>
		/// Scans every tracked marker for the tapped one. Markers without a status are ignored, and
		/// a match closes its info window and opens the colleague popup.
		/// </summary>
		private static void MMap_InfoWindowClick(object sender, MapboxMap.InfoWindowClickEventArgs e)
		{
			foreach (UserMarker u in markers)
			{
				if (u.marker.Equals(e.Marker) && u.us != null)
				{
					u.marker.HideInfoWindow();
					ColleguePopup.ShowMapPopup(u.us, updmarkers);
				}
			}
		}


		/// <summary>
		/// A long press on an info window does exactly the same as a click: it hides the window and
		/// opens the popup.
		/// </summary>
		private static void MMap_InfoWindowLongClick(object sender, MapboxMap.InfoWindowLongClickEventArgs e)
		{
			foreach (UserMarker um in markers)
			{
				if (um.marker.Equals(e.Marker) && um.us != null)
				{
                    um.marker.HideInfoWindow();

					ColleguePopup.ShowMapPopup(um.us, updmarkers);
				}
			}
		}


		/// <summary>
		/// Runs under markersSync, so it does not walk the list while AddAllSessions or
		/// AddAllCollegues are changing it. Every tracked marker that matches and has a status gets
		/// its info window opened.
		/// </summary>
		public static void MarkerClick(object sender, MapboxMap.MarkerClickEventArgs e)
		{
                if (markers != null)
                {
                    lock (markersSync)
                    {
                        foreach (UserMarker um in markers)
                        {
                            if (um.marker.Equals(e.Marker) && um.us != null)
                            {
                                {
                                    // The info window is built against the shared xmMap and
                                    // xmMapview, which SetupMap and doCheckMapbox must already
                                    // have filled.
                                    currentInfoWindow = um.marker.ShowInfoWindow(xmMap, xmMapview.mView);
                                    currentInfoWindow.View.Tag = um.us.userid;
                                    // Removing the handler before adding it means the view holds
                                    // View_Touch once, even if the same info-window view comes
                                    // back on a later click.
                                    currentInfoWindow.View.Touch -= View_Touch;
                                    currentInfoWindow.View.Touch += View_Touch;
                                }
                            }
                        }
                    }
                }
		}


        #region retrievedatafromserver
		/// <summary>
		/// Receives the converted overlays of one GeoJSON file in three separate lists: polygons,
		/// polylines and point annotations.
		/// </summary>
		public delegate void GeoJSONDelegate(IList<PolygonOptions> polygons,
									 IList<PolylineOptions> polylines, IList<OverlayData> annotations);


		/// <summary>
		/// Hands the file name to MapHelper.GetJsonOverlays and converts the features in its
		/// callback. The method returns true at once, and d runs later from that callback with the
		/// three filled lists, which may be empty.
		/// </summary>
		public static bool GetJsonOverlays(GeoJSONDelegate d, string fileName)
        {
			// Feature counter starting at 1. Every line or polygon built from the same feature
			// gets the same number when its layer id is derived.
			int _id = 1;

			List<OverlayData> overlaydata = new List<OverlayData>();
			List<PolygonOptions> polygons = new List<PolygonOptions>();
			List<PolylineOptions> polylines = new List<PolylineOptions>();



			// Every feature must carry the properties read below, such as title, marker_color, id,
			// kkod, strokehexcolor, fillhexcolor and fontindex. Point features also need srikt,
			// tjust, trikt and tsparr.
			MapHelper.GetJsonOverlays(userdata =>
			{
				foreach (GeoJSON.Net.Feature.Feature f in userdata.Features)
				{
					if (f.Geometry.Type == GeoJSONObjectType.Point)
					{
						// Positions pass through MapHelper.RealCoordinates together with
						// ConfClass.mygeofences, which GetGeoFenceOverlays assigns. A null result
						// drops the point.
						WGS84Position pos = MapHelper.RealCoordinates((f.Geometry as GeoJSON.Net.Geometry.Point).Coordinates, ConfClass.mygeofences);
						if (pos != null)
						{
							LatLng real = GetRealCoordinates(pos);

							// Point ids are prefixed "ALant_" and line ids "Lant_". For feature id
							// 12 that gives "ALant_12" for a point and "Lant_12" for a line.
							overlaydata.Add(new OverlayData(real,
								f.Properties["title"].ToString(),
								f.Properties["marker_color"].ToString(), "ALant_" + f.Properties["id"],
								f.Properties["srikt"].ToString(), f.Properties["tjust"].ToString(),
                                f.Properties["trikt"].ToString(), f.Properties["tsparr"].ToString(),
								StringExtensions.ToInt(f.Properties["kkod"].ToString()), 
								f.Properties["strokehexcolor"].ToString(),
                                f.Properties["fillhexcolor"].ToString(),
								StringExtensions.ToInt(f.Properties["fontindex"].ToString())));

						}
					}
					if (f.Geometry.Type == GeoJSONObjectType.LineString)
					{
                        // A line whose converted coordinate list is null or empty is skipped and
                        // produces no polyline.
                        List<WGS84Position> coordinates = MapHelper.RealCoordinates((f.Geometry as GeoJSON.Net.Geometry.LineString).Coordinates,ConfClass.mygeofences);

						if(coordinates!=null && coordinates.Count() > 0)
						{
							PolylineOptions _line = GetLineString(GetRealCoordinates(coordinates), f.Properties["marker_color"].ToString(),
								"Lant_" + f.Properties["id"].ToString(),
								StringExtensions.ToInt(f.Properties["kkod"].ToString()),
								fileName, _id, f.Properties["strokehexcolor"].ToString(),
                                f.Properties["fillhexcolor"].ToString());

							polylines.Add(_line);
						}
					}
					if (f.Geometry.Type == GeoJSONObjectType.MultiLineString)
					{
						// Each member line of a MultiLineString becomes its own polyline, and all
						// of them share the feature's id string and counter value.
						foreach (var l in (f.Geometry as GeoJSON.Net.Geometry.MultiLineString).Coordinates)
						{
                            List<WGS84Position> coordinates = MapHelper.RealCoordinates(l.Coordinates, ConfClass.mygeofences);

							if(coordinates!=null && coordinates.Count() >0)
							{
								PolylineOptions _line = GetLineString(GetRealCoordinates(coordinates), f.Properties["marker_color"].ToString(),
									"Lant_" + f.Properties["id"].ToString(),
									StringExtensions.ToInt(f.Properties["kkod"].ToString()),
									fileName, _id, f.Properties["strokehexcolor"].ToString(),
                                    f.Properties["fillhexcolor"].ToString());

								polylines.Add(_line);
							}
						}

					}
					if (f.Geometry.Type == GeoJSONObjectType.Polygon)
					{
						Logging.WriteLogEntry("Polygon", 0, true);

						// Each ring of the polygon, the outer ring and any inner ring alike,
						// becomes its own filled PolygonOptions.
						foreach (var p in (f.Geometry as GeoJSON.Net.Geometry.Polygon).Coordinates)
						{
                            List<WGS84Position> coordinates = MapHelper.RealCoordinates(p.Coordinates, ConfClass.mygeofences);

							if (coordinates !=null && coordinates.Count() >0)
							{
								polygons.Add(GetPolygon(GetRealCoordinates(coordinates), f.Properties["marker_color"].ToString(),
										fileName, _id, f.Properties["strokehexcolor"].ToString(),
                                        f.Properties["fillhexcolor"].ToString()));
							}
						}
					}

					// Incremented for every feature, whatever its geometry, so skipped features
					// still use up a number.
					_id++;

				}
                // Called once per callback, after all features have been processed.
                d.Invoke(polygons, polylines, overlaydata);	
            }, fileName);
			return true;
		}



		public delegate void GeoFenceDelegate(List<MBPolyGon> polygons);

		/// <summary>
		/// Asks ConfClass for the session's geofences (sessionid defaults to 0) and invokes d from
		/// the callback with one MBPolyGon per fence that has points. If the response has no
		/// geofences, d still runs, with an empty list.
		/// </summary>
		public static bool GetGeoFenceOverlays(GeoFenceDelegate d, int sessionid = 0)
		{
			List<MBPolyGon> polygons = new List<MBPolyGon>();

			ConfClass.GetGeoFences(us =>
			{
				if (us.geofences != null)
				{
					// The fences are cached globally here; GetJsonOverlays later passes them to
					// MapHelper.RealCoordinates.
					ConfClass.mygeofences = us.geofences;
					foreach (var note in us.geofences)
					{
						// A fence with a null or empty point list is skipped, which also keeps
						// LatLngBounds.Build from running with no points.
						if (note.pol != null && note.pol.Count > 0)
						{
							MBPolyGon p = new MBPolyGon();
							p.Name = note.Name;
                            Mapbox.Geometry.LatLngBounds.Builder b = new LatLngBounds.Builder();
							foreach (Coordinate c in note.pol)
							{
								// Coordinate stores x as longitude and y as latitude, so the order
								// is swapped for LatLng; x = 18.07, y = 59.33 becomes
								// LatLng(59.33, 18.07).
								double lat = c.y;
								double lon = c.x;
								p.polys.Add(new Mapbox.Geometry.LatLng(lat, lon));

                                b.Include(new Mapbox.Geometry.LatLng(lat, lon));
                            }
                            // The bounds cover every point of the fence, ready to be passed to
                            // setMapRegion.
                            p.MapRegion = b.Build();

                            polygons.Add(p);
						}
					}
				}
				// Runs even when geofences is null, handing over the empty list.
				d.Invoke(polygons);
			}, sessionid);
			return true;

		}
        #endregion


        public static void AddButtons(ref MapView mMapView)
		{
		}

		/// <summary>
		/// Configures a map that is ready for use: session type, style, my-location layer and the
		/// click handlers. It returns false if any step throws, and xmMap is assigned either way.
		/// </summary>
		public static bool SetupMap(Context context, ref MapboxMap mMap, Bundle mBundle,bool allusers,MapboxSessionType _SessionType, bool indicateme = false)
		{
			var success = true;

			try
			{
                SessionType = _SessionType;

                _context = context;
				
                            Mapbox.MapboxAccountManager.Start(_context, "YOUR_MAPBOX_ACCESS_TOKEN");
				
				mMap.StyleUrl = MapTypeFromSettings();

				// indicateme switches the device-location layer on or off.
				mMap.MyLocationEnabled = indicateme;

				if (indicateme)
				{
					var loc = mMap.MyLocation;
				}

				// Each handler is detached before being attached, so calling SetupMap again on the
				// same map never leaves duplicate handlers.
				mMap.MapClick -= MapClick;

				mMap.MarkerClick -= MarkerClick;
				mMap.InfoWindowLongClick -= MMap_InfoWindowLongClick;
				mMap.InfoWindowClick -= MMap_InfoWindowClick;

				// The map-click handler is attached only when allusers is false.
				if (!allusers)
				{
					mMap.MapClick += MapClick;
				}

				mMap.InfoWindowClick += MMap_InfoWindowClick;
				mMap.MarkerClick += MarkerClick;
				mMap.InfoWindowLongClick += MMap_InfoWindowLongClick;

			}
			catch (Exception e)
			{
				Logging.WriteLogEntry(e, "SetupMap");
				success = false;
			}

			// Assigned after the catch, so even a map whose setup failed becomes the shared map
			// that MarkerClick uses.
			xmMap = mMap;

			return success;
		}

		/// <summary>
		/// Walks a few fixed levels below v, setting children visible and colouring the views found
		/// under ViewGroup children at the deepest level.
		/// </summary>
		public static void SetBackground(View v, Color color)
		{
			// v must be a ViewGroup, or the cast throws InvalidCastException. Views at the four
			// levels above the deepest one are made visible but not coloured.
			for (int c = 0; c < ((ViewGroup)v).ChildCount; c++)
			{
				Android.Views.View nextChild = ((ViewGroup)v).GetChildAt(c);

				if (nextChild != null)
				{
					nextChild.Visibility = ViewStates.Visible;
				}

				if (nextChild != null && nextChild is ViewGroup)
				{
					Logging.WriteLogEntry(nextChild.Activated.ToString(), 0, true);

					for (int d = 0; d < ((ViewGroup)nextChild).ChildCount; d++)
					{
						var nextsubChild = ((ViewGroup)nextChild).GetChildAt(d);

						if (nextsubChild != null)
						{
							nextsubChild.Visibility = ViewStates.Visible;
						}

						if (nextsubChild != null && nextsubChild is ViewGroup)
						{


							Logging.WriteLogEntry(nextsubChild.Activated.ToString(), 0, true);

							for (int f = 0; f < ((ViewGroup)nextsubChild).ChildCount; f++)
							{
								var nextsubChild2 = ((ViewGroup)nextsubChild).GetChildAt(f);

								if (nextsubChild2 != null)
								{
									nextsubChild2.Visibility = ViewStates.Visible;
								}
								if (nextsubChild2 != null && nextsubChild2 is ViewGroup)
								{
									Logging.WriteLogEntry(nextsubChild2.Activated.ToString(), 0, true);

									for (int h = 0; h < ((ViewGroup)nextsubChild2).ChildCount; h++)
									{
										var nextsubChild3 = ((ViewGroup)nextsubChild2).GetChildAt(h);

										if (nextsubChild3 != null)
										{
											nextsubChild3.Visibility = ViewStates.Visible;
										}

										if (nextsubChild3 != null && nextsubChild3 is ViewGroup)
										{
											for (int g = 0; g < ((ViewGroup)nextsubChild3).ChildCount; g++)
											{
												var nextsubChild4 = ((ViewGroup)nextsubChild3).GetChildAt(g);

												if (nextsubChild4 != null)
												{
													nextsubChild4.Visibility = ViewStates.Visible;
													nextsubChild4.SetBackgroundColor(color);
													Logging.WriteLogEntry(nextsubChild4.Activated.ToString(), 0, true);
												}
											}
										}


									}

								}


							}

						}
					}
				}
			}
		}


		/// <summary>
		/// Walks the same fixed depth as SetBackground and collects the text of TextViews found
		/// five levels below v. It treats the first text as a user name, checking the user's own
		/// status before colleagues. It returns null when no TextView is found or the first text is
		/// blank.
		/// </summary>
		public static UserStatus GetUserFromInfoWindow(View v)
		{
			UserStatus us = null;
			List<string> texts = new List<string>();

			for (int c = 0; c < ((ViewGroup)v).ChildCount; c++)
			{

				var nextChild = ((ViewGroup)v).GetChildAt(c);

				if (nextChild != null && nextChild is ViewGroup)
				{
					Logging.WriteLogEntry(nextChild.Activated.ToString(), 0, true);

					for (int d = 0; d < ((ViewGroup)nextChild).ChildCount; d++)
					{
						var nextsubChild = ((ViewGroup)nextChild).GetChildAt(d);

						if (nextsubChild != null && nextsubChild is ViewGroup)
						{
							Logging.WriteLogEntry(nextsubChild.Activated.ToString(), 0, true);

							for (int f = 0; f < ((ViewGroup)nextsubChild).ChildCount; f++)
							{
								var nextsubChild2 = ((ViewGroup)nextsubChild).GetChildAt(f);


								if (nextsubChild2 != null && nextsubChild2 is ViewGroup)
								{
									Logging.WriteLogEntry(nextsubChild2.Activated.ToString(), 0, true);

									for (int h = 0; h < ((ViewGroup)nextsubChild2).ChildCount; h++)
									{
										var nextsubChild3 = ((ViewGroup)nextsubChild2).GetChildAt(h);


										if (nextsubChild3 != null && nextsubChild3 is ViewGroup)
										{
											Logging.WriteLogEntry(nextsubChild3.Activated.ToString(), 0, true);

											for (int g = 0; g < ((ViewGroup)nextsubChild3).ChildCount; g++)
											{
												var nextsubChild4 = ((ViewGroup)nextsubChild3).GetChildAt(g);

												// Only TextViews at exactly this depth are read;
												// text views at shallower levels are ignored.
												if (nextsubChild4 != null && nextsubChild4 is TextView)
												{
													TextView txt = (TextView)nextsubChild4;
													Logging.WriteLogEntry("nextsubChild3 TextView.Text: " + txt.Text, 0, true);

													texts.Add(txt.Text);
												}



											}
										}
									}

								}


							}

						}
					}
				}
			}

			// The first collected text is used as the name, for example the title line of a
			// marker's info window.
			if (texts.Count > 0)
			{


				var text = texts[0];

				if (!string.IsNullOrWhiteSpace(text))
				{

					// A name equal to the user's own takes precedence, so a colleague with the
					// same name is never returned.
					if (StatusDataHandler.myuserstatus.Name.Equals(text))
					{
						us = StatusDataHandler.myuserstatus;
					}
					else
					{
						us = StatusDataHandler.colleguesstatus.GetStatusByName(text);
					}
				}
			}

			return us;
		}

        /// <summary>
        /// Builds one marker and one synthetic UserStatus for each overlay point, then adds all
        /// markers on the UI thread and records each pair in markers. It returns true as soon as
        /// the UI work is queued.
        /// </summary>
        public static bool AddMarkerJson(Context context, OverlayData[] overlaytitems, MapboxMap mMap)
        {
            List<MarkerOptions> mos = new List<MarkerOptions>();
            List<UserStatus> uss = new List<UserStatus>();
            foreach (OverlayData overlaytitem in overlaytitems)
            {
                MarkerOptions tmarker = new MarkerOptions();
                tmarker.SetPosition(overlaytitem.annotationpos);
                tmarker.SetTitle(overlaytitem.name);

                // The symbol font is loaded from the app's assets once per overlay item, and the
                // overlay's fontindex selects the glyph drawn as the icon.
                Typeface tf = Typeface.CreateFromAsset(context.Assets, "GSDSymbolsTerrängkartan");

                FontIconDrawable ic = new FontIconDrawable(context, GartaTec.Lantmateriet.Icons.FromFontIndex(overlaytitem.fontindex), tf);

                Icon fico = Mapbox.Annotations.IconFactory.GetInstance(context).FromDrawable(ic);

                // When no icon can be made, the marker keeps the default icon and the font index
                // is logged.
                if (fico != null)
                {
                    tmarker.SetIcon(fico);
                }
                else
                {
                    Logging.WriteLogEntry($"AddMarkerJson Invalid fontindex {overlaytitem.fontindex}",0,true);
                }

                mos.Add(tmarker);

                // The status fields are reused to carry the overlay's data: UserType 9, and an
                // Extension and userid of "9_" plus the overlay id, for example "9_ALant_12".
                UserStatus us = new UserStatus();
                us.UserType = 9;
                us.gpslat = overlaytitem.annotationpos.Latitude.ToString();
                us.gpslong = overlaytitem.annotationpos.Longitude.ToString();
                us.Extension = "9_" + overlaytitem.id;
                us.Name = overlaytitem.name;
                us.userid = us.Extension;
                us.ints = overlaytitem.fontindex;
                // Styling travels in calendar fields: Cal_Attandees holds the stroke colour,
                // Cal_End the fill colour, and Cal_Location, Cal_subject and Cal_Text the tjust,
                // trikt and tsparr values.
                us.Cal_Attandees = overlaytitem.strokehex;
                us.Cal_End = overlaytitem.fillhex;
                us.Cal_Location = overlaytitem.tjust;
                us.Cal_subject = overlaytitem.trikt;
                us.Cal_Text = overlaytitem.tsparr;
                // The active session id is stored in clientversion; for geo-item statuses,
                // AddMarker uses that field to look up the session.
                us.clientversion = SessionHelper.activeSession.SessionId;
                uss.Add(us);
            }


            // Marker options and statuses are prepared on the calling thread; only the map call
            // and the list update run on the UI thread.
            MRunOnUiThread.Run(context, () =>
            {
                var m1 = mMap.AddMarkers(mos.ToArray());

                // Markers and statuses are paired by position, so the c-th marker returned is
                // taken to belong to the c-th overlay item.
                for (int c = 0; c < m1.Count(); c++)
                {
                    markers.Adda(new UserMarker(m1[c], uss[c]));
                }
            }, "GetJsonOverlays");


            return true;
        }


		
		/// <summary>
		/// Replaces the marker of one status: it removes any tracked marker with the same
		/// MainUserId, then builds a new one at the status's coordinates. It returns false for a
		/// null status or one whose info window is being pressed, and true otherwise, even if
		/// adding the marker failed.
		/// </summary>
		public static bool AddMarker(
			Context context,
			ref MapboxMap mMap,
			MMapView mMapview,
			UserStatus vstatus,
			bool addpic = false,
			bool standardmarker = false,
            bool focuser = false)
		{
			if (vstatus == null)
				return false;

			// Skipping the user under the finger keeps View_Touch's view and its state valid
			// during a push-to-talk press.
			if (ActiveAnnoation.Equals(vstatus.userid))
				return false;

			// Runs before the type check below, so a GEOFENCE status, or a call with
			// standardmarker set, still loses its old marker and gets no new one.
			RemoveMarkerFromMap(mMap, vstatus);



			// Commas become dots before invariant parsing, so "59,3293" and "59.3293" both give
			// 59.3293 whatever the device culture.
			double latitude = Convert.ToDouble(vstatus.gpslat.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
			double longitude = Convert.ToDouble(vstatus.gpslong.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
			var positionp = new LatLng(latitude, longitude);
			var markerOptions = new MarkerOptions();
			markerOptions.SetPosition(positionp);
			markerOptions.SetTitle(vstatus.Name);

			// Colleague and only-me sessions show the map timestamp, converted to local time, or
			// the status subtitle if there is none; every other session type shows the translated
			// long-press hint instead.
			if (SessionType == MapboxSessionType.Collegues || SessionType == MapboxSessionType.OnlyMe)
			{
                if (!string.IsNullOrWhiteSpace(vstatus.MapTimeStamp))
                {
                    markerOptions.SetSnippet(MapHelper.toLocalTime(vstatus.MapTimeStamp)); 
				}
				else
				{
					markerOptions.SetSnippet(ConfClass.GetSubtitle(vstatus, true));
				}
            
            }
            else
			{
                markerOptions.SetSnippet("longpresstalk".translate());

            }

			// Only non-geofence statuses, and only when standardmarker is false, are added to the
			// map and tracked.
			if (vstatus.UserType != CybebexUserTypes.GEOFENCE && !standardmarker)
			{
				// Geo items use their session's icon for type ints. The lookup needs the user's
				// sessions to be loaded and uses clientversion as the session id.
				if (vstatus.UserType == CybebexUserTypes.GEOITEM) //geoitem
				{
					if (StatusDataHandler.myuserstatus.Sessions != null)
                    {
						string imgurl = StatusDataHandler.myuserstatus.Sessions.GetSession(vstatus.clientversion).geoitemtypes.GetIcon(vstatus.ints);

						// Any failure while loading or resizing the image is swallowed, and the
						// marker keeps the default icon.
						try
						{
							Drawable dr = CybebexRes.GetImageView(imgurl, context);

							// Icons are scaled to a 50 dp square, converted to pixels for the
							// current screen density.
							int pw = AndroidHelpers.FromDp(context, 50);
							Drawable resized = AndroidHelpers.resize(context, dr, pw, pw);

							Icon ico = Mapbox.Annotations.IconFactory.GetInstance(context).FromDrawable(resized);

							if (ico != null)
								markerOptions.SetIcon(ico);

							dr.Dispose();
							resized.Dispose();
						}
						catch (Exception)
						{ }
                    }
				}
				else if (vstatus.UserType != CybebexUserTypes.JSONGEOITEM)
				{ 

					// JSON geo items skip this block and keep the default icon. Other statuses get
					// either the user's picture or a drawable chosen from availability and dialing
					// state.
					if (addpic)
					{
                        {
						int pw = AndroidHelpers.FromDp(context, 50);
						Icon ico = Mapbox.Annotations.IconFactory.GetInstance(context).FromBitmap(AndroidHelpers.GetUserStatusPic(context, vstatus, pw, pw,true,false,true));
                        if (ico != null)
							markerOptions.SetIcon(ico);
                        }
					}
					else
					{
						{
                            int resid = CybebexRes.getResId(TeltaLix.MobComm.AvailableTypes.AvailableTypeImages(StringExtensions.ToInt(vstatus.Available), 5, StringExtensions.ToInt(vstatus.dialing)), context, "drawable");
							Icon ico = Mapbox.Annotations.IconFactory.GetInstance(context).FromResource(resid);
                            if (ico != null)
							markerOptions.SetIcon(ico);
                        }


					}
					
				}

                // A failure while adding is logged, and nothing is added to markers.
                try
                {
                    UserMarker uM = new UserMarker(mMap.AddMarker(markerOptions), vstatus);

                    {
						markers.Adda(uM);
                    }
                }
                catch (Exception e)
                {
                    Logging.WriteLogEntry("Addmarker " + e.Message, 0, true);
                }
			}

            // The map passed in becomes the shared map, the same one MarkerClick uses.
            xmMap = mMap;

			return true;
		}

		/// <summary>
		/// Puts the user's own marker, with picture, on the map and flies the camera there at Zoom
		/// over 3000 ms. It returns false only when there is no own status or its location is
		/// invalid.
		/// </summary>
		public static bool AddMySelf(
			Context context,
			ref MapboxMap mMap,
			MMapView mMapview)
		{
			// Without a valid location, no marker is added and the camera does not move.
			if (StatusDataHandler.myuserstatus == null || !MapHelper.ValidLocation(StatusDataHandler.myuserstatus))
			{
				return false;
			}

			AddMarker(context, ref mMap, mMapview, StatusDataHandler.myuserstatus,true,false,true);

			double lat = Convert.ToDouble(StatusDataHandler.myuserstatus.gpslat.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

			double lon = Convert.ToDouble(StatusDataHandler.myuserstatus.gpslong.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

			CameraPosition position = new CameraPosition.Builder()
				.Target(new LatLng(lat, lon))
				.Zoom(Zoom)
				.Build();

			mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);

			return true;
		}

		/// <summary>
		/// Finds the map marker whose id belongs to this status and removes it from the map and
		/// from markers. Nothing happens if the status has no tracked marker.
		/// </summary>
		public  static void RemoveMarkerFromMap(MapboxMap mMap, UserStatus vstatus)
		{
			
			var idtodelete = markers.GetIdFromUserStatus(vstatus);

			if (idtodelete > -1)
			{
				markers.Remove(markers.GetMarkerByMarkerId(idtodelete));
				int found = -1;

				// Searches the map's own marker collection for the id and removes only the first
				// marker with that id.
				for (int c = 0; c < mMap.Markers.Count(); c++)
				{
					var m = mMap.Markers[c];

					if (m.Id == idtodelete)
					{
						found = c;
						m.HideInfoWindow();
						m.Remove();
                        mMap.Invalidate();
						break;
					}
				}

				if (found > -1)
				{
                    mMap.Invalidate();
                }
			}
		}


        /// <summary>
        /// Syncs the map with one session's members: it drops markers of users no longer returned,
        /// then re-adds a marker for every returned item and moves the camera. It returns false
        /// only if the marker phase throws; camera errors are logged and ignored.
        /// </summary>
        public static bool AddAllSessions(int SessionType, string SessionName, Context context, bool includeme, ref MapboxMap mMap, MMapView mMapview, int SessionId, UserStatus focususer = null, bool dozoom = true)
        {
            try
            {
                var bld = new Mapbox.Geometry.LatLngBounds.Builder();

                // includeme is recomputed here and is true only when the focused user is the
                // device's own user with a valid location.
                if (focususer != null && StatusDataHandler.myuserstatus != null && focususer.userid.Equals(StatusDataHandler.myuserstatus.userid) && MapHelper.ValidLocation(StatusDataHandler.myuserstatus))
                {
                    includeme = true;
                }
                else
                {
                    includeme = false;
                }


                // Only colleagues with coordinates in this session and session type are returned.
                List < MapHelper.MapCollegueData > mapitems=  MapHelper.GetCollegueswithCoordinatesSession(false, SessionId,SessionType);

                if (markers != null)
                {
                    // Runs before the add loop, so markers of users who left the session are
                    // removed from both the list and the map.
                    markers.RemoveOldMarkers(mapitems);
                }

                lock (markersSync)
                {
                    {
                        // Each item's position goes into the bounds builder while its marker is
                        // replaced.
                        foreach (var col in mapitems)
                        {
                            bld.Include(new Mapbox.Geometry.LatLng(col.gpslat, col.gpslong));

                            bool cond = false;

                            if (focususer != null)
                            {

                                if (col.us.MainUserId != null && focususer.MainUserId.Equals(col.us.MainUserId))
                                {
                                    cond = true;
                                }
                            }

                            AddMarker(context, ref mMap, mMapview, col.us, true, false, cond);
                        }
                    }

                }


				// Camera choice runs in order: a focused user with a valid location, then several
				// items, then a single item, then the device location.
				if(dozoom)
                {
				try
				{
	                // A valid focused user wins even when other items exist: the camera centres on
	                // that user at Zoom.
	                if (focususer != null && MapHelper.ValidLocation(focususer))
	                {
						double latitude = Convert.ToDouble(focususer.gpslat.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
						double longitude = Convert.ToDouble(focususer.gpslong.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

			            CameraPosition position = new CameraPosition.Builder()
							                                        .Target(new LatLng(latitude, longitude))
			                                                        .Zoom(MapboxHelper.Zoom)
							                                                                    .Build();

						mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);
	                }
                    else if (mapitems != null && mapitems.Count > 1)
					{
                        // With two or more items, the bounds also include the device fix when one
                        // exists. For items A and B and device fix C, the camera fits all three
                        // with 10 px padding.
                        if (mMap.MyLocation != null)
                            bld.Include(new Mapbox.Geometry.LatLng(mMap.MyLocation.Latitude, mMap.MyLocation.Longitude));

						var bounds = bld.Build();

						mMap.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(bounds, 10));

					}
					else if (mapitems!=null && mapitems.Count == 1)
					{
                        // A single item plus a device fix are framed together; without a fix, the
                        // camera centres on the item at Zoom.
                        if (mMap.MyLocation != null)
                        {
                            bld.Include(new Mapbox.Geometry.LatLng(mMap.MyLocation.Latitude, mMap.MyLocation.Longitude));

                            var bounds2 = bld.Build();

                            mMap.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(bounds2, 10));
                        }
                        else
                        {
						CameraPosition position = new CameraPosition.Builder()
						                                            .Target(new LatLng(mapitems[0].gpslat, mapitems[0].gpslong))
						                                            .Zoom(MapboxHelper.Zoom)
						                                            .Build();

						mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);
                        }
					}
					else if (mMap.MyLocation != null)
					{
				// When there are no items, the camera falls back to the device's own location, if
				// the map has one.
				CameraPosition position = new CameraPosition.Builder()
						    								    .Target(new LatLng(mMap.MyLocation.Latitude, mMap.MyLocation.Longitude))
				                                                .Zoom(MapboxHelper.Zoom)
						                                        .Build();

						mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);


					}

				}
				catch (Exception e)
				{
				// Camera errors are only logged, so the method still returns true after markers
				// were added.
				Logging.WriteLogEntry(e, "AddAllSessions zoom");
				}
                }
            }
            catch (Exception e)
            {
                // A failure while fetching items or adding markers makes the method return false,
                // and xmMap is left unchanged.
                Logging.WriteLogEntry(e, "AddAllSessions");
                return false;
            }

            xmMap = mMap;
			
			return true;
		}

		//gamla versionen som visar alla på kartan
		public static bool AddAllCollegues(Context context, bool includeme, ref MapboxMap mMap, MMapView mMapview, UserStatus focususer = null, bool dozoom = true)
		{
			// Works like AddAllSessions, but with all colleagues instead of one session's members.
			// The focused user is matched by userid rather than MainUserId, and the bounds never
			// include the device location. The last fallback is the own status coordinates. There
			// is no outer catch, so a failure before zooming propagates to the caller.
			var bld = new Mapbox.Geometry.LatLngBounds.Builder();

			if (focususer != null && StatusDataHandler.myuserstatus != null && focususer.userid.Equals(StatusDataHandler.myuserstatus.userid) && MapHelper.ValidLocation(StatusDataHandler.myuserstatus))
			{
				includeme = true;
			}
			else
			{
				includeme = false;
			}

			// The user's own entry is requested only when the focus is on the user themselves, as
			// decided above.
			List<MapHelper.MapCollegueData> mapitems= MapHelper.GetCollegueswithCoordinates(includeme);

            if (markers != null)
            {
                markers.RemoveOldMarkers(mapitems);
            }

			lock (markersSync)
			{
				{
                    foreach (var col in mapitems)
					{
						bld.Include(new Mapbox.Geometry.LatLng(col.gpslat, col.gpslong));

						bool cond = false;

						if (focususer != null)
						{

							// The focus test compares userids, whereas AddAllSessions compares
							// MainUserId.
							if (col.us.userid != null && focususer.userid.Equals(col.us.userid))
							{
								cond = true;
							}
						}

						AddMarker(context, ref mMap, mMapview, col.us, true, false, cond);
					}
				}

			}


            if(dozoom)
            {

			try
			{
	            if (focususer != null && MapHelper.ValidLocation(focususer))
	            {
					double latitude = Convert.ToDouble(focususer.gpslat.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
					double longitude = Convert.ToDouble(focususer.gpslong.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

		            CameraPosition position = new CameraPosition.Builder()
						                                        .Target(new LatLng(latitude, longitude))
		                                                        .Zoom(MapboxHelper.Zoom)
						                                                                    .Build();

					mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);
	            }
				else if (mapitems != null && mapitems.Count > 1)
				{
					// Bounds here cover only the colleague items, with 10 px padding.
					var bounds = bld.Build();

					mMap.AnimateCamera(CameraUpdateFactory.NewLatLngBounds(bounds, 10));

				}
				else if (mapitems!=null && mapitems.Count == 1)
				{
					CameraPosition position = new CameraPosition.Builder()
					                                            .Target(new LatLng(mapitems[0].gpslat, mapitems[0].gpslong))
					                                            .Zoom(MapboxHelper.Zoom)
					                                            .Build();

					mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);
				}
				else if (MapHelper.ValidLocation(StatusDataHandler.myuserstatus))
				{
					// Fallback to the stored own status coordinates, parsed in the same
					// comma-tolerant way as in AddMarker.
					double latitude = Convert.ToDouble(StatusDataHandler.myuserstatus.gpslat.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
					double longitude = Convert.ToDouble(StatusDataHandler.myuserstatus.gpslong.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

			CameraPosition position = new CameraPosition.Builder()
						    								 .Target(new LatLng(latitude, longitude))
				                                                .Zoom(MapboxHelper.Zoom)
						                                        .Build();

						mMap.AnimateCamera(CameraUpdateFactory.NewCameraPosition(position), 3000);


				}

			}
			catch (Exception e)
			{
                Logging.WriteLogEntry(e, "AddAllCollegues zoom");
			}
            }
           

            xmMap = mMap;

			return true;
		}

		/// <summary>
		/// The light or dark style follows LIGHTTHEME, and MAPVIEWTYPE can override it. "Satellite"
		/// and "MapboxStreets" select fixed styles, while "Normal", "DarkLight" or any other value
		/// keep the theme style.
		/// </summary>
		public static string MapTypeFromSettings()
		{
			var mode = "mapbox://styles/mapbox/light-v9";

            if (StringExtensions.GetConfBool("LIGHTTHEME"))
			{
				mode = "mapbox://styles/mapbox/light-v9";
			}
			else
			{
                mode = "mapbox://styles/mapbox/dark-v9";
            }

            // With LIGHTTHEME off and MAPVIEWTYPE "Satellite", the result is the satellite-streets
            // style; with "Normal" it stays dark.
            switch (ConfClass.GetConfString("MAPVIEWTYPE"))
			{
				case "Normal":
                if(StringExtensions.GetConfBool("LIGHTTHEME"))
                {
					mode = "mapbox://styles/mapbox/light-v9";
				}
                else
                {
                    mode = "mapbox://styles/mapbox/dark-v9";
                }
					break;
				case "Satellite":
					mode = "mapbox://styles/mapbox/satellite-streets-v9";
					break;
				case "MapboxStreets":
					mode = "mapbox://styles/mapbox/streets-v9";
                    break;

                case "DarkLight":
                    if(StringExtensions.GetConfBool("LIGHTTHEME"))
						mode = "mapbox://styles/mapbox/light-v9";
                    else
						mode = "mapbox://styles/mapbox/dark-v9";
				break;

				default:
					break;
			}

			return mode;
		}

        /// <summary>
        /// Turns on the location layer, copies any current device fix into the user's own status,
        /// and then runs AddMySelf with it.
        /// </summary>
        internal static void ZoomToMyLocation(Context context, ref MapboxMap mMapMB, MMapView mMapViewMB)
		{
			{
				mMapViewMB.Map.MyLocationEnabled = true;
				if (mMapViewMB.Map.MyLocation != null)
				{
					// ToString may write a decimal comma under some cultures; AddMySelf replaces
					// commas before parsing, so such values still parse.
					StatusDataHandler.myuserstatus.gpslat = mMapViewMB.Map.MyLocation.Latitude.ToString();
					StatusDataHandler.myuserstatus.gpslong = mMapViewMB.Map.MyLocation.Longitude.ToString();
				}
				AddMySelf(context, ref mMapMB, mMapViewMB);
			}
		}


		/// <summary>
		/// A list of marker–status pairs. Sync guards only the methods declared here, and inherited
		/// List members such as Remove, RemoveAt and foreach do not take it.
		/// </summary>
		public class UserMarkers : List<UserMarker>
		{
            /// <summary>
            /// This lock is private to the list and is not the same object as markersSync.
            /// </summary>
            object Sync = new object();

			/// <summary>
			/// Returns the first entry whose map marker has this id, or null.
			/// </summary>
			public UserMarker GetMarkerByMarkerId(long Id)
			{
				lock (Sync)
				{
					foreach (UserMarker um in this)
					{
						if (um.marker.Id == Id)
						{ return um; }
					}
				}

				return null;
			}

			public void Adda(UserMarker marker)
			{
				lock (Sync)
					base.Add(marker);
			}


			/// <summary>
			/// Returns the map marker of the first entry with this MainUserId, or null; every entry
			/// needs a status for the comparison.
			/// </summary>
			public Marker GetMarkerByMainUserId(string mainuserid)
			{
				{
					lock (Sync)
					{
						foreach (UserMarker um in this)
						{
							if (um.us.MainUserId.Equals(mainuserid))
							{ return um.marker; }
						}
					}
				}
				return null;
			}
           

			/// <summary>
			/// Matches a marker only when its status is UserType 1, 7 or 8 (a geo item), has a MainUserId,
			/// and that MainUserId equals the given status's. Otherwise it returns -1.
			/// </summary>
			public long GetIdFromUserStatus(UserStatus us)
			{
				long id = -1;

				lock (Sync){
				foreach (var u in this)
				{
					if (u.us != null)
					{
						if (u.us.UserType == CybebexUserTypes.CYBEBEX || u.us.UserType == CybebexUserTypes.CYBEBEXMULTIPLE || u.us.UserType == CybebexUserTypes.GEOITEM)
						{
							if (!string.IsNullOrWhiteSpace(u.us.MainUserId))
							{
								if (u.us.MainUserId.Equals(us.MainUserId))
								{
									return u.marker.Id;
								}
							}

						}
					}
				}
                }

				return id;
			}


            /// <summary>
            /// Removes entries, other than geo items, whose MainUserId is not among mapitems, and takes their markers
            /// off the map. Indices are removed in
            /// reverse order, so earlier removals do not shift the positions still to be removed.
            /// </summary>
            internal void RemoveOldMarkers( List<MapHelper.MapCollegueData> mapitems)
            {
                lock (Sync){
                List<int> pos = new List<int>();
			    for (int c = 0; c < this.Count(); c++)
			    {
				// isold is set when the entry's MainUserId appears in mapitems, meaning the entry
				// is kept.
				bool isold = false;

				foreach (var xmi in mapitems)
				{  
					if (xmi.us != null)
					{


						if (xmi.us.MainUserId.Equals(this[c].us.MainUserId))
						{
							isold = true;
							break;
						}
					}
				}

				if (!isold && this[c].us.UserType != CybebexUserTypes.GEOITEM)
					pos.Add(c);
                    }
                // Suppose entries are [A, B, C] and only B is still listed. pos is [0, 2],
                // reversed to [2, 0], so C is removed before A and index 0 still points at A.
                pos.Reverse();
                    foreach (var mbp in pos)
                    {
                        // The marker is taken off the map as well as out of the list.
                        this[mbp].marker.Remove();
                        this.RemoveAt(mbp);
                    }
                }
            }

            /// <summary>
            /// Swaps in a new map marker for the first entry with the same MainUserId. The old
            /// marker is not removed from the map, and nothing happens when no entry matches.
            /// </summary>
            internal void UpdateMarker(Marker m1, UserStatus vstatus)
            {
                lock (Sync)
                {
                    for (int c = 0; c < this.Count(); c++)
                    {
                        if (this[c].us.MainUserId.Equals(vstatus.MainUserId))
                        {
                            this[c].marker = m1;
                            break;
                        }
                    }
                }

            }
        }

		/// <summary>
		/// Pairs a map marker with the status it represents. Both fields stay writable, so
		/// UpdateMarker can swap the marker.
		/// </summary>
		public class UserMarker
		{
			public UserMarker(Marker _marker, UserStatus _us)
			{
				marker = _marker;
				us = _us;
			}

			public Marker marker;
			public UserStatus us;
		}

        //objects to present overlays on map (geofences, layers etc)
		public class OverlayData
		{
			/// <summary>
			/// Overload for an overlay given as an arbitrary object, with no map position.
			/// </summary>
			public OverlayData(object _overlay, string _name, string _id,
				int _kkod, string strokehex, string fillhex,int fontindex)
			{
				overlay = _overlay;
				name = _name;
				id = _id;
				kkod = _kkod;
				this.strokehex = strokehex;
				this.fillhex = fillhex;
				this.fontindex = fontindex;
			}

			public OverlayData(LatLng _annotationpos, string _name, string _id,
                               int _kkod, string strokehex, string fillhex, int fontindex)
			{
				annotationpos = _annotationpos;
				name = _name;
				id = _id;
				kkod = _kkod;
				this.strokehex = strokehex;
				this.fillhex = fillhex;
				this.fontindex = fontindex;
			}

			/// <summary>
			/// Full overload used by GetJsonOverlays for GeoJSON points, including the text fields
			/// tjust, trikt and tsparr that AddMarkerJson later copies into a status.
			/// </summary>
			public OverlayData(LatLng _annotationpos, string _name, string _hexcolor, string _id, string _srikt,
				string _tjust, string _trikt, string _tsparr,
				int _kkod, string strokehex, string fillhex, int fontindex)
			{
				annotationpos = _annotationpos;
				name = _name;
				hexcolor = _hexcolor;
				id = _id;
				srikt = _srikt;
				tjust = _tjust;
				trikt = _trikt;
				tsparr = _tsparr;
				kkod = _kkod;
				this.strokehex = strokehex;
				this.fillhex = fillhex;
				this.fontindex = fontindex;
			}

			public object overlay;
			public LatLng annotationpos;
			public string name;
			public string hexcolor;
			public string id;

			public string tjust;
            public string trikt;
            public string tsparr;

			/// <summary>
			/// Private and never read in this class; it is only stored.
			/// </summary>
			string srikt;

			public string strokehex;
			public string fillhex;
			public int fontindex;

			public int kkod;
		}

		/// <summary>
		/// Listener with logging only. A marker click returns false, so the click is not reported
		/// as consumed.
		/// </summary>
		public class MarkerListener : MapboxMap.IOnMarkerClickListener
		{
			/// <summary>
			/// Returns false, so the map's own handling of the click still runs.
			/// </summary>
			public bool OnMarkerClick(Marker marker)
			{
				Logging.WriteLogEntry("Marker touched " + marker.Id, 0, true);

				return false;
			}

			public void Dispose()
			{
			}

            public IntPtr Handle { get {
                    return IntPtr.Zero;
                }
            }

            /// <summary>
            /// Recovers the user from the info-window view's text through GetUserFromInfoWindow and
            /// opens their popup when a user is found.
            /// </summary>
            public bool OnTouch(View v, MotionEvent e)
			{

                Logging.WriteLogEntry($"Marker touched {v.Id}",0,true);

				UserStatus us = GetUserFromInfoWindow(v);

				if (us != null)
				{
					ColleguePopup.ShowMapPopup(us,updmarkers);
				}

				// Returns false, so the touch is not consumed and other handlers still see it.
				return false;
			}
		};

        //values representing polygons
		public class MBPolyGon
		{
			/// <summary>
			/// One geofence as GetGeoFenceOverlays builds it: its name, its points in order, and
			/// bounds covering all of them.
			/// </summary>
			public string Name;
			public List<LatLng> polys = new List<LatLng>();
            public Mapbox.Geometry.LatLngBounds MapRegion;
		}

        //gets all item of a geoitem
		public delegate void GeoItemsDelegate(GeoItems geoitems);
		/// <summary>
		/// Forwards the geo items of the given session, 0 by default, to d once ConfClass returns
		/// them. It returns true immediately.
		/// </summary>
		public static bool GetGeoItemsSession(GeoItemsDelegate d, int sessionid = 0)
		{
			ConfClass.GetGeoItemsSession(us =>
			{
				d.Invoke(us.geoitems);
			}, sessionid);

			return true;
		}

        //conversion methods
		public static LatLng GetRealCoordinates(WGS84Position wgsPos)
		{
			// Copies latitude and longitude unchanged into a Mapbox LatLng.
			return new LatLng(wgsPos.Latitude, wgsPos.Longitude);
		}

		/// <summary>
		/// Converts each position in order, so index i of the array matches index i of the input.
		/// </summary>
		public static LatLng[] GetRealCoordinates(List<WGS84Position> Coordinates)
		{
			List<LatLng> polygonCords = new List<LatLng>();

			foreach (var ix in Coordinates)
			{
				polygonCords.Add(new LatLng(ix.Latitude, ix.Longitude));
			}
			return polygonCords.ToArray();
		}

        //returns polygon object from points
		public static PolygonOptions GetPolygon(LatLng[] coord, string hexcolor, string skiktnamn, int id,string strokehex,string fillhex)
		{
			// Builds half-transparent polygon options from the points and takes the colours from
			// the hex strings.
			PolygonOptions poygon = new PolygonOptions();
			poygon.AddAll(new ArrayList(coord));

            // A colour is used only when it starts with "#", and black otherwise. The rest is not
            // checked, so a value such as "#12" still reaches Color.ParseColor, which throws for
            // colours it cannot parse.
            if (!string.IsNullOrWhiteSpace(strokehex) && strokehex.StartsWith("#"))
            {
				poygon.SetStrokeColor(Color.ParseColor(strokehex));
            }
            else
            {
			poygon.SetStrokeColor(Color.Black);
            }

            if (!string.IsNullOrWhiteSpace(fillhex) && fillhex.StartsWith("#"))
            {
				poygon.SetFillColor(Color.ParseColor(fillhex));
            }
            else
            {
			poygon.SetFillColor(Color.Black);
            }
			// Alpha 0.5 makes the polygon half transparent, so the map stays visible underneath.
			poygon.SetAlpha(0.5f);

			// The Id is set only when the options expose a Polygon object, and it is derived from
			// the layer name and the feature counter.
			if (poygon.Polygon != null)
				poygon.Polygon.Id = GartaTec.Lantmateriet.IdFromSkiktGruppNamn(skiktnamn, id);

			return poygon;
		}

        //returns polyline object from points
		public static PolylineOptions GetLineString(LatLng[] coord, string hexcolor, string id, int _kkod,string skiktnamn, int pid,string strokehex,string fillhex,float width = 2)
		{
			// Builds polyline options from the points: the colour comes from strokehex, the width
			// defaults to 2, and the id follows the same rule as GetPolygon.
			PolylineOptions poyline = new PolylineOptions();

			poyline.AddAll(new ArrayList(coord));
            if (!string.IsNullOrWhiteSpace(strokehex) && strokehex.StartsWith("#"))
            {
				poyline.SetColor(Color.ParseColor(strokehex));
            }
            else
            {
			poyline.SetColor(Color.Black);
            }
			// A width passed by the caller replaces the default of 2; GetJsonOverlays never passes
			// one.
			poyline.SetWidth(width);

			if (poyline.Polyline != null)
				poyline.Polyline.Id = GartaTec.Lantmateriet.IdFromSkiktGruppNamn(skiktnamn, pid);

			return poyline;
		}

    }
}
