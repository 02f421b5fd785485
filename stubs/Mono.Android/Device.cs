// Stand-in for the Android host: the device itself. It holds the settings (storage folder, files folder,
// network, contacts, web hosts), the UI thread, the activity stack, and what the screen shows
// (dialogs, menus, toasts, notifications, intents sent to other apps), for the device shell to print and drive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace StandIn
{
    public static class Device
    {
        public static string Storage = "/sdcard", FilesDir = "/data/files", ContactsFile;
        public static bool Online = true;
        public static Dictionary<string, string> WebHosts = new Dictionary<string, string>();

        public static Assembly App;
        public static string PackageName = "";
        public static Looper Main;
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly List<string> Toasts = new List<string>(), Sent = new List<string>();
        public static readonly SortedDictionary<int, Notification> Notifications = new SortedDictionary<int, Notification>();
        public static Menu Menu;
        public static TextView Focused;
        public static string Clipboard, Result, Crash;
        public static bool InBackground, Killed;
        public static int Background;

        public static Activity Top { get { lock (Activities) return Activities.LastOrDefault(); } }

        /// <summary>Starts the UI thread for the app in the given assembly.</summary>
        public static void Boot(Assembly pApp)
        {
            App = pApp;
            Directory.CreateDirectory(FilesDir);
            Directory.CreateDirectory(Storage);
            var manifest = App.GetManifestResourceStream("Properties/AndroidManifest.xml");
            if (manifest != null) PackageName = (string)XDocument.Load(manifest).Root.Attribute("package");
            var ready = new ManualResetEvent(false);
            new Thread(() => { Looper.Prepare(); Main = Looper.MyLooper(); ready.Set(); Looper.Loop(); }) { IsBackground = true, Name = "main" }.Start();
            ready.WaitOne();
        }

        public static void Post(Action pAction) { Main.Post(pAction); }

        /// <summary>Waits until the UI thread has nothing to do and no progress spins (5 s at most), or waits on a dialog that needs a click.</summary>
        public static void WaitIdle()
        {
            var until = DateTime.UtcNow.AddSeconds(5);
            for (int stable = 0; stable < 3 && Crash == null && !Killed; )
            {
                Thread.Sleep(30);
                bool waitsForUser, spins;
                lock (Dialogs) { waitsForUser = Dialogs.Any(d => d.Buttons.Count > 0); spins = Dialogs.Any(d => d is ProgressDialog); }
                stable = (Main.Idle && Background == 0 && (!spins || DateTime.UtcNow > until)) || waitsForUser ? stable + 1 : 0;
            }
        }

        public static void Toast(string pText) { lock (Toasts) Toasts.Add(pText); }

        public static IEnumerable<Type> ActivityTypes
        {
            get { return App.GetTypes().Where(t => t.IsSubclassOf(typeof(Activity)) && t.GetCustomAttribute<ActivityAttribute>() != null); }
        }

        /// <summary>The user taps the app's icon: the activity marked MainLauncher starts.</summary>
        public static void Launch()
        {
            Post(() => StartActivity(new Intent(Application.Context, ActivityTypes.First(t => t.GetCustomAttribute<ActivityAttribute>().MainLauncher)), null, -1));
        }

        /// <summary>Another app sends an intent: the activity whose IntentFilter matches it starts, for result.</summary>
        public static bool Send(Intent pIntent)
        {
            // Only action and MIME type are matched, whereas Android's intent resolution also
            // checks categories and data.
            Type type = ActivityTypes.FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(pIntent.Action)
                && (f.DataMimeType == pIntent.Type || f.DataMimeType.EndsWith("/*") && (pIntent.Type ?? "").StartsWith(f.DataMimeType.TrimEnd('*')))));
            if (type == null) return false;
            pIntent.Component = type;
            Result = null;
            Post(() => StartActivity(pIntent, null, 0));
            return true;
        }

        internal static void StartActivity(Intent pIntent, Activity pCaller, int pRequestCode)
        {
            if (pIntent.Component == null)
            {
                lock (Sent) Sent.Add(Describe(pIntent));
                return;
            }
            InBackground = false;
            var activity = (Activity)Activator.CreateInstance(pIntent.Component);
            activity.Intent = pIntent;
            activity.Caller = pCaller;
            activity.RequestCode = pRequestCode;
            activity.Title = pIntent.Component.GetCustomAttribute<ActivityAttribute>().Label;
            lock (Activities) Activities.Add(activity);
            activity.Create();
        }

        internal static void Finished(Activity pActivity)
        {
            lock (Activities) if (!Activities.Remove(pActivity)) return;
            if (pActivity.Caller != null)
                Post(() => pActivity.Caller.ActivityResult(pActivity.RequestCode, pActivity.ResultCode, pActivity.ResultData));
            else if (pActivity.RequestCode >= 0)
                Result = pActivity.ResultCode + (pActivity.ResultData != null ? " " + pActivity.ResultData.DataString : "");
        }

        public static string Describe(Intent pIntent)
        {
            var target = pIntent.Extras?.Get("android.intent.extra.INTENT") as Intent;
            if (target != null) return "chooser \"" + pIntent.Extras.Get("android.intent.extra.TITLE") + "\": " + Describe(target);
            string text = pIntent.Action + (pIntent.Type != null ? " " + pIntent.Type : "") + (pIntent.Data != null ? " " + pIntent.Data : "");
            return pIntent.Extras == null ? text : text + " " + string.Join(" ", pIntent.Extras.KeySet().Select(k => k + "=" + pIntent.Extras.Get(k)));
        }

        /// <summary>Runs after each UI message, as a layout pass: a spinner that is shown selects its item.</summary>
        internal static void Layout()
        {
            var top = Top;
            if (top?.Content == null || InBackground) return;
            foreach (var spinner in Views(top.Content).OfType<Spinner>().Where(s => s.Pending && s.Adapter != null && s.Adapter.Count > 0))
                spinner.Select();
        }

        public static IEnumerable<View> Views(View pRoot)
        {
            yield return pRoot;
            if (pRoot is ViewGroup group && pRoot.Visibility == ViewStates.Visible)
                foreach (var child in group.Children.ToList())
                    foreach (var view in Views(child)) yield return view;
        }

        // The app's resources: its Resource class gives ids by name, layouts are embedded in its assembly.
        static Type ResourceClass(string pKind)
        {
            return App.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null).GetNestedType(pKind);
        }

        public static string ResourceName(string pKind, int pId)
        {
            var field = ResourceClass(pKind)?.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == pId);
            return field?.Name;
        }

        static int ResourceId(string pKind, string pName)
        {
            return (int)ResourceClass(pKind).GetField(pName).GetRawConstantValue();
        }

        internal static View Inflate(Context pContext, int pLayout)
        {
            string name = ResourceName("Layout", pLayout);
            using (var stream = App.GetManifestResourceStream("Resources/layout/" + name + ".xml"))
                return Inflate(pContext, XDocument.Load(stream).Root);
        }

        static View Inflate(Context pContext, XElement pElement)
        {
            Type type = typeof(View).Assembly.GetTypes().First(t => t.Name == pElement.Name.LocalName && typeof(View).IsAssignableFrom(t));
            var view = (View)Activator.CreateInstance(type, pContext);
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Only id, text, hint and visibility are applied, whereas Android's LayoutInflater
            // applies every attribute a view supports.
            foreach (var attribute in pElement.Attributes().Where(a => a.Name.Namespace == android))
            {
                string value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "id": view.Id = ResourceId("Id", value.Substring(value.IndexOf('/') + 1)); break;
                    case "text": ((TextView)view).Text = value; break;
                    case "hint": ((TextView)view).Hint = value; break;
                    case "visibility": view.Visibility = (ViewStates)Enum.Parse(typeof(ViewStates), value, true); break;
                }
            }
            foreach (var child in pElement.Elements())
                ((ViewGroup)view).AddView(Inflate(pContext, child));
            return view;
        }
    }
}
