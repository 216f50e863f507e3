/*
 * Lists conversations in a swipe list with a live search box, gives a form screen that checks its
 * fields and sends a menu request, and adapts an array of menus into list rows. In the
 * conversation fragment, each search keystroke or message event reloads the adapter with the
 * current search text. refreshadapter then waits on ConfClass.mre_UpdateMessageCollection and
 * posts NotifyDataSetChanged to the UI thread. Opening a swipe row resets
 * ConfClass.mre_UpdateStatusRow and closing it sets it again. Tapping a conversation fills static
 * Chat fields before starting Chat. FormInput reads static fields that a caller sets before
 * starting it, and writes verified values into ConfClass.CURRENTINPUT before
 * HandleRequest.HandleReq runs.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;

using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using FortySevenDeg.SwipeListView;
using static TeltaLix.MobComm;
using FormItems = Cybebex.FormItems;
using Cybebex;
using GartaTec;
using TeltaLix;

namespace AlleDor
{
	/// <summary>
	/// Fragment that shows conversations; it is its own SearchView listener, so typing in the
	/// search box filters the adapter directly.
	/// </summary>
	[Activity (Label = "MessagesOverview")]			
	public class MessagesOverview : Fragment, SearchView.IOnQueryTextListener
	{
    SwipeListView listView;
    LinearLayout listviewlayout;
    EditText editInvisibleFocusHolder;

    /// <summary>
    /// Progress toast opened when a conversation is tapped; OnPause hides it and drops the
    /// reference.
    /// </summary>
    ProgressDialog pgview;

    SearchView mSearchView;
    /// <summary>
    /// Set in OnCreateView from the inflated view, then cast to Activity for UI-thread dispatch and
    /// used to show message boxes and start Chat.
    /// </summary>
    public static Context context;
    public static MessagesOverview Instance;
    LinearLayout searchBar;
    public MessagesOvAdapter  messoverviewadapter;

    public static int menulevel = 0;
    public static int menuindex = 0;

    /// <summary>
    /// Width in dp that is converted to pixels into leftoffset and passed to the swipe list as its
    /// right offset.
    /// </summary>
    public static int leftoffsetdp = 250;
    public static float leftoffset;

    /// <summary>
    /// Last search query, passed to every UpdateItems call so reloads from message events keep the
    /// user's filter; it starts empty.
    /// </summary>
    string SearchText = String.Empty;

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
      base.OnCreateView(inflater, container, savedInstanceState);
      // Layout and view ids are resolved by name at runtime through CybebexRes rather than through
      // generated resource constants.
      var view = inflater.Inflate(CybebexRes.getResId("MessageOverview", inflater.Context, CybebexRes.ResourceTypes.layout), container, false);
      view.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.BackgroundColorType.Base500));
      Instance = this;

      context = view.Context;

      int actionbarheight = LayoutHelper.FromDp(context,50);
      int txtsize = LayoutHelper.FromSp(context, 15);

      // Hidden EditText that takes focus away from the search field when a back view is clicked
      // and on resume.
      editInvisibleFocusHolder = view.FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", context, CybebexRes.ResourceTypes.id));

      listView = view.FindViewById<SwipeListView>(CybebexRes.getResId("mlistview", context, CybebexRes.ResourceTypes.id));
      
      listView.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.BackgroundColorType.Base500));
      listView.BackViewClicked += HandleBackViewClicked;

      // Single choice mode lets SetItemChecked in the front-view handler mark exactly one row.
      listView.ChoiceMode = ChoiceMode.Single;
      
     
      leftoffset = LayoutHelper.FromDp(context, leftoffsetdp);
      
      listView.SetOffsetRight(leftoffset);
      listView.SetOffsetLeft(0);
      listView.Clickable = true;
      listView.Focusable = true;
      listView.FocusableInTouchMode = true;

      // This later call wins, so the list ends up with the Base600 color rather than the Base500
      // set above.
      listView.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.BackgroundColorType.Base600));

      listView.LastItemListed += delegate(object sender, EventArgs e)
        {
          Logging.WriteLogEntry("LastItemListed");
        };
      
      // Opening and closing rows pause and resume status row updates through
      // ConfClass.mre_UpdateStatusRow.
      listView.ItemOpenStarted += ItemOpenStarted;
      listView.ItemCloseStarted += ItemCloseStarted;
      LayoutHelper.SetListViewDivider(context, listView);

      searchBar = view.FindViewById<LinearLayout>(CybebexRes.getResId("searchBar", context, CybebexRes.ResourceTypes.id));
      
      searchBar = view.FindViewById<LinearLayout>(CybebexRes.getResId("searchBar", context, CybebexRes.ResourceTypes.id));
      searchBar.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.BackgroundColorType.Base500));
      
      // The adapter is created before the search view gets its listener, so OnQueryTextChange
      // finds it set.
      messoverviewadapter = new MessagesOvAdapter(context);
      mSearchView = new SearchView(context);
      searchBar.AddView(mSearchView, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LayoutHelper.FromDp(context, 40)));
      mSearchView.SetQueryHint("gensearch".translate());
      mSearchView.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.BackgroundColorType.Base500));
      // Keeps the search field expanded instead of collapsing it to an icon.
      mSearchView.SetIconifiedByDefault(false);
      mSearchView.SetOnQueryTextListener(this);

      listView.Adapter = messoverviewadapter;
      // Both a plain item click and a front-view click end in HandleListClick.
      listView.ItemClick += this.OnListItemDownloadDemoClick;

      listView.FrontViewClicked += HandleFrontViewClicked;
      
      return view;
    }

    /// <summary>
    /// Closes any other open row, then re-registers SwipeActionClicked with this row's position, so
    /// the swipe buttons act on the row just opened.
    /// </summary>
    void ItemOpenStarted(object sender, SwipeListViewOpenStartedEventArgs e)
    {
        Logging.WriteLogEntry("ItemOpenStarted");
     
        listView.CloseOpenedItems();
        LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked));
        LayoutHelper.SetupSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked), e.Position);
        //stop updating menu
        ConfClass.mre_UpdateStatusRow.Reset();
    }
    void ItemCloseStarted(object sender, SwipeListViewCloseStartedEventArgs e)
    {
        Logging.WriteLogEntry("Closed");
      
        LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked));
        
        ConfClass.mre_UpdateStatusRow.Set();
    }

    /// <summary>
    /// Clears the checked row and resets pressed and selected state on each child; ChildCount
    /// covers only the rows now laid out, not the whole list.
    /// </summary>
    void SetListViewNoitemselected()
    {
      listView.ClearChoices();

      for (int i = 0; i < listView.ChildCount; i++)
      {
        listView.GetChildAt(i).Selected = false;
        listView.GetChildAt(i).Pressed = false;
        listView.GetChildAt(i).RefreshDrawableState();
      }

      listView.RequestLayout();
      listView.RequestFocus();
      
      ConfClass.mre_UpdateStatusRow.Set();
    }


    void BackViewClicked(object sender, SwipeListViewClickedEventArgs e)
    {
      Logging.WriteLogEntry("Backviewclicked");

      listView.CloseOpenedItems();
    }

    /// <summary>
    /// Shared exit path of every swipe action: unregisters the callback, animates the row closed,
    /// unchecks it and lets status updates resume.
    /// </summary>
    void CloseAndRemoveSwipe(int position)
    {
        LayoutHelper.RemoveSwipeCallBack(new LayoutHelper.SwipeCallBack(SwipeActionClicked));

        listView.CloseAnimate(position);
        listView.SetItemChecked(position, false);

        ConfClass.mre_UpdateStatusRow.Set();
    }

    /// <summary>
    /// The type code selects the action, and position indexes the adapter's items as they are when
    /// the button is pressed.
    /// </summary>
    void SwipeActionClicked(int type, int position)
    {
      bool swipeexecuted = true;
      string errmsg = string.Empty;
      Conversation sr = messoverviewadapter.items[position];
      switch (type)
      {
          case 1:
           
            // hide is the opposite of the current flag: a visible conversation (hidden false) gets
            // the clear prompt and is hidden, and a hidden one gets the unhide prompt.
            bool hide = !sr.hidden;
            string dialogtext = "clearconversation".translate();
            if (!hide)
            {
              dialogtext = "unhideconversation".translate();
            }
            MessageBox.YesNo(AndroidHelpers.mainactivity, AndroidHelpers.mainactivity.LayoutInflater,
              new EventHandler(delegate
              {
                // Only the yes handler closes the row and reloads with the current filter; the no
                // handler is empty, so the row stays open.
                sr.SetAllMessagesInConversationHidden(sr.conversationid, hide);
                CloseAndRemoveSwipe(position);
                messoverviewadapter.UpdateItems(SearchText);
                refreshadapter();
                listView.RefreshDrawableState();
              }), 
              new EventHandler(delegate{}),
              dialogtext, "chatbubbles");
         
            break;

          // Type 10 only closes the row.
          case 10:
            CloseAndRemoveSwipe(position);
            break;

        // Any other type closes the row and reports the error text on the UI thread below.
        default:
            CloseAndRemoveSwipe(position);
            errmsg = "Unknonw swipeaction";
            swipeexecuted = false;
            break;
        }
      if (!swipeexecuted)
      {
        MRunOnUiThread.Run((Activity)context, new Action(() => MessageBox.Show(context, errmsg)), "MessageOverviewAdapter SwipeActionClicked");
      }
      listView.RefreshDrawableState();
    }

    /// <summary>
    /// Marks the tapped row as checked before opening its chat.
    /// </summary>
    void HandleFrontViewClicked(object sender, SwipeListViewClickedEventArgs e)
    {
      listView.SetItemChecked(e.Position, true);

      HandleListClick(e.Position);
    }

    void HandleBackViewClicked(object sender, SwipeListViewClickedEventArgs e)
    {
        Logging.WriteLogEntry("HandleBackViewClicked");
       
        Logging.WriteLogEntry("Backviewclicked");

        listView.CloseOpenedItems();
          // InputTypes.Null gives the focus holder no text input type while it takes focus from
          // the search field.
          editInvisibleFocusHolder.InputType = InputTypes.Null;
          editInvisibleFocusHolder.RequestFocus();

     
    }

    /// <summary>
    /// Positions arrive in reverse sorted order, so removing the highest first keeps lower ones
    /// valid: for 5 and 2, removing 5 leaves index 2 unchanged.
    /// </summary>
    void HandleDismissed(object sender, SwipeListViewDismissedEventArgs e)
    {
      foreach (int position in e.ReverseSortedPositions)
      {
        messoverviewadapter.RemoveView(position);
      }
    }

    /// <summary>
    /// Returning false leaves submit to the SearchView's default handling; filtering already
    /// happens on each text change.
    /// </summary>
    public bool OnQueryTextSubmit(string query)
    {
        Logging.WriteLogEntry("Messageoverview OnQueryTextSubmit", 0, true);
        return false;
    }

    /// <summary>
    /// Stores the text, reloads the adapter with it and requests a redraw; returning true marks the
    /// change as handled.
    /// </summary>
    public bool OnQueryTextChange(string newText)
    {
        this.SearchText = newText;
        messoverviewadapter.UpdateItems(this.SearchText);
        refreshadapter();
      
      return true;
    }

    /// <summary>
    /// Reloads with the current filter when a message's hide state changes; the null check covers
    /// calls before OnCreateView.
    /// </summary>
    void HideMessageChanged()
    {
        if (this.messoverviewadapter != null)
        {
          this.messoverviewadapter.UpdateItems(this.SearchText);
        }
    }

     /// <summary>
     /// WaitOne blocks up to 10000 ms for the collection event and then goes on even if it was
     /// never set, so the reload always runs.
     /// </summary>
     void MessageIndicationReceived(UserStatus userstatus, int index)
    {
        ConfClass.mre_UpdateMessageCollection.WaitOne(10000);
        if (this.messoverviewadapter != null)
        {
          this.messoverviewadapter.UpdateItems(this.SearchText);
        }
    }
     /// <summary>
     /// Waits on the same event, then posts NotifyDataSetChanged to the UI thread; the inner catch
     /// logs failures of the notify itself, the outer one failures while posting it.
     /// </summary>
     void refreshadapter()
     {
       ConfClass.mre_UpdateMessageCollection.WaitOne(10000);
        try
        {
           MRunOnUiThread.Run((Activity)context, new Action(() =>
           {
             try
             {
               this.messoverviewadapter.NotifyDataSetChanged();
             }
             catch (Exception ex)
             {
                 Logging.WriteLogEntry(ex, "MessagesOverview refreshadapter messoverviewadapter.NotifyDataSetChanged()", 0, true);
             }
           }), "MessagesOverview refreshadapter messoverviewadapter.NotifyDataSetChanged()");
        }
        catch (Exception ex)
        {
            Logging.WriteLogEntry(ex, "MessagesOverview refreshadapter", 0, true);
        }
    }

    /// <summary>
    /// The earlier flag is ignored; any received message reloads the adapter with the current
    /// filter.
    /// </summary>
    void MessageReceived(bool earlier)
    {
        ConfClass.mre_UpdateMessageCollection.WaitOne(10000);
        if (this.messoverviewadapter != null)
        {
          this.messoverviewadapter.UpdateItems(this.SearchText);
        }
    }

    /// <summary>
    /// Handlers added here to static events must be removed in OnPause, or a paused fragment keeps
    /// reacting and each resume adds another copy.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
      
      if (this.messoverviewadapter != null)
      {
        this.messoverviewadapter.OnResume();
        this.messoverviewadapter.refreshadaptercallback += refreshadapter;
        this.messoverviewadapter.UpdateItems(this.SearchText);
      }

      //Only for the active activity
      StatusDataHandler.onMessageIndicationReceived += this.MessageIndicationReceived;
      MainActivityHelper.HandleHideUnHideMessageCallBack += this.HideMessageChanged;
      IpEvvorio.onMessageReceived += this.MessageReceived;

      listView.RequestFocus();
      
      // Sets the collection event so the waits in the handlers and in refreshadapter don't time
      // out.
      ConfClass.mre_UpdateMessageCollection.Set();
    }

    /// <summary>
    /// Mirrors OnResume: stops the adapter, removes every handler added there and sets the
    /// collection event.
    /// </summary>
    public override void OnPause()
    {
        base.OnPause();
        //fix a bug that hangs around after returning to homescreen.
        if (this.pgview != null)
        {
          this.pgview.Hide();
          this.pgview = null;
        }

        messoverviewadapter.OnPause();
        messoverviewadapter.refreshadaptercallback -= refreshadapter;
        //Only for the active activity
        StatusDataHandler.onMessageIndicationReceived -= this.MessageIndicationReceived;
        MainActivityHelper.HandleHideUnHideMessageCallBack -= this.HideMessageChanged;
        IpEvvorio.onMessageReceived -= this.MessageReceived;

        ConfClass.mre_UpdateMessageCollection.Set();
    }

    /// <summary>
    /// Shows a progress toast, fills the static Chat fields from the tapped conversation, then
    /// starts the Chat activity.
    /// </summary>
    void HandleListClick(int position)
    {
      pgview = MessageBox.ToastProgress(context, true, 8000);
      pgview.Show();
     
      Conversation sr = messoverviewadapter.items[position];
      // A nonzero groupid opens a group chat, and Chat.us is cleared.
      if (sr.groupid != 0)
      {
        //Switch to group chat
        Chat.chatgroup = sr.groupid;
        Chat.us = null;
      }
      else
      {
        bool updatestatusfromsql = false;
        // A one-to-one chat looks for the partner in the local colleague list first and asks
        // ConfClass.GetRemoteUserStatus only if none is found.
        Chat.us = StatusDataHandler.colleguesstatus.GetStatusByMainUserid(sr.userids);

        if (Chat.us == null)
        {
          updatestatusfromsql = true;
          Chat.us = ConfClass.GetRemoteUserStatus(sr.userids);
        }

        //no name and no status in db
        if (Chat.us == null)
        {
          Chat.us = ConfClass.GetRemoteUserStatus(sr.userids);
          Chat.us = new UserStatus();
          Chat.us.Name = sr.desc;
          Chat.us.userid = sr.userids;
          Chat.us.Available = ((int)ConfClass.userState.notfound).ToString();
        }
        else if (updatestatusfromsql)
        {
           // A status that came from the remote lookup is added to the local list, so the next tap
           // finds it there.
           StatusDataHandler.colleguesstatus.AddAndSort(Chat.us);
        }
      }

      Intent i = new Intent(context, typeof(Chat));
      context.StartActivity(i);
    }
    protected void OnListItemDownloadDemoClick(object sender, AdapterView.ItemClickEventArgs e)
    {
      HandleListClick(e.Position);
    }

	}


  /// <summary>
  /// Builds a form for the static FormInput.menu, checks each field on send and runs the menu's
  /// request. Callers set menu, title, subtitle and iconresource before starting it.
  /// </summary>
  [Activity(Theme = "@style/AppThemeDay",Label = "FormInput")]
  public class FormInput : Activity
  {
    public static ClientMenu.menu[] currentmenudata;
    public static int menulevel;
    public static int menuindex;
    public static string title;
    public static string subtitle;
    public static int iconresource;
    public static Context context;
    public static FormInput Instance;
    public static ClientMenu.menu menu;
    EditText editInvisibleFocusHolder;
    
    LinearLayout layfi;

    public static bool backupcmd = false;

    /// <summary>
    /// Empties the field, then opens ContactPicker with the form item id as an extra so
    /// OnActivityResult can find the field again; the picker is set up through its static fields.
    /// </summary>
    public void cpickerreq(FormItems.FormItemTag fmtag, int id, int contactpickerfilter)
    {
      fmtag.value = "";
      Intent formInput = new Intent(this, typeof(ContactPicker));
      formInput.PutExtra("formitemid", id.ToString());
     
      ContactPicker.title = fmtag.fm.str_resource.translate();
      ContactPicker.subtitle = "";
      ContactPicker.iconresid = FormInput.iconresource;
      ContactPicker.ContactFilterType = contactpickerfilter;
      StartActivityForResult(formInput, LayoutHelper.GUIRequestCodes.ContactPicker);
    }

    protected override void OnCreate(Bundle savedInstanceState)
    {
        // The events are static, so removing before adding keeps a single handler when the
        // activity is created again.
        HandleRequest.HandleReqCallBack -= HandleReqCallBack;
        HandleRequest.HandleWebViewCallBack -= HandleWebViewCallBack;

        HandleRequest.HandleReqCallBack += HandleReqCallBack;
        HandleRequest.HandleWebViewCallBack += HandleWebViewCallBack;


        base.OnCreate(savedInstanceState);
        LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
        if (this.ActionBar != null)
        {
          this.ActionBar.SetBackgroundDrawable(LayoutHelper.viewbackgrounddrawable);
        }
        SetContentView(CybebexRes.getResId("FormInput", this, CybebexRes.ResourceTypes.layout));

        layfi = FindViewById<LinearLayout>(CybebexRes.getResId("linearLayoutfi", this, CybebexRes.ResourceTypes.id));
        Button buttonSend = FindViewById<Button>(CybebexRes.getResId("fbuttonsend", this, CybebexRes.ResourceTypes.id));
        // Adds one view per form item of FormInput.menu to layfi; the send button is passed along
        // too.
        FormItems.AddFormItems(this, ref layfi, FormInput.menu, false, false, buttonSend);
        Button buttonCancel = FindViewById<Button>(CybebexRes.getResId("fbuttoncancel", this, CybebexRes.ResourceTypes.id));
      
        buttonSend.Text = "gendefaultsend".translate();
        buttonCancel.Text = "gendefaultcancel".translate();
      
        RequestedOrientation = Android.Content.PM.ScreenOrientation.SensorPortrait;
        if (this.ActionBar != null)
        {
          this.ActionBar.SetLogo(FormInput.iconresource);
          this.ActionBar.Title = FormInput.title;
          this.ActionBar.Subtitle = FormInput.subtitle;
        }

        editInvisibleFocusHolder = FindViewById<EditText>(CybebexRes.getResId("editInvisibleFocusHolder", this, CybebexRes.ResourceTypes.id));
      
        buttonSend.Click += delegate
        {
          ConfClass.ClearFormItemInputs();

          // j counts only tagged views, so CURRENTINPUT is packed in view order: tagged views at
          // children 2 and 4 land in slots 0 and 1.
          int j = 0 ;

          // The loop starts at child 1, so the first child of layfi is never verified or stored.
          for (int i = 1; i < layfi.ChildCount; i++)
          {
             View v = layfi.GetChildAt(i);
             if (v.Tag != null)
             {
              string verifyerrmsg = string.Empty;
              if (LoadMenu.VerifyField(((FormItems.FormItemTag)v.Tag).fm, ((FormItems.FormItemTag)v.Tag).value, ref verifyerrmsg))
              {
                v.SetBackgroundColor(Color.White);
                // Phone-type values pass through HandleRequest.FixNumber before they are stored.
                if (((FormItems.FormItemTag)v.Tag).fm.type.Equals("ContactNumber") || ((FormItems.FormItemTag)v.Tag).fm.type.Equals("PhoneNumber"))
                {
                  //Remember the contacrs have been saved initialy with prefix (see InfoRow) when countryprefixes where not known
                  //If a contact has been selected from Contactpicker, it will not get the countryprefix, also in the original .Phone, so need to replace
                  ConfClass.CURRENTINPUT[j] = HandleRequest.FixNumber(((FormItems.FormItemTag)v.Tag).fm.type, ((FormItems.FormItemTag)v.Tag).value, true);
                }
                else
                {
                  ConfClass.CURRENTINPUT[j] = ((FormItems.FormItemTag)v.Tag).value;
                }

                j = j + 1;
              }
              else
              {
                // The first failing field clears all stored inputs, turns red, takes focus and
                // shows the error as hint; return keeps the form open and sends nothing.
                ConfClass.ClearFormItemInputs();
                //Verify not OK - Change Background to red / and do not continue
                v.SetBackgroundColor(Color.Red);
                v.RequestFocus();
                if (v is EditText)
                {
                  ((EditText)v).Hint = verifyerrmsg;
                }
                return;
              }
            }
          }

          // The webview check is passed on because doHandleRequest uses it to decide whether a
          // preset rule is deactivated.
          bool iswebview = HandleRequest.isWebViewAction(FormInput.menu);
          doHandleRequest(ref FormInput.menu, iswebview);
          //this is needed for overlay pur from mapbuttonactions. because FormInput stays alive
          FormInput.menu.Active = false;

          this.Finish();
        };

        buttonCancel.Click += delegate
        {
          this.Finish();
        };
    }

    /// <summary>
    /// Runs the request and returns menuname and menuresponse to the caller; the response must be
    /// exactly "OK" for Result.Ok, and any other text is shown to the user with Result.Canceled.
    /// </summary>
    public void doHandleRequest(ref ClientMenu.menu menu, bool iswebview)
    {
      //flag for commandcallback from QikRule 
      bool CmdCallBack = false;
      // QikRule menus ask HandleReq for a command callback.
      if (LoadMenu.isQikRuleMenu(menu))
      {
        CmdCallBack = true;
      }

      Intent returnintent = new Intent();
      returnintent.PutExtra("menuname", menu.name);

      string resp = HandleRequest.HandleReq(ref menu, false, false, false, CmdCallBack);
      returnintent.PutExtra("menuresponse", resp);

      if (!resp.Equals("OK"))
      {
        SetResult(Result.Canceled, returnintent);
        RunOnUiThread(new Action(() => MessageBox.Show(context, resp)));
      }
      else
      {
        SetResult(Result.Ok, returnintent);

        Console.WriteLine(menu.name);

        // After success a QikRule menu is always deactivated; a preset rule menu is deactivated
        // only when it is not a webview action.
        if (LoadMenu.isQikRuleMenu(menu))
        {
          menu.Active = false;
        }
        else if (menu.presetrule == 1 && !(iswebview))
        {
          menu.Active = false;
        }
   
      }
    }

    /// <summary>
    /// Finds the form field by the id sent with the picker request and writes the chosen number
    /// into both its tag value and its text.
    /// </summary>
    void SetValueFromContactPicker(UserStatus us ,string id, bool multiple)
    {
        // Get the formitem in creation.
        View v = layfi.FindViewById(id.ToInt());
        if (v != null && (us != null || multiple))
        {
          if (multiple)
          {
            // Each selected user appends a comma and a number; cpickerreq emptied the value, so
            // picking a and b gives ",a,b".
            foreach (UserStatus multus in ContactPicker.usersselected.Values)
            {
              ((FormItems.FormItemTag)((EditText)v).Tag).value = ((FormItems.FormItemTag)((EditText)v).Tag).value + "," + multus.selectedphonenumber;
              ((EditText)v).Text = ((EditText)v).Text + "," + multus.selectedphonenumber;
            }
          }
          else
          {
            ((FormItems.FormItemTag)((EditText)v).Tag).value = us.selectedphonenumber;
            ((EditText)v).Text = us.selectedphonenumber;
          }
        }
     }

    /// <summary>
    /// The contact picker hook is active only while this activity is in the foreground.
    /// </summary>
    protected override void OnPause()
    {
      base.OnPause();
      FormItems.contactpickerrequired -=this.cpickerreq;
    }

    protected override void OnResume()
    {
      base.OnResume();
      
      // Moves focus to the hidden field so no form field has focus when the screen shows.
      editInvisibleFocusHolder.InputType = InputTypes.Null;
      editInvisibleFocusHolder.RequestFocus();

      FormItems.contactpickerrequired +=this.cpickerreq;
    
    }


     protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
     {
        base.OnActivityResult(requestCode, resultCode, data);

        // Only a successful result for the ContactPicker request code is handled; other results
        // just go to the base class.
        if (resultCode == Result.Ok && requestCode == LayoutHelper.GUIRequestCodes.ContactPicker)
        {
          // Extract name value from result extras.
          string id = data.GetStringExtra("formitemid");
          string position = data.GetStringExtra("collegueposition");
          string multiple = data.GetStringExtra("collegusemultiple");

          if (position != null)
          {
            // The position arrives as a string extra and indexes the picker adapter's current
            // items. A hunt group comes back with an empty position and only its number.
            int colpos = data.GetStringExtra("collegueposition").ToInt();
            UserStatus us = position == "" ? new UserStatus { selectedphonenumber = data.GetStringExtra("phonenumber") } : Collegues.contactpickeradapter.GetItemAtPosition(colpos);
            SetValueFromContactPicker(us, id, false);
          }
          else if (multiple != null && ContactPicker.usersselected != null && ContactPicker.usersselected.Count > 0)
          {
            // Shows the number of selected users before their numbers are appended.
            MessageBox.Show(context, ContactPicker.usersselected.Count.ToString());
            SetValueFromContactPicker(null, id, true);
          }
        }   
     }

    private bool VerifyFormValue(FormItems.FormItemTag fmtag)
    {
      return true;
    }

    private void HandleWebViewCallBack(ClientMenu.menu m)
    {
      MessageBox.Show(context, "Handle webview for: " + m.str_resource.translate());
    }

    private void HandleReqCallBack(string errmsg)
    {
      MessageBox.Show(context, errmsg);
    }
  }

  /// <summary>
  /// Adapter over a fixed menu array; each row's id is its position, and Count is the array length.
  /// </summary>
  public class FormInputAdapter : BaseAdapter<ClientMenu.menu>, ICybebexDataSoource
  {
    ClientMenu.menu[] items;
    Activity context;

    public void OnResume()
    {
    }

    public void OnPause()
    {
    }

    public FormInputAdapter(Activity context, ClientMenu.menu[] items) : base()
    {
      this.context = context;
      this.items = items;
    }
    public override long GetItemId(int position)
    {
      return position;
    }
    public override ClientMenu.menu this[int position]
    {
      get { return items[position]; }
    }
    public override int Count
    {
      get { return items.Count(); }
    }




    /// <summary>
    /// Reuses convertView when given, otherwise inflates a new row, then sets the translated text
    /// and the drawable found by the menu's image resource name.
    /// </summary>
    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      ClientMenu.menu item = items[position];

      View view = convertView;
      if (view == null) // no view to re-use, create new
        view = context.LayoutInflater.Inflate(CybebexRes.getResId("DemoDownloadRow", context, CybebexRes.ResourceTypes.layout), null);

      view.FindViewById<TextView>(CybebexRes.getResId("Text1", context, CybebexRes.ResourceTypes.id)).Text = item.str_resource.translate();
      int id = CybebexRes.getResId(item.img_resource, context, "drawable");
      view.FindViewById<ImageView>(CybebexRes.getResId("Image", context, CybebexRes.ResourceTypes.id)).SetImageResource(id);

      return view;
    }
  }

}
