/*
 * Drives the app's home screen: a photo grid narrowed by a stack of tag filters, with chips to add
 * or remove filters and an options menu for selection, editing, scanning, reset, deletion, sharing
 * and other screens. Every state change goes through RenderScreen, which rebuilds PhotoBoxTable
 * and a fresh PhotoAdaptor from the Filter table, redraws both chip strips and re-binds the grid.
 * Menu actions start child activities with the request codes declared here. TaskDone receives
 * those codes afterwards and, for added photos and bulk edits, writes tags on a background looper
 * thread behind a progress dialog before rendering again.
 */
using PhotoMagnetLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text.Method;


namespace PhotoMagnet
{
    /// <summary>
    /// SingleInstance keeps a single home activity. Listing orientation, keyboard and screen-size
    /// changes means the activity is not recreated on rotation, so Filter, the adaptor and its
    /// selection survive without saved state.
    /// </summary>
    [Activity(Label = "Photo Magnet", Icon = "@drawable/icon",
        Theme = "@style/AppTheme", AlwaysRetainTaskState = true, LaunchMode = global::Android.Content.PM.LaunchMode.SingleInstance,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize
, WindowSoftInputMode = SoftInput.StateHidden)]
    public class myHome : Activity
    {
        /// <summary>
        /// Request codes for StartActivityForResult. TaskDone switches on these same constants to
        /// choose the follow-up work, so the switch needs them distinct from each other and from
        /// modCommon.WIZARD_CODE.
        /// </summary>
        public const int PHOTO_COUNT = 3465;
        public const int EDIT_PHOTOS = 3466;
        public const int FACEBOOK_TOKEN = 5567889;
        public const int FACEBOOK_REFRESH = 5567888;

        HorizontalScrollView svSelected;
        HorizontalScrollView svAvailable;
        LinearLayout pnlSelected;
        LinearLayout pnlAvailable;
        GridView gvPhotos;
        public PhotoAdaptor MyPhotoAdaptor;
        TextView imgOptions;
        /// <summary>
        /// Ordered stack of active tag filters, one row per chosen TagID/TagValue pair, both stored
        /// as strings. RenderScreen shows only photos carrying every pair, and Back pops the newest
        /// row.
        /// </summary>
        private DataTable Filter = new DataTable();
        /// <summary>
        /// Spinner shown during the background saves in TaskDone; it is created, shown and
        /// dismissed on that worker's own looper thread.
        /// </summary>
        private ProgressDialog progress;

        /// <summary>
        /// Created once with the application context and re-added by RenderScreen whenever no
        /// filter is active. RemoveAllViews on pnlSelected detaches it first, so it never has two
        /// parents.
        /// </summary>
        TextView txtTitle = new TextView(Android.App.Application.Context);

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.SetContentView(Resource.Layout.Main);
            SetControls();
            // The columns must exist before RenderScreen, which counts and queries Filter even
            // when it is empty.
            Filter.Columns.Add("TagID", typeof(string));
            Filter.Columns.Add("TagValue", typeof(string));

            RenderScreen();
            // Stored in modCommon only after the first render, when MyPhotoAdaptor already exists.
            modCommon.gvarMyHome = this;
        }

