/*
 * Tests the single-photo viewer, the details editor and intents from other apps through a Phone
 * whose three photos are listed newest first: c.jpg, b.jpg, a.jpg. Checks go to the screen text,
 * sent intents and results, the clipboard, and the Tag and Photo tables.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace PhotoMagnet.Tests
{
    // The viewer, photo details, other apps opening photos, the picker
    public class ViewerTests
    {
        static Phone Home()
        {
            // Eleven tags in all, seven on a.jpg and four on b.jpg, so the app starts on home;
            // c.jpg has no comment and so no tags.
            return Phone.Started("0=Alice;6=Sunset;0=Carol;0=Dan;0=Eve;0=Fay;0=Gil", "0=Bob;5=bob@example.com;8=http://example.com;4=555 1234", null);
        }

        static string Uri(Phone pPhone, string pFile)
        {
            // Builds a media content URI from the photo's PhotoID in the app's table, taking the
            // first row whose URL ends in the name.
            return "content://media/external/images/media/" + pPhone.Sql("select PhotoID from Photo where URL like '%" + pFile + "'").Rows[0][0];
        }

        [Fact]
        public void ViewerShowsTagsSwipesAndSavesEdits()
        {
            using (var phone = Home())
            {
                // cell 1 is b.jpg; its email chip shows in ForestGreen, and the edit icon stays
                // hidden until imgMenu is tapped.
                var screen = phone.Do("cell 1");
                Assert.Contains("toast: Tip: Double tap photo to view in gallary", screen);
                Assert.Contains("ImageView #imgPhoto <b.jpg>", screen);
                Assert.Contains("{Stamp_ForestGreen} \"bob@example.com\"", screen);
                Assert.Contains("ImageView #imgEdit (gone)", screen);
                // Swiping left moves to the older a.jpg, whose tag 6 becomes the title rather than
                // a chip.
                screen = phone.Do("swipe left imgPhoto");
                Assert.Contains("ImageView #imgPhoto <a.jpg>", screen);
                Assert.Contains("TextView #lblTitle \"Sunset\"", screen);
                Assert.DoesNotContain("\"Sunset\" {", screen);
                Assert.Contains("ImageView #imgEdit\n", phone.Do("tap imgMenu"));
                Assert.Contains("sent: android.intent.action.VIEW image/jpeg file://" + phone.Storage + "/DCIM/a.jpg", phone.Do("double imgPhoto"));
                Assert.Contains("sent: chooser \"Share via\": android.intent.action.SEND image/jpeg", phone.Do("tap imgShare"));
                phone.Do("tap imgEdit", "type \"Type Place\" Beach");
                screen = phone.Do("tap Apply");
                Assert.Contains("{Stamp_BlueLight} \"Beach\"", screen);
                // Only a.jpg's new Place row has TagID 2, so the first row is Beach.
                Assert.Equal("Beach", phone.Sql("select TagValue from Tag where TagID=2").Rows[0][0]);
                screen = phone.Do("back", "cell 0");
                // c.jpg has no tags, so it shows the add prompt; a Date typed there appears as a
                // GoldenRod chip.
                Assert.Contains("No information available. Tap here to add.", screen);
                phone.Do("tap \"No information available. Tap here to add.\"", "type \"Type Date\" 2024");
                Assert.Contains("{Stamp_GoldenRod} \"2024\"", phone.Do("tap Apply"));
            }
        }

        [Fact]
        public void TappingATagMailsBrowsesOrCopiesThePhone()
        {
            using (var phone = Home())
            {
                phone.Do("cell 1");
                // Each kind of tag acts differently when tapped: an email opens a mail chooser, a
                // URL opens a browser view, and a phone number is copied with a toast.
                Assert.Contains("sent: chooser \"Choose an Email client :\": android.intent.action.SENDTO message/rfc822 mailto:bob@example.com", phone.Do("tap bob@example.com"));
                Assert.Contains("sent: android.intent.action.VIEW http://example.com", phone.Do("tap http://example.com"));
                var screen = phone.Do("tap \"555 1234\"");
                Assert.Contains("toast: Phone number copied.", screen);
                Assert.Contains("clipboard: 555 1234", screen);
            }
        }

        [Fact]
        public void DetailsRefuseInvalidInputAndCancelDiscards()
        {
            using (var phone = Home())
            {
                // cell 0 is c.jpg, and the phone field suggests b.jpg's number.
                phone.Do("cell 0", "tap imgMenu", "tap imgEdit");
                Assert.Contains("suggestions: 555 1234", phone.Do("type \"Type Phone\" 55"));
                // Add with an empty person field is refused.
                Assert.Contains("toast: Invalid Person name", phone.Do("tap Add"));
                phone.Do("type \"Type Phone\" call me", "type \"Type Email\" bob@", "type \"Type URL\" not a url");
                // All three bad fields are named in one toast, and the screen stays on details.
                Assert.Contains("toast: Invalid Phone  Invalid email  Invalid URL", phone.Do("tap Apply"));
                Assert.Contains("(PhotoDetails)", phone.Screen);
                phone.Do("type \"Add Person\" Gus", "tap Add");
                // Cancel drops Gus and back drops the address, so neither value reaches the Tag
                // table.
                Assert.Contains("No information available.", phone.Do("tap Cancel"));
                Assert.Contains("No information available.", phone.Do("tap imgEdit", "type \"Type Address\" Home", "back"));
                Assert.Equal(0, phone.Sql("select * from Tag where TagValue in ('Gus', 'Home')").Rows.Count);
            }
        }

        [Fact]
        public void OtherAppsOpenPhotosInTheViewer()
        {
            using (var phone = Home())
            {
                phone.Do("back");
                // A plain file path opens the viewer on b.jpg with its tags.
                var screen = phone.Do("intent view " + phone.Storage + "/DCIM/b.jpg");
                Assert.Contains("ImageView #imgPhoto <b.jpg>", screen);
                Assert.Contains("\"bob@example.com\"", screen);
                screen = phone.Do("back", "intent send " + Uri(phone, "c.jpg") + " " + Uri(phone, "a.jpg"));
                Assert.Contains("ImageView #imgPhoto <c.jpg>", screen);
                // Sending c.jpg and a.jpg opens c.jpg, and swiping left reaches a.jpg, the other
                // sent photo, not b.jpg, which follows c.jpg on home.
                Assert.Contains("TextView #lblTitle \"Sunset\"", phone.Do("swipe left imgPhoto"));
                Assert.Contains("ImageView #imgPhoto <b.jpg>", phone.Do("back", "intent send " + Uri(phone, "b.jpg")));
            }
        }

        [Fact]
        public void PickerReturnsTheTappedPhotoOrCanceled()
        {
            using (var phone = Home())
            {
                phone.Do("back");
                // A pick intent opens home. Tapping cell 2, a.jpg, returns Ok with its content URI
                // and sends the app to the background; back from getcontent returns Canceled.
                Assert.Contains("(myHome)", phone.Do("intent pick"));
                var screen = phone.Do("cell 2");
                Assert.Contains("(Photo Magnet is in the background)", screen);
                Assert.Contains("result: Ok " + Uri(phone, "a.jpg"), screen);
                Assert.Contains("result: Canceled", phone.Do("intent getcontent", "back"));
            }
        }
    }
}
