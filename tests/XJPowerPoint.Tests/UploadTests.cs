/*
 * Drives the add-in's ribbon handlers and server API against real PowerPoint presentations to
 * check uploading, mobile recording and the course's image-list rules. Each test builds a saved
 * course with course(). It then either fires a ribbon handler through click(), with
 * AddInFixture.Answer callbacks answering the dialogs that handler opens, or edits the image list
 * and saves it to the server directly. serverImages() reads back the server's copy so it can be
 * compared with the local list. The AddIn collection makes all tests share one AddInFixture and
 * keeps them from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// 上传/更新 and 手机录音, and the image-list rules they rest on.
    /// </summary>
    [Collection("AddIn")]
    public class UploadTests
    {
        private readonly AddInFixture f;

        public UploadTests(AddInFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// A saved presentation of that many slides, the first two with a picture, and its course.
        /// </summary>
        private PowerPoint.Presentation course(int slides, string title)
        {
            // Blank slides go in at index i, so they stay in order, and only slides 1 and 2 get
            // the picture. With slides = 3, page 3 has no picture.
            PowerPoint.Presentation pres = f.OpenNew();
            string picture = Path.Combine(f.WorkDir, "picture.png");
            using (Bitmap bmp = new Bitmap(80, 60))
            {
                Graphics.FromImage(bmp).Clear(Color.SteelBlue);
                bmp.Save(picture, ImageFormat.Png);
            }
            for (int i = 1; i <= slides; i++)
            {
                pres.Slides.Add(i, PowerPoint.PpSlideLayout.ppLayoutBlank);
                if (i <= 2)
                {
                    pres.Slides[i].Shapes.AddPicture(picture, MsoTriState.msoFalse, MsoTriState.msoTrue, 100, 100, 400, 300);
                }
            }
            f.Login();
            XJInfo.current().title = title;
            // The course is saved to the server first, then locally, and then reloaded, so each
            // test starts from a course the server already knows.
            Assert.True(XJApi.saveXJInfo(XJInfo.current(), false));
            XJInfo.current().save();
            XJInfo.refresh();
            return pres;
        }

        private void click(string handler)
        {
            // Looks up the handler by name, public or not, and invokes it on the UI thread with a
            // null sender and null event args.
            f.OnUI(() => typeof(RibbonXJ).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(f.Ribbon, new object[] { null, null }));
        }

        private static List<string> serverImages(string talkId)
        {
            XJInfo xj;
            // Fails the test if the server fetch fails, instead of reading the list of a null
            // course.
            Assert.True(XJApi.getXJInfo(out xj, talkId));
            return xj.getImageInfos().Select(i => i.imageID).ToList();
        }

        [Fact]
        public void UploadSendsTheChosenPagesAndShowsTheQrCodes()
        {
            PowerPoint.Presentation pres = course(3, "上传测试");
            string talkId = XJInfo.current().talk_id;

            // As .NET does under a debugger: a control touched from another thread than its own throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            bool allChosen = false;
            // Runs once the upload form shows three picture controls and its loading panel is
            // hidden. It records the checkbox, clicks the third picture through the protected
            // OnClick, then confirms. Page 3 is later expected to have no id, so the click leaves
            // that page out.
            Func<bool> chosen = AddInFixture.Answer<FormUpload>(form =>
            {
                allChosen = AddInFixture.Field<CheckBox>(form, "checkBox").Checked;
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form.pictureControls[2], new object[] { EventArgs.Empty });
                AddInFixture.Press(form, "确定");
            }, null, form => form.pictureControls.Count == 3 && !AddInFixture.Field<Panel>(form, "panelLoading").Visible);
            Func<bool> shown = AddInFixture.Answer<FormShowQRCode>(form => form.Close());
            click("saveCurPage");
            Assert.True(chosen());
            // Resets the flag once the form has been answered, so it does not carry over into
            // other tests that share the fixture.
            Control.CheckForIllegalCrossThreadCalls = false;
            Assert.True(allChosen);
            Assert.True(shown());

            List<ImageInfo> pages = XJInfo.current().getImageInfos();
            // Pages 1 and 2 must have ids and page 3 none, and the server must hold exactly those
            // two ids in the same order.
            Assert.All(pages.Take(2), p => Assert.False(Utils.isEmpty(p.imageID)));
            Assert.True(Utils.isEmpty(pages[2].imageID));
            Assert.Equal(pages.Take(2).Select(p => p.imageID), serverImages(talkId));
            Assert.True(File.Exists(@"C:\Users\Public\Documents\temp_ppt\page_ppt0.png"));
            // The slides hold the ids before anything saves the presentation, so the next action keeps them.
            string key = "imageID" + XJInfo.current().loginInfo.member_id;
            Assert.Equal(pages.Take(2).Select(p => p.imageID), new[] { pres.Slides[1].Tags[key], pres.Slides[2].Tags[key] });

            // After saving and reopening, the ids read back from the presentation must match the
            // uploaded ones.
            pres.Save();
            pres = f.Reopen(pres);
            Assert.Equal(pages.Take(2).Select(p => p.imageID), XJInfo.current().getImageInfos().Take(2).Select(p => p.imageID));
        }

        [Fact]
        public void RecordingStraightAwayShowsTheRecordingQrCode()
        {
            course(1, "录音测试");

            Func<bool> direct = AddInFixture.Answer<FormNewMsgBox>(box => AddInFixture.Press(box, "直接录音"));
            Image qr = null;
            Func<bool> shown = AddInFixture.Answer<FormMobileRecording>(form =>
            {
                // Takes the first non-null image of any PictureBox on the form as the QR code.
                qr = AddInFixture.All<PictureBox>(form).Select(p => p.Image).FirstOrDefault(i => i != null);
                form.Close();
            });
            click("btnRecord_Click");
            Assert.True(direct());
            Assert.True(shown());
            Assert.NotNull(qr);
        }

        [Fact]
        public void CourseKeepsAtMostFiftyImages()
        {
            // Each of the 55 pages gets a url and is saved. After saving the course, only 50 are
            // expected to remain, both locally and on the server.
            course(55, "五十张测试");
            XJInfo cur = XJInfo.current();
            foreach (ImageInfo page in cur.getImageInfos())
            {
                page.url = "talk/page.png";
                Assert.True(XJApi.saveImageInfo(page));
            }

            Assert.True(XJApi.saveXJInfo(cur, true));

            Assert.Equal(50, cur.getImageInfos().Count);
            Assert.Equal(cur.getImageInfos().Select(p => p.imageID), serverImages(cur.talk_id));
        }

        [Fact]
        public void ReopeningDropsImageIdsTheServerNoLongerHasAndRepeatedOnes()
        {
            PowerPoint.Presentation pres = course(3, "图片清理测试");
            XJInfo cur = XJInfo.current();
            List<ImageInfo> pages = cur.getImageInfos();
            foreach (ImageInfo page in pages.Take(2))
            {
                page.url = "talk/page.png";
                Assert.True(XJApi.saveImageInfo(page));
            }
            // Page 3 copies page 1's id, so the list holds a repeat.
            pages[2].imageID = pages[0].imageID;
            Assert.True(XJApi.saveXJInfo(cur, true));
            cur.save();
            // This server save drops page 2's id but is not followed by cur.save(), so the earlier
            // local save still holds that id.
            pages[1].imageID = "";
            Assert.True(XJApi.saveXJInfo(cur, true));
            string kept = pages[0].imageID;
            pres.Save();

            pres = f.Reopen(pres);

            // Page 1 survives. Page 2 is dropped because the server lacks its id, and page 3 is
            // dropped as a repeat of page 1. Slide 2's stored id is cleared as well.
            Assert.Equal(new[] { kept, "", "" }, XJInfo.current().getImageInfos().Select(p => p.imageID));
            Assert.Equal("", OfficeSaver.ReadSliceData(pres.Slides[2], "imageID" + XJInfo.current().loginInfo.member_id));
        }
    }
}
