using System.Linq;
using Xunit;

namespace PhotoMagnet.Tests
{
    public class WizardTests
    {
        [Fact]
        public void FirstStartScansPhotosWithTheirTags()
        {
            using (var phone = new Phone())
            {
                phone.Photo("DCIM/party.jpg", "0=Alice;1=Birthday");
                phone.Photo("DCIM/beach.jpg");
                var screen = phone.Start();
                Assert.Contains("== Photo Magnet (Wizard) ==", screen);
                Assert.Contains("\"My \"", screen);
                Assert.Equal(2, phone.Sql("select * from Photo").Rows.Count);
                Assert.Equal(new[] { "0 Alice", "1 Birthday" }, phone.Sql("select TagID, TagValue from Tag").Rows.Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1]).OrderBy(s => s));
            }
        }
    }
}
