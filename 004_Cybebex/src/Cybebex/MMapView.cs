using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Mapbox.Maps;

namespace Cybebex
{
    /// <summary>
    /// A Mapbox map view with the map it shows, placed in a layout directly (mView) or through a
    /// fragment (mFrag). The host screen forwards its lifecycle to it.
    /// </summary>
    public class MMapView
    {
        public MapView mView;
        public Fragment mFrag;
        public MapboxMap Map;

        public MMapView(Context context, bool fragment) : this(new MapView(context), fragment)
        {
        }

        public MMapView(MapView view, bool fragment)
        {
            mView = view;
            if (fragment)
                mFrag = new MapFragment { view = view };
        }

        public ViewStates Visibility
        {
            get { return mView.Visibility; }
            set { mView.Visibility = value; }
        }

        public string StyleUrl
        {
            get { return mView.StyleUrl; }
            set { mView.StyleUrl = value; }
        }

        /// <summary>The callback's OnMapReady gets the map once it is loaded.</summary>
        public void GetMap(IOnMapReadyCallback callback)
        {
            mView.GetMapAsync(callback);
        }

        public void OnCreate(Bundle bundle) { mView.OnCreate(bundle); }
        public void OnResume() { mView.OnResume(); }
        public void OnPause() { mView.OnPause(); }
        public void OnDestroy() { mView.OnDestroy(); }
        public void OnLowMemory() { mView.OnLowMemory(); }
        public void OnSaveInstanceState(Bundle outState) { mView.OnSaveInstanceState(outState); }

        class MapFragment : Fragment
        {
            public MapView view;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                return view;
            }
        }
    }
}
