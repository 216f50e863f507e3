/*
 * Shows the call history in a list that is filled asynchronously. OnCreate binds an empty
 * CallLogAdapter and subscribes CallLogReceived to IpEvvorio.onCallogItemsReceived. When
 * ConfClass.ctisip is set, OnResume requests the remote log through ConfClass.GetRemoteCallLog.
 * The event later hands the items to the adapter on the UI thread and closes any progress dialog.
 * The subscription stays in place through pause and is removed only in OnDestroy, while a sort
 * menu item cycles the sort type and tapping a row opens a hunt group, colleague or phone number
 * view.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Database;
using static TeltaLix.MobComm;
using TeltaLix;
using Cybebex;
using System.Collections.Generic;
using GartaTec;
using System.Threading;
using System.Linq;

namespace AlleDor
{
  /// <summary>
  /// Call log.
  /// </summary>
  [Activity(Label = "CallLog")]		
  public class CallLog : Activity
  {
    #region fields

    private CallLogAdapter callogadapter;
    private ListView listViewCallog;
    private IMenuItem callogsort;
    /// <summary>
    /// One-shot filter: OnCreate copies it into ConfClass.currentcalllogsortstate and resets it to
    /// 0, so a later launch starts unfiltered unless a caller sets it again.
    /// </summary>
    public static int historyfilter = 0;
    /// <summary>
    /// Request flag read in OnCreate, where it is turned into doresetmissedcalls = 1 and cleared.
    /// </summary>
    public static bool resetmissedcalls = false;
    public static int  doresetmissedcalls = 0;    
    /// <summary>
    /// Stays true until the first OnPause; while true, OnResume fetches at once instead of after a
    /// delay.
    /// </summary>
    public bool firsttime = true;
    private ProgressDialog pgview;

    #endregion
    #region  Overridden methods

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);
      firsttime = true;
      Logging.WriteLogEntry("CallLog OnCreate");
      LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight"); 
      SetContentView(CybebexRes.getResId("CallLog", this, CybebexRes.ResourceTypes.layout));
      this.ActionBar.Title = "gencalllog".translate();
      this.ActionBar.Subtitle = "";
      this.ActionBar.SetIcon(CybebexRes.getResId("callog", this, CybebexRes.ResourceTypes.drawable));

      ConfClass.currentcalllogsortstate = historyfilter;
      historyfilter = 0;
      if (resetmissedcalls)
      {
        Logging.WriteLogEntry("CallLog resetmissedcalls");
        doresetmissedcalls = 1;
        resetmissedcalls = false; 
      }

      listViewCallog = FindViewById<ListView>(CybebexRes.getResId("listViewCallog", this, CybebexRes.ResourceTypes.id));
      LayoutHelper.SetListViewDivider(this, listViewCallog);
      TeltaLix.OrderedDictionary<long, CallLogItem>  cllist = null;

      cllist = new TeltaLix.OrderedDictionary<long, CallLogItem>();
      callogadapter = new CallLogAdapter(this, cllist);
      listViewCallog.Adapter = callogadapter;

      Logging.WriteLogEntry("CallLog set onCallogItemsReceived");
      IpEvvorio.onCallogItemsReceived += CallLogReceived;

      listViewCallog.ItemClick += (sender, e) =>
      {
        CallLogItem mivi = callogadapter.items.ElementAt(e.Position);
        if (mivi != null)
        {
          // Entries tied to another user get a user view. Entries with no user, or whose user is
          // the current user by userid or MainUserId, fall through to the raw number.
          if (mivi.us != null && !mivi.us.userid.Equals(StatusDataHandler.myuserstatus.userid) && !mivi.us.userid.Equals(StatusDataHandler.myuserstatus.MainUserId))
          {
            // A callednumbertype of 2 opens HuntGroupsInfo with the user's Extension and Name as
            // extras and skips the colleague popup.
            if (mivi.callednumbertype == 2)  //huntgroup 
            {
              Intent intent = new Intent(this, typeof(HuntGroupsInfo));
              intent.PutExtra("floatingextensionnumber", mivi.us.Extension);
              intent.PutExtra("groupname", mivi.us.Name);
              StartActivity(intent);
              return;
            }

            ColleguePopup.ShowColleguePopup(this, mivi.us, false, false);
          }
          else 
          {
            if (mivi.Number != null)
            {
              // A blank display name is replaced with the number on the item itself before the
              // popup is built.
              if(string.IsNullOrWhiteSpace(mivi.DisplayName))
                {
                mivi.DisplayName = mivi.Number;  
                }
              ColleguePopup.ShowPhoneNumbers(this, ConfClass.CreatePhoneNumberUser(mivi.DisplayName, mivi.Number)); 
            }
          }
        }
      };
    }


    private void ListviewReload()
    {
      RunOnUiThread(() =>
          {
            callogadapter.NotifyDataSetChanged();
          });
    }

    /// <summary>
    /// Calls the log received.
    /// </summary>
    /// <param name="citems">Citems.</param>
    public void CallLogReceived(TeltaLix.OrderedDictionary<long, CallLogItem> citems)
    {
      Logging.WriteLogEntry("CallLog CallLogReceived");
      // UpdateCallLogItems and NotifyDataSetChanged run together on the UI thread, where the
      // ListView reads the items.
      MRunOnUiThread.Run(this , new Action(() =>
          {
            callogadapter.UpdateCallLogItems(citems);
            callogadapter.NotifyDataSetChanged(); 

            if (pgview != null)
            {
              pgview.Dismiss();
              pgview.Dispose();
              pgview = null; 
            }
          }), "CallLog CallLogReceived", true);
    }

    /// <summary>
    /// Raises the pause event.
    /// </summary>
    protected override void OnPause()
    {
      IpEvvorio.onCallogItemsReceived -= CallLogReceived;
      // Removing before adding leaves exactly one handler attached, so logs that arrive while the
      // activity is paused still reach the adapter.
      IpEvvorio.onCallogItemsReceived += CallLogReceived;  
      firsttime = false; 
      base.OnPause();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      IpEvvorio.onCallogItemsReceived -= CallLogReceived;
    }

    protected override void OnResume()
    {
      base.OnResume();
      if (this.ActionBar != null)
      {
        this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
      }

      Dtmf.context = this;

      // The same remove-then-add step keeps a single handler attached however many times OnResume
      // runs.
      IpEvvorio.onCallogItemsReceived -= CallLogReceived;
      IpEvvorio.onCallogItemsReceived += CallLogReceived;
      if (ConfClass.ctisip)
      {
        if (callogadapter.Count == 0)
        {
          // The progress toast is shown only while the list is empty and is closed by
          // CallLogReceived.
          pgview = MessageBox.ToastProgress(this, true, 2000); 
        }

        string errmsg = string.Empty; 
        if (firsttime)
        {
          // On the first resume the fetch runs at once on the calling thread, and the method
          // returns, skipping the delayed path.
          ConfClass.GetRemoteCallLog(ref errmsg, doresetmissedcalls, false);
          return; 
        }
        MThreadPool.QueueUserWorkItem(() =>
            {
              // Later resumes wait 4000 ms on a pool thread before fetching.
              Thread.Sleep(4000);
            ConfClass.GetRemoteCallLog(ref errmsg, doresetmissedcalls, false);
          }, "ConfClass.GetRemoteCallLog", 50000);
      }
    }
       
    /// <summary>
    /// Chooses correct behavior per menuitem.
    /// </summary>
    /// <returns>The item selected.</returns>
    /// <param name="item">Item.</param>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
      switch (item.ItemId)
      {
        //sort
        case 13: ChangeSortType();
					break;
      }
      return base.OnOptionsItemSelected(item);
    }

    public void ChangeSortType()
    {
      ConfClass.ChangeCallOrderSortType();
      callogadapter.Sort(); 

      //reload listview
      ListviewReload();
      SetImage();
    }


    private void SetImage()
    {
      int iconsize = LayoutHelper.GetIconSize(1);
      string iconsortname = ConfClass.GetCurrentCallLogFilter().getIcon(5);
      // callogsort is assigned in OnPrepareOptionsMenu, which must run before this method is
      // called.
      this.callogsort.SetIcon(AndroidHelpers.resize(this, CybebexRes.GetImageView(iconsortname, this), iconsize, iconsize));
    }

    /// <summary>
    /// Ons the prepare options menu.
    /// </summary>
    /// <returns>The prepare options menu.</returns>
    /// <param name="menu">Menu.</param>
    public override bool OnPrepareOptionsMenu(IMenu menu)
    {
      // FindItem is tried first, so preparing the menu again reuses the existing item instead of
      // adding a second item with id 13.
      callogsort = menu.FindItem(13) ?? menu.Add(3, 13, 13, "Calllog sort");
      callogsort.SetShowAsAction(ShowAsAction.IfRoom);
      callogsort.SetVisible(true);
      SetImage();
      return base.OnPrepareOptionsMenu(menu);
    }
    #endregion
  }
}
