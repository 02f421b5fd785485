// Stand-in for the Android host: Android.OS (loopers, file observers, storage), graphics (System.Drawing under Mono),
// and the few Java.* types that Photo Magnet names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using StandIn;

namespace Android.OS
{
    /// <summary>
    /// Runs the Android OS, graphics and Java calls the app makes on plain .NET: loopers run posted
    /// actions on their thread, file observers poll a folder, and bitmaps decode through
    /// System.Drawing.
    /// </summary>
    public interface IParcelable { }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        internal void Put(string key, object value) { m_Values[key] = value; }
        public object Get(string key) { return m_Values.TryGetValue(key, out object value) ? value : null; }
        public ICollection<string> KeySet() { return m_Values.Keys; }
    }

    /// <summary>A thread's message queue: Loop runs posted messages until Quit (or Thread.Abort).</summary>
    public class Looper : Java.Lang.Object
    {
        [ThreadStatic] static Looper t_Current;
        readonly Queue<Action> m_Queue = new Queue<Action>();
        bool m_Quit, m_Busy;

        public static void Prepare() { t_Current = new Looper(); }
        public static Looper MyLooper() { return t_Current; }
        public void Quit() { lock (m_Queue) { m_Quit = true; Monitor.PulseAll(m_Queue); } }
        internal void Post(Action pAction) { lock (m_Queue) { m_Queue.Enqueue(pAction); Monitor.PulseAll(m_Queue); } }
        internal bool Idle { get { lock (m_Queue) return m_Queue.Count == 0 && !m_Busy; } }

        /// <summary>
        /// An exception from an action on the main looper goes to Device.Crash and looping goes on,
        /// unlike Android, where it ends the app.
        /// </summary>
        public static void Loop()
        {
            Looper looper = t_Current;
            while (true)
            {
                Action action;
                lock (looper.m_Queue)
                {
                    while (looper.m_Queue.Count == 0 && !looper.m_Quit) Monitor.Wait(looper.m_Queue);
                    if (looper.m_Quit) return;
                    action = looper.m_Queue.Dequeue();
                    looper.m_Busy = true;
                }
                try
                {
                    action();
                    if (looper == Device.Main) Device.Layout();
                }
                catch (Exception e) when (looper == Device.Main && !(e is ThreadAbortException))
                {
                    Device.Crash = e.ToString();
                }
                finally
                {
                    lock (looper.m_Queue) looper.m_Busy = false;
                }
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        /// <summary>
        /// With no looper prepared on the thread this is null and Post then fails, unlike Android,
        /// whose Handler() throws at construction.
        /// </summary>
        public Looper Looper { get; } = Looper.MyLooper();
        public void Post(Action action) { Looper.Post(action); }
    }

    public static class SystemClock
    {
        public static void Sleep(long ms) { Thread.Sleep((int)ms); }
    }

    public enum BuildVersionCodes { Gingerbread = 9, Kitkat = 19 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always reports KitKat, whatever machine runs it.
            /// </summary>
            public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Kitkat; } }
        }
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory { get { return new Java.IO.File(Device.Storage); } }
    }

    public static class Process
    {
        public static int MyPid() { return System.Diagnostics.Process.GetCurrentProcess().Id; }
        /// <summary>
        /// The pid is ignored: this sets Device.Killed and aborts only the calling thread, unlike
        /// Android, which kills the given process.
        /// </summary>
        public static void KillProcess(int pid)
        {
            Device.Killed = true;
            Thread.CurrentThread.Abort();
        }
    }

    public class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long milliseconds) { }
    }

    [Flags]
    public enum FileObserverEvents { CloseWrite = 8, MovedFrom = 64, MovedTo = 128, Delete = 512 }

    /// <summary>Watches a real folder by looking at it every 300 ms: a file written is CloseWrite, a file gone is Delete.</summary>
    public abstract class FileObserver : Java.Lang.Object
    {
        readonly string m_Path;
        readonly FileObserverEvents m_Mask;
        Dictionary<string, DateTime> m_Files;
        Timer m_Timer;

        protected FileObserver(string path, FileObserverEvents mask) { m_Path = path; m_Mask = mask; }
        public abstract void OnEvent(FileObserverEvents e, string path);

        public void StartWatching()
        {
            m_Files = Snapshot();
            m_Timer = new Timer(_ => Poll(), null, 300, 300);
        }
        public void StopWatching() { m_Timer?.Dispose(); }

        Dictionary<string, DateTime> Snapshot() { return Directory.GetFiles(m_Path).ToDictionary(Path.GetFileName, File.GetLastWriteTimeUtc); }

        /// <summary>
        /// Moves appear as Delete plus CloseWrite; MovedFrom and MovedTo are never raised, unlike
        /// Android, which reports them.
        /// </summary>
        void Poll()
        {
            lock (this)
            {
                Dictionary<string, DateTime> files;
                try { files = Snapshot(); }
                catch (IOException) { return; }
                foreach (var file in files.Where(f => !m_Files.TryGetValue(f.Key, out DateTime written) || written != f.Value))
                    Raise(FileObserverEvents.CloseWrite, file.Key);
                foreach (string file in m_Files.Keys.Except(files.Keys))
                    Raise(FileObserverEvents.Delete, file);
                m_Files = files;
            }
        }

        void Raise(FileObserverEvents e, string pName) { if ((m_Mask & e) != 0) OnEvent(e, pName); }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public string Name { get; private set; }
        public static Color GreenYellow { get { return new Color { Name = "GreenYellow" }; } }
        public static Color Transparent { get { return new Color { Name = "Transparent" }; } }
        public static Color Black { get { return new Color { Name = "Black" }; } }
        public static Color White { get { return new Color { Name = "White" }; } }
        public static Color Blue { get { return new Color { Name = "Blue" }; } }
        public static Color Silver { get { return new Color { Name = "Silver" }; } }
    }

    [Flags]
    public enum PaintFlags { UnderlineText = 8 }

    public class Paint : Java.Lang.Object { }
    public class Rect : Java.Lang.Object { }

    /// <summary>A photo's picture: the file it shows, decoded with System.Drawing when its pixels are needed.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat { Jpeg }
        public readonly string File;
        System.Drawing.Image m_Image;

        internal Bitmap(string pFile, System.Drawing.Image pImage = null) { File = pFile; m_Image = pImage; }
        System.Drawing.Image Image { get { return m_Image ?? (m_Image = System.Drawing.Image.FromFile(File)); } }
        public int Width { get { return Image.Width; } }
        public int Height { get { return Image.Height; } }

        /// <summary>
        /// Format and quality are ignored and the image is always saved as JPEG, unlike Android,
        /// which honours both.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            Image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            return true;
        }
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(src.File, new System.Drawing.Bitmap(src.Image, dstWidth, dstHeight));
        }
        public void Recycle()
        {
            m_Image?.Dispose();
            m_Image = null;
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public int InSampleSize, OutWidth, OutHeight;
            public bool InJustDecodeBounds;
        }
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) { return DecodeStream(new MemoryStream(data, offset, length), null, null); }
        /// <summary>
        /// Options are ignored: InJustDecodeBounds still decodes and returns the whole image,
        /// InSampleSize does not shrink it, and OutWidth and OutHeight stay unset, unlike Android.
        /// </summary>
        public static Bitmap DecodeStream(Stream @is, Rect outPadding, Options opts) { return new Bitmap(null, System.Drawing.Image.FromStream(@is)); }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public string Name;
    }

    public class BitmapDrawable : Drawable
    {
        public Bitmap Bitmap { get; set; }
    }
}

