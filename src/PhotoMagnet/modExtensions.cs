/*
 * Extension helpers: exceptions show as a long toast, Unix seconds convert to and from DateTime,
 * TextViews get underlined label styling, and a key's value is read from a Uri's query or
 * fragment.
 */
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Views;
using Android.Widget;
using Java.Lang.Reflect;
using Java.Net;
using Org.Json;
using PhotoMagnetLib;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Android.Graphics.Drawables;

namespace PhotoMagnet
{
    public static class modExtensions
    {
//Need some base level extensions for this project
        public static void LogIt(this Exception ex, bool pWriteLog = true)
        {
            // Only the message is shown; pWriteLog is never read.
            modCommon.ShowMessage(ex.Message, ToastLength.Long);
        }

        #region Time

        public static DateTime FromUnixTime(this Int64 unixTime)
        {
            DateTime baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The result is UTC; for example, 86400 seconds gives the epoch plus one day.
            return baseDateTime.AddSeconds(unixTime);
        }

        public static Int64 ToUnixTime(this DateTime date)
        {
            DateTime baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Local times are converted to UTC first. Convert.ToInt64 rounds fractional seconds to
            // the nearest even whole number, so 1.5 becomes 2 and 2.5 also becomes 2.
            return Convert.ToInt64((date.ToUniversalTime() - baseDateTime).TotalSeconds);
        }

        #endregion

        #region Format

        public static void UnderLine(this TextView tv)
        {
            // OR-ing the flag keeps any paint flags already set.
            tv.PaintFlags = tv.PaintFlags | global::Android.Graphics.PaintFlags.UnderlineText;
        }

        public static void AsLabel(this TextView tv, bool pUnderLine = true)
        {
            tv.SetBackgroundResource(Resource.Drawable.label_textview);
            tv.SetTextColor(Color.Silver);
            if (pUnderLine) tv.UnderLine();
        }
        public static string QueryString(this System.Uri URL, string QueryKey)
        {
            // When the query is empty the fragment is used, so a URL ending in #a=1&b=2 gives "2"
            // for key b.
            var strQuery = String.IsNullOrEmpty(URL.Query) ? URL.Fragment : URL.Query;
            string[] arrQueries = strQuery.Replace("?", "").Replace("#", "").Split("&".ToCharArray());
            foreach (string str in arrQueries)
            {
                // Matching on "key=" stops "id" from matching "uid=5". The first matching pair
                // wins, values are returned without URL decoding, and a missing key returns "".
                if (str.StartsWith(QueryKey + "="))
                {
                    return str.Substring(QueryKey.Length + 1);
                }
            }
            return "";
        }
        #endregion
    }
}
