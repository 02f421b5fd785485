// Stand-in for the Android host: contexts, intents, the content resolver (the device's media store over the
// storage folder, contacts from a plain file), EXIF comments (kept in a file beside the photo), connectivity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content.Res;
using Android.Database;
using Android.OS;
using Android.Provider;
using StandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity", VibratorService = "vibrator", NotificationService = "notification", ClipboardService = "clipboard";
        public Java.IO.File FilesDir { get { return new Java.IO.File(Device.FilesDir); } }
        public AssetManager Assets { get; } = new AssetManager();
        public Resources Resources { get { return Resources.System; } }
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public string PackageName { get { return Device.PackageName; } }

        public object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService: return new Net.ConnectivityManager();
                case VibratorService: return new Vibrator();
                case NotificationService: return new App.NotificationManager();
                case ClipboardService: return new Text.ClipboardManager();
            }
            return null;
        }

        public void StartActivity(Type type) { StartActivity(new Intent(this, type)); }
        public void StartActivity(Intent intent) { Device.Post(() => Device.StartActivity(intent, null, -1)); }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND", ActionSendMultiple = "android.intent.action.SEND_MULTIPLE",
            ActionSendto = "android.intent.action.SENDTO", ActionPick = "android.intent.action.PICK", ActionGetContent = "android.intent.action.GET_CONTENT",
            CategoryDefault = "android.intent.category.DEFAULT", CategoryOpenable = "android.intent.category.OPENABLE", ExtraStream = "android.intent.extra.STREAM";
        public string Action, Type;
        public System.Type Component;
        public Net.Uri Data;
        Bundle m_Extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, System.Type type) { Component = type; }

        public Bundle Extras { get { return m_Extras; } }
        public string DataString { get { return Data?.ToString(); } }
        public Intent PutExtra(string name, object value) { (m_Extras = m_Extras ?? new Bundle()).Put(name, value); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { return PutExtra(name, new Runtime.JavaList(value)); }
        public string GetStringExtra(string name) { return m_Extras?.Get(name) as string; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Type = type; return this; }
        /// <summary>
        /// The flags are ignored and the intent keeps none, whereas Android's addFlags adds them to
        /// the intent.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) { return this; }
        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent("android.intent.action.CHOOSER").PutExtra("android.intent.extra.INTENT", target).PutExtra("android.intent.extra.TITLE", title);
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which { get; }
        public DialogClickEventArgs(int which) { Which = which; }
    }

    public static class DialogInterface { }

    public class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public void Put(string key, string value) { Values[key] = value; }
    }

    /// <summary>The media store lists the images in the storage folder, each with an id made from its path.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        static readonly string[] Columns = { "_id", "_data", "date_added", "bucket_id", "bucket_display_name" };

        /// <summary>
        /// Ids are computed from the path, where Android's media store hands out database row ids.
        /// </summary>
        static long StableID(string pText)
        {
            uint hash = 2166136261;
            foreach (char c in pText) hash = (hash ^ c) * 16777619;
            return hash & 0x7fffffff;
        }

        static IEnumerable<object[]> Images(Net.Uri pUri)
        {
            string uri = pUri.ToString();
            if (!uri.StartsWith(MediaStore.Images.Media.ExternalContentUri.ToString())) return new object[0][];
            string id = uri.Substring(MediaStore.Images.Media.ExternalContentUri.ToString().Length).Trim('/');
            return Directory.EnumerateFiles(Device.Storage, "*", SearchOption.AllDirectories)
                .Where(f => new[] { ".jpg", ".jpeg", ".png", ".gif" }.Contains(Path.GetExtension(f).ToLower()))
                .Select(f => new object[] { StableID(f), f, new DateTimeOffset(File.GetLastWriteTimeUtc(f)).ToUnixTimeSeconds(), StableID(Path.GetDirectoryName(f)), Path.GetFileName(Path.GetDirectoryName(f)) })
                .Where(r => id == "" || r[0].ToString() == id);
        }

        static IEnumerable<object[]> Select(Net.Uri pUri, string pSelection, string[] pArgs)
        {
            var rows = Images(pUri);
            if (pSelection == null) return rows;
            // Only "column = ?" or "column > ?" with the first argument is understood, whereas
            // Android takes an SQL WHERE clause.
            var match = Regex.Match(pSelection, @"^\s*(\w+)\s*([=>])\s*\?\s*$");
            int col = Array.IndexOf(Columns, match.Groups[1].Value);
            return match.Groups[2].Value == "=" ? rows.Where(r => r[col].ToString() == pArgs[0]) : rows.Where(r => Convert.ToInt64(r[col]) > Convert.ToInt64(pArgs[0]));
        }

        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            if (uri.ToString() == ContactsContract.CommonDataKinds.Phone.ContentUri.ToString())
            {
                var names = Device.ContactsFile != null && File.Exists(Device.ContactsFile) ? File.ReadAllLines(Device.ContactsFile).Where(l => l.Trim() != "") : new string[0];
                return new Cursor(new[] { "display_name" }, names.Select(n => new object[] { n.Trim() }));
            }
            var rows = Select(uri, selection, selectionArgs);
            // sortOrder must be one bare column name and always sorts ascending, whereas Android
            // takes an SQL ORDER BY clause.
            if (sortOrder != null) rows = rows.OrderBy(r => r[Array.IndexOf(Columns, sortOrder)]);
            projection = projection ?? Columns;
            return new Cursor(projection, rows.Select(r => projection.Select(p => r[Array.IndexOf(Columns, p)]).ToArray()));
        }

        public Net.Uri Insert(Net.Uri url, ContentValues values)
        {
            // Adds no row: returns the uri of the existing image whose path equals _data, or null
            // if there is none, where Android inserts a new media store row.
            var row = Images(url).FirstOrDefault(r => (string)r[1] == values.Values["_data"]);
            return row == null ? null : Net.Uri.WithAppendedPath(url, row[0].ToString());
        }

        public int Delete(Net.Uri url, string where, string[] selectionArgs)
        {
            var rows = Select(url, where, selectionArgs).ToList();
            rows.ForEach(r => File.Delete((string)r[1]));
            return rows.Count;
        }

        public Stream OpenInputStream(Net.Uri uri) { return File.OpenRead((string)Images(uri).First()[1]); }

        internal static string FileOf(long pID)
        {
            return (string)Images(MediaStore.Images.Media.ExternalContentUri).FirstOrDefault(r => (long)r[0] == pID)?[1];
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
    public enum LaunchMode { SingleInstance = 3 }
}

