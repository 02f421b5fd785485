using System.IO;
using Xunit;

namespace PhotoMagnet.Tests
{
    // Signing in to Facebook and importing its photos, against the Facebook stand-in
    public class FacebookTests
    {
        /// <summary>
        /// pWebView lets the WebView sign in against a different server from the one that answers
        /// graph calls; null means both are the same server.
        /// </summary>
        static Phone Home(FacebookServer pServer, string pWebView = null, string pArgs = "")
        {
            var phone = new Phone();
            phone.Photo("DCIM/a.jpg", "0=Ann;0=Ben;0=Cid;0=Dee;0=Eli;0=Flo;0=Guy;0=Hop;0=Ike;0=Jay;0=Kai");
            // Serve must run before Start, because Start reads the Env and Args that Serve fills
            // when it launches the shell.
            pServer.Serve(phone, pWebView);
            phone.Start(pArgs);
            return phone;
        }

        [Fact]
        public void SignInKeepsTheTokenAndOpensFacebook()
        {
            using (var server = new FacebookServer())
            using (var phone = Home(server))
            {
                // Picking Facebook Photos signs in through the WebView and lands on the Friends
                // list.
                var screen = phone.Do("menu", "pick Facebook Photos");
                Assert.Contains("== Photo Magnet (Facebook) ==", screen);
                Assert.Contains("Spinner #spType = Friends", screen);
                Assert.Contains("{ic_stat_facebook} \"Alice Brown\"", screen);
                Assert.Contains("{ic_stat_facebook} \"Carol White\"", screen);
                Assert.Contains("\"Family\"", phone.Do("choose spType My Albums"));
            }
        }

        [Fact]
        public void RefusedSignInOrNoNetworkLeaveNoToken()
        {
            using (var server = new FacebookServer("--deny"))
            using (var phone = Home(server))
            {
                // The same error on both picks shows that the refused first attempt left nothing
                // that lets the second one through; the phone stays on the home screen.
                Assert.Contains("toast: Permissions error", phone.Do("menu", "pick Facebook Photos"));
                Assert.Contains("toast: Permissions error", phone.Do("menu", "pick Facebook Photos"));
                Assert.Contains("(myHome)", phone.Screen);
            }
            // --offline goes to the device shell, not the server, so the app finds no network
            // before any sign-in is tried.
            using (var server = new FacebookServer())
            using (var phone = Home(server, pArgs: "--offline"))
                Assert.Contains("toast: No internet connection", phone.Do("menu", "pick Facebook Photos"));
        }

        [Fact]
        public void WrongTokenGetsNoFriends()
        {
            // The copy of the data file swaps the token string everywhere, so the graph server
            // below no longer accepts the token that sign-in produces.
            string data = Path.Combine(Path.GetTempPath(), "fb-" + System.Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(data, File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data/facebook.json")).Replace("PMTESTTOKEN1234", "OTHERTOKEN"));
            // signIn serves only the WebView sign-in page, passed as Home's pWebView, while server
            // answers the app's graph calls from the altered data.
            using (var signIn = new FacebookServer())
            using (var server = new FacebookServer("--data", data))
            using (var phone = Home(server, signIn.Url))
            {
                var screen = phone.Do("menu", "pick Facebook Photos");
                // The Facebook screen still opens, but with no friends listed.
                Assert.Contains("(Facebook)", screen);
                Assert.DoesNotContain("Alice Brown", screen);
            }
            File.Delete(data);
        }

        [Fact]
        public void DownloadedPhotoIsTaggedAndShownAtHome()
        {
            using (var server = new FacebookServer())
            using (var phone = Home(server))
            {
                phone.Do("menu", "pick Facebook Photos");
                // Bob Green has two photos, and the download icon stays hidden until a cell is
                // picked.
                var screen = phone.Do("tap Bob Green");
                Assert.Contains("toast: 2 Photos found.", screen);
                Assert.Contains("ImageView #imgDownload (gone)", screen);
                // The list shows the _s image in a WebView, while the file saved below is the _n
                // one under PhotoMagnet/Facebook.
                Assert.Contains("cell 0: WebView " + server.Url + "/images/100_9001_s.jpg layer=software", screen);
                Assert.Contains("ImageView #imgDownload\n", phone.Do("cell 0"));
                // The download command must answer within a second, and the screen it returns
                // already shows the done toast with no progress line left.
                Assert.True(phone.Timed("tap imgDownload") < 1000, "the screen froze while downloading");
                Assert.Contains("toast: 1 Photos downloaded.", phone.Screen);
                Assert.DoesNotContain("progress:", phone.Screen);
                string file = Path.Combine(phone.Storage, "PhotoMagnet/Facebook/100_9001_n.jpg");
                Assert.True(File.Exists(file));
                screen = phone.Do("back");
                Assert.Contains("(myHome)", screen);
                Assert.Contains("\"Alice Brown :1\"", screen);
                Assert.Contains("\"Bob Green :1\"", screen);
                Assert.Contains("\"Seaside Park :1\"", screen);
                Assert.Equal("At the beach", phone.Sql("select TagValue from Tag where TagID=6 and PhotoID=(select PhotoID from Photo where URL='" + file + "')").Rows[0][0]);
            }
        }

        [Fact]
        public void SignInReadsTheRedirectsKeysByTheirWholeNames()
        {
            var redirect = new System.Uri("https://www.facebook.com/connect/login_success.html#long_lived_access_token=L1&access_token=T2&expires_in=5");
            // The fragment holds long_lived_access_token before access_token. Matching by the
            // whole key name gives T2, where a substring match on access_token would return L1.
            Assert.Equal("T2", redirect.QueryString("access_token"));
        }

        [Fact]
        public void PageSearchRefusesOneCharacterAndFindsPagesByName()
        {
            using (var server = new FacebookServer())
            using (var phone = Home(server))
            {
                phone.Do("menu", "pick Facebook Photos", "choose spType Pages", "type txtSearch j");
                // A one-character search is refused by the search icon.
                Assert.Contains("toast: Invalid search", phone.Do("tap imgSearch"));
                phone.Do("type txtSearch jazz");
                // Pressing enter in the box also runs the search, and must answer within a second.
                Assert.True(phone.Timed("enter txtSearch") < 1000, "the screen froze while searching");
                var screen = phone.Screen;
                Assert.Contains("{ic_action_place} \"City Jazz Band\"", screen);
                Assert.DoesNotContain("Lighthouse", screen);
                phone.Do("tap City Jazz Band", "cell 0", "tap imgDownload");
                // Downloading a page's photo tags it with the page name, as the home chip City
                // Jazz Band :1 shows.
                Assert.Contains("\"City Jazz Band :1\"", phone.Do("back"));
            }
        }
    }
}
