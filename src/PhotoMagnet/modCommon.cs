/*
 * Holds app-wide state and setup helpers shared across activities. InitApp runs once per process.
 * It copies the bundled SQLite database into the files directory if absent and initializes
 * PhotoDB. It loads settings, scans photos, and prepares folders, stamp icons and the contact name
 * cache. It then reverses the row order of the Photo table in the shared dataset. Storage paths
 * are resolved lazily and cached: ExtDir probes external storage, and AppInstallPath, AppDataPath
 * and FacebookPath build on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using PhotoMagnetLib;
using Android.Database;
using Mono.Data.Sqlite;

namespace PhotoMagnet
{
    public static class modCommon
    {
        public const int ScreenSize = 1024;
        public const int WIZARD_CODE = 45689;
        /// <summary>
        /// First row of the Settings table, set by InitApp; null until then.
        /// </summary>
        public static System.Data.DataRow rowSettings;
        /// <summary>
        /// While true, a tap in PhotoAdaptor returns the photo to MyPicker instead of toggling it.
        /// </summary>
        public static bool ForActionPick = false;
        public static Picker MyPicker = null;

        public static myHome gvarMyHome = null;
        public static PhotoProcess MyPhotoProcess = new PhotoProcess();        
        public static DataTable dtFriends = new DataTable();
        public static List<KeyValuePair<string, bool>> EditPhotoPeople = new List<KeyValuePair<string, bool>>();
        public static Photo EditPhoto = new Photo();

        public static bool bWizardFirstTime = true;
        private static DataTable m_PhotoBoxTable = null;
        public static DataTable PhotoBoxTable
        {
            get
            {
                return m_PhotoBoxTable;
            }
            set
            {
                // Stores a copy plus a Checked column defaulting to false, which PhotoAdaptor
                // reads and toggles without touching the assigned table; assigning null throws on
                // Copy.
                m_PhotoBoxTable = value.Copy();
                //clone some extra columns
                DataColumn col = new DataColumn("Checked", typeof(bool));
                col.DefaultValue = false;
                m_PhotoBoxTable.Columns.Add(col);
            }
        }
        private static DataTable m_URLPhotoBoxTable = null;
        public static DataTable URLPhotoBoxTable
        {
            get
            {
                return m_URLPhotoBoxTable;
            }
            set
            {
                // Same copy-and-add-Checked rule as PhotoBoxTable.
                m_URLPhotoBoxTable = value.Copy();
                //clone some extra columns
                DataColumn col = new DataColumn("Checked", typeof(bool));
                col.DefaultValue = false;
                m_URLPhotoBoxTable.Columns.Add(col);
            }
        }
        /// <summary>
        /// InitApp fills keys 0 to 5, 7 and 8; key 6 is absent, so indexing with 6 throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<int, Android.Graphics.Drawables.Drawable> arrSmallIcons = new Dictionary<int, Android.Graphics.Drawables.Drawable>();
        public static DataTable GalleryTable = new DataTable();
        public static bool gvarAppInitialized = false;
        public static string Filename="PhotoMagnet.pm";
        public static bool InitApp(Activity c, bool pScanPhotos = true)
        {
            // A second call returns false without doing anything, and so does any call after a
            // failed one, since the catch also sets the flag.
            if (gvarAppInitialized) return false;
            try
            {
                string DBFile = Android.App.Application.Context.FilesDir + "/PhotoMagnet.pm";
                // The asset named by Filename is copied only when no database file exists, so an
                // existing database is kept across starts.
                if (!new FileInfo(DBFile).Exists)
                {
                    using (StreamWriter sw = new StreamWriter(DBFile, false))
                    {
                        using (StreamReader sr = new StreamReader(Android.App.Application.Context.Assets.Open(Filename)))
                        {
                            sr.BaseStream.CopyTo(sw.BaseStream);
                        }
                    }
                }
                SqliteConnection cn = new SqliteConnection("Data Source=\"" + DBFile + "\";Pooling=true;FailIfMissing=false");
                PhotoDB.Init(cn);
                rowSettings = Enum_Tables.Settings.ToTable().Rows[0];
                PhotoMagnetLib.Photo.MyPhotoInterface = MyPhotoProcess;
                if (pScanPhotos)
                {
                    // Prefixing "0" turns an empty SyncDate into 0 and leaves digits intact, e.g.
                    // 1500 becomes 01500, parsed as 1500.
                    modPhoto.ScanAllPhotos(c, Convert.ToInt64("0" + rowSettings["SyncDate"].ToString()));
                }
                // Reading FacebookPath resolves and caches ExtDir and the install path on first
                // use.
                if (!Directory.Exists(FacebookPath)) Directory.CreateDirectory(FacebookPath);
                arrSmallIcons.Clear();
                arrSmallIcons.Add(0, c.Resources.GetDrawable(Resource.Drawable.Stamp_Apricot));
                arrSmallIcons.Add(1, c.Resources.GetDrawable(Resource.Drawable.Stamp_Blue));
                arrSmallIcons.Add(2, c.Resources.GetDrawable(Resource.Drawable.Stamp_BlueLight));
                arrSmallIcons.Add(3, c.Resources.GetDrawable(Resource.Drawable.Stamp_BluePurple));
                arrSmallIcons.Add(4, c.Resources.GetDrawable(Resource.Drawable.Stamp_ChartreusePastel));
                arrSmallIcons.Add(5, c.Resources.GetDrawable(Resource.Drawable.Stamp_ForestGreen));
                arrSmallIcons.Add(7, c.Resources.GetDrawable(Resource.Drawable.Stamp_GoldenRod));
                arrSmallIcons.Add(8, c.Resources.GetDrawable(Resource.Drawable.Stamp_Indigo));

                GetAddressBook(c);                    

                // Rows are imported from last to first into an empty clone, and the clone replaces
                // the Photo table in the shared dataset, so later readers see the rows in reverse
                // order.
                DataTable dtFiltered = Enum_Tables.Photo.ToTable();
                DataTable dt = dtFiltered.Clone();
                
                for (int i = dtFiltered.Rows.Count-1; i>=0 ; i--)
                {
                    dt.ImportRow(dtFiltered.Rows[i]);
                }
                PhotoMagnetLib.GV.gvarModDataset.Tables.Remove(Enum_Tables.Photo.ToString());
                PhotoMagnetLib.GV.gvarModDataset.Tables.Add(dt);

                gvarAppInitialized = true;
                return true;
            }
            catch (Exception e)
            {
                // Failures are logged and the process is ended through CloseApp.
                e.LogIt(true);
                CloseApp();                
                gvarAppInitialized = true;
                return false;
            }
        }

        public static bool IsInternet
        {
            get
            {
                try
                {
                    
                    // Any failure, including a missing service, is treated as no connection; true
                    // needs an active network that reports connected.
                    ConnectivityManager cm = Android.App.Application.Context.GetSystemService(Android.Content.Context.ConnectivityService) as ConnectivityManager;
                    if (cm.ActiveNetworkInfo != null)
                    {
                        if (cm.ActiveNetworkInfo.IsConnected)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                }
                return false;
            }
        }
        public static void CloseApp(Activity c = null, bool bConfirm = false)
        {
            if (c != null) c.Finish();
            // Ends the whole process even after finishing the activity, so every activity of the
            // app goes with it.
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }
        public static void ShowMessage(string pMessage, ToastLength duration = ToastLength.Long)
        {
            Toast.MakeText(Android.App.Application.Context, pMessage, duration).Show();
        }
        static private void CopyAndUnzip()
        {
            // Creates the PhotoMagnet folder under ExtDir and records ExtDir plus a slash as the
            // install path.
            string unzipPath = ExtDir + "/PhotoMagnet/";
            if (!Directory.Exists(unzipPath)) Directory.CreateDirectory(unzipPath);
            mInstallPath = ExtDir + "/";
        }
        private static string mInstallPath = "";
        public static string AppInstallPath
        {
            get
            {
                // An empty string means not yet resolved; the result is always ExtDir followed by
                // a slash.
                if (mInstallPath == "")
                {
                    if (Directory.Exists(ExtDir + "/PhotoMagnet") == false) CopyAndUnzip();
                    mInstallPath = ExtDir + "/";
                }
                return mInstallPath;
            }
        }
        private static string mExtDir = "";
        public static string ExtDir
        {
            get
            {
                if (mExtDir == "")
                {
                    try
                    {
                        // Writability is probed either by writing an empty file named tt into the
                        // existing folder, or by creating and deleting the folder. Reaching the
                        // end of either path selects external storage.
                        if (Directory.Exists(Android.OS.Environment.ExternalStorageDirectory + "/PhotoMagnet"))
                        {
                            System.IO.File.WriteAllText(Android.OS.Environment.ExternalStorageDirectory + "/PhotoMagnet/tt", "");
                            mExtDir = Android.OS.Environment.ExternalStorageDirectory + "";
                        }
                        else
                        {
                            Directory.CreateDirectory(Android.OS.Environment.ExternalStorageDirectory + "/PhotoMagnet");
                            Directory.Delete(Android.OS.Environment.ExternalStorageDirectory + "/PhotoMagnet");
                            mExtDir = Android.OS.Environment.ExternalStorageDirectory + "";
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure of the probe falls back to the app's private files
                        // directory, and that fallback is cached like the success case.
                        mExtDir = "/data/data/" + Android.App.Application.Context.PackageName + "/files";
                    }
                }
                return mExtDir;
            }
        }
        public static string AppDataPath
        {
            get
            {
                // With ExtDir X, this yields X/PhotoMagnet/ and FacebookPath yields
                // X/PhotoMagnet/Facebook/.
                return AppInstallPath + "PhotoMagnet/";
            }
        }
        public static string FacebookPath
        {
            get
            {
                return AppDataPath + "Facebook/";
            }
        }
        static List<string> m_AddressBook = null;
        public static List<string> GetAddressBook(Activity c = null)
        {
            // Built only on the first call; later calls return the same list and ignore the
            // activity argument.
            if (m_AddressBook == null)
            {
                m_AddressBook = new List<string>();
                try
                {
                    // The phone content URI gives one row per phone number, so a contact with two
                    // numbers appears twice. If c is null or the query fails, the catch leaves the
                    // list empty or partial, and that list stays cached.
                    ICursor cr = c.ContentResolver.Query(Android.Provider.ContactsContract.CommonDataKinds.Phone.ContentUri, null, null, null, null);
                    while (cr.MoveToNext())
                    {
                        string Name = cr.GetString(cr.GetColumnIndex("display_name"));
                        m_AddressBook.Add(Name);
                    }
                    cr.Close();
                }
                catch (Exception)
                {
                }
            }
            return m_AddressBook;
        }

        public static List<string> GetAutoList(ENUM_Tag en)
        {
            // The enum's integer value selects the tag kind; values are distinct only within the
            // Tag table.
            DataTable dt = PhotoDB.ExecuteSQL("Select distinct TagValue From Tag Where TagID=" + en.ToInt(), "");
            List<string> arrValues = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                arrValues.Add(dr[0].ToString());
            }

            if (en == ENUM_Tag.People)
            {
                // With no activity passed, names come from the cache filled during InitApp, and
                // they can repeat values already read from the Tag table.
                arrValues.AddRange(GetAddressBook());
            }
            return arrValues;
        }
    }
}
