/*
 * Builds Android form views from the formitem entries of a menu's action and keeps each entered
 * value on the created view. AddFormItems stacks each label and its input views vertically.
 * AddEditFormItems adds a themed header and places each label beside its inputs in a horizontal
 * row. Both pass a running id to GetFormItems, which picks widgets by the item's type string and,
 * in edit mode, preloads them from configuration keyed by the item name without its first
 * character. Each input view carries a FormItemTag whose value field is rewritten by event
 * handlers as the user edits, so entered values can be read back from the views' tags. Spinner
 * choices come from getFormPickerData and are drawn by FormPickerAdapter using the static resource
 * id fields, which must hold valid ids before any spinner is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;
using static GartaTec.ClientMenu;
using Android.Graphics.Drawables;
using Android.Graphics;
using CybebexRes = Cybebex.CybebexRes;
using Android.Content;
using GartaTec;
using TeltaLix;
using Android.App;
using Android.Text;
using Android.Views;
using Java.Lang;
using Color = Android.Graphics.Color;


namespace Cybebex
{
    /// <summary>
    /// Only static helpers and nested types. The shared state is the resource id fields and the
    /// contact picker event below, so every form built in the process uses the same values.
    /// </summary>
    public static class FormItems
    {

        /// <summary>
        /// Image resource ids that getFormPickerData passes as the icon of each picker entry. They
        /// default to zero and are read when a list is built, so they must be assigned before any
        /// picker is created.
        /// </summary>
        public static int res_locprec;
        public static int res_sectile_overview;
        public static int res_sectile_dialextension;
        public static int res_sectile_chat;
        public static int res_sectile_dialmobile;
        public static int res_sectile_email;
        public static int res_sectile_position;
        public static int res_call;
        public static int res_group;
        public static int res_egendef;
        /// <summary>
        /// Row layout inflated by FormPickerAdapter for both the closed spinner and its drop-down.
        /// It must contain the views whose ids are in res_chatitemdesc and res_chatitemicon,
        /// because GetCustomView looks them up by those ids.
        /// </summary>
        public static int res_layout_ChatItemRow;
        public static int res_chatitemdesc;
        public static int res_chatitemicon;
        public static int res_time;
        public static int res_date;
        /// <summary>
        /// A contact picker request carries the tag of the EditText to fill, that EditText's id,
        /// and a filter code: 1 from the ContactNumber button and 5 from the Extension buttons.
        /// </summary>
        public delegate void ContactPickerDelegate(FormItemTag fmtag,int id, int contactpickerfilter);

        /// <summary>
        /// Raised from button clicks built in GetFormItems, and with no subscriber those buttons do
        /// nothing. The handler receives the very tag object on the view, so setting fmtag.value
        /// changes the value the form reports.
        /// </summary>
        public static event ContactPickerDelegate contactpickerrequired;


        /// <summary>
        /// Lays out a form vertically. For each form item it adds a small label, then every view
        /// GetFormItems returns, each at MATCH_PARENT (-1) width and height. The label is passed on
        /// so Time and Date items can hide it and build their own label row. The layout is only
        /// added to and never replaced, even though it is passed by ref.
        /// </summary>
        public static void AddFormItems(Context context, ref LinearLayout linearLayout, menu item,bool edit = false, bool backupcmd = false,Button sendbutton = null)
        {
            // View ids start at 200 and rise by one per form item, so the third item's input views
            // get id 202. Every view of one item that sets an Id shares that number.
            int id = 200;
            foreach (menuActionFormitem fi in item.action.formitem)
            {

                TextView infotextf = new TextView(context) { Text = fi.str_resource.translate() };
                // A long press on the label shows the item's translated info text as a tip
                // anchored to the label.
                infotextf.LongClick += (sender, e) => MessageBox.InfoTip(context, fi.infotext.translate(), infotextf);
                infotextf.SetTextAppearance(context, Android.Resource.Style.TextAppearanceSmall);
                linearLayout.AddView(infotextf, new ViewGroup.LayoutParams(-1, -1));
                // The send button is forwarded, so a Time or Date preset chosen here can submit
                // the form at once.
                foreach (View v in GetFormItems(fi, item, context, id, edit, backupcmd, infotextf, sendbutton))
                {
                    linearLayout.AddView(v, new ViewGroup.LayoutParams(-1, -1));
                }

                id++;
            }

        }
        /// <summary>
        /// Each theme colour reads the LIGHTTHEME flag on every call, so a changed setting shows in
        /// forms built afterwards. With the light theme the header is dark gray with white text;
        /// otherwise it is light gray with black text.
        /// </summary>
        public static Color GetHeaderBackgroundColor()
        {
            if (StringExtensions.GetConfBool("LIGHTTHEME"))
            {
                return Color.DarkGray;
            }
            else
            {
                return Color.LightGray;

            }
        }


        public static Color GetHeaderTextColor()
        {
            if (StringExtensions.GetConfBool("LIGHTTHEME"))
            {
                return Color.White;
            }
            else
            {
                return Color.Black;

            }

        }

        /// <summary>
        /// Label and input text is black on the light theme and white otherwise.
        /// GetFormItemBackColor returns the opposite colour, so the text always contrasts with its
        /// background.
        /// </summary>
        public static Color GetFormItemTextColor()
        {
            if (StringExtensions.GetConfBool("LIGHTTHEME"))
            {
                return Color.Black;
            }
            else
            {
                return Color.White;

            }
        }
        public static Color GetFormItemBackColor()
        {
            if (StringExtensions.GetConfBool("LIGHTTHEME"))
            {
                return Color.White;
            }
            else
            {
                return Color.Black;

            }
        }
        /// <summary>
        /// Builds an edit form: a large header with the menu's translated title, then one
        /// horizontal row per form item holding its label and views. No send button is passed on,
        /// so Time and Date presets here only update tags and never submit.
        /// </summary>
        public static void AddEditFormItems(Context context, ref LinearLayout linearLayout, menu item, bool edit = false, bool backupcmd = false)
        {
            TextView infotext = new TextView(context) { Text = item.str_resource.translate() };
            infotext.SetTextAppearance(context, Android.Resource.Style.TextAppearanceLarge);
            infotext.SetBackgroundColor(GetHeaderBackgroundColor());
            infotext.SetTextColor(FormItems.GetHeaderTextColor());
            // The extra top padding separates the header from any content above it. A long press
            // on the header shows the whole menu's info text in a message box.
            infotext.SetPadding(1, 30, 1, 10);
            infotext.LongClick += (sender, e) => MessageBox.Show(context, item.infotext.translate());
            linearLayout.AddView(infotext, new LinearLayout.LayoutParams(-1, -1));
            // Uses the same numbering as AddFormItems, so an item gets the same view id in both
            // layouts.
            int id = 200;

            foreach (menuActionFormitem fi in item.action.formitem)
            {
                TextView formitemlabel = new TextView(context) { Text = fi.str_resource.translate() };
                LinearLayout linearLayoutFormitem = new LinearLayout(context);
                linearLayoutFormitem.Orientation = Android.Widget.Orientation.Horizontal;
                linearLayoutFormitem.LayoutParameters = new LinearLayout.LayoutParams(-1, -1);
                // With a WeightSum of 1, the label at width 0 and weight 0.5 takes half the row.
                // Each returned view is also added at weight 0.5.
                linearLayoutFormitem.WeightSum = 1;
                formitemlabel.SetTextAppearance(context, 16974259);
                formitemlabel.SetBackgroundColor(GetFormItemBackColor());
                formitemlabel.SetTextColor(GetFormItemTextColor());
                linearLayoutFormitem.AddView(formitemlabel, new LinearLayout.LayoutParams(0, -1, .5f));
                formitemlabel.LongClick += (sender, e) => MessageBox.Show(context, fi.infotext.translate());
                // Passing the label lets Time and Date items hide it and insert their own label
                // and spinner row among the returned views.
                List<View> formitems = GetFormItems(fi, item, context, id, edit, backupcmd, formitemlabel, null);
                linearLayoutFormitem.Focusable = true;
                foreach (View v in formitems)
                {
                    v.Focusable = true;
                    // The check compares exact types, so only plain EditText widgets get the theme
                    // background here. Spinners and pickers keep the background GetFormItems set,
                    // and the toggle and image buttons keep their default.
                    if (v.GetType() == typeof(EditText))
                    {
                        v.SetBackgroundColor(GetFormItemBackColor());
                    }

                    linearLayoutFormitem.AddView(v, new LinearLayout.LayoutParams(0, -1, .5f));
                }
                id++;
                // The row is added to the form only after all its views are in place.
                linearLayout.AddView(linearLayoutFormitem, new LinearLayout.LayoutParams(-1, -1));
            }


        }


        /// <summary>
        /// Creates the widgets for one form item and returns them in display order; an unknown type
        /// returns an empty list. Each input widget gets a FormItemTag so its current value can be
        /// read from the view. menu.action.ct equal to "1" and backupcmd are passed through to the
        /// time and date formatting. formitemlabel and buttonsend are optional; only the Time and
        /// Date types use them.
        /// </summary>
        public static List<View> GetFormItems(menuActionFormitem fm, menu menu, Context context, int id, bool edit = false, bool backupcmd = false, TextView formitemlabel = null, Button buttonsend = null)
        {
            List<View> views = new List<View>();
            string currentvalue = "";
            // In edit mode the stored value is looked up under the item name minus its first
            // character, so "_LOCATIONPREC" reads "LOCATIONPREC". An empty name makes Substring
            // throw. Outside edit mode every item starts from an empty string.
            if (edit)
                currentvalue = ConfClass.GetConfString(fm.name.Substring(1));
            // Type strings are matched exactly and case-sensitively.
            switch (fm.type)
            {
                case "Number":
                case "GroupNumber":
                case "PhoneNumber":
                case "Debug":
                case "Input":
                case "ChatText":
                case "InputMenuText":
                case "ContactNumber":
                case "Extension":
                case "ExtensionNumber":
                    // All the text-like types share one EditText. The type only changes the
                    // keyboard class and adds picker buttons or a group spinner.
                    var vi = new EditText(context); vi.Id = id;
                    vi.InputType = InputTypes.ClassText;
                    // Phone-number types get the phone keyboard class, Number and GroupNumber the
                    // numeric class, and the rest plain text.
                    if (fm.type == "Extension" || fm.type == "ExtensionNumber" || fm.type == "ContactNumber" || fm.type == "PhoneNumber")
                    {
                        vi.InputType = InputTypes.ClassPhone;

                    }
                    else if (fm.type == "Number" || fm.type == "GroupNumber")
                    {
                        vi.InputType = InputTypes.ClassNumber;

                    }
                    else
                    {
                        vi.InputType = InputTypes.ClassText;
                    }
                    vi.Tag = new FormItemTag(fm, currentvalue);
                    // Every text change copies the text into the tag. For ChatText the stored
                    // value is MobComm.ToHex of the text, so a ChatText tag holds hex, not the
                    // typed characters.
                    vi.AfterTextChanged += (sender, e) =>
                    {
                        ((FormItemTag)vi.Tag).value = vi.Text;
                        if (fm.type.Equals("ChatText"))
                        {
                            ((FormItemTag)vi.Tag).value = MobComm.ToHex(((FormItemTag)vi.Tag).value);
                        }
                    };
                    // The length limit is the item's maxLength string converted with ToInt.
                    vi.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(fm.maxLength.ToInt()) });
                    // The text handler is already attached, so assigning the preloaded text runs
                    // it. The tag therefore ends up in its final form, which is hex for ChatText.
                    vi.Text = currentvalue;
                    vi.Focusable = true;
                    vi.FocusableInTouchMode = true;
                    vi.SetCursorVisible(true);
                    vi.SetTextColor(FormItems.GetFormItemTextColor());
                    vi.SetTextAppearance(context, 16974259);
                    views.Add(vi);
                    // The phone book button raises the picker event with this EditText's tag and
                    // id and filter 1. The subscriber is checked at click time, so subscribing
                    // after the form is built still works.
                    if (fm.type == "ContactNumber")
                    {
                        Button bc = new Button(context) { Text = "choosepb".translate() };
                        bc.Click += (sender, e) =>
                        {
                            if (contactpickerrequired != null)
                            {
                                contactpickerrequired((FormItemTag)vi.Tag, vi.Id, 1);
                            }
                        };
                        views.Add(bc);
                    }
                    // Extension types get a colleague picker button that raises the same event
                    // with filter 5.
                    if (fm.type == "Extension" || fm.type == "ExtensionNumber")
                    {
                        Button bc = new Button(context) { Text = "ctcollegues".translate() };
                        bc.Click += (sender, e) =>
                        {
                            if (contactpickerrequired != null)
                            {
                                contactpickerrequired((FormItemTag)vi.Tag, vi.Id, 5);
                            }
                        };
                        views.Add(bc);
                    }
                    // GroupNumber adds a spinner of groups. Picking one writes the group's value
                    // into the EditText, whose text handler then stores it in the tag. The entries
                    // come from getFormPickerData under the item's name, so the name must match
                    // one of the group keys there or the spinner stays empty.
                    if (fm.type == "GroupNumber")
                    {
                        Spinner ListViewGroup;
                        ListViewGroup = new Spinner(context);
                        ListViewGroup.SetBackgroundColor(GetFormItemBackColor());
                        ListViewGroup.Clickable = true;
                        var grouppickeradapter = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                        ListViewGroup.Adapter = grouppickeradapter;
                        ListViewGroup.ItemSelected += (sender, e) =>
                        {
                            vi.Text = grouppickeradapter.items[e.Position].value;
                        };
                        views.Add(ListViewGroup);

                    }
                    break;
                // MyFunctions shows only a spinner. The tag lives on the spinner, and each
                // selection stores the chosen entry's value there.
                case "MyFunctions":
                    var vi1 = new EditText(context);
                    Spinner ListView2;
                    ListView2 = new Spinner(context);
                    ListView2.SetBackgroundColor(GetFormItemBackColor());
                    ListView2.Id = id;
                    ListView2.Tag = new FormItemTag(fm, currentvalue);
                    var myfuncadapter = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                    ListView2.Adapter = myfuncadapter;
                    ListView2.Clickable = true;
                    ListView2.ItemSelected += (sender, e) =>
                    {
                        vi1.Text = myfuncadapter.items[e.Position].value;
                        ((FormItemTag)ListView2.Tag).value = myfuncadapter.items[e.Position].value;
                    };
                    views.Add(ListView2);
                    break;

                // The three list types behave alike: a spinner whose tag takes the selected
                // entry's value.
                case "MultiItemListExclusive":
                case "ItemList":
                case "MultiItemList":
                    string currentitemlist = "";
                    var vi2 = new EditText(context);
                    vi2.Tag = new FormItemTag(fm, currentvalue);

                    Spinner ListView;
                    ListView = new Spinner(context);
                    ListView.SetBackgroundColor(GetFormItemBackColor());
                    ListView.Tag = new FormItemTag(fm, currentvalue);
                    ListView.Id = id;
                    var ItemListdapter = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                    ListView.Adapter = ItemListdapter;
                    ListView.Clickable = true;
                    ListView.ItemSelected += (sender, e) =>
                    {
                        vi2.Text = ItemListdapter.items[e.Position].value;
                        ((FormItemTag)ListView.Tag).value = ItemListdapter.items[e.Position].value;
                    };
                    // In edit mode the spinner jumps to the entry whose value equals the stored
                    // one. With no match, GetIndexForValue returns -1 and the spinner keeps its
                    // default first entry.
                    if (edit)
                    {
                        currentitemlist = ConfClass.GetConfString(fm.name.Substring(1));
                        // GetIndexForValue compares exact strings: for values "0", "1", "2", a
                        // stored "1" gives position 1.
                        int pos = ItemListdapter.GetIndexForValue(currentitemlist);
                        if (pos != -1)
                        {
                            ListView.SetSelection(pos);
                        }

                    }
                    views.Add(ListView);
                    break;
                // Dialingtypes works like the list types, but each selection also writes the value
                // straight to the CTDIALAPP setting, before any form submission.
                case "Dialingtypes":
                    string currentitemlisty = "";
                    var vi3 = new EditText(context);
                    vi3.Tag = new FormItemTag(fm, currentvalue);
                    Spinner ListViewy;
                    ListViewy = new Spinner(context);
                    // -2 is WRAP_CONTENT for both width and height.
                    ListViewy.LayoutParameters = new ViewGroup.LayoutParams(-2, -2);
                    ListViewy.SetBackgroundColor(GetFormItemBackColor());
                    ListViewy.Tag = new FormItemTag(fm, currentvalue);
                    ListViewy.Id = id;
                    var ItemListdaptery = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                    ListViewy.Adapter = ItemListdaptery;
                    ListViewy.Clickable = true;
                    ListViewy.ItemSelected += (sender, e) =>
                    {
                        vi3.Text = ItemListdaptery.items[e.Position].value;
                        ((FormItemTag)ListViewy.Tag).value = ItemListdaptery.items[e.Position].value;
                        ConfClass.SetConfvarGen("CTDIALAPP", ItemListdaptery.items[e.Position].value, false);
                    };
                    if (edit)
                    {
                        currentitemlisty = ConfClass.GetConfString(fm.name.Substring(1));
                        int pos = ItemListdaptery.GetIndexForValue(currentitemlisty);
                        if (pos != -1)
                        {
                            ListViewy.SetSelection(pos);
                        }

                    }
                    views.Add(ListViewy);
                    break;
                // Taborder also saves on every selection.
                case "Taborder":
                    string currentitemlistx = "";
                    var vi4 = new EditText(context);
                    vi4.Tag = new FormItemTag(fm, currentvalue);

                    Spinner ListViewx;
                    ListViewx = new Spinner(context);
                    ListViewx.SetBackgroundColor(GetFormItemBackColor());
                    ListViewx.Tag = new FormItemTag(fm, currentvalue);
                    ListViewx.Id = id;
                    var ItemListdapterx = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                    ListViewx.Adapter = ItemListdapterx;
                    ListViewx.Clickable = true;
                    ListViewx.ItemSelected += (sender, e) =>
                    {
                        vi4.Text = ItemListdapterx.items[e.Position].value;
                        ((FormItemTag)ListViewx.Tag).value = ItemListdapterx.items[e.Position].value;
                        // The TABORDER setting is written before CreateMainFunctions runs, so the
                        // rebuilt ConfClass.mainfunctions already follows the new order.
                        ConfClass.SetConfvarGen("TABORDER", ItemListdapterx.items[e.Position].value, false);
                        ConfClass.mainfunctions = ConfClass.CreateMainFunctions();
                    };
                    if (edit)
                    {
                        currentitemlistx = ConfClass.GetConfString(fm.name.Substring(1));
                        int pos = ItemListdapterx.GetIndexForValue(currentitemlistx);
                        if (pos != -1)
                        {
                            ListViewx.SetSelection(pos);
                        }

                    }
                    views.Add(ListViewx);
                    break;
                // CheckBox items are shown as a ToggleButton. It starts checked from a stored
                // boolean in edit mode and unchecked otherwise. Its tag starts with the raw stored
                // string, not "1" or "0".
                case "CheckBox":
                    bool currentvalueC;
                    if (edit)
                    {
                        currentvalueC = ConfClass.GetConfBool(fm.name.Substring(1));
                    }
                    else
                    {
                        currentvalueC = false;
                    }
                    var vic = new ToggleButton(context) { Checked = currentvalueC };
                    vic.Id = id;
                    vic.Tag = new FormItemTag(fm, currentvalue);
                    // A ToggleButton swaps its text between its on and off labels when toggled, so
                    // this text handler runs on each toggle. It stores "1" for checked and "0" for
                    // unchecked.
                    vic.AfterTextChanged += (sender, e) =>
                    {
                        if (vic.Checked)
                        {
                            ((FormItemTag)vic.Tag).value = "1";
                        }
                        else
                        {
                            ((FormItemTag)vic.Tag).value = "0";
                        }
                    };
                    views.Add(vic);
                    break;
                // Camera reads a stored integer in edit mode and uses 0 otherwise.
                case "Camera":
                    int currentvalueCG;
                    if (edit)
                    {
                        currentvalueCG = ConfClass.GetConfInt2(fm.name.Substring(1));
                    }
                    else
                    {
                        currentvalueCG = 0;
                    }
                    ImageButton vicg = new ImageButton(context);
                    vicg.Id = id;
                    vicg.Tag = new FormItemTag(fm, currentvalue);
                    // The button shows the user's phone book picture and opens the attachment
                    // popup only when that integer is 0 and a user status with a picture exists.
                    // Otherwise it is returned with no image and no click handler.
                    if (currentvalueCG == 0 && StatusDataHandler.myuserstatus != null && StatusDataHandler.myuserstatus.phonebookpic != null)
                    {
                        vicg.SetImageBitmap(BitmapHelpers.FromByteArray(StatusDataHandler.myuserstatus.phonebookpic));
                        vicg.Click += (sender, e) =>
                        {
                            View attachmentview = LayoutInflater.From(context).Inflate(CybebexRes.getResId("attachmentpopup", context, CybebexRes.ResourceTypes.layout), null);
                            AttachmentHelper.ShowAttachmentPopup(context, ref attachmentview, null, true);
                        };
                    }
                    views.Add(vicg);
                    break;
                // Time items use a 24-hour TimePicker set to the current hour and minute, plus a
                // preset spinner that is shown only when a label is supplied. The tag holds a
                // string from MConvert.GetTimeFormat, not the raw hour and minute.
                case "Time":
                    var picker1 = new TimePicker(context);
                    picker1.SetIs24HourView(new Java.Lang.Boolean(true));
                    picker1.SetBackgroundColor(GetFormItemBackColor());
                    picker1.Id = id;
                    picker1.CurrentHour = new Java.Lang.Integer(System.DateTime.Now.Hour);
                    picker1.CurrentMinute = new Java.Lang.Integer(System.DateTime.Now.Minute);
                    picker1.Tag = new FormItemTag(fm, currentvalue);
                    // Each picker change reformats the picker time into the tag. The tag is also
                    // set once directly after this, so an untouched picker still reports the
                    // current time.
                    picker1.TimeChanged += (sender, e) =>
                    {
                        string res = "";
                        res = GartaTec.MConvert.GetTimeFormat(picker1.CurrentHour.IntValue(), picker1.CurrentMinute.IntValue(), menu.action.ct.Equals("1"), backupcmd);
                        ((FormItemTag)picker1.Tag).value = res;
                    };

                    ((FormItemTag)picker1.Tag).value = GartaTec.MConvert.GetTimeFormat(System.DateTime.Now.Hour, System.DateTime.Now.Minute, menu.action.ct.Equals("1"), backupcmd);




                    Spinner ListViewTime;
                    ListViewTime = new Spinner(context);
                    // The spinner gets its own tag and id, but the value the form reports stays in
                    // the picker's tag; preset selections write there.
                    ListViewTime.LayoutParameters = new ViewGroup.LayoutParams(-1, -2);
                    ListViewTime.SetBackgroundColor(GetFormItemBackColor());
                    ListViewTime.Tag = new FormItemTag(fm, currentvalue);
                    ListViewTime.Id = id;
                    var ItemListTimedapter = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                    ListViewTime.Adapter = ItemListTimedapter;
                    ListViewTime.Clickable = true;
                    ListViewTime.ItemSelected += (sender, e) =>
                    {
                        // The entry's value string goes through ToInt and is cast to
                        // TimeDiversionPresets, so the entry values in getFormPickerData must
                        // match the enum's numbers.
                        TimeDiversionPresets sel = (TimeDiversionPresets)ItemListTimedapter.items[e.Position].value.ToInt();
                        bool replacefields = true;
                        // The default is the picker time, so any preset not handled below keeps
                        // that time and still replaces the tag.
                        string res = GartaTec.MConvert.GetTimeFormat(picker1.CurrentHour.IntValue(), picker1.CurrentMinute.IntValue(), menu.action.ct.Equals("1"), backupcmd);
                        switch (sel)
                        {
                            // Tillsvidare stores the literal "x" instead of a time. The fixed
                            // offsets get their time from ConfClass.GetTimePreset and format it
                            // the same way as the picker time.
                            case TimeDiversionPresets.Tillsvidare:
                                res = "x";
                                break;
                            case TimeDiversionPresets.BackinThirtyMinutes:
                                res = GartaTec.MConvert.GetTimeFormat(ConfClass.GetTimePreset(TimeDiversionPresets.BackinThirtyMinutes), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case TimeDiversionPresets.BackinOneHour:
                                res = GartaTec.MConvert.GetTimeFormat(ConfClass.GetTimePreset(TimeDiversionPresets.BackinOneHour), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case TimeDiversionPresets.BackinTwoHours:
                                res = GartaTec.MConvert.GetTimeFormat(ConfClass.GetTimePreset(TimeDiversionPresets.BackinTwoHours), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case TimeDiversionPresets.BackinThreeHours:
                                res = GartaTec.MConvert.GetTimeFormat(ConfClass.GetTimePreset(TimeDiversionPresets.BackinThreeHours), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case TimeDiversionPresets.BackTomorrow:
                                res = GartaTec.MConvert.GetTimeFormat(ConfClass.GetTimePreset(TimeDiversionPresets.BackTomorrow), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            // Custom leaves the tag untouched and skips the submit, so the user
                            // sets the picker by hand.
                            case TimeDiversionPresets.Custom:
                                replacefields = false;
                                break;

                        }
                        if (replacefields)
                        {
                            ((FormItemTag)picker1.Tag).value = res;
                            // When a send button was given, choosing a preset submits the form at
                            // once through a simulated click.
                            if (buttonsend != null)
                            {
                                buttonsend.PerformClick();
                            }
                        }


                    };

                    // With a label supplied, the plain label is hidden and replaced by a row that
                    // holds a centred copy of the label and the preset spinner, half width each.
                    // Without a label the spinner is never added to any layout.
                    if (formitemlabel != null)
                    {
                        formitemlabel.Visibility = ViewStates.Gone;
                        TextView formitemlabeli = new TextView(context) { Text = fm.str_resource.translate() };
                        LinearLayout linearLayoutFormitem = new LinearLayout(context);
                        linearLayoutFormitem.Orientation = Android.Widget.Orientation.Horizontal;
                        linearLayoutFormitem.LayoutParameters = new LinearLayout.LayoutParams(-1, -1);
                        linearLayoutFormitem.WeightSum = 1;
                        linearLayoutFormitem.SetBackgroundColor(Color.AliceBlue);
                        formitemlabeli.SetTextAppearance(context, Android.Resource.Style.TextAppearanceSmall);
                        formitemlabeli.SetBackgroundColor(GetFormItemBackColor());
                        formitemlabeli.SetTextColor(GetFormItemTextColor());
                        formitemlabeli.Gravity = GravityFlags.Center;
                        // Centring the params as well as the text keeps the label vertically
                        // aligned with the spinner beside it.
                        var paramsls = new LinearLayout.LayoutParams(0, -1, 0.5f);
                        paramsls.Gravity = GravityFlags.Center;
                        linearLayoutFormitem.AddView(formitemlabeli, paramsls);
                        linearLayoutFormitem.AddView(ListViewTime, new LinearLayout.LayoutParams(0, -1, 0.5f));
                        views.Add(linearLayoutFormitem);
                    }
                    views.Add(picker1);
                    break;
                // Date items mirror Time: a DatePicker whose tag holds MConvert.GetDateFormat
                // output, plus a preset spinner when a label is supplied.
                case "Date":
                    var datePicker1 = new DatePicker(context);
                    datePicker1.SetBackgroundColor(GetFormItemBackColor());
                    datePicker1.Tag = new FormItemTag(fm, currentvalue);
                    // The listener reformats the picker's date into the tag on each change. The
                    // tag is also filled with today's date right after, so an untouched picker
                    // still reports a value.
                    datePicker1.Init(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, new DateChangedListener(
                        (v, y, m, d) =>
                            {
                                ((FormItemTag)datePicker1.Tag).value = GartaTec.MConvert.GetDateFormat(datePicker1.DateTime, menu.action.ct.Equals("1"), backupcmd);
                            }));

                    ((FormItemTag)datePicker1.Tag).value = GartaTec.MConvert.GetDateFormat(System.DateTime.Now, menu.action.ct.Equals("1"), backupcmd); ;
                    // Hiding the calendar view leaves only the date fields.
                    datePicker1.CalendarViewShown = false;
                    datePicker1.Clickable = true;
                    datePicker1.DateTime = DateTime.Now;

                    Spinner ListViewDate;

                    ListViewDate = new Spinner(context);
                    ListViewDate.LayoutParameters = new ViewGroup.LayoutParams(-1, -2);

                    ListViewDate.SetBackgroundColor(GetFormItemBackColor());
                    ListViewDate.Tag = new FormItemTag(fm, currentvalue);
                    ListViewDate.Id = id;
                    var ItemListDateadapter = new FormPickerAdapter((Activity)context, getFormPickerData(fm.name), LayoutHelper.rowheight);
                    ListViewDate.Adapter = ItemListDateadapter;
                    ListViewDate.Clickable = true;
                    // Date presets work like the time presets: the entry value is cast to
                    // DateDiversionPresets, and fixed offsets come from ConfClass.GetDatePreset.
                    ListViewDate.ItemSelected += (sender, e) =>
                    {
                        DateDiversionPresets sel = (DateDiversionPresets)ItemListDateadapter.items[e.Position].value.ToInt();
                        bool replacefields = true;
                        string res = GartaTec.MConvert.GetDateFormat(datePicker1.DateTime, menu.action.ct.Equals("1"), backupcmd);
                        switch (sel)
                        {
                            // Tillsvidare again stores the literal "x" in place of a date.
                            case DateDiversionPresets.Tillsvidare:
                                res = "x";
                                break;
                            case DateDiversionPresets.BackTomorrow:
                                res = GartaTec.MConvert.GetDateFormat(ConfClass.GetDatePreset(DateDiversionPresets.BackTomorrow), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case DateDiversionPresets.BackNextWeek:
                                res = GartaTec.MConvert.GetDateFormat(ConfClass.GetDatePreset(DateDiversionPresets.BackNextWeek), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case DateDiversionPresets.BackInTwoWeeks:
                                res = GartaTec.MConvert.GetDateFormat(ConfClass.GetDatePreset(DateDiversionPresets.BackInTwoWeeks), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            case DateDiversionPresets.BackInThreeWeeks:
                                res = GartaTec.MConvert.GetDateFormat(ConfClass.GetDatePreset(DateDiversionPresets.BackInThreeWeeks), menu.action.ct.Equals("1"), backupcmd);
                                break;
                            // Custom leaves the tag alone and skips the submit.
                            case DateDiversionPresets.Custom:
                                replacefields = false;
                                break;

                        }
                        // Any other preset overwrites the tag and, when a send button was given,
                        // submits through a simulated click.
                        if (replacefields)
                        {
                            ((FormItemTag)datePicker1.Tag).value = res;
                            if (buttonsend != null)
                            {
                                buttonsend.PerformClick();
                            }
                        }


                    };
                    // The label row is built just like the Time one, with the date preset spinner
                    // in its right half.
                    if (formitemlabel != null)
                    {
                        formitemlabel.Visibility = ViewStates.Gone;
                        TextView formitemlabeld = new TextView(context) { Text = fm.str_resource.translate() };
                        LinearLayout linearLayoutFormitem = new LinearLayout(context);
                        linearLayoutFormitem.Orientation = Android.Widget.Orientation.Horizontal;
                        linearLayoutFormitem.LayoutParameters = new LinearLayout.LayoutParams(-1, -1);
                        linearLayoutFormitem.WeightSum = 1;
                        linearLayoutFormitem.SetBackgroundColor(Color.AliceBlue);
                        formitemlabeld.SetTextAppearance(context, Android.Resource.Style.TextAppearanceSmall);
                        formitemlabeld.SetBackgroundColor(GetFormItemBackColor());
                        formitemlabeld.SetTextColor(GetFormItemTextColor());
                        formitemlabeld.Gravity = GravityFlags.Center;
                        var paramsls = new LinearLayout.LayoutParams(0, -1, 0.5f);
                        paramsls.Gravity = GravityFlags.Center;
                        linearLayoutFormitem.AddView(formitemlabeld, paramsls);

                        linearLayoutFormitem.AddView(ListViewDate, new LinearLayout.LayoutParams(0, -1, 0.5f));
                        views.Add(linearLayoutFormitem);
                    }
                    views.Add(datePicker1);
                    break;

            }
            // The views come back in display order, with the label row of a Time or Date item
            // placed before its picker.
            return views;
        }
        /// <summary>
        /// Value holder stored in a view's Tag. It derives from Java.Lang.Object because Android's
        /// View.Tag holds Java objects. fm links the value back to the form item it belongs to.
        /// </summary>
        public class FormItemTag : Java.Lang.Object
        {

            public menuActionFormitem fm;
            /// <summary>
            /// The current value, rewritten by the view's event handlers.
            /// </summary>
            public string value;
            /// <summary>
            /// Set at construction and never changed after, so comparing it with value shows
            /// whether the field was edited: orgvalue "1" with value "0" means the box was
            /// unchecked.
            /// </summary>
            public string orgvalue;

            public FormItemTag(menuActionFormitem _fm, string _value)
            {
                fm = _fm;
                value = _value;
                orgvalue = _value;
            }
        }

        /// <summary>
        /// Returns the picker choices for a form item name. Each entry has a display name, the
        /// string value stored on selection, and an icon resource id. An unknown name gives an
        /// empty list, which leaves its spinner empty.
        /// </summary>
        public static List<FormPickerData> getFormPickerData(string name)
        {
            var retlist = new List<FormPickerData>();

            switch (name)
            {
                case "_LOCATIONPREC":
                    Logging.WriteLogEntry("Adding locationprecision");
                    Logging.WriteLogEntry("Adding Groups");
                    retlist.Add(new FormPickerData(StringRes.strings["sloclow"], "0", FormItems.res_locprec));
                    retlist.Add(new FormPickerData(StringRes.strings["slocmedium"], "1", FormItems.res_locprec));
                    retlist.Add(new FormPickerData(StringRes.strings["slochigh"], "2", FormItems.res_locprec));
                    break;
                case "_LANTMATERISKIKT":
                    Logging.WriteLogEntry("Adding _LANTMATERISKIKT order");
                    // There is one entry per SkiktGrupp member, in enum order. Each value is the
                    // member's name and its description joined with ";".
                    foreach (GartaTec.Lantmateriet.SkiktGrupp skikt in System.Enum.GetValues(typeof(GartaTec.Lantmateriet.SkiktGrupp)))
                    {
                        retlist.Add(new FormPickerData(GartaTec.Lantmateriet.SkiktBeskrivning(skikt), System.Enum.GetName(typeof(GartaTec.Lantmateriet.SkiktGrupp), skikt) + ";" + GartaTec.Lantmateriet.SkiktBeskrivning(skikt), FormItems.res_locprec));

                    }
                    break;
                case "_CURRENTALARMPROFILE":
                    Logging.WriteLogEntry("Adding _CURRENTALARMPROFILE");
                    foreach (LarmProfile prof in SyvoniaHelper.AlarmProfiles)
                    {
                        // The value is "id;description" of the alarm profile, so the list order
                        // follows SyvoniaHelper.AlarmProfiles.
                        retlist.Add(new FormPickerData(prof.Description, prof.Id + ";" + prof.Description, FormItems.res_egendef));

                    }
                    break;
                // The tab order values skip 4.
                case "_TABORDER":
                    Logging.WriteLogEntry("Adding Tab order");
                    retlist.Add(new FormPickerData("Default", "0", FormItems.res_egendef));
                    retlist.Add(new FormPickerData("PhoneDialer", "1", FormItems.res_egendef));
                    retlist.Add(new FormPickerData("Collegues", "2", FormItems.res_egendef));
                    retlist.Add(new FormPickerData("MyStatus", "3", FormItems.res_egendef));
                    retlist.Add(new FormPickerData("PushToTalk", "5", FormItems.res_egendef));
                    // The Hunting entry, value 6, exists only when CybebexAppInfo.AppId is 3.
                    if (CybebexAppInfo.AppId == 3)
                    {
                        retlist.Add(new FormPickerData("Hunting", "6", FormItems.res_egendef));
                    }
                    break;
                case "_CTDIALAPP":
                    Logging.WriteLogEntry("Adding Dial apps");
                    // Each value is a dialing application's id written as a decimal string.
                    retlist.Add(new FormPickerData(DialingApplications.PBX.name, DialingApplications.PBX.id.ToString(), FormItems.res_call));
                    retlist.Add(new FormPickerData(DialingApplications.Skype.name, DialingApplications.Skype.id.ToString(), FormItems.res_call));
                    retlist.Add(new FormPickerData(DialingApplications.Sip.name, DialingApplications.Sip.id.ToString(), FormItems.res_call));
                    retlist.Add(new FormPickerData(DialingApplications.Custom.name, DialingApplications.Custom.id.ToString(), FormItems.res_call));
                    break;
                // Entry values are TimeDiversionPresets numbers read by the Time spinner, not
                // positions; the list shows 7 first and 1 last. The first entry is the spinner's
                // default selection.
                case "_TimeOfReturn":
                    Logging.WriteLogEntry("Adding _Time apps");
                    retlist.Add(new FormPickerData("timespecific".translate(), "7", FormItems.res_time));
                    retlist.Add(new FormPickerData("gentillsvidare".translate(), "6", FormItems.res_time));
                    retlist.Add(new FormPickerData("timebackinhirty".translate(), "2", FormItems.res_time));
                    retlist.Add(new FormPickerData("timebackinonehour".translate(), "3", FormItems.res_time));
                    retlist.Add(new FormPickerData("timebackintwohours".translate(), "4", FormItems.res_time));
                    retlist.Add(new FormPickerData("timebackintthreehours".translate(), "5", FormItems.res_time));
                    retlist.Add(new FormPickerData("timebacktomorrow".translate(), "1", FormItems.res_time)); ;
                    break;
                // Entry values are DateDiversionPresets numbers read by the Date spinner, listed
                // out of numeric order with 6 first.
                case "_DateOfReturn":
                    Logging.WriteLogEntry("Adding _Date apps");
                    retlist.Add(new FormPickerData("datespecific".translate(), "6", FormItems.res_date));
                    retlist.Add(new FormPickerData("gentillsvidare".translate(), "5", FormItems.res_date));
                    retlist.Add(new FormPickerData("datebacktomorrow".translate(), "1", FormItems.res_date));
                    retlist.Add(new FormPickerData("datebacknextweek".translate(), "2", FormItems.res_date));
                    retlist.Add(new FormPickerData("datebacktwoweeks".translate(), "3", FormItems.res_date));
                    retlist.Add(new FormPickerData("datebackthreeweeks".translate(), "4", FormItems.res_date));
                    break;
                // Blackberry devices get only value 2, and other devices get values 1 and 5. A
                // value stored on one platform therefore finds no match on the other, and the
                // first entry stays selected.
                case "_MEXDIALINGTYPE":
                    Logging.WriteLogEntry("Adding Mex Dialingtypes");
                    if (ConfClass.isblackberry)
                    {
                        retlist.Add(new FormPickerData("Blackberry Default", "2", FormItems.res_egendef));
                    }
                    else
                    {
                        retlist.Add(new FormPickerData("Android Alt1", "1", FormItems.res_egendef));
                        retlist.Add(new FormPickerData("Android Alt2", "5", FormItems.res_egendef));
                    }
                    break;
                // The overview and extension dialing entries always appear; the other four appear
                // only when ConfClass.ctisip is set. The values are not in list order (location is
                // 4 but listed last), so code must go by value, not position.
                case "_SECONDTILEBEAHVIOUR":
                    Logging.WriteLogEntry("Adding Secondary tiles options");
                    retlist.Add(new FormPickerData("Show overview", "1", FormItems.res_sectile_overview));
                    retlist.Add(new FormPickerData("Dial extension", "2", FormItems.res_sectile_dialextension));
                    if (ConfClass.ctisip)
                    {
                        retlist.Add(new FormPickerData("Chat", "3", FormItems.res_sectile_chat));
                        retlist.Add(new FormPickerData("Dial mobile", "5", FormItems.res_sectile_dialmobile));
                        retlist.Add(new FormPickerData("Send email", "6", FormItems.res_sectile_email));
                        retlist.Add(new FormPickerData("Show location", "4", FormItems.res_sectile_position));
                    }
                    break;
                // Three names share one list: the eight configured extensions, each shown by its
                // EXTnDESC text with EXTn as value.
                case "_EXTENSIONS":
                case "_NewExtension":
                case "_NewNumber":
                    Logging.WriteLogEntry("Adding Extensions");
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT1DESC"), ConfClass.GetConfString("EXT1"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT2DESC"), ConfClass.GetConfString("EXT2"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT3DESC"), ConfClass.GetConfString("EXT3"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT4DESC"), ConfClass.GetConfString("EXT4"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT5DESC"), ConfClass.GetConfString("EXT5"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT6DESC"), ConfClass.GetConfString("EXT6"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT7DESC"), ConfClass.GetConfString("EXT7"), FormItems.res_call));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("EXT8DESC"), ConfClass.GetConfString("EXT8"), FormItems.res_call));
                    // This trailing entry has an empty name and value. Because GetIndexForValue
                    // keeps the last match, an empty stored value selects it even when some unset
                    // extensions are also empty.
                    retlist.Add(new FormPickerData("", "", FormItems.res_call));
                    break;
                // The bare name GroupNumber matches here too. With ctisip set and ACD groups
                // loaded, there is one entry per group with its floating extension as value.
                // Otherwise the four configured GROUPn values are listed with GROUPDESCn names. A
                // loaded but empty group list gives no entries.
                case "_GroupNr":
                case "GroupNumber":
                    Logging.WriteLogEntry("Adding Groups");
                    if (ConfClass.ctisip && ConfClass.myacdgroups != null)
                    {
                        foreach (TeltaLix.MobComm.AcdGroup grp in ConfClass.myacdgroups)
                        {
                            retlist.Add(new FormPickerData(grp.AcdGroupName, grp.floatingextnumber, FormItems.res_group));

                        }
                    }
                    else
                    {
                        retlist.Add(new FormPickerData(ConfClass.GetConfString("GROUPDESC1"), ConfClass.GetConfString("GROUP1"), FormItems.res_group));
                        retlist.Add(new FormPickerData(ConfClass.GetConfString("GROUPDESC2"), ConfClass.GetConfString("GROUP2"), FormItems.res_group));
                        retlist.Add(new FormPickerData(ConfClass.GetConfString("GROUPDESC3"), ConfClass.GetConfString("GROUP3"), FormItems.res_group));
                        retlist.Add(new FormPickerData(ConfClass.GetConfString("GROUPDESC4"), ConfClass.GetConfString("GROUP4"), FormItems.res_group));
                    }
                    break;
                // Fourteen configured shortcuts, MYSH1 to MYSH14, each named by the matching
                // MYSHDESC setting.
                case "_MyFunc":

                    Logging.WriteLogEntry("Adding MyFunc");
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC1"), ConfClass.GetConfString("MYSH1"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC2"), ConfClass.GetConfString("MYSH2"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC3"), ConfClass.GetConfString("MYSH3"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC4"), ConfClass.GetConfString("MYSH4"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC5"), ConfClass.GetConfString("MYSH5"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC6"), ConfClass.GetConfString("MYSH6"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC7"), ConfClass.GetConfString("MYSH7"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC8"), ConfClass.GetConfString("MYSH8"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC9"), ConfClass.GetConfString("MYSH9"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC10"), ConfClass.GetConfString("MYSH10"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC11"), ConfClass.GetConfString("MYSH11"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC12"), ConfClass.GetConfString("MYSH12"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC13"), ConfClass.GetConfString("MYSH13"), FormItems.res_egendef));
                    retlist.Add(new FormPickerData(ConfClass.GetConfString("MYSHDESC14"), ConfClass.GetConfString("MYSH14"), FormItems.res_egendef));
                    break;
                // MAPPROVIDER 1 and 0 each offer four view types whose name and value are the same
                // string. Any other provider value gives an empty list.
                case "_MAPVIEWTYPE":
                    Logging.WriteLogEntry("Adding MAPVIEWTYPE");
                    if (StringExtensions.GetConfInt("MAPPROVIDER") == 1)
                    {
                        retlist.Add(new FormPickerData("Satellite", "Satellite", FormItems.res_locprec));
                        retlist.Add(new FormPickerData("MapboxStreets", "MapboxStreets", FormItems.res_locprec));
                        retlist.Add(new FormPickerData("Normal", "Normal", FormItems.res_locprec));
                        retlist.Add(new FormPickerData("DarkLight", "DarkLight", FormItems.res_locprec));
                    }
                    else if (StringExtensions.GetConfInt("MAPPROVIDER") == 0)
                    {
                        retlist.Add(new FormPickerData("Satellite", "Satellite", FormItems.res_locprec));
                        retlist.Add(new FormPickerData("Hybrid", "Hybrid", FormItems.res_locprec));
                        retlist.Add(new FormPickerData("Normal", "Normal", FormItems.res_locprec));
                        retlist.Add(new FormPickerData("Terrain", "Terrain", FormItems.res_locprec));
                    }
                    break;
            }
            return retlist;
        }

        /// <summary>
        /// Adapts a C# delegate to Android's date change listener interface, so DatePicker.Init can
        /// take a lambda. The four arguments are passed through unchanged, with monthOfYear as
        /// Android supplies it.
        /// </summary>
        public class DateChangedListener : Java.Lang.Object, DatePicker.IOnDateChangedListener
        {
            private Action<DatePicker, int, int, int> callback;

            public DateChangedListener(Action<DatePicker, int, int, int> callback)
            {
                this.callback = callback;
            }

            public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
            {

                this.callback(view, year, monthOfYear, dayOfMonth);

            }
        }

        /// <summary>
        /// Spinner adapter over FormPickerData that draws both the closed spinner and the drop-down
        /// with the same row layout, an icon plus a name.
        /// </summary>
        public class FormPickerAdapter : ArrayAdapter<FormPickerData>
        {

            private Activity context;
            /// <summary>
            /// Public so the spinner handlers can read the selected entry's value by position, as
            /// items[e.Position].value.
            /// </summary>
            public List<FormPickerData> items;
            public delegate void RefreshAdapter();
            public event RefreshAdapter refreshadaptercallback;
            /// <summary>
            /// A fixed row height in pixels when zero or more; -1 keeps the row layout's own
            /// height.
            /// </summary>
            int rowheight = -1;
            /// <summary>
            /// The base class is given a spinner drop-down layout resolved by name, but GetView and
            /// GetDropDownView inflate res_layout_ChatItemRow instead.
            /// </summary>
            public FormPickerAdapter(Activity context, List<FormPickerData> formpickeritems, int _rowheight = -1)
                : base(context, CybebexRes.getResId("SimpleSpinnerDropDownItem", context, CybebexRes.ResourceTypes.layout), formpickeritems)
            {
                this.context = context;
                items = formpickeritems;
                rowheight = _rowheight;
            }
            /// <summary>
            /// Replaces the contents in place, so references to items stay valid. Passing the
            /// adapter's own list empties it, because Clear runs before AddRange.
            /// </summary>
            public void UpdateItems(List<FormPickerData> formpickeritems)
            {
                items.Clear();
                items.AddRange(formpickeritems);
            }


            /// <summary>
            /// Ids are positions, so they stay stable only while the list is unchanged.
            /// </summary>
            public override long GetItemId(int position)
            {
                return position;
            }
            /// <summary>
            /// Count is taken from items rather than from the base adapter, and a null list counts
            /// as zero rows.
            /// </summary>
            public override int Count
            {
                get
                {
                    if (items == null) return 0;
                    return items.Count();
                }
            }
            /// <summary>
            /// Reuses convertView when Android offers one and inflates the row layout otherwise.
            /// GetCustomView then fills it for this position.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = convertView;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(res_layout_ChatItemRow, null);
                }

                view = GetCustomView(position, view, parent);

                return view;
            }
            /// <summary>
            /// A linear scan with no early exit, so with duplicates the last match wins: values "",
            /// "1", "" searched for "" return 2. It returns -1 when nothing matches or items is
            /// null.
            /// </summary>
            public int GetIndexForValue(string currentval)
            {
                int count = 0;
                int reti = -1;
                if (items != null)
                {
                    foreach (FormPickerData fm in items)
                    {
                        // Equals compares exact, case-sensitive strings.
                        if (fm.value.Equals(currentval))
                        {
                            reti = count;

                        }
                        count += 1;
                    }
                }
                return reti;
            }
            /// <summary>
            /// Fills one row: a fixed height when one was given, then the name text and icon found
            /// through the static resource ids. If the row layout lacks either id, FindViewById
            /// returns null and setting its text or image throws.
            /// </summary>
            private View GetCustomView(int position, View view, ViewGroup parent)
            {
                var item = items[position];
                // AbsListView.LayoutParams is used because these rows sit inside the spinner's
                // list. The width stays MATCH_PARENT.
                if (rowheight > -1)
                {
                    view.LayoutParameters = new AbsListView.LayoutParams(-1, rowheight);
                }
                var tvname = view.FindViewById<TextView>(res_chatitemdesc);
                var backgroundimage = view.FindViewById<ImageView>(res_chatitemicon);
                tvname.Text = item.name;
                backgroundimage.SetImageResource(item.resourceimage);

                return view;
            }

            public override int GetItemViewType(int position)
            {
                return 1;
            }
            /// <summary>
            /// The drop-down list builds rows the same way as the closed spinner, so both show icon
            /// and name at the same height.
            /// </summary>
            public override View GetDropDownView(int position, View convertView,
                                       ViewGroup parent)
            {
                View view = convertView;
                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(res_layout_ChatItemRow, null);
                }

                view = GetCustomView(position, view, parent);

                return view;
            }
        }

    }
}
