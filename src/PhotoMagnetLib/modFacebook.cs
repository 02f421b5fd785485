// Facebook access for Photo Magnet: Graph API calls (JSON over HTTP with the signed-in token) turned into DataTables
// for the Facebook screens. Base address from FACEBOOK_GRAPH_URL (stubs/FacebookServer stands in for Facebook in dev/tests).
using System;
using System.Data;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace PhotoMagnetLib
{
    public enum ENUM_FBTables { Photo_Tag, User, Page, Album }
    public enum ENUM_SearchTypes { Page }

    public static class modFacebook
    {
        public static string AppID = "photomagnet";
        public static string Permissions = "user_photos,friends_photos";
        public static string Token = "";
        public static DataSet m_dsFacebook = new DataSet();
        static readonly string[] m_PhotoColumns = { "pid", "src_small", "src_big", "caption", "place_id" };
        static readonly string[] m_PageColumns = { "page_id", "name" };

        //Fetched on the first call and kept in m_dsFacebook; a failed fetch is not kept, so it is tried again
        public static DataTable ToFBTable(ENUM_FBTables pTable)
        {
            string sName = pTable.ToString();
            lock (m_dsFacebook)
            {
                if (m_dsFacebook.Tables.Contains(sName))
                    return m_dsFacebook.Tables[sName];
                bool bOK;
                DataTable dt;
                switch (pTable)
                {
                    case ENUM_FBTables.Photo_Tag: dt = Graph("/me/photo_tags", new[] { "pid", "text" }, out bOK); break;
                    case ENUM_FBTables.Album: dt = Graph("/me/albums", new[] { "name" }, out bOK); break;
                    case ENUM_FBTables.User: dt = Graph("/me/friends/places", m_PageColumns, out bOK); break;
                    default: dt = Graph("/me/places", m_PageColumns, out bOK); break;
                }
                dt.TableName = sName;
                if (bOK)
                    m_dsFacebook.Tables.Add(dt);
                return dt;
            }
        }

        public static DataTable Search(ENUM_SearchTypes pType, string pText)
        {
            return Graph("/search?type=" + pType.ToString().ToLower() + "&q=" + Uri.EscapeDataString(pText ?? ""), m_PageColumns, out _);
        }

        public static DataTable FriendPhotos(string pFriendName)
        {
            return Graph("/photos?person=" + Uri.EscapeDataString(pFriendName ?? ""), m_PhotoColumns, out _);
        }

        public static DataTable AlbumPhotos(string pAlbumName)
        {
            return Graph("/photos?album=" + Uri.EscapeDataString(pAlbumName ?? ""), m_PhotoColumns, out _);
        }

        public static DataTable PhotosFromID(string pPageId)
        {
            return Graph("/photos?page=" + Uri.EscapeDataString(pPageId ?? ""), m_PhotoColumns, out _);
        }

        //GET {FACEBOOK_GRAPH_URL}{pPath}&access_token=..; {"data":[{...}]} -> string columns pColumns, in that order.
        //Never throws (callers run it inside BeginInvoke): on failure logs and returns the empty table.
        static DataTable Graph(string pPath, string[] pColumns, out bool pOK)
        {
            DataTable dt = new DataTable();
            foreach (string sCol in pColumns)
                dt.Columns.Add(sCol, typeof(string));
            pOK = false;
            try
            {
                string sBase = (Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL") ?? "https://graph.facebook.com").TrimEnd('/');
                string sUrl = sBase + pPath + (pPath.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(Token ?? "");
                using (WebClient wc = new WebClient { Encoding = Encoding.UTF8 })
                {
                    foreach (JToken item in (JArray)JObject.Parse(wc.DownloadString(sUrl))["data"])
                    {
                        DataRow row = dt.NewRow();
                        foreach (string sCol in pColumns)
                        {
                            JToken v = item[sCol];
                            row[sCol] = v == null || v.Type == JTokenType.Null ? "" : v.ToString();
                        }
                        dt.Rows.Add(row);
                    }
                }
                pOK = true;
            }
            catch (Exception ex)
            {
                //A refused token (400/401) is dropped, so the home screen asks to sign in again
                HttpWebResponse resp = (ex as WebException)?.Response as HttpWebResponse;
                if (resp != null && (resp.StatusCode == HttpStatusCode.BadRequest || resp.StatusCode == HttpStatusCode.Unauthorized))
                    Token = "";
                dt.Rows.Clear();
                modExtensions.LogIt(ex);
            }
            return dt;
        }
    }
}
