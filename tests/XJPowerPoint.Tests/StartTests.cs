/*
 * Covers what happens around presentations rather than in the ribbon dialogs. New and template
 * presentations get a file under createPPTDir at once. Long document properties and slide tags
 * survive a save and reopen, and such temporary presentations ask before being saved or closed.
 * Where a save or close raises a dialog, the answer waits first and the call is made through OnUI
 * on the window's thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Linq;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// Start-up, the storage rules the jobs rest on, and the presentation events.
    /// </summary>
    [Collection("AddIn")]
    public class StartTests
    {
        private readonly AddInFixture f;

        public StartTests(AddInFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void HostLoadsAddInWithItsRibbonAndNewPresentationIsSavedAtOnce()
        {
            Assert.Same(f.App, ThisAddIn.curApp());
            Assert.NotNull(f.Ribbon);
            Assert.Equal(Utils.copyrightName(true), f.Ribbon.tabLearnSpeak.Label);
            Assert.Equal(5, f.Ribbon.tabLearnSpeak.Groups.Count);

            // Add yields a presentation already saved under createPPTDir, whose PRESENTTATION_KEY
            // property holds that full name.
            PowerPoint.Presentation pres = f.App.Presentations.Add();

            Assert.StartsWith(IProduct.instance().createPPTDir() + "\\", pres.FullName);
            Assert.True(File.Exists(pres.FullName));
            Assert.Equal(pres.FullName, OfficeSaver.ReadDocumentProperty(pres, XJInfo.PRESENTTATION_KEY));
        }

        [Fact]
        public void LongPropertiesAndSlideTagsSurviveSaveAndReopen()
        {
            PowerPoint.Presentation pres = f.OpenNew();
            // 600 x characters plus one non-ASCII character, written twice so the second value
            // must replace the first; a 250-character value is stored beside it.
            string longValue = new string('x', 600) + "尾";
            OfficeSaver.SaveDocumentProperty("intro", longValue);
            OfficeSaver.SaveDocumentProperty("intro", longValue + "2");
            OfficeSaver.SaveDocumentProperty("short", new string('y', 250));
            pres.Slides.Add(1, PowerPoint.PpSlideLayout.ppLayoutBlank);
            OfficeSaver.SaveSliceData(pres.Slides[1], "imageID1", "42");
            OfficeSaver.SaveSliceData(pres.Slides[1], "imageID1", "43");
            pres.Save();

            pres = f.Reopen(pres);

            Assert.Equal(longValue + "2", OfficeSaver.ReadDocumentProperty("intro"));
            Assert.Equal(new string('y', 250), OfficeSaver.ReadDocumentProperty("short"));
            // A missing document property reads as null, whereas a missing slide tag reads as an
            // empty string.
            Assert.Null(OfficeSaver.ReadDocumentProperty("missing"));
            Assert.Equal("43", OfficeSaver.ReadSliceData(pres.Slides[1], "imageID1"));
            Assert.Equal("", OfficeSaver.ReadSliceData(pres.Slides[1], "missing"));

            // With another presentation now open, the overload taking pres still reads from pres.
            f.OpenNew();
            Assert.Equal(longValue + "2", OfficeSaver.ReadDocumentProperty(pres, "intro"));
        }

        [Fact]
        public void TemplateOpensAsNewPresentationWithWelcomePicture()
        {
            string template = IProduct.instance().appDir() + "xjNewDoucument.pptx";
            File.WriteAllText(template, "");
            Directory.CreateDirectory(IProduct.instance().resDir());
            File.Copy(Path.Combine(AddInFixture.BinDir, "Resources", "welcome1.png"), IProduct.instance().resDir() + "\\welcome1.png", true);

            PowerPoint.Presentation pres = f.App.Presentations.Open(template);

            // The template opens as a copy under createPPTDir with the same file name, one slide
            // and one shape, and the template file stays empty.
            Assert.StartsWith(IProduct.instance().createPPTDir() + "\\", pres.FullName);
            Assert.EndsWith("xjNewDoucument.pptx", pres.FullName);
            Assert.True(File.Exists(pres.FullName));
            Assert.Equal(1, pres.Slides.Count);
            Assert.Equal(1, pres.Slides[1].Shapes.Count);
            Assert.Equal("", File.ReadAllText(template));
        }

        [Fact]
        public void SavingNewPresentationAsksWhereAndDeletesTheTemporaryFile()
        {
            PowerPoint.Presentation pres = f.OpenNew(IProduct.instance().createPPTDir() + "\\");
            string temporary = pres.FullName;
            string chosen = Path.Combine(f.WorkDir, "kept.pptx");

            // Cancelling the file dialog leaves the name unchanged.
            Func<bool> answered = AddInFixture.AnswerFileDialog(null);
            f.OnUI(pres.Save);
            Assert.True(answered());
            Assert.Equal(temporary, pres.FullName);

            // Answer takes the first visible form of its type, so the pause keeps the next answer
            // from finding the previous dialog still on screen.
            Thread.Sleep(700);
            answered = AddInFixture.AnswerFileDialog(chosen);
            f.OnUI(pres.Save);
            Assert.True(answered());

            // The file moves are polled for up to 5 seconds, and FullName then uses backslashes.
            AddInFixture.WaitFor(() => File.Exists(chosen) && !File.Exists(temporary));
            Assert.Equal(chosen.Replace('/', '\\'), pres.FullName);
        }

        [Fact]
        public void ClosingNewPresentationAsksToSave()
        {
            PowerPoint.Presentation pres = f.OpenNew(IProduct.instance().createPPTDir() + "\\");
            string temporary = pres.FullName;

            // Pressing the close button cancels, so the presentation stays open; 不保存 then closes
            // it and removes the temporary file.
            Func<bool> answered = AddInFixture.Answer<FormNewMsgBox>(box => AddInFixture.Press(box, null));
            f.OnUI(pres.Close);
            Assert.True(answered());
            Assert.Contains(pres, f.App.Presentations.Cast<PowerPoint.Presentation>());

            Thread.Sleep(700);
            answered = AddInFixture.Answer<FormNewMsgBox>(box => AddInFixture.Press(box, "不保存"));
            f.OnUI(pres.Close);
            Assert.True(answered());
            Assert.DoesNotContain(pres, f.App.Presentations.Cast<PowerPoint.Presentation>());
            AddInFixture.WaitFor(() => !File.Exists(temporary));
        }

        [Fact]
        public void OpeningLoadsTheRecordAndClosingDropsIt()
        {
            PowerPoint.Presentation pres = f.OpenNew();
            string name = pres.FullName;

            // Opening registers the record under the full name and makes it current; closing
            // removes it.
            Assert.Same(XJInfo.current(), XJInfo.get(name));
            Assert.True(XJInfo.current().isSaveLocal());

            pres.Close();

            Assert.Null(XJInfo.get(name));

            pres = f.App.Presentations.Add();
            string key = pres.FullName;
            XJInfo.refresh();
            Assert.Same(XJInfo.current(), XJInfo.get(key));
            Func<bool> answered = AddInFixture.AnswerFileDialog(Path.Combine(f.WorkDir, "renamed.pptx"));
            f.OnUI(pres.Save);
            Assert.True(answered());
            // The save to a new name must change FullName before closing, and afterwards no record
            // remains under the first name.
            AddInFixture.WaitFor(() => pres.FullName != key);
            f.OnUI(pres.Close);
            Assert.Null(XJInfo.get(key));
        }
    }
}
