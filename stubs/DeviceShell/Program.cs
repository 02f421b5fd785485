// Stand-in for the Android device: the shell a user runs. It starts the app on the Android host stand-in,
// prints the screen as text and takes one command a line (type "help"). It plays the device, nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using StandIn;

namespace DeviceShell
{
    static class Program
    {
        const string Help = @"commands (a view is its [number], id, text or hint):
  tap <view> | long <view> | cell <n> | longcell <n> | type <view> <text> | enter <view>
  choose <spinner> <item> | menu | pick <menu item or suggestion> | click <dialog button>
  swipe left|right <view> | double <view> | back | notification [n] | screen | quit
  intent view <file> | intent send <content uri>... | intent pick | intent getcontent";

        static List<View> m_Views = new List<View>();

        static int Main(string[] args)
        {
            bool launch = true;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--storage": Device.Storage = Path.GetFullPath(args[++i]).TrimEnd('/'); break;
                    case "--files": Device.FilesDir = Path.GetFullPath(args[++i]); break;
                    case "--contacts": Device.ContactsFile = args[++i]; break;
                    case "--offline": Device.Online = false; break;
                    case "--web": var host = args[++i].Split(new[] { '=' }, 2); Device.WebHosts[host[0]] = host[1]; break;
                    case "--no-launch": launch = false; break;
                    default:
                        Console.Error.WriteLine("usage: DeviceShell.exe --storage <photos folder> --files <app files folder> [--contacts <file>] [--offline] [--web facebook.com=http://127.0.0.1:5080] [--no-launch]");
                        return 2;
                }
            }
            Device.Boot(Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PhotoMagnet.dll")));
            if (launch) Device.Launch();
            while (true)
            {
                Device.WaitIdle();
                Console.Write(Screen() + "> ");
                if (Device.Crash != null || Device.Killed) return 1;
                string line = Console.ReadLine();
                if (line == null || line.Trim() == "quit") return 0;
                try { Run(line.Trim()); }
                catch (Exception e) { Console.WriteLine("? " + e.Message); }
            }
        }

        static void Run(string pLine)
        {
            string[] words = pLine.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            if (words[0] != "pick" && words[0] != "screen" && words[0] != "back") Device.Menu = null;
            switch (words[0])
            {
                case "": case "screen": break;
                case "help": Console.WriteLine(Help); break;
                case "tap": Tap(Find(rest), false); break;
                case "long": Tap(Find(rest), true); break;
                case "cell": case "longcell":
                    var grid = m_Views.OfType<GridView>().First();
                    int n = int.Parse(rest);
                    if (n < 0 || n >= grid.Adapter.Count) throw new ArgumentException("no cell " + n + " on the screen");
                    Device.Post(() => Tap(Cell(grid, n), words[0] == "longcell"));
                    break;
                case "type":
                    var parts = Split(rest);
                    var box = (TextView)Find(parts[0]);
                    // The whole text is set in one step and the view gets focus. On a device each
                    // character would reach the view as input-method or key events.
                    Device.Post(() => { Device.Focused = box; box.Text = parts[1]; });
                    break;
                case "enter": var field = (TextView)Find(rest); Device.Post(field.OnEditorAction); break;
                case "choose":
                    parts = Split(rest);
                    var spinner = (Spinner)Find(parts[0]);
                    int item = Enumerable.Range(0, spinner.Adapter.Count).First(i => Text(spinner.Adapter.GetView(i, null, spinner)) == parts[1]);
                    Device.Post(() => spinner.SetSelection(item));
                    break;
                case "menu":
                    var top = Device.Top ?? throw new ArgumentException("no activity on the screen");
                    Device.Post(top.OpenOptionsMenu);
                    break;
                case "pick":
                    var menu = Device.Menu;
                    if (menu != null)
                    {
                        var choice = menu.Items.First(m => m.TitleFormatted.Trim() == rest);
                        Device.Post(() => menu.Choose(choice));
                    }
                    else
                    {
                        var auto = (AutoCompleteTextView)Device.Focused;
                        string suggestion = auto.Suggestions.First(s => s == rest);
                        Device.Post(() => auto.Text = suggestion);
                    }
                    break;
                case "click": Dialogs().Last().Click(rest); break;
                case "swipe":
                    parts = Split(rest);
                    var surface = Find(parts[1]);
                    // A left swipe starts the touch at x 300 and lifts it at x 100 (to = 400 -
                    // 300), and a right swipe runs from 100 to 300. On a device a swipe also
                    // delivers Move events between Down and Up over some time, but here the view
                    // gets only the two end events, back to back.
                    float from = parts[0] == "left" ? 300 : 100, to = 400 - from;
                    Device.Post(() => { surface.PerformTouch(MotionEventActions.Down, from); surface.PerformTouch(MotionEventActions.Up, to); });
                    break;
                case "double":
                    surface = Find(rest);
                    // Both Down/Up pairs land at x 200 with no delay between them, whereas on a
                    // device a double tap counts only if the second tap comes within the system's
                    // time limit.
                    Device.Post(() => { for (int i = 0; i < 2; i++) { surface.PerformTouch(MotionEventActions.Down, 200); surface.PerformTouch(MotionEventActions.Up, 200); } });
                    break;
                // A menu closes first, then a cancelable dialog. When the last dialog is not
                // cancelable, the back key goes on to the activity's OnBackPressed here, while on
                // a device such a dialog holds the key and nothing happens.
                case "back":
                    Device.Post(() =>
                    {
                        var dialog = Dialogs().LastOrDefault();
                        if (Device.Menu != null) Device.Menu = null;
                        else if (dialog != null && dialog.Cancelable) dialog.Dismiss();
                        else Device.Top?.OnBackPressed();
                    });
                    break;
                case "notification":
                    lock (Device.Notifications) Device.Notifications.Values.ElementAt(rest == "" ? 0 : int.Parse(rest) - 1).Tap();
                    break;
                case "intent": SendIntent(rest.Split(' ')); break;
                default: Console.WriteLine("? unknown command; type help"); break;
            }
        }

