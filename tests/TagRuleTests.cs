/*
 * Tests Photo from PhotoMagnetLib directly, without a phone. It checks how UpdateTag and DeleteTag
 * keep one or many values per tag, and how SavePhoto and ReadPhotoInfo carry the tags through the
 * UserComment in a file's .exif sidecar, read through PhotoProcess.
 */
using System;
using System.IO;
using System.Linq;
using PhotoMagnetLib;
using Xunit;

namespace PhotoMagnet.Tests
{
    // The rules that every job rests on: how a photo holds its tags, and how they travel in its EXIF UserComment
    public class TagRuleTests
    {
        /// <summary>
        /// Lists each tag as "id value", with the ENUM_Tag key cast to its number.
        /// </summary>
        static string[] Tags(Photo pPhoto) { return pPhoto.Tags.Select(t => (int)t.Key + " " + t.Value).ToArray(); }

        [Fact]
        public void PeopleAreManyOtherTagsOneAndEmptyRemoves()
        {
            var photo = new Photo();
            photo.UpdateTag(ENUM_Tag.People, "Alice");
            photo.UpdateTag(ENUM_Tag.Person, "Bob");
            photo.UpdateTag(ENUM_Tag.Name, "Alice");
            photo.UpdateTag(ENUM_Tag.Place, "Park");
            photo.UpdateTag(ENUM_Tag.Location, "Beach");
            photo.UpdateTag(ENUM_Tag.Email, "bob@example.com");
            photo.UpdateTag(ENUM_Tag.Email, " ");
            photo.DeleteTag(ENUM_Tag.People, "Alice");
            // The expected result puts Person's Bob under tag 0 with People. Alice is gone after
            // one DeleteTag although she was added twice. Location's Beach replaces Place's Park
            // under tag 2, and the blank Email removes the one set before.
            Assert.Equal(new[] { "0 Bob", "2 Beach" }, Tags(photo));
        }

        [Fact]
        public void TagsTravelInThePhotosUserComment()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            try
            {
                // ReadPhotoInfo and SavePhoto go through the static MyPhotoInterface, so it is set
                // first.
                Photo.MyPhotoInterface = new PhotoProcess();
                Assert.Empty(Photo.ReadPhotoInfo(file).Tags);
                var photo = new Photo { URL = file };
                photo.UpdateTag(ENUM_Tag.People, "Smith; Jr");
                photo.UpdateTag(ENUM_Tag.People, "Ann=Marie");
                photo.UpdateTag(ENUM_Tag.Weburl, "http://example.com/?a=1&b=2");
                Assert.True(photo.SavePhoto());
                Assert.False(Photo.WritingPhoto);
                // Values with ;, =, & and ? must come back unchanged. WritingPhoto is already
                // false once SavePhoto returns.
                Assert.Equal(Tags(photo), Tags(Photo.ReadPhotoInfo(file)));

                File.WriteAllText(file + ".exif", "UserComment=taken by a camera");
                // A comment not in tag form yields no tags, but the photo still gets its URL.
                var other = Photo.ReadPhotoInfo(file);
                Assert.Empty(other.Tags);
                Assert.Equal(file, other.URL);
            }
            finally
            {
                File.Delete(file);
                File.Delete(file + ".exif");
            }
        }
    }
}
