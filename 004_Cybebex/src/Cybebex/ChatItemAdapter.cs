using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using TeltaLix;
using ChatItem = TeltaLix.MobComm.ChatItem;

namespace Cybebex
{
    /// <summary>
    /// The chats to choose from in the chat screen's spinner: message groups and colleagues,
    /// with the number of unread messages. Row views: ChatItemRow (chatitemdesc, chatitemicon).
    /// </summary>
    public class ChatItemAdapter : ArrayAdapter<ChatItem>
    {
        readonly Activity context;

        public ChatItemAdapter(Activity context, List<ChatItem> items)
            : base(context, CybebexRes.getResId("SimpleSpinnerDropDownItem", context, CybebexRes.ResourceTypes.layout), items)
        {
            this.context = context;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetRow(position, convertView);
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetRow(position, convertView);
        }

        View GetRow(int position, View view)
        {
            if (view == null)
                view = context.LayoutInflater.Inflate(CybebexRes.getResId("ChatItemRow", context, CybebexRes.ResourceTypes.layout), null);
            ChatItem item = GetItem(position);
            TextView text = view.FindViewById<TextView>(CybebexRes.getResId("chatitemdesc", context, CybebexRes.ResourceTypes.id));
            ImageView icon = view.FindViewById<ImageView>(CybebexRes.getResId("chatitemicon", context, CybebexRes.ResourceTypes.id));
            if (text != null)
                text.Text = item.desc + (item.unread > 0 ? " (" + item.unread + ")" : "");
            if (icon != null)
                icon.SetImageResource(CybebexRes.getResId(item.us != null ? "user" : "konference24", context, CybebexRes.ResourceTypes.drawable));
            return view;
        }
    }
}