        static void SendIntent(string[] pWords)
        {
            Intent intent;
            switch (pWords[0])
            {
                case "view": intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("file://" + Path.GetFullPath(pWords[1]))); break;
                case "pick": intent = new Intent(Intent.ActionPick); break;
                case "getcontent": intent = new Intent(Intent.ActionGetContent); break;
                case "send":
                    var uris = pWords.Skip(1).Select(Android.Net.Uri.Parse).ToList();
                    intent = new Intent(uris.Count > 1 ? Intent.ActionSendMultiple : Intent.ActionSend);
                    if (uris.Count > 1) intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris.Cast<Android.OS.IParcelable>().ToList());
                    else intent.PutExtra(Intent.ExtraStream, uris[0]);
                    break;
                default: throw new ArgumentException("intent view|send|pick|getcontent");
            }
            intent.SetType(pWords[0] == "view" || pWords[0] == "send" ? "image/jpeg" : "image/*");
            if (!Device.Send(intent)) Console.WriteLine("? no activity of the app takes this intent");
        }

        static string[] Split(string pText)
        {
            // "<view> <text>": the view may be a quoted text
            if (pText.StartsWith("\""))
            {
                int end = pText.IndexOf('"', 1);
                return new[] { pText.Substring(1, end - 1), pText.Substring(end + 1).TrimStart() };
            }
            string[] parts = pText.Split(new[] { ' ' }, 2);
            return new[] { parts[0], parts.Length > 1 ? parts[1] : "" };
        }

        static View Find(string pName)
        {
            pName = pName.Trim('"');
            int number;
            if (int.TryParse(pName.Trim('[', ']'), out number) && number > 0 && number <= m_Views.Count) return m_Views[number - 1];
            var shown = m_Views.Where(v => v.Visibility == ViewStates.Visible).ToList();
            return shown.FirstOrDefault(v => v.Id != 0 && Device.ResourceName("Id", v.Id) == pName)
                ?? shown.FirstOrDefault(v => v is TextView t && (t.Text.Trim() == pName.Trim() || t.Hint == pName))
                ?? throw new ArgumentException("no view " + pName + " on the screen");
        }

        static void Tap(View pView, bool pLong)
        {
            // a tap reaches the view, or the first view inside it that listens
            var target = Device.Views(pView).FirstOrDefault(v => v.HasHandlers) ?? pView;
            Action touch = () =>
            {
                if (pLong) target.PerformLongClick();
                else if (!target.PerformClick()) { target.PerformTouch(MotionEventActions.Down, 0); target.PerformTouch(MotionEventActions.Up, 0); }
            };
            if (Device.Main == Android.OS.Looper.MyLooper()) touch(); else Device.Post(touch);
        }

        static View Cell(GridView pGrid, int pPosition) { return pGrid.Adapter.GetView(pPosition, null, pGrid); }

        static List<Dialog> Dialogs() { lock (Device.Dialogs) return Device.Dialogs.ToList(); }

        static string Text(View pView) { return (pView as TextView)?.Text ?? ""; }

        static string Screen()
        {
            var sb = new StringBuilder();
            m_Views = new List<View>();
            var top = Device.Top;
            if (Device.Crash != null) sb.AppendLine("Photo Magnet has stopped: " + Device.Crash);
            else if (Device.Killed) sb.AppendLine("Photo Magnet has closed.");
            else if (top == null) sb.AppendLine("(no activity: the device's home screen)");
            else if (Device.InBackground) sb.AppendLine("(Photo Magnet is in the background)");
            else
            {
                sb.AppendLine("== " + top.Title + " (" + top.GetType().Name + ") ==");
                if (top.Content != null) Print(sb, top.Content, 0);
            }
            foreach (var dialog in Dialogs())
                sb.AppendLine((dialog is ProgressDialog ? "progress: " : "dialog: ") + (string.IsNullOrEmpty(dialog.DialogTitle) ? "" : "\"" + dialog.DialogTitle + "\" ")
                    + (dialog.Message ?? "").Replace(System.Environment.NewLine, " ").Trim() + string.Concat(dialog.Buttons.Select(b => " [" + b.Key + "]")));
            if (Device.Menu != null) sb.AppendLine("menu: " + string.Join(" | ", Device.Menu.Items.Select(m => m.TitleFormatted.Trim())));
            lock (Device.Toasts) { Device.Toasts.ForEach(t => sb.AppendLine("toast: " + t.Replace(System.Environment.NewLine, " ").Trim())); Device.Toasts.Clear(); }
            lock (Device.Sent) { Device.Sent.ForEach(t => sb.AppendLine("sent: " + t)); Device.Sent.Clear(); }
            lock (Device.Notifications) foreach (var n in Device.Notifications.Values) sb.AppendLine("notification: " + n.Title + " - " + n.Text);
            if (Device.Result != null) sb.AppendLine("result: " + Device.Result);
            if (Device.Clipboard != null) sb.AppendLine("clipboard: " + Device.Clipboard);
            Device.Result = null;
            return sb.ToString();
        }

        static void Print(StringBuilder pOut, View pView, int pDepth)
        {
            m_Views.Add(pView);
            var line = new StringBuilder(new string(' ', pDepth * 2) + "[" + m_Views.Count + "] " + Describe(pView));
            if (pView.Visibility != ViewStates.Visible) line.Append(" (" + pView.Visibility.ToString().ToLower() + ")");
            else if (pView is AutoCompleteTextView auto && auto == Device.Focused && auto.Suggestions.Count > 0) line.Append(" suggestions: " + string.Join(" | ", auto.Suggestions));
            else if (pView is Spinner spinner && spinner.Adapter != null && spinner.Adapter.Count > 0) line.Append(" = " + Text(spinner.Adapter.GetView(spinner.SelectedItemPosition, null, spinner)));
            pOut.AppendLine(line.ToString());
            if (pView.Visibility != ViewStates.Visible) return;
            if (pView is GridView grid && grid.Adapter != null)
                for (int i = 0; i < grid.Adapter.Count; i++)
                    pOut.AppendLine(new string(' ', pDepth * 2 + 2) + "cell " + i + ": " + string.Join(" ", Device.Views(Cell(grid, i)).Select(Describe).Where(d => d != "LinearLayout")));
            else if (pView is ViewGroup group)
                foreach (var child in group.Children.ToList()) Print(pOut, child, pDepth + 1);
        }

        static string Describe(View pView)
        {
            var sb = new StringBuilder(pView.GetType().Name);
            if (pView.Id > 0 && Device.ResourceName("Id", pView.Id) is string id) sb.Append(" #" + id);
            if (pView is TextView text)
            {
                if (text.Icon != null) sb.Append(" {" + text.Icon + "}");
                sb.Append(" \"" + text.Text + "\"");
                if (text.Text == "" && text.Hint != null) sb.Append(" hint=\"" + text.Hint + "\"");
                if (pView is CheckBox check) sb.Append(check.Checked ? " [x]" : " [ ]");
                if (!pView.Enabled) sb.Append(" (disabled)");
            }
            if (pView is ImageView image && image.Bitmap != null) sb.Append(" <" + Path.GetFileName(image.Bitmap.File) + ">");
            if (pView is WebView web) sb.Append(" " + (web.Url ?? System.Text.RegularExpressions.Regex.Match(web.Data ?? "", "src=\"([^\"]*)\"").Groups[1].Value));
            if (pView.LayerType != LayerType.None) sb.Append(" layer=" + pView.LayerType.ToString().ToLower());
            if (pView.Background != null && pView.Background != "Transparent" && pView.Background != "Black") sb.Append(" bg=" + pView.Background);
            return sb.ToString();
        }
    }
}
