/*
 * Fills the course library of the member with mobile 13800000002 with eleven stored files. It then
 * shows FormXJLibrary modally from the test thread while an Answer thread reads the list, presses
 * 下一页 and closes the form. A last check as the other member expects no files and a total of 0.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// The course library lists the signed-in member's stored files a page at a time.
    /// </summary>
    [Collection("AddIn")]
    public class LibraryTests
    {
        private readonly AddInFixture f;

        public LibraryTests(AddInFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void LibraryListsStoredFilesTenToAPage()
        {
            f.OpenNew();
            f.Login("13800000002");
            XJInfo.current().title = "课程库测试";
            Assert.True(XJApi.saveXJInfo(XJInfo.current(), false));
            for (int i = 0; i < 11; i++)
            {
                // Sizes run from 1024 bytes for store0 to 11264 for store10.
                Assert.True(XJApi.saveTalkStore("talk/store" + i + ".pptx", 1024 * (i + 1)));
            }

            int first = 0, second = 0;
            string pageText = "";
            Func<bool> answered = AddInFixture.Answer<FormXJLibrary>(form =>
            {
                ListView list = AddInFixture.All<ListView>(form).Single();
                first = list.Items.Count;
                AddInFixture.Press(form, "下一页");
                second = list.Items.Count;
                pageText = AddInFixture.All<Label>(form).Single(l => l.Text.StartsWith("共")).Text;
                form.Close();
            });
            // ShowDialog blocks this thread until the answer closes the form, so answered() is
            // awaited only afterwards.
            new FormXJLibrary().ShowDialog();
            Assert.True(answered());

            Assert.Equal(10, first);
            Assert.Equal(1, second);
            // The label starting with 共 is the page summary and must mention the total of 11.
            Assert.Contains("11", pageText);

            // Member 13800000001 sees none of the other member's files.
            f.Login("13800000001");
            System.Collections.Generic.List<StoreData> none;
            int total;
            Assert.True(XJApi.getTalkStores(out none, out total, 0, 10));
            Assert.Empty(none);
            Assert.Equal(0, total);
        }
    }
}
