// Stand-in for Facebook (the Graph API and the OAuth dialog), not the real service.
// Answers Photo Magnet's modFacebook calls and the sign-in dialog from a JSON data file; every answer is computed from it.
// Usage: mono FacebookServer.exe [--port 5080] [--data path/facebook.json] [--deny]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace FacebookServer
{
    static class Program
    {
        static JObject m_Data;
        static string m_DataDir;
        static bool m_Deny;

        static int Main(string[] args)
        {
            int iPort = 5080;
            string sData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length) iPort = int.Parse(args[++i]);
                else if (args[i] == "--data" && i + 1 < args.Length) sData = args[++i];
                else if (args[i] == "--deny") m_Deny = true;
                else { Console.Error.WriteLine("Usage: FacebookServer [--port 5080] [--data facebook.json|folder] [--deny]"); return 2; }
            }
            if (Directory.Exists(sData)) sData = Path.Combine(sData, "facebook.json");
            m_Data = JObject.Parse(File.ReadAllText(sData));
            m_DataDir = Path.GetDirectoryName(Path.GetFullPath(sData));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
            listener.Start();
            Console.WriteLine("Facebook stand-in listening on http://127.0.0.1:" + iPort + "/ (data " + sData + (m_Deny ? ", sign-in denied" : "") + ")");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        static void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            HttpListenerResponse resp = ctx.Response;
            try
            {
                string sPath = req.Url.AbsolutePath.TrimEnd('/');
                Func<string, string> q = k => req.QueryString[k] ?? "";
                if (sPath == "/dialog/oauth")
                {
                    if (q("client_id") == "" || q("redirect_uri") == "")
                        Send(resp, 400, Error("Missing client_id or redirect_uri", "OAuthException", 191));
                    else
                    {
                        string sUri = q("redirect_uri");
                        // The real OAuth dialog shows a sign-in and consent page before it
                        // redirects. Here the redirect happens at once: the token comes from the
                        // data file, expires_in is fixed, and the requested scope is never
                        // checked. With --deny, every request is refused in the same way.
                        resp.Redirect(m_Deny ? sUri + (sUri.Contains("?") ? "&" : "?") + "error=access_denied&error_description=Permissions+error"
                                             : sUri + "#access_token=" + Uri.EscapeDataString((string)m_Data["access_token"]) + "&expires_in=5183999");
                        resp.Close();
                    }
                }
                else if (sPath == "/connect/login_success.html")
                    Send(resp, 200, "<html><body>Success</body></html>", "text/html");
                else if (sPath.StartsWith("/images/"))
                    SendImage(resp, sPath.Substring(8));
                else if (q("access_token") != (string)m_Data["access_token"])
                    Send(resp, q("access_token") == "" ? 401 : 400, Error("Invalid OAuth access token.", "OAuthException", 190));
                else
                {
                    JToken[] result = Graph(sPath, q, "http://" + req.Url.Authority);
                    if (result == null)
                        Send(resp, 404, Error("Unknown path or missing parameter: " + req.Url.AbsolutePath, "GraphMethodException", 100));
                    else
                        Send(resp, 200, new JObject(new JProperty("data", new JArray(result))).ToString(Newtonsoft.Json.Formatting.None));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                try { Send(resp, 500, Error(ex.Message, "Exception", 1)); } catch { }
            }
        }

        //Answers a Graph call from the data file, or null when the path or its parameter is not known
        static JToken[] Graph(string pPath, Func<string, string> q, string pHost)
        {
            var photos = m_Data["photos"].Children<JObject>();
            var tags = m_Data["tags"].Children<JObject>();
            Func<string, string> personName = id => (string)m_Data["people"].FirstOrDefault(p => (string)p["id"] == id)?["name"] ?? "";
            Func<string[], JToken[]> places = ids => m_Data["places"].Where(p => ids.Contains((string)p["page_id"])).ToArray();
            switch (pPath)
            {
                case "/me/photo_tags":
                    return tags.Where(t => photos.Any(p => (string)p["pid"] == (string)t["pid"] && p["page"] == null))
                        .Select(t => new JObject(new JProperty("pid", t["pid"]), new JProperty("text", personName((string)t["person"])))).ToArray();
                case "/me/albums":
                    return m_Data["albums"].ToArray();
                case "/me/places":
                    return places(photos.Where(p => p["album"] != null).Select(p => (string)p["place_id"]).ToArray());
                case "/me/friends/places":
                    return places(photos.Where(p => tags.Any(t => (string)t["pid"] == (string)p["pid"])).Select(p => (string)p["place_id"]).ToArray());
                case "/search":
                    if (q("type") != "page") return null;
                    return m_Data["pages"].Where(p => ((string)p["name"]).IndexOf(q("q"), StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
                case "/photos":
                    Func<JObject, bool> match;
                    if (q("person") != "")
                        match = p => tags.Any(t => (string)t["pid"] == (string)p["pid"] && string.Equals(personName((string)t["person"]), q("person"), StringComparison.OrdinalIgnoreCase));
                    else if (q("album") != "")
                        match = p => m_Data["albums"].Any(a => (string)a["id"] == (string)p["album"] && string.Equals((string)a["name"], q("album"), StringComparison.OrdinalIgnoreCase));
                    else if (q("page") != "")
                        match = p => (string)p["page"] == q("page");
                    else
                        return null;
                    return photos.Where(match).Select(p => new JObject(
                        new JProperty("pid", p["pid"]),
                        new JProperty("src_small", pHost + "/images/" + p["pid"] + "_s.jpg"),
                        new JProperty("src_big", pHost + "/images/" + p["pid"] + "_n.jpg"),
                        new JProperty("caption", p["caption"]),
                        new JProperty("place_id", p["place_id"]))).ToArray();
            }
            return null;
        }

        //images/{pid}_s.jpg (thumbnail) and images/{pid}_n.jpg (full size) both send the photo's image file
        static void SendImage(HttpListenerResponse resp, string pName)
        {
            int iCut = pName.LastIndexOf('_');
            string sPid = iCut > 0 ? pName.Substring(0, iCut) : "";
            JToken photo = m_Data["photos"].FirstOrDefault(p => (string)p["pid"] == sPid);
            if (photo == null || !pName.EndsWith(".jpg"))
            {
                Send(resp, 404, Error("No such image: " + pName, "GraphMethodException", 100));
                return;
            }
            byte[] bytes = File.ReadAllBytes(Path.Combine(m_DataDir, (string)photo["image"]));
            resp.ContentType = "image/jpeg";
            resp.ContentLength64 = bytes.Length;
            resp.OutputStream.Write(bytes, 0, bytes.Length);
            resp.Close();
        }

        static string Error(string pMessage, string pType, int pCode)
        {
            return new JObject(new JProperty("error", new JObject(new JProperty("message", pMessage), new JProperty("type", pType), new JProperty("code", pCode)))).ToString(Newtonsoft.Json.Formatting.None);
        }

        static void Send(HttpListenerResponse resp, int pStatus, string pBody, string pType = "application/json")
        {
            byte[] bytes = Encoding.UTF8.GetBytes(pBody);
            resp.StatusCode = pStatus;
            resp.ContentType = pType + "; charset=utf-8";
            resp.ContentLength64 = bytes.Length;
            resp.OutputStream.Write(bytes, 0, bytes.Length);
            resp.Close();
        }
    }
}
