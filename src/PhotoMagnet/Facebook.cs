/*
 * Lets the user browse Facebook photos of tagged friends, their own albums or searched pages,
 * select some in a grid, and download them with tags written into each file. Picking a type or
 * searching calls DoWork, which runs RenderScreen behind a progress dialog to fill dtCurrent.
 * PostRenderScreen then adds one clickable label per row to pnlMain. Clicking a label loads that
 * entry's photos into a new URLPhotoAdaptor bound to gvPhotos, and checking photos shows the
 * download icon. Downloading runs DownloadPhotos in the background, and leaving the screen after
 * any download asks the home screen to refresh.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Provider;
using System.Collections.Generic;
using System.IO;
using Android.Media;
using System.Data;
using System.Linq;
using PhotoMagnetLib;
using System.Net;

namespace PhotoMagnet
{
    [global::Android.App.Activity(Label = "Photo Magnet", Icon = "@drawable/icon", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.ScreenSize, Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.StateHidden)]		
    public class Facebook : global::Android.App.Activity
    {
        /// <summary>
        /// Request code handed to gvarMyHome.TaskDone when the user leaves after at least one photo
        /// was saved.
        /// </summary>
        const int FACEBOOK_REFRESH = 5567888;
        HorizontalScrollView svSelected;
        LinearLayout pnlMain;
        GridView gvPhotos;
        TextView imgOptions;
        Spinner spType;
        TextView txtSearch;
        ImageView imgDownload,imgSearch;
        /// <summary>
        /// Replaced on every label click and stays null until the first one, which is why
        /// ClearPhotoBox checks it.
        /// </summary>
        public URLPhotoAdaptor MyPhotoAdaptor;
        /// <summary>
        /// Count of photos saved in the current download run. It is reset on each download click
        /// and shown in the closing toast.
        /// </summary>
        int iPhotos;
        /// <summary>
        /// Set once any photo is saved, and never cleared while the screen is open.
        /// </summary>
        bool PhotosAdded = false;
        /// <summary>
        /// The spinner lists these with underscores shown as spaces, so My_Albums appears as "My
        /// Albums". spType_ItemSelected turns the text back into the name.
        /// </summary>
        enum ENUM_FACEBOOK_TYPES
        {
            Friends=1,
            My_Albums=2,
            Pages=4,
        }

        /// <summary>
        /// The type picked in the spinner. It decides what RenderScreen loads, what lblTag_Click
        /// fetches and how TagPhoto tags a file.
        /// </summary>
        ENUM_FACEBOOK_TYPES enSelected;
        ProgressDialog progress;
        /// <summary>
        /// The rows shown as labels in pnlMain. A label's Tag holds its row index here.
        /// </summary>
        DataTable dtCurrent;
        /// <summary>
        /// The label clicked last. For Pages, its text becomes the Person tag of each downloaded
        /// photo.
        /// </summary>
        TextView CurrentLabel;


        protected override void OnCreate(Bundle bundle)
        {
			base.OnCreate (bundle);            
			SetContentView(Resource.Layout.Facebook);
            SetControls();
        }


        void SetControls()
        {
            svSelected = FindViewById<HorizontalScrollView>(Resource.Id.svSelected);
            pnlMain = FindViewById<LinearLayout>(Resource.Id.pnlMain);
            spType = FindViewById<Spinner>(Resource.Id.spType);
            gvPhotos = FindViewById<GridView>(Resource.Id.gvPhotos);
            gvPhotos.SetBackgroundColor(Color.Black);
            // Auto-fit columns of 96 pixels each, so the column count follows the screen width.
            gvPhotos.SetNumColumns(GridView.AutoFit);
            gvPhotos.SetColumnWidth(96);
            gvPhotos.SetHorizontalSpacing(1);
            gvPhotos.SetVerticalSpacing(1);
            txtSearch = FindViewById<TextView>(Resource.Id.txtSearch);
            imgSearch = FindViewById<ImageView>(Resource.Id.imgSearch);
            imgDownload = FindViewById<ImageView>(Resource.Id.imgDownload);
            imgSearch.Click += new EventHandler(imgSearch_Click);
            imgDownload.Click += new EventHandler(imgDownload_Click);
            imgOptions = new TextView(this);
            imgOptions.Id = 123456;
            imgOptions.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(Resource.Drawable.settings), null, null,null);
            imgOptions.AsLabel();
            List<string> sTypes = new List<string>();
            // GetValues returns the values in numeric order, 1, 2 and 4, which sets the spinner
            // order.
            foreach (Enum x in Enum.GetValues(typeof(ENUM_FACEBOOK_TYPES)))
            {
                sTypes.Add(x.ToString().Replace("_"," "));
            }
            ArrayAdapter<string> adapter = new ArrayAdapter<string>(this,Android.Resource.Layout.SimpleSpinnerItem, sTypes);
            adapter.SetDropDownViewResource(Resource.Drawable.spinner_drop);
            spType.Adapter = adapter;
            spType.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spType_ItemSelected);
            txtSearch.EditorAction += new EventHandler<TextView.EditorActionEventArgs>(txtSearch_EditorAction);
        }

        void txtSearch_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // Any editor action from the search box runs the same search as tapping the search
            // icon.
            imgSearch.PerformClick();
        }

        void imgSearch_Click(object sender, EventArgs e)
        {
            Window.SetSoftInputMode(SoftInput.StateHidden);
            pnlMain.RemoveAllViews();
            ClearPhotoBox();
            txtSearch.Text = txtSearch.Text.Trim();
            // The text is trimmed before the check, so " a " becomes "a" and is rejected as
            // shorter than 2 characters.
            if (txtSearch.Text.Length < 2)
            {
                modCommon.ShowMessage("Invalid search",ToastLength.Long);
                return;
            }
            DoWork();
        }

        void imgDownload_Click(object sender, EventArgs e)
        {
			// Downloading only starts when at least one photo is checked.
			if (MyPhotoAdaptor.SelectedPhotos > 0)
            {
                iPhotos = 0;
                System.Threading.Thread modalThread = null;
                Handler progressHandler = null;
                // The worker thread gets its own Looper so the progress dialog can be shown from
                // it. Handlers posted to that Looper are the only way to dismiss the dialog and
                // stop the loop later.
                modalThread = new System.Threading.Thread(delegate()
                {
                    Looper.Prepare();
                    progressHandler = new Handler();
                    Action act = new Action(DownloadPhotos);                    
                    progress = new ProgressDialog(this);
					progress.SetMessage("Wait ..." + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "Downloading photos from facebook...");                    
                    progress.SetProgressStyle(ProgressDialogStyle.Spinner);
					progress.SetIcon(Resource.Drawable.ani_sharing);
                    progress.SetCanceledOnTouchOutside(false);
					progress.SetCancelable(false);													
					progress.Show();
                    // BeginInvoke runs DownloadPhotos on a pool thread. When it ends, EndInvoke
                    // rethrows any exception so it can be logged on the UI thread, then the
                    // dismissal is posted back to the dialog's thread.
                    act.BeginInvoke((a) =>
                    {
                        try { act.EndInvoke(a); }
                        catch (Exception ex) { RunOnUiThread(() => ex.LogIt()); }
                        //the progress is closed on its own thread, which then ends; the count is shown on the UI thread
                        progressHandler.Post(() => { progress.Dismiss(); progressHandler.Looper.Quit(); RunOnUiThread(() => modCommon.ShowMessage(iPhotos+" Photos downloaded.",ToastLength.Short)); });
                    }, null);
					// This blocks the thread until the posted callback calls Quit, which lets the
					// thread end.
					Looper.Loop();
                });
				modalThread.Start();
            }
        }

        void DownloadPhotos()
        {
            // The filter is applied to the table behind the adaptor's first row, so every checked
            // row in that table is downloaded.
            DataRow[] rows =  MyPhotoAdaptor.PhotoRows[0].Table.Select("checked=true");
            using(WebClient wc = new WebClient())
            {
                wc.Headers["User-Agent"] = @"Mozilla/5.0 (Windows; U; Windows NT 6.1; en-US; rv:1.9.2.15) Gecko/20110303 Firefox/3.6.15";
                List<string> sFiles = new List<string>();
                // WritingPhoto stays true for the whole batch, including the media scan, and is
                // reset only after it.
                Photo.WritingPhoto = true;
                try
                {
                    foreach (DataRow row in rows)
                    {
                    	string sFile = row["src_big"].ToString();
                        
	                    // Each photo has its own try block, so one failed download or decode skips
	                    // only that photo. Only successful photos are counted and scanned.
	                    try
	                    {
		                    sFile = sFile.Split("?".ToCharArray())[0];
		                    // The local name is the URL's last path segment with the query
		                    // removed. For example, ".../abc_n.jpg?x=1" is saved as FacebookPath +
		                    // "abc_n.jpg".
		                    string sLargeFile = modCommon.FacebookPath + sFile.Split("/".ToCharArray()).Last();
                            wc.DownloadFile(row["src_big"] + "", sLargeFile);
		                    Photo pPhoto = Photo.ReadPhotoInfo(sLargeFile);
                            byte[] bytes = System.IO.File.ReadAllBytes(sLargeFile);
                            Bitmap bitmap = BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
                            // The bitmap is scaled to its own size and re-encoded as JPEG at
                            // quality 90, overwriting the downloaded file at the same path.
                            bitmap = Bitmap.CreateScaledBitmap(bitmap, bitmap.Width, bitmap.Height, true);
                            using (var stream = System.IO.File.Open(sLargeFile, FileMode.Create))
                            {
                                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                            }
                            bitmap.Recycle();                            
                            // The file is registered in MediaStore before TagPhoto writes its
                            // tags.
                            addImageGallery(sLargeFile);
		                    TagPhoto(row, sLargeFile, pPhoto);
						    sFiles.Add(sLargeFile);
                            PhotosAdded = true;
                            iPhotos++;
                        }
	                    catch(Exception)
	                    {
	                    }
                    }
                }
                catch (Exception)
                {
                }
                // One media scan after the loop covers every saved file, and none if all of them
                // failed.
                Android.Media.MediaScannerConnection.ScanFile(this, sFiles.ToArray(), null, null);
                Photo.WritingPhoto = false;
            }
        }
        void TagPhoto(DataRow pRow,string pFile, Photo pPhoto)
        {
            try
            {
                switch (enSelected)
                {
                    // Friends and My_Albums are tagged the same way: Person tags come from
                    // Photo_Tag rows with the same pid, the caption becomes the Description, and a
                    // place lookup adds the Location.
                    case ENUM_FACEBOOK_TYPES.Friends:
                    case ENUM_FACEBOOK_TYPES.My_Albums:
                        string pid = pRow["pid"].ToString();
                        // Single quotes are doubled to escape them in the DataTable filter, so
                        // O'Neil becomes O''Neil.
                        DataRow[] rows = PhotoMagnetLib.modFacebook.ToFBTable(ENUM_FBTables.Photo_Tag).Select("pid='" + pid.Replace("'", "''") + "'");
                        {
                            foreach (DataRow row in rows)
                            {
                                pPhoto.UpdateTag(ENUM_Tag.Person, row["Text"].ToString());
                            }
                            pPhoto.UpdateTag(ENUM_Tag.Description, pRow["caption"].ToString());
                            try
                            {
                                // Adding "" turns DBNull into an empty string, so photos without a
                                // place skip the lookup.
                                if (pRow["place_id"] + "" != "")
                                {
                                    string placeId = (pRow["place_id"] + "").Replace("'", "''");
                                    // A friend's photo resolves the place_id in the User table,
                                    // while an album photo resolves it in the Page table. Both
                                    // match on page_id.
                                    if (enSelected == ENUM_FACEBOOK_TYPES.Friends)
                                        rows = PhotoMagnetLib.modFacebook.ToFBTable(ENUM_FBTables.User).Select("page_id='" + placeId + "'");
                                    else
                                        rows = PhotoMagnetLib.modFacebook.ToFBTable(ENUM_FBTables.Page).Select("page_id='" + placeId + "'");
                                    if (rows.Length > 0)
                                    {
                                        foreach (DataRow row in rows)
                                        {
                                            pPhoto.UpdateTag(ENUM_Tag.Location, row["Name"].ToString());
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            pPhoto.SavePhoto();
                            pPhoto.Dispose();
                        }
                        break;
                    case ENUM_FACEBOOK_TYPES.Pages:
                        // The saved file is read again here, and the photo info passed in is not
                        // used.
                        pPhoto = Photo.ReadPhotoInfo(pFile);
                        pPhoto.UpdateTag(ENUM_Tag.Person, CurrentLabel.Text);
                        pPhoto.SavePhoto();
                        pPhoto.Dispose();
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        void spType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The spinner's display text becomes the enum name again, so "My Albums" parses as
            // My_Albums.
            enSelected = (ENUM_FACEBOOK_TYPES)Enum.Parse(typeof(ENUM_FACEBOOK_TYPES), ((TextView)e.View).Text.Replace(" ", "_"));
            pnlMain.RemoveAllViews();
            ClearPhotoBox();
            imgDownload.Visibility = ViewStates.Gone;
            if (enSelected == ENUM_FACEBOOK_TYPES.Friends || enSelected == ENUM_FACEBOOK_TYPES.My_Albums)
            {
                txtSearch.Visibility = ViewStates.Invisible;
                imgSearch.Visibility = ViewStates.Invisible;
                // If the Facebook dataset has no tables yet, it is loaded through DoWork.
                // Otherwise the cached data is rendered directly on the UI thread.
                if (modFacebook.m_dsFacebook.Tables.Count == 0)
                    DoWork();
                else
                {
                    RenderScreen();
                    PostRenderScreen();
                }
            }
            else
            {
                // Pages shows the search box and loads nothing until a search is run.
                txtSearch.Visibility = ViewStates.Visible;
                imgSearch.Visibility = ViewStates.Visible;
            }
        }

        void DoWork()
        {

            System.Threading.Thread modalThread = null;
            Handler progressHandler = null;
            // Uses the same pattern as imgDownload_Click: a Looper thread owns the progress dialog
            // while RenderScreen runs on a pool thread. PostRenderScreen runs on the UI thread
            // afterwards.
            modalThread = new System.Threading.Thread(delegate()
            {
                Looper.Prepare();
                progressHandler = new Handler();
                Action act = new Action(RenderScreen);                
                progress = new ProgressDialog(this);
                progress.SetMessage("Wait ..." + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "Communicating with facebook..." + System.Environment.NewLine + "May take few minutes");
				progress.SetProgressStyle(ProgressDialogStyle.Spinner);                
                progress.SetIcon(Resource.Drawable.ani_sharing);
                progress.SetCanceledOnTouchOutside(false);
                progress.SetCancelable(false);					
                progress.Show();
                act.BeginInvoke((a) =>
                {
                    try { act.EndInvoke(a); }
                    catch (Exception ex) { RunOnUiThread(() => ex.LogIt()); }
                    //the progress is closed on its own thread, which then ends; the labels are drawn on the UI thread
                    progressHandler.Post(() => { progress.Dismiss(); progressHandler.Looper.Quit(); RunOnUiThread(PostRenderScreen); });
                }, null);
                Looper.Loop();

            });
            modalThread.Start();
        }

        public override void OnBackPressed()
        {
            if(PhotosAdded)
                modCommon.gvarMyHome.TaskDone(FACEBOOK_REFRESH,this);
            Finish();
        }

        void PostRenderScreen()
        {
            imgDownload.Visibility = ViewStates.Gone;
            if (dtCurrent != null)
            {
                // Position restarts at 0 and is stored in each label's Tag, so label i maps to
                // dtCurrent.Rows[i]. lblTag_Click reads it back.
                Position = 0;
                foreach (DataRow r in dtCurrent.Rows)
                {
                    TextView lblTag = new TextView(this);
                    lblTag.AsLabel();
                    // resid and sCol come from the last RenderScreen run.
                    lblTag.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(resid), null, null,null);
                    pnlMain.AddView(lblTag, layoutParams);                    
                    lblTag.Text = r[sCol].ToString();
                    lblTag.Tag = Position;
                    lblTag.Click += new EventHandler(lblTag_Click);
                    Position++;
                }
            }
            ClearPhotoBox();
        }

        void ClearPhotoBox()
        {
            imgDownload.Visibility = ViewStates.Gone;
            if (MyPhotoAdaptor == null)
                return;
			// The rows are replaced by a Select on a clone of their table. The clone has the same
			// columns and no rows, so the grid empties without losing its schema.
			if(MyPhotoAdaptor.PhotoRows.Length > 0)
				MyPhotoAdaptor.PhotoRows = MyPhotoAdaptor.PhotoRows[0].Table.Clone().Select();
			MyPhotoAdaptor.NotifyDataSetChanged();
			gvPhotos.InvalidateViews();
			((ViewGroup)gvPhotos.Parent).Invalidate();                
        }

        string sCol = "name";
        int resid = Resource.Drawable.ic_stat_facebook;
        /// <summary>
        /// This runs on a pool thread from DoWork and only fills dtCurrent, sCol and resid. Labels
        /// are built later by PostRenderScreen.
        /// </summary>
        void  RenderScreen()
        {
			dtCurrent = null;
            sCol = "name";
            resid = Resource.Drawable.ic_stat_facebook;
            switch (enSelected)
            {
                case ENUM_FACEBOOK_TYPES.Friends:
                    // For Friends, each distinct "text" value in Photo_Tag becomes one label, so a
                    // name tagged many times appears once.
                    dtCurrent = PhotoMagnetLib.modFacebook.ToFBTable(ENUM_FBTables.Photo_Tag).DefaultView.ToTable(true,new string[]{"text"});
                    sCol = "text";
                    resid = Resource.Drawable.ic_stat_facebook;
					break;
                case ENUM_FACEBOOK_TYPES.My_Albums:
                    dtCurrent = modFacebook.ToFBTable(ENUM_FBTables.Album);
                    resid = Resource.Drawable.ic_menu_gallery;
					break;
                case ENUM_FACEBOOK_TYPES.Pages:
                    // For Pages, the results of a page search for the trimmed search text are
                    // used.
                    dtCurrent = modFacebook.Search(ENUM_SearchTypes.Page, txtSearch.Text);
                    resid = Resource.Drawable.ic_action_place;
					break;
            }
			
			
        }
        DataTable Filter = new DataTable();
        /// <summary>
        /// All labels share these wrap-content layout parameters.
        /// </summary>
        LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
		int Position;
		
		void lblTag_Click(object sender,EventArgs e)
		{
			int iRow;
            CurrentLabel = ((TextView)sender);
			// The row index is read back from the label's Tag, which PostRenderScreen set.
			iRow = Convert.ToInt32(CurrentLabel.Tag.ToString());
			DataTable dt=null;


            switch (enSelected)
            {
                case ENUM_FACEBOOK_TYPES.Friends:
                     dt = modFacebook.FriendPhotos(CurrentLabel.Text);
                     break;
                case ENUM_FACEBOOK_TYPES.My_Albums:
                     dt = modFacebook.AlbumPhotos(CurrentLabel.Text);
                     break;
                default:
                     // For Pages, the first column of the clicked row is passed as the id.
                     dt = modFacebook.PhotosFromID(dtCurrent.Rows[iRow][0].ToString());
                     break;
            }
            ClearPhotoBox();
			if(dt!= null)
			{
				// The table is stored in modCommon.URLPhotoBoxTable before a new URLPhotoAdaptor
				// is created and bound to the grid.
				modCommon.URLPhotoBoxTable = dt;
				MyPhotoAdaptor = new URLPhotoAdaptor(true);
				MyPhotoAdaptor.SelectionChanged+= new URLPhotoAdaptor.delSelectionChanged(MyPhotoAdaptor_SelectionChanged);
				gvPhotos.Adapter = MyPhotoAdaptor;
				MyPhotoAdaptor.NotifyDataSetChanged();
				gvPhotos.InvalidateViews();
				((ViewGroup)gvPhotos.Parent).Invalidate();
				modCommon.ShowMessage(dt.Rows.Count +  " Photos found.",ToastLength.Short);
			}
		}
        void addImageGallery(string pFile)
        {
            // Adds a MediaStore image row with the file path and a JPEG MIME type.
            ContentValues values = new ContentValues();
            values.Put(MediaStore.Images.ImageColumns.Data,pFile);
            values.Put(MediaStore.Images.ImageColumns.MimeType, "image/jpeg");
            this.ContentResolver.Insert(MediaStore.Images.Media.ExternalContentUri, values);
        }

        void MyPhotoAdaptor_SelectionChanged(string URL, bool Checked)
        {   
            // The download icon is shown only while at least one photo is checked.
            imgDownload.Visibility = (MyPhotoAdaptor.SelectedPhotos == 0 ? ViewStates.Gone : ViewStates.Visible);
        }
    }
}
