// Test helper: a phone running Photo Magnet in the device shell (a separate mono process), driven by typed commands.
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Mono.Data.Sqlite;

namespace PhotoMagnet.Tests
{
    public sealed class Phone : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "pm-" + Guid.NewGuid().ToString("N"));
        public string Storage { get { return Path.Combine(Root, "sdcard"); } }
        public string Files { get { return Path.Combine(Root, "files"); } }
        public string Screen;
        Process m_Shell;

        /// <summary>Makes a small JPEG in the phone's storage, with the EXIF UserComment that Photo Magnet writes.</summary>
        public string Photo(string pName, string pComment = null)
        {
            string file = Path.Combine(Storage, pName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var bitmap = new Bitmap(40, 30))
                bitmap.Save(file, ImageFormat.Jpeg);
            if (pComment != null) File.WriteAllText(file + ".exif", "UserComment=" + Uri.EscapeDataString(pComment) + "\n");
            return file;
        }

        public string Start(params string[] pArgs)
        {
            string shell = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceShell.exe");
            var info = new ProcessStartInfo("mono", "\"" + shell + "\" --storage \"" + Storage + "\" --files \"" + Files + "\" " + string.Join(" ", pArgs))
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            Directory.CreateDirectory(Storage);
            m_Shell = Process.Start(info);
            return Read();
        }

        /// <summary>Types one command; returns the screen that follows.</summary>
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
            if (!reading.Wait(TimeSpan.FromSeconds(120))) throw new TimeoutException(text.ToString());
            return Screen = text.ToString();
        }

        public DataTable Sql(string pQuery)
        {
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
            try { m_Shell?.Kill(); } catch (InvalidOperationException) { }
            Directory.Delete(Root, true);
        }
    }
}