namespace Android.Util
{
    //plain patterns of our own for what a user types
    public static class Patterns
    {
        public static readonly Java.Util.Regex.Pattern EmailAddress = new Java.Util.Regex.Pattern(@"[^@\s]+@[^@\s]+\.[^@\s.]+");
        public static readonly Java.Util.Regex.Pattern Phone = new Java.Util.Regex.Pattern(@"\+?[0-9][0-9 ()\-.]{2,}[0-9]");
        public static readonly Java.Util.Regex.Pattern WebUrl = new Java.Util.Regex.Pattern(@"((https?|ftp)://)?([\w\-]+\.)+[a-zA-Z]{2,}(:\d+)?(/\S*)?");
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    /// <summary>A java.util.ArrayList: prints as [a, b].</summary>
    public class JavaList : List<object>
    {
        public JavaList(IEnumerable<object> pItems) : base(pItems) { }
        public override string ToString() { return "[" + string.Join(", ", this) + "]"; }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Layout { public const int SimpleSpinnerItem = 1, SimpleDropDownItem1Line = 3; }
        public static class Drawable { public const int IcDialogAlert = 2; }
    }
}

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Class Class { get { return new Class(GetType()); } }
        public virtual void Dispose() { }
    }

    public class Class
    {
        readonly Type m_Type;
        public Class(Type pType) { m_Type = pType; }
        public static Class FromType(Type type) { return new Class(type); }
        /// <summary>
        /// Takes the first public method whose name matches ignoring case, ignores parameterTypes
        /// and returns null on no match, unlike Java, which checks types and throws
        /// NoSuchMethodException.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes)
        {
            var method = m_Type.GetMethods().FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase));
            return method == null ? null : new Reflect.Method(method);
        }
    }

    public class Integer : Object
    {
        public static Class Type { get { return new Class(typeof(int)); } }
    }

    public class IllegalStateException : InvalidOperationException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
    }
}

namespace Java.Lang.Reflect
{
    public class Method
    {
        readonly System.Reflection.MethodInfo m_Method;
        public Method(System.Reflection.MethodInfo pMethod) { m_Method = pMethod; }
        public object Invoke(object receiver, params object[] args) { return m_Method.Invoke(receiver, args); }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string m_Path;
        public File(string path) { m_Path = path; }
        public override string ToString() { return m_Path; }
    }
}

namespace Java.Util.Regex
{
    public class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex m_Regex;
        public Pattern(string pRegex) { m_Regex = new System.Text.RegularExpressions.Regex("^(" + pRegex + ")$"); }
        public Matcher Matcher(string input) { return new Matcher(m_Regex.IsMatch(input)); }
    }

    public class Matcher : Java.Lang.Object
    {
        readonly bool m_Matches;
        public Matcher(bool pMatches) { m_Matches = pMatches; }
        public bool Matches() { return m_Matches; }
    }
}

// namespaces that the app's files import without calling anything from them
namespace Android.Hardware { class Placeholder { } }
namespace Android.Database.Sqlite { class Placeholder { } }
namespace Android.Text.Method { class Placeholder { } }
namespace Android.Views.Animations { class Placeholder { } }
namespace Android.Views.InputMethods { class Placeholder { } }
namespace Java.Math { class Placeholder { } }
namespace Java.Net { class Placeholder { } }
namespace Java.Security { class Placeholder { } }
namespace Javax.Net.Ssl { class Placeholder { } }
namespace Org.Json { class Placeholder { } }
