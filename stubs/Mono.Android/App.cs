// Stand-in for the Android host: Android.App (activities, dialogs, notifications) as Photo Magnet calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher, AlwaysRetainTaskState;
        public ConfigChanges ConfigurationChanges;
        public SoftInput WindowSoftInputMode;
        public LaunchMode LaunchMode;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public string[] Actions, Categories;
        public string DataMimeType;
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public string Title { get; set; }
        public Window Window { get; } = new Window();
        internal View Content;
        internal Activity Caller;
        internal int RequestCode;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        internal void Create() { OnCreate(null); }
        internal void ActivityResult(int pRequestCode, Result pResult, Intent pData) { OnActivityResult(pRequestCode, pResult, pData); }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() { Finish(); }
        public void Finish() { Device.Finished(this); }
        public void SetResult(Result resultCode, Intent data = null) { ResultCode = resultCode; ResultData = data; }
        /// <summary>
        /// The nonRoot argument is ignored and nothing is returned. On Android, moveTaskToBack
        /// returns whether the task moved, and with nonRoot false it moves only when this activity
        /// is the task's root.
        /// </summary>
        public void MoveTaskToBack(bool nonRoot) { Device.InBackground = true; }
        /// <summary>
        /// This always reports success, whereas Android returns false for a feature the window does
        /// not support.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures feature) { return true; }
        public void SetProgress(int progress) { }
        /// <summary>
        /// The action is always posted, even from the UI thread. Android runs it at once when
        /// called on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action) { Device.Post(action); }

        public void SetContentView(int layoutResID) { Content = Device.Inflate(this, layoutResID); }
        public void AddContentView(View view, ViewGroup.LayoutParams layoutParams)
        {
            if (Content == null) Content = view;
            else ((ViewGroup)Content).AddView(view, layoutParams);
        }
        public T FindViewById<T>(int id) where T : View
        {
            return Content == null ? null : (T)Device.Views(Content).FirstOrDefault(v => v.Id == id);
        }

        public void StartActivityForResult(Type type, int requestCode) { StartActivityForResult(new Intent(this, type), requestCode); }
        public void StartActivityForResult(Intent intent, int requestCode) { Device.Post(() => Device.StartActivity(intent, this, requestCode)); }

        public virtual bool OnCreateOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnPrepareOptionsMenu(IMenu menu) { return true; }
        public virtual bool OnOptionsItemSelected(IMenuItem item) { return false; }
        /// <summary>
        /// A fresh menu is built and OnCreateOptionsMenu is called every time the menu opens.
        /// Android calls OnCreateOptionsMenu once and then only OnPrepareOptionsMenu on each later
        /// opening.
        /// </summary>
        public virtual void OpenOptionsMenu()
        {
            var menu = new Menu(this, null);
            if (OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu) && menu.Items.Count > 0) Device.Menu = menu;
        }
        public void RegisterForContextMenu(View view) { view.ContextMenuOwner = this; }
        public virtual void OnCreateContextMenu(IContextMenu menu, View v, IContextMenuContextMenuInfo menuInfo) { }
        public virtual bool OnContextItemSelected(IMenuItem item) { return false; }
    }

    public enum ProgressDialogStyle { Spinner }

    /// <summary>A dialog on the screen; its buttons' handlers run on the looper of the thread that showed it.</summary>
    public class Dialog : Java.Lang.Object
    {
        public string DialogTitle, Message;
        public bool Cancelable = true;
        public readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();
        internal Looper Owner;

        public void Show()
        {
            Owner = Looper.MyLooper() ?? Device.Main;
            lock (Device.Dialogs) Device.Dialogs.Add(this);
        }
        public void Dismiss()
        {
            //from another thread, the dismiss is posted to the looper of the thread that showed the dialog
            if (Owner != null && Owner != Looper.MyLooper()) Owner.Post(Dismiss);
            else lock (Device.Dialogs) Device.Dialogs.Remove(this);
        }

        public void Click(string pButton)
        {
            var button = Buttons.First(b => b.Key == pButton);
            Dismiss();
            // The handler gets the button's position in Buttons. Android passes the button's kind
            // (positive, negative or neutral) as a fixed constant instead.
            Owner.Post(() => button.Value?.Invoke(this, new DialogClickEventArgs(Buttons.IndexOf(button))));
        }
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            readonly AlertDialog m_Dialog = new AlertDialog();
            public Builder(Context context) { }
            public Builder SetTitle(string title) { m_Dialog.DialogTitle = title; return this; }
            public Builder SetIcon(int iconId) { return this; }
            public Builder SetMessage(string message) { m_Dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { m_Dialog.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(text, handler); }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(text, handler); }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { return Add(text, handler); }
            /// <summary>
            /// Every Set...Button call appends a button, so setting the same kind twice shows two
            /// buttons. On Android a later call replaces the earlier one of that kind.
            /// </summary>
            Builder Add(string text, EventHandler<DialogClickEventArgs> handler)
            {
                m_Dialog.Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
                return this;
            }
            public AlertDialog Show() { m_Dialog.Show(); return m_Dialog; }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) { }
        public void SetMessage(string message) { Message = message; }
        public void SetProgressStyle(ProgressDialogStyle style) { }
        public void SetIcon(int resId) { }
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetCancelable(bool flag) { Cancelable = flag; }
    }

    public class PendingIntent : Java.Lang.Object
    {
        internal Intent Intent;
        /// <summary>
        /// The requestCode and flags are ignored, so each call wraps its own intent. On Android,
        /// flags such as update-current change whether an existing pending intent is reused or
        /// updated.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags) { return new PendingIntent { Intent = intent }; }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title, Text;
        public PendingIntent ContentIntent;
        public Notification(int icon, string tickerText, long when) { }
        public void SetLatestEventInfo(Context context, string contentTitle, string contentText, PendingIntent contentIntent)
        {
            Title = contentTitle;
            Text = contentText;
            ContentIntent = contentIntent;
        }

        /// <summary>The user taps the notification: its intent starts the activity.</summary>
        public void Tap() { Device.Post(() => Device.StartActivity(ContentIntent.Intent, null, -1)); }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public void Notify(int id, Notification notification) { lock (Device.Notifications) Device.Notifications[id] = notification; }
        public void CancelAll() { lock (Device.Notifications) Device.Notifications.Clear(); }
    }
}
