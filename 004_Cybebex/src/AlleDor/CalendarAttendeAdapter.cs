/*
 * Adapts a list of UserStatus attendees to a ListView and keeps it current as statuses change.
 * OnResume adds OnStatusReceived to the static StatusDataHandler.onUserStatusReceived event and
 * OnPause removes it, so the owning activity must call them in pairs. Each received status is
 * applied on the UI thread by replacing matching rows in items; the list is then redrawn and
 * refreshadaptercallback is raised. GetView fills one row with the name, presence, status picture
 * and a badge for waiting messages.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.App; 
using static TeltaLix.MobComm;
using Cybebex;
using GartaTec;

namespace AlleDor
{
  public class CalendarAttendeAdapter : BaseAdapter<UserStatus>,TeltaLix.ICybebexDataSoource
  {
    // Reference to our attendee list
    public List<UserStatus> items;
    private Activity context;
    public int ListviewHeight;

    public void OnResume()
    {
      StatusDataHandler.onUserStatusReceived += new StatusDataHandler.SingleStatusCallBack(OnStatusReceived);
    }

    public void OnPause()
    {
      // Removing a new delegate instance works because delegates compare equal when their target
      // and method match.
      StatusDataHandler.onUserStatusReceived -= new StatusDataHandler.SingleStatusCallBack(OnStatusReceived);
    }

    /// <summary>
    /// CalendarAttendeAdapter constructor.
    /// </summary>
    /// <param name="context">Context.</param>
    /// <param name="_items">Items.</param>
    public CalendarAttendeAdapter(Activity context, List<UserStatus> _items)
    {
      this.items = _items;
      this.context = context;
    }

    public override long GetItemId(int position)
    {
      return position;
    }

    public override UserStatus this[int position]
    {
      get { return items[position]; }
    }

    public UserStatus GetItemAtPosition(int position)
    {
      return items[position];
    }

    public override int Count
    {
      get
      {
        // A null list is reported as empty, so the ListView draws no rows instead of throwing.
        if (items != null)
          return items.Count;
        else
          return 0;
      }
    }

    /// <summary>
    /// Raised after a status update, once the adapter has called NotifyDataSetChanged on the UI
    /// thread.
    /// </summary>
    public delegate void RefreshAdapter();
    public event RefreshAdapter refreshadaptercallback;

    /// <summary>
    /// Gets the view.
    /// </summary>
    /// <returns>The view.</returns>
    /// <param name="position">Position.</param>
    /// <param name="convertView">Convert view.</param>
    /// <param name="parent">Parent.</param>
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      View view = convertView;

      try
      {
      // re-use an existing view, if one is available
      // otherwise create  a new one.''
        if (view == null)
        {
          view = context.LayoutInflater.Inflate(CybebexRes.getResId("CalendarAttandeRow", context, CybebexRes.ResourceTypes.layout), null);

          // The row height is fixed to LayoutHelper.rowheight, the same value passed below as the
          // size of the status picture.
          view.LayoutParameters = new AbsListView.LayoutParams(ViewGroup.LayoutParams.MatchParent, LayoutHelper.rowheight);
        }

        UserStatus tc = items[position];

        view.FindViewById<TextView>(CybebexRes.getResId("Text1", context, CybebexRes.ResourceTypes.id)).Text = tc.Name;
        view.FindViewById<TextView>(CybebexRes.getResId("Text2", context, CybebexRes.ResourceTypes.id)).Text = tc.presence;

        LinearLayout statusllamain = view.FindViewById<LinearLayout>(CybebexRes.getResId("statusline", context, CybebexRes.ResourceTypes.id));
        ImageView imageView = view.FindViewById<ImageView>(CybebexRes.getResId("Image", context, CybebexRes.ResourceTypes.id));

        AndroidHelpers.SetUserStatusPic(context, tc, imageView, statusllamain, LayoutHelper.rowheight, LayoutHelper.rowheight, false, true, false);

        TextView messagescount = view.FindViewById<TextView>(CybebexRes.getResId("chatcount", context, CybebexRes.ResourceTypes.id));


        // The badge is shown only when messageswaiting converts to a positive number. For example,
        // "3" shows "3" on the counterbackgreen background, while "0" hides the badge.
        if (messagescount != null && tc.messageswaiting.ToInt() > 0)
        {
          messagescount.Visibility = ViewStates.Visible;
          messagescount.SetBackgroundResource(CybebexRes.getResId("counterbackgreen", context, CybebexRes.ResourceTypes.id));
          messagescount.Text = tc.messageswaiting;
        }
        else
        {
          messagescount.Visibility = ViewStates.Gone;  
        }
      }
      catch (System.Exception ex)
      {
        // Any failure while filling the row is logged, and the partly filled or recycled view is
        // still returned so the list keeps drawing.
        Logging.WriteLogEntry("Exception in get getview collegues " + ex.Message, 0, true);
      }
      return view;
    }


    public bool UserExists(UserStatus usin)
    {
      bool exists = false;
      // Matches on userid only and stops at the first match.
      foreach (UserStatus us in items)
      {
        if (us.userid.Equals(usin.userid))
        {
          {
            exists = true;
            break;
          }
        }
      }
      return exists;
    }

    /// <summary>
    /// Ons the status received.
    /// </summary>
    /// <param name="userstatus">Userstatus.</param>
    public void OnStatusReceived(UserStatus userstatus)
    {
      // The items list and NotifyDataSetChanged are both used by the ListView on the UI thread, so
      // the update is moved onto that thread.
      context.RunOnUiThread(() =>
      {
      try
      {
        Logging.WriteLogEntry("Checking if user already exists " + userstatus.Name); 

        for (int i = 0; i < items.Count; i++)
        {
          // A row matches when the userid is equal or, if the incoming email is not null, when the
          // email is equal. Every matching row is replaced, and a status that matches no row is
          // not added.
          if (userstatus.userid.Equals(items[i].userid) || (userstatus.email != null && userstatus.email.Equals(items[i].email)))
          {
            Logging.WriteLogEntry("User exist Updating user: " + items[i].Name); 
            items[i] = userstatus;
          }
        }

        NotifyDataSetChanged();

        if (refreshadaptercallback != null)
        {
          refreshadaptercallback();   
        }
      }
      catch (System.Exception ex)
      {
        Logging.WriteLogEntry(ex);
      }
      });
    }
  }
}
