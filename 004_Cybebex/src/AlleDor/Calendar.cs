/*
 * Shows one calendar entry taken from the static UserStatus field us, which must be set before
 * this activity starts because OnCreate reads it. OnCreate looks up every layout and view by name
 * through CybebexRes and fills in the translated headers. CreateCalItemData then copies the
 * entry's text, location and end time into the views and binds an attendee adapter built by
 * ConfClass.CreateAttandeListView. Pause and resume are passed on to that adapter, so its status
 * subscription follows the activity's lifetime. Tapping an attendee opens a colleague popup for
 * that row.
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
using static TeltaLix.MobComm;
using Cybebex;
using Android.Content.Res;
using GartaTec;

namespace AlleDor
{
  [Activity (Label = "Calendar")]
  public class Calendar : Activity
  {
    private CalendarAttendeAdapter calattadapter;
    private ListView calattandelv;
    private TextView calattandeesheader;
    private TextView callocationheader;
    private TextView callendheader;
    private TextView caldesc;
    private TextView callocation;
    private TextView callend;
    /// <summary>
    /// Input shared with OnCreate: CreateCalItemData reads its fields directly, so a null value
    /// throws a NullReferenceException there.
    /// </summary>
    public static UserStatus us;

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);
      LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
      SetContentView(CybebexRes.getResId("Calendar", this, CybebexRes.ResourceTypes.layout));
      ActionBar.SetIcon(CybebexRes.getResId("tillbakaden24", this, CybebexRes.ResourceTypes.id));
      calattandelv = FindViewById<ListView>(CybebexRes.getResId("calattandelv", this, CybebexRes.ResourceTypes.id));
      calattandelv.ItemClick += OnAttandeClick;
      calattandelv.ChoiceMode = ChoiceMode.Single;
      LayoutHelper.SetListViewDivider(this, calattandelv);
      // The background is set only when an action bar exists.
      if (this.ActionBar != null)
      {
        this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
      } 
      calattandeesheader = FindViewById<TextView>(CybebexRes.getResId("calattandeesheader", this, CybebexRes.ResourceTypes.id));
      callocationheader = FindViewById<TextView>(CybebexRes.getResId("callocationheader", this, CybebexRes.ResourceTypes.id));
      callendheader = FindViewById<TextView>(CybebexRes.getResId("callendheader", this, CybebexRes.ResourceTypes.id));
      caldesc = FindViewById<TextView>(CybebexRes.getResId("caldesc", this, CybebexRes.ResourceTypes.id));
      callocation = FindViewById<TextView> (CybebexRes.getResId ("callocation", this, CybebexRes.ResourceTypes.id)); 
      callend = FindViewById<TextView> (CybebexRes.getResId ("callend", this, CybebexRes.ResourceTypes.id)); 

      calattandeesheader.Text = "calattandees".translate();
      callocationheader.Text = "genlocation".translate();
      callendheader.Text = "genmeetingends".translate();

      // Runs after the header lookups above, because CreateCalItemData writes into caldesc,
      // callocation and callend.
      CreateCalItemData(us);  
    }

    private void CreateCalItemData(UserStatus us)
    {
      caldesc.Text = us.Cal_Text; 
      callocation.Text = us.Cal_Location; 
      callend.Text = us.Cal_End; 

      this.ActionBar.Title = us.Cal_subject;
      this.ActionBar.Subtitle = us.Cal_Location;

      // The adapter is created inside OnCreate, so it already exists when OnResume runs and
      // subscribes it to status updates.
      calattadapter = new CalendarAttendeAdapter(this, ConfClass.CreateAttandeListView(us));
      calattandelv.Adapter = calattadapter;
    }

    protected override void OnPause()
    {
      // The null check guards the lifecycle hooks in case OnCreate failed before the adapter was
      // assigned.
      if (calattadapter != null)
      {
        calattadapter.OnPause();
      }
      base.OnPause();
    }

    protected override void OnResume()
    {
      if (calattadapter != null)
      {
        calattadapter.OnResume(); 
      }
      base.OnResume();
    }


    protected void OnAttandeClick(object sender, AdapterView.ItemClickEventArgs e)
    {
      // The position comes straight from the ListView and indexes the adapter's items list
      // directly.
      UserStatus mivi = calattadapter.GetItemAtPosition(e.Position);

      if (mivi != null)
      {
        ColleguePopup.ShowColleguePopup(this, mivi, true, false);
      }
    }
  }
}
