/*
 * Shows one photo at a time from the shared modCommon.GalleryTable and lets the user move between
 * photos, open, share or edit them. OnCreate fills that table in one of three ways: from
 * file-change records after a notification, from a view or send intent from another app, or from
 * rows the caller already loaded, where a URL extra picks the start position. ShowImage then draws
 * the row at CurIndex as a MediaStore thumbnail, a title, tag labels and action buttons. Swipes
 * change CurIndex and redraw. A double tap opens the file. Edit starts PhotoDetails for a result,
 * and an OK result saves the photo and redraws.
 */
namespace PhotoMagnet
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.OS;
    using Android.Provider;
    using Android.Views;
    using Android.Views.Animations;
    using Android.Widget;
    using Android.Database;

    using System.IO;

    using System.Data;

    using PhotoMagnetLib;



    [
        Activity(
            Label = "Photo Magnet", 
            Icon = "@drawable/icon", 
            Theme = "@style/AppTheme", 
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | 
                               Android.Content.PM.ConfigChanges.Keyboard | 
                               Android.Content.PM.ConfigChanges.KeyboardHidden | 
                               Android.Content.PM.ConfigChanges.ScreenSize)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView, Android.Content.Intent.ActionSend, Android.Content.Intent.ActionSendMultiple, Android.Content.Intent.ActionSendto }, Categories = new[] { Android.Content.Intent.CategoryDefault }, DataMimeType = "image/*")]
    public class PhotoGallery : Activity
    {

        // Request code passed to StartActivityForResult when opening PhotoDetails;
        // OnActivityResult checks it before saving the edited photo.
        const int EDIT_PHOTOS = 3466;

        #region UI

        ImageView imgPhoto;

        ImageView imgEdit;

        ImageView imgView;

        ImageView imgShare;

        ImageView imgMenu;

        #endregion

        // Position in modCommon.GalleryTable.Rows of the photo on screen; swipes keep it between 0
        // and Count-1, and it stays 0 when no start URL matches.
        int CurIndex;

        BitmapFactory.Options options = new BitmapFactory.Options { InSampleSize = 8 };

        HorizontalScrollView svDetails;

        Android.Widget.LinearLayout pnlDetails;

        // While false, which is its default, an edited photo is also written back with DumpInDB
        // after SavePhoto.
        private bool bNotInDB;

        // Set when the gallery was opened from a notification or from another app, so
        // OnBackPressed skips the home-screen callback.
        private bool bFromURL = false;

        TextView lblTitle;

        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);

        bool PopupShown = false;


        // Set after an edit is saved; on back press it makes the home activity receive TaskDone.
        bool bPhotoAdded = false;

        // Thumbnail currently shown; ShowImage recycles it before loading the next one, so only
        // one is held at a time.
        Bitmap bm;

        bool bInThumbNail = true;

        // Toggled by imgMenu and reset to false for every new photo; ShowMenu turns it into button
        // visibility.
        bool bIsMenuVisible;

        // Finger x on Down and on Up; if they differ by more than 50 px, the gesture counts as a
        // swipe.
        float x1;

        float x2;

        // Millisecond timestamp of the last Up; another Up within 500 ms of it is not treated as a
        // swipe.
        long TapTime;

        // Double-tap state: firstTouch marks a pending first tap, and time holds its milliseconds
        // since midnight.
        bool firstTouch;

        double time;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.Photodetails_Main);

            // Views must be bound before any branch below, because ShowImage uses them.
            this.SetControls();
            string sURL = "";
            // Notification launch: the gallery is rebuilt from the urls recorded in the Changes
            // table for CloseWrite events.
            if (Intent.GetStringExtra("Notify") == "1")
            {
                modCommon.InitApp(this, false);
                Android.App.NotificationManager notificationManager = (Android.App.NotificationManager)Android.App.Application.Context.GetSystemService(Android.App.Application.NotificationService);
                notificationManager.CancelAll();

                // Clone copies only the Photo schema, so the gallery starts empty with the same
                // columns.
                modCommon.GalleryTable = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Clone();
                DataTable dtChanges = PhotoMagnetLib.PhotoDB.ExecuteSQL("Select distinct change,url From Changes where change=" + FileObserverEvents.CloseWrite.ToInt().ToString());
                foreach (DataRow r in dtChanges.Rows)
                {
                    sURL = r["url"].ToString().Replace("file://", "");
                    // Single quotes are doubled so the DataTable.Select literal stays valid, e.g.
                    // O'Neil.jpg becomes O''Neil.jpg.
                    DataRow[] rowsFound = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Select("URL='" + sURL.Replace("'", "''") + "'");
                    if (rowsFound.Length > 0)
                    {
                        // A known photo keeps its stored row, and continue skips the MediaStore
                        // lookup.
                        modCommon.GalleryTable.ImportRow(rowsFound[0]);
                        continue;
                    }

                    // For an unknown file, the MediaStore id is looked up by path, first in
                    // external storage and then in internal storage; a file found in neither adds
                    // no row.
                    string[] selectionArgs = { sURL };
                    //--- External
                    ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, new string[] { MediaStore.Images.Media.InterfaceConsts.Id }, "_data=? ", selectionArgs, null);
                    if (cursor != null)
                    {
                        if (cursor.MoveToFirst())
                        {
                            // Values fill columns by position, so the Photo schema must begin with
                            // the id and path columns that ShowImage reads as PhotoID and URL.
                            modCommon.GalleryTable.Rows.Add(new object[] { cursor.GetLong(0).ToString(), sURL });
                        }
                        else
                        {
                            //--- Internal
                            cursor.Close();
                            cursor = ContentResolver.Query(MediaStore.Images.Media.InternalContentUri, new string[] { MediaStore.Images.Media.InterfaceConsts.Id }, "_data=? ", selectionArgs, null);
                            if (cursor.MoveToFirst())
                            {
                                modCommon.GalleryTable.Rows.Add(new object[] { cursor.GetLong(0).ToString(), sURL });
                            }
                        }
                        cursor.Close();
                    }
                }

                // Processed CloseWrite records are removed so the next notification lists only new
                // changes.
                PhotoMagnetLib.PhotoDB.ExecuteSQL("Delete From Changes where change=" + FileObserverEvents.CloseWrite.ToInt().ToString());

                bFromURL = true;
            }
            else if (Intent.DataString != null || (Intent.Extras != null && Intent.Extras.KeySet().Contains("android.intent.extra.STREAM")))
            {
                modCommon.InitApp(this, false);

                if (Intent.DataString != null)
                {
                    sURL = Intent.DataString.Replace("file://", "");
                    DataRow[] rowsFound = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Select("URL='" + sURL.Replace("'", "''") + "'");
                    if (rowsFound.Length > 0)
                    {
                        // At least one row matched, so CopyToDataTable builds the gallery from the
                        // stored rows.
                        modCommon.GalleryTable = rowsFound.CopyToDataTable<DataRow>();
                    }
                    else
                    {
                        string[] selectionArgs = { sURL };
                        //--- External
                        ICursor cursor = ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, new string[] { MediaStore.Images.Media.InterfaceConsts.Id }, "_data=? ", selectionArgs, null);

                        modCommon.GalleryTable = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Clone();
                        if (cursor != null)
                        {
                            if (cursor.MoveToFirst())
                            {
                                modCommon.GalleryTable.Rows.Add(new object[] { cursor.GetLong(0).ToString(), sURL });
                            }
                            else
                            {
                                //--- Internal
                                cursor.Close();
                                cursor = ContentResolver.Query(MediaStore.Images.Media.InternalContentUri, new string[] { MediaStore.Images.Media.InterfaceConsts.Id }, "_data=? ", selectionArgs, null);
                                if (cursor.MoveToFirst())
                                {
                                    modCommon.GalleryTable.Rows.Add(new object[] { cursor.GetLong(0).ToString(), sURL });
                                }
                            }
                            cursor.Close();
                        }
                    }


                    bFromURL = true;
                }
                else
                {
                    // A list extra prints as "[uri1, uri2]"; brackets are stripped and the text is
                    // split on commas, and Trim below removes the space after each comma. A single
                    // Uri gives one element.
                    string sStreams = Intent.Extras.Get("android.intent.extra.STREAM").ToString();
                    string[] arrUris = sStreams.Replace("[", "").Replace("]", "").Split(",".ToCharArray());
                    modCommon.GalleryTable = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Clone();
                    foreach (string sUri in arrUris)
                    {
                        // Asks the provider behind each shared URI for its MediaStore id and file
                        // path.
                        ICursor cursor = ContentResolver.Query(Android.Net.Uri.Parse(sUri.Trim()), new string[] { MediaStore.Images.Media.InterfaceConsts.Id, MediaStore.Images.Media.InterfaceConsts.Data }, null, null, null);
                        if (cursor != null)
                        {
                            if (cursor.MoveToFirst())
                            {
                                sURL = cursor.GetString(1);
                                // Shared items are matched to stored photos by PhotoID, not by
                                // path.
                                DataRow[] rowsFound = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Select("PhotoID='" + cursor.GetLong(0).ToString() + "'");
                                if (rowsFound.Length > 0)
                                {
                                    modCommon.GalleryTable.ImportRow(rowsFound[0]);
                                }
                                else
                                {
                                    modCommon.GalleryTable.Rows.Add(new object[] { cursor.GetLong(0).ToString(), cursor.GetString(1) });
                                }
                            }
                            cursor.Close();
                        }
                    }
                }
                // Both external-intent cases end here with the flag set.
                bFromURL = true;
            }
            else
            {
                // In-app launch: the caller has already filled GalleryTable, and the URL extra is
                // matched without regard to case.
                sURL = (Intent.GetStringExtra("URL") ?? "").ToLower();
                int i = 0;
                foreach (DataRow r in modCommon.GalleryTable.Rows)
                {
                    if (r["URL"].ToString().ToLower() == sURL)
                    {
                        CurIndex = i;
                        break;
                    }
                    i++;
                }
                MessageBox.Show("Tip: Double tap photo to view in gallary", null, "", MessageBoxButtons.None, ToastLength.Short);
            }

            // Nothing could be resolved, for example because shared URIs were missing from
            // MediaStore, so the activity closes before ShowImage indexes an empty table.
            if (modCommon.GalleryTable.Rows.Count == 0)
            {
                this.Finish();
                return;
            }

            this.ShowImage();
        }

        public override void OnBackPressed()
        {
            // The base call finishes the activity; after that, home is notified only for in-app
            // launches in which an edit was saved.
            base.OnBackPressed();

            if (bFromURL)
                return;


            if (bPhotoAdded && modCommon.gvarMyHome != null)
            {
                modCommon.gvarMyHome.TaskDone(modCommon.WIZARD_CODE, null);
            }
        }


        // Binds the layout's views and attaches the click and touch handlers; OnCreate calls it
        // before anything reads these fields.
        private void SetControls()
        {
            lblTitle = FindViewById<TextView>(Resource.Id.lblTitle);

            // Horizontal Panel
            svDetails = FindViewById<HorizontalScrollView>(Resource.Id.svDetails);
            pnlDetails = FindViewById<Android.Widget.LinearLayout>(Resource.Id.pnlDetails);

            imgEdit = FindViewById<ImageView>(Resource.Id.imgEdit);
            imgEdit.Click += imgEdit_Click;

            imgView = FindViewById<ImageView>(Resource.Id.imgView);
            imgView.Click += imgView_Click;

            imgShare = FindViewById<ImageView>(Resource.Id.imgShare);
            imgShare.Click += imgShare_Click;

            imgMenu = FindViewById<ImageView>(Resource.Id.imgMenu);
            imgMenu.Click += imgMenu_Click;

            imgPhoto = FindViewById<ImageView>(Resource.Id.imgPhoto);
            // The photo view handles both swiping between photos and the double tap that opens the
            // file.
            imgPhoto.Touch += imgPhoto_Touch;

            imgPhoto.SetBackgroundColor(Color.Black);
        }

        // Each tap flips the visibility of the view, edit and share buttons.
        void imgMenu_Click(object sender, EventArgs e)
        {
            bIsMenuVisible = !bIsMenuVisible;
            this.ShowMenu();
        }

        void imgShare_Click(object sender, EventArgs e)
        {
            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
            intent.SetType("image/jpeg");
            intent.PutExtra(Android.Content.Intent.ExtraStream,Android.Net.Uri.Parse("file://" + modCommon.GalleryTable.Rows[CurIndex]["URL"].ToString()));
            this.StartActivity(Android.Content.Intent.CreateChooser(intent, "Share via"));
        }

        // Opens the current file in whichever app handles VIEW for image/jpeg; a double tap on the
        // photo also lands here.
        void imgView_Click(object sender, EventArgs e)
        {

            string fileUrl = "file://" + modCommon.GalleryTable.Rows[CurIndex]["URL"].ToString();
            Android.Content.Intent intent = new Android.Content.Intent("android.intent.action.VIEW");
            intent.SetDataAndType(Android.Net.Uri.Parse(fileUrl), "image/jpeg");

            this.StartActivity(intent);
        }

        // The Photo for the current row is kept in modCommon.EditPhoto, with its URL set to the
        // gallery path, so OnActivityResult can save the same object. The "No information"
        // placeholder also calls this handler.
        void imgEdit_Click(object sender, EventArgs e)
        {
            modCommon.EditPhoto = PhotoMagnetLib.Photo.PhotoFromID(modCommon.GalleryTable.Rows[CurIndex]["PhotoID"].ToString());
            modCommon.EditPhoto.URL = modCommon.GalleryTable.Rows[CurIndex]["URL"].ToString();

            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(PhotoDetails));
            intent.PutExtra("FromGallary", "1");
            this.StartActivityForResult(intent, EDIT_PHOTOS);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Any result other than Ok, including cancel, leaves the photo unsaved.
            switch (resultCode)
            {
                case Result.Ok:
                    break;
                default:
                    return;
            }

            if (requestCode == EDIT_PHOTOS)
            {
                // Marks a saved edit so OnBackPressed notifies the home activity.
                bPhotoAdded = true;
                modCommon.EditPhoto.SavePhoto();
                if (!bNotInDB)
                    modCommon.EditPhoto.DumpInDB(false);
                // Redraws so the new tags and title show.
                this.ShowImage();
            }
        }

        // Decodes in two passes. The first reads only the bounds. The second uses the largest
        // power-of-two sample size that keeps both halved sides at 100 px or more, e.g. 1600x1200
        // gives scale 8 because 200x150 halves to 100x75. The stream is opened again because the
        // first decode consumes it.
        private Bitmap decodeUri(Android.Net.Uri selectedImage)
        {
            // Decode image size
            BitmapFactory.Options o = new BitmapFactory.Options();
            o.InJustDecodeBounds = true;
            BitmapFactory.DecodeStream(this.ContentResolver.OpenInputStream(selectedImage), null, o);

            // The new size we want to scale to
            int REQUIRED_SIZE = 100;

            // Find the correct scale value. It should be the power of 2.
            int width_tmp = o.OutWidth, height_tmp = o.OutHeight;
            int scale = 1;
            while (true)
            {
                if (width_tmp / 2 < REQUIRED_SIZE
                   || height_tmp / 2 < REQUIRED_SIZE)
                {
                    break;
                }
                width_tmp /= 2;
                height_tmp /= 2;
                scale *= 2;
            }

            // Decode with inSampleSize
            BitmapFactory.Options o2 = new BitmapFactory.Options();
            o2.InSampleSize = scale;
            return BitmapFactory.DecodeStream(this.ContentResolver.OpenInputStream(selectedImage), null, o2);
        }
        private void ShowMenu()
        {
            // Gone rather than Invisible, so hidden buttons take no room in the panel; imgMenu
            // itself always stays visible.
            Android.Views.ViewStates state = bIsMenuVisible ? ViewStates.Visible : ViewStates.Gone;
            this.imgShare.Visibility = state;
            this.imgEdit.Visibility = state;
            this.imgView.Visibility = state;
        }

        // Rebuilds the whole panel for the row at CurIndex, and swipes and saved edits rely on
        // calling it again. The activity finishes if the gallery is empty.
        private void ShowImage()
        {
            if (modCommon.GalleryTable.Rows.Count == 0)
            {
                this.Finish();
                return;
            }
            layoutParams.SetMargins(1, 0, 1, 0);

            string sURL = modCommon.GalleryTable.Rows[CurIndex]["URL"].ToString();

            // The view is cleared before the old bitmap is recycled, so it never draws recycled
            // pixels.
            imgPhoto.SetImageBitmap(null);
            pnlDetails.RemoveAllViews();

            // Recycle frees the bitmap's native pixel memory before the next thumbnail is loaded.
            if (bm != null)
            {
                bm.Recycle();
                bm = null;
                System.GC.Collect();
            }

            // A missing file shows a toast with its path and leaves the panel empty.
            if (System.IO.File.Exists(sURL))
            {
                try
                {
                    bInThumbNail = true;
                    // Loads MediaStore's mini thumbnail by PhotoID instead of decoding the full
                    // file. A PhotoID that is not a number throws here, and the message is shown
                    // as a toast.
                    bm = MediaStore.Images.Thumbnails.GetThumbnail(Android.App.Application.Context.ContentResolver, Convert.ToInt64(modCommon.GalleryTable.Rows[CurIndex]["PhotoID"].ToString()), ThumbnailKind.MiniKind, null);
                    imgPhoto.SetImageBitmap(bm);
                }
                catch (Exception ex)
                {
                    modCommon.ShowMessage(ex.Message, ToastLength.Short);
                }




                // Toggle Buttons
                pnlDetails.AddView(imgView);
                pnlDetails.AddView(imgEdit);
                pnlDetails.AddView(imgShare);
                pnlDetails.AddView(imgMenu);
                bIsMenuVisible = false;
                this.ShowMenu();

                // Concatenating with "" turns a DBNull PhotoID into an empty string instead of
                // throwing.
                PhotoMagnetLib.Photo p = PhotoMagnetLib.Photo.PhotoFromID(modCommon.GalleryTable.Rows[CurIndex]["PhotoID"] + "");
                p.URL = sURL;

                lblTitle.Text = "";
                int iTagCount = 0;
                // The Title tag fills lblTitle. Every other tag becomes a clickable label whose
                // icon is taken from arrSmallIcons by the tag's enum value, and whose Tag stores
                // that value for lblTag_Click.
                foreach (KeyValuePair<PhotoMagnetLib.ENUM_Tag, string> option in p.Tags)
                {
                    if (option.Key == PhotoMagnetLib.ENUM_Tag.Title)
                    {
                        lblTitle.Text = option.Value;
                        continue;
                    }

                    TextView v = new TextView(this);
                    v.Text = option.Value;

					v.AsLabel();
					v.SetCompoundDrawablesWithIntrinsicBounds (modCommon.arrSmallIcons [(int)option.Key], null, null, null);

                    v.Click += lblTag_Click;
                    pnlDetails.AddView(v);
                    v.Tag = (int)option.Key;
                    iTagCount++;
                }


                this.lblTitle.Visibility = lblTitle.Text == "" ? ViewStates.Gone : ViewStates.Visible;


                // With no tags other than a title, a placeholder label opens the editor instead.
                if (iTagCount == 0)
                {
                    TextView v = new TextView(this);
                    v.Text = "No information available. Tap here to add.";
                    v.Click += imgEdit_Click;
                    v.TextSize = 12f;
                    v.SetTextColor(Color.White);
                    v.Gravity = GravityFlags.Center;
                    pnlDetails.AddView(v, ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent);
                }
            }
            else
            {
                modCommon.ShowMessage(sURL + " not found", ToastLength.Long);
            }
        }


        // Converts the label's Tag back to ENUM_Tag. Email opens a mailto chooser, Weburl opens
        // the label text as a URI, Phone copies the text to the clipboard, and any other tag does
        // nothing. Exceptions, such as no app handling the intent, are logged.
        void lblTag_Click(object sender, EventArgs e)
        {
            TextView lbl = (TextView)sender;
            try
            {

                switch ((PhotoMagnetLib.ENUM_Tag)Convert.ToInt32(lbl.Tag.ToString()))
                {
                    case PhotoMagnetLib.ENUM_Tag.Email:

                        Android.Content.Intent emailIntent = new Android.Content.Intent(Android.Content.Intent.ActionSendto);

                        emailIntent.SetType("message/rfc822");
                        emailIntent.SetData(Android.Net.Uri.Parse("mailto:" + lbl.Text));
                        emailIntent.AddFlags(ActivityFlags.NewTask);

                        StartActivity(Intent.CreateChooser(emailIntent, "Choose an Email client :"));

                        break;

                    case PhotoMagnetLib.ENUM_Tag.Weburl:

                        Android.Content.Intent browserIntent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(lbl.Text));
                        StartActivity(browserIntent);

                        break;

                    case PhotoMagnetLib.ENUM_Tag.Phone:
                        Android.Text.ClipboardManager clipboard = (Android.Text.ClipboardManager)GetSystemService(ClipboardService);
                        clipboard.Text = lbl.Text;

                        MessageBox.Show("Phone number copied.", null, "", MessageBoxButtons.None, ToastLength.Short);
                        break;
                }
            }
            catch (Exception ex)
            {
                PhotoMagnetLib.modExtensions.LogIt(ex, true);
            }

        }


        // A Down within 300 ms of the previous Down counts as a double tap and opens the file. An
        // Up at least 500 ms after the last Up, with more than 50 px of horizontal travel, is a
        // swipe. For example, Down at x=300 and Up at x=200 gives deltaX -100, which shows the
        // next photo.
        void imgPhoto_Touch(object sender, View.TouchEventArgs e)
        {
            // MotionEvent object holds X-Y values  
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    x1 = e.Event.GetX();
                    if (this.firstTouch)
                    {
                        var currentDT = System.DateTime.Now;
                        TimeSpan timeSpan = currentDT.TimeOfDay;

                        if ((timeSpan.TotalMilliseconds - time) <= 300) // double tap  
                        {
                            imgView.PerformClick();
                            // Clearing the flag makes a third tap start a new pair instead of
                            // another double tap.
                            this.firstTouch = false;
                            return;
                        }
                    }
                    this.firstTouch = true;
                    this.time = DateTime.Now.TimeOfDay.TotalMilliseconds;
                    break;


                case MotionEventActions.Up:

                    if (Math.Abs(TapTime - Java.Lang.JavaSystem.CurrentTimeMillis()) >= 500)
                    {
                        x2 = e.Event.GetX();
                        float deltaX = x2 - x1;
                        if (Math.Abs(deltaX) > 50f)
                        {
                            // Left to Right swipe action  
                            if (x2 > x1)
                            {
                                // A swipe to the right goes back one photo; the bounds checks
                                // leave CurIndex unchanged at either end.
                                if (CurIndex > 0)
                                {
                                    CurIndex--;
                                    ShowImage();
                                }

                            }                          // Right to Left swipe action  
                            else
                            {
                                if (CurIndex < modCommon.GalleryTable.Rows.Count - 1)
                                {
                                    CurIndex++;
                                    ShowImage();
                                }
                            }

                        }

                    }
                    // Updated on every Up, even when no swipe happened.
                    TapTime = Java.Lang.JavaSystem.CurrentTimeMillis();
                    break;
            }
        }

    }
}
