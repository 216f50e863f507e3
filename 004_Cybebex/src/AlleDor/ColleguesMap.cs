/*
 * Shows colleague positions in a WebView fragment. OnCreateView inflates the layout, stores the
 * view and its context in static fields, marks the fragment active, subscribes to batched status
 * updates and loads the map; each later batch reloads it. The map URL is built by MapHelper from
 * the shared colleguesstatus collection. LoadMap and the update handler do nothing while the
 * static isActive flag is false. Because view, context and isActive are static, every instance of
 * this fragment shares them.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Cybebex;
using GartaTec;
using Newtonsoft.Json;
using TeltaLix;
using UserStatus = TeltaLix.MobComm.UserStatus;

namespace AlleDor
{
	[Activity (Label = "ColleguesMap")]			
	public class ColleguesMap :Fragment
	{
        private WebView webmap;
        public ColleguesMap Instance;

        public static View view;
        public static Context context;
        /// <summary>
        /// Set in OnCreateView and OnResume and cleared on pause, stop or view destruction; LoadMap and the
        /// status callback do nothing while it is false.
        /// </summary>
        public static bool isActive = false;

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            isActive = false;
            // Removes the handler added in OnCreateView, so a destroyed view no longer reloads the
            // map.
            StatusDataHandler.onUserStatusesReceived -= UserStatusReceived;
        }

        public override void OnPause()
        {
            base.OnPause();
            isActive = false;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Only re-enables loading; the map itself is reloaded on the next status batch or the
            // next view creation.
            isActive = true;
        }

        public override void OnStop()
        {
            base.OnStop();
            isActive = false;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            
            return base.OnOptionsItemSelected(item);
        }

        public override View OnCreateView(LayoutInflater inflater,
            ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            view = inflater.Inflate(Cybebex.CybebexRes.getResId("ColleguesMap", context, Cybebex.CybebexRes.ResourceTypes.layout), container, false);
            this.webmap = view.FindViewById<WebView>(Cybebex.CybebexRes.getResId("colleguesmapview",context,CybebexRes.ResourceTypes.id));
            Instance = this;
            // Replaces the static context with the inflated view's context; the message box in
            // LoadMap uses it.
            context = view.Context;
            isActive = true;
            // This handler is added on every view creation and removed in OnDestroyView.
            StatusDataHandler.onUserStatusesReceived += UserStatusReceived;
            LoadMap();
            return view;
        }

        public void LoadMap()
        {
            try
            {
                if (ColleguesMap.isActive)
                {
                    if (this.webmap != null)
                    {
                        if (StatusDataHandler.colleguesstatus != null)
                        {
                            this.webmap.Visibility = ViewStates.Visible;
                            this.webmap.SetWebChromeClient(new MWebViewClient());
                            this.webmap.Settings.JavaScriptEnabled = true;
                            bool positionsoundavailable = false;
                            // positionsoundavailable is set through ref. When it stays false, the
                            // WebView is hidden and a message is shown instead of loading the URL.
                            string url = MapHelper.GoogleMapsWebUrlMultipleStatus(StatusDataHandler.colleguesstatus, ref positionsoundavailable);
                            if (!positionsoundavailable)
                            {
                                this.webmap.Visibility = ViewStates.Gone;
                                Cybebex.MessageBox.Show(ColleguesMap.context, "No users to display");
                            }
                            else
                            {
                                Cybebex.Logging.WriteLogEntry("Loading map url: " + url, 0, true);
                                this.webmap.LoadUrl(url);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Cybebex.Logging.WriteLogEntry(e, "LoadMap", 0, true);
            }
        }
        /// <summary>
        /// The received list is not used; the map is rebuilt from the whole colleguesstatus
        /// collection each time a batch arrives.
        /// </summary>
        public void UserStatusReceived(List<UserStatus> users, int complete)
        {
            if (ColleguesMap.isActive)
            {
                if (this.webmap != null)
                {
                    if (StatusDataHandler.colleguesstatus != null)
                    {
                        LoadMap();

                    }
                }
            }
        }
    }
}
