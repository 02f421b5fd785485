/*
 * Tests the background photo watcher. After start it records new files in the Changes table and
 * posts a notification, and a later Refresh Screen applies a deletion and clears Changes.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace PhotoMagnet.Tests
{
    // The photo watcher
    public class WatcherTests
    {
        [Fact]
        public void NewPhotoNotifiesAndDeletedPhotoLeavesAtTheNextScan()
        {
            using (var phone = new Phone())
            {
                // Eleven tags across the two photos take the app straight to home.
                phone.Photo("DCIM/a.jpg", "0=Alice;0=Bob;0=Carol;0=Dan;0=Eve;0=Fay");
                string gone = phone.Photo("DCIM/b.jpg", "0=Gil;0=Hal;0=Ian;0=Jo;0=Kim");
                Assert.Contains("(myHome)", phone.Start());
                phone.Photo("DCIM/tagged.jpg", "0=Alice", pNew: true);
                phone.Photo("DCIM/new.jpg", pNew: true);
                Assert.Contains("notification: New Photo Added - Tap to tag people and event", phone.WaitFor("notification"));
                // Only the untagged new.jpg gets a change 8 row and the notification; tagged.jpg,
                // which carries a tag, does not.
                Assert.Equal(new[] { phone.Storage + "/DCIM/new.jpg" }, phone.Sql("select url from Changes where change=8").Rows.Cast<DataRow>().Select(r => r[0]));
                // Opening the notification shows new.jpg in the viewer with nothing tagged and
                // empties Changes.
                var screen = phone.Do("notification");
                Assert.Contains("ImageView #imgPhoto <new.jpg>", screen);
                Assert.Contains("No information available. Tap here to add.", screen);
                Assert.DoesNotContain("notification:", screen);
                Assert.Equal(0, phone.Sql("select * from Changes").Rows.Count);

                File.Delete(gone);
                // Waits up to five seconds, 50 checks 100 ms apart, for the watcher's change 512
                // row for the deleted file.
                for (int i = 0; i < 50 && phone.Sql("select * from Changes where change=512").Rows.Count == 0; i++) Thread.Sleep(100);
                // Refresh removes b.jpg's Photo row and its people chips, and Changes is empty
                // again.
                phone.Do("back", "menu", "pick Refresh Screen");
                Assert.Equal(0, phone.Sql("select * from Changes").Rows.Count);
                Assert.Equal(0, phone.Sql("select * from Photo where URL='" + gone + "'").Rows.Count);
                Assert.DoesNotContain("Gil", phone.Screen);
            }
        }
    }
}
