/*
 * Shows a start screen whose button either closes it or sets the app up and moves the user on. If
 * the app is already initialized, OnCreate skips the screen and opens myHome at once. Otherwise
 * the button, like the back key, goes through OnBackPressed.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Util;
using Android.Views;
using PhotoMagnetLib;

namespace PhotoMagnet
{    
    [global::Android.App.Activity(Label = "Photo Magnet", Icon = "@drawable/icon", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.ScreenSize, Theme = "@style/AppTheme")]
    public class About : global::Android.App.Activity
    {
        TextView lblDescription;
        Button btnAbout;
		bool bInAboutMode;        
        protected override void OnCreate(Bundle bundle)
        {
			base.OnCreate (bundle);            
			SetContentView(Resource.Layout.About);
            SetControls();
            if(modCommon.gvarAppInitialized)
            {
                StartActivity(typeof(myHome));
                // Calling Finish after StartActivity takes this screen off the back stack, so
                // pressing back in myHome does not come back here.
                Finish();
            }
        }
        void SetControls()
        {
            lblDescription = FindViewById<TextView>(Resource.Id.lblDescription);
			btnAbout = FindViewById<Button>(Resource.Id.btnAbout);
            btnAbout.Text = bInAboutMode ? "Thanks" : "Skip ";
			btnAbout.Click+= new EventHandler(btnAbout_Click);            
        }
        void btnAbout_Click (object sender, EventArgs e)
        {
           OnBackPressed();
        }
 
        public override void OnBackPressed()
        {
			// In about mode the button only closes the screen.
			if(bInAboutMode)
			{		        	
                    Finish();
                    return;
			}
			// The button is disabled first because InitApp runs on the UI thread and may take
			// time.
			btnAbout.Enabled = false;
			btnAbout.Text = "Working...";
            modCommon.InitApp(this,true);
            // More than ten Tag rows means the app was set up before. For example, 11 rows opens
            // myHome and clears the wizard's first-run flag, while 10 or fewer opens Wizard.
            if (PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.Tag).Rows.Count > 10)
            {
                modCommon.bWizardFirstTime = false;
                StartActivity(typeof (myHome));
            }
            else
            {                
                StartActivity(typeof (Wizard));
            }
            Finish();
        }
    }
}
