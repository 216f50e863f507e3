/*
 * Lists downloadable demos and starts the download of the one the user taps. Before the activity
 * starts, the static demorows must hold one semicolon-separated row per demo. OnCreate turns each
 * row into a GartaTec.DemoDownLoadData and shows the list through DemoDownloadAdapter. A tap
 * builds a download URL for that entry and hands it to the splash activity in the "url" extra. The
 * same file holds DepartmentAdapter, a spinner adapter whose rows use LayoutHelper.rowheight.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AlleDor
{
    [Activity(Label = "DemoDownLoadActivity")]
    public class DemoDownLoadActivity : Activity
    {

       
          
        private ListView listView;

        private List<GartaTec.DemoDownLoadData> demoDownloadData;
        /// <summary>
        /// Must be set before the activity starts, because OnCreate enumerates it with no null
        /// check, so null throws there.
        /// </summary>
        public static string[] demorows;
       
        protected override void OnCreate(Bundle bundle)
        {
            
            base.OnCreate(bundle);
          
            SetContentView(Cybebex.CybebexRes.getResId("DemoDownLoad", this, Cybebex.CybebexRes.ResourceTypes.layout));

            listView = FindViewById<ListView>(Cybebex.CybebexRes.getResId("list", this, Cybebex.CybebexRes.ResourceTypes.id));
            Cybebex.LayoutHelper.SetListViewDivider(this, listView);
            demoDownloadData = new List<GartaTec.DemoDownLoadData>();
            foreach (string row in demorows)
            {
                // Fields are split on ';' and passed on as they are. For example, "a;b;c" gives
                // three fields and an empty row gives one empty field.
                String[] result = row.Split(';');
                demoDownloadData.Add(new GartaTec.DemoDownLoadData(result));

            }

            // The adapter gets this same list, so a tapped position indexes demoDownloadData
            // directly.
            listView.Adapter = new DemoDownloadAdapter(this, demoDownloadData);

            listView.ItemClick += OnListItemDownloadDemoClick;

            }
        protected void OnListItemDownloadDemoClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            GartaTec.DemoDownLoadData p = demoDownloadData[e.Position];
            Intent intent = new Intent(this, Cybebex.SplashActivityHelper.splashactivityType);
            // Device type code for the URL builder: 5 by default, 7 on BlackBerry devices.
            int devicetypeint = 5;
            if (Cybebex.DeviceData.IsBlackberry)
            {
                devicetypeint = 7;
            }
            string url = GartaTec.DownLoad.GetDownloadDemoUrl(p, devicetypeint, Cybebex.DeviceData.IMEI(this), Cybebex.DeviceData.Manufacturer(this), Cybebex.DeviceData.Model(this), 1, 0, 0, 0, 0, CybebexAppInfo.AppId);
            intent.PutExtra("url", url);
            // Finishing first takes this list off the back stack, so Back from the splash screen
            // does not return here; the new activity still starts.
            this.Finish();
            StartActivity(intent);

         }
	}


    public class DemoDownloadAdapter : BaseAdapter<GartaTec.DemoDownLoadData>, TeltaLix.ICybebexDataSoource
    {
        private List<GartaTec.DemoDownLoadData> items;
        private Activity context;

        /// <summary>
        /// Empty: the ICybebexDataSoource lifecycle hooks have no work to do in this adapter.
        /// </summary>
        public void OnResume()
        {
        }
        public void OnPause()
        {
        }

        /// <summary>
        /// Keeps the caller's list by reference, not a copy.
        /// </summary>
        public DemoDownloadAdapter(Activity context, List<GartaTec.DemoDownLoadData> items)
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override GartaTec.DemoDownLoadData this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            GartaTec.DemoDownLoadData item = items[position];

            View view = convertView;
            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("DemoDownloadRow", context, Cybebex.CybebexRes.ResourceTypes.layout), null);
            // A recycled row has all three fields rewritten, so nothing from its earlier item
            // remains.
            view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text1", context, Cybebex.CybebexRes.ResourceTypes.id)).Text = item.Name;
            view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("Text2", context, Cybebex.CybebexRes.ResourceTypes.id)).Text = item.CtName;
            view.FindViewById<ImageView>(Cybebex.CybebexRes.getResId("Image", context, Cybebex.CybebexRes.ResourceTypes.id)).SetImageResource(item.imageid);
            return view;
        }
    }

    /// <summary>
    /// The type parameter is named String, so inside this class String means that parameter, not
    /// System.String.
    /// </summary>
    public class DepartmentAdapter<String> : ArrayAdapter<String>, ISpinnerAdapter, TeltaLix.ICybebexDataSoource
    {

        private Context context;

        public void OnResume()
        {
        }
        public void OnPause()
        {
        }

        /// <summary>
        /// The base ArrayAdapter holds deparments and draws them with the SimpleSpinnerDropDownItem
        /// layout, looked up by name.
        /// </summary>
        public DepartmentAdapter(Context context, int layoutresource, List<String> deparments)
            : base(context, Cybebex.CybebexRes.getResId("SimpleSpinnerDropDownItem", context, Cybebex.CybebexRes.ResourceTypes.layout), deparments)
        {
            this.context = context;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            Cybebex.Logging.WriteLogEntry("DepartmentAdapter GetDropDownView", 0, true);

            // Only a recycled view gets LayoutHelper.rowheight here; a view that base creates
            // keeps the height base gives it.
            if (convertView != null)
            {
                convertView.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, Cybebex.LayoutHelper.rowheight);
            }

                return base.GetDropDownView(position, convertView, parent);
           
        }
        public override int GetItemViewType(int position)
        {
            return base.GetItemViewType(position);
        }


        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Cybebex.Logging.WriteLogEntry("DepartmentAdapter GetView", 0, true);

            View view = convertView;
            if (view == null) // no view to re-use, create new
            {

                // The parent's Context is cast to Activity to reach its inflater, so the spinner
                // must sit in an Activity or the cast throws. The height is set only when the view
                // is created.
                view = ((Activity)parent.Context).LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("DepartmentActionView", context, Cybebex.CybebexRes.ResourceTypes.layout), null);

                view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, Cybebex.LayoutHelper.rowheight);

            }
                
                return view;

        }
    }
}
