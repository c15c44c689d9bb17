// Stand-in for Microsoft.Office.Interop.PowerPoint: only the types and members that the add-in and
// the host example call. Presentations live in memory and are written to a plain text file of this
// stand-in's own format at the path they are given; events are raised as PowerPoint raises them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public delegate void EApplication_AfterNewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationCloseFinalEventHandler(Presentation Pres);
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);

    public enum PpSaveAsFileType
    {
        ppSaveAsPresentation = 1,
        ppSaveAsGIF = 16,
        ppSaveAsPNG = 18,
        ppSaveAsOpenXMLPresentation = 24,
        ppSaveAsWMV = 37,
        ppSaveAsDefault = 11
    }

    public enum PpSlideLayout
    {
        ppLayoutTitle = 1,
        ppLayoutText = 2,
        ppLayoutBlank = 12,
        ppLayoutCustom = 32
    }

    public enum PpProtectedViewCloseReason
    {
        ppProtectedViewCloseNormal = 0,
        ppProtectedViewCloseEdit = 1,
        ppProtectedViewCloseForced = 2
    }

    /// <summary>
    /// Selection and the five classes after it have no members in this stub, while PowerPoint's
    /// have many.
    /// </summary>
    public class Selection { }
    public class SlideRange { }
    public class SlideShowWindow { }
    public class Effect { }
    public class ProtectedViewWindow { }
    public class DocumentWindow { }

    public class Application
    {
        private Presentation active;

        public Application()
        {
            Presentations = new Presentations(this);
        }

        public event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_PresentationSaveEventHandler PresentationSave;
        public event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;

        /// <summary>
        /// Raised by Quit once every presentation has closed; the host ends then.
        /// </summary>
        public event EventHandler Quitting;

        public Presentations Presentations { get; private set; }

        /// <summary>
        /// Always "16.0" here, where PowerPoint reports its installed version, so isOffice_2016 is
        /// true and isOffice_2010 false.
        /// </summary>
        public string Version
        {
            get { return "16.0"; }
        }

        public Presentation ActivePresentation
        {
            // With nothing open this throws InvalidOperationException, where PowerPoint raises a
            // COM error.
            get
            {
                if (active == null)
                {
                    throw new InvalidOperationException("No presentation is open.");
                }
                return active;
            }
        }

        /// <summary>
        /// The user chose another presentation or slide in the window.
        /// </summary>
        public void Select(Presentation pres)
        {
            active = pres;
            Raise(WindowSelectionChange, new Selection());
        }

        public void Quit()
        {
            foreach (Presentation p in Presentations.ToArray())
            {
                p.Close();
            }
            if (Presentations.Count == 0 && Quitting != null)
            {
                Quitting(this, EventArgs.Empty);
            }
        }

        internal void Opened(Presentation pres, bool isNew)
        {
            active = pres;
            if (isNew)
            {
                Raise(AfterNewPresentation, pres);
            }
            else
            {
                Raise(PresentationOpen, pres);
            }
        }

        internal bool BeforeSave(Presentation pres)
        {
            return Raise(PresentationBeforeSave, pres, false);
        }

        internal void Saved(Presentation pres)
        {
            Raise(PresentationSave, pres);
        }

        internal bool BeforeClose(Presentation pres)
        {
            return Raise(PresentationBeforeClose, pres, false);
        }

        internal void Closed(Presentation pres)
        {
            if (active == pres)
            {
                active = Presentations.Count > 0 ? Presentations[Presentations.Count] : null;
            }
            Raise(PresentationCloseFinal, pres);
        }

        internal void NewSlide(Slide slide)
        {
            Raise(PresentationNewSlide, slide);
        }

        /// <summary>
        /// Calls each handler in turn, as PowerPoint does; an exception that escapes an add-in's
        /// handler is reported in a message box and the next handler still runs. Returns the last
        /// argument when it is a ref bool (Cancel).
        /// </summary>
        private static bool Raise(Delegate handlers, params object[] args)
        {
            if (handlers != null)
            {
                foreach (Delegate d in handlers.GetInvocationList())
                {
                    try
                    {
                        d.DynamicInvoke(args);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        MessageBox.Show(e.InnerException.Message, "PowerPoint: add-in error");
                    }
                }
            }
            return args.Length > 1 && args[args.Length - 1] is bool && (bool)args[args.Length - 1];
        }
    }

    public class Presentations : IEnumerable
    {
        private readonly Application app;
        private readonly List<Presentation> list = new List<Presentation>();
        private int untitled = 0;

        internal Presentations(Application app)
        {
            this.app = app;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public Presentation this[int index]
        {
            get { return list[index - 1]; }
        }

        /// <summary>
        /// WithWindow is ignored here; PowerPoint can create the presentation without a window.
        /// </summary>
        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            Presentation pres = new Presentation(app, null, "Presentation" + (++untitled));
            list.Add(pres);
            app.Opened(pres, true);
            return pres;
        }

        /// <summary>
        /// Reads a file written by Presentation.Save; an empty file is an empty presentation.
        /// </summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            // ReadOnly, Untitled and WithWindow are ignored, and only this stub's text format is
            // read. PowerPoint opens real presentation files with those options.
            Presentation pres = new Presentation(app, FileName, null);
            pres.Read(File.ReadAllText(FileName));
            list.Add(pres);
            app.Opened(pres, false);
            return pres;
        }

        internal void Remove(Presentation pres)
        {
            list.Remove(pres);
        }

        internal Presentation[] ToArray()
        {
            return list.ToArray();
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }

    public class Presentation
    {
        private readonly Application app;
        private string path;
        private readonly string untitledName;
        private readonly DocumentProperties properties = new DocumentProperties();

        internal Presentation(Application app, string path, string untitledName)
        {
            this.app = app;
            this.path = path;
            this.untitledName = untitledName;
            Slides = new Slides(this);
            SlideShowSettings = new SlideShowSettings();
        }

        internal Application Application
        {
            get { return app; }
        }

        public Slides Slides { get; private set; }

        public SlideShowSettings SlideShowSettings { get; private set; }

        public object CustomDocumentProperties
        {
            get { return properties; }
        }

        /// <summary>
        /// The path as given, written the Windows way; an unsaved presentation has only its name.
        /// </summary>
        public string FullName
        {
            get { return path == null ? untitledName : path.Replace('/', '\\'); }
        }

        public string Path
        {
            get
            {
                int i = FullName.LastIndexOf('\\');
                return i < 0 ? "" : FullName.Substring(0, i);
            }
        }

        public string Name
        {
            get { return FullName.Substring(FullName.LastIndexOf('\\') + 1); }
        }

        public void Save()
        {
            if (path == null)
            {
                throw new InvalidOperationException("The presentation has never been saved; use SaveAs.");
            }
            SaveAs(path);
        }

        /// <summary>
        /// FileFormat and EmbedTrueTypeFonts are ignored, and every format is written as this
        /// stub's text, where PowerPoint writes the requested file type.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (app.BeforeSave(this))
            {
                return;
            }
            File.WriteAllText(FileName, Write());
            path = FileName;
            app.Saved(this);
        }

        /// <summary>
        /// Writes a copy in this stand-in's format whatever the file type (no video is made).
        /// </summary>
        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            File.WriteAllText(FileName, Write());
        }

        public void Close()
        {
            if (app.BeforeClose(this))
            {
                return;
            }
            app.Presentations.Remove(this);
            app.Closed(this);
        }

        // One line a record, fields separated by spaces and percent-escaped:
        // "P name value" a document property, "S" a new slide, "T name value" a tag of that
        // slide, "I left top width height base64" a picture on it.
        private string Write()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DocumentProperty p in properties)
            {
                sb.Append("P ").Append(Escape(p.Name)).Append(' ').Append(Escape(Convert.ToString(p.Value))).Append('\n');
            }
            foreach (Slide slide in Slides)
            {
                sb.Append("S\n");
                foreach (KeyValuePair<string, string> t in slide.Tags.items)
                {
                    sb.Append("T ").Append(Escape(t.Key)).Append(' ').Append(Escape(t.Value)).Append('\n');
                }
                foreach (Shape s in slide.Shapes.items)
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "I {0} {1} {2} {3} ", s.Left, s.Top, s.Width, s.Height));
                    sb.Append(Convert.ToBase64String(s.data)).Append('\n');
                }
            }
            return sb.ToString();
        }

        internal void Read(string text)
        {
            Slide slide = null;
            foreach (string line in text.Split('\n'))
            {
                string[] f = line.TrimEnd('\r').Split(' ');
                switch (f[0])
                {
                    case "P":
                        properties.Add(Unescape(f[1]), false, MsoDocProperties.msoPropertyTypeString, Unescape(f[2]), null);
                        break;
                    case "S":
                        slide = Slides.Insert(Slides.Count + 1);
                        break;
                    case "T":
                        slide.Tags.Add(Unescape(f[1]), Unescape(f[2]));
                        break;
                    case "I":
                        slide.Shapes.items.Add(new Shape(Convert.FromBase64String(f[5]), Number(f[1]), Number(f[2]), Number(f[3]), Number(f[4])));
                        break;
                }
            }
        }

        private static string Escape(string s)
        {
            return Uri.EscapeDataString(s ?? "");
        }

        private static string Unescape(string s)
        {
            return Uri.UnescapeDataString(s);
        }

        private static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    public class Slides : IEnumerable
    {
        private readonly Presentation pres;
        internal readonly List<Slide> items = new List<Slide>();

        internal Slides(Presentation pres)
        {
            this.pres = pres;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public Slide this[int index]
        {
            get { return items[index - 1]; }
        }

        /// <summary>
        /// Layout is ignored and every slide is the same empty picture slide, where PowerPoint
        /// applies the layout.
        /// </summary>
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            Slide slide = Insert(Index);
            pres.Application.NewSlide(slide);
            return slide;
        }

        internal Slide Insert(int index)
        {
            Slide slide = new Slide(this);
            items.Insert(index - 1, slide);
            return slide;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// A slide of 720 x 540 points holding pictures; no text, animations or other shapes.
    /// </summary>
    public class Slide
    {
        public const float SlideWidth = 720;
        public const float SlideHeight = 540;
        private readonly Slides owner;

        internal Slide(Slides owner)
        {
            this.owner = owner;
            Tags = new Tags();
            Shapes = new Shapes();
            TimeLine = new TimeLine();
            CustomLayout = new CustomLayout();
        }

        public Tags Tags { get; private set; }

        public Shapes Shapes { get; private set; }

        public TimeLine TimeLine { get; private set; }

        public CustomLayout CustomLayout { get; private set; }

        public int SlideIndex
        {
            get { return owner.items.IndexOf(this) + 1; }
        }

        public void Delete()
        {
            owner.items.Remove(this);
        }

        /// <summary>
        /// Draws the slide at the given size: white, its pictures scaled into their boxes.
        /// </summary>
        public Bitmap Render(int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                float sx = width / SlideWidth, sy = height / SlideHeight;
                foreach (Shape s in Shapes.items)
                {
                    using (Image img = Image.FromStream(new MemoryStream(s.data)))
                    {
                        g.DrawImage(img, s.Left * sx, s.Top * sy, s.Width * sx, s.Height * sy);
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// Filter names other than gif, jpg and bmp all give PNG here, where PowerPoint writes
        /// formats such as tif as named.
        /// </summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            ImageFormat format = ImageFormat.Png;
            switch (FilterName.ToLower())
            {
                case "gif": format = ImageFormat.Gif; break;
                case "jpg": format = ImageFormat.Jpeg; break;
                case "bmp": format = ImageFormat.Bmp; break;
            }
            using (Bitmap bmp = Render(ScaleWidth > 0 ? ScaleWidth : (int)SlideWidth, ScaleHeight > 0 ? ScaleHeight : (int)SlideHeight))
            {
                bmp.Save(FileName, format);
            }
        }
    }

    /// <summary>
    /// A slide's tags; a missing tag reads "", names compare without case.
    /// </summary>
    public class Tags
    {
        internal readonly Dictionary<string, string> items = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string this[string Name]
        {
            get
            {
                string v;
                return items.TryGetValue(Name, out v) ? v : "";
            }
        }

        public void Add(string Name, string Value)
        {
            items[Name] = Value;
        }

        public void Delete(string Name)
        {
            items.Remove(Name);
        }
    }

    public class Shape
    {
        internal readonly byte[] data;

        internal Shape(byte[] data, float left, float top, float width, float height)
        {
            this.data = data;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }

    public class Shapes
    {
        internal readonly List<Shape> items = new List<Shape>();

        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// The picture is kept in the presentation; without a size it takes its own in pixels.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            // LinkToFile and SaveWithDocument are ignored and the picture is always embedded,
            // where PowerPoint can link to the file instead.
            byte[] data = File.ReadAllBytes(FileName);
            using (Image img = Image.FromStream(new MemoryStream(data)))
            {
                Shape s = new Shape(data, Left, Top, Width < 0 ? img.Width : Width, Height < 0 ? img.Height : Height);
                items.Add(s);
                return s;
            }
        }
    }

    public class CustomLayout
    {
        /// <summary>
        /// Fixed at 720 x 540 here, where PowerPoint gives the presentation's own slide size.
        /// </summary>
        public float Width
        {
            get { return Slide.SlideWidth; }
        }

        public float Height
        {
            get { return Slide.SlideHeight; }
        }
    }

    public class TimeLine
    {
        public TimeLine()
        {
            MainSequence = new Sequence();
        }

        public Sequence MainSequence { get; private set; }
    }

    /// <summary>
    /// No animations: the main sequence is always empty.
    /// </summary>
    public class Sequence
    {
        public int Count
        {
            get { return 0; }
        }
    }

    public class SlideShowSettings
    {
        public SlideShowSettings()
        {
            NamedSlideShows = new NamedSlideShows();
        }

        public NamedSlideShows NamedSlideShows { get; private set; }
    }

    /// <summary>
    /// No named slide shows.
    /// </summary>
    public class NamedSlideShows
    {
        public int Count
        {
            get { return 0; }
        }

        public NamedSlideShow this[int index]
        {
            get { throw new ArgumentOutOfRangeException("index"); }
        }
    }

    public class NamedSlideShow
    {
        /// <summary>
        /// Never set, so it reads null here, where PowerPoint returns the IDs of the show's slides.
        /// </summary>
        public List<int> SlideIDs { get; private set; }
    }
}
