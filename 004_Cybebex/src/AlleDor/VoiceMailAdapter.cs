/*
 * Backs a SwipeListView of voicemail entries. The full list from the last UpdateCallLogItems is
 * kept in itemsorg, and the filtered list is kept in items; Count, the indexer and GetView all
 * read items. doUpdateItems rebuilds items from a source list under a lock. It keeps every entry
 * when SearchText is blank, and otherwise only the entries whose caller id, extension or linked
 * user fields contain the search text, ignoring case. GetView fills each row with an unread badge,
 * the caller's name or number, an icon, the date and colours that depend on the download state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Java.Util;
using Cybebex;
using static TeltaLix.MobComm;
using TeltaLix;
using FortySevenDeg.SwipeListView;

namespace AlleDor 
{
    public class VoiceMailAdapter : BaseAdapter<ActiveVoiceMail>, ICybebexDataSoource
    {
        /// <summary>
        /// When the constructor gets a non-empty list, it stores that list object itself, so later
        /// rebuilds clear and refill the caller's list in place.
        /// </summary>
        public List<ActiveVoiceMail> items;
		/// <summary>
		/// Stays null until UpdateCallLogItems runs; before then, doUpdateItems with no argument
		/// returns without doing anything.
		/// </summary>
		public List<ActiveVoiceMail> itemsorg;
        Activity context;

        public void OnResume()
        {
        }

        public void OnPause()
        {
        }

        public string SearchText = String.Empty;

        /// <summary>
        /// Taken only while items is being rebuilt in doUpdateItems.
        /// </summary>
        private Object itemSync = new Object();
        private Object RemoveSync = new Object();
        public VoiceMailAdapter(Activity context, List<ActiveVoiceMail> items)
            : base()
        {
            this.context = context;
            // A null or empty input is replaced with a new list, so items is never null after
            // construction.
            if (items != null && items.Count > 0)
            {
                this.items = items;
            }
            else
            {
                this.items = new List<ActiveVoiceMail>();
            }
        }

        public override long GetItemId(int position)
        {
            // The id is the position in the filtered list, so an entry's id changes whenever the
            // filter changes.
            return position;
        }

        public override ActiveVoiceMail this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get
            {
                if (items == null)
                    return 0;
                else
                    return items.Count();
            }
        }

        public void UpdateItems(string _SearchText, List<ActiveVoiceMail> citems = null)
        {
            SearchText = _SearchText;
            doUpdateItems(citems);
        }

        /// <summary>
        /// Neither update path calls NotifyDataSetChanged itself.
        /// </summary>
        public void doUpdateItems(List<ActiveVoiceMail> citems = null)
        {
            // With no list passed in, the last full list from UpdateCallLogItems is filtered
            // again.
            if (citems == null)
                citems = itemsorg;

            if (citems == null)
                return;

            lock (itemSync)
            {
                items.Clear();
                if (string.IsNullOrWhiteSpace(SearchText))
                {
                    items.AddRange(citems);
                }
                else
                {
                    foreach (var cItem in citems)
                    {
                        bool hasuser = cItem.uscaller != null;
                        // An entry matches when any one of the six fields contains the text,
                        // compared in lower case. For example, a search for Ann matches a user
                        // named Joanna, because ann occurs in joanna. The linked user's fields are
                        // checked only when uscaller is set.
                        if (cItem.CallerId.ToLower().Contains(SearchText.ToLower())
                            || cItem.Extension.ToLower().Contains(SearchText.ToLower())
                            || (hasuser && cItem.uscaller.Name.ToLower().Contains(SearchText.ToLower()))
                            || (hasuser && cItem.uscaller.Extension.ToLower().Contains(SearchText.ToLower()))
                            || (hasuser && cItem.uscaller.MobileNumber.ToLower().Contains(SearchText.ToLower()))
                            || (hasuser && cItem.uscaller.email.ToLower().Contains(SearchText.ToLower()))
                            )
                        {
                            items.Add(cItem);
                        }
                    }
                }
            }
        }

        public void UpdateCallLogItems(List<ActiveVoiceMail> citems)
        {
			Logging.WriteLogEntry("CallLogAdapter UpdateCallLogItems RemoveRemoteItems", 0, true);
            // itemsorg is replaced even by a null or empty list, but filtering runs only for a
            // non-empty one, so an empty update leaves the current rows on screen.
            itemsorg = citems;
            if (citems != null && citems.Count > 0)
            {
                doUpdateItems(citems);
            }
            else
            {
                Logging.WriteLogEntry("CallLogAdapter UpdateCallLogItems no items", 0, true);
            }
        }

        public void RemoveView(int position)
        {
            // The position is ignored; the call only makes the list redraw from items.
            this.NotifyDataSetChanged();
        }

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
            var curvoicemail = items.ElementAt(position);
			View view = convertView;
			// The swipe setup and layout parameters run only when a row is first inflated; a
			// recycled convertView keeps the setup it was created with.
			if (view == null) // otherwise create a new one
			{

                view = context.LayoutInflater.Inflate(CybebexRes.getResId("VoiceMailRow", context, CybebexRes.ResourceTypes.layout), null);

                LayoutHelper.SetupSwipeCell(context, view, CybebexSwipeItemTypes.VoiceMailMessage, curvoicemail);

                view.LayoutParameters = new FortySevenDeg.SwipeListView.SwipeListView.LayoutParams(
              ViewGroup.LayoutParams.MatchParent, LayoutHelper.rowheight);
			}

            (parent as SwipeListView).Recycle(view, position);

            TextView totalmessages = view.FindViewById<TextView>(CybebexRes.getResId("totalmessages", context, CybebexRes.ResourceTypes.id));

            // Unread entries show a star character (U+2605) on a green counter background; read
            // entries use Gone, so the badge takes no space.
            if (!curvoicemail.Read)
            {
                totalmessages.Visibility = Android.Views.ViewStates.Visible;
                totalmessages.Text = char.ConvertFromUtf32(0x2605);
                int resoure = CybebexRes.getResId("counterbackgreen", context,
                    CybebexRes.ResourceTypes.drawable);
                totalmessages.SetBackgroundResource(resoure);
            }
            else
            {
                totalmessages.Visibility = Android.Views.ViewStates.Gone;
            }

            TextView peopletext = view.FindViewById<TextView>(CybebexRes.getResId("chatpeople", context, CybebexRes.ResourceTypes.id));
            TextView datetext = view.FindViewById<TextView>(CybebexRes.getResId("chatdate", context, CybebexRes.ResourceTypes.id));
            ImageView useriv = view.FindViewById<ImageView>(CybebexRes.getResId("chatuser", context,
                CybebexRes.ResourceTypes.id));
            LinearLayout userstatusline = view.FindViewById<LinearLayout>(CybebexRes.getResId("statusline", context, CybebexRes.ResourceTypes.id));
            // A linked user gets a status line, a status picture and their name; without one, the
            // status line is hidden, a fixed icon is shown and the raw caller id is displayed.
            if (curvoicemail.uscaller != null)
            {
                userstatusline.Visibility = Android.Views.ViewStates.Visible;
                AndroidHelpers.SetUserStatusPic(context, curvoicemail.uscaller.userid, useriv, userstatusline);
                peopletext.Text = curvoicemail.uscaller.Name;
            }
            else
            {
                userstatusline.Visibility = Android.Views.ViewStates.Gone;
                useriv.SetImageResource(CybebexRes.getResId("rostbrevlada24", context, CybebexRes.ResourceTypes.drawable));
                peopletext.Text = curvoicemail.CallerId;
            }
            // Both parts are formatted using the current culture.
            datetext.Text = curvoicemail.Date.ToShortDateString() + " " + curvoicemail.Date.ToShortTimeString();

            peopletext.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));

            // Both branches set both colours, so a recycled row never keeps the tint from the
            // entry it showed before; this also replaces the colour set just above.
            if (curvoicemail.downloaded)
            {
                datetext.SetTextColor(LayoutHelper.GetColor(ColorTypes.TintColor));
                peopletext.SetTextColor(LayoutHelper.GetColor(ColorTypes.TintColor));
            }
            else
            {
                datetext.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
                peopletext.SetTextColor(LayoutHelper.GetColor(ColorTypes.TextColor));
            }

			return view;
		}
    }
}
