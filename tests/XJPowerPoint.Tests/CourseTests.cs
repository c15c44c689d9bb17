/*
 * Drives the course dialogs the way a user would: each test sets a waiting Answer on the dialog it
 * expects, then calls a RibbonXJ click handler by reflection on the host window's thread.
 * Afterwards it checks the result in two places: on the course server through XJApi.getXJInfo, and
 * in the presentation's document properties. The answer has to be waiting before the click because
 * OnUI waits for the handler to finish. All tests share one AddInFixture through the AddIn
 * collection, so each test opens its own presentation and logs in before working on the current
 * course record.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// 创建课程, 编辑课程, 添加文稿 and 复制课程 through the ribbon's own buttons, and the course
    /// record kept in the presentation.
    /// </summary>
    [Collection("AddIn")]
    public class CourseTests
    {
        /// <summary>
        /// The single fixture shared by every class in the AddIn collection; its App, Server and
        /// work folder carry over from test to test.
        /// </summary>
        private readonly AddInFixture f;

        public CourseTests(AddInFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Calls the named RibbonXJ handler by reflection with a null sender and null event
        /// arguments, on the window's thread through OnUI, as a button press would.
        /// </summary>
        private void click(string handler)
        {
            f.OnUI(() => typeof(RibbonXJ).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(f.Ribbon, new object[] { null, null }));
        }

        /// <summary>
        /// Reads the course back from the server by its talk id, so checks see what was stored
        /// there rather than the add-in's own copy; a failed call fails the test.
        /// </summary>
        private static XJInfo onServer(string talkId)
        {
            XJInfo xj;
            Assert.True(XJApi.getXJInfo(out xj, talkId, false));
            return xj;
        }

        /// <summary>
        /// Fills in FormSaveXJ's title (and more when given) and presses 保存.
        /// </summary>
        private static Func<bool> saveCourse(string title, Action<FormSaveXJ> more = null)
        {
            return AddInFixture.Answer<FormSaveXJ>(form =>
            {
                // The title is set before more runs, and more runs before the final 保存 press, so
                // more can read the form, change other fields or press buttons itself.
                AddInFixture.Field<TextBox>(form, "textBoxTitle").Text = title;
                if (more != null)
                {
                    more(form);
                }
                AddInFixture.Press(form, "保存");
            });
        }

        /// <summary>
        /// A course with only a title: the answer waits before the click, and the test fails unless
        /// FormSaveXJ was shown and answered.
        /// </summary>
        private void createCourse(string title)
        {
            Func<bool> saved = saveCourse(title);
            click("btnCreate_Click");
            Assert.True(saved());
        }

        [Fact]
        public void CreateSavesTheCourseInTheChosenSpaceAndShowsIt()
        {
            f.OpenNew();
            // Logs in with belong id 1001, so the course is created in that enterprise space.
            f.Login("13800000001", "1001");
            string cover = Path.Combine(f.WorkDir, "cover.png");
            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(64, 48))
            {
                bmp.Save(cover, System.Drawing.Imaging.ImageFormat.Png);
            }

            Func<bool> saved = saveCourse("企业课程", form =>
            {
                AddInFixture.Field<ComboBox>(form, "comboBoxClass").SelectedIndex = 2;
                AddInFixture.All<CheckBox>(form).First().Checked = true;
                AddInFixture.Field<TextBox>(form, "textBoxLabel").Text = "新标签";
                AddInFixture.Press(form, "添加标签");
                AddInFixture.Field<TextBox>(form, "textBoxIntro").Text = "简介";
                // The file dialog's answer is set before 选择图片 is pressed and awaited inside the
                // outer answer, while FormSaveXJ is still open.
                Func<bool> chosen = AddInFixture.AnswerFileDialog(cover, "Open");
                AddInFixture.Press(form, "选择图片");
                Assert.True(chosen());
            });
            click("btnCreate_Click");
            Assert.True(saved());

            XJInfo cur = XJInfo.current();
            XJInfo server = onServer(cur.talk_id);
            Assert.Equal("企业课程", server.title);
            Assert.Equal("简介", server.introduction);
            Assert.Equal(cur.class_id, server.class_id);
            // The label set holds exactly one entry equal to the new label and two entries in all,
            // so there is one other label besides the one added.
            Assert.Equal(new[] { "新标签" }, server.labels.Values.Where(n => n == "新标签"));
            Assert.Equal(2, server.labels.Count);
            // The server keeps the cover as an uploaded path under talk/, while the local record
            // keeps the file it was chosen from.
            Assert.StartsWith("talk/", server.header_image);
            Assert.Equal(cover, cur.localCover);
            Assert.Equal("企业课程", OfficeSaver.ReadDocumentProperty("title11001"));
            Assert.True(f.Ribbon.menuCreateXJ.Visible);
            Assert.Equal("企业课程", f.Ribbon.menuCreateXJ.Label);

            // Logged in again without a belong id, the same talk id is no longer found, which
            // shows the course went to the chosen space.
            f.Login();
            XJInfo none;
            Assert.False(XJApi.getXJInfo(out none, cur.talk_id, false));
        }

        [Fact]
        public void EditChangesTheTitleAndSecondCourseWithSameTitleIsRefused()
        {
            f.OpenNew();
            f.Login();
            createCourse("编辑前");
            string talkId = XJInfo.current().talk_id;

            string shownTitle = null;
            // The heading is captured to confirm that editXJ_Click opens FormSaveXJ as 编辑课程.
            Func<bool> saved = saveCourse("编辑后", form => shownTitle = AddInFixture.Field<Label>(form, "labelTitle").Text);
            click("editXJ_Click");
            Assert.True(saved());
            Assert.Equal("编辑课程", shownTitle);
            Assert.Equal("编辑后", onServer(talkId).title);
            // Editing keeps the talk id, so no second course is made.
            Assert.Equal(talkId, XJInfo.current().talk_id);

            // A fresh presentation has its own record, so creating there tries a new course with
            // the title already in use.
            f.OpenNew();
            string refusal = null;
            // Registered before the click, so it is already polling when the refusal box appears
            // during the 保存 press in the answer below.
            Func<bool> refused = AddInFixture.Answer<FormMsgBox>(box =>
            {
                refusal = AddInFixture.Field<Label>(box, "labelMsg").Text;
                AddInFixture.Press(box, "确定");
            });
            bool stayedOpen = false;
            // Presses 保存 itself to see whether the form is still visible after the refusal, then
            // closes it without a course.
            Func<bool> tried = saveCourse("编辑后", form =>
            {
                AddInFixture.Press(form, "保存");
                stayedOpen = form.Visible;
                form.Close();
            });
            click("btnCreate_Click");
            Assert.True(tried());
            Assert.True(refused());
            Assert.True(stayedOpen);
            Assert.Equal("该标题已存在", refusal);
            // Nothing was created: the record has no course and its title is the empty string.
            Assert.False(XJInfo.current().isCreateXJ());
            Assert.Equal("", XJInfo.current().title);
        }

        [Fact]
        public void ManuscriptIsSavedOnServerAndInThePresentation()
        {
            f.OpenNew();
            f.Login();
            createCourse("文稿课程");

            Func<bool> saved = AddInFixture.Answer<FormAddDoc>(form =>
            {
                // Single requires FormAddDoc to hold exactly one text box.
                AddInFixture.All<TextBox>(form).Single().Text = "第一页讲稿";
                AddInFixture.Press(form, "保存");
            });
            click("btnAdddoc_Click");
            Assert.True(saved());

            Assert.Equal("第一页讲稿", onServer(XJInfo.current().talk_id).content);
            Assert.Equal("第一页讲稿", OfficeSaver.ReadDocumentProperty("content1"));
        }

        [Fact]
        public void CourseSurvivesSaveAndReopenFromServerOrFromThePresentation()
        {
            PowerPoint.Presentation pres = f.OpenNew();
            f.Login();
            createCourse("保存课程");
            string talkId = XJInfo.current().talk_id;
            // The presentation is saved first so the reopen starts from the saved file.
            pres.Save();

            pres = f.Reopen(pres);
            Assert.Equal(talkId, XJInfo.current().talk_id);
            Assert.Equal("保存课程", XJInfo.current().title);

            // With the server stopped, the second reopen can only take the course from what the
            // presentation holds; finally restarts the server even if Reopen throws, since later
            // tests need it.
            f.Server.Stop();
            try
            {
                pres = f.Reopen(pres);
            }
            finally
            {
                f.Server.Start(IProduct.instance().getBaseUrl());
            }
            Assert.Equal(talkId, XJInfo.current().talk_id);
            Assert.Equal("保存课程", XJInfo.current().title);
        }

        [Fact]
        public void CopyOpensWithoutCourseWhileTheOriginalKeepsIt()
        {
            PowerPoint.Presentation original = f.OpenNew();
            f.Login();
            createCourse("原课程");
            string talkId = XJInfo.current().talk_id;

            // buttonCreateDoc_Click ends with a FormMsgBox, dismissed with 确定.
            Func<bool> noDesktop = AddInFixture.Answer<FormMsgBox>(box => AddInFixture.Press(box, "确定"));
            click("buttonCreateDoc_Click");
            Assert.True(noDesktop());
            // In the work folder a Windows-style path under createPPTDir is a plain file name, so
            // the copy is the one file whose name starts with that folder and a backslash and ends
            // with the original's name.
            string copy = Directory.GetFiles(".").Select(Path.GetFileName).Single(n => n.StartsWith(IProduct.instance().createPPTDir() + "\\") && n.EndsWith(original.Name));
            Assert.Equal("", OfficeSaver.ReadDocumentProperty(original, XJInfo.PRESENTTATION_KEY_NEW));

            string title = null;
            // Opening the copy must bring up FormSaveXJ as 创建课程; its heading is kept and the form
            // is closed without saving.
            Func<bool> asked = AddInFixture.Answer<FormSaveXJ>(form =>
            {
                title = AddInFixture.Field<Label>(form, "labelTitle").Text;
                form.Close();
            });
            PowerPoint.Presentation opened = null;
            // Opened on the UI thread, so whatever runs on opening runs where the dialogs are
            // drawn; the answer is already waiting.
            f.OnUI(() => opened = f.App.Presentations.Open(copy));
            Assert.True(asked());

            Assert.Equal("创建课程", title);
            Assert.Equal(copy, OfficeSaver.ReadDocumentProperty(opened, XJInfo.PRESENTTATION_KEY));
            Assert.False(XJInfo.current().isCreateXJ());
            // Selecting the original and refreshing shows that its record still holds the first
            // talk id.
            f.App.Select(original);
            XJInfo.refresh();
            Assert.Equal(talkId, XJInfo.current().talk_id);
        }
    }
}