namespace Android.Content.Res
{
    [Flags]
    public enum ScreenLayout { SizeNormal = 2, SizeLarge = 3, SizeMask = 0xf }

    public class Configuration : Java.Lang.Object
    {
        public ScreenLayout ScreenLayout = ScreenLayout.SizeNormal;
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources System = new Resources();
        public Configuration Configuration { get; } = new Configuration();
        public Graphics.Drawables.Drawable GetDrawable(int id) { return new Graphics.Drawables.Drawable { Name = Device.ResourceName("Drawable", id) }; }
    }

    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) { return Device.App.GetManifestResourceStream("Assets/" + fileName) ?? throw new FileNotFoundException(fileName); }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        readonly string m_Text;
        Uri(string pText) { m_Text = pText; }
        public static Uri Parse(string uriString) { return new Uri(uriString); }
        public static Uri WithAppendedPath(Uri baseUri, string pathSegment) { return new Uri(baseUri.m_Text.TrimEnd('/') + "/" + pathSegment); }
        public override string ToString() { return m_Text; }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true; the stub signals no network only by a null ActiveNetworkInfo, while on
        /// Android a returned NetworkInfo may report not connected.
        /// </summary>
        public bool IsConnected { get { return true; } }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get { return Device.Online ? new NetworkInfo() : null; } }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        void Close();
    }

    class Cursor : Java.Lang.Object, ICursor
    {
        readonly string[] m_Columns;
        readonly List<object[]> m_Rows;
        int m_Position = -1;
        public Cursor(string[] pColumns, IEnumerable<object[]> pRows) { m_Columns = pColumns; m_Rows = pRows.ToList(); }
        public int Count { get { return m_Rows.Count; } }
        public bool MoveToFirst() { m_Position = 0; return m_Rows.Count > 0; }
        public bool MoveToNext() { return ++m_Position < m_Rows.Count; }
        public int GetColumnIndex(string columnName) { return Array.IndexOf(m_Columns, columnName); }
        public string GetString(int columnIndex) { return m_Rows[m_Position][columnIndex]?.ToString(); }
        public long GetLong(int columnIndex) { return Convert.ToInt64(m_Rows[m_Position][columnIndex]); }
        public void Close() { }
    }
}

namespace Android.Provider
{
    public enum ThumbnailKind { MiniKind = 1, MicroKind = 3 }

    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static readonly Net.Uri ExternalContentUri = Net.Uri.Parse("content://media/external/images/media");
                public static readonly Net.Uri InternalContentUri = Net.Uri.Parse("content://media/internal/images/media");
                public static class InterfaceConsts
                {
                    public const string Id = "_id", Data = "_data", DateAdded = "date_added", BucketId = "bucket_id", BucketDisplayName = "bucket_display_name";
                }
            }
            public static class ImageColumns
            {
                public const string Data = "_data", MimeType = "mime_type";
            }
            public static class Thumbnails
            {
                public static Graphics.Bitmap GetThumbnail(Content.ContentResolver cr, long origId, ThumbnailKind kind, Graphics.BitmapFactory.Options options)
                {
                    // kind and options are ignored and the full-size file comes back, where
                    // Android returns a scaled thumbnail.
                    string file = Content.ContentResolver.FileOf(origId);
                    return file == null ? null : new Graphics.Bitmap(file);
                }
            }
        }
    }

    public static class ContactsContract
    {
        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static readonly Net.Uri ContentUri = Net.Uri.Parse("content://com.android.contacts/data/phones");
            }
        }
    }
}

namespace Android.Media
{
    /// <summary>EXIF attributes; the stand-in keeps them in a file beside the photo (photo.jpg.exif).</summary>
    public class ExifInterface : Java.Lang.Object
    {
        readonly string m_File;
        readonly Dictionary<string, string> m_Attributes = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            if (!File.Exists(filename)) throw new FileNotFoundException(filename);
            m_File = filename + ".exif";
            if (File.Exists(m_File))
                foreach (string line in File.ReadAllLines(m_File).Where(l => l.Contains("=")))
                    m_Attributes[line.Substring(0, line.IndexOf('='))] = System.Uri.UnescapeDataString(line.Substring(line.IndexOf('=') + 1));
        }

        public string GetAttribute(string tag) { return m_Attributes.TryGetValue(tag, out string value) ? value : null; }
        public void SetAttribute(string tag, string value) { m_Attributes[tag] = value; }
        public void SaveAttributes() { File.WriteAllLines(m_File, m_Attributes.Select(a => a.Key + "=" + System.Uri.EscapeDataString(a.Value ?? ""))); }
    }

    public static class MediaScannerConnection
    {
        /// <summary>
        /// No callback method is declared and ScanFile never calls back, while Android calls the
        /// listener when a scan completes.
        /// </summary>
        public interface IOnScanCompletedListener { }
        //the stand-in's media store lists the storage folder as it is, so a new file is known at once
        public static void ScanFile(Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback) { }
    }
}
