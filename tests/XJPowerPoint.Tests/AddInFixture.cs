using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CourseServerStandIn;
using PowerPointHost;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XJPowerPoint.Tests
{
    /// <summary>
    /// The program as a user runs it: the course server stand-in, and the host example with the
    /// add-in loaded and its window on a UI thread of its own. Tests run in a fresh work folder,
    /// where the add-in's Windows-style paths are plain file names.
    /// </summary>
    public class AddInFixture : IDisposable
    {
        public static readonly string BinDir = Path.GetDirectoryName(typeof(AddInFixture).Assembly.Location);
        public readonly PowerPoint.Application App = new PowerPoint.Application();
        public readonly CourseServer Server;
        public readonly string WorkDir;
        public HostWindow Window;
        private int fileCount;

        public AddInFixture()
        {
            WorkDir = Path.Combine(Path.GetTempPath(), "xj-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkDir);
            Environment.CurrentDirectory = WorkDir;
            Server = new CourseServer(Path.Combine(BinDir, "seed.json"));
            Server.Start(IProduct.instance().getBaseUrl());
            AddInHost host = new AddInHost(App);
            host.Load();
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(delegate()
            {
                Window = new HostWindow(App, host);
                Window.Shown += delegate { shown.Set(); };
                Application.Run(Window);
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            shown.WaitOne();
            // Whoever runs the tests may not have the server's version installed: the update
            // question then comes at once, and is declined.
            if (Utils.hasNewVersion())
            {
                Func<bool> declined = Answer<FormNewMsgBox>(box => Field<Button>(box, "buttonSecond").PerformClick());
                OnUI(() => Globals.ThisAddIn.checkForUpdateApp(null, null));
                Assert.True(declined());
            }
        }

        public void Dispose()
        {
            Server.Stop();
        }

        /// <summary>
        /// Does what the user does in the host's window, on its thread (the one thread that draws).
        /// </summary>
        public void OnUI(Action action)
        {
            Window.Invoke(new MethodInvoker(delegate { action(); }));
        }

        public RibbonXJ Ribbon
        {
            get { return XJInfo.ribbonXJ; }
        }

        /// <summary>
        /// A saved presentation (an empty file) opened as the user opens one.
        /// </summary>
        public PowerPoint.Presentation OpenNew(string folder = null)
        {
            string path = (folder ?? WorkDir + "/") + "course" + (++fileCount) + ".pptx";
            File.WriteAllText(path, "");
            return App.Presentations.Open(path);
        }

        public PowerPoint.Presentation Reopen(PowerPoint.Presentation pres)
        {
            string path = pres.FullName.Replace('\\', '/');
            pres.Close();
            return App.Presentations.Open(path);
        }

        public void Login(string mobile = "13800000001", string belongId = null)
        {
            XJApi.LoginData data;
            Assert.True(XJApi.login(mobile, "123456", out data));
            data.belong_id = belongId;
            XJInfo.current().loginInfo = data;
            XJInfo.refresh();
        }

        public void Logout()
        {
            XJInfo.current().loginInfo = new XJApi.LoginData();
            XJInfo.refresh();
        }

        /// <summary>
        /// Waits until a form of type T is shown (on any thread) and runs answer on it, on its
        /// thread: what a user does in that dialog, once ready says it is. The result tells, once the dialog has been
        /// answered or 30 seconds have passed, whether it was.
        /// </summary>
        public static Func<bool> Answer<T>(Action<T> answer, string title = null, Func<T, bool> ready = null) where T : Form
        {
            bool answered = false;
            Thread t = new Thread(delegate()
            {
                for (int i = 0; i < 300 && !answered; i++)
                {
                    T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (title == null || f.Text == title));
                    if (form != null && (ready == null || ready(form)))
                    {
                        Thread.Sleep(200);
                        form.Invoke(new MethodInvoker(delegate { answer(form); }));
                        answered = true;
                    }
                    Thread.Sleep(100);
                }
            });
            t.IsBackground = true;
            t.Start();
            return delegate
            {
                t.Join();
                return answered;
            };
        }

        /// <summary>
        /// Clicks the button with that text (or the dialog's close button when text is null).
        /// </summary>
        public static void Press(Form form, string text)
        {
            Button button = text == null ? Field<Button>(form, "buttonClose") : All<Button>(form).First(b => b.Text == text);
            button.PerformClick();
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                {
                    return (T)f.GetValue(owner);
                }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static T[] All<T>(Control parent) where T : Control
        {
            return parent.Controls.Cast<Control>().SelectMany(c => All<T>(c).Concat(c is T ? new[] { (T)c } : new T[0])).ToArray();
        }

        /// <summary>
        /// Answers Mono's file dialog: the file name typed in, then Save or Open (Cancel when null).
        /// </summary>
        public static Func<bool> AnswerFileDialog(string path, string title = "Save As")
        {
            return Answer<Form>(delegate(Form dialog)
            {
                if (path != null)
                {
                    All<ComboBox>(dialog).First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                }
                Press(dialog, path == null ? "Cancel" : title == "Open" ? "Open" : "Save");
            }, title);
        }

        public static void WaitFor(Func<bool> condition, int ms = 5000)
        {
            for (int i = 0; i < ms / 100 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }
    }

    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<AddInFixture>
    {
    }
}
