/*
 * Lets the user pick a reseller, then an installation, then a licence from three cascading
 * spinners. The app can then switch to that licence's IMEI, or go back to the device's own. The
 * hierarchy is fetched on a worker thread through ConfClass.GetImpersonate, and the UI-thread
 * continuation wires the buttons and spinners only when data came back. Each choice fills the next
 * spinner through a new adapter, and a licence choice refreshes the summary text. Both buttons
 * write ConfClass settings, call MainActivityHelper.DoUpdateConfig and close the activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using TeltaLix;
using Cybebex;

namespace AlleDor
{
    [Activity (Label = "Impersonate")]
    public class Impersonate : Activity
    {
        Spinner spinner1;
        Spinner spinner2;
        Spinner spinner3;

        Button button1;
        Button button2;
      
        private ResellerAdapter reselleradapter;
        private InstallationsAdapter installationadapter;
        private LicenseInfoAdapter licenseinfoadapter;
      
        private TextView textView1;

        /// <summary>
        /// The current selection at each level of the hierarchy. The licence is the one the
        /// Impersonate button uses.
        /// </summary>
        private ArrayOfImeisResellerInstallationLicenseinfo currentlicense;
        private ArrayOfImeisResellerInstallation currentinstallation;
        private ArrayOfImeisReseller currentreseller;

        /// <summary>
        /// Static, so it outlives the activity instance.
        /// </summary>
        public static string currentimei;

        /// <summary>
        /// Makes spinner1 ignore its first selection event. Android spinners raise one when an
        /// adapter is first attached, and that event would otherwise open the installation spinner
        /// before the user chooses anything.
        /// </summary>
        bool first = true;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            LayoutHelper.SetContextTheme(this, "AppThemeDay", "AppThemeNight");
            SetContentView(CybebexRes.getResId("Impersonate", this.BaseContext, CybebexRes.ResourceTypes.layout));

            spinner1 = FindViewById<Spinner>(CybebexRes.getResId("spinner1", this, CybebexRes.ResourceTypes.id));
            spinner2 = FindViewById<Spinner>(CybebexRes.getResId("spinner2", this, CybebexRes.ResourceTypes.id));
            spinner3 = FindViewById<Spinner>(CybebexRes.getResId("spinner3", this, CybebexRes.ResourceTypes.id));

            button1 = FindViewById<Button>(CybebexRes.getResId("button1", this, CybebexRes.ResourceTypes.id));
            button2 = FindViewById<Button>(CybebexRes.getResId("button2", this, CybebexRes.ResourceTypes.id));

            textView1 = FindViewById<TextView>(CybebexRes.getResId("textView1", this, CybebexRes.ResourceTypes.id));

            button1.Text = "Impersonate";
            button2.Text = "Use my default";

            GetInstallations();
        }

        /// <summary>
        /// Filled by reference from the worker thread and read on the UI thread as the message when
        /// no installations came back.
        /// </summary>
        string errmsg = string.Empty;

        void GetInstallations()
        {
            // The network call runs off the UI thread. Everything that touches views is posted
            // back through MRunOnUiThread.
            MThreadPool.QueueUserWorkItem(() =>
                {
                    var installations = ConfClass.GetImpersonate(ConfClass.osid, ref errmsg);
                    MRunOnUiThread.Run(this, () =>
                        {
                            if (installations != null)
                            {
                                // Handlers are attached only when data arrived. Without data the
                                // buttons do nothing, and the user sees the error message instead.
                                button1.Click += (object sender, EventArgs e) =>
                                {
                                    // Requires a licence with an IMEI. The device's own IMEI is
                                    // stored alongside the chosen one, and OVERWRITESETTINGS is
                                    // set before DoUpdateConfig reads it.
                                    if (currentlicense != null && currentlicense.imei != null)
                                    {
                                        ConfClass.IMEIOrg = DeviceData.IMEI(null);
                                        ConfClass.IMEIImpersonate = currentlicense.imei;
                                        ConfClass.OVERWRITESETTINGS = true;

                                        MainActivityHelper.DoUpdateConfig(ConfClass.OVERWRITESETTINGS); 

                                        Finish();
                                        return;
                                    }
                                    else
                                    {
                                        MessageBox.Show(this, "Please select a user to impersonate");
                                        return;
                                    }
                                };
                                button2.Click += (object sender, EventArgs e) =>
                                {
                                    // Clearing both IMEI fields returns the app to the device's
                                    // default identity, using the same update path as
                                    // impersonating.
                                    ConfClass.IMEIOrg = String.Empty;
                                    ConfClass.IMEIImpersonate = String.Empty;
                                    ConfClass.OVERWRITESETTINGS = true;
                                  
                                    MainActivityHelper.DoUpdateConfig(ConfClass.OVERWRITESETTINGS); 


                                    Finish();
                                    return;
                                };

                                reselleradapter = new ResellerAdapter(this, installations.reseller);
                                spinner1.Adapter = reselleradapter;

                                // Only the reseller spinner is visible at first. The lower levels
                                // appear as choices are made.
                                spinner2.Visibility = ViewStates.Gone;
                                spinner3.Visibility = ViewStates.Gone;

                                spinner1.ItemSelected += delegate(object sender, AdapterView.ItemSelectedEventArgs e)
                                {
                                    if (first)
                                    {
                                        first = false;
                                        return;
                                    }

                                    // A new reseller replaces the installation adapter and hides
                                    // the licence spinner until an installation is chosen.
                                    var reseller = reselleradapter.GetTheItem(e.Position);
                                    currentreseller = reseller;

                                    installationadapter = new InstallationsAdapter(this, reseller.installation);
                                    spinner2.Adapter = installationadapter;
                                    spinner2.RefreshDrawableState();

                                    spinner2.Visibility = ViewStates.Visible;
                                    spinner3.Visibility = ViewStates.Gone;

                                    return;
                                };
                                spinner2.ItemSelected += delegate(object sender, AdapterView.ItemSelectedEventArgs e)
                                {
                                    // Choosing an installation reveals the licence spinner and
                                    // fills it with that installation's licences.
                                    spinner3.Visibility = ViewStates.Visible;

                                    var installation = installationadapter.GetTheItem(e.Position);
                                    currentinstallation = installation;

                                    licenseinfoadapter = new LicenseInfoAdapter(this, installation.licenseinfo);
                                    spinner3.Adapter = licenseinfoadapter;
                                    spinner3.RefreshDrawableState();
                                };
                                spinner3.ItemSelected += delegate(object sender, AdapterView.ItemSelectedEventArgs e)
                                {
                                    // The licence choice is what the Impersonate button reads.
                                    var licnes = licenseinfoadapter.GetTheItem(e.Position);
                                    currentlicense = licnes;

                                    SetCurrentUser();
                                };
                            }
                            else
                            {
                                MessageBox.Show(this, errmsg);
                            }
                        }, "GetInstallations", true);
                }, "GetInstallations", 50000);
        }

        /// <summary>
        /// Builds up to three lines: reseller, installation and licence names, skipping any that
        /// are null. For example, reseller "R", installation name null and licence "L" give "R\nL";
        /// with the reseller name null, the text starts with a newline.
        /// </summary>
        void SetCurrentUser()
        {
            textView1.Text = string.Empty;
            if (currentreseller != null && currentreseller.resellername != null)
            {
                textView1.Text =  currentreseller.resellername;
            }
            if (currentinstallation != null && currentinstallation.installationname != null)
            {
                textView1.Text = textView1.Text + "\n" + currentinstallation.installationname;
            }
            if (currentlicense != null && currentlicense.licensename != null)
            {
                textView1.Text = textView1.Text + "\n" + currentlicense.licensename;
            }
        }
    }




    /// <summary>
    /// Spinner adapter over resellers, showing each reseller name in a shared row layout. The other
    /// two adapters below follow the same pattern.
    /// </summary>
    public class ResellerAdapter : BaseAdapter<ArrayOfImeisReseller>
    {
        private Activity context;
        private List<ArrayOfImeisReseller> items;

            public delegate void RefreshAdapter();
            public event RefreshAdapter refreshadaptercallback;

        /// <summary>
        /// Copies the array into a private list. A null array makes AddRange throw.
        /// </summary>
        public ResellerAdapter(Activity context, ArrayOfImeisReseller[] resellers)
        {
         
            this.context = context;
            items = new List<ArrayOfImeisReseller>();
            items.AddRange(resellers);
        }

        public override ArrayOfImeisReseller this[int position]
        {
            get { return items[position]; }
        }

        /// <summary>
        /// Replaces the contents in place. The caller is responsible for making the spinner redraw.
        /// </summary>
        public void UpdateItems(List<ArrayOfImeisReseller> chatitems)
        {
            items.Clear();
            items.AddRange(chatitems);
        }

        public ArrayOfImeisReseller GetTheItem(int position)
        {
            return items[position];
        }

        /// <summary>
        /// Positions serve as IDs, so IDs change whenever the list does.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get 
            { 
                if (items == null)
                    return 0;
             
                return items.Count();
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }

        /// <summary>
        /// Shared by the spinner's closed view and its drop-down rows. The row layout is inflated
        /// only when no recycled view is given, and the text is always reset for the new position.
        /// </summary>
        private View GetCustomView(int position, View view, ViewGroup parent)
        {
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(CybebexRes.getResId("Impersonaterow", context, CybebexRes.ResourceTypes.layout), null);
                view.SetBackgroundResource(CybebexRes.getResId("row_selectorc_trans", context, CybebexRes.ResourceTypes.drawable));
            }

            ArrayOfImeisReseller reseller = items[position];

            view.FindViewById<TextView>(CybebexRes.getResId("impersonatedesc", context, CybebexRes.ResourceTypes.id)).Text = reseller.resellername;

            return view;
        }

        public override int GetItemViewType(int position)
        {
            return 1;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }


    }




    /// <summary>
    /// Same pattern as ResellerAdapter, for the installations of one reseller, showing
    /// installationname.
    /// </summary>
    public class InstallationsAdapter : BaseAdapter<ArrayOfImeisResellerInstallation>
    {
        private Activity context;
        private List<ArrayOfImeisResellerInstallation> items;

        public delegate void RefreshAdapter();
        public event RefreshAdapter refreshadaptercallback;

        /// <summary>
        /// The array must not be null, because AddRange rejects null.
        /// </summary>
        public InstallationsAdapter(Activity context, ArrayOfImeisResellerInstallation[] resellers)
        {

            this.context = context;
            items = new List<ArrayOfImeisResellerInstallation>();
            items.AddRange(resellers);
        }

        public override ArrayOfImeisResellerInstallation this[int position]
        {
            get { return items[position]; }
        }

        public ArrayOfImeisResellerInstallation GetTheItem(int position)
        {
            return items[position];
        }

        public void UpdateItems(List<ArrayOfImeisResellerInstallation> chatitems)
        {
            items.Clear();
            items.AddRange(chatitems);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                if (items == null)
                    return 0;

                return items.Count();
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }

        /// <summary>
        /// Inflates the row only when no view is recycled, then shows the installation name for the
        /// position.
        /// </summary>
        private View GetCustomView(int position, View view, ViewGroup parent)
        {
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(CybebexRes.getResId("Impersonaterow", context, CybebexRes.ResourceTypes.layout), null);
                view.SetBackgroundResource(CybebexRes.getResId("row_selectorc_trans", context, CybebexRes.ResourceTypes.drawable));
            }

            ArrayOfImeisResellerInstallation reseller = items[position];

            view.FindViewById<TextView>(CybebexRes.getResId("impersonatedesc", context, CybebexRes.ResourceTypes.id)).Text = reseller.installationname;

            return view;
        }

        public override int GetItemViewType(int position)
        {
            return 1;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }


    }



    /// <summary>
    /// Same pattern again, for the licences of one installation, showing licensename.
    /// </summary>
    public class LicenseInfoAdapter : BaseAdapter<ArrayOfImeisResellerInstallationLicenseinfo>
    {
        private Activity context;
        private List<ArrayOfImeisResellerInstallationLicenseinfo> items;

        public delegate void RefreshAdapter();
        public event RefreshAdapter refreshadaptercallback;

        /// <summary>
        /// The array must not be null, because AddRange rejects null.
        /// </summary>
        public LicenseInfoAdapter(Activity context, ArrayOfImeisResellerInstallationLicenseinfo[] resellers)
        {

            this.context = context;
            items = new List<ArrayOfImeisResellerInstallationLicenseinfo>();
            items.AddRange(resellers);
        }

        public override ArrayOfImeisResellerInstallationLicenseinfo this[int position]
        {
            get { return items[position]; }
        }

        public ArrayOfImeisResellerInstallationLicenseinfo GetTheItem(int position)
        {
            return items[position];
        }

        public void UpdateItems(List<ArrayOfImeisResellerInstallationLicenseinfo> chatitems)
        {
            items.Clear();
            items.AddRange(chatitems);
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int Count
        {
            get
            {
                if (items == null)
                    return 0;

                return items.Count();
            }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }

        /// <summary>
        /// Inflates the row only when no view is recycled, then shows the licence name for the
        /// position.
        /// </summary>
        private View GetCustomView(int position, View view, ViewGroup parent)
        {
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(CybebexRes.getResId("Impersonaterow", context, CybebexRes.ResourceTypes.layout), null);
                view.SetBackgroundResource(CybebexRes.getResId("row_selectorc_trans", context, CybebexRes.ResourceTypes.drawable));
            }

            ArrayOfImeisResellerInstallationLicenseinfo reseller = items[position];

            view.FindViewById<TextView>(CybebexRes.getResId("impersonatedesc", context, CybebexRes.ResourceTypes.id)).Text = reseller.licensename;

            return view;
        }

        public override int GetItemViewType(int position)
        {
            return 1;
        }

        public override View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetCustomView(position, convertView, parent);
        }


    }


}
