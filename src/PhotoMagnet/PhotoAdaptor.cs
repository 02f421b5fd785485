/*
 * Feeds a GridView with thumbnails of the rows taken from modCommon.PhotoBoxTable, optionally
 * narrowed by a URL substring filter. Each cell is an ImageView whose Tag holds its position in
 * FilteredRows. A tap either returns the photo to a pending pick request, or toggles the row's
 * checked flag, updating the highlight, SelectedPhotos and the SelectionChanged event. A long
 * press switches into select mode before handling the press as a tap. Rows whose thumbnail can no
 * longer be loaded are deleted through PhotoMagnetLib.Photo.
 */
using System;
using System.Linq;
using Android.Widget;
using Android.Views;
using System.Data;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Database;
using Android.OS;
using Android.Provider;
using System.Timers;
using Android.Content;
using PhotoMagnetLib;

namespace PhotoMagnet
{
    public class PhotoAdaptor : BaseAdapter
    {
        /// <summary>
        /// Snapshot taken once in the constructor; rows added to the table later are not in this
        /// array.
        /// </summary>
        public DataRow[] PhotoRows;

        public delegate void delSelectionChanged(string URL, bool Checked);
        public event delSelectionChanged SelectionChanged;
        /// <summary>
        /// What Count and GetView index into: either PhotoRows itself or a Select result over the
        /// same table.
        /// </summary>
        private DataRow[] FilteredRows;        
        private GridView MyGridView;
        public bool InSelectMode = true;
        /// <summary>
        /// Running count adjusted by each toggle in imgPhoto_Click, not recomputed from the rows.
        /// </summary>
        public int SelectedPhotos = 0;
        public PhotoAdaptor(GridView pGridView, bool bInSelectMode=true)
        {
            MyGridView = pGridView;
            PhotoRows = modCommon.PhotoBoxTable.Select();
            FilteredRows = PhotoRows;
            InSelectMode = bInSelectMode;
        }
        private string MyFilter = "";
        public string Filter
        {
            get
            {
                return MyFilter;
            }
            set
            {
                MyFilter = value;
                if (value == "")
                {
                    FilteredRows = PhotoRows;
                }
                else if (PhotoRows.Length>0)
                {
                    // Quotes are doubled and [, ], * and % are wrapped in brackets so they match
                    // literally inside LIKE; e.g. a'b% gives url like '%a''b[%]%'. A null value
                    // matches every row, and with no rows the previous FilteredRows stays.
                    FilteredRows = PhotoRows[0].Table.Select("url like '%" + System.Text.RegularExpressions.Regex.Replace((value ?? "").Replace("'", "''"), @"[\[\]*%]", "[$0]") + "%'") ;
                }
                this.NotifyDataSetChanged();
            }
        }
        public override int Count
        {
            get { return FilteredRows.Length; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Rows are reached through FilteredRows by position, not through this method.
            return null; 
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ImageView imageView;
            // Click handlers are attached only to new views; recycled views keep theirs and find
            // the current row through Tag.
            if (convertView == null)
            {
                imageView = new ImageView(Android.App.Application.Context);                
                imageView.SetPadding(2, 2, 2, 2);
                try
                {
                    imageView.Click += new EventHandler(imgPhoto_Click);
                    imageView.LongClick += new EventHandler<View.LongClickEventArgs>(imgPhoto_LongClick);
                }
                catch (Exception)  { }
                
            }
            else
            {
                imageView = (ImageView)convertView;
                try
                {
                    // The reused view's old thumbnail is recycled before a new one is set,
                    // releasing its native memory; a view without a bitmap drawable throws into
                    // the empty catch.
                    Bitmap bmp = ((BitmapDrawable)imageView.Drawable).Bitmap;
                    if (bmp!=null)
                    {
                        bmp.Recycle();
                        bmp.Dispose();
                        bmp = null;
                    }
                }
                catch (Exception) { }
                imageView.SetImageBitmap(null);
            }
            imageView.Tag = position;
            
            // The highlight mirrors the row's checked column, so reused views show the right
            // state.
            imageView.SetBackgroundColor(Convert.ToBoolean(FilteredRows[position]["checked"]) ? Android.Graphics.Color.GreenYellow : Android.Graphics.Color.Transparent);
            Bitmap bm = MediaStore.Images.Thumbnails.GetThumbnail(Android.App.Application.Context.ContentResolver, Convert.ToInt64(FilteredRows[position]["PhotoID"].ToString()), ThumbnailKind.MicroKind, null);
            // A null micro thumbnail for the PhotoID is taken to mean the photo has left the
            // gallery.
            if (bm == null)
            {
                //this to remove any reference to photos deleted from the gallery.
                PhotoMagnetLib.Photo.DeletePhotoFromID(FilteredRows[position]["PhotoID"] + "");
                NotifyDataSetChanged();
                if (MyGridView!=null)
                {
                    MyGridView.InvalidateViews();
                    ((ViewGroup)MyGridView.Parent).Invalidate();
                }
            }
            else
                imageView.SetImageBitmap(bm);
            return imageView;
        }
        public delegate void delLongPressed();
        
        public event delLongPressed LongPressed;
        void imgPhoto_LongClick(object sender, View.LongClickEventArgs e)
        {
            // LongPressed fires on every long press, before the mode check.
            if (LongPressed != null) LongPressed();
            if (InSelectMode == false)
            {
                InSelectMode = true;
                Vibrator v = (Vibrator)Android.App.Application.Context.GetSystemService(Context.VibratorService);
                v.Vibrate(200);
                // Passing the long-pressed view to the tap handler makes that photo the first
                // selection.
                imgPhoto_Click(sender, null);
            }
        }
        
        void imgPhoto_Click(object sender, EventArgs e)
        {
            var imgView = (ImageView)sender;
            // Tag was set to the position in GetView, so it indexes FilteredRows as it was when
            // the view was bound.
            int position = Convert.ToInt32(imgView.Tag.ToString());
            DataRow dr = FilteredRows[position];
            
            if (modCommon.ForActionPick == true)
            {
                Intent retIntent=new Intent();
                // Looks the file path up among external MediaStore images. A match selects the
                // external content URI, otherwise the internal one, both keyed by PhotoID.
                ICursor ic = Android.App.Application.Context.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, null, "_data=? ", new string[] { dr["URL"].ToString() }, null);
                Android.Net.Uri uriToSend = null;
                if (ic != null && ic.MoveToFirst())
                {
                    uriToSend = Android.Net.Uri.WithAppendedPath(MediaStore.Images.Media.ExternalContentUri, dr["PhotoID"] + "");
                }
                else
                {
                    uriToSend = Android.Net.Uri.WithAppendedPath(MediaStore.Images.Media.InternalContentUri, dr["PhotoID"] + "");
                }
                if (ic != null) ic.Close();
                retIntent.SetData(uriToSend);
                // Pick mode is cleared before the picker finishes, so later taps act as selection.
                modCommon.ForActionPick = false;
                modCommon.MyPicker.SetResult(Android.App.Result.Ok, retIntent);
                modCommon.MyPicker.Finish();
                modCommon.gvarMyHome.MoveTaskToBack(true);
            }
            else 
            {
                if (InSelectMode == true)
                {
                    dr["checked"] = !Convert.ToBoolean(dr["checked"]);
                    imgView.SetBackgroundColor(Convert.ToBoolean(dr["checked"]) ? Android.Graphics.Color.GreenYellow : Android.Graphics.Color.Transparent);
                    imgView.Invalidate();
                    // E.g. checking two photos and unchecking one leaves SelectedPhotos at 1.
                    SelectedPhotos += Convert.ToBoolean(dr["checked"]) ? 1 : -1;
                }
                // Raised even outside select mode, then carrying the row's unchanged checked
                // value.
                if (SelectionChanged != null) SelectionChanged(dr["URL"].ToString(), Convert.ToBoolean(dr["checked"]));
            }
        }
        
    }
}
