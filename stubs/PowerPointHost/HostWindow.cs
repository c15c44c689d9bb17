// Stand-in for PowerPoint's window (the host example): the add-in's ribbon tab, the open
// presentations, the active presentation's slides and the file and slide commands.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace PowerPointHost
{
    public class HostWindow : Form
    {
        private readonly PowerPoint.Application app;
        private readonly AddInHost host;
        private readonly TabControl ribbonTabs = new TabControl();
        private readonly ToolStripComboBox presentationList = new ToolStripComboBox();
        private readonly ListView slideList = new ListView();
        private readonly ImageList thumbnails = new ImageList();
        private readonly PictureBox preview = new PictureBox();
        private readonly ToolStripStatusLabel status = new ToolStripStatusLabel();
        private bool refreshing;

        public HostWindow(PowerPoint.Application app, AddInHost host)
        {
            this.app = app;
            this.host = host;
            Text = "PowerPoint";
            Size = new Size(1100, 760);

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("New", null, delegate { app.Presentations.Add(); SelectActive(); });
            file.DropDownItems.Add("Open...", null, delegate { OpenFile(); });
            file.DropDownItems.Add("Save", null, delegate { Save(false); });
            file.DropDownItems.Add("Save As...", null, delegate { Save(true); });
            file.DropDownItems.Add("Close", null, delegate { Active().Close(); });
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("Exit", null, delegate { Close(); });
            ToolStripMenuItem insert = new ToolStripMenuItem("Insert");
            insert.DropDownItems.Add("New Slide", null, delegate { NewSlide(); });
            insert.DropDownItems.Add("Insert Picture...", null, delegate { InsertPicture(); });
            menu.Items.Add(file);
            menu.Items.Add(insert);
            // PowerPoint opens each presentation in its own window. Here one window switches
            // between the open presentations through this list instead.
            menu.Items.Add(presentationList);
            presentationList.DropDownStyle = ComboBoxStyle.DropDownList;
            presentationList.Width = 400;
            presentationList.SelectedIndexChanged += delegate
            {
                if (!refreshing && presentationList.SelectedIndex >= 0)
                {
                    app.Select(app.Presentations[presentationList.SelectedIndex + 1]);
                    RefreshView();
                }
            };

            // Only the add-in's ribbon tabs appear here, one page each. PowerPoint's built-in tabs
            // are absent, and their file and slide commands sit in the menu strip instead.
            ribbonTabs.Dock = DockStyle.Top;
            ribbonTabs.Height = 110;
            foreach (RibbonBase ribbon in host.Ribbons)
            {
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    TabPage page = new TabPage();
                    ToolStrip strip = tab.CreateToolStrip();
                    strip.Dock = DockStyle.Fill;
                    page.Controls.Add(strip);
                    ribbonTabs.TabPages.Add(page);
                    tab.Activated += delegate { OnUI(delegate { ribbonTabs.SelectedTab = page; }); };
                }
            }

            thumbnails.ImageSize = new Size(128, 96);
            thumbnails.ColorDepth = ColorDepth.Depth24Bit;
            slideList.LargeImageList = thumbnails;
            slideList.Dock = DockStyle.Left;
            slideList.Width = 190;
            slideList.MultiSelect = false;
            slideList.HideSelection = false;
            slideList.SelectedIndexChanged += delegate
            {
                if (!refreshing && slideList.SelectedIndices.Count > 0)
                {
                    app.Select(Active());
                    ShowPreview();
                }
            };
            preview.Dock = DockStyle.Fill;
            preview.SizeMode = PictureBoxSizeMode.Zoom;
            preview.BackColor = Color.FromArgb(230, 230, 230);

            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(status);
            Controls.Add(preview);
            Controls.Add(slideList);
            Controls.Add(ribbonTabs);
            Controls.Add(menu);
            Controls.Add(statusStrip);
            MainMenuStrip = menu;

            app.AfterNewPresentation += delegate { OnUI(RefreshView); };
            app.PresentationOpen += delegate { OnUI(RefreshView); };
            app.PresentationSave += delegate { OnUI(RefreshView); };
            app.PresentationCloseFinal += delegate { OnUI(RefreshView); };
            app.PresentationNewSlide += delegate { OnUI(RefreshView); };
            app.Quitting += delegate { OnUI(Close); };
            Load += delegate
            {
                foreach (RibbonBase ribbon in host.Ribbons)
                {
                    ribbon.OnLoad();
                }
                int i = 0;
                foreach (RibbonBase ribbon in host.Ribbons)
                {
                    foreach (RibbonTab tab in ribbon.Tabs)
                    {
                        ribbonTabs.TabPages[i++].Text = tab.Label;
                    }
                }
                RefreshView();
            };
        }

        public void Open(string path)
        {
            app.Presentations.Open(path);
            SelectActive();
        }

        private PowerPoint.Presentation Active()
        {
            return app.Presentations.Count > 0 ? app.ActivePresentation : null;
        }

        /// <summary>
        /// A new window selects its presentation, as PowerPoint does.
        /// </summary>
        private void SelectActive()
        {
            if (Active() != null)
            {
                app.Select(Active());
            }
            RefreshView();
        }

        private void OpenFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Presentations (*.pptx;*.ppt)|*.pptx;*.ppt|All files|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Open(dialog.FileName);
                }
            }
        }

        private void Save(bool saveAs)
        {
            PowerPoint.Presentation pres = Active();
            if (pres == null)
            {
                return;
            }
            if (!saveAs && pres.Path != "")
            {
                pres.Save();
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // PowerPoint's Save As offers many file formats; here only .pptx can be chosen.
                dialog.Filter = "Presentations (*.pptx)|*.pptx";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    pres.SaveAs(dialog.FileName);
                }
            }
        }

        private void NewSlide()
        {
            PowerPoint.Presentation pres = Active();
            if (pres != null)
            {
                // PowerPoint inserts a new slide after the selected one. This always appends a
                // blank-layout slide at the end and then selects it.
                pres.Slides.Add(pres.Slides.Count + 1, PowerPoint.PpSlideLayout.ppLayoutBlank);
                RefreshView();
                slideList.Items[pres.Slides.Count - 1].Selected = true;
            }
        }

        /// <summary>
        /// The picture goes on the chosen slide, scaled to fit and centred.
        /// </summary>
        private void InsertPicture()
        {
            PowerPoint.Presentation pres = Active();
            if (pres == null || slideList.SelectedIndices.Count == 0)
            {
                MessageBox.Show(this, "Choose a slide first.", "PowerPoint");
                return;
            }
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Pictures|*.png;*.jpg;*.jpeg;*.gif;*.bmp";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                int index = slideList.SelectedIndices[0];
                PowerPoint.Shape shape = pres.Slides[index + 1].Shapes.AddPicture(dialog.FileName, MsoTriState.msoFalse, MsoTriState.msoTrue, 0, 0);
                float scale = Math.Min(1, Math.Min(PowerPoint.Slide.SlideWidth / shape.Width, PowerPoint.Slide.SlideHeight / shape.Height));
                shape.Width *= scale;
                shape.Height *= scale;
                shape.Left = (PowerPoint.Slide.SlideWidth - shape.Width) / 2;
                shape.Top = (PowerPoint.Slide.SlideHeight - shape.Height) / 2;
                RefreshView();
                slideList.Items[index].Selected = true;
            }
        }

        private void RefreshView()
        {
            int selected = slideList.SelectedIndices.Count > 0 ? slideList.SelectedIndices[0] : 0;
            refreshing = true;
            PowerPoint.Presentation pres = Active();
            presentationList.Items.Clear();
            foreach (PowerPoint.Presentation p in app.Presentations)
            {
                presentationList.Items.Add(p.Name);
                if (p == pres)
                {
                    presentationList.SelectedIndex = presentationList.Items.Count - 1;
                }
            }
            slideList.Items.Clear();
            thumbnails.Images.Clear();
            if (pres != null)
            {
                foreach (PowerPoint.Slide slide in pres.Slides)
                {
                    thumbnails.Images.Add(slide.Render(128, 96));
                    slideList.Items.Add(slide.SlideIndex.ToString(), thumbnails.Images.Count - 1);
                }
            }
            Text = pres == null ? "PowerPoint" : pres.Name + " - PowerPoint";
            status.Text = pres == null ? "" : pres.FullName;
            refreshing = false;
            if (slideList.Items.Count > 0)
            {
                refreshing = true;
                slideList.Items[Math.Min(selected, slideList.Items.Count - 1)].Selected = true;
                refreshing = false;
            }
            ShowPreview();
        }

        private void ShowPreview()
        {
            PowerPoint.Presentation pres = Active();
            Image old = preview.Image;
            // The chosen slide is shown as a rendered picture to look at. It is not edited in
            // place as in PowerPoint's slide pane.
            preview.Image = pres == null || slideList.SelectedIndices.Count == 0 ? null : pres.Slides[slideList.SelectedIndices[0] + 1].Render(720, 540);
            if (old != null)
            {
                old.Dispose();
            }
        }

        /// <summary>
        /// Runs after the event that asked for it, on the window's thread.
        /// </summary>
        private void OnUI(MethodInvoker action)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(action);
            }
        }

        /// <summary>
        /// Leaving closes each presentation with its events; one that stays open keeps the window.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            foreach (PowerPoint.Presentation p in app.Presentations)
            {
                p.Close();
            }
            if (app.Presentations.Count > 0)
            {
                e.Cancel = true;
                return;
            }
            host.Shutdown();
            base.OnFormClosing(e);
        }
    }
}
