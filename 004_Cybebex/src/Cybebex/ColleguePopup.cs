/*
 * Builds the contact popups from one inflated layout whose action slots form a grid of four rows
 * by three columns, each slot a button with a caption. Every Show or Pick method inflates that
 * layout and calls SetupItems, which hides all slots and resets the shared row and column
 * counters. It then calls AddItem once per action, so slots fill left to right and top to bottom.
 * Dial-type clicks read the DialTag stored on the tapped button to learn which number and owner to
 * use. The map variant puts the same layout on screen as a window overlay tracked in pview and
 * torn down by RemoveViewMap under the Sync lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using CybebexRes = Cybebex.CybebexRes;
using static TeltaLix.MobComm;
using Android.Content;
using AlleDor;
using GartaTec;
using TeltaLix;
using Android.Graphics;
using Android.Net;
using System.IO;

namespace Cybebex
{
    /// <summary>
    /// Popups must be built one at a time. SetupItems and AddItem share the static cursor and
    /// widget fields, so one popup's SetupItems-then-AddItem sequence has to finish before another
    /// popup starts its own.
    /// </summary>
    public static class ColleguePopup
    {
        public static int res_image1;
        public static int res_text1;
        public static int res_image2;
        public static int res_text2;
        public static int res_image3;
        public static int res_text3;
        public static int res_image4;
        public static int res_text4;
        public static int res_image5;
        public static int res_text5;
        public static int res_image6;
        public static int res_text6;
        public static int res_image7;
        public static int res_text7;
        public static int res_image8;
        public static int res_text8;
        public static int res_image9;
        public static int res_text9;

        /// <summary>
        /// Resource ids used as int arguments. res_row_selectorc_trans is each button's background,
        /// colleguepopup is the layout every popup inflates, and fragmentContainer is the container
        /// the Status fragment replaces; the rest are icons passed to AddItem. They are zero until
        /// assigned, and colleguepopup in particular must be set before any popup is built, because
        /// inflating a zero layout id fails.
        /// </summary>
        public static int res_row_selectorc_trans;
        public static int fragmentContainer;
        public static int colleguepopup;
        public static int info;
        public static int favoritestarborder;
        public static int transfercall;
        public static int favoritestar;
        public static int chatbubbles;
        public static int email;
        public static int shareContact;
        public static int position;
        public static int deskphoneincomingcallsource;
        public static int call;
        public static int pin;
        public static int exit;

		/// <summary>
		/// References to the headers and to the twelve slots of the view passed to the latest
		/// SetupItems call; slot row r, column c is attrow_r, wrapper_r_c, but_r_c and text_r_c.
		/// AddItem does not use these fields; it looks each slot up again by name in the view it is
		/// given.
		/// </summary>
		public static Android.Widget.TextView popupheader1;
        public static Android.Widget.TextView popupheader2;
		public static Android.Widget.TextView popupheader3;
		public static Android.Widget.LinearLayout attrow_0;
		public static Android.Widget.LinearLayout wrapper_0_0;
		public static Android.Widget.ImageButton but_0_0;
		public static Android.Widget.TextView text_0_0;
		public static Android.Widget.LinearLayout wrapper_0_1;
		public static Android.Widget.ImageButton but_0_1;
		public static Android.Widget.TextView text_0_1;
		public static Android.Widget.LinearLayout wrapper_0_2;
		public static Android.Widget.ImageButton but_0_2;
		public static Android.Widget.TextView text_0_2;
		public static Android.Widget.LinearLayout attrow_1;
		public static Android.Widget.LinearLayout wrapper_1_0;
		public static Android.Widget.ImageButton but_1_0;
		public static Android.Widget.TextView text_1_0;
		public static Android.Widget.LinearLayout wrapper_1_1;
		public static Android.Widget.ImageButton but_1_1;
		public static Android.Widget.TextView text_1_1;
		public static Android.Widget.LinearLayout wrapper_1_2;
		public static Android.Widget.ImageButton but_1_2;
		public static Android.Widget.TextView text_1_2;
		public static Android.Widget.LinearLayout attrow_2;
		public static Android.Widget.LinearLayout wrapper_2_0;
		public static Android.Widget.ImageButton but_2_0;
		public static Android.Widget.TextView text_2_0;
		public static Android.Widget.LinearLayout wrapper_2_1;
		public static Android.Widget.ImageButton but_2_1;
		public static Android.Widget.TextView text_2_1;
		public static Android.Widget.LinearLayout wrapper_2_2;
		public static Android.Widget.ImageButton but_2_2;
		public static Android.Widget.TextView text_2_2;
		public static Android.Widget.LinearLayout attrow_3;
		public static Android.Widget.LinearLayout wrapper_3_0;
		public static Android.Widget.ImageButton but_3_0;
		public static Android.Widget.TextView text_3_0;
		public static Android.Widget.LinearLayout wrapper_3_1;
		public static Android.Widget.ImageButton but_3_1;
		public static Android.Widget.TextView text_3_1;
		public static Android.Widget.LinearLayout wrapper_3_2;
		public static Android.Widget.ImageButton but_3_2;
		public static Android.Widget.TextView text_3_2;

        public static int maxsize;
        public static int itemcount = 1;
        public static int padding;
        /// <summary>
        /// Cursor to the next free slot. SetupItems sets both values to 0, and AddItem advances
        /// column and wraps into the next row at maxcolumn. AddItem does not read maxrow, so the
        /// layout's rows 0 to 3 bound the count: twelve items fit.
        /// </summary>
        public static int row = 0;
        public static int column = 0;
        public static int maxcolumn = 3;
        public static int maxrow = 3;

        /// <summary>
        /// Raised by the favourite toggles with true after a removal and false after an addition.
        /// </summary>
        public static event FavouriteChanged favouritechanged;
        /// <summary>
        /// Handlers receive the removal flag: true when a favourite was removed, false when one was
        /// added.
        /// </summary>
        public delegate void FavouriteChanged(bool removed);
        public static event PhoneNumberPicked phonenumberpicked;
        /// <summary>
        /// Signature of a picker callback. It gets the chosen number and the UserStatus from the
        /// button's DialTag, which is null when the number belongs to an AcdGroup.
        /// </summary>
        public delegate void PhoneNumberPicked(string number, TeltaLix.MobComm.UserStatus us);

        /// <summary>
        /// Carries a number and its owner on a button's Tag, which Xamarin.Android types as
        /// Java.Lang.Object, hence the base class. Each constructor sets only one of us and
        /// acdgroup, and Dial uses whichever is set to choose the caller picture and name.
        /// </summary>
        public class DialTag : Java.Lang.Object
        {
            public UserStatus us;
            public AcdGroup acdgroup;
            public string number;
            public DialTag(UserStatus _us, string _number)
            {
                us = _us;
                number = _number;
            }
            /// <summary>
            /// Leaves us null, so handlers that pass tag.us on for a group tag pass null.
            /// </summary>
            public DialTag(AcdGroup _us, string _number)
            {
                acdgroup = _us;
                number = _number;
            }
        }

        /// <summary>
        /// Fills the slot at the current cursor, then advances the cursor. The slot widgets are
        /// found by building their id names: row 1, column 2 gives attrow_1, wrapper_1_2, but_1_2
        /// and text_1_2. The row and wrapper are used without a null check, so the cursor must
        /// point at a slot that exists in the layout. A missing button or caption is simply
        /// skipped.
        /// </summary>
        public static void AddItem(View view, System.EventHandler click, string text, int iconresource, Context context, DialTag tag = null, int imagepadding = 0)
        {
            LinearLayout attrow = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_" + row, context, CybebexRes.ResourceTypes.id));
            LinearLayout wrapper = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_" + row + "_" + column, context, CybebexRes.ResourceTypes.id));
            ImageButton but = view.FindViewById<ImageButton>(CybebexRes.getResId("but_" + row + "_" + column, context, CybebexRes.ResourceTypes.id));
            TextView textbut = view.FindViewById<TextView>(CybebexRes.getResId("text_" + row + "_" + column, context, CybebexRes.ResourceTypes.id));
            // SetupItems hid every row and wrapper, and a hidden container would keep its button
            // hidden even when the button itself is visible.
            attrow.Visibility = ViewStates.Visible;
            wrapper.Visibility = ViewStates.Visible;
            if (but != null)
            {
                but.Visibility = ViewStates.Visible;
                // This adds to the existing Click handlers. Slots still start without handlers
                // because every popup inflates a fresh view.
                but.Click += click;
                but.SetImageResource(iconresource);
                but.SetBackgroundResource(res_row_selectorc_trans);
                // Dial buttons must get a DialTag, since their handlers cast Tag to it. Other
                // actions pass null and leave the fresh view's Tag unset.
                if (tag != null)
                {
                    but.Tag = tag;
                }
                // Zero keeps the layout's own padding. The map overlay passes 60, applied in
                // pixels to all four sides.
                if (imagepadding != 0)
                {
                    but.SetPadding(imagepadding, imagepadding, imagepadding, imagepadding);
                }
            }
            if (textbut != null)
            {
                textbut.Text = text;
                textbut.Visibility = ViewStates.Visible;
            }
            
            // Starting at 0,0, the first three items take columns 0 to 2 of row 0. After the
            // third, column reaches 3 and wraps to row 1, column 0, so the fourth item lands in
            // but_1_0 and the fifth in but_1_1.
            column++;
            if (column >= maxcolumn)
            {
                column = 0;
                row++;
            }
        }

        /// <summary>
        /// Adds the group's floating extension as up to three rows: dial or pick, PBX callback, and
        /// desk phone dialing; while picking only the first row appears. Unlike the user overload,
        /// the guard reads pbxused from the signed-in user's own status, not from the group. The
        /// label index is 1, the same as a user's first extension.
        /// </summary>
        public static void AddPhoneNumbers(AcdGroup us, View view, AlertDialog alertdialog, Context context, PhoneNumberPicked pickcallback = null, bool chooseprefix = false)
        {
            // Read once per call, so a change to CALLBACKSUPPORTED only affects popups built
            // afterwards.
            bool callbackpbx = StringExtensions.GetConfBool("CALLBACKSUPPORTED");
            // A non-null pick callback turns every number row from dialing into returning the
            // number. It also leaves out the callback and desk phone rows.
            bool picking = pickcallback != null;

            //Direct Phone PickDial
            if (StatusDataHandler.myuserstatus.pbxused == (int)StatusDataHandler.pbxuse.wo_prefix && us.floatingextnumber != null && !us.floatingextnumber.Trim().Equals(""))
            {
                // alertdialog is the created dialog; Dial also checks for null.
                EventHandler mycal0 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).acdgroup.floatingextnumber, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                // The tag records the group, so Dial later chooses the conference picture and the
                // group name.
                AddItem(view, mycal0, CybebexPhoneNumberTypes.ExtensionLabel(1, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, picking, us.floatingextnumber, chooseprefix), call, context, new DialTag(us, us.floatingextnumber));

                // CallBackPBX resolves to the AcdGroup overload here, so the callback is announced
                // with the group name.
                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.floatingextnumber);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(1,
                        CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.floatingextnumber, chooseprefix), call, context, new DialTag(us, us.floatingextnumber));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    // This row uses the deskphoneincomingcallsource icon instead of call, so it
                    // looks different from the direct dial row for the same number.
                    AddItem(view, deskPhonedialingoutbut,
                    CybebexPhoneNumberTypes.ExtensionLabel(1,
                        CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.floatingextnumber, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.floatingextnumber));
                }
            }
        }


        /// <summary>
        /// Walks the user's numbers in a fixed order: Extension, Extension2, home, MobileNumber,
        /// phonenumb_Mobile, work. For each non-blank one it adds a dial or pick row, then the
        /// optional PBX callback and desk phone rows; the ExtensionLabel index is 1, 2, 6, 3, 4, 5
        /// in that order. Example: a user with only Extension and MobileNumber, CALLBACKSUPPORTED
        /// on, no desk phone and no picker, gets four rows after whatever items were already added.
        /// </summary>
        public static void AddPhoneNumbers(UserStatus us, View view, AlertDialog alertdialog, Context context, PhoneNumberPicked pickcallback = null, bool chooseprefix = false)
        {
            bool callbackpbx = StringExtensions.GetConfBool("CALLBACKSUPPORTED");
            bool picking = pickcallback != null;

            //direct phone
            if (us.pbxused == (int)StatusDataHandler.pbxuse.wo_prefix && us.Extension != null && !us.Extension.Trim().Equals(""))
            {
                EventHandler mycal0 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).us.Extension, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                // Only this first label passes the real picking flag; every later ExtensionLabel
                // call passes true.
                AddItem(view, mycal0, CybebexPhoneNumberTypes.ExtensionLabel(1, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, picking, us.Extension, chooseprefix), call, context, new DialTag(us, us.Extension));

                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.Extension);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(1, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.Extension, chooseprefix), call, context, new DialTag(us, us.Extension));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut,
                    CybebexPhoneNumberTypes.ExtensionLabel(1, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.Extension, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.Extension));
                }
            }
            // Same rules as the first extension, with label index 2.
            if (us.pbxused == (int)StatusDataHandler.pbxuse.wo_prefix && us.Extension2 != null && !us.Extension2.Trim().Equals(""))
            {
                EventHandler mycal1 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).us.Extension2, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                AddItem(view, mycal1, CybebexPhoneNumberTypes.ExtensionLabel(2, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, true, us.Extension2, chooseprefix), call, context, new DialTag(us, us.Extension2));

                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        if (pickcallback != null)
                            pickcallback(((DialTag)((ImageButton)sender).Tag).us.Extension2, ((DialTag)((ImageButton)sender).Tag).us);
                        else
                            CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.Extension2);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(2, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.Extension2, chooseprefix), call, context, new DialTag(us, us.Extension2));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut, CybebexPhoneNumberTypes.ExtensionLabel(2, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.Extension2, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.Extension2));
                }
            }
            // Home number, label index 6. This field and the remaining ones need no PBX condition.
            if (us.phonenumb_Home != null && !us.phonenumb_Home.Trim().Equals(""))
            {
                EventHandler mycal2 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).us.phonenumb_Home, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                AddItem(view, mycal2, CybebexPhoneNumberTypes.ExtensionLabel(6, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, true, us.phonenumb_Home, chooseprefix), call, context, new DialTag(us, us.phonenumb_Home));

                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.phonenumb_Home);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(6, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.phonenumb_Home, chooseprefix), call, context, new DialTag(us, us.phonenumb_Home));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut, CybebexPhoneNumberTypes.ExtensionLabel(6, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.phonenumb_Home, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.phonenumb_Home));
                }
            }
            // MobileNumber and phonenumb_Mobile are separate fields with labels 3 and 4. Both get
            // rows when both are filled, even when they hold the same number.
            if (us.MobileNumber != null && !us.MobileNumber.Trim().Equals(""))
            {
                EventHandler mycal3 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).us.MobileNumber, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                AddItem(view, mycal3, CybebexPhoneNumberTypes.ExtensionLabel(3, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, true, us.MobileNumber, chooseprefix), call, context, new DialTag(us, us.MobileNumber));

                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.MobileNumber);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(3, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.MobileNumber, chooseprefix), call, context, new DialTag(us, us.MobileNumber));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut, CybebexPhoneNumberTypes.ExtensionLabel(3, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.MobileNumber, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.MobileNumber));
                }
            }
            if (us.phonenumb_Mobile != null && !us.phonenumb_Mobile.Trim().Equals(""))
            {
                EventHandler mycal4 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).us.phonenumb_Mobile, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                AddItem(view, mycal4, CybebexPhoneNumberTypes.ExtensionLabel(4, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, true, us.phonenumb_Mobile, chooseprefix), call, context, new DialTag(us, us.phonenumb_Mobile));

                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.phonenumb_Mobile);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(4, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.phonenumb_Mobile, chooseprefix), call, context, new DialTag(us, us.phonenumb_Mobile));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut, CybebexPhoneNumberTypes.ExtensionLabel(4, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.phonenumb_Mobile, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.phonenumb_Mobile));
                }
            }
            // Work number, label index 5. ShowPhoneNumbers also offers this number for lookup.
            if (us.phonenumb_Work != null && !us.phonenumb_Work.Trim().Equals(""))
            {
                EventHandler mycal5 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    if (pickcallback != null)
                        pickcallback(((DialTag)((ImageButton)sender).Tag).us.phonenumb_Work, ((DialTag)((ImageButton)sender).Tag).us);
                    else
                        Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                AddItem(view, mycal5, CybebexPhoneNumberTypes.ExtensionLabel(5, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, true, us.phonenumb_Work, chooseprefix), call, context, new DialTag(us, us.phonenumb_Work));

                if (!picking && callbackpbx)
                {
                    EventHandler cb = delegate(object sender, EventArgs e)
                    {
                        if (alertdialog != null)
                            alertdialog.Dismiss();
                        CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.phonenumb_Work);
                    };
                    AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(5, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.phonenumb_Work, chooseprefix), call, context, new DialTag(us, us.phonenumb_Work));
                }

                if (!picking && ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut, CybebexPhoneNumberTypes.ExtensionLabel(5, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.phonenumb_Work, chooseprefix), deskphoneincomingcallsource, context, new DialTag(us, us.phonenumb_Work));
                }
            }
        }

        /// <summary>
        /// Shows only the group's number rows, with chooseprefix on and a picker set, so a tap
        /// returns the floating extension to _picked instead of dialing. The header is the group
        /// name. The other headers are empty, which hides the third. If the signed-in user's
        /// pbxused is not wo_prefix or the extension is blank, no rows are added and the dialog
        /// shows only the header.
        /// </summary>
        public static void PickPhoneNumbers(Context context, AcdGroup us, PhoneNumberPicked _picked)
        {
            // Reset for every popup; the grid cursor itself is reset by SetupItems.
            itemcount = 1;
            AlertDialog alertdialog = null;

            AlertDialog.Builder builder = LayoutHelper.CreateAlert(context, "Popup");
            // Each popup inflates a new view, so no handlers from earlier popups are attached to
            // these buttons.
            View view = LayoutInflater.FromContext(context).Inflate(colleguepopup, null);

            // Must come before AddPhoneNumbers, because it hides all slots and moves the cursor
            // back to slot 0,0.
            SetupItems(view, context, us.AcdGroupName, "", "");

            string item3 = us.AcdGroupName;
            
            builder.SetView(view);
            // The number rows get the dialog once it is created, so that a tap closes it.
            alertdialog = builder.Create();
            AddPhoneNumbers(us, view, alertdialog, context, _picked, true);
            alertdialog.Show();
        }

        /// <summary>
        /// User version of the picker. Every non-blank number becomes a pick row; the PBX callback
        /// and desk phone rows are left out because a picker is given.
        /// </summary>
        public static void PickPhoneNumbers(Context context, UserStatus us, PhoneNumberPicked _picked)
        {
            itemcount = 1;
            AlertDialog alertdialog = null;

            AlertDialog.Builder builder = LayoutHelper.CreateAlert(context, "Popup");
            View view = LayoutInflater.FromContext(context).Inflate(colleguepopup, null);

            SetupItems(view, context, us.Name, "", "");

            string item3 = "";
            if (us.Name != null && !us.Name.Trim().Equals("") && us.UserType != 0)
            {
                item3 = us.Name;
            }
            builder.SetView(view);
            alertdialog = builder.Create();
            AddPhoneNumbers(us, view, alertdialog, context, _picked, true);
            alertdialog.Show();
        }

        /// <summary>
        /// Shows a user's numbers for dialing, with callback and desk phone rows as configured, and
        /// then appends a lookup row for the work number.
        /// </summary>
        public static void ShowPhoneNumbers(Context context, UserStatus us)
        {
            itemcount = 1;
            AlertDialog alertdialog = null;

            AlertDialog.Builder builder = LayoutHelper.CreateAlert(context, "Popup");
            View view = LayoutInflater.FromContext(context).Inflate(colleguepopup, null);

            SetupItems(view, context, us.Name, "", "");

            string item3 = "";
            if (us.Name != null && !us.Name.Trim().Equals("") && us.UserType != 0)
            {
                item3 = us.Name;
            }

            builder.SetView(view);
            alertdialog = builder.Create();
            // No picker is passed, so the dial, callback and desk phone rows appear as the
            // settings allow.
            AddPhoneNumbers(us, view, alertdialog, context);

            // The lookup row comes after all number rows, so it takes the next free slot after
            // them.
            if (us != null && !System.String.IsNullOrWhiteSpace(us.phonenumb_Work))
            {
                EventHandler mycal = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();

                    AlleDor.MainActivityHelper.doLookup(us.phonenumb_Work, "", "");
                };
                AddItem(view, mycal, StringExtensions.translate("lookupnumber"), ColleguePopup.info, context);
            }

            alertdialog.Show();
        }

        /// <summary>
        /// Builds the group dialing rows itself instead of calling AddPhoneNumbers. There is no
        /// pbxused condition, and the PBX callback row is added without checking CALLBACKSUPPORTED.
        /// The labels use index 7 with chooseprefix off.
        /// </summary>
        public static void ShowPhoneNumbers(Context context, AcdGroup us)
        {
            itemcount = 1;
            AlertDialog alertdialog = null;

            AlertDialog.Builder builder = LayoutHelper.CreateAlert(context, "Popup");
            View view = LayoutInflater.FromContext(context).Inflate(colleguepopup, null);

            SetupItems(view, context, us.AcdGroupName, "", "");

            string item3 = us.AcdGroupName;
            if (us.AcdGroupName == null || us.AcdGroupName.Trim().Equals(""))
            {
                item3 = us.floatingextnumber;
            }
            else
            {
                item3 = us.AcdGroupName;
            }

            //direct phone conference
            if (us.floatingextnumber != null && !us.floatingextnumber.Trim().Equals(""))
            {
                // These handlers are created before builder.Create(), while alertdialog is still
                // null. They capture the variable itself, so by the time a button is tapped it
                // holds the created dialog.
                EventHandler mycal0 = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    Dial(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                };
                // Label index 7 with chooseprefix false is used only by this group popup.
                AddItem(view, mycal0, CybebexPhoneNumberTypes.ExtensionLabel(7, CybebexPhoneNumberTypes.PhoneTypes.DirectDial, true, us.floatingextnumber, false), call, context, new DialTag(us, us.floatingextnumber));

                EventHandler cb = delegate(object sender, EventArgs e)
                {
                    if (alertdialog != null)
                        alertdialog.Dismiss();
                    // Resolves to the AcdGroup overload of CallBackPBX, which announces the call
                    // with the group name.
                    CallBackPBX(alertdialog, (DialTag)((ImageButton)sender).Tag, context, us, us.floatingextnumber);
                };
                AddItem(view, cb, CybebexPhoneNumberTypes.ExtensionLabel(7, CybebexPhoneNumberTypes.PhoneTypes.CallBackPBX, true, us.floatingextnumber, false), call, context, new DialTag(us, us.floatingextnumber));

                if (ConfClass.ctisip && ConfClass.HasDesktopPhone(null))
                {
                    EventHandler deskPhonedialingoutbut = delegate(object sender, EventArgs e)
                        {
                            if (alertdialog != null)
                                alertdialog.Dismiss();
                            DialFromDeskPhone(alertdialog, (DialTag)((ImageButton)sender).Tag, context);
                        };
                    AddItem(view, deskPhonedialingoutbut, CybebexPhoneNumberTypes.ExtensionLabel(7, CybebexPhoneNumberTypes.PhoneTypes.DeskPhoneDialOut, true, us.floatingextnumber, false), deskphoneincomingcallsource, context, new DialTag(us, us.floatingextnumber));
                }
            }

            builder.SetView(view);
            alertdialog = builder.Create();
            alertdialog.Show();
        }

        /// <summary>
        /// Prepares a freshly inflated popup view. It colors the main layout and all captions from
        /// the client colors, fills the headers, hides every slot, and moves the grid cursor to row
        /// 0, column 0. It must run before the first AddItem on that view, or AddItem continues
        /// wherever the previous popup stopped. Every header, row and slot id must exist in the
        /// layout, since each lookup result is used without a null check.
        /// </summary>
        public static void SetupItems(View view, Context context, string headertext1, string headertext2, string headertext3 = "")
        {
            popupheader1 = view.FindViewById<TextView>(CybebexRes.getResId("popupheader1", context, CybebexRes.ResourceTypes.id));
            popupheader2 = view.FindViewById<TextView>(CybebexRes.getResId("popupheader2", context, CybebexRes.ResourceTypes.id));
            popupheader3 = view.FindViewById<TextView>(CybebexRes.getResId("popupheader3", context, CybebexRes.ResourceTypes.id));
            LinearLayout mainlayout = view.FindViewById<LinearLayout>(CybebexRes.getResId("mainlayout", context, CybebexRes.ResourceTypes.id));
            mainlayout.SetBackgroundColor(LayoutHelper.GetColor(LayoutHelper.ClientColorTypes.MainColor));
            Android.Graphics.Color textcolor = LayoutHelper.GetColor(LayoutHelper.ClientColorTypes.MainColorText);
            popupheader1.SetTextColor(textcolor);
            popupheader2.SetTextColor(textcolor);
            popupheader3.SetTextColor(textcolor);
            popupheader1.Text = headertext1;
            popupheader2.Text = headertext2;
            // A blank third header is hidden rather than shown empty. Only the map popup fills it,
            // with the location text; the dialog popups pass an empty string.
            if (string.IsNullOrWhiteSpace(headertext3))
                popupheader3.Visibility = ViewStates.Gone;
            else
            {
                popupheader3.Visibility = ViewStates.Visible;
                popupheader3.Text = headertext3;
            }

            attrow_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_0", context, CybebexRes.ResourceTypes.id));
            wrapper_0_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_0_0", context, CybebexRes.ResourceTypes.id));
            but_0_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_0_0", context, CybebexRes.ResourceTypes.id));
            text_0_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_0_0", context, CybebexRes.ResourceTypes.id));
            text_0_0.SetTextColor(textcolor);
            wrapper_0_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_0_1", context, CybebexRes.ResourceTypes.id));
            but_0_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_0_1", context, CybebexRes.ResourceTypes.id));
            text_0_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_0_1", context, CybebexRes.ResourceTypes.id));
            text_0_1.SetTextColor(textcolor);
            wrapper_0_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_0_2", context, CybebexRes.ResourceTypes.id));
            but_0_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_0_2", context, CybebexRes.ResourceTypes.id));
            text_0_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_0_2", context, CybebexRes.ResourceTypes.id));
            text_0_2.SetTextColor(textcolor);
            attrow_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_1", context, CybebexRes.ResourceTypes.id));
            wrapper_1_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_1_0", context, CybebexRes.ResourceTypes.id));
            but_1_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_1_0", context, CybebexRes.ResourceTypes.id));
            text_1_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_1_0", context, CybebexRes.ResourceTypes.id));
            text_1_0.SetTextColor(textcolor);
            wrapper_1_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_1_1", context, CybebexRes.ResourceTypes.id));
            but_1_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_1_1", context, CybebexRes.ResourceTypes.id));
            text_1_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_1_1", context, CybebexRes.ResourceTypes.id));
            text_1_1.SetTextColor(textcolor);
            wrapper_1_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_1_2", context, CybebexRes.ResourceTypes.id));
            but_1_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_1_2", context, CybebexRes.ResourceTypes.id));
            text_1_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_1_2", context, CybebexRes.ResourceTypes.id));
            text_1_2.SetTextColor(textcolor);
            attrow_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_2", context, CybebexRes.ResourceTypes.id));
            wrapper_2_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_2_0", context, CybebexRes.ResourceTypes.id));
            but_2_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_2_0", context, CybebexRes.ResourceTypes.id));
            text_2_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_2_0", context, CybebexRes.ResourceTypes.id));
            text_2_0.SetTextColor(textcolor);
            wrapper_2_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_2_1", context, CybebexRes.ResourceTypes.id));
            but_2_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_2_1", context, CybebexRes.ResourceTypes.id));
            text_2_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_2_1", context, CybebexRes.ResourceTypes.id));
            text_2_1.SetTextColor(textcolor);
            wrapper_2_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_2_2", context, CybebexRes.ResourceTypes.id));
            but_2_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_2_2", context, CybebexRes.ResourceTypes.id));
            text_2_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_2_2", context, CybebexRes.ResourceTypes.id));
            text_2_2.SetTextColor(textcolor);
            attrow_3 = view.FindViewById<LinearLayout>(CybebexRes.getResId("attrow_3", context, CybebexRes.ResourceTypes.id));
            wrapper_3_0 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_3_0", context, CybebexRes.ResourceTypes.id));
            but_3_0 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_3_0", context, CybebexRes.ResourceTypes.id));
            text_3_0 = view.FindViewById<TextView>(CybebexRes.getResId("text_3_0", context, CybebexRes.ResourceTypes.id));
            text_3_0.SetTextColor(textcolor);
            wrapper_3_1 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_3_1", context, CybebexRes.ResourceTypes.id));
            but_3_1 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_3_1", context, CybebexRes.ResourceTypes.id));
            text_3_1 = view.FindViewById<TextView>(CybebexRes.getResId("text_3_1", context, CybebexRes.ResourceTypes.id));
            text_3_1.SetTextColor(textcolor);
            wrapper_3_2 = view.FindViewById<LinearLayout>(CybebexRes.getResId("wrapper_3_2", context, CybebexRes.ResourceTypes.id));
            but_3_2 = view.FindViewById<ImageButton>(CybebexRes.getResId("but_3_2", context, CybebexRes.ResourceTypes.id));
            text_3_2 = view.FindViewById<TextView>(CybebexRes.getResId("text_3_2", context, CybebexRes.ResourceTypes.id));
            text_3_2.SetTextColor(textcolor);

            // Everything starts hidden, and AddItem makes each used slot's row, wrapper, button
            // and caption visible again. Gone views take no space, so unused rows do not leave
            // gaps.
            attrow_0.Visibility = ViewStates.Gone;
            attrow_1.Visibility = ViewStates.Gone;
            attrow_2.Visibility = ViewStates.Gone;
            attrow_3.Visibility = ViewStates.Gone;
            wrapper_0_0.Visibility = ViewStates.Gone;
            wrapper_0_1.Visibility = ViewStates.Gone;
            wrapper_0_2.Visibility = ViewStates.Gone;
            wrapper_1_0.Visibility = ViewStates.Gone;
            wrapper_1_1.Visibility = ViewStates.Gone;
            wrapper_1_2.Visibility = ViewStates.Gone;
            wrapper_2_0.Visibility = ViewStates.Gone;
            wrapper_2_1.Visibility = ViewStates.Gone;
            wrapper_2_2.Visibility = ViewStates.Gone;
            wrapper_3_0.Visibility = ViewStates.Gone;
            wrapper_3_1.Visibility = ViewStates.Gone;
            wrapper_3_2.Visibility = ViewStates.Gone;
            but_0_0.Visibility = ViewStates.Gone;
            but_0_1.Visibility = ViewStates.Gone;
            but_0_2.Visibility = ViewStates.Gone;
            but_1_0.Visibility = ViewStates.Gone;
            but_1_1.Visibility = ViewStates.Gone;
            but_1_2.Visibility = ViewStates.Gone;
            but_2_0.Visibility = ViewStates.Gone;
            but_2_1.Visibility = ViewStates.Gone;
            but_2_2.Visibility = ViewStates.Gone;
            but_3_0.Visibility = ViewStates.Gone;
            but_3_1.Visibility = ViewStates.Gone;
            but_3_2.Visibility = ViewStates.Gone;
            text_0_0.Visibility = ViewStates.Gone;
            text_0_1.Visibility = ViewStates.Gone;
            text_0_2.Visibility = ViewStates.Gone;
            text_1_0.Visibility = ViewStates.Gone;
            text_1_1.Visibility = ViewStates.Gone;
            text_1_2.Visibility = ViewStates.Gone;
            text_2_0.Visibility = ViewStates.Gone;
            text_2_1.Visibility = ViewStates.Gone;
            text_2_2.Visibility = ViewStates.Gone;
            text_3_0.Visibility = ViewStates.Gone;
            text_3_1.Visibility = ViewStates.Gone;
            text_3_2.Visibility = ViewStates.Gone;

            maxsize = LayoutHelper.FromDp(context, 50);
            padding = LayoutHelper.FromSp(context, 15);
            // Resetting the cursor here is what makes each popup start at slot 0,0. The limits go
            // back to three by three.
            row = 0;
            column = 0;
            maxcolumn = 3;
            maxrow = 3;
        }

        /// <summary>
        /// Toggles a colleague's favourite state without a dialog. Logged-on colleagues (UserType
        /// 3) are changed in the local colleagues list; the others go through ConfClass, whose
        /// result callback toasts any response other than OK. It always returns true and never
        /// writes errmsg, so callers learn of a server failure only from the toast.
        /// </summary>
        public static bool AddRemoveFromFavourites(UserStatus us, ref string errmsg)
        {
            if (us.favourite)
            {
                if (us.UserType == 3)//Logged on
                {
                    StatusDataHandler.colleguesstatus.RemoveFavourite(us.userid);
                }
                else
                {
                    ConfClass.RemoveFromFavourites
                        (us, delegate(UserStatus userstatus)
                            {
                                if (userstatus != null && userstatus.response != null && !userstatus.response.Equals("OK"))
                                    MessageBox.Toasta(global::Android.App.Application.Context, us.Name + " could not be removed from your favourite list " + userstatus.response, ToastLength.Short);
                            }
                        );
                    // Cleared at once, without waiting for the server reply. The add branch below
                    // does not set favourite to true.
                    us.favourite = false;
                }
                if (favouritechanged != null)
                    favouritechanged(true);
            }
            else
            {
                if (us.UserType == 3)//Logged on
                {
                    // Exists guards against adding the same user id twice; Sort runs only after an
                    // actual insert.
                    if (!StatusDataHandler.colleguesstatus.Exists(us.userid))
                    {
                        StatusDataHandler.colleguesstatus.Add(us, true);
                        StatusDataHandler.colleguesstatus.Sort();
                    }
                }
                else
                {
                    ConfClass.AddToFavourites
                        (us, delegate(UserStatus userstatus)
                            {
                                if (userstatus != null && userstatus.response != null && !userstatus.response.Equals("OK"))
                                    MessageBox.Toasta(global::Android.App.Application.Context, us.Name + " could not be added to your favourite list " + userstatus.response, ToastLength.Short);
                            }
                        );
                }
                if (favouritechanged != null)
                    favouritechanged(false);
            }

            return true;
        }

        /// <summary>
        /// Builds the main colleague popup. Items are added in a fixed order, each only when its
        /// condition holds: status page, transfer of the active call, favourite toggle, chat,
        /// email, share contact, show on map, and finally the phone numbers. The non-number
        /// handlers are made while alertdialog is still null and read it only at tap time. The
        /// number rows are added after Create and receive the dialog as an argument.
        /// </summary>
        public static void ShowColleguePopup(Context context, UserStatus us, bool fromfragment = true, bool incomingcall = false)
        {
            itemcount = 1;
            AlertDialog alertdialog = null;

            AlertDialog.Builder builder = LayoutHelper.CreateAlert(context, "Popup");
            View view = LayoutInflater.FromContext(context).Inflate(colleguepopup, null);

            SetupItems(view, context, us.Name, "", "");

            string item3 = "";
            // The status item needs a non-blank name and a UserType other than 0; its caption is
            // the name itself.
            if (us.Name != null && !us.Name.Trim().Equals("") && us.UserType != 0)
            {
                item3 = us.Name;
                EventHandler mycal = delegate(object sender, EventArgs e)
                {
                    MainActivityHelper.collegueviewActive = true;
                    alertdialog.Dismiss();
                    // Opens the colleague's Status fragment. From a fragment, the current
                    // activity's manager is used. Otherwise the main activity's support manager is
                    // used and the current activity is finished. If neither applies, tx stays null
                    // and nothing opens, although collegueviewActive was already set.
                    global::Android.App.Fragment myFragment = new Status(us);

                    global::Android.App.FragmentTransaction tx = null;
                    if (fromfragment)
                        tx = ((Activity)context).FragmentManager.BeginTransaction();
                    else if (MainActivityHelper.SupportFragmentManager != null)
                    {
                        tx = MainActivityHelper.SupportFragmentManager.BeginTransaction();
                        ((Activity)context).Finish();
                    }
                    if (tx != null)
                    {
                        tx.Remove(myFragment);
                        tx.Replace(ColleguePopup.fragmentContainer, myFragment);
                        tx.AddToBackStack(us.Name);
                        // CommitAllowingStateLoss lets the commit go through even after the
                        // activity saved its state, where a plain Commit would throw.
                        tx.CommitAllowingStateLoss();
                    }
                };
                AddItem(view, mycal, item3, ColleguePopup.info, context);
            }

            if (incomingcall)
            {
                EventHandler incallpickup = delegate(object sender, EventArgs e)
                {
                    // Runs the menu entry registered for call transfer only when it has at least
                    // one form item. The dialog closes either way.
                    ClientMenu.menu m = LoadMenu.GetMenuByMotherStat((int)MenuItems.Transfercall);
                    if (m != null && m.action != null && m.action.formitem != null && m.action.formitem.Length > 0)
                        LayoutHelper.ExecuteOneMenuItemWithForms(m);
                    alertdialog.Dismiss();
                };
                AddItem(view, incallpickup, StringExtensions.translate("transferactivecall"), ColleguePopup.transfercall, context);
            }

            // The toggle's direction is fixed from us.favourite when the popup is built. Tapping
            // closes the dialog, so the stale label is never shown again.
            if (us.favourite)
            {
                EventHandler mycal1 = delegate(object sender, EventArgs e)
                {
                    if (us.UserType == 3)//Logged on
                    {
                        StatusDataHandler.colleguesstatus.RemoveFavourite(us.userid);
                    }
                    else
                    {
                        string msg = "";
                        ConfClass.RemoveFromFavourites
                            (us, delegate(UserStatus userstatus)
                                {
                                    if (userstatus == null || userstatus.response == null || userstatus.response.Equals("OK"))
                                        return;
                                    msg = userstatus.response;
                                    // context is cast to Activity here, as in the status and map
                                    // items, so these popups must be opened from an Activity.
                                    MRunOnUiThread.Run((Activity)context, delegate
                                      {
                                          MessageBox.Show(context, us.Name + " could not be removed from your favourite list " + msg);
                                      }
                                    , "colleguepopup RemoveFromFavourites");
                                }
                            );
                        // For a colleague who is not logged on, the dialog closes and the handler
                        // returns before favouritechanged is raised. us.favourite is not changed
                        // in this path.
                        alertdialog.Dismiss();
                        return;
                    }
                    if (favouritechanged != null)
                        favouritechanged(true);
                    alertdialog.Dismiss();
                };
                AddItem(view, mycal1, StringExtensions.translate("genremovefromfavourites"), ColleguePopup.favoritestarborder, context);
            }
            else
            {
                EventHandler mycal1 = delegate(object sender, EventArgs e)
                {
                    if (us.UserType == 3)//Logged on
                    {
                        if (!StatusDataHandler.colleguesstatus.Exists(us.userid))
                        {
                            StatusDataHandler.colleguesstatus.Add(us, true);
                            StatusDataHandler.colleguesstatus.Sort();
                        }
                    }
                    else
                    {
                        string msg = "";
                        ConfClass.AddToFavourites
                            (us, delegate(UserStatus userstatus)
                                {
                                    if (userstatus == null || userstatus.response == null || userstatus.response.Equals("OK"))
                                        return;
                                    msg = userstatus.response;
                                    MRunOnUiThread.Run((Activity)context, delegate
                                    {
                                        MessageBox.Show(context, us.Name + " could not be added to your favourite list " + msg);
                                    }
                                    , "colleguepopup AddToFavourites");
                                }
                            );
                        // Unlike removal, the add path continues, raises favouritechanged(false)
                        // and dismisses the dialog a second time.
                        alertdialog.Dismiss();
                    }
                    if (favouritechanged != null)
                        favouritechanged(false);
                    alertdialog.Dismiss();
                };
                AddItem(view, mycal1, StringExtensions.translate("genaddtofavourites"), ColleguePopup.favoritestar, context);
            }

            // Chat is offered only for other colleagues, not the own status, when ctisip is on and
            // the user type is one of the two CYBEBEX types.
            if (!us.MyStatus && ConfClass.ctisip)
                if (us.UserType == CybebexUserTypes.CYBEBEX || us.UserType == CybebexUserTypes.CYBEBEXMULTIPLE)
                {
                    EventHandler mycalchat = delegate(object sender, EventArgs e)
                        {
                            alertdialog.Dismiss();

                            Intent intentchat = new Intent(context, typeof(AlleDor.Chat));
                            // The target user is handed to the Chat activity through its static us
                            // field, not through the Intent.
                            AlleDor.Chat.us = us;
                            context.StartActivity(intentchat);
                        };
                    AddItem(view, mycalchat, StringExtensions.translate("chat"), ColleguePopup.chatbubbles, context);
                }

            if (us.email != null && !us.email.Trim().Equals(""))
            {
                EventHandler mycalemail = delegate(object sender, EventArgs e)
                {
                    alertdialog.Dismiss();

                    // ActionSendto with a mailto URI limits the chooser to mail apps; FromParts
                    // puts the address in the URI's scheme-specific part.
                    Intent emailIntent = new Intent(Intent.ActionSendto,
                            Android.Net.Uri.FromParts("mailto", us.email, null));
                    context.StartActivity(Intent.CreateChooser(emailIntent, "Send email..."));
                };
                AddItem(view, mycalemail, "Email", ColleguePopup.email, context);
            }

            if (!String.IsNullOrWhiteSpace(us.Name))
            {
                EventHandler mycalsharecontact = delegate(object sender, EventArgs e)
                {
                    alertdialog.Dismiss();
                    AndroidHelpers.SendContactInfo(us, context);
                };
                AddItem(view, mycalsharecontact, StringExtensions.translate("sharecontact"), ColleguePopup.shareContact, context);
            }

            double xlat = 0;
            double xlong = 0;

            // ValidLocation writes the parsed coordinates into xlat and xlong. Only its result
            // decides whether the map item appears; the coordinates are not used afterwards.
            if (MapHelper.ValidLocation(us, ref xlat, ref xlong))
            {
                EventHandler mycal = delegate(object sender, EventArgs e)
                {
                    Intent allmaps = null;

                    // Any provider setting other than GoogleMaps opens ColleguesAllMapMB. The user
                    // to show is passed through the chosen activity's static vstatus field.
                    if (StringExtensions.GetConfInt("MAPPROVIDER") != (int)MapHelper.MapProvider.GoogleMaps)
                    {
                        allmaps = new Intent(context, typeof(ColleguesAllMapMB));
                        ColleguesAllMapMB.vstatus = us;
                    }
                    else
                    {
                        allmaps = new Intent(context, typeof(ColleguesAllMap));
                        ColleguesAllMap.vstatus = us;
                    }
                    ((Activity)context).RunOnUiThread(() =>
                    {
                        context.StartActivity(allmaps);
                    });
                };
                AddItem(view, mycal, "Show on Map", ColleguePopup.position, context);
            }

            builder.SetView(view);
            // Create comes after the non-number items, so their handlers, which read alertdialog
            // only when tapped, find the created dialog.
            alertdialog = builder.Create();

            // The numbers go last, so they fill the slots after the other items, and their
            // handlers receive the created dialog directly.
            AddPhoneNumbers(us, view, alertdialog, context);
            alertdialog.Show();
        }

        /// <summary>
        /// The map overlay view currently added to the window manager, or null. Access goes through
        /// pview, whose setter logs every clearing; RemoveViewMap changes it only while holding
        /// Sync.
        /// </summary>
        public static View _pview;
        /// <summary>
        /// Serializes RemoveViewMap calls from the buttons, the Back key and the back-press event,
        /// so the overlay is torn down by one caller at a time.
        /// </summary>
        public static object Sync = new object();
        public static View pview 
        {
            get 
            {
                return _pview;
            }
            set
            {
                _pview = value;
                if (_pview == null)
                    Logging.WriteLogEntry("pview -> null");
            }
        }
        /// <summary>
        /// Id of the inflated overlay root, recorded by ShowMapPopup.
        /// </summary>
        public static int pviewid = 0;

        /// <summary>
        /// Set to false when an overlay is shown and to true once RemoveViewMap finds the view
        /// detached from the window.
        /// </summary>
        public static bool isClosed;
        /// <summary>
        /// Tears down the map overlay and tells the caller whether its action may go ahead. It
        /// returns true when pview was attached and the removal calls did not throw, even if the
        /// view is still attached afterwards. In every other case, including a missing
        /// WindowManager, it returns false, and the ShowMapPopup actions then do nothing.
        /// </summary>
        public static bool RemoveViewMap(object sender)
        {
            if (AndroidHelpers.mainactivity.WindowManager != null)
            {
                lock (Sync)
                {
                    // IsAttachedToWindow chooses the path. An attached view is removed through the
                    // window manager, a detached one is only disposed, and a missing one is
                    // dismantled from the sender.
                    if (pview != null && pview.IsAttachedToWindow)
                    {
                        bool ret = true;
                        pview.Visibility = ViewStates.Gone;
                        try
                        {
                            // Attachment is checked again after both calls. The view is disposed
                            // and pview cleared only once it has left the window; otherwise the
                            // reference is kept and the problem is logged.
                            AndroidHelpers.mainactivity.WindowManager.RemoveView(pview);
                            AndroidHelpers.mainactivity.WindowManager.RemoveViewImmediate(pview);
                            isClosed = !pview.IsAttachedToWindow;
                            if (isClosed)
                            {
                                pview.Dispose();
                                pview = null;
                            }
                            else
                            {
                                Logging.WriteLogEntry("RemoveViewMap Problem2");
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.WriteLogEntry(ex, "RemoveViewMap Problem");
                            ret = false;
                        }
                        return ret;
                    }
                    else
                    {
                        // A view that exists but is not attached is disposed without calling the
                        // window manager.
                        if (pview != null)
                        {
                            Logging.WriteLogEntry("RemoveViewMap Problem");
                            pview.Dispose();
                            pview = null;
                        }
                        else
                        {
                            Logging.WriteLogEntry("RemoveViewMap Problem");
                            // With no tracked view, the overlay is dismantled upward from the
                            // tapped button. Its three LinearLayout ancestors are hidden, emptied
                            // and disposed, outermost of the three first, and the fourth ancestor
                            // is asked to lay out again. Any other sender, including the null from
                            // the back-press handler, leaves nothing to do.
                            if (sender != null && sender is ImageButton)
                            {
                                Android.Views.IViewParent myparent1 = ((ImageButton)sender).Parent;
                                if (myparent1 != null && myparent1 is LinearLayout)
                                {
                                    Android.Views.IViewParent myparent2 = ((LinearLayout)myparent1).Parent;
                                    if (myparent2 != null && myparent2 is LinearLayout)
                                    {
                                        Android.Views.IViewParent myparent3 = ((LinearLayout)myparent2).Parent;
                                        if (myparent3 != null && myparent3 is LinearLayout)
                                        {
                                            Android.Views.IViewParent myparent4 = ((LinearLayout)myparent3).Parent;
                                            ((LinearLayout)myparent3).Visibility = ViewStates.Gone;
                                            ((LinearLayout)myparent3).RemoveAllViews();
                                            ((LinearLayout)myparent3).Invalidate();
                                            ((LinearLayout)myparent3).ForceLayout();
                                            ((LinearLayout)myparent3).Dispose();
                                            ((LinearLayout)myparent2).Visibility = ViewStates.Gone;
                                            ((LinearLayout)myparent2).RemoveAllViews();
                                            ((LinearLayout)myparent2).Invalidate();
                                            ((LinearLayout)myparent2).ForceLayout();
                                            ((LinearLayout)myparent2).Dispose();
                                            ((LinearLayout)myparent1).Visibility = ViewStates.Gone;
                                            ((LinearLayout)myparent1).RemoveAllViews();
                                            ((LinearLayout)myparent1).Invalidate();
                                            ((LinearLayout)myparent1).ForceLayout();
                                            ((LinearLayout)myparent1).Dispose();
                                            myparent4.RequestLayout();
                                            myparent4.Dispose();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the colleague popup layout as a floating window over the main activity for a map
        /// marker, with the name, map timestamp and location text as headers. Its items copy the
        /// address, open a maps app, start navigation, unmark the entry when its status is Geo, and
        /// exit. Every action first calls RemoveViewMap and runs only if that returns true. The
        /// view is added to the window manager last, after all slots and handlers are set.
        /// </summary>
        public static void ShowMapPopup(UserStatus vstatus, TeltaLix.UpdateMapMarkers updmapmarkers = null)
        {
            LayoutInflater mInflater = LayoutInflater.FromContext(AndroidHelpers.mainactivity);
            // Reset for the new overlay; RemoveViewMap sets it again once this view leaves the
            // window.
            isClosed = false;
            // From here on, pview holds the new overlay, and RemoveViewMap works on this
            // reference.
            pview = mInflater.Inflate(colleguepopup, null);
            pviewid = pview.Id;
            // WrapContent in both directions sizes the window to the popup. NotFocusable together
            // with NotTouchModal lets touches outside the popup reach the map behind it.
            WindowManagerLayoutParams myparams = new WindowManagerLayoutParams
                (WindowManagerLayoutParams.WrapContent, WindowManagerLayoutParams.WrapContent, WindowManagerTypes.PriorityPhone, WindowManagerFlags.NotFocusable | WindowManagerFlags.NotTouchModal, Format.Translucent);
            int width = AndroidHelpers.mainactivity.Resources.DisplayMetrics.WidthPixels / 15;
            myparams.X = 0;
            myparams.Y = 0;
            // Replaces the Translucent format given to the constructor.
            myparams.Format = Format.Transparent;

            // The overlay reuses SetupItems, so it shares the static cursor and widget fields with
            // the dialog popups.
            SetupItems(pview, AndroidHelpers.mainactivity, vstatus.Name, vstatus.MapTimeStamp, vstatus.locationtext);
            EventHandler mycal = delegate(object sender, EventArgs e)
            {
                if (!RemoveViewMap(sender))
                    return;
                string text = vstatus.locationtext;
                // Copies the location text under the fixed clip label "label".
                ClipboardManager clipboard = (ClipboardManager)AndroidHelpers.mainactivity.GetSystemService(Context.ClipboardService);
                ClipData clip = ClipData.NewPlainText("label", text);
                clipboard.PrimaryClip = clip;
            };

            EventHandler mycal1 = delegate(object sender, EventArgs e)
            {
                if (!RemoveViewMap(sender))
                    return;
                // Commas in the stored coordinates are replaced so the URI keeps the lat,long
                // form. Example: gpslat "48,13" and gpslong "11,58" give geo:48.13,11.58.
                Android.Net.Uri geoLocation = Android.Net.Uri.Parse("geo:" + vstatus.gpslat.Replace(",", ".") + "," + vstatus.gpslong.Replace(",", "."));
                Intent mapIntent = new Intent(Intent.ActionView, geoLocation);
                AndroidHelpers.mainactivity.StartActivity(mapIntent);
            };

            EventHandler mycal2 = delegate(object sender, EventArgs e)
            {
                if (!RemoveViewMap(sender))
                    return;
                // Same coordinates in a google.navigation URI. If no installed app handles it,
                // StartActivity throws.
                Android.Net.Uri geoLocation = Android.Net.Uri.Parse("google.navigation:q=" + vstatus.gpslat.Replace(",", ".") + "," + vstatus.gpslong.Replace(",", "."));
                Intent mapIntent = new Intent(Intent.ActionView, geoLocation);
                AndroidHelpers.mainactivity.StartActivity(mapIntent);
            };

            EventHandler mycal3 = null;
            // Unmarking exists only for Geo entries. If AddDeleteUpdateGeoItem returns false, an
            // Error box is shown at once. Otherwise its callback toasts any non-OK response and
            // then refreshes the markers through updmapmarkers, when one was given, whatever the
            // response.
            if (vstatus.UserType == (int)StatusTypes.Geo)
                mycal3 = delegate(object sender, EventArgs e)
                {
                    if (!RemoveViewMap(sender))
                        return;
                    if (!ConfClass.AddDeleteUpdateGeoItem(vstatus.Name, vstatus.ints, vstatus.clientversion, 1, 0, 0, vstatus.ClientUpdatesAvailable, delegate(UserStatus us)
                                                {
                                                    if (!us.response.Equals("OK"))
                                                        MessageBox.Toasta(AndroidHelpers.mainactivity, us.response, ToastLength.Short);
                                                    if (updmapmarkers != null)
                                                        updmapmarkers();
                                                }//update map
                        )
                        )
                        MessageBox.Show(AndroidHelpers.mainactivity, "Error");
                };

            // Exit only removes the overlay and ignores the result.
            EventHandler mycal4 = delegate(object sender, EventArgs e)
            {
                RemoveViewMap(sender);
            };

            // Every overlay item gets 60 pixels of icon padding. With the unmark item there are
            // five items: row 0 fills, then slots 1,0 and 1,1.
            AddItem(pview, mycal, StringExtensions.translate("copyadress"), ColleguePopup.position, AndroidHelpers.mainactivity, null, 60);
            AddItem(pview, mycal1, StringExtensions.translate("openmaps"), ColleguePopup.position, AndroidHelpers.mainactivity, null, 60);
            AddItem(pview, mycal2, StringExtensions.translate("navigateto"), ColleguePopup.position, AndroidHelpers.mainactivity, null, 60);
            if (mycal3 != null)
                AddItem(pview, mycal3, StringExtensions.translate("unmark") + " " + vstatus.Name, ColleguePopup.pin, AndroidHelpers.mainactivity, null, 60);
            AddItem(pview, mycal4, StringExtensions.translate("gendefaultexit"), ColleguePopup.exit, AndroidHelpers.mainactivity, null, 60);

            // The Back key on the overlay removes it too. Here the sender is the overlay view, not
            // an ImageButton.
            pview.KeyPress += delegate(object sender, View.KeyEventArgs e)
            {
                if (e.KeyCode == Keycode.Back)
                {
                    ColleguePopup.RemoveViewMap(sender);
                }
            };

            // Removing the handler before adding it keeps exactly one subscription however often
            // the popup is shown, so one back press runs the teardown once.
            AlleDor.ColleguesAllMapMB.onBackPressed -= ColleguePopup.ShowMapOnBackPress;
            AlleDor.ColleguesAllMapMB.onBackPressed += ColleguePopup.ShowMapOnBackPress;
            // The overlay appears only with this call; everything above configures it first.
            AndroidHelpers.mainactivity.WindowManager.AddView(pview, myparams);
        }

        /// <summary>
        /// Back-press hook of the map activity. It removes the overlay without a sender, so when
        /// pview is already gone nothing else is touched, and it unsubscribes itself until the next
        /// ShowMapPopup.
        /// </summary>
        public static void ShowMapOnBackPress()
        {
            ColleguePopup.RemoveViewMap(null);
            AlleDor.ColleguesAllMapMB.onBackPressed -= ColleguePopup.ShowMapOnBackPress;
        }


        /// <summary>
        /// Asks the desk phone to dial the tag's number. It sends ctdialdeskphonedata, then
        /// *postvar1:, the number after FixNumber, and #, to txtRemoteHost. Example: with stored
        /// data D and a fixed number 0123 the request text is D*postvar1:0123#. A blank
        /// ctdialdeskphonedata sends nothing and leaves the dialog open.
        /// </summary>
        public static void DialFromDeskPhone(AlertDialog alertdialog, DialTag user, Context context)
        {
            string errmsg = "";
            // When IsDemoMessage returns true, its errmsg is shown instead of sending any request.
            if (ConfClass.IsDemoMessage(ref errmsg))
            {
                MessageBox.Show(context, errmsg);
                if (alertdialog != null)
                    alertdialog.Dismiss();
                return;
            }

            if (!ConfClass.ctdialdeskphonedata.Trim().Equals(""))
            {
                IpEvvorio.DoIpEvvorio(
                 ConfClass.ctdialdeskphonedata + "*postvar1:" + HandleRequest.FixNumber("ContactNumber", user.number, true) + "#"
                , ConfClass.txtRemoteHost, true, 0, "Dial from deskphone");
                if (alertdialog != null)
                    alertdialog.Dismiss();
            }
        }

        /// <summary>
        /// Same request for a number given directly, with no dialog to close.
        /// </summary>
        public static void DialFromDeskPhone(UserStatus user, string number, Context context)
        {
            string errmsg = "";
            if (ConfClass.IsDemoMessage(ref errmsg))
            {
                MessageBox.Show(context, errmsg);
                return;
            }

            if (!ConfClass.ctdialdeskphonedata.Trim().Equals(""))
            {
                IpEvvorio.DoIpEvvorio(ConfClass.ctdialdeskphonedata + "*postvar1:" + HandleRequest.FixNumber("ContactNumber", number, true) + "#"
                , ConfClass.txtRemoteHost, true, 0, "Dial from deskphone");
            }
        }

        /// <summary>
        /// Dials a given number for a user. It sets the call picture from the user's phone book
        /// photo, or else from the availability drawable chosen by AvailableTypeImages. It then
        /// hands the number and the user's name to Dtmf.
        /// </summary>
        public static void Dial(UserStatus us, string number, Context context)
        {
            string errmsg = "";
            if (ConfClass.IsDemoMessage(ref errmsg))
            {
                MessageBox.Show(context, errmsg);
                return;
            }

            // A phone book photo takes precedence over the availability picture.
            if (us.phonebookpic != null)
            {
                ConfClass.currentcallpic = BitmapHelpers.FromByteArray(us.phonebookpic);
            }
            else
            {
                int resource = CybebexRes.getResId(AvailableTypes.AvailableTypeImages(us.Available.ToInt(), 5, us.dialing.ToInt()), context, "drawable");
                ConfClass.currentcallpic = BitmapFactory.DecodeResource(context.Resources, resource);

                // Only the drawable bitmap gets its background changed; the photo is used as
                // decoded.
                ConfClass.currentcallpic = BitmapHelpers.ChangeBackground((Bitmap)ConfClass.currentcallpic);
            }
            // Dtmf receives the main activity, not the caller's context.
            Dtmf.context = AndroidHelpers.mainactivity;
            Dtmf.Dial(number, us.Name, true, us, false);
        }

        /// <summary>
        /// Dials a bare number. The number doubles as the display name, no user is passed, and
        /// ConfClass.currentcallpic is not changed here.
        /// </summary>
        public static void Dial(string number, Context context)
        {
            string errmsg = "";
            if (ConfClass.IsDemoMessage(ref errmsg))
            {
                MessageBox.Show(context, errmsg);
                return;
            }
            Dtmf.context = AndroidHelpers.mainactivity;
            Dtmf.Dial(number, number, true, null, false);
        }

        /// <summary>
        /// Asks the PBX to call back the number, announcing it with the colleague's name. A failure
        /// shows a short toast with the returned error text. In demo mode it returns silently,
        /// whereas Dial shows a message.
        /// </summary>
        public static void CallBackPBX(AlertDialog alertdialog, DialTag user, Context context, UserStatus collegue, string number)
        {
            if (ConfClass.IsDemoMessage())
                return;
            string errmsg = string.Empty;
            // CallBack fills errmsg when it returns false.
            if (!ConfClass.CallBack(number, collegue.Name, ref errmsg))
            {
                MessageBox.Toasta(context, errmsg, ToastLength.Short);
            }
        }

        /// <summary>
        /// Version without a colleague: the number is also used as the name.
        /// </summary>
        public static void CallBackPBX(Context context, string number)
        {
            if (ConfClass.IsDemoMessage())
                return;
            string errmsg = string.Empty;
            if (!ConfClass.CallBack(number, number, ref errmsg))
            {
                MessageBox.Toasta(context, errmsg, ToastLength.Short);
            }
        }

        /// <summary>
        /// Group version: the group name is used as the name.
        /// </summary>
        public static void CallBackPBX(AlertDialog alertdialog, DialTag user, Context context, AcdGroup collegue, string number)
        {
            if (ConfClass.IsDemoMessage())
                return;
            string errmsg = string.Empty;
            if (!ConfClass.CallBack(number, collegue.AcdGroupName, ref errmsg))
            {
                MessageBox.Toasta(context, errmsg, ToastLength.Short);
            }
        }

        /// <summary>
        /// Dials the number stored on a button's DialTag. A user tag sets the picture from the
        /// photo or the availability drawable, and the name from the user. A group tag uses the
        /// konference24 drawable and the group name. A tag with neither dials with an empty name
        /// and leaves the picture unchanged. The dialog closes after dialing, or after the demo
        /// message.
        /// </summary>
        public static void Dial(AlertDialog alertdialog, DialTag user, Context context)
        {
            string errmsg = "";
            string dialingname = string.Empty;
            // us stays null for a group tag and is passed to Dtmf.Dial as null.
            UserStatus us = user.us;
            string number = user.number;
            if (ConfClass.IsDemoMessage(ref errmsg))
            {
                MessageBox.Show(context, errmsg);
                if (alertdialog != null)
                    alertdialog.Dismiss();
                return;
            }

            // us is checked before acdgroup; each DialTag constructor sets only one of them.
            if (us != null)
            {
                if (us.phonebookpic != null)
                {
                    dialingname = us.Name;
                    ConfClass.currentcallpic = BitmapHelpers.FromByteArray(us.phonebookpic);
                }
                else
                {
                    int resource = CybebexRes.getResId(AvailableTypes.AvailableTypeImages(us.Available.ToInt(), 5, us.dialing.ToInt()), context, "drawable");
                    ConfClass.currentcallpic = BitmapFactory.DecodeResource(context.Resources, resource);

                    ConfClass.currentcallpic = BitmapHelpers.ChangeBackground((Bitmap)ConfClass.currentcallpic);
                    dialingname = us.Name;
                }
            }
            else if (user.acdgroup != null)
            {
                int resource = CybebexRes.getResId("konference24", context, "drawable");
                ConfClass.currentcallpic = BitmapFactory.DecodeResource(context.Resources, resource);
                ConfClass.currentcallpic = BitmapHelpers.ChangeBackground((Bitmap)ConfClass.currentcallpic);
                dialingname = user.acdgroup.AcdGroupName;
            }
            Dtmf.context = AndroidHelpers.mainactivity;
            Dtmf.Dial(number, dialingname, true, us, false);

            if (alertdialog != null)
                alertdialog.Dismiss();
        }
    }
}
