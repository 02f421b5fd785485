/*
 * Tests first start, when few tags send the app to the wizard instead of home. It covers the first
 * scan into the Photo and Tag tables, writing a wizard tag into chosen photos and their .exif
 * sidecars, the wizard's refusals, and leaving it by the Home link or back.
 */
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace PhotoMagnet.Tests
{
    // First start and the wizard
    public class WizardTests
    {
        /// <summary>
        /// Lists "TagID value" strings sorted, for all rows by default or for the given SQL
        /// condition.
        /// </summary>
        static string[] Tags(Phone pPhone, string pWhere = "1=1")
        {
            return pPhone.Sql("select TagID, TagValue from Tag where " + pWhere).Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).OrderBy(s => s).ToArray();
        }

        [Fact]
        public void FirstStartScansPhotosWithTheirTags()
        {
            using (var phone = new Phone())
            {
                phone.Photo("DCIM/party.jpg", "0=Alice;1=Birthday");
                phone.Photo("DCIM/beach.jpg");
                // With two photos and two tags the app opens the wizard, yet both photos and
                // party.jpg's tags are already stored.
                var screen = phone.Start();
                Assert.Contains("== Photo Magnet (Wizard) ==", screen);
                Assert.Contains("[4] TextView \"My \"", screen);
                Assert.Contains("\" of mine in my Mobile/Tablet\"", screen);
                Assert.Equal(2, phone.Sql("select * from Photo").Rows.Count);
                Assert.Equal(new[] { "0 Alice", "1 Birthday" }, Tags(phone));
            }
        }

        [Fact]
        public void WizardWritesTheTagIntoEveryChosenPhoto()
        {
            using (var phone = new Phone())
            {
                string picnic = phone.Photo("DCIM/picnic.jpg");
                phone.Photo("Pictures/cat.jpg");
                phone.Start();
                // Choosing Events, a name and then the 0 Photos count opens the photo box, whose
                // menu filters by folder.
                phone.Do("choose spType Events", "type \"Birthday, Picnic etc.\" Picnic", "tap \"0 Photos\"", "tap imgMenu");
                Assert.Contains("menu: All Photos | Pictures | DCIM", phone.Screen);
                // Picking DCIM leaves out Pictures/cat.jpg.
                var box = phone.Do("pick DCIM");
                Assert.Contains("cell 0: ImageView <picnic.jpg>", box);
                Assert.DoesNotContain("cat.jpg", box);
                Assert.Contains("\"1 Photos Selected.\"", phone.Do("cell 0"));
                // The first Done returns with the count at 1 Photos.
                Assert.Contains("\"1 Photos\"", phone.Do("tap Done"));
                // The second Done must write within two seconds. It resets the count to 0 Photos
                // and leaves tag 1 Picnic in the table and in picnic.jpg's sidecar.
                Assert.True(phone.Timed("tap Done") < 2000, "the screen froze while saving");
                var screen = phone.Screen;
                Assert.DoesNotContain("progress:", screen);
                Assert.Contains("toast: Changes written.", screen);
                Assert.Contains("\"0 Photos\"", screen);
                Assert.Equal(new[] { "1 Picnic" }, Tags(phone));
                Assert.Contains("UserComment=1%3DPicnic", File.ReadAllText(picnic + ".exif"));
            }
        }

        [Fact]
        public void WizardRefusesAShortNameAndNoPhotos()
        {
            using (var phone = new Phone())
            {
                phone.Photo("DCIM/a.jpg");
                phone.Start();
                // A one-letter name is refused even with a photo chosen.
                phone.Do("tap \"0 Photos\"", "cell 0", "tap Done", "type \"Type Name\" B");
                Assert.Contains("toast: Enter valid name", phone.Do("tap Done"));
                // tap 1 Photos reopens the box with a.jpg still chosen, so cell 0 unchooses it,
                // Done with none is refused, and nothing is written.
                phone.Do("type \"Type Name\" Bob", "tap \"1 Photos\"", "cell 0", "tap Done");
                Assert.Contains("toast: No photos selected", phone.Do("tap Done"));
                Assert.Empty(Tags(phone));
            }
        }

        [Fact]
        public void HomeLinkAsksWhenFewTagsAndBackOnFirstRunGoesHome()
        {
            using (var phone = new Phone())
            {
                phone.Photo("DCIM/a.jpg", "0=Alice");
                phone.Start();
                // With one tag, the Home link asks first: No stays in the wizard and Yes goes
                // home.
                Assert.Contains("Do you still want to ignore this? [No] [Yes]", phone.Do("tap Home"));
                Assert.Contains("(Wizard)", phone.Do("click No"));
                Assert.Contains("(myHome)", phone.Do("tap Home", "click Yes"));
            }
            using (var phone = new Phone())
            {
                phone.Photo("DCIM/a.jpg", "0=Alice;0=Bob;0=Carol;0=Dan;0=Eve;0=Fay");
                phone.Start();
                // Six tags still open the wizard, which back leaves for home on first run.
                Assert.Contains("\"Alice :1\"", phone.Do("back"));
                phone.Photo("DCIM/new.jpg", pNew: true);
                // The watcher then notifies the new photo.
                Assert.Contains("notification: New Photo Added", phone.WaitFor("notification"));
            }
        }
    }
}
