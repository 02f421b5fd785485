/*
 * Lets the user pick photos from a grid and narrow it to one folder. OnCreate loads the layout,
 * and SetControls binds a PhotoAdaptor in select mode to the grid and subscribes to its
 * SelectionChanged. The selected count then starts from the rows of modCommon.PhotoBoxTable whose
 * Checked column is true. The menu image opens a context menu listing "All Photos" plus each
 * distinct parent folder name of the adaptor's rows; choosing one sets the adaptor's Filter. Done
 * either returns the count to a calling wizard as the "Photos" extra or reports PHOTO_COUNT to the
 * shared home object, and back returns Canceled.
 */
using System;

using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Data;
using Android.Widget;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Media;
using Android.Content.PM;


using Mono.Data.Sqlite;
using Java.IO;
using Java.Security;
using Java.Lang;
using Java.Math;

using PhotoMagnetLib;

namespace PhotoMagnet
{
    //Child of activity to display all categories of thumbnails from a specific folder
    [Activity(Label = "Photo Magnet", Icon = "@drawable/icon", Theme = "@style/AppTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden, WindowSoftInputMode = SoftInput.StateHidden)]
    public class PhotoBox : Activity
    {
        //Controls
        private GridView gvPhotos;
        private PhotoAdaptor MyPhotoAdaptor;
        private TextView lblCaption, lblDone;
        private ImageView imgMenu;
        /// <summary>
        /// This menu title clears the filter: OnContextItemSelected compares the chosen title
        /// against it and maps it to an empty Filter.
        /// </summary>
        const string ALL = "All Photos";
        //Memory
        private List<string> arrFolders = new List<string>();
        /// <summary>
        /// Set only when the starting intent carries FromWizard "1". It decides in lblDone_Click
        /// whether the count goes back as an activity result or to the home object.
        /// </summary>
        private bool bFromWizard = false;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PhotoSelection);
            SetControls();
            string strFromWizard = Intent.GetStringExtra("FromWizard") ?? "";

            if (strFromWizard == "1")
            {
                bFromWizard = true;
            }

            // DataTable.Select with a filter expression returns the matching rows, so their count
            // makes the caption correct before any tap.
            MyPhotoAdaptor.SelectedPhotos = modCommon.PhotoBoxTable.Select("Checked=true").Length;
            lblCaption.Text = MyPhotoAdaptor.SelectedPhotos + " Photos Selected";

        }
        void SetControls()
        {
            gvPhotos = FindViewById<GridView>(Resource.Id.gvPhotos);
            lblCaption = FindViewById<TextView>(Resource.Id.lblCaption);
            lblDone = FindViewById<TextView>(Resource.Id.lblDone);

            lblDone.AsLabel(pUnderLine: true);
            lblDone.Click += lblDone_Click;
            imgMenu = FindViewById<ImageView>(Resource.Id.imgMenu);
            imgMenu.Click += imgMenu_Click;

            //Create our adapter
            gvPhotos.SetNumColumns(GridView.AutoFit);
            gvPhotos.SetColumnWidth(96);
            gvPhotos.SetHorizontalSpacing(1);
            gvPhotos.SetVerticalSpacing(1);
            MyPhotoAdaptor = new PhotoAdaptor(gvPhotos, true);
            MyPhotoAdaptor.SelectionChanged += MyPhotoAdaptor_SelectionChanged;

            //Set our adapter
            gvPhotos.Adapter = MyPhotoAdaptor;
            // Registering lets both a long press on imgMenu and the ShowContextMenu call in
            // imgMenu_Click reach OnCreateContextMenu.
            RegisterForContextMenu(imgMenu);
        }

        void imgMenu_Click(object sender, EventArgs e)
        {
            imgMenu.ShowContextMenu();
        }

        //Right click context menu
        public override void OnCreateContextMenu(IContextMenu menu, Android.Views.View v, IContextMenuContextMenuInfo menuInfo)
        {
            if (v.Id == imgMenu.Id)
            {
                // The folder list is built once per activity and cached in arrFolders, so later
                // menus reuse it.
                if (arrFolders.Count == 0)
                {
                    DataTable dtFolders = new DataTable();
                    dtFolders.Columns.Add("Folder", typeof(string));
                    foreach (System.Data.DataRow row in MyPhotoAdaptor.PhotoRows)
                    {
                        // Only the last directory name is kept: a url of /sdcard/DCIM/Camera/a.jpg
                        // gives the directory /sdcard/DCIM/Camera and then the name Camera.
                        // Same-named folders on different paths therefore share one entry.
                        dtFolders.Rows.Add(new object[] { System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(row["url"].ToString())) });
                    }
                    // ToTable with distinct set to true drops repeated folder names, so each name
                    // shows once in the menu.
                    dtFolders = dtFolders.DefaultView.ToTable(true, new string[] { "Folder" });
                    foreach (System.Data.DataRow rowFolder in dtFolders.Rows)
                    {
                        // The lookup by "folder" finds the column added as "Folder", because
                        // DataRow column names fall back to a case-insensitive match.
                        arrFolders.Add(rowFolder["folder"].ToString());
                    }

                }

                //add options to menu
                menu.Clear();
                // Clearing first, then adding ALL before the folders, keeps "All Photos" at the
                // top and stops items doubling on each open.
                menu.Add(ALL);
                foreach (string str in arrFolders)
                {
                    menu.Add(str);
                }
            }

            base.OnCreateContextMenu(menu, v, menuInfo);
        }
        public override bool OnContextItemSelected(Android.Views.IMenuItem item)
        {
            //filter the displayed thumbnails based on the selected folder
            var strText = item.TitleFormatted.ToString();
            // Filter takes the chosen folder name, or an empty string for ALL. Invalidating the
            // grid's views makes it redraw with the new filter.
            MyPhotoAdaptor.Filter = (strText == ALL) ? "" : strText;
            gvPhotos.InvalidateViews();
            ((View)gvPhotos.Parent).Invalidate();
           
            return true;
        }
        void lblDone_Click(object sender, EventArgs e)
        {
            if (bFromWizard)
            {
                Intent intent = new Intent();
                // The count travels as a string extra, so the caller must parse it back to a
                // number.
                intent.PutExtra("Photos", MyPhotoAdaptor.SelectedPhotos.ToString());
                SetResult(Android.App.Result.Ok, intent);
                Finish();
            }
            else
            {

                // Otherwise the shared home object is told the PHOTO_COUNT task is finished and is
                // handed this activity.
                modCommon.gvarMyHome.TaskDone(myHome.PHOTO_COUNT, this);
            }
            // Finish closes the screen after either branch.
            Finish();
        }

        /// <summary>
        /// Only the adaptor's running count is used; the URL and Checked arguments are ignored.
        /// </summary>
        void MyPhotoAdaptor_SelectionChanged(string URL, bool Checked)
        {
            //Update title with number of selected photos
            lblCaption.Text = MyPhotoAdaptor.SelectedPhotos + " Photos Selected.";

        }
        public override void OnBackPressed()
        {
            // Back returns Canceled with no data, so a calling wizard gets no photo count.
            SetResult(Android.App.Result.Canceled, null);
            Finish();
        }


    }
}
