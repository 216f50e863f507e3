using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using GartaTec;
using TeltaLix;
using Message = TeltaLix.MobComm.Message;

namespace Cybebex
{
    /// <summary>
    /// The messages of one chat (a colleague, or a message group) from CurrentMessages.cre, oldest
    /// first. Row views: PinnedMessagesRow (chatfrom, chattext, chatimage).
    /// </summary>
    public class ChatAdapter : BaseAdapter<Message>
    {
        /// <summary>index: the row to show, -1 the newest.</summary>
        public delegate void RefreshAdapter(int index);
        public event RefreshAdapter refreshadaptercallback;

        readonly Activity context;
        readonly int groupid;
        readonly string userid;
        readonly string mainuserid;
        List<Message> items = new List<Message>();

        public ChatAdapter(Activity context, int groupid)
        {
            this.context = context;
            this.groupid = groupid;
            ReloadMessages(null, -1, false);
        }

        public ChatAdapter(Activity context, string userid, string mainuserid)
        {
            this.context = context;
            this.userid = userid;
            this.mainuserid = mainuserid;
            ReloadMessages(null, -1, false);
        }

        /// <summary>While resumed, loaded, received (synced) messages and delivery updates ask the owner to refresh.</summary>
        public void OnResume()
        {
            IpEvvorio.onMessageReceived += OnMessageReceived;
            Server.onUpdateChatMessageStatus += OnStatusUpdated;
        }

        public void OnPause()
        {
            IpEvvorio.onMessageReceived -= OnMessageReceived;
            Server.onUpdateChatMessageStatus -= OnStatusUpdated;
        }

        void OnStatusUpdated()
        {
            OnMessageReceived(false);
        }

        void OnMessageReceived(bool earlier)
        {
            if (refreshadaptercallback != null)
                refreshadaptercallback(earlier ? 0 : -1);
        }

        /// <summary>
        /// Takes the given messages, or with null this chat's messages from the message store.
        /// With append they are added to the rows instead of replacing them.
        /// </summary>
        public void ReloadMessages(List<Message> messages, int index, bool append)
        {
            if (messages == null && CurrentMessages.cre != null)
            {
                MobComm.UserStatus me = StatusDataHandler.myuserstatus;
                if (userid == null)
                    CurrentMessages.cre.SetCurrentGroup(groupid);
                else
                    CurrentMessages.cre.SetCurrentUserid(me != null ? me.userid : "", me != null ? me.MainUserId : "", userid, mainuserid);
                messages = CurrentMessages.cre.CurrentSortedMessages;
            }
            var list = append ? new List<Message>(items) : new List<Message>();
            if (messages != null)
                list.AddRange(messages);
            items = list;
        }

        public override Message this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>An own message's delivery (MessageDistStatus): sending, sent, received by the colleague, failed.</summary>
        static string DistStatusImage(int diststatus)
        {
            switch (diststatus)
            {
                case MobComm.MessageDistStatus.Sending:
                case MobComm.MessageDistStatus.Receiving:
                    return "loader";
                case MobComm.MessageDistStatus.CollegueReceived:
                    return "greenarrow";
                case MobComm.MessageDistStatus.FailedSend:
                case MobComm.MessageDistStatus.FailedRetrieve:
                    return "clear_red";
                default:
                    return "send_right";
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View row = convertView ?? context.LayoutInflater.Inflate(CybebexRes.getResId("PinnedMessagesRow", context, CybebexRes.ResourceTypes.layout), null);
            try
            {
                Message item = items[position];
                TextView from = row.FindViewById<TextView>(CybebexRes.getResId("chatfrom", context, CybebexRes.ResourceTypes.id));
                TextView text = row.FindViewById<TextView>(CybebexRes.getResId("chattext", context, CybebexRes.ResourceTypes.id));
                ImageView image = row.FindViewById<ImageView>(CybebexRes.getResId("chatimage", context, CybebexRes.ResourceTypes.id));
                if (from != null)
                    from.Text = item.chnamefrom + " " + item.chTimestamp.ToString("g");
                if (text != null)
                    text.Text = item.attachmentid == 0 ? item.chTextDecoded
                        : string.IsNullOrEmpty(item.localfilepath) ? item.attachmentid + item.attachmentext : item.localfilepath;   // not fetched yet: its name
                if (image != null)
                {
                    if (item.attachmentid > 0 && item.localattachment != null)
                        image.SetImageBitmap(BitmapHelpers.FromByteArray(item.localattachment));
                    else
                        image.SetImageResource(CybebexRes.getResId(item.Me ? DistStatusImage(item.diststatus) : "user", context, CybebexRes.ResourceTypes.drawable));
                }
            }
            catch (Exception e)
            {
                Logging.WriteLogEntry(e, "ChatAdapter GetView");
            }
            return row;
        }
    }
}
