/*
 * Supplies CybebexGroup entries, filtered by a type code, to a spinner or list, drawing each one
 * as a ChatItemRow with the group's description and an icon. The rows live in the public items
 * list, which ConfClass.AddCybebexGroupItems fills for filtertype. Count, GetView and
 * GetDropDownView read that list rather than the ArrayAdapter's own storage. UpdateItems runs at
 * construction and again whenever Server.refreshdepgroupcallback fires, and after each fill it
 * raises refreshadaptercallback so the owner can redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cybebex;
using TeltaLix;
using GartaTec;
using static TeltaLix.MobComm;

namespace AlleDor
{

    public class DepartmentAndGroupsAdapter : ArrayAdapter<CybebexGroup>, ISpinnerAdapter, TeltaLix.ICybebexDataSoource
    {

        private Activity context;
        public delegate void RefreshAdapter();

        /// <summary>
        /// Used by SetRowHeight only after UpdateRowHeight has set do_rowheight.
        /// </summary>
        private int rowheight = 50;
        bool do_rowheight;
        public int filtertype;

        public void OnResume()
        {
        }
        public void OnPause()
        {
        }

        /// <summary>
        /// Raised after every refill of items. The first fill runs inside the constructor before
        /// any handler can be attached, so it raises nothing.
        /// </summary>
        public event RefreshAdapter refreshadaptercallback;
        
        /// <summary>
        /// Each instance reads its own items list, filled for its filtertype.
        /// </summary>
        public DepartmentAndGroupsAdapter(Activity context, int _filtertype = 0)
            : base(context, CybebexRes.getResId("SimpleSpinnerDropDownItem", context, CybebexRes.ResourceTypes.layout))
        {

            this.context = context;
            filtertype = _filtertype;
            UpdateItems();

            // The handler is never removed; it holds the adapter only weakly, so a collected
            // adapter is no longer kept alive or refreshed.
            var self = new WeakReference<DepartmentAndGroupsAdapter>(this);
            Server.refreshdepgroupcallback += delegate
            {
                DepartmentAndGroupsAdapter adapter;
                if (self.TryGetTarget(out adapter))
                {
                    adapter.UpdateItems();
                }
            };
        }

        /// <summary>
        /// Stores a height for SetRowHeight and switches it on; views already built keep their
        /// height.
        /// </summary>
        public void UpdateRowHeight(int size)
        {
            do_rowheight = true;
            rowheight = size;
        }

        private void SetRowHeight(ref View view)
        {
            if (do_rowheight)
            {
                view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, rowheight);
            }
        }
        
        /// <summary>
        /// Passed by ref to AddCybebexGroupItems, which may replace the list, so keep no separate
        /// reference to it. A change to filtertype takes effect at the next UpdateItems.
        /// </summary>
        public List<CybebexGroup> items = new List<CybebexGroup>();


        public void UpdateItems()
        {
            ConfClass.AddCybebexGroupItems(ref items, filtertype);
            if (refreshadaptercallback != null)
            {
                refreshadaptercallback();
            }

        }
        
       
        
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// Overrides the base count so that a null items list reads as 0 rows.
        /// </summary>
        public override int Count
        {
            get { 
                if (items==null)
                {
                    return 0;
                }
                else
                {
                    return items.Count();
                } 
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null) // no view to re-use, create new
            {

                view = context.LayoutInflater.Inflate(CybebexRes.getResId("ChatItemRow", context, CybebexRes.ResourceTypes.layout), null);
                view.SetBackgroundResource(CybebexRes.getResId("row_selectorc_trans", context, CybebexRes.ResourceTypes.drawable)); 
                // The height is LayoutHelper.rowheight divided by 1.2 and converted to int; for
                // example, 60 gives 50. A recycled view keeps the background and height it got
                // when it was created.
                view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, MConvert.ConvToInt(LayoutHelper.rowheight / 1.2)); 
            }
            view = GetCustomView(position, view, parent);
            return view;

        }

        /// <summary>
        /// Fills the text and icon of an inflated ChatItemRow from items[position], so position
        /// must be below Count. All three branches set konference24, so every group type shows the
        /// same icon.
        /// </summary>
        private View GetCustomView(int position, View view, ViewGroup parent)
        {
            CybebexGroup item = items[position];
            TextView text = view.FindViewById<TextView>(CybebexRes.getResId("chatitemdesc", context, CybebexRes.ResourceTypes.id));
            ImageView icon = view.FindViewById<ImageView>(CybebexRes.getResId("chatitemicon", context, CybebexRes.ResourceTypes.id));
            text.Text = item.desc;
            switch (item.groupType)
            {
                case (int)CybebexGroup.GroupType.DepartmentGroup:
                    icon.SetImageResource(CybebexRes.getResId("konference24", context, CybebexRes.ResourceTypes.drawable));
                    break;
				case (int)CybebexGroup.GroupType.HostedGroup:
					icon.SetImageResource (CybebexRes.getResId ("konference24", context, CybebexRes.ResourceTypes.drawable));
					break;
                default:
                    icon.SetImageResource(CybebexRes.getResId("konference24", context, CybebexRes.ResourceTypes.drawable));
                    break;
            }
            return view;
        }

        public override int GetItemViewType(int position)
        {
            return 1;
        }

        /// <summary>
        /// Builds drop-down rows the same way as GetView, so the open list and the closed spinner
        /// look alike.
        /// </summary>
        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {

            View view = convertView;
            if (view == null) // no view to re-use, create new
            {
                view = context.LayoutInflater.Inflate(CybebexRes.getResId("ChatItemRow", context, CybebexRes.ResourceTypes.layout), null);
                view.SetBackgroundResource(CybebexRes.getResId("row_selectorc_trans", context, CybebexRes.ResourceTypes.drawable));
                view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, MConvert.ConvToInt(LayoutHelper.rowheight/1.2)); 
            }
            view = GetCustomView(position, view, parent);

                return view;

        }
    }
}