        void SetControls()
        {
            svSelected = FindViewById<HorizontalScrollView>(Resource.Id.svSelected);
            svAvailable = FindViewById<HorizontalScrollView>(Resource.Id.svAvailable);
            pnlSelected = FindViewById<LinearLayout>(Resource.Id.pnlSelected);
            pnlAvailable = FindViewById<LinearLayout>(Resource.Id.pnlAvailable);
            gvPhotos = FindViewById<GridView>(Resource.Id.gvPhotos);
            gvPhotos.SetBackgroundColor(Color.Black);
            // Columns are 96 pixels wide, and as many as fit the width are laid out with one-pixel
            // gaps on the black background.
            gvPhotos.SetNumColumns(GridView.AutoFit); gvPhotos.SetColumnWidth(96);
            gvPhotos.SetHorizontalSpacing(1); gvPhotos.SetVerticalSpacing(1);

            // The options button comes from no layout. It is built once here, and RenderScreen
            // re-inserts it as the first child of pnlSelected on every render; tapping it opens
            // the options menu.
            imgOptions = new TextView(this);
            imgOptions.Id = 123456;
            imgOptions.SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(Resource.Drawable.photomagnet), null, null, null);
            imgOptions.AsLabel();
            imgOptions.Click += new EventHandler(imgOptions_Click);
        }

        private void imgOptions_Click(object sender, EventArgs e)
        {
            this.OpenOptionsMenu();
        }

        public override void OpenOptionsMenu()
        {
            var config = Resources.Configuration;
            // On screens whose size class is above large, the shared Configuration reports large
            // only while the base menu opens, and the original value is restored straight after.
            // Other screens open the menu directly.
            if ((config.ScreenLayout & Android.Content.Res.ScreenLayout.SizeMask) > Android.Content.Res.ScreenLayout.SizeLarge)
            {
                var origScreenLayout = config.ScreenLayout;
                config.ScreenLayout = Android.Content.Res.ScreenLayout.SizeLarge;
                base.OpenOptionsMenu();
                config.ScreenLayout = origScreenLayout;
            }
            else
            {
                base.OpenOptionsMenu();
            }
        }

        public override void OnBackPressed()
        {
            // Back unwinds one level per press. It first leaves multiselect, then drops the newest
            // filter, and only with no filters does it go back, cancelling a pending pick request
            // first.
            if (MyPhotoAdaptor.InSelectMode)
            {
                // Toggling from true always yields false, so the block below always runs here. It
                // clears every row's checked flag and the count, then redraws the grid and its
                // parent so no ticks remain.
                MyPhotoAdaptor.InSelectMode = !MyPhotoAdaptor.InSelectMode;
                if (!MyPhotoAdaptor.InSelectMode)
                {
                    foreach (DataRow row in MyPhotoAdaptor.PhotoRows)
                    {
                        row["checked"] = false;
                    }
                    MyPhotoAdaptor.SelectedPhotos = 0;
                    MyPhotoAdaptor.NotifyDataSetChanged();
                    gvPhotos.InvalidateViews();
                    ((ViewGroup)gvPhotos.Parent).Invalidate();
                }
            }
            else
            {
                if (Filter.Rows.Count == 0)
                {
                    // When the app was opened to pick a photo, the picker activity held in
                    // modCommon gets a cancelled result and is finished. The flag is then reset so
                    // a later launch runs in normal mode.
                    if (modCommon.ForActionPick)
                    {
                        modCommon.MyPicker.SetResult(Result.Canceled);
                        modCommon.MyPicker.Finish();
                        modCommon.ForActionPick = false;
                    }
                    base.OnBackPressed();
                }
                else
                {
                    // Removes the most recently added filter, e.g. Filter [A, B] becomes [A], then
                    // re-queries and redraws.
                    Filter.Rows.RemoveAt(Filter.Rows.Count - 1);
                    RenderScreen();
                }
            }

        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // The menu is rebuilt on every display, so its entries follow the current state. Add
            // Photos needs an active filter. Edit, Delete and Share appear only in multiselect
            // with at least one photo ticked. The Multiselect label names the state a tap will
            // switch to.
            menu.Clear();

            if (Filter.Rows.Count > 0)
            {
                menu.Add(1, ENUM_HOMEMENU.AddPhotos.ToInt(), 1, "Add Photos");
            }
            menu.Add(2, ENUM_HOMEMENU.MultiSelect.ToInt(), 2, "Multiselect " + (MyPhotoAdaptor.InSelectMode ? "OFF" : "ON"));
            if (MyPhotoAdaptor.InSelectMode && MyPhotoAdaptor.SelectedPhotos > 0)
            {
                menu.Add(3, ENUM_HOMEMENU.Edit.ToInt(), 3, " Edit Selected " + MyPhotoAdaptor.SelectedPhotos + " Photos");
            }
            menu.Add(3, ENUM_HOMEMENU.Wizard.ToInt(), 4, "Photo Wizard");
            menu.Add(5, ENUM_HOMEMENU.ScanPhotos.ToInt(), 6, "Refresh Screen");
            menu.Add(6, ENUM_HOMEMENU.Reset.ToInt(), 7, "Reset Application");
            if (MyPhotoAdaptor.InSelectMode && MyPhotoAdaptor.SelectedPhotos > 0)
            {
                menu.Add(7, ENUM_HOMEMENU.Erase.ToInt(), 8, "Delete Photos");
            }
            menu.Add(8, ENUM_HOMEMENU.Facebook.ToInt(), 9, "Facebook Photos");
            if (MyPhotoAdaptor.InSelectMode && MyPhotoAdaptor.SelectedPhotos > 0)
            {
                menu.Add(9, ENUM_HOMEMENU.Share.ToInt(), 10, "Share Selected Photos");
            }

            menu.Add(10, ENUM_HOMEMENU.About.ToInt(), 11, "About");
          
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Item ids are ENUM_HOMEMENU values converted with ToInt, so this cast recovers the
            // enum. An id not handled in the switch falls through to the base handler.
            ENUM_HOMEMENU key = (ENUM_HOMEMENU)item.ItemId;
            AlertDialog.Builder bldConfirm = null;
            switch (key)
            {
                case ENUM_HOMEMENU.AddPhotos:
                    // Offers the photos outside the current filtered set, because Temp holds the
                    // PhotoIDs filled by the last filtered RenderScreen. PhotoBox returns through
                    // PHOTO_COUNT, and TaskDone then gives the ticked photos every filter pair.
                    modCommon.PhotoBoxTable = PhotoDB.ExecuteSQL("Select * FROM Photo WHERE PhotoID NOT IN (Select PhotoID from Temp)", "");
                    StartActivityForResult(typeof(PhotoBox), PHOTO_COUNT);
                    break;
                case ENUM_HOMEMENU.MultiSelect:
                    // Switching off clears every checked flag and the count, as in OnBackPressed;
                    // switching on only flips the flag.
                    MyPhotoAdaptor.InSelectMode = !MyPhotoAdaptor.InSelectMode;
                    if (!MyPhotoAdaptor.InSelectMode)
                    {
                        foreach (DataRow row in MyPhotoAdaptor.PhotoRows)
                        {
                            row["checked"] = false;
                        }
                        MyPhotoAdaptor.SelectedPhotos = 0;
                        MyPhotoAdaptor.NotifyDataSetChanged();
                        gvPhotos.InvalidateViews();
                        ((ViewGroup)gvPhotos.Parent).Invalidate();
                    }
                    break;
                case ENUM_HOMEMENU.Edit:
                    // Joins the Select table's tag rows to the ticked grid rows by PhotoID, which
                    // gives the tag rows of every ticked photo.
                    var photos = from T in PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.Select).AsEnumerable()
                                 join P in MyPhotoAdaptor.PhotoRows.AsEnumerable()
                                 on T.Field<string>("PhotoID") equals P.Field<string>("PhotoID")
                                 where P.Field<bool>("checked")
                                 select T;
                    // The previous EditPhoto is disposed and replaced, and the people list is
                    // cleared. The editor therefore starts from only the tags of the current
                    // selection, merged row by row through UpdateTag.
                    modCommon.EditPhoto.Dispose();
                    modCommon.EditPhotoPeople.Clear();
                    modCommon.EditPhoto = new Photo();
                    foreach (DataRow row in photos)
                    {
                        modCommon.EditPhoto.UpdateTag((ENUM_Tag)Convert.ToInt32(row["TagID"].ToString()), row["TagValue"].ToString());
                    }
                    // PhotoDetails works on EditPhoto and EditPhotoPeople, and TaskDone's
                    // EDIT_PHOTOS branch then copies them onto each checked photo.
                    StartActivityForResult(typeof(PhotoDetails), EDIT_PHOTOS);
                    break;
                case ENUM_HOMEMENU.Wizard:
                    var wizardIntent = new Intent(Android.App.Application.Context, typeof(Wizard));
                    wizardIntent.PutExtra("code", "1");
                    // TaskDone re-renders when this request returns under WIZARD_CODE.
                    StartActivityForResult(wizardIntent, modCommon.WIZARD_CODE);
                    break;
                case ENUM_HOMEMENU.Refresh:
                    RenderScreen();
                    break;
                case ENUM_HOMEMENU.ScanPhotos:
                    // Prefixing "0" lets an empty SyncDate parse: "" becomes "0", giving 0, while
                    // "1234" becomes "01234", giving 1234. The value goes to ScanAllPhotos, and
                    // the screen is then redrawn.
                    modPhoto.ScanAllPhotos(this, Convert.ToInt64("0" + modCommon.rowSettings["SyncDate"].ToString()));
                    RenderScreen();
                    break;
                case ENUM_HOMEMENU.Reset:
                    bldConfirm = new AlertDialog.Builder(this);
                    bldConfirm.SetTitle("Reset Application");
                    bldConfirm.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                    bldConfirm.SetMessage("Do you want Clear data and read all photos again?");
                    bldConfirm.SetNegativeButton("No", (sender, e) =>
                    {
                        return;
                    });
                    // Yes empties the Photo, Tag and Person tables and the three cached tables. It
                    // then scans with 0 instead of the stored SyncDate and redraws.
                    bldConfirm.SetPositiveButton("Yes", (sender, e) =>
                    {
                        PhotoDB.ExecuteSQLQuery("Delete from Photo");
                        PhotoDB.ExecuteSQLQuery("Delete from Tag");
                        PhotoDB.ExecuteSQLQuery("Delete from Person");
                        PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.OrderBy).Clear();
                        PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.Select).Clear();
                        PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.Photo).Clear();
                        modPhoto.ScanAllPhotos(this, 0);
                        RenderScreen();
                    });
                    bldConfirm.Show();
                    break;
                case ENUM_HOMEMENU.Erase:
                    bldConfirm = new AlertDialog.Builder(this);
                    bldConfirm.SetTitle("Delete Photos OR Just erase information");
                    bldConfirm.SetIcon(Android.Resource.Drawable.IcDialogAlert);
                    bldConfirm.SetMessage("What you want to do?");
                    bldConfirm.SetNegativeButton("Cancel", (sender, e) =>
                    {
                        return;
                    });
                    // Works on the rows ticked in PhotoBoxTable. For each file that exists, it
                    // deletes the file and the MediaStore image whose _id equals the PhotoID, then
                    // counts it. Any failure there is swallowed and that photo is not counted.
                    // Photo.DeletePhoto runs for every ticked row, whether or not the file
                    // existed.
                    bldConfirm.SetNeutralButton("Delete Photos", (sender, e) =>
                    {
                        int deletedCount = 0;
                        var arrItems = modCommon.PhotoBoxTable.Select("Checked=true");
                        string file;
                        foreach (DataRow row in arrItems)
                        {
                            file = row["URL"].ToString();
                            if (File.Exists(file) == true)
                            {
                                try
                                {
                                    File.Delete(file);
                                    string selection = "_id=?";
                                    string[] selectionArgs = new String[]{
                                        row["PhotoID"].ToString()
                                                };
                                    this.ContentResolver.Delete(MediaStore.Images.Media.ExternalContentUri
                                            , selection, selectionArgs);
                                    deletedCount++;
                                }
                                catch { }
                            }
                            Photo.DeletePhoto(file);
                        }
                        RenderScreen();
                        modCommon.ShowMessage(deletedCount + " Photos Deleted.");
                    });
                    // Keeps the image files. Each ticked photo is rebuilt as a bare Photo holding
                    // only its PhotoID and URL, then saved and written to the database with no
                    // tags set.
                    bldConfirm.SetPositiveButton("Erase Information only", (sender, e) =>
                    {
                        var arrItems = modCommon.PhotoBoxTable.Select("Checked=true");
                        Photo ThePhoto;
                        foreach (DataRow row in arrItems)
                        {
                            ThePhoto = new Photo();
                            ThePhoto.PhotoID = row["PhotoID"].ToString();
                            ThePhoto.URL = row["URL"].ToString();
                            ThePhoto.SavePhoto();
                            ThePhoto.DumpInDB(false);
                        }
                        RenderScreen();
                        modCommon.ShowMessage("Information erased.");
                    });
                    bldConfirm.Show();
                    break;
                case ENUM_HOMEMENU.Facebook:
                    // Without a stored token, the login activity runs first under FACEBOOK_TOKEN,
                    // and TaskDone then opens the Facebook activity. With a token, that activity
                    // opens directly under FACEBOOK_REFRESH, after which TaskDone rescans and
                    // redraws.
                    if (modCommon.IsInternet)
                    {
                        if (modFacebook.Token == "")
                        {
                            StartActivityForResult(new Intent(this, typeof(FBWebViewAuthActivity)), FACEBOOK_TOKEN);
                        }
                        else
                        {
                            StartActivityForResult(new Intent(this, typeof(Facebook)), FACEBOOK_REFRESH);
                        }
                    }
                    else
                    {
                        modCommon.ShowMessage("No internet connection");
                    }
                    break;
                case ENUM_HOMEMENU.Share:
                    var rows = modCommon.PhotoBoxTable.Select("Checked=true");
                    if (rows.Length > 0)
                    {
                        Intent iShare = new Intent(Intent.ActionSendMultiple);
                        var imageUris = new List<IParcelable>();

                        iShare.SetType("image/jpeg");
                        foreach (DataRow row in rows)
                        {
                            imageUris.Add(Android.Net.Uri.Parse("file://" + row["URL"].ToString()));
                        }
                        iShare.PutParcelableArrayListExtra(Intent.ExtraStream, imageUris);
                        this.StartActivity(Intent.CreateChooser(iShare, "Share via"));
                    }
                    break;
                case ENUM_HOMEMENU.About:
                    // Only a Yes answer leaves the app to open the store page.
                    if (MessageBox.Show("Application developed by Sample Studio" + System.Environment.NewLine + System.Environment.NewLine +
                       "Do you want to visit our store?", this,
                       "About Photo Magnet", MessageBoxButtons.YesNo, ToastLength.Long) == DialogResult.Yes)
                    {
                        var myIntent = new Intent(Intent.ActionView,
                                                   Android.Net.Uri.Parse("https://play.google.com/store/apps/developer?id=Sample+Studio"));
                        this.StartActivity(myIntent);
                    }
                    break;
            }
            // Every branch, including those that only opened a dialog, still returns the base
            // result.
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Follow-up work for the request codes used above. pActivity defaults to this activity and
        /// only hosts the progress dialogs. Codes not listed in the switch are ignored.
        /// </summary>
        public void TaskDone(int requestCode, Activity pActivity = null)
        {
            if (pActivity == null)
                pActivity = this;

            switch (requestCode)
            {
                case modCommon.WIZARD_CODE:
                    RenderScreen();
                    break;
                case FACEBOOK_REFRESH:
                    modPhoto.ScanAllPhotos(this, Convert.ToInt64("0" + modCommon.rowSettings["SyncDate"].ToString()));
                    RenderScreen();
                    break;
                case FACEBOOK_TOKEN:
                    // A non-empty token means login succeeded, so the Facebook activity is started
                    // and this method runs again later under FACEBOOK_REFRESH.
                    if (modFacebook.Token != "")
                    {
                        StartActivityForResult(new Intent(this, typeof(Facebook)), FACEBOOK_REFRESH);
                    }
                    break;
                case PHOTO_COUNT:
                    // PhotoBox leaves its ticks in PhotoBoxTable. With none ticked, only a message
                    // is shown and nothing is written.
                    var arrItems = modCommon.PhotoBoxTable.Select("Checked=true");
                    if (arrItems.Length == 0)
                    {
                        modCommon.ShowMessage("No photos selected");
                    }
                    else
                    {
                        Thread t = null;
                        // Creating the runnable
                        Handler progressHandler = null;
                        // The worker thread gets its own Looper, so the dialog and Handler are
                        // bound to it. SaveChanges runs on a thread-pool thread through
                        // BeginInvoke. Its completion callback posts back to this looper to
                        // dismiss the dialog and quit the loop, which lets Looper.Loop return and
                        // the thread end.
                        t = new Thread(new ThreadStart(() =>
                        {
                            //Puts the process in with the connected Activity
                            Looper.Prepare();
                            // Initializing the handler
                            progressHandler = new Handler();
                            Action act = new Action(SaveChanges);
                            progress = new ProgressDialog(pActivity);
                            progress.SetMessage("Wait ..." + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "Writing Information...       ");
                            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                            progress.SetIcon(Resource.Drawable.icon);
                            progress.SetCanceledOnTouchOutside(false);
                            progress.SetCancelable(false);
                            progress.Show();
                            // EndInvoke rethrows any exception from SaveChanges. It is logged on
                            // the UI thread, and the dialog is still dismissed and the screen
                            // redrawn.
                            act.BeginInvoke(a =>
                            {
                                try { act.EndInvoke(a); }
                                catch (Exception ex) { RunOnUiThread(() => ex.LogIt()); }
                                //the progress is closed on its own thread, which then ends; the screen is drawn again on the UI thread
                                progressHandler.Post(() => { progress.Dismiss(); progressHandler.Looper.Quit(); RunOnUiThread(RenderScreen); });
                            }, null);
                            // Starting the Looper
                            Looper.Loop();
                        }));
                        //starting the thread
                        t.Start();
                    }
                    break;
                case EDIT_PHOTOS:
                    arrItems = modCommon.PhotoBoxTable.Select("Checked=true");
                    if (arrItems.Length == 0)
                    {
                        modCommon.ShowMessage("No photos selected");
                    }
                    else
                    {
                        Thread bulkThread = null;
                        Handler bulkHandler = null;
                        // Same looper-thread pattern as PHOTO_COUNT, but it runs SaveChangesBulk
                        // with its own handler.
                        bulkThread = new Thread(new ThreadStart(() =>
                        {
                            //Puts the process in with the connected Activity
                            Looper.Prepare();
                            // Initializing the handler
                            bulkHandler = new Handler();
                            Action act = new Action(SaveChangesBulk);
                            progress = new ProgressDialog(pActivity);
                            progress.SetMessage("Wait ..." + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "Saving Information...       ");
                            progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                            progress.SetIcon(Resource.Drawable.icon);
                            progress.SetCanceledOnTouchOutside(false);
                            progress.SetCancelable(false);
                            progress.Show();
                            act.BeginInvoke(a =>
                            {
                                try { act.EndInvoke(a); }
                                catch (Exception ex) { RunOnUiThread(() => ex.LogIt()); }
                                //the progress is closed on its own thread, which then ends; the screen is drawn again on the UI thread
                                bulkHandler.Post(() => { progress.Dismiss(); bulkHandler.Looper.Quit(); RunOnUiThread(RenderScreen); });
                            }, null);
                            // Starting the Looper
                            Looper.Loop();
                        }));
                        //starting the thread
                        bulkThread.Start();
                    }
                    break;
            }
        }

        /// <summary>
        /// Gives each ticked photo every active filter pair. For example, with Filter [(0, Paris)]
        /// an added photo gains that tag and so appears in the filtered grid after the redraw. Each
        /// photo's info is re-read from its file, its PhotoID is taken from the row, and the photo
        /// is then saved, written to the database and disposed.
        /// </summary>
        void SaveChanges()
        {
            var arrItems = modCommon.PhotoBoxTable.Select("Checked=true");
            Photo ThePhoto;
            foreach (DataRow row in arrItems)
            {
                ThePhoto = Photo.ReadPhotoInfo(row["URL"].ToString());
                ThePhoto.PhotoID = row["PhotoID"].ToString();
                foreach (DataRow r in Filter.Rows)
                {
                    ThePhoto.UpdateTag((ENUM_Tag)Convert.ToInt32(r["TagID"].ToString()), r["TagValue"].ToString());
                }
                ThePhoto.SavePhoto();
                ThePhoto.DumpInDB(false);
                ThePhoto.Dispose();
            }
        }

        /// <summary>
        /// Applies the editor's state to each ticked photo. Every non-name tag is set from
        /// EditPhoto.Tags. Names go through EditPhotoPeople, where true adds the person and false
        /// removes that person's tag, so people not in the dictionary are left untouched.
        /// </summary>
        void SaveChangesBulk()
        {
            var arrItems = modCommon.PhotoBoxTable.Select("Checked=true");
            Photo ThePhoto;
            foreach (DataRow row in arrItems)
            {
                ThePhoto = Photo.ReadPhotoInfo(row["URL"].ToString());
                ThePhoto.PhotoID = row["PhotoID"].ToString();
                foreach (var item in modCommon.EditPhoto.Tags)
                {
                    if (item.Key != ENUM_Tag.Name)
                    {
                        ThePhoto.UpdateTag(item.Key, item.Value);
                    }
                }
                foreach (var item in modCommon.EditPhotoPeople)
                {
                    if (item.Value == true)
                    {
                        ThePhoto.UpdateTag(ENUM_Tag.Name, item.Key);
                    }
                    else
                    {
                        ThePhoto.DeleteTag(ENUM_Tag.Name, item.Key);
                    }
                }
                ThePhoto.SavePhoto();
                ThePhoto.DumpInDB(false);
                ThePhoto.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the whole screen from Filter. With no filter, the grid shows the cached Photo
        /// table and the chips come from all tags with ids 0, 1 and 2. Otherwise Temp is refilled
        /// with the PhotoIDs matching all filter pairs, the grid shows those photos, and chip
        /// counts cover only that set.
        /// </summary>
        void RenderScreen()
        {
            string strWhere = "";
            string sqlTags = "";

            if (Filter.Rows.Count == 0)
            {
                modCommon.PhotoBoxTable = PhotoMagnetLib.modExtensions.ToTable(Enum_Tables.Photo);
                MyPhotoAdaptor = new PhotoAdaptor(gvPhotos, false);
                sqlTags = "Select TagID, TagValue, Count(*) Total From Tag WHERE TagID IN(0,1,2)  group by TagID, TagValue Order By Total desc";
            }
            else
            {
                PhotoDB.ExecuteSQLQuery("Delete from temp");
                sqlTags = "Insert INTO Temp Select PhotoID From Tag WHERE TagID IN(0,1,2)  ";
                foreach (DataRow row in Filter.Rows)
                {
                    strWhere += strWhere == "" ? "" : " OR ";
                    // Quotes in tag values are doubled for the SQL literal, e.g. it's becomes
                    // it''s.
                    strWhere += "(TagID=" + row["TagID"] + " AND TagValue='" + row["TagValue"].ToString().Replace("'", "''") + "')";
                }
                // All pairs are ORed into one WHERE and the rows are grouped by PhotoID. Requiring
                // count(*) to equal the filter count keeps only photos that match every pair. For
                // filters (0, Paris) and (2, Anna), a photo with both tags counts 2 and is kept,
                // while one with only Paris counts 1 and is dropped.
                sqlTags = sqlTags + " AND (" + strWhere + ") group by PhotoID having count(*)=" + Filter.Rows.Count;
                PhotoDB.ExecuteSQLQuery(sqlTags);
                modCommon.PhotoBoxTable = PhotoDB.ExecuteSQL("Select * From Photo WHERE PhotoID IN (Select PhotoID From Temp)", "");
                MyPhotoAdaptor = new PhotoAdaptor(gvPhotos, false);
                sqlTags = "Select TagID, TagValue, Count(*) Total From Tag WHERE TagID IN(0,1,2) AND PhotoID IN(Select PhotoID From Temp) group by TagID, TagValue Order By Total desc";
            }

            var result = PhotoDB.ExecuteSQL(sqlTags, "");
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
            layout.SetMargins(0, 0, 0, 0);
            LinearLayout.LayoutParams imgLayout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.FillParent);
            pnlAvailable.RemoveAllViews();
            List<string> arrChips = new List<string>();
            for (int i = 0; i < result.Rows.Count; i++)
            {
                // Tags already in Filter are skipped, so the same tag cannot be chosen twice. The
                // same quote doubling protects the DataTable expression.
                if (Filter.Select("TagID=" + result.Rows[i]["TagID"] + " AND TagValue='" + result.Rows[i]["TagValue"].ToString().Replace("'", "''") + "'").Length == 0)
                {
                    TextView lblAvailable = new TextView(this);
                    // Chip text is the value, a space, a colon and the count, e.g. "Paris :12".
                    // lblAvailable_Click and the search box both rely on this form, and Tag
                    // carries the TagID as a string.
                    lblAvailable.Text = result.Rows[i]["TagValue"].ToString() + " :" + result.Rows[i]["Total"].ToString();
                    lblAvailable.AsLabel();
                    // The TagID, which the query limits to 0, 1 or 2, indexes arrSmallIcons to
                    // pick the chip's icon.
                    lblAvailable.SetCompoundDrawablesWithIntrinsicBounds(modCommon.arrSmallIcons[Convert.ToInt32(result.Rows[i]["TagID"].ToString())], null, null, null);
                    pnlAvailable.AddView(lblAvailable, layout);
                    lblAvailable.Tag = result.Rows[i]["TagID"].ToString();
                    arrChips.Add(lblAvailable.Text);
                    lblAvailable.Click += new EventHandler(lblAvailable_Click);
                }
            }
            // The available strip is hidden when no unchosen tags remain.
            svAvailable.Visibility = pnlAvailable.ChildCount == 0 ? ViewStates.Gone : ViewStates.Visible;

            pnlSelected.RemoveAllViews();
            // Selected chips follow Filter order, and tapping one removes that filter.
            for (int i = 0; i < Filter.Rows.Count; i++)
            {
                TextView lblSelected = new TextView(this);
                lblSelected.Text = Filter.Rows[i]["TagValue"].ToString();
                lblSelected.AsLabel();
                lblSelected.SetCompoundDrawablesWithIntrinsicBounds(modCommon.arrSmallIcons[Convert.ToInt32(Filter.Rows[i]["TagID"].ToString())], null, null, null);
                lblSelected.Tag = Filter.Rows[i]["TagID"].ToString();
                lblSelected.Click += new EventHandler(lblSelected_Click);
                pnlSelected.AddView(lblSelected, layout);
            }

            gvPhotos.Adapter = MyPhotoAdaptor;
            MyPhotoAdaptor.NotifyDataSetChanged();
            gvPhotos.InvalidateViews();
            ((ViewGroup)gvPhotos.Parent).Invalidate();
            // Each render makes a new adaptor, so the tap handler must be attached to the new
            // instance here.
            MyPhotoAdaptor.SelectionChanged += new PhotoAdaptor.delSelectionChanged(MyPhotoAdaptor_SelectionChanged);

            // imgOptions goes first in the selected strip and fills its height.
            pnlSelected.AddView(imgOptions, 0, imgLayout);

            // With more than four chips, a search box is inserted before them that suggests chip
            // texts after one typed character.
            if (arrChips.Count > 4)
            {
                AutoCompleteTextView txtSearch = new AutoCompleteTextView(this);
                txtSearch.SetTextColor(Color.White);
                txtSearch.TextSize = 12;
                ArrayAdapter<string> adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleDropDownItem1Line, arrChips);
                txtSearch.Adapter = adapter;
                pnlAvailable.AddView(txtSearch, 0);
                txtSearch.Threshold = 1;
                txtSearch.Hint = "Search";
                txtSearch.InputType = InputTypes.ClassText | InputTypes.TextVariationPersonName;
                // Index 0 is now the search box, so index 2 is the second chip, and more than four
                // chips guarantee it exists. Moving focus there keeps the search box from starting
                // focused.
                pnlAvailable.GetChildAt(2).RequestFocus();
                txtSearch.FocusChange += new EventHandler<View.FocusChangeEventArgs>(txtSearch_FocusChange);
                txtSearch.AfterTextChanged += new EventHandler<Android.Text.AfterTextChangedEventArgs>(txtSearch_AfterTextChanged);
            }

            if (Filter.Rows.Count == 0)
            {
                txtTitle.Text = " Welcome to " + this.Title;
                txtTitle.Gravity = GravityFlags.Center;
                pnlSelected.AddView(txtTitle, ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
            }

            // Keeps the keyboard closed after the redraw, even when a search box was just added.
            this.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
            // Reports the row count of the new adaptor, e.g. "12 Photos displayed."
            modCommon.ShowMessage(MyPhotoAdaptor.PhotoRows.Length + " Photos displayed.");
        }

        /// <summary>
        /// Widens the search box to a 200-pixel minimum while it has focus and shrinks it to 25
        /// otherwise.
        /// </summary>
        void txtSearch_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            ((AutoCompleteTextView)sender).SetMinimumWidth(e.HasFocus ? 200 : 25);
        }

        /// <summary>
        /// Typed text seldom contains a colon, but a picked suggestion is a full chip text such as
        /// "Paris :12". Only then are the chips after the search box, from index 1, compared
        /// case-insensitively. The first match is clicked as if tapped, which adds its filter.
        /// </summary>
        void txtSearch_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            TextView txt = (AutoCompleteTextView)sender;
            if (!txt.Text.Contains(":")) return;
            for (int i = 1; i < pnlAvailable.ChildCount; i++)
            {
                try
                {
                    TextView item = (TextView)pnlAvailable.GetChildAt(i);
                    if (item.Text.ToLower() == txt.Text.ToLower())
                    {
                        lblAvailable_Click(item, null);
                        break;
                    }
                }
                catch { }
            }
            
        }

        /// <summary>
        /// Inside multiselect, taps are left to the adaptor. Outside it, a tap opens PhotoGallery
        /// at the tapped URL and shares the grid's table through modCommon.GalleryTable, taken from
        /// the first row.
        /// </summary>
        void MyPhotoAdaptor_SelectionChanged(string URL, bool Checked)
        {
            if (MyPhotoAdaptor.InSelectMode)
                return;
            modCommon.GalleryTable=MyPhotoAdaptor.PhotoRows[0].Table;
            var Gallery = new Intent(this, typeof(PhotoGallery));
            Gallery.PutExtra("URL", URL);
            this.StartActivity(Gallery);
        }

        /// <summary>
        /// Removes every filter row with this chip's TagID and value. Selected chips show the bare
        /// value, so no count suffix needs stripping.
        /// </summary>
        void lblSelected_Click(object sender, EventArgs e)
        {
            TextView thisTextView = (TextView)sender;
            var arrItems = Filter.Select("TagID='" + thisTextView.Tag.ToString() + "' AND TagValue='" + thisTextView.Text.Replace("'", "''") + "'");
            foreach (DataRow row in arrItems)
            {
                row.Table.Rows.Remove(row);
            }
            RenderScreen();
        }

        /// <summary>
        /// Strips the count suffix at the last colon, so a value that contains colons survives:
        /// "a:b :3" gives "a:b". The pair is appended to Filter, which narrows the grid on the
        /// redraw.
        /// </summary>
        void lblAvailable_Click(object sender, EventArgs e)
        {
            TextView thisTextView = (TextView)sender;
            Filter.Rows.Add(new object[] { thisTextView.Tag.ToString(), thisTextView.Text.Substring(0, thisTextView.Text.LastIndexOf(':')).Trim() });
            RenderScreen();
        }

    }
}
