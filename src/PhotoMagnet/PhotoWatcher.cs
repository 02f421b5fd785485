/*
 * Watches every folder that holds a photo listed in the Photos table, and records new or deleted
 * image files in the changes table. StartWatching collects the parent folder of each photo's url
 * and removes duplicates. It then starts one MyWatcher per folder for close-after-write and delete
 * events, and keeps each one in a shared static list that StopWatching walks later.
 * MyWatcher.OnEvent filters events by file extension and logs them. For a written file that has no
 * tags, it also posts a notification that opens PhotoGallery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Content;
using PhotoMagnet;
using Android.App;
using PhotoMagnetLib;

namespace PhotoMagnet
{
    public static class PhotoWatcher
    {
        /// <summary>
        /// Holds each watcher whose StartWatching call succeeded, so StopWatching can reach them
        /// later.
        /// </summary>
        public static List<MyWatcher> arrWatchers = new List<MyWatcher>();
        public static bool bIsWatching = false;


        public static void StartWatching()
        {
            System.Data.DataTable dtFolders = new System.Data.DataTable();
            dtFolders.Columns.Add("Folder", typeof(string));

         
                foreach (System.Data.DataRow Row in PhotoMagnetLib.modExtensions.ToTable(PhotoMagnetLib.Enum_Tables.Photos).Rows)
                {
                    dtFolders.Rows.Add(new object[] { System.IO.Path.GetDirectoryName(Row["url"].ToString()) });
                }

                // The distinct flag keeps one row per folder, so a folder holding fifty photos
                // still gets only one watcher.
                dtFolders = dtFolders.DefaultView.ToTable(true, new string[] { "Folder" });

            
            MyWatcher Watcher;
            foreach (System.Data.DataRow Row in dtFolders.Rows)
            {
                // A folder that cannot be watched is skipped without error, and the remaining
                // folders still get watchers.
                try
                {
                    Watcher = new MyWatcher(Row["Folder"].ToString(),
                        FileObserverEvents.CloseWrite | FileObserverEvents.Delete);
                    Watcher.StartWatching();

                    arrWatchers.Add(Watcher);
                }
                catch (Exception)
                {
                    
                }
            }

            bIsWatching=true ;
        }

        public static void StopWatching()
        {
            foreach (MyWatcher Watcher in arrWatchers)
            {
                try
                {
                    Watcher.StopWatching();
                }
                catch (Exception)
                {
                }
            }
            bIsWatching = false ;
        }

    }

    public class MyWatcher : FileObserver
    {
        /// <summary>
        /// Every notification uses this same id, so a new one replaces the previous one instead of
        /// stacking.
        /// </summary>
        public static int notifyID = 1337;
        private int numMessages = 0;
        private string sLocation = "";

        public MyWatcher(string path, FileObserverEvents mask)
            : base(path, mask)
        {
            // FileObserver reports names relative to the watched folder, so the folder is kept
            // here to build full paths.
            sLocation = path;
        }

        public override void OnEvent(FileObserverEvents e, string path)
        {
            // While the library is writing a photo itself, the event is ignored.
            if (PhotoMagnetLib.Photo.WritingPhoto)
                return;
            // The extension is the text after the last dot, lowercased, so "IMG.JPG" gives "jpg".
            string ext=path.Split(".".ToCharArray()).Last().ToLower();
            if (ext == "jpg" || ext == "tmp" || ext == "jpeg" || ext == "png" || ext == "gif")
            {
                switch (e)
                {
                    // Move events are not in the mask that PhotoWatcher passes in, and these cases
                    // do nothing anyway.
                    case FileObserverEvents.MovedFrom:   break;
                    case FileObserverEvents.MovedTo :
                    {
                        break;
                    }
                    case FileObserverEvents.Delete:
                        {
                            try
                            {
                                // Deleted .tmp files are not recorded. Doubling each apostrophe
                                // keeps the path valid inside the SQL string literal, and the
                                // event code is stored next to the path.
                                if (ext != "tmp")
                                    PhotoMagnetLib.PhotoDB.ExecuteSQLQuery("INSERT INTO changes values('" + (sLocation + "/" + path).Replace("'", "''") + "'," + e.ToInt() + ")");
                            }
                            catch (Exception) { }
                            break;
                          
                        }
                    case FileObserverEvents.CloseWrite:
                        {
                                        try
                                        {
                                            PhotoMagnetLib.Photo p = PhotoMagnetLib.Photo.ReadPhotoInfo(sLocation + "/" + path);
                                            // Only photos without any tags are logged and
                                            // announced; tagged files are just read and disposed.
                                            if (p.Tags.Count == 0)
                                            {
                                                if (ext == "tmp")
                                                {
                                                    // For example, "a.jpg.tmp" becomes "a.jpg", so the
                                                    // row names the final image. A .tmp file with no
                                                    // image type in its path ends handling without a row
                                                    // or notification.
                                                    if (path.Contains("jpg") || path.Contains("jpeg") || path.Contains("png"))
                                                    {
                                                        path = path.Replace(".tmp", "");
                                                    }
                                                    else
                                                        return;
                                                }

                                                PhotoMagnetLib.PhotoDB.ExecuteSQLQuery("INSERT INTO changes values('" + (sLocation + "/" + path).Replace("'", "''") + "'," + e.ToInt() + ")");
                                                ShowNotification("New Photo Added", "Tap to tag people and event");
                                            
                                            }
                                            p.Dispose();

                                        }
                                        catch (Exception) { }
                                        break;
                                   
                        }
                }
            }
        }

        public void ShowNotification(string pHeader, string pText)
        {
            NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Context.NotificationService);
            // Shows the iconsmall drawable, with the current time as the notification timestamp.
            Notification notification = new Notification(Resource.Drawable.iconsmall, pText, Java.Lang.JavaSystem.CurrentTimeMillis());

            Intent notificationIntent = new Intent(Android.App.Application.Context, typeof(PhotoGallery));
            // Tags the launch intent with Notify set to "1" before it is wrapped in the pending
            // intent.
            notificationIntent.PutExtra("Notify", "1");
            PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, 0, notificationIntent, 0);
            notification.SetLatestEventInfo(Android.App.Application.Context, pHeader, pText, pendingIntent);
            notificationManager.Notify(notifyID, notification);
        }

    }
}
