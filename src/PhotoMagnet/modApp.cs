/*
 * Holds two types. PhotoProcess reads and writes a photo's tags through the image file's EXIF
 * UserComment attribute, converting the comment text to a Photo and back with its base class's
 * PhotoFromComments and CommentsFromPhoto. Picker answers other apps' image pick and get-content
 * requests: it records itself and pick mode in modCommon, initialises the app and opens myHome.
 */
#region using
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

using System.Net.Security;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Database;
using Android.Hardware;
using Android.Database.Sqlite;
using Android.Util;
using Android.Provider;
using Android.Media;

using Java.IO;
using Java.Security;
using Java.Math;
using Java.Net;
using Javax.Net.Ssl;
using Java.Lang.Reflect;

using Org.Json;

using PhotoMagnetLib;
#endregion


namespace PhotoMagnet
{
    public class PhotoProcess : PhotoParent
    {
        /// <summary>
        /// Any failure while reading EXIF is shown through LogIt and yields a bare Photo holding
        /// only the URL. A comment that PhotoFromComments turns into null gives the same bare
        /// Photo, and the URL is always set on the result.
        /// </summary>
        public override Photo ReadPhoto(string pURL)
        {
            try
            {
                var MyExif = new ExifInterface(pURL);

                var strComments = MyExif.GetAttribute(PHOTO_COMMENTS);
                var MyPhoto = PhotoFromComments(strComments);
                if (MyPhoto == null)
                {
                    return new Photo()
                    {
                        URL = pURL
                    };
                }
                MyPhoto.URL = pURL;
                return MyPhoto;
            }
            catch (Exception ex)
            {
                ex.LogIt();
                return new Photo()
                    {
                        URL = pURL
                    };
            }
        }

        /// <summary>
        /// Returns true only after SaveAttributes completes; an exception is shown through LogIt
        /// and returns false.
        /// </summary>
        public override bool WritePhoto(string pURL, Photo pPhoto)
        {
            try
            {

                string strComments = CommentsFromPhoto(pPhoto);
                var MyExif = new ExifInterface(pURL);
                // Replaces the whole UserComment attribute with the serialised photo.
                MyExif.SetAttribute(PHOTO_COMMENTS, strComments);
                MyExif.SaveAttributes();
                return true;
            }
            catch (Exception ex)
            {
                ex.LogIt();
                return false;
            }
        }
        /// <summary>
        /// ReadPhoto and WritePhoto both use this EXIF attribute name as the store.
        /// </summary>
        public static string PHOTO_COMMENTS = "UserComment";
    }

    /// <summary>
    /// The two intent filters below register Picker for ACTION_PICK and ACTION_GET_CONTENT on any
    /// image type.
    /// </summary>
    [Activity(Label = "Photo Magnet", Icon = "@drawable/icon", Theme = "@style/AppTheme", ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
    [IntentFilter(new[] { Intent.ActionPick }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "image/*")]
    [IntentFilter(new[] { Intent.ActionGetContent }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryOpenable }, DataMimeType = "image/*")]
    public class Picker : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Shared state is set before InitApp runs and before myHome starts, so both see pick
            // mode.
            modCommon.MyPicker = this;
            modCommon.ForActionPick = true;
            modCommon.InitApp(this, true);
            StartActivity(typeof(myHome));
        }
    }
}
