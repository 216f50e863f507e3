/*
 * Spinner adapter for command subtypes: the closed spinner shows only each entry's icon, and the
 * dropdown shows the icon plus translated text. Both views come from GetCustomView, which reuses
 * convertView when one is given and otherwise inflates a PresenceSubTypeRow layout from the
 * parent's activity.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Cybebex;

namespace AlleDor
{
    /// <summary>
    /// One spinner entry: resid is the icon drawable id, and str_resource is the text key
    /// translated for display; type and subtype are carried but not read in this adapter.
    /// </summary>
    public class CommandSubType
    {
        public int resid;
        public int type;
        public int subtype;
        public string str_resource;
    }

    public class CommandSubTypeAdapter<String> : Android.Widget.ArrayAdapter<CommandSubType>,ISpinnerAdapter, TeltaLix.ICybebexDataSoource
    {
        Context context;

        #region api

        /// <summary>
        /// Empty because this adapter follows no status events.
        /// </summary>
        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        #endregion

        public event RefreshAdapter refreshadaptercallback;
        public delegate void RefreshAdapter();

        public List<CommandSubType> items = new List<CommandSubType>();

        /// <summary>
        /// layoutresource is not used; the base adapter gets the SimpleSpinnerDropDownItem layout.
        /// items refers to the same list passed to the base, so changes to it are seen by both.
        /// </summary>
        public CommandSubTypeAdapter(Context context, List<CommandSubType> subtypes, int layoutresource)
            : base(context, Cybebex.CybebexRes.getResId("SimpleSpinnerDropDownItem", context, Cybebex.CybebexRes.ResourceTypes.layout), subtypes)
        {
            this.context = context;
            this.items = subtypes;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            // parent.Context must be an Activity, or the cast throws.
            return GetCustomView(position, convertView, ((Activity)parent.Context), true);
        }

        public override int GetItemViewType(int position)
        {
            return 1;
        }

        /// <summary>
        /// A reused row keeps the visibility it was given last time, so the text visibility is set
        /// explicitly in both branches.
        /// </summary>
        private View GetCustomView(int position, View convertView, Context context, bool showtext=true)
        {
            CommandSubType item = items[position];
            View row = convertView;
            if (row == null)
            {
                View view = (context as Activity).LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("PresenceSubTypeRow", context, Cybebex.CybebexRes.ResourceTypes.layout), null);
                row = view;
            }
            ImageView icon = row.FindViewById<ImageView>(Cybebex.CybebexRes.getResId("subtypeicon", context, Cybebex.CybebexRes.ResourceTypes.id));
            TextView text = row.FindViewById<TextView>(Cybebex.CybebexRes.getResId("subtypetext", context, Cybebex.CybebexRes.ResourceTypes.id));
            icon.SetImageResource(item.resid);
            text.Text = item.str_resource.translate();
            if (!showtext)
            {
                text.Visibility = ViewStates.Gone;
            }
            else
            {
                text.Visibility = ViewStates.Visible;
            }
            return row;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Passing false hides the text, so the closed spinner shows only the icon.
            return GetCustomView(position, convertView, ((Activity)parent.Context),false);
        }
    }
}
