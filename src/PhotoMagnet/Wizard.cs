/*
 * Launcher activity that has the user tag photos as Myself, People, Events or Places. Choosing a
 * type in spType rebuilds a sentence-shaped form across the row layouts h1–h3, reusing one set of
 * views created in code. Tapping lblPhotos copies the photo table into modCommon.PhotoBoxTable and
 * opens PhotoBox; the number of photos picked comes back through OnActivityResult. btnDone writes
 * the typed name as a tag onto every checked row. It does this on a worker thread while a progress
 * dialog shows. bSelectionChanged decides whether the next photo pick starts from a fresh table.
 * bPhotosAdded decides whether myHome is notified with WIZARD_CODE when the wizard closes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using PhotoMagnetLib;
using R = PhotoMagnet.Resource;
using Environment = System.Environment;

namespace PhotoMagnet
{
    [Activity(Label = "Photo Magnet", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.ScreenSize, Icon = "@drawable/icon",
   Theme = "@style/AppTheme", MainLauncher = true, WindowSoftInputMode = SoftInput.StateHidden)]
    public class Wizard : Activity
    {
        /// <summary>
        /// Order matters: positions 0–3 select the SetScreen layouts and the tag mapping in
        /// SaveChanges.
        /// </summary>
        List<string> arrTypes = new List<string> { "Myself", "People", "Events", "Places" };
        Spinner spType;
        Spinner spPeople;
        /// <summary>
        /// Three row containers that SetScreen empties and refills to form the sentence for the
        /// chosen type.
        /// </summary>
        LinearLayout h1;
        LinearLayout h2;
        LinearLayout h3;
        AutoCompleteTextView txtName;
        TextView lblPhotos;
        TextView lbl1;
        TextView lbl2;
        TextView lbl3;
        TextView lbl4;
        TextView lblname;
        TextView lblHome;

        Button btnDone;
        ProgressDialog progress;
        /// <summary>
        /// Set only after SaveChanges finishes its loop; leaving the wizard uses it to pick between
        /// notifying the existing myHome and starting a new one.
        /// </summary>
        bool bPhotosAdded;
        /// <summary>
        /// Request code passed to StartActivityForResult when PhotoBox is opened.
        /// </summary>
        int PHOTO_COUNT = 345;
        /// <summary>
        /// Starts true so the first tap on lblPhotos loads the photo table.
        /// </summary>
        bool bSelectionChanged = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A missing or empty "code" extra means a normal launch; an already initialized app
            // then skips the wizard entirely.
            if ((Intent.GetStringExtra("code") ?? "") == "")
            {
                if (modCommon.gvarAppInitialized)
                {
                    //Go to Main page
                    this.StartActivity(typeof(myHome));
                    this.Finish();
                    return;
                }
            }

            this.SetContentView(R.Layout.Wizard);
            this.SetControls();

            // Called after the controls exist, with this activity passed in.
            modCommon.InitApp(this, true);

            //Go to Main page, if User is not first time user.
            if (modCommon.bWizardFirstTime)
            {
                // A first-time run that already has more than 10 tag rows is treated as set up, so
                // it goes straight to myHome and starts photo watching.
                if (PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.PhotoTags).Rows.Count > 10)
                {
                    modCommon.bWizardFirstTime = false;
                    this.StartActivity(typeof(myHome));
                    this.Finish();
                    PhotoWatcher.StartWatching();
                }
            }
        }

        void SetControls()
        {
            this.spType = this.FindViewById<Spinner>(R.Id.spType);
            this.h1 = this.FindViewById<LinearLayout>(R.Id.h1);
            this.h2 = this.FindViewById<LinearLayout>(R.Id.h2);
            this.h3 = this.FindViewById<LinearLayout>(R.Id.h3);
            this.btnDone = this.FindViewById<Button>(R.Id.btnDone);


            // These views are created in code, not the layout, because SetScreen moves them
            // between rows; Threshold 1 offers suggestions after one typed character.
            this.txtName = new AutoCompleteTextView(this);
            this.txtName.Threshold = 1;

            lblPhotos = new TextView(this);
            lbl1 = new TextView(this);
            lbl2 = new TextView(this);
            lbl3 = new TextView(this);
            lbl4 = new TextView(this);
            lblname = new TextView(this);

            lblPhotos.SetTextColor(Color.Blue);
            lblPhotos.UnderLine();
            // The blue underlined count doubles as the link that opens the photo picker.
            lblPhotos.Click += new EventHandler(lblPhotos_Click);

            txtName.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
            txtName.TextSize = 12;
            txtName.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent, 1);
            txtName.TextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(txtName_TextChanged);
            var adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, arrTypes);
            adapter.SetDropDownViewResource(R.Drawable.spinner_item);
            this.spType.Adapter = adapter;
            // Selecting a type rebuilds the form through SetScreen.
            this.spType.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spType_ItemSelected);

            //Use Static Array Adapter
            this.spPeople = this.FindViewById<Spinner>(R.Id.spPeople);
            List<String> Family = new List<string>() { "Friend", 
                "Best Friend", "Brother", 
                "Sister", "Father", 
                "Mother", "Classmate", 
                "Fiancee", "Husband", 
                "Wife", "Son", 
                "Daughter", "Boyfriend", 
                "Girlfriend", "Colleague", 
                "Known Person" };

            ArrayAdapter<string> adFamily = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, Family);
            adFamily.SetDropDownViewResource(R.Drawable.spinner_item);
            this.spPeople.Adapter = adFamily;


            this.btnDone.Click += new EventHandler(btnDone_Click);
            this.lblHome = FindViewById<TextView>(R.Id.lblHome);
            this.lblHome.Click += new EventHandler(lblHome_Click);

            this.h1.RemoveAllViews();
            
            // When a home screen instance already exists, the wizard was opened from it, so the
            // "home" link is hidden.
            if (modCommon.gvarMyHome != null)
                this.lblHome.Visibility = ViewStates.Gone;
            else
                this.lblHome.Visibility = ViewStates.Visible;
        }

        public override void OnBackPressed()
        {
            // On a first run, Back routes through the same check as the home link and starts photo
            // watching. The flag is cleared even if the user then answers No in the dialog.
            if (modCommon.bWizardFirstTime)
            {
                modCommon.bWizardFirstTime = false;
                lblHome_Click(this.lblHome, null);
                PhotoWatcher.StartWatching();
                return;
            }
            this.Finish();
            // The home screen is told about new tags only if something was saved and it exists.
            if (bPhotosAdded && modCommon.gvarMyHome != null)
                modCommon.gvarMyHome.TaskDone(modCommon.WIZARD_CODE, null);
        }

        void lblHome_Click(object sender, EventArgs e)
        {
            // With 5 or fewer tag rows, the user is asked to confirm before leaving the wizard.
            if (PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.PhotoTags).Rows.Count <= 5)
            {
                var myBuilder = new AlertDialog.Builder(this);
                myBuilder.SetTitle(this.Title);
                myBuilder.SetIcon(global::Android.Resource.Drawable.IcDialogAlert);
                myBuilder.SetMessage("We recommend you to mark few photos through this wizard." + Environment.NewLine + "Do you still want to ignore this?");

                // "No" only dismisses the dialog and leaves the wizard open.
                myBuilder.SetNegativeButton("No", (sender1, e1) =>
                {
                    return;
                });
                myBuilder.SetPositiveButton("Yes", (sender2, e2) =>
                {
                    // Notifies an existing home screen of saved tags; otherwise a new myHome is
                    // started.
                    if (bPhotosAdded && modCommon.gvarMyHome != null)
                        modCommon.gvarMyHome.TaskDone(modCommon.WIZARD_CODE, null);
                    else
                        this.StartActivity(typeof(myHome));

                    this.Finish();
                });

                myBuilder.Show();
            }
            else
            {
                if (bPhotosAdded && modCommon.gvarMyHome != null)
                    modCommon.gvarMyHome.TaskDone(modCommon.WIZARD_CODE, null);
                else
                    this.StartActivity(typeof(myHome));

                this.Finish();
            }
        }

        void txtName_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            lblname.Text = " of " + this.txtName.Text;
        }

        void btnDone_Click(object sender, EventArgs e)
        {
            // The name is trimmed in place; anything under 2 characters, such as "A " trimmed to
            // "A", is rejected.
            this.txtName.Text = this.txtName.Text.Trim();
            if (this.txtName.Text.Length < 2)
            {
                modCommon.ShowMessage("Enter valid name", ToastLength.Long);
                return;
            }

            // The Checked column is set on PhotoBoxTable by the PhotoBox picker.
            DataRow[] drs = modCommon.PhotoBoxTable.Select("Checked=true");

            if (drs.Length == 0)
            {
                modCommon.ShowMessage("No photos selected", ToastLength.Long);
                return;
            }

            Thread t = null;
            // The worker thread gets its own Looper so the progress dialog and Handler belong to
            // it. SaveChanges runs asynchronously through BeginInvoke. Its callback posts back to
            // this looper to dismiss the dialog and quit the loop, which lets the thread end. Only
            // then does the follow-up step run on the UI thread.
            t = new Thread(new ThreadStart(() =>
            {
                Android.OS.Looper.Prepare();
                Android.OS.Handler progressHandler = new Android.OS.Handler();

                Action act = SaveChanges;

                progress = new ProgressDialog(this);
                progress.SetMessage("Wait ..." + Environment.NewLine + Environment.NewLine + Environment.NewLine + " Saving Information ...       ");
                progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                progress.SetIcon(R.Drawable.Logo128);
                progress.SetCanceledOnTouchOutside(false);
                progress.SetCancelable(false);
                progress.Show();


                act.BeginInvoke((a) =>
                {
                    Action done = PhotoWriteDone;
                    // EndInvoke rethrows any exception from SaveChanges; the follow-up is then
                    // swapped for logging, so the form is not reset after a failed save.
                    try { act.EndInvoke(a); }
                    catch (Exception ex) { done = () => ex.LogIt(); }
                    //the progress is closed on its own thread, which then ends; the screen goes on on the UI thread
                    progressHandler.Post(() => { progress.Dismiss(); progressHandler.Looper.Quit(); RunOnUiThread(done); });
                }, null);

                // Blocks this thread, processing the posted dismiss, until Quit is called.
                Android.OS.Looper.Loop();

            }));
            t.Start();

            // Resets the form after a save. Setting bSelectionChanged makes the next pick reload
            // the table. Myself is switched to People, which rebuilds the form through the
            // selection handler.
            void PhotoWriteDone()
            {
                this.txtName.Text = "";
                lblPhotos.Text = "0 Photos";
                this.bSelectionChanged = true;
                this.btnDone.Visibility = ViewStates.Gone;
                if (this.spType.SelectedItemPosition == 0)
                    this.spType.SetSelection(1);

                modCommon.ShowMessage("Changes written.", ToastLength.Long);
            }
        }

        void SaveChanges()
        {
            // Runs off the UI thread and re-reads the checked rows rather than reusing the array
            // from btnDone_Click.
            DataRow[] drs = modCommon.PhotoBoxTable.Select("Checked=true");
            ENUM_Tag tag = 0;

            // With an ArrayAdapter, the item id equals the position. So 0 (Myself) and 1 (People)
            // both save as People, 2 as Events and 3 as Places.
            long pos = this.spType.SelectedItemId;

            if (pos == 0 || pos == 1)
                tag = ENUM_Tag.People;
            if (pos == 2)
                tag = ENUM_Tag.Events;
            if (pos == 3)
                tag = ENUM_Tag.Places;

            // Each photo is loaded from its URL, given the row's PhotoID, tagged with the typed
            // name, then saved, written to the database and disposed, one at a time.
            foreach (DataRow dr in drs)
            {
                Photo photo = Photo.ReadPhotoInfo(dr["URL"].ToString());
                photo.PhotoID = dr["PhotoID"].ToString();
                photo.UpdateTag(tag, this.txtName.Text);
                photo.SavePhoto();
                photo.DumpInDB(false);
                photo.Dispose();
            }
            bPhotosAdded = true;
        }
        
        void lblPhotos_Click(object sender, EventArgs e)
        {
            DataRow[] drs;

            // Without a type change or save, the existing PhotoBoxTable is reused, so earlier
            // check marks survive reopening the picker.
            if (bSelectionChanged)
            {
                drs = PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.Photoes).Select();

                // CopyToDataTable throws on an empty row array, so the empty case has to return
                // first.
                if (drs.Length == 0)
                {
                    modCommon.ShowMessage("No Photos available.", ToastLength.Long);
                    return;
                }

                modCommon.PhotoBoxTable = drs.CopyToDataTable();
            }

            bSelectionChanged = false;

            Intent intent = new Intent(this, typeof(PhotoBox));
            // Tells PhotoBox it was opened from the wizard.
            intent.PutExtra("FromWizard", "1");
            this.StartActivityForResult(intent, this.PHOTO_COUNT);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            switch (resultCode)
            {
                case Result.Ok:
                    // The count comes back as a string extra. For example, "3" shows "3 Photos"
                    // and reveals Done, while "0" keeps Done hidden. Other result codes change
                    // nothing.
                    long n = Convert.ToInt64(data.GetStringExtra("Photos"));

                    if (n > 0)
                        btnDone.Visibility = ViewStates.Visible;
                    lblPhotos.Text = n.ToString() + " Photos";
                    break;

            }
        }

        void spType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Changing the type discards the current photo selection on the next pick.
            bSelectionChanged = true;
            SetScreen(e.Position);
        }

        void SetScreen(int Position)
        {
            // All rows are emptied before the shared views are added again, since an Android view
            // can have only one parent at a time.
            this.btnDone.Visibility = ViewStates.Gone;
            this.h1.RemoveAllViews();
            this.h2.RemoveAllViews();
            this.h3.RemoveAllViews();
            this.txtName.Text = "";
            lblPhotos.Text = "0 Photos";
            lblname.Text = "";
            
            ENUM_Tag tag = 0;

            switch (Position)
            {
                case 0: //My
                case 1:
                    lbl1.Text = "My ";
                    h1.AddView(lbl1);
                    if (Position == 1)
                        h1.AddView(spPeople);
                    lbl2.Text = " name is ";
                    h1.AddView(lbl2);
                    h1.AddView(txtName);
                    txtName.Hint = "Type Name";

                    lbl3.Text = "I have ";
                    h2.AddView(lbl3);
                    h2.AddView(lblPhotos);

                    if (Position == 1)
                    {
                        this.h2.AddView(lblname);
                        lbl4.Text = " in my Mobile/Tablet";
                        this.h3.AddView(lbl4);
                    }
                    else
                    {
                        lbl4.Text = " of mine in my Mobile/Tablet";
                        h2.AddView(lbl4);
                    }
                    tag = ENUM_Tag.People;
                    break;

                case 2:
                    //of (Event Name) in Mobile
                    lbl3.Text = "I have ";
                    h1.AddView(lbl3);
                    h1.AddView(lblPhotos);
                    lbl4.Text = " in my Mobile/Tablet";
                    h1.AddView(lbl4);

                    lbl1.Text = "of event ";
                    h2.AddView(lbl1);
                    h2.AddView(txtName);
                    txtName.Hint = "Birthday, Picnic etc.";
                    tag = ENUM_Tag.Events;
                    break;

                case 3:
                    //taken in (Place Name)

                    lbl3.Text = "I have ";
                    h1.AddView(lbl3);
                    h1.AddView(lblPhotos);
                    lbl4.Text = " in my Mobile/Tablet";
                    h1.AddView(lbl4);

                    lbl1.Text = "taken at place ";
                    h2.AddView(lbl1);
                    h2.AddView(txtName);
                    this.txtName.Hint = "e.g. office, city";
                    tag = ENUM_Tag.Places;
                    break;
            }
            this.btnDone.Visibility = ViewStates.Gone;
            // Suggestions come from modCommon.GetAutoList for the chosen tag; for any position
            // other than 0–3, the tag stays 0.
            txtName.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleDropDownItem1Line, modCommon.GetAutoList(tag));
        }

        void spType_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            
        }
    }
}
