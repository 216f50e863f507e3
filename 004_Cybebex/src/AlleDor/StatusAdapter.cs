/*
 * Supplies the rows of a user's status list to an Android list view. Each call to GetView inflates
 * a fresh row. The layout depends on whether the shown status is the user's own or a colleague's.
 * A Messagestatus row shows its device name and status bar, while other rows show their
 * description text. In the colleague view, rows not marked clickable are disabled and made
 * transparent. Rows of the user's own status get swipe handling.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using Android.App; 
using Android.Content; 
using Android.Util; 
using Android.Views; 
using Android.Widget; 
using static TeltaLix.MobComm;

using TeltaLix;

using Cybebex;

namespace AlleDor
{
public class StatusAdapter : BaseAdapter<StatusRow>,ICybebexDataSoource
{
/// <summary>
/// Public and used directly by the indexer and GetView. A null list makes Count return 0.
/// </summary>
public List<TeltaLix.MobComm.StatusRow> items;
private Activity context;
/// <summary>
/// Whose status the rows describe. MyStatus picks the row layout and whether rows are clickable.
/// </summary>
public UserStatus us;

	#region ICybebexDataSoource implementation
	public void OnResume ()
	{
	}
	public void OnPause ()
	{
	}

	#endregion
	public delegate void RefreshAdapter();
	public event RefreshAdapter refreshadaptercallback;

	public delegate void CommandError(string errmsg);
	public event CommandError commanderror;

	public StatusAdapter(Activity context,List<StatusRow> items,UserStatus _us) : base()
	{
		this.context = context;
		this.items = items;
		this.us = _us;
	}

	#region implemented abstract members of BaseAdapter

	/// <summary>
	/// The row position doubles as its id.
	/// </summary>
	public override long GetItemId (int position)
	{
		return position;
	}

	public override StatusRow this [int position] {
		get {
			return items[position];
		}
	}

	public override int Count {
		get {
			if(items == null)
				return 0;
			return items.Count();
		}
	}

	/// <summary>
	/// In a colleague's view, this removes the click effect and listener from rows not flagged
	/// clickableincollegueview. Rows of the user's own status get the swipe cell setup.
	/// </summary>
	private void CheckNoClickable(View view ,ViewGroup parent,StatusRow sr)
	{
		if (!us.MyStatus && !sr.clickableincollegueview)
		{
			View v1 = view.FindViewById<FrameLayout>(CybebexRes.getResId("statuswrapper", context, CybebexRes.ResourceTypes.id));
			view.Enabled = false;
			v1.Enabled = false;
			view.SetBackgroundColor(Android.Graphics.Color.Transparent);
			v1.SetBackgroundColor(Android.Graphics.Color.Transparent);
			view.SetOnClickListener((Android.Views.View.IOnClickListener)null);
		}
		else
		{
			if(us.MyStatus)
				LayoutHelper.SetupSwipeCell(context,view,(int)LayoutHelper.LayoutTypes.statustype,sr);
		}
	}

	public override View GetView (int position, View convertView, ViewGroup parent)
	{

		// get the item for the position
		StatusRow item = items[position];
		View view = convertView;
		LinearLayout ll;

		// A new view is inflated on every call, even when convertView is given.
		if(us.MyStatus)
			view = context.LayoutInflater.Inflate(CybebexRes.getResId("StatusRow", context, CybebexRes.ResourceTypes.layout), null);
		else
			view = context.LayoutInflater.Inflate(CybebexRes.getResId("StatusRowc", context, CybebexRes.ResourceTypes.layout), null);

		view.LayoutParameters =  new Android.Widget.AbsListView.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
		// remove rippleddrawable clickeffect when not in editmode 
		CheckNoClickable(view, parent, item);

		TextView tvdescription = view.FindViewById<TextView>(CybebexRes.getResId("totalmessages", context, CybebexRes.ResourceTypes.id));
		TextView tvdescriptionpara = view.FindViewById<TextView>(CybebexRes.getResId("prestext", context, CybebexRes.ResourceTypes.id));
		TextView tvdevice = view.FindViewById<TextView>(CybebexRes.getResId("devicetext", context, CybebexRes.ResourceTypes.id));
		ll = view.FindViewById<LinearLayout>(CybebexRes.getResId("devicelayout", context, CybebexRes.ResourceTypes.id));
		LinearLayout llddevice = view.FindViewById<LinearLayout>(CybebexRes.getResId("lineardevices", context, CybebexRes.ResourceTypes.id));

		ImageView presimage =  view.FindViewById<ImageView>(CybebexRes.getResId("presimage", context, CybebexRes.ResourceTypes.id));

		LinearLayout ava = view.FindViewById<LinearLayout>(CybebexRes.getResId("avline", context, CybebexRes.ResourceTypes.id));

		// The availability bar color is derived from the row's status type and the user's
		// availability and its reason.
		ava.SetBackgroundColor(LayoutHelper.AvailaBilityColorStatusRow(item.statustype,us.AvailableReason,us.Available.ToInt())); 


		string imageres =  StatusRowTypes.AvailableStatusImages(item.statustype,us,(int)DeviceTypes.devicetypes.mobile,item.MDevice);
		// An empty image name leaves the layout's default image in place.
		if(!imageres.Equals(""))
			presimage.SetImageResource(CybebexRes.getResId(imageres, context, CybebexRes.ResourceTypes.drawable));

		string mess=string.Empty;
		// The message count line is optional in the layout, so it is null-checked. It is shown
		// only when MessageIndicator supplies text.
		if(tvdescription !=null)
		{
			if(StatusRowTypes.MessageIndicator(item,us,ref mess))
			{
				tvdescription.Visibility = ViewStates.Visible;
				tvdescription.Text = mess;
			}
			else
				tvdescription.Visibility = ViewStates.Gone;
		}

		if(item.statustype != (int)StatusRowTypes.Typeofstatus.Messagestatus)
		{
			tvdescriptionpara.Visibility = ViewStates.Visible;
			// The description and its parameter are joined by one space and trimmed, so a missing
			// part leaves no stray space.
			tvdescriptionpara.Text = (item.desc + " " + item.descpara).Trim();
			llddevice.Visibility = ViewStates.Gone;
		}
		else
		{
			llddevice.Visibility = ViewStates.Visible;
			tvdescriptionpara.Visibility = ViewStates.Gone;
			// Messagestatus rows show their device name and a 30-unit status bar instead of the
			// description text.
			tvdevice.Text = item.MDevice.DeviceName;
			AndroidHelpers.SetStatusBar(context,item.us,ll,null,
				(int)DeviceTypes.devicetypes.mobile,item.MDevice,30);
			
		}

		return view;
	}



	#endregion


}
}
