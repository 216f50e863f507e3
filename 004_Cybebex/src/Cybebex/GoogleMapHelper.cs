/*
 * Prepares a Google map inside an Android view or fragment, sets its type, controls and click
 * handlers, and places one marker per user status with the camera moved to a chosen user or to the
 * bounds of all shown colleagues. SetupMap stores the context and a fresh markers list in static
 * fields. AddMarker appends a UserMarker for every marker it places, and the click handlers later
 * search that list to map a tapped marker back to its user. Because the context and the list are
 * static, every map using this class shares them, and the last SetupMap call decides which
 * activity the handlers use. AddMarker needs the list to exist already, which SetupMap or
 * AddAllCollegues ensures.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;

using static TeltaLix.MobComm;
using Android.Widget;
using Android.Views;
using System.Globalization;

namespace Cybebex
{
    public partial class GoogleMapHelper
    {
        /// <summary>
        /// Context saved by SetupMap; the static click handlers cast it to Activity to post work to
        /// its UI thread and to start screens and popups.
        /// </summary>
        public static Context _context;
        /// <summary>
        /// Zoom level used by MoveToPosition and by AddAllCollegues when it centres on a focused
        /// user.
        /// </summary>
        public static int Zoom = 18;
        /// <summary>
        /// Passed to NewLatLngBounds as padding in pixels around the bounds of all colleagues, not
        /// as a zoom level.
        /// </summary>
        public static int Zoom2 = 50;
        /// <summary>
        /// Bearing and tilt in degrees are applied only by MoveToPosition.
        /// </summary>
        public static float Bearing = 155;
        public static float Tilt = 65;
        /// <summary>
        /// Pairs each placed marker with its user; SetupMap and AddAllCollegues replace it and
        /// AddMarker fills it.
        /// </summary>
        public static List<UserMarker> markers;

        /// <summary>
        /// Finds the MapView by the resource id "googlemap" when none is passed in, and creates its
        /// state only when it has no map yet. Returns false only when OnCreate still leaves the map
        /// null.
        /// </summary>
        public static bool CheckGoogleMap(Context context,View view, ref MapView mMapView, ref GoogleMap mMap, Bundle mBundle, GoogleMap.IOnMapLoadedCallback callback)
        {
            if (mMapView == null)
            {
                var res = CybebexRes.getResId("googlemap", context, CybebexRes.ResourceTypes.id);
                mMapView = (MapView)view.FindViewById(res);
                mMapView.Visibility = ViewStates.Visible;
                // If the found view already has a map, this block is skipped and control falls
                // through to the mMap check below, which copies the map and resumes the view
                // without registering callback.
                if (mMapView.Map == null)
                {
                    mMapView.OnCreate(mBundle);
                    mMap = mMapView.Map;
                    if (mMap != null)
                    {
                        mMapView.OnResume();
                        mMap.SetOnMapLoadedCallback(callback);
                        return true;
                    }
                    else
                        return false;
                }
            }

            // Reached when the view was passed in already or already had a map; this path returns
            // true even if Map gives null.
            if (mMap == null)
            {
                mMap = mMapView.Map;
                mMapView.OnResume();
            }
            return true;
        }

        /// <summary>
        /// Fragment variant: OnCreate runs only while mMap is still null, so later calls with a map
        /// already set return true at once without touching the fragment.
        /// </summary>
        public static bool CheckGoogleMap(Context context,ref MapFragment mMapView, ref GoogleMap mMap, Bundle mBundle, GoogleMap.IOnMapLoadedCallback callback)
        {
            if (mMap == null)
            {
                mMapView.OnCreate(mBundle);
                mMap = mMapView.Map;
                if (mMap != null)
                {
                    mMap.SetOnMapLoadedCallback(callback);
                    return true;
                }
                else
                    return false;

            }
            return true;
        }

        /// <summary>
        /// SetupMap subscribes this only when allusers is false, so tapping such a map opens the
        /// all-colleagues map screen, started on the UI thread of the stored activity.
        /// </summary>
        public static void MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            var allmaps = new Intent(_context, typeof(AlleDor.ColleguesAllMap));
          
            ((Activity)_context).RunOnUiThread(() =>
                {
                    _context.StartActivity(allmaps);
                }); 
        }

        /// <summary>
        /// Finds the tapped marker in markers by Equals and opens the colleague popup for its user
        /// on the UI thread. The loop does not stop at the first hit, so each matching entry opens
        /// a popup.
        /// </summary>
        public static void InfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            if (markers != null)
            {
                foreach (var item in markers)
                {
                    if (item.marker.Equals(e.Marker))
                    {
                        MRunOnUiThread.Run((Activity)_context, () =>
                            {
                                ColleguePopup.ShowColleguePopup(_context, item.us);
                            }, "InfoWindowClick ShowColleguePopup", true); 
                    }
                }
            }
        }

        /// <summary>
        /// Shows the info window of the tapped marker when it belongs to a stored UserMarker; taps
        /// on markers not in the list change nothing here.
        /// </summary>
        public static void MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            if (markers != null)
            {
                foreach (var item in markers)
                {
                    if (item.marker.Equals(e.Marker))
                    {
                        item.marker.ShowInfoWindow();
                    }
                }
            }
        }


        /// <summary>
        /// Resets the map and the shared marker list before any marker is added. If any step
        /// throws, it logs the error and returns false, and handlers may then be only partly
        /// attached.
        /// </summary>
        public static bool SetupMap(Context context, ref GoogleMap mMap,bool allusers)
        {
            bool ok = true;
            try
            {
                _context = context;
                markers = new List<UserMarker>();
                // Clear removes every marker from the map, matching the new empty markers list.
                mMap.Clear();
                mMap.MapType = MapTypeFromSettings();
                mMap.UiSettings.ZoomControlsEnabled = true;
                mMap.UiSettings.CompassEnabled = true;

                // Each handler is removed before it may be added, so repeated calls never attach
                // it twice; on an allusers map MapClick stays detached.
                mMap.MapClick -= MapClick;
                mMap.MarkerClick -= MarkerClick;
                mMap.InfoWindowClick -= InfoWindowClick;
                if (!allusers)
                {
                    mMap.MapClick += MapClick;
                }

                mMap.MarkerClick += MarkerClick;
                // InfoWindowClick is removed above too, so each call to SetupMap on the same map
                // keeps a single subscription.
                mMap.InfoWindowClick += InfoWindowClick;
            }
            catch (Exception ex)
            {
                Logging.WriteLogEntry(ex, "SetupMap");
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Moves the camera without animation to the status's coordinates using the fixed Zoom,
        /// Bearing and Tilt; returns false only for a null status.
        /// </summary>
        public static bool MoveToPosition(ref GoogleMap mMap,UserStatus vstatus)
        {
            if (vstatus == null)
                return false;

            var p1 = new LatLng(vstatus.gpslat.ToDouble(), vstatus.gpslong.ToDouble());

            var cpos = new CameraPosition.Builder();
            cpos.Target(p1);
            cpos.Zoom(Zoom);
            cpos.Bearing(Bearing);
            cpos.Tilt(Tilt);
            CameraUpdate cu = CameraUpdateFactory.NewCameraPosition(cpos.Build());
            mMap.MoveCamera(cu);

            return true;
        }

        /// <summary>
        /// Rebuilds markers for every colleague with coordinates, opens the info window of the
        /// focused user's marker, and optionally moves the camera. It always returns true, and
        /// camera errors are swallowed.
        /// </summary>
        public static bool AddAllCollegues(Context context, bool includeme, ref GoogleMap mMap, UserStatus focususer = null, bool dozoom = true)
        {
            var llbuild=new LatLngBounds.Builder();
            // The includeme argument is overwritten. It becomes true only when the focused user is
            // the current user and that user has a valid location, and false in every other case,
            // including a null focususer.
            if (focususer != null && GartaTec.StatusDataHandler.myuserstatus != null 
                && focususer.userid.Equals(GartaTec.StatusDataHandler.myuserstatus.userid)
                && GartaTec.MapHelper.ValidLocation(GartaTec.StatusDataHandler.myuserstatus))
            {
                // we whant it to be true, when we focu on own and have valid location, we want to see ourself
                includeme = true;
            }
            else
            {
                // else, don need to include us
                includeme = false;
            }

            // A new list replaces the old one; markers already drawn on the map are not removed
            // here, only by Clear in SetupMap or ClearMap.
            if (markers != null && markers.Count > 0)
            {
                markers.Clear();
                markers = null;
            }
            
            markers = new List<UserMarker>();

            var data=GartaTec.MapHelper.GetCollegueswithCoordinates(includeme);


            foreach (var item in data)
            {
                // Each colleague widens the bounds used by the fallback camera move below.
                llbuild.Include(new LatLng(item.gpslat, item.gpslong));
                bool focused = false;
                if (focususer != null)
                {
                    if (item.us.userid != null)
                    {
                        // Only the item whose userid equals the focused user's gets focused set to
                        // true, which makes AddMarker open its info window.
                        if (focususer.userid.Equals(item.us.userid))
                        {
                            focused = true;
                        }
                    }
                }
                // Colleague markers always use the user's picture as icon (addpic true,
                // standardmarker false).
                AddMarker(context, ref mMap, item.us,true,false,focused);
            }

            if (dozoom)
            {
                // when zoom, we want to show us and our collegues, but not needd every time, need only first time when we are loading page
                try
                {
                    // we whant to focus user, where the use is, or all collegues inlcuding me if focususer is null
                    if (focususer != null && GartaTec.MapHelper.ValidLocation( focususer))
                    {
                        // Commas are turned into dots and parsed with the invariant culture, so
                        // "47,5" and "47.5" both give 47.5.
                        var x1 = Convert.ToDouble(focususer.gpslat.Replace(',', '.'), CultureInfo.InvariantCulture);
                        var y1 = Convert.ToDouble(focususer.gpslong.Replace(',', '.'), CultureInfo.InvariantCulture);
                        mMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(x1, y1), Zoom));
                    }
                    else
                        if (data != null && data.Count > 0)
                        {
                            // The count check matters because LatLngBounds.Builder.Build throws
                            // when no point was included.
                            mMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(llbuild.Build(), Zoom2));
                        }
                }
                catch (Exception)
                {

                }
            }
            return true;
        }

        /// <summary>
        /// Removes every marker from the map but leaves the static markers list as it is.
        /// </summary>
        public static bool ClearMap(ref GoogleMap mMap)
        {
            mMap.Clear();
            return true;
        }

        /// <summary>
        /// Places one marker for vstatus and appends it to markers, which must already exist.
        /// Coordinates are parsed as in AddAllCollegues, and an unparsable value throws before
        /// anything is added.
        /// </summary>
        public static bool AddMarker(Context context,ref GoogleMap mMap, UserStatus vstatus,bool addpic=false,bool standardmarker=false,bool focuser=false)
        {
            if (vstatus == null)
                return false;

            var x = Convert.ToDouble(vstatus.gpslat.Replace(',', '.'), CultureInfo.InvariantCulture);
            var y = Convert.ToDouble(vstatus.gpslong.Replace(',', '.'), CultureInfo.InvariantCulture);
            var p1 = new LatLng(x, y);
            var markeroptions = new MarkerOptions();
            markeroptions.SetPosition(p1);
            markeroptions.SetTitle(vstatus.Name);
            if (!string.IsNullOrWhiteSpace(vstatus.MapTimeStamp))
            {
                markeroptions.SetSnippet(GartaTec.MapHelper.toLocalTime(vstatus.MapTimeStamp));
            }
            if (standardmarker)
            {
                // The standard marker carries only the position: the title, snippet and icon
                // prepared above are not used, and this add is outside the try below.
                var m = new UserMarker(mMap.AddMarker(new MarkerOptions().SetPosition(p1)), vstatus);
                markers.Add(m);     
            }
            else
            {
                if (addpic)
                {
                    // Picture icons are 50 dp square, converted to pixels for the bitmap size.
                    int width = LayoutHelper.FromDp(context, 50);
                    var bitmap = BitmapDescriptorFactory.FromBitmap(AndroidHelpers.GetUserStatusPic(context, vstatus, width, width, false));

                    if (bitmap != null)
                        markeroptions.InvokeIcon(bitmap);
                }
                else
                {
                    // Without a picture, the icon is a drawable chosen from the user's
                    // availability and dialing state.
                    var M1 = BitmapDescriptorFactory.FromResource(CybebexRes.getResId(AvailableTypes.AvailableTypeImages(vstatus.Available.ToInt(), 5, vstatus.dialing.ToInt()), context, "drawable"));
                    if (M1 != null)
                        markeroptions.InvokeIcon(M1);
                }

                try
                {
                    var m = new UserMarker(mMap.AddMarker(markeroptions), vstatus);
                    if (focuser)
                    {
                        m.marker.ShowInfoWindow();
                    }
                    // If adding fails, the error is logged and nothing is appended, yet the method
                    // still returns true.
                    markers.Add(m);
                }
                catch (Exception e)
                {
                    Logging.WriteLogEntry("Addmarker " + e.Message, 0);
                }
            }

            return true;
        }

        /// <summary>
        /// Maps the MAPVIEWTYPE setting to a map type. Any other value, including a missing one,
        /// keeps 1, the same value as MapTypeNormal.
        /// </summary>
        public static int MapTypeFromSettings()
        {
            var mapviewtype = ConfClass.GetConfString("MAPVIEWTYPE");
            var maptype=1;

            switch (mapviewtype)
            {
                case "Normal":
                    maptype = (int)Android.Gms.Maps.GoogleMap.MapTypeNormal;
                    break;
                case "Satellite":
                    maptype = (int)Android.Gms.Maps.GoogleMap.MapTypeSatellite;
                    break;
                case "Hybrid":
                    maptype = (int)Android.Gms.Maps.GoogleMap.MapTypeHybrid;
                    break;
                case "Terrain":
                    maptype = (int)Android.Gms.Maps.GoogleMap.MapTypeTerrain;
                    break;
            }
            return maptype;
        }

       /// <summary>
       /// Links a map marker to the user status it represents, so the click handlers can find the
       /// user.
       /// </summary>
       public class UserMarker
        {
            public Marker marker;
            public UserStatus us;

            public UserMarker(Marker _marker, UserStatus _us)
            {
                marker = _marker;
                us = _us;
            }
        }
    }
}
