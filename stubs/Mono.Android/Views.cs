// Stand-in for the Android host: views, widgets, menus, text events and the WebView, as Photo Magnet calls them.
// Nothing is drawn: the device shell prints the view tree as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Webkit;
using StandIn;

namespace Android.Views
{
    /// <summary>
    /// Holds the view tree that the device shell prints as text: views and widgets keep their state
    /// in fields, Perform methods raise their events, and menus and toasts go to Device.
    /// </summary>
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags]
    public enum GravityFlags { Center = 0x11 }
    [Flags]
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3 }
    public enum WindowFeatures { NoTitle = 1 }
    public enum ScrollbarStyles { OutsideOverlay = 0x3000000 }
    public enum MotionEventActions { Down = 0, Up = 1 }
    public enum LayerType { None = 0, Software = 1 }

    public class Window : Java.Lang.Object
    {
        public void SetSoftInputMode(SoftInput mode) { }
    }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float m_X;
        public MotionEventActions Action { get; }
        public MotionEvent(MotionEventActions pAction, float pX) { Action = pAction; m_X = pX; }
        public float GetX() { return m_X; }
        /// <summary>
        /// Always 0, unlike Android, which reports the touch's vertical position.
        /// </summary>
        public float GetY() { return 0; }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string TitleFormatted { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void Clear();
    }

    public interface IContextMenu : IMenu { }
    public interface IContextMenuContextMenuInfo { }

    /// <summary>An options or context menu on the screen.</summary>
    public class Menu : IContextMenu
    {
        class Item : IMenuItem
        {
            public int ItemId { get; set; }
            public string TitleFormatted { get; set; }
        }
        public readonly List<IMenuItem> Items = new List<IMenuItem>();
        readonly Activity m_Owner;
        readonly View m_ContextView;
        public Menu(Activity pOwner, View pContextView) { m_Owner = pOwner; m_ContextView = pContextView; }
        public IMenuItem Add(string title) { return Add(0, 0, 0, title); }
        /// <summary>
        /// groupId and order are ignored and items keep the order they were added in, unlike
        /// Android, which sorts them by order.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new Item { ItemId = itemId, TitleFormatted = title };
            Items.Add(item);
            return item;
        }
        public void Clear() { Items.Clear(); }

        public void Choose(IMenuItem pItem)
        {
            Device.Menu = null;
            if (m_ContextView != null) m_Owner.OnContextItemSelected(pItem);
            else m_Owner.OnOptionsItemSelected(pItem);
        }
    }

    public class View : Java.Lang.Object
    {
        public class LongClickEventArgs : EventArgs { }
        public class FocusChangeEventArgs : EventArgs { public bool HasFocus { get; set; } }
        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
            public TouchEventArgs(MotionEvent pEvent) { Event = pEvent; }
        }

        public Context Context { get; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ScrollbarStyles ScrollBarStyle { get; set; }
        public bool ScrollbarFadingEnabled { get; set; }
        public bool VerticalScrollBarEnabled { get; set; }
        public bool HorizontalScrollBarEnabled { get; set; }
        public string Background;
        public LayerType LayerType { get; private set; }
        internal Activity ContextMenuOwner;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public View(Context context) { Context = context; }

        public bool HasHandlers { get { return Click != null || LongClick != null || Touch != null || ContextMenuOwner != null; } }
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
        public void PerformLongClick()
        {
            if (LongClick != null) LongClick(this, new LongClickEventArgs());
            else ShowContextMenu();
        }
        public void PerformTouch(MotionEventActions pAction, float pX) { Touch?.Invoke(this, new TouchEventArgs(new MotionEvent(pAction, pX))); }

        public void SetBackgroundColor(Color color) { Background = color.Name; }
        public void SetPadding(int left, int top, int right, int bottom) { }
        public void SetLayerType(LayerType layerType, Paint paint) { LayerType = layerType; }
        public void Invalidate() { }
        /// <summary>
        /// Always returns true and raises no FocusChange, unlike Android, which reports whether
        /// focus was taken and notifies focus listeners.
        /// </summary>
        public bool RequestFocus() { return true; }
        public bool ShowContextMenu()
        {
            if (ContextMenuOwner == null) return false;
            var menu = new Menu(ContextMenuOwner, this);
            ContextMenuOwner.OnCreateContextMenu(menu, this, null);
            if (menu.Items.Count > 0) Device.Menu = menu;
            return true;
        }
    }

    public class ViewGroup : View
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1, WrapContent = -2;
            /// <summary>
            /// Width and height are dropped, unlike Android, which keeps them in the parameters.
            /// </summary>
            public LayoutParams(int width, int height) { }
        }

        internal readonly List<View> Children = new List<View>();
        public ViewGroup(Context context) : base(context) { }

        public int ChildCount { get { return Children.Count; } }
        public View GetChildAt(int index) { return index < Children.Count ? Children[index] : null; }
        public void AddView(View child) { AddView(child, -1, (LayoutParams)null); }
        public void AddView(View child, int index) { AddView(child, index, (LayoutParams)null); }
        public void AddView(View child, LayoutParams @params) { AddView(child, -1, @params); }
        public void AddView(View child, int width, int height) { AddView(child, -1, new LayoutParams(width, height)); }
        public void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.Parent = this;
            if (@params != null) child.LayoutParameters = @params;
            Children.Insert(index < 0 ? Children.Count : index, child);
        }
        public void RemoveAllViews()
        {
            Children.ForEach(c => c.Parent = null);
            Children.Clear();
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength { Short = 0, Long = 1 }
    public enum Orientation { Horizontal = 0 }

    public class Toast : Java.Lang.Object
    {
        string m_Text;
        /// <summary>
        /// The duration is ignored; Show only hands the text to Device.Toast.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) { return new Toast { m_Text = text }; }
        public void Show() { Device.Toast(m_Text); }
    }

    public class TextView : View
    {
        public class EditorActionEventArgs : EventArgs { }

        string m_Text = "";
        public string Hint { get; set; }
        public float TextSize { get; set; }
        public InputTypes InputType { get; set; }
        public GravityFlags Gravity { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public string Icon;

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get { return m_Text; }
            // Both events fire on every set, and their arguments carry no text or positions,
            // unlike Xamarin.Android's, which hold the new text and the changed range.
            set
            {
                m_Text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs());
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }
        public void OnEditorAction() { EditorAction?.Invoke(this, new EditorActionEventArgs()); }
        public void SetTextColor(Color color) { }
        public void SetBackgroundResource(int resid) { }
        public void SetMinimumWidth(int minWidth) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { Icon = left?.Name; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class AutoCompleteTextView : EditText
    {
        public int Threshold { get; set; }
        public BaseAdapter Adapter { get; set; }
        public AutoCompleteTextView(Context context) : base(context) { }

        /// <summary>What the drop-down offers for the text typed so far.</summary>
        public List<string> Suggestions
        {
            get
            {
                var items = Adapter as ArrayAdapter<string>;
                if (items == null || Text.Length < Math.Max(1, Threshold)) return new List<string>();
                return items.Items.Where(i => i.StartsWith(Text, StringComparison.OrdinalIgnoreCase) && i != Text).Distinct().ToList();
            }
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CheckBox : Button
    {
        public bool Checked { get; set; }
        public CheckBox(Context context) : base(context) { Click += (s, e) => Checked = !Checked; }
    }

    public class ImageView : View
    {
        public Bitmap Bitmap;
        public ImageView(Context context) : base(context) { }
        /// <summary>
        /// A new BitmapDrawable on each call, unlike Android, which returns the same drawable each
        /// time.
        /// </summary>
        public Drawable Drawable { get { return new BitmapDrawable { Bitmap = Bitmap }; } }
        public void SetImageBitmap(Bitmap bm) { Bitmap = bm; }
    }

    public class LinearLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
        public Orientation Orientation { get; set; }
        public LinearLayout(Context context) : base(context) { }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class HorizontalScrollView : ViewGroup
    {
        public HorizontalScrollView(Context context) : base(context) { }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public void NotifyDataSetChanged() { }
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        internal readonly List<T> Items;
        /// <summary>
        /// The list is copied, so later changes to objects are not seen, unlike Android, which
        /// keeps the caller's list.
        /// </summary>
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { Items = objects.ToList(); }
        public void SetDropDownViewResource(int resource) { }
        public override int Count { get { return Items.Count; } }
        /// <summary>
        /// Always null, unlike Android, which returns the item at the position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) { return null; }
        public override long GetItemId(int position) { return position; }
        public override View GetView(int position, View convertView, ViewGroup parent) { return new TextView(Application.Context) { Text = Items[position].ToString() }; }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemSelectedEventArgs : EventArgs
        {
            public View View { get; }
            public int Position { get; }
            public ItemSelectedEventArgs(View pView, int pPosition) { View = pView; Position = pPosition; }
        }
        public class ItemClickEventArgs : EventArgs { }

        public BaseAdapter Adapter { get; set; }
        public AdapterView(Context context) : base(context) { }
    }

    public class GridView : AdapterView
    {
        public GridView(Context context) : base(context) { }
        public const int AutoFit = -1;
        public void SetNumColumns(int numColumns) { }
        public void SetColumnWidth(int columnWidth) { }
        public void SetHorizontalSpacing(int horizontalSpacing) { }
        public void SetVerticalSpacing(int verticalSpacing) { }
        public void InvalidateViews() { }
    }

    public class Spinner : AdapterView
    {
        internal bool Pending = true;
        public int SelectedItemPosition { get; private set; }
        public long SelectedItemId { get { return Adapter.GetItemId(SelectedItemPosition); } }
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public Spinner(Context context) : base(context) { }

        public void SetSelection(int position)
        {
            Pending |= position != SelectedItemPosition;
            SelectedItemPosition = position;
        }

        //the item is selected when the spinner is laid out on the screen
        internal void Select()
        {
            Pending = false;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(Adapter.GetView(SelectedItemPosition, null, this), SelectedItemPosition));
        }
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, ClassPhone = 3, TextVariationUri = 0x10, TextVariationEmailAddress = 0x20, TextVariationPersonName = 0x60 }

    public class TextChangedEventArgs : EventArgs { }
    public class AfterTextChangedEventArgs : EventArgs { }

    public class ClipboardManager : Java.Lang.Object
    {
        public string Text { get { return Device.Clipboard; } set { Device.Clipboard = value; } }
    }
}

namespace Android.Webkit
{
    using Android.Views;

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public void SetSupportZoom(bool support) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url) { }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
    }

    /// <summary>Loads pages over HTTP in the background; a setting (Device.WebHosts) sends a host to a server on this machine.</summary>
    public class WebView : ViewGroup
    {
        WebViewClient m_Client = new WebViewClient();
        WebChromeClient m_Chrome = new WebChromeClient();
        public WebSettings Settings { get; } = new WebSettings();
        public string Url { get; private set; }
        public string Data;
        public WebView(Context context) : base(context) { }
        public void SetWebViewClient(WebViewClient client) { m_Client = client; }
        public void SetWebChromeClient(WebChromeClient client) { m_Chrome = client; }
        public void LoadData(string data, string mimeType, string encoding) { Data = data; }

        /// <summary>
        /// The page is fetched but never shown; a failed fetch is swallowed and the page is still
        /// reported finished, and progress is reported once as 100 after OnPageFinished, unlike
        /// Android, which reports errors and can report intermediate progress.
        /// </summary>
        public void LoadUrl(string url)
        {
            Interlocked.Increment(ref Device.Background);
            new Thread(() =>
            {
                try { url = Fetch(url); }
                catch (Exception) { }
                Device.Post(() =>
                {
                    Url = url;
                    m_Client.OnPageFinished(this, url);
                    m_Chrome.OnProgressChanged(this, 100);
                });
                Interlocked.Decrement(ref Device.Background);
            }) { IsBackground = true }.Start();
        }

        //follows redirects; returns the final address as the page knows it
        static string Fetch(string pUrl)
        {
            // Follows at most 10 redirects and stops fetching once Device.Online is false,
            // returning the address reached so far.
            for (int i = 0; i < 10 && Device.Online; i++)
            {
                var uri = new System.Uri(pUrl);
                var host = Device.WebHosts.FirstOrDefault(h => uri.Host == h.Key || uri.Host.EndsWith("." + h.Key));
                var request = (HttpWebRequest)WebRequest.Create(host.Key == null ? pUrl : host.Value.TrimEnd('/') + uri.PathAndQuery);
                request.AllowAutoRedirect = false;
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    string location = response.Headers["Location"];
                    if (location == null) return pUrl;
                    pUrl = new System.Uri(uri, location).ToString();
                }
            }
            return pUrl;
        }
    }
}
