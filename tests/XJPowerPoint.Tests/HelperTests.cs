/*
 * Checks helper calls directly, without the ribbon. It covers conversion between stored relative
 * paths and full upload addresses, an image upload and download round trip against the course
 * server, and the message boxes' button callbacks. The shared fixture supplies the server, the
 * work folder and the UI thread the dialogs need.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Xunit;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// The helper rules the jobs rest on: addresses, file transfer and the dialogs' actions.
    /// </summary>
    [Collection("AddIn")]
    public class HelperTests
    {
        private readonly AddInFixture f;

        public HelperTests(AddInFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void StoredPathsAndAddressesConvertBothWays()
        {
            string upload = IProduct.instance().getUploadUrl();

            // A relative path gets the upload address put in front, and getRelativeUrl strips it
            // again; an address on another host passes through both unchanged.
            Assert.Equal(upload + "talk/7.png", Utils.getUrl("talk/7.png"));
            Assert.Equal("http://elsewhere/a.png", Utils.getUrl("http://elsewhere/a.png"));
            Assert.Equal("talk/7.png", Utils.getRelativeUrl(upload + "talk/7.png"));
            Assert.Equal("http://elsewhere/a.png", Utils.getRelativeUrl("http://elsewhere/a.png"));
        }

        [Fact]
        public void UploadedImageComesBackAndFailedDownloadReportsEmptyPath()
        {
            string file = Path.Combine(f.WorkDir, "upload.png");
            using (Bitmap bmp = new Bitmap(40, 30))
            {
                bmp.Save(file, ImageFormat.Png);
            }

            Net.UploadRespone respone;
            Assert.True(Net.HttpUploadFile(out respone, file));
            // The server reports width 40, height 30, the file's byte length and the type png for
            // the bitmap just saved.
            Assert.Equal(40, respone.w);
            Assert.Equal(30, respone.h);
            Assert.Equal((int)new FileInfo(file).Length, respone.size);
            Assert.Equal("png", respone.type);
            // The returned url is made relative and full again before downloading, so both helpers
            // are part of the round trip, and the bytes must match exactly.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(download(Utils.getUrl(Utils.getRelativeUrl(respone.url)))));

            // A missing local file makes the upload return false, and an unknown stored path makes
            // the download report an empty string as its path.
            Assert.False(Net.HttpUploadFile(out respone, Path.Combine(f.WorkDir, "missing.png")));
            Assert.Equal("", download(IProduct.instance().getUploadUrl() + "talk/none.png"));
        }

        /// <summary>
        /// HttpDownloadImage reports through a callback, so an event waits for it up to 10 seconds
        /// and the test fails if it never comes.
        /// </summary>
        private static string download(string url)
        {
            string result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            Net.HttpDownloadImage(url, delegate(string path)
            {
                result = path;
                done.Set();
            });
            Assert.True(done.WaitOne(10000));
            return result;
        }

        [Fact]
        public void DialogRunsThePressedButtonsActionBeforeReturning()
        {
            string ran = "";
            FormMsgBox.confirmDelegate ok = () => ran += "ok";
            FormMsgBox.confirmDelegate second = () => ran += "second";
            FormMsgBox.confirmDelegate close = () => ran += "close";

            // Each answer is set before the show call, which returns only after a button was
            // pressed; ran accumulates, so second, then secondok, then secondokclose shows which
            // callback each press ran.
            Func<bool> answered = AddInFixture.Answer<FormMsgBox>(box => AddInFixture.Press(box, "后者"));
            Utils.showMsgBox("选择", "前者", ok, second, "后者", close);
            Assert.True(answered());
            Assert.Equal("second", ran);

            answered = AddInFixture.Answer<FormNewMsgBox>(box => AddInFixture.Press(box, "前者"));
            Utils.showNewMsgBox("选择", "前者", ok, second, "后者", close);
            Assert.True(answered());
            Assert.Equal("secondok", ran);

            // A null text presses buttonClose, which must run the prompt's callback.
            answered = AddInFixture.Answer<FormMsgBox>(box => AddInFixture.Press(box, null));
            Utils.showPromptMsgBox("提示", close);
            Assert.True(answered());
            Assert.Equal("secondokclose", ran);
        }
    }
}
