/*
 * Feeds a grid with web photos from modCommon.URLPhotoBoxTable. Each photo is drawn by a 96 by 96
 * WebView that loads a tiny HTML page centring the row's src_small image. A tap is told apart from
 * a scroll by how far the finger moved between down and up. In select mode a tap toggles the row's
 * checked column, recolours the cell and adjusts SelectedPhotos, and every tap raises
 * SelectionChanged. Rows are read from the table once, in the constructor.
 */
using System;
using System.Data;

using Android.Widget;
using Android.Webkit;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Graphics;
using Android.Views;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Database;
using Android.Database.Sqlite;
using Android.Util;

using Java.Lang.Reflect;

using PhotoMagnetLib;

namespace PhotoMagnet
{
    //Child of android base adaptor - to show the photos in the list View
    public class URLPhotoAdaptor : BaseAdapter
    {
        /// <summary>
        /// This array is the result of an unfiltered Select() at construction time, and grid
        /// positions index straight into it.
        /// </summary>
        public DataRow[] PhotoRows;

        public URLPhotoAdaptor(bool bInSelectMode=true)
        {
            PhotoRows = modCommon.URLPhotoBoxTable.Select();
            InSelectMode = bInSelectMode;
        }

        public override int Count { get { return PhotoRows.Length; } }

        /// <summary>
        /// Returns null, so the position and PhotoRows serve as the way to reach a row.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
        public bool InSelectMode = true;
        /// <summary>
        /// {0} is replaced with the image URL. Absolute positioning with zero edges and auto
        /// margins centres the image inside the view.
        /// </summary>
        static string HTML_FORMAT = "<html><head></head><body><img src=\"{0}\" style=\" margin: auto;  position: absolute;  top: 0; left: 0; bottom: 0; right: 0;\" /></body></html>";

        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, ViewGroup parent)
        {
            //A simple view with image on child
            LinearLayout pnlPhoto = null;
            WebView webPhoto = null;
            // A new cell is a LinearLayout holding one WebView. A recycled cell reuses both, with
            // the WebView found as the layout's first child.
            if (convertView == null)
            {
                pnlPhoto = new LinearLayout(Application.Context);
                webPhoto = new WebView(Application.Context);
                pnlPhoto.AddView(webPhoto, 96, 96);
                webPhoto.SetPadding(2, 2, 2, 2);

                webPhoto.SetBackgroundColor(Color.Black);
                // Above Gingerbread, setLayerType is looked up and called by reflection to switch
                // the WebView to software rendering. Any failure is swallowed, so the cell still
                // shows.
                if (Android.OS.Build.VERSION.SdkInt > Android.OS.BuildVersionCodes.Gingerbread)
                {
                    Java.Lang.Class intClass = Java.Lang.Integer.Type;
                    Java.Lang.Class paintClass = Java.Lang.Class.FromType(typeof(Paint));
                    try
                    {
                        Method setLayerTypeMethod = webPhoto.Class.GetMethod("setLayerType", intClass, paintClass);
                        if (setLayerTypeMethod != null) setLayerTypeMethod.Invoke(webPhoto, (int)LayerType.Software, null);

                    }
                    catch (Exception ex)
                    {
                    }
                }
                try
                {
                    // The handler is attached only when a view is created, so a recycled cell
                    // keeps a single handler instead of gaining one on each reuse.
                    webPhoto.Touch += webPhoto_Touch;
                }
                catch (Exception ex) { }
            }
            else
            {
                pnlPhoto = (LinearLayout)convertView;
                webPhoto = (WebView)pnlPhoto.GetChildAt(0);
            }

            // Tag holds the current position, so the shared handler knows which row a recycled
            // cell now shows.
            webPhoto.Tag = position;
            // Checked rows get a green-yellow background on both the WebView and its panel. Others
            // get transparent, which also clears colour left on a recycled cell.
            var bgColor = (Convert.ToBoolean(PhotoRows[position]["checked"])) ? Color.GreenYellow : Color.Transparent;

            webPhoto.SetBackgroundColor(bgColor);
            pnlPhoto.SetBackgroundColor(bgColor);
            string strHTML = string.Format(HTML_FORMAT, PhotoRows[position]["src_small"].ToString());
            // The HTML is reloaded on every call, even when a recycled cell shows the same row
            // again.
            webPhoto.LoadData(strHTML, "text/html", "UTF-8");
            return pnlPhoto;

        }
        #region Touch handling

        void webPhoto_Touch(object sender, View.TouchEventArgs e)
        {
            //Remember where the touch started
            if (e.Event.Action == MotionEventActions.Down)
            {
                // X and Y are fields shared by all cells, so the up event is compared with the
                // last down seen on any cell.
                X = e.Event.GetX();
                Y = e.Event.GetY();

            }

            //If the delta Y < 5 and X < 3, we have a short click - other wise it is a scroll
            if ((e.Event.Action == MotionEventActions.Up) && (Math.Abs(X - e.Event.GetX()) < 3) && (Math.Abs(Y - e.Event.GetY()) < 5))
            {

                var MyImage = (WebView)sender;

                int position = Convert.ToInt32(MyImage.Tag.ToString());

                if (InSelectMode)
                {
                    // The checked column is flipped first, and the colour and count follow its new
                    // value: becoming checked adds 1, unchecking subtracts 1.
                    PhotoRows[position]["checked"] = !Convert.ToBoolean(PhotoRows[position]["checked"]);
                    var bgColor = (Convert.ToBoolean(PhotoRows[position]["checked"])) ? Color.GreenYellow : Color.Transparent;
                    MyImage.SetBackgroundColor(bgColor);
                    ((LinearLayout)MyImage.Parent).SetBackgroundColor(bgColor);
                    SelectedPhotos += (Convert.ToBoolean(PhotoRows[position]["checked"])) ? 1 : -1;
                }
                // This fires on every tap, even outside select mode, with the row's src_small and
                // its current checked state.
                if (SelectionChanged != null) SelectionChanged(PhotoRows[position]["src_small"].ToString(), Convert.ToBoolean(PhotoRows[position]["checked"]));
            }

        }
        #endregion


        void imgPhoto_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Only taps change this count. It starts at 0 and is not derived from the rows already
        /// checked in the table.
        /// </summary>
        public int SelectedPhotos = 0;

        public delegate void delLongPressed();
        public delegate void delSelectionChanged(string URL, bool Checked);
        public event delSelectionChanged SelectionChanged;
        private float X, Y;

    }
}
