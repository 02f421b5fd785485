/*
 * Runs the Facebook OAuth dialog in a full-screen WebView and hands the resulting access token to
 * the home screen. OnCreate builds the dialog URL from modFacebook.AppID and
 * modFacebook.Permissions and loads it. FBWebClient checks the URL of each finished page. When a
 * page's URL carries error_description or access_token, it stores the token in modFacebook.Token,
 * using an empty string on error. It then notifies modCommon.gvarMyHome with FACEBOOK_TOKEN and
 * finishes the activity. FBWebChromeClient mirrors load progress in the activity title.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;

using PhotoMagnetLib;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace PhotoMagnet
{
    [Activity(Label = "Photo Magnet - Facebook Authentication", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard | ConfigChanges.ScreenSize, Icon = "@drawable/icon")]
    public class FBWebViewAuthActivity : Activity
    {
        string url;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // response_type=token asks for the token to come back inside the redirect URL, so no
            // code exchange is needed; the encoded redirect_uri is the page whose URL
            // OnPageFinished later inspects.
            url = string.Format("https://www.facebook.com/dialog/oauth?client_id={0}&redirect_uri=https%3A%2F%2Fwww.facebook.com%2Fconnect%2Flogin_success.html&response_type=token&display=popup&scope={1}", modFacebook.AppID, modFacebook.Permissions);

            WebView webView = new WebView(this);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.SetSupportZoom(true);
            webView.Settings.BuiltInZoomControls = true;
            webView.Settings.LoadWithOverviewMode = true;
            webView.ScrollBarStyle = ScrollbarStyles.OutsideOverlay;
            webView.ScrollbarFadingEnabled = true;
            webView.VerticalScrollBarEnabled = true;
            webView.HorizontalScrollBarEnabled = true;


            // through code set layout of webview,
            // or through axml layout
            webView.SetWebViewClient(new FBWebClient(this));
            // The chrome client only drives the title and progress; the login result is read
            // solely by FBWebClient.
            webView.SetWebChromeClient(new FBWebChromeClient(this));
            // FillParent in both directions makes the WebView cover the whole activity window.
            AddContentView(webView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));
            webView.LoadUrl(url);
        }

        class FBWebClient : WebViewClient
        {
            FBWebViewAuthActivity parentActivity;

            public FBWebClient(FBWebViewAuthActivity parentActivity)
            {
                this.parentActivity = parentActivity;
            }

            /// <summary>
            /// Runs for every page load, so the branches are ordered to skip intermediate dialog
            /// and login pages before looking for a result.
            /// </summary>
            public override void OnPageFinished(WebView view, string URL)
            {
                base.OnPageFinished(view, URL);

                // Dialog and login pages are steps the user is still working through, so nothing
                // happens until the URL moves past them.
                if (URL.Contains("facebook.com/dialog/") || URL.Contains("facebook.com/login.php"))
                {
                    /* Login screen
                     * 
                     */

                }
                else if (URL.Contains("error_description"))
                {
                    // The query value has '+' for spaces, which is replaced before the text is
                    // shown as a toast.
                    modCommon.ShowMessage(new Uri(URL).QueryString("error_description").Replace("+", " "), ToastLength.Long);
                    // An error still ends the login, leaving an empty token for the home screen to
                    // see.
                    LoginFinished(string.Empty);
                }
                else if (URL.Contains("access_token"))
                {
                    string sAccessToken = new Uri(URL).QueryString("access_token");


                    LoginFinished(sAccessToken);
                }
            }

            /// <summary>
            /// Shared exit for success and failure: stores the token, tells the home screen the
            /// task is done, then closes this activity.
            /// </summary>
            private void LoginFinished(string accessToken)
            {
                modFacebook.Token = accessToken;

                modCommon.gvarMyHome.TaskDone(myHome.FACEBOOK_TOKEN, null);

                parentActivity.Finish();
            }
        }

        class FBWebChromeClient : WebChromeClient
        {
            Activity mParentActivity;

            public FBWebChromeClient(Activity parentActivity)
            {
                mParentActivity = parentActivity;
            }


            public override void OnProgressChanged(WebView view, int newProgress)
            {
                // Update the title bar to to show loading progress
                mParentActivity.Title = string.Format("Loading Facebook Login {0}%", newProgress);
                // Window progress runs from 0 to 10000, so the 0–100 percentage is scaled; for
                // example, 45% becomes 4500.
                mParentActivity.SetProgress(newProgress * 100);

                if (newProgress == 100)
                {
                    // Once loading completes, the progress text in the title is replaced by the
                    // page's URL.
                    mParentActivity.Title = view.Url;
                }
            }
        }
    }
}
