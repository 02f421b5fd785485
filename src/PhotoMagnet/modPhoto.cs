/*
 * Reads MediaStore images into the Photo database. ScanAllPhotos starts a thread with its own
 * Looper that shows a progress dialog the user cannot cancel and runs ScanPhotosInternal
 * asynchronously, while the calling thread polls bPhotoReadDone. ScanPhotosInternal scans external
 * and then internal images added after lLastDate in one transaction, stores the sync time, and
 * then removes photos whose recorded deletions are confirmed. The static fields carry state
 * between these steps, so calls must not overlap.
 */
using System;
using System.Text;
using modCommon = PhotoMagnet.modCommon;
using modExtensions = PhotoMagnet.modExtensions;

using Android.OS;
using Android.App;
using System.Threading;

using Android.Provider;
using Android.Database;
using System.Data;
using PhotoMagnetLib;

namespace PhotoMagnet
{
    public static class modPhoto
    {
        #region "ScanPhotos"

        private static ProgressDialog progress;
        /// <summary>
        /// Cutoff compared with MediaStore date_added; 0 means every image is read.
        /// </summary>
        private static long lLastDate = 0;




        /// <summary>
        /// Set by ScanPhotosInternal once the transaction ends; ScanAllPhotos polls it.
        /// </summary>
        private static bool bPhotoReadDone = false;
        /// <summary>
        /// Blocks the caller until the scan transaction finishes, then dismisses the dialog on the
        /// thread that created it.
        /// </summary>
        public static void ScanAllPhotos(Activity c,long pDate=0)
        {
            lLastDate = pDate;
            bPhotoReadDone = false;
            Thread scanThread = null;


            bool bNewDatabase = false;
            Android.OS.Handler progressHandler = null;
            scanThread = new Thread(delegate()
            {

                // Prepare lets this background thread own a Handler and the dialog; Loop keeps it
                // handling messages until Quit is posted.
                Android.OS.Looper.Prepare();
                progressHandler = new Android.OS.Handler();
                Action act;
                act = new Action(ScanPhotosInternal);
                progress = new ProgressDialog(c);
                // An empty Photo table means a first full read, so the longer wait message is
                // shown.
                bNewDatabase = PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photo).Rows.Count == 0;
                if (bNewDatabase)
                    progress.SetMessage("Wait & Relax ..." + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "Reading all photos (Only Once), May take upto 2-3 minutes...");
                else
                    progress.SetMessage("Wait ..." + System.Environment.NewLine + System.Environment.NewLine + System.Environment.NewLine + "Reading pending photos...       ");

                progress.SetProgressStyle(ProgressDialogStyle.Spinner);
                progress.SetIcon(Resource.Drawable.icon);
                progress.SetCanceledOnTouchOutside(false);
                progress.SetCancelable(false);
                progress.Show();


                act.BeginInvoke(delegate(IAsyncResult a)
                {
                    act.EndInvoke(a);
                }, null);
                Android.OS.Looper.Loop();
            });



            scanThread.Start();
            // Checks about every 900 ms, 500 + 400.
            while (true)
            {

                if (bPhotoReadDone)
                    break;
                SystemClock.Sleep(500);           
                Thread.Sleep(400);

            }
            // Dialog calls must run on the thread that created it, and quitting its Looper lets
            // the thread end.
            progressHandler.Post(delegate { progress.Dismiss(); progress.Dispose(); progressHandler.Looper.Quit(); });
            scanThread = null;

        }

       
        static long lTotal = 0;
        static long lCounter = 0;
        private static void ScanPhotosInternal()
        {
            // One transaction covers both scans. Per-row errors are caught inside ScanPhotos, so a
            // rollback follows only failures such as a query or the settings update throwing, and
            // it also discards the sync date.
            System.Data.IDbTransaction trans = PhotoMagnetLib.PhotoDB.m_conn.BeginTransaction();
            try
            {

                ScanPhotos(MediaStore.Images.Media.ExternalContentUri, lLastDate);
                ScanPhotos(MediaStore.Images.Media.InternalContentUri, lLastDate);

                PhotoMagnetLib.PhotoDB.ExecuteSQLQuery("update settings set syncDate=" + modExtensions.ToUnixTime(DateTime.UtcNow));
                modCommon.rowSettings["SyncDate"] = modExtensions.ToUnixTime(DateTime.UtcNow);

                trans.Commit();
            }
            catch (Exception)
            {
                trans.Rollback();
               

            }
            // Set before the deletion cleanup, so ScanAllPhotos can return while that cleanup is
            // still running.
            bPhotoReadDone = true;

            DataTable dtChanges = PhotoMagnetLib.PhotoDB.ExecuteSQL("Select distinct change,url  From changes  where change=" + FileObserverEvents.Delete.ToInt().ToString());

            foreach (DataRow dtr in dtChanges.Rows)
            {
                if (int.Parse(dtr["change"].ToString()) == FileObserverEvents.Delete.ToInt())
                {
                    // A photo is deleted from the database only if its file is still missing, so a
                    // file that has been recreated keeps its row.
                    if (!System.IO.File.Exists(dtr["url"].ToString()))
                    {
                        PhotoMagnetLib.Photo.DeletePhoto(dtr["url"].ToString());
                    }
                }
            }

            PhotoMagnetLib.PhotoDB.ExecuteSQL("Delete From changes where change=" + FileObserverEvents.Delete.ToInt().ToString());
           
        }

        /// <summary>
        /// Queries images with date_added above pDate in ascending date order, or all images when
        /// pDate is 0. Each file's info is read and stored with its MediaStore id; a failing row is
        /// logged and the scan moves on.
        /// </summary>
        public static void ScanPhotos(Android.Net.Uri pURI,long pDate=0)
        {

            string query = null;
            string[] selectionArgs = null;

            if (pDate != 0)
            {
                query = "date_added>?";
                selectionArgs = new string[] {pDate.ToString()};
            }
            string[] arrColumns = new string[] { MediaStore.Images.Media.InterfaceConsts.Id, MediaStore.Images.Media.InterfaceConsts.Data, MediaStore.Images.Media.InterfaceConsts.DateAdded, MediaStore.Images.Media.InterfaceConsts.BucketId, MediaStore.Images.Media.InterfaceConsts.BucketDisplayName };
            ICursor cursor = Android.App.Application.Context.ContentResolver.Query(pURI, arrColumns,
                                           query,
                                           selectionArgs, MediaStore.Images.Media.InterfaceConsts.DateAdded);

            lTotal = cursor.Count;
            lCounter = 0;
            while (cursor.MoveToNext())
            {
              
                try
                {


                    string sFile = cursor.GetString(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data));

                    PhotoMagnetLib.Photo p = PhotoMagnetLib.Photo.ReadPhotoInfo(sFile);
                    p.URL = sFile;
                    p.PhotoID = cursor.GetLong(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Id)).ToString();
                    p.DumpInDB(true);
                    p.Dispose();
                    p = null;

                    lCounter++;

                }
                catch (Exception ex)
                {
                    PhotoMagnetLib.modExtensions.LogIt(ex, true);
                }

            }

            cursor.Close();
        }

        #endregion
    }
}
