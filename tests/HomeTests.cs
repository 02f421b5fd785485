/*
 * Tests the home screen through a Phone started with a.jpg, b.jpg and c.jpg, dated oldest to
 * newest, so the grid lists c.jpg at cell 0, b.jpg at cell 1 and a.jpg at cell 2. Tests tap chips,
 * use the search box and menu items, then check the screen text, the Tag and Photo tables through
 * Sql, and the files and .exif sidecars in the phone's storage.
 */
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace PhotoMagnet.Tests
{
    // Browsing the home screen and its menu
    public class HomeTests
    {
        //eleven tags: the app opens the home screen at once
        static Phone Home()
        {
            // Alice, Bob and Park each appear on two photos, so their chips start at :2.
            return Phone.Started("0=Alice;1=Party", "0=Alice;0=Bob;2=Park", "0=Bob;2=Park;0=Carol;0=Dan;0=Eve;0=Fay");
        }

        /// <summary>
        /// Joins "TagID value" pairs in TagID then value order, e.g. "0 Alice,1 Party" for a.jpg,
        /// and gives an empty string when the photo has no tags or no Photo row. The LIKE pattern
        /// matches any URL ending in the name.
        /// </summary>
        static string Tags(Phone pPhone, string pFile)
        {
            return string.Join(",", pPhone.Sql("select TagID, TagValue from Tag where PhotoID in (select PhotoID from Photo where URL like '%" + pFile + "') order by TagID, TagValue")
                .Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]));
        }

        [Fact]
        public void ChipsFilterPhotosThatHaveAllOfThem()
        {
            using (var phone = Home())
            {
                Assert.Contains("toast: 3 Photos displayed.", phone.Screen);
                Assert.Contains("{Stamp_Apricot} \"Alice :2\"", phone.Screen);
                Assert.Contains("{Stamp_BlueLight} \"Park :2\"", phone.Screen);
                // Tapping Alice keeps a.jpg and b.jpg. The selected chip loses its count, and Park
                // now counts only b.jpg, so tapping Park :1 narrows the grid to that one photo.
                var screen = phone.Do("tap \"Alice :2\"");
                Assert.Contains("toast: 2 Photos displayed.", screen);
                Assert.Contains("{Stamp_Apricot} \"Alice\"", screen);
                screen = phone.Do("tap \"Park :1\"");
                Assert.Contains("toast: 1 Photos displayed.", screen);
                Assert.Contains("cell 0: ImageView <b.jpg>", screen);
                Assert.DoesNotContain("cell 1", screen);
                // back drops the last chip picked, and tapping the selected Alice chip clears the
                // filter.
                Assert.Contains("toast: 2 Photos displayed.", phone.Do("back"));
                Assert.Contains("toast: 3 Photos displayed.", phone.Do("tap Alice"));
                // cell 2 is a.jpg, the oldest, and opens it in the gallery screen.
                Assert.Contains("== Photo Magnet (PhotoGallery) ==", phone.Do("cell 2"));
                Assert.Contains("ImageView #imgPhoto <a.jpg>", phone.Screen);
            }
        }

        [Fact]
        public void SearchBoxAppliesThePickedChip()
        {
            using (var phone = Home())
            {
                //the chip shown last: chips of equal count have no fixed order
                string chips = phone.Screen.Substring(0, phone.Screen.IndexOf("#gvPhotos"));
                // For a last chip {Stamp_Apricot} "Alice :2", the text after } " up to the next
                // quote is Alice :2, giving name Alice and the count 2 for the toast.
                string last = chips.Substring(chips.LastIndexOf("} \"") + 3).Split('"')[0];
                string name = last.Split(':')[0].Trim();
                Assert.Contains("suggestions: " + last, phone.Do("type Search " + name));
                var screen = phone.Do("pick " + last);
                // Only the text above #pnlAvailable is checked, where the picked chip shows by
                // name without its count.
                Assert.Contains("\"" + name + "\"", screen.Substring(0, screen.IndexOf("#pnlAvailable")));
                Assert.Contains("toast: " + last.Split(':')[1] + " Photos displayed.", screen);
            }
        }

        [Fact]
        public void EditSelectedSavesTheDetailsIntoEveryPhoto()
        {
            using (var phone = Home())
            {
                // longcell 0 picks c.jpg and turns on multiselect, and cell 1 adds b.jpg, so the
                // menu offers to edit both.
                phone.Do("longcell 0", "cell 1", "menu");
                Assert.Contains("Multiselect OFF | Edit Selected 2 Photos", phone.Screen);
                var details = phone.Do("pick Edit Selected 2 Photos");
                Assert.Contains("(PhotoDetails)", details);
                Assert.Contains("CheckBox \"Bob\" [ ]", details);
                Assert.Contains("AutoCompleteTextView \"Park\"", details);
                // The address and Gus go to both photos, and tapping Bob takes Bob off both. Each
                // photo keeps its own other people and the shared Park, while a.jpg, not selected,
                // is untouched.
                phone.Do("type \"Type Address\" Main Street", "type \"Add Person\" Gus", "tap Add", "tap Bob");
                // Apply must answer within two seconds, with the home screen back and no progress
                // line.
                Assert.True(phone.Timed("tap Apply") < 2000, "the screen froze while saving");
                Assert.Contains("toast: 3 Photos displayed.", phone.Screen);
                Assert.DoesNotContain("progress:", phone.Screen);
                Assert.Equal("0 Carol,0 Dan,0 Eve,0 Fay,0 Gus,2 Park,3 Main Street", Tags(phone, "c.jpg"));
                Assert.Equal("0 Alice,0 Gus,2 Park,3 Main Street", Tags(phone, "b.jpg"));
                Assert.Equal("0 Alice,1 Party", Tags(phone, "a.jpg"));
                // The sidecar holds the whole comment escaped by EscapeDataString, and the value
                // inside it was already escaped, so the space shows as %2520.
                Assert.Contains("3%3DMain%2520Street", File.ReadAllText(Path.Combine(phone.Storage, "DCIM/b.jpg.exif")));
            }
        }

        [Fact]
        public void AddPhotosGivesChosenPhotosTheFilterTags()
        {
            using (var phone = Home())
            {
                // With the Bob filter on, b.jpg and c.jpg are shown, and the Add Photos box lists
                // only the photo outside the filter, a.jpg.
                phone.Do("tap \"Bob :2\"", "menu");
                var box = phone.Do("pick Add Photos");
                Assert.Contains("cell 0: ImageView <a.jpg>", box);
                Assert.DoesNotContain("cell 1", box);
                phone.Do("cell 0");
                Assert.True(phone.Timed("tap Done") < 2000, "the screen froze while saving");
                Assert.Contains("toast: 3 Photos displayed.", phone.Screen);
                Assert.DoesNotContain("progress:", phone.Screen);
                // Done gives a.jpg the filter tag Bob and keeps its own tags, so all three photos
                // now pass the filter.
                Assert.Equal("0 Alice,0 Bob,1 Party", Tags(phone, "a.jpg"));
            }
        }

        [Fact]
        public void DeletePhotosDeletesFilesOrErasesTheirTags()
        {
            using (var phone = Home())
            {
                // longcell 0 is c.jpg, and Delete Photos removes its file, its Photo row and its
                // tags.
                phone.Do("longcell 0", "menu", "pick Delete Photos");
                Assert.Contains("[Cancel] [Delete Photos] [Erase Information only]", phone.Screen);
                Assert.Contains("toast: 1 Photos Deleted.", phone.Do("click Delete Photos"));
                Assert.False(File.Exists(Path.Combine(phone.Storage, "DCIM/c.jpg")));
                Assert.Equal(2, phone.Sql("select * from Photo").Rows.Count);
                Assert.Equal("", Tags(phone, "c.jpg"));
                // cell 0 is now b.jpg; Erase Information only keeps the file but leaves it no
                // tags.
                phone.Do("longcell 0", "menu", "pick Delete Photos");
                Assert.Contains("toast: Information erased.", phone.Do("click Erase Information only"));
                Assert.True(File.Exists(Path.Combine(phone.Storage, "DCIM/b.jpg")));
                Assert.Equal("", Tags(phone, "b.jpg"));
            }
        }

        [Fact]
        public void RefreshScansOnlyNewPhotosAndResetReadsAllAgain()
        {
            using (var phone = Home())
            {
                // a.jpg's sidecar is rewritten, but its file date stays in 2020, while new.jpg is
                // dated now. Refresh Screen reads only new.jpg, so Yan appears and Zoe does not.
                File.WriteAllText(Path.Combine(phone.Storage, "DCIM/a.jpg.exif"), "UserComment=0%3DZoe");
                System.Threading.Thread.Sleep(1100);
                phone.Photo("Pictures/new.jpg", "0=Yan", pNew: true);
                var screen = phone.Do("menu", "pick Refresh Screen");
                Assert.Contains("toast: 4 Photos displayed.", screen);
                Assert.Contains("\"Yan :1\"", screen);
                Assert.DoesNotContain("Zoe", screen);
                phone.Do("menu", "pick Reset Application");
                Assert.Contains("Do you want Clear data and read all photos again? [No] [Yes]", phone.Screen);
                // Reset rereads every photo, so a.jpg's new comment replaces Party with Zoe.
                screen = phone.Do("click Yes");
                Assert.Contains("\"Zoe :1\"", screen);
                Assert.DoesNotContain("Party", screen);
            }
        }

        [Fact]
        public void ShareAndAboutSendIntentsToOtherApps()
        {
            using (var phone = Home())
            {
                var screen = phone.Do("menu", "pick Multiselect ON", "cell 0", "cell 1", "menu", "pick Share Selected Photos");
                // The share intent lists the files in the order picked, c.jpg then b.jpg, as file
                // URIs under the phone's storage.
                Assert.Contains("sent: chooser \"Share via\": android.intent.action.SEND_MULTIPLE image/jpeg android.intent.extra.STREAM=[file://" + phone.Storage + "/DCIM/c.jpg, file://" + phone.Storage + "/DCIM/b.jpg]", screen);
                Assert.Contains("dialog: \"About Photo Magnet\"", phone.Do("menu", "pick About"));
                Assert.Contains("sent: android.intent.action.VIEW https://play.google.com/store/apps/developer?id=Sample+Studio", phone.Do("click Yes"));
                // Turning multiselect off removes the GreenYellow marking from the screen.
                Assert.DoesNotContain("GreenYellow", phone.Do("menu", "pick Multiselect OFF"));
            }
        }

        [Fact]
        public void WizardFromTheMenuRefreshesHomeOnBack()
        {
            using (var phone = Home())
            {
                var wizard = phone.Do("menu", "pick Photo Wizard");
                // Opened from the menu, the wizard hides its Home link.
                Assert.Contains("TextView #lblHome \"Home\" (gone)", wizard);
                // The first Done returns from the photo box after cell 0 is picked, and the second
                // writes the Place tag, so back on home the Lake chip counts one photo.
                phone.Do("choose spType Places", "type \"e.g. office, city\" Lake", "tap \"0 Photos\"", "cell 0", "tap Done", "tap Done");
                Assert.Contains("{Stamp_BlueLight} \"Lake :1\"", phone.Do("back"));
            }
        }
    }
}
