/*
 * Supplies a swipe list view with the user's conversations, newest activity first, and keeps that
 * list current while the screen is active. OnResume subscribes to message, user-status and
 * conversation-refresh events, and OnPause removes the same four handlers, so the two calls must
 * be paired. Each handler posts work to the activity's UI thread, rebuilds the list through
 * UpdateItems using the current SearchText, and raises refreshadaptercallback so the owner can
 * redraw. GetView fills a new or recycled row for each conversation with its unread badge,
 * participants, last date, message total and either a user status picture or a fixed icon. The
 * context is cast to an Activity for UI-thread dispatch and inflation, so it must be one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using Android.Views;
using static TeltaLix.MobComm;
using TeltaLix;
using Cybebex;
using Android.Graphics;
using FortySevenDeg.SwipeListView;

namespace AlleDor
{
    public class MessagesOvAdapter : BaseAdapter<Conversation>, ICybebexDataSoource
    {
        /// <summary>
        /// Attaches the four handlers. C# event += adds a handler again even if it is already
        /// attached, so calling this twice without OnPause would rebuild the list twice for every
        /// event.
        /// </summary>
        public void OnResume()
        {
            IpEvvorio.onMessageReceived += OnMessageReceived;

            GartaTec.StatusDataHandler.onUserStatusesReceived += OnStatusesReceived;
            GartaTec.StatusDataHandler.onMyUserStatusReceived += MyUserStatusReceived;

            Server.refreshconversations += ConversationsReceived;
        }

        /// <summary>
        /// Detaches exactly the handlers added in OnResume. Removing a handler that is not attached
        /// has no effect, so an extra OnPause is harmless.
        /// </summary>
        public void OnPause()
        {
            IpEvvorio.onMessageReceived -= OnMessageReceived;

            GartaTec.StatusDataHandler.onUserStatusesReceived -= OnStatusesReceived;
            GartaTec.StatusDataHandler.onMyUserStatusReceived -= MyUserStatusReceived;

            Server.refreshconversations -= ConversationsReceived;
        }

        public delegate void RefreshAdapter();
        /// <summary>
        /// Raised after the list is rebuilt so the hosting screen can refresh its list view. It is
        /// null when nobody listens, which is why every Invoke is preceded by a null check.
        /// </summary>
        public event RefreshAdapter refreshadaptercallback;

        /// <summary>
        /// Current filter, reused by every event handler so that an incoming update keeps the
        /// user's search applied instead of resetting it.
        /// </summary>
        public string SearchText = string.Empty;

        /// <summary>
        /// Backing list for Count and the indexer. UpdateItems and Sort replace it with a new list
        /// instance rather than editing it in place.
        /// </summary>
        public List<Conversation> items = new List<Conversation>();

        private Android.Content.Context context;
        public MessagesOvAdapter(Android.Content.Context context)
        {
            this.context = context;
            // Fills the list right away with an empty filter, so the first layout pass has data
            // before any event arrives.
            UpdateItems(SearchText);
        }

        /// <summary>
        /// Posts the rebuild through MRunOnUiThread with the activity. Any exception from the
        /// rebuild or the callback is logged, not passed back to the event source. The complete
        /// count does not affect what happens.
        /// </summary>
        void OnStatusesReceived(List<UserStatus> userstatuses, int complete)
        {
            Cybebex.MRunOnUiThread.Run(context as Android.App.Activity, delegate
            {
                try
                {
                    UpdateItems(SearchText);
                    if (refreshadaptercallback != null)
                        refreshadaptercallback.Invoke();
                }
                catch (Exception exek)
                {
                    Logging.WriteLogEntry(exek, "MessagesOverview OnStatusesReceived", Logging.logSeverity.error);
                }
            }, "MessageOvAdapter OnStatusesReceived", true);
        }

        /// <summary>
        /// Runs the same UI-thread rebuild as OnStatusesReceived, triggered when the user's own
        /// status changes.
        /// </summary>
        void MyUserStatusReceived(UserStatus us)
        {
            Cybebex.MRunOnUiThread.Run(context as Android.App.Activity, delegate
            {
                try
                {
                    UpdateItems(SearchText);
                    if (refreshadaptercallback != null)
                        refreshadaptercallback.Invoke();
                }
                catch (Exception exek)
                {
                    Logging.WriteLogEntry(exek, "MessagesOverview MyUserStatusReceived", Logging.logSeverity.error);
                }
            }, "MessageOvAdapter MyUserStatusReceived", true);
        }

        /// <summary>
        /// Runs the same rebuild when the server signals that the conversation list changed.
        /// </summary>
        public void ConversationsReceived()
        {
            Cybebex.MRunOnUiThread.Run(context as Android.App.Activity, delegate
            {
                try
                {
                    UpdateItems(SearchText);
                    if (refreshadaptercallback != null)
                        refreshadaptercallback.Invoke();
                }
                catch (Exception exek)
                {
                    Logging.WriteLogEntry(exek, "MessagesOverview ConversationsReceived", Logging.logSeverity.error);
                }
            }, "MessagesOverview ConversationsReceived", true);
        }

        /// <summary>
        /// Rebuilds the whole list on every message event, whatever the value of earlier.
        /// </summary>
        public void OnMessageReceived(bool earlier)
        {
            Cybebex.MRunOnUiThread.Run(context as Android.App.Activity, delegate
            {
                try
                {
                    UpdateItems(SearchText);
                    if (refreshadaptercallback != null)
                        refreshadaptercallback.Invoke();
                }
                catch (Exception exek)
                {
                    Logging.WriteLogEntry(exek, "MessagesOverview OnMessageReceived", Logging.logSeverity.error);
                }
            }, "MessagesOverview OnMessageReceived", true);
        }

        public Android.Graphics.Drawables.Drawable bgcolor;

        public bool itsme;
        /// <summary>
        /// Clears the list first, so if GetAllConversations returns null or an empty collection the
        /// adapter shows no rows (Count is 0). Otherwise the collection's values are copied into a
        /// new list and sorted. The event handlers raise refreshadaptercallback again after this
        /// returns, so for a non-empty result a listener is called twice per event.
        /// </summary>
        public void UpdateItems(string _SearchText)
        {
            SearchText = _SearchText;
            items.Clear();

            ConversationCollection convcol = ConfClass.GetAllConversations(SearchText);
            if (convcol != null && convcol.Count > 0)
            {
                items = convcol.Values.ToList();
                Sort(); // sort first

                // Fires only when there is at least one conversation. An empty result raises
                // nothing from here.
                if (refreshadaptercallback != null)
                    refreshadaptercallback.Invoke();
                convcol = null;
            }
        }

        /// <summary>
        /// Orders by latest chat date ascending, then reverses, giving newest first. For example,
        /// dates Mon, Wed, Tue become Wed, Tue, Mon. OrderBy is stable and the reversal comes after
        /// it, so conversations with equal dates end up in the reverse of their original order.
        /// </summary>
        public void Sort()
        {
            if (items != null && items.Count > 0)
            {
                List<Conversation> tempsortlist = null;

                // and sort
                tempsortlist = items.OrderBy((o) => o.GetLatestChatDate()).Reverse().ToList();
                items = tempsortlist;

                tempsortlist = null;
            }
        }

        /// <summary>
        /// The row position doubles as the id, so an id follows the position, not the conversation,
        /// after a re-sort.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Conversation this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get
            {
                if (items == null) return 0;

                return items.Count;
            }
        }

        /// <summary>
        /// Only asks the list view to redraw from the current items. The position argument is not
        /// read.
        /// </summary>
        public void RemoveView(int position)
        {
            this.NotifyDataSetChanged();
        }

        /// <summary>
        /// Reuses convertView when the list view supplies one. Only when none is supplied is a
        /// fresh row inflated, bound to the swipe behaviour for this conversation, and sized to the
        /// shared row height. Every field below is set on each call because a recycled row still
        /// holds the previous conversation's values. Any exception is logged and the partly filled
        /// view is returned.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (items == null || items.Count < position)
                return view;

            try
            {
                Conversation m = items[position];

                if (view == null)
                {
                    view = (context as Android.App.Activity).LayoutInflater.Inflate(Cybebex.CybebexRes.getResId("MessagesOvRow", context, Cybebex.CybebexRes.ResourceTypes.layout), null);

                    Cybebex.LayoutHelper.SetupSwipeCell(context, view, CybebexSwipeItemTypes.Conversation, m);

                    view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, Cybebex.LayoutHelper.rowheight);
                }

                ((SwipeListView)parent).Recycle(view, position);

                // Sum of messagecount and messagecountunread. For example, 12 and 3 display as 15.
                int totaalregels = m.messagecount + m.messagecountunread;

                var totalmessages = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("totalmessages", context, Cybebex.CybebexRes.ResourceTypes.id));
                // Hides the badge at zero unread, so a recycled row does not keep a stale count.
                if (m.messagecountunread == 0)
                    totalmessages.Visibility = ViewStates.Gone;
                else
                {
                    totalmessages.Visibility = ViewStates.Visible;
                    totalmessages.Text = m.messagecountunread.ToString();

                    int drawint = Cybebex.CybebexRes.getResId("counterbackgreen", context, Cybebex.CybebexRes.ResourceTypes.drawable);
                    totalmessages.SetBackgroundResource(drawint);
                }

                var txtpeeps = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("chatpeople", context, Cybebex.CybebexRes.ResourceTypes.id));
                var date = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("chatdate", context, Cybebex.CybebexRes.ResourceTypes.id));
                var nrmess = view.FindViewById<TextView>(Cybebex.CybebexRes.getResId("chatnrmess", context, Cybebex.CybebexRes.ResourceTypes.id));

                txtpeeps.Text = m.desc;
                // Shows the translated label followed by the formatted latest chat date, which is
                // the same value Sort orders by.
                date.Text = "genlastmessage".translate() + ": " + Cybebex.ConfClass.GetTimeStampFormated(m.GetLatestChatDate());

                nrmess.Text = "genmessages".translate().UppercaseFirst() + ": " + totaalregels;

                var chatuser = view.FindViewById<Android.Widget.ImageView>(Cybebex.CybebexRes.getResId("chatuser", context, Cybebex.CybebexRes.ResourceTypes.id));
                var statuslinecolor = view.FindViewById<LinearLayout>(Cybebex.CybebexRes.getResId("statusline", context, Cybebex.CybebexRes.ResourceTypes.id));

                // Dims hidden conversations with grey text and 0.25 alpha on the picture and
                // status line. The visible branch must restore full colour and alpha because rows
                // are recycled.
                if (m.hidden == false)
                {
                    txtpeeps.SetTextColor(Cybebex.LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
                    date.SetTextColor(Cybebex.LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
                    txtpeeps.SetTextColor(Cybebex.LayoutHelper.GetColor(GartaTec.MyColorType.RegularText));
                    chatuser.Alpha = 1f;
                    statuslinecolor.Alpha = 1f;
                }
                else
                {
                    txtpeeps.SetTextColor(Android.Graphics.Color.Gray);
                    date.SetTextColor(Android.Graphics.Color.Gray);
                    txtpeeps.SetTextColor(Android.Graphics.Color.Gray);
                    chatuser.Alpha = .25f;
                    statuslinecolor.Alpha = .25f;
                }

                // Treats the chat as one-to-one when there is no group id and a non-null userids
                // string without a comma. Only then are the user's status picture and status line
                // shown. Group and multi-user conversations get a fixed drawable and no status
                // line.
                if (m.groupid == 0 && m.userids != null && !m.userids.Contains(","))
                {
                    Cybebex.AndroidHelpers.SetUserStatusPic(context, m.userids, chatuser, statuslinecolor);
                    statuslinecolor.Visibility = ViewStates.Visible;
                }
                else
                {
                    chatuser.SetImageResource(Cybebex.CybebexRes.getResId("rostbrevlada24", context, Cybebex.CybebexRes.ResourceTypes.drawable));
                    statuslinecolor.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception exek)
            {
                Logging.WriteLogEntry(exek, "Exception in get getview conversations ", Logging.logSeverity.error);
            }
            return view;
        }

        /// <summary>
        /// Scans the colleague status list linearly, comparing userid with Equals. It returns true
        /// at the first match and false for an empty list. usin must not be null.
        /// </summary>
        public bool UserExists(UserStatus usin)
        {
            bool existsact = false;

            foreach (UserStatus us in GartaTec.StatusDataHandler.colleguesstatus)
            {
                if (us.userid.Equals(usin.userid))
                {
                    existsact = true;
                    break;
                }
            }
            return existsact;
        }
    }
}
