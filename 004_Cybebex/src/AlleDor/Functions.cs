/*
 * A fragment that lays out the configured main functions as a grid of icon buttons, three per row,
 * and starts the chosen function when one is tapped. AddFunctions reads ConfClass.mainfunctions,
 * keeps entries with location 2 and a handled id, and builds each cell with AddFuncItem inside
 * rows made by AddFuncRow. A tap either pushes a fragment onto fragmentContainer through
 * StartFunc, or fills ServerWebView's static fields and starts that activity through
 * StartWebModule. A function id placed in quickstartfuncid is started once on the next resume and
 * then reset.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using System;
using Cybebex;
using TeltaLix;
using GartaTec;
using System.Collections.Generic;
using Android.Graphics;
using Android.Graphics.Drawables;



namespace AlleDor
{
    public class Functions : Fragment
    {
        /// <summary>
        /// These statics are overwritten by every OnCreateView, so they refer to the latest created
        /// view.
        /// </summary>
        public static Context context;
        public static Android.Views.View view;
        /// <summary>
        /// -1 means none. Any other id is started by the next OnResume and then set back to -1.
        /// </summary>
        public static int quickstartfuncid = -1;
        public static Functions Instance = null;
        public ScrollView funcmainscrolllayout;
        public LinearLayout funcmainlayout;
        /// <summary>
        /// lp fills the parent in both directions, since -1 is MatchParent. It is used for every
        /// row and for each cell's container.
        /// </summary>
        LinearLayout.LayoutParams lp, itemparams;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            view = inflater.Inflate(CybebexRes.getResId("Functions", inflater.Context, CybebexRes.ResourceTypes.layout), container, false);
            view.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));
            Instance = this;
            context = view.Context;
            funcmainscrolllayout = view.FindViewById<ScrollView>(CybebexRes.getResId("funcmainscrolllayout", context, CybebexRes.ResourceTypes.id));

            funcmainlayout= view.FindViewById<LinearLayout>(CybebexRes.getResId("funcmainlayout", context, CybebexRes.ResourceTypes.id));
            funcmainlayout.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));
            funcmainscrolllayout.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));

            LinearLayout mainlayout = view.FindViewById<LinearLayout>(CybebexRes.getResId("mainlayout", context, CybebexRes.ResourceTypes.id));
            mainlayout.SetBackgroundColor(LayoutHelper.GetColor(ColorTypes.ViewBackGround));

            lp = new LinearLayout.LayoutParams(-1,-1);
            itemparams = new LinearLayout.LayoutParams(0, -1, 0.3F);

            AddFunctions();

            return view;
        }

        public override void OnResume()
        {
            // Tab root status 7 is set while this fragment is resumed and cleared again in
            // OnPause.
            TeltaLix.MainFunctions.SetTabrootStatus(7, true);
            if (quickstartfuncid != -1)
            {
                StartFunc(quickstartfuncid);
                quickstartfuncid = -1;
            }
            MainActivityHelper.mainFunctionActive = false;
            base.OnResume();
        }

        public override void OnPause()
        {
            TeltaLix.MainFunctions.SetTabrootStatus(7, false);
            base.OnPause();
        }

        /// <summary>
        /// Builds one cell: a vertical layout with the image button on 0.8 of its height and the
        /// label on 0.2. The cell is added to the row with weight 0.3. With the row's WeightSum of
        /// 1, three cells take 0.9 of the width and leave 0.1 empty. onclick is attached to the
        /// image button only, not to the label.
        /// </summary>
        private void AddFuncItem(ref LinearLayout tablelayout, int imageresource, string text,string infotext, EventHandler onclick)
        {
            LinearLayout hlayout = new LinearLayout(context) { WeightSum = 1, LayoutParameters = lp, Orientation = Orientation.Vertical};

            ImageButton imagebutton = new ImageButton(context);
            imagebutton.SetImageResource(imageresource);
            imagebutton.Click += onclick;
            imagebutton.SetScaleType(ImageView.ScaleType.FitCenter);
            imagebutton.Background = new ColorDrawable(Color.Transparent);
            var phone = DeviceData.Is403;
            hlayout.AddView(imagebutton, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 0.8F));

            TextView funcusertv = new TextView(context);
            funcusertv.Text = text;
            funcusertv.Gravity = GravityFlags.Center;
            funcusertv.TextSize = 11;
            funcusertv.Background = new ColorDrawable(Color.Transparent);
            hlayout.AddView(funcusertv, new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 0.2F));

            tablelayout.AddView(hlayout, new LinearLayout.LayoutParams(0, LinearLayout.LayoutParams.MatchParent, 0.3F));

        }

        private LinearLayout AddFuncRow(int id)
        {
            // Rows are horizontal, fill the parent, and use the row number as their view id.
            LinearLayout hlayout = new LinearLayout(context) { WeightSum = 1, LayoutParameters = lp, Orientation = Orientation.Horizontal,Id=id };

            return hlayout;
        }

        private void StartFunc(int funcid)
        {
            // Ids 8, 11 and 13 each add a new fragment on top of fragmentContainer and push the
            // transaction on the back stack, so Back returns to this list. Any other id does
            // nothing. CommitAllowingStateLoss lets the commit go through even after the activity
            // has saved its state, accepting that the change can be lost when state is restored.
            switch (funcid)
            {
                case 8:
                    MainActivityHelper.mainFunctionActive = true;
                    Android.App.Fragment fm = new EvvorioMenu(7);
                    Android.App.FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();
                    // Only the "motherstatustostart" argument is passed on, and only when it is
                    // not blank. Otherwise EvvorioMenu starts without arguments.
                    if (Arguments!=null)
                    { 
                        string datatosend=Arguments.GetString("motherstatustostart");
                        if (!string.IsNullOrWhiteSpace(datatosend))
                        { 
                            Bundle b = new Bundle();
                            b.PutString("motherstatustostart", datatosend);
                            fm.Arguments = b;                            
                        }
                    }
                    fragmentTx.Add(CybebexRes.getResId("fragmentContainer", context, CybebexRes.ResourceTypes.id), fm);
                    fragmentTx.AddToBackStack(null);
                    fragmentTx.CommitAllowingStateLoss();                                        
                    break;
                case 11:
                    MainActivityHelper.mainFunctionActive = true;
                    Android.App.Fragment fm2 = new LoneWorker(7);
                    Android.App.FragmentTransaction fragmentTx2 = FragmentManager.BeginTransaction();
                    fragmentTx2.Add(CybebexRes.getResId("fragmentContainer", context, CybebexRes.ResourceTypes.id), fm2);
                    fragmentTx2.AddToBackStack(null);
                    fragmentTx2.CommitAllowingStateLoss();
                    break;
                case 13:
                    MainActivityHelper.mainFunctionActive = true;
                    Android.App.Fragment fm3 = new Hunting(null, null, 7);
                    Android.App.FragmentTransaction fragmentTx3 = FragmentManager.BeginTransaction();
                    fragmentTx3.Add(CybebexRes.getResId("fragmentContainer", context, CybebexRes.ResourceTypes.id), fm3);
                    fragmentTx3.AddToBackStack(null);
                    fragmentTx3.CommitAllowingStateLoss();
                    break;
            }
        }
        /// <summary>
        /// Picks the config string with the page data for id 10 or 12, and returns for any other
        /// id. The data travels through static fields because ServerWebView reads MData, TitleText
        /// and iconres in its OnCreate. URL is not set here, so ServerWebView decodes its URL and
        /// post data from MData, provided its URL is still blank.
        /// </summary>
        private void StartWebModule(MainFunction mf)
        {
            string WebConfigData;
            switch (mf.id)
            {
                case 10:
                    WebConfigData= ConfClass.GetConfString("CTLOCATIONMANAGERDATA");
                    break;
                case 12:
                    WebConfigData = ConfClass.GetConfString("CTSTATUSMANAGERDATA");
                    break;
                default:
                    return;
            }

            // The activity is started from mainactivity rather than from this fragment's context.
            Intent intent = new Intent(AndroidHelpers.mainactivity, typeof(ServerWebView));
            ServerWebView.MData = WebConfigData;
            ServerWebView.TitleText = mf.strresource;
            ServerWebView.iconres =CybebexRes.getResId(mf.iconresource_selected, AndroidHelpers.mainactivity, "drawable");
            AndroidHelpers.mainactivity.StartActivity(intent);
        }
        private void AddFunctions()
        {
            // indexincolumn counts cells in the current row, and a full row is only flushed when
            // the next function is visited. With four eligible functions, the fourth pass sees
            // indexincolumn 3, which is above maxcolumn 2. It adds row 0 and opens row 1, which
            // gets the fourth cell and is added after the loop.
            int rownr = 0;
            int indexincolumn = 0;
            int maxcolumn = 2;
            LinearLayout funcrow = AddFuncRow(rownr);

            foreach (MainFunction mf in ConfClass.mainfunctions)
            {
                // This check runs before the location filter, so an entry that is skipped can
                // still close a full row.
                if (indexincolumn > maxcolumn)
                {
                    rownr++;
                    indexincolumn = 0;
                    funcmainlayout.AddView(funcrow);
                    funcrow = AddFuncRow(rownr);
                }

                // Only location 2 entries are shown. Ids the switch does not list are skipped
                // without taking a cell.
                if (mf.location != 2)
                    continue;

                switch (mf.id)
                {
                    // Id 8 uses its unselected icon; every other handled id uses its selected
                    // icon.
                    case 8:
                        indexincolumn++;
                        // Each lambda captures this pass's mf. A foreach variable is fresh on
                        // every pass, so each button starts its own function.
                        AddFuncItem(ref funcrow, CybebexRes.getResId(mf.iconresource_unselected, context, "drawable"), mf.strresource.translate(), mf.infotext.translate(), (sender, e) =>
                        {
                            StartFunc(mf.id);
                        });
                        break;
                    case 9:
                        indexincolumn++;
                        AddFuncItem(ref funcrow, CybebexRes.getResId(mf.iconresource_selected, context, "drawable"), mf.strresource.translate(), mf.infotext.translate(), (sender, e) =>
                        {
                            MessageBox.Show(context, "Task manager");
                        });
                        break;
                    case 10:
                    case 12:
                        indexincolumn++;
                        AddFuncItem(ref funcrow, CybebexRes.getResId(mf.iconresource_selected, context, "drawable"), mf.strresource.translate(), mf.infotext.translate(), (sender, e) =>
                        {
                            StartWebModule(mf);

                        });
                        break;
                    case 11:
                        indexincolumn++;
                        AddFuncItem(ref funcrow, CybebexRes.getResId(mf.iconresource_selected, context, "drawable"), mf.strresource.translate(), mf.infotext.translate(), (sender, e) =>
                        {
                            StartFunc(mf.id);
                        });
                        break;
                    case 13:
                        indexincolumn++;
                        AddFuncItem(ref funcrow, CybebexRes.getResId(mf.iconresource_selected, context, "drawable"), mf.strresource.translate(), mf.infotext.translate(), (sender, e) =>
                        {
                            StartFunc(mf.id);
                        });
                        break;


                }


            }

            // The last row is added even when it is empty, for example when no function passes the
            // filter.
            funcmainlayout.AddView(funcrow);
        }

        /// <summary>
        /// Builds a fixed set of two rows, with ids 1 and 2, that does not depend on configuration.
        /// </summary>
        private void AddAvailableFunctions()
        {

            LinearLayout funcrow = AddFuncRow(1);

            AddFuncItem(ref funcrow, CybebexRes.getResId("hanvisa24", context, CybebexRes.ResourceTypes.drawable), "diversion".translate(), "Hanvisa bla bla", (sender, e) =>
            {
                Android.App.Fragment fm = new EvvorioMenu();
                Android.App.FragmentTransaction fragmentTx = FragmentManager.BeginTransaction();

                fragmentTx.Remove(fm);
                // Replace clears whatever is in fragmentContainer before adding EvvorioMenu,
                // unlike StartFunc, which adds on top.
                fragmentTx.Replace(CybebexRes.getResId("fragmentContainer", context, CybebexRes.ResourceTypes.id), fm);
                fragmentTx.AddToBackStack(null);
                fragmentTx.CommitAllowingStateLoss();
            });

            AddFuncItem(ref funcrow, CybebexRes.getResId("bubble_lightgrey", context, CybebexRes.ResourceTypes.drawable), "chat".translate(), "Hanvisa bla bla", (sender, e) =>
            {
                MessageBox.Show(context, "Chat overview");
            });

            AddFuncItem(ref funcrow, CybebexRes.getResId("checkbox", context, CybebexRes.ResourceTypes.drawable), "Task Manager", "Hanvisa bla bla", (sender, e) =>
            {
                MessageBox.Show(context, "TaskManager");
            });

            funcmainlayout.AddView(funcrow);

            LinearLayout funcrow2 = AddFuncRow(2);

            AddFuncItem(ref funcrow2, CybebexRes.getResId("egendef", context, CybebexRes.ResourceTypes.drawable), "gendefaultedit".translate(), "Hanvisa bla bla", (sender, e) =>
            {

                Intent editintent = new Intent(context, typeof(EditMenu));
                var edit_menu = LoadMenu.GetEditMenu();
                // The EditMenu statics are set before StartActivity because EditMenu.OnCreate
                // reads them to build its form and action bar.
                EditMenu.editmenus = edit_menu.menu1;
                EditMenu.iconresource = CybebexRes.getResId(edit_menu.img_resource, context, "drawable");
                EditMenu.title = edit_menu.str_resource.translate();
                EditMenu.subtitle = edit_menu.infotext.translate();

                StartActivity(editintent);

            });

            funcmainlayout.AddView(funcrow2);

        }

    }
}
