// Test helper: a phone running Photo Magnet in the device shell (a separate mono process), driven by typed commands.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Mono.Data.Sqlite;

namespace PhotoMagnet.Tests
{
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// Each phone gets its own temporary root, so tests never share storage or a database.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "pm-" + Guid.NewGuid().ToString("N"));
        public string Storage { get { return Path.Combine(Root, "sdcard"); } }
        public string Files { get { return Path.Combine(Root, "files"); } }
        public string Screen;
        public readonly Dictionary<string, string> Env = new Dictionary<string, string>();
        public readonly List<string> Args = new List<string>();
        Process m_Shell;
        int m_Photos;

        /// <summary>Makes a small JPEG in the phone's storage, with the EXIF UserComment that Photo Magnet writes.
        /// Photos made before the app starts are dated in order; a new one is dated now.</summary>
        public string Photo(string pName, string pComment = null, bool pNew = false)
        {
            string file = Path.Combine(Storage, pName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var bitmap = new Bitmap(40, 30))
                bitmap.Save(file, ImageFormat.Jpeg);
            // The sidecar holds the escaped UserComment; a null comment writes no sidecar.
            if (pComment != null) File.WriteAllText(file + ".exif", "UserComment=" + Uri.EscapeDataString(pComment) + "\n");
            // Each older photo is dated one minute after the one before, so a, b, c sort by time.
            // A new photo keeps the write time of now.
            if (!pNew) File.SetLastWriteTimeUtc(file, new DateTime(2020, 1, 1).AddMinutes(++m_Photos));
            return file;
        }

        /// <summary>A phone whose DCIM holds a.jpg, b.jpg, ... with these comments (null: none), the app started.</summary>
        public static Phone Started(params string[] pComments)
        {
            var phone = new Phone();
            for (int i = 0; i < pComments.Length; i++) phone.Photo("DCIM/" + (char)('a' + i) + ".jpg", pComments[i]);
            phone.Start();
            return phone;
        }

        public string Start(params string[] pArgs)
        {
            string shell = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceShell.exe");
            // Args and pArgs are joined unquoted, so an argument holding spaces must carry its own
            // quotes. Env and Args take effect only if set before Start.
            var info = new ProcessStartInfo("mono", "\"" + shell + "\" --storage \"" + Storage + "\" --files \"" + Files + "\" " + string.Join(" ", Args) + " " + string.Join(" ", pArgs))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            foreach (var variable in Env) info.EnvironmentVariables[variable.Key] = variable.Value;
            Directory.CreateDirectory(Storage);
            m_Shell = Process.Start(info);
            return Read();
        }

        /// <summary>Types one command; returns the screen that follows.</summary>
        public string Do(params string[] pCommands)
        {
            foreach (string command in pCommands) Do(command);
            return Screen;
        }

        /// <summary>Looks at the screen again until it shows the text.</summary>
        public string WaitFor(string pText)
        {
            // Up to 50 looks 200 ms apart, about 10 s. The last screen is returned even if the
            // text never shows, and callers assert on it.
            for (int i = 0; i < 50 && !Do("screen").Contains(pText); i++) System.Threading.Thread.Sleep(200);
            return Screen;
        }

        /// <summary>Types one command; returns how long the screen took to answer.</summary>
        public long Timed(string pCommand)
        {
            var watch = Stopwatch.StartNew();
            // The time includes waiting for the next prompt.
            Do(pCommand);
            return watch.ElapsedMilliseconds;
        }

        public string Do(string pCommand)
        {
            m_Shell.StandardInput.WriteLine(pCommand);
            return Read();
        }

        string Read()
        {
            var text = new StringBuilder();
            var reading = Task.Run(() =>
            {
                int c;
                while (!text.ToString().EndsWith("\n> ") && (c = m_Shell.StandardOutput.Read()) >= 0) text.Append((char)c);
            });
            // After 120 s, the text read so far goes into the exception.
            if (!reading.Wait(TimeSpan.FromSeconds(120))) throw new TimeoutException(text.ToString());
            return Screen = text.ToString();
        }

        public DataTable Sql(string pQuery)
        {
            // Opens the app's database file directly, with a new connection on every call.
            using (var cn = new SqliteConnection("Data Source=" + Path.Combine(Files, "PhotoMagnet.pm")))
            {
                cn.Open();
                var table = new DataTable();
                using (var cmd = new SqliteCommand(pQuery, cn)) table.Load(cmd.ExecuteReader());
                return table;
            }
        }

        public void Dispose()
        {
            // Kill throws InvalidOperationException when the shell has already exited. Ignoring it
            // lets the folder still be deleted, and m_Shell is null if Start never ran.
            try { m_Shell?.Kill(); } catch (InvalidOperationException) { }
            Directory.Delete(Root, true);
        }
    }

    /// <summary>The Facebook stand-in server, on a free port of this machine.</summary>
    public sealed class FacebookServer : IDisposable
    {
        public readonly string Url;
        readonly Process m_Server;

        public FacebookServer(params string[] pArgs)
        {
            // Port 0 lets the system choose a free port. The listener is stopped so the server can
            // bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Url = "http://127.0.0.1:" + port;
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FacebookServer.exe");
            m_Server = Process.Start(new ProcessStartInfo("mono", "\"" + server + "\" --port " + port + " " + string.Join(" ", pArgs)) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the server writes its first line, so Url is served before tests use it.
            m_Server.StandardOutput.ReadLine();
        }

        /// <summary>Points the phone's app and WebView at this server.</summary>
        public void Serve(Phone pPhone, string pWebView = null)
        {
            // Start reads Env and Args, so Serve must be called before it.
            pPhone.Env["FACEBOOK_GRAPH_URL"] = Url;
            pPhone.Args.Add("--web facebook.com=" + (pWebView ?? Url));
        }

        public void Dispose() { m_Server.Kill(); }
    }
}
