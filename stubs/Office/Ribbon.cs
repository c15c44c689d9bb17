// Stand-in for Microsoft.Office.Tools.Ribbon (the VSTO ribbon designer's types): only what the
// add-in's ribbon and the host example call. Each control wraps a WinForms ToolStrip item, so the
// host shows every change the add-in makes (label, image, Visible, Enabled).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension { }

    public class RibbonControlEventArgs : EventArgs { }

    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);

    public class RibbonUIEventArgs : EventArgs { }

    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() { return new RibbonTab(); }
        public RibbonGroup CreateRibbonGroup() { return new RibbonGroup(); }
        public RibbonButton CreateRibbonButton() { return new RibbonButton(); }
        public RibbonMenu CreateRibbonMenu() { return new RibbonMenu(); }
    }

    public class RibbonControlId
    {
        public string CustomId { get; internal set; }
    }

    public class RibbonUI
    {
        private readonly RibbonBase ribbon;

        internal RibbonUI(RibbonBase ribbon)
        {
            this.ribbon = ribbon;
        }

        public void ActivateTab(string ControlID)
        {
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                if (tab.Name == ControlID)
                {
                    tab.Activate();
                }
            }
        }
    }

    public class RibbonBase : System.ComponentModel.Component, IRibbonExtension
    {
        public RibbonBase(RibbonFactory factory)
        {
            Factory = factory;
            Tabs = new List<RibbonTab>();
            RibbonUI = new RibbonUI(this);
        }

        public RibbonFactory Factory { get; private set; }
        public IList<RibbonTab> Tabs { get; private set; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public object Tag { get; set; }
        public RibbonUI RibbonUI { get; private set; }

        public event RibbonUIEventHandler Load;

        /// <summary>
        /// Raised by the host once the ribbon is shown.
        /// </summary>
        public void OnLoad()
        {
            if (Load != null)
            {
                Load(this, new RibbonUIEventArgs());
            }
        }
    }

    public abstract class RibbonComponent
    {
        public string Name { get; set; }
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonTab : RibbonComponent
    {
        public RibbonTab()
        {
            Groups = new List<RibbonGroup>();
        }

        public string Label { get; set; }
        public IList<RibbonGroup> Groups { get; private set; }

        public RibbonControlId ControlId
        {
            get { return new RibbonControlId { CustomId = Name }; }
        }

        /// <summary>
        /// RibbonUI.ActivateTab asks the host to bring this tab forward.
        /// </summary>
        public event EventHandler Activated;

        internal void Activate()
        {
            if (Activated != null)
            {
                Activated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The tab as a tool strip: its groups in order, separated.
        /// </summary>
        public ToolStrip CreateToolStrip()
        {
            ToolStrip strip = new ToolStrip();
            strip.ImageScalingSize = new Size(32, 32);
            strip.GripStyle = ToolStripGripStyle.Hidden;
            foreach (RibbonGroup group in Groups)
            {
                if (strip.Items.Count > 0)
                {
                    strip.Items.Add(new ToolStripSeparator());
                }
                foreach (RibbonControl c in group.Items)
                {
                    strip.Items.Add(c.CreateItem(false));
                }
            }
            return strip;
        }
    }

    public class RibbonGroup : RibbonComponent
    {
        public RibbonGroup()
        {
            Items = new List<RibbonControl>();
        }

        public IList<RibbonControl> Items { get; private set; }
    }

    public abstract class RibbonControl : RibbonComponent
    {
        private string label = "";
        private bool enabled = true;
        private bool visible = true;
        private Image image;
        private bool showImage;
        private string screenTip = "";
        private string superTip = "";
        private RibbonControlSize controlSize = RibbonControlSize.RibbonControlSizeRegular;
        protected ToolStripItem item;

        public string Label { get { return label; } set { label = value; Update(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Update(); } }
        public bool Visible { get { return visible; } set { visible = value; Update(); } }
        public Image Image { get { return image; } set { image = value; Update(); } }
        public bool ShowImage { get { return showImage; } set { showImage = value; Update(); } }
        public string ScreenTip { get { return screenTip; } set { screenTip = value; Update(); } }
        public string SuperTip { get { return superTip; } set { superTip = value; Update(); } }
        public RibbonControlSize ControlSize { get { return controlSize; } set { controlSize = value; Update(); } }

        internal ToolStripItem CreateItem(bool inMenu)
        {
            item = Create(inMenu);
            Update();
            return item;
        }

        protected abstract ToolStripItem Create(bool inMenu);

        /// <summary>
        /// Shows the values on the item, on the thread that owns its strip.
        /// </summary>
        private void Update()
        {
            if (item == null)
            {
                return;
            }
            Action apply = delegate
            {
                item.Text = label == null ? "" : label.Trim();
                item.Enabled = enabled;
                item.Available = visible;
                item.Image = showImage ? image : null;
                // The Office ribbon shows ScreenTip as a bold tooltip heading with SuperTip
                // beneath it; this stub joins the two with a line break into one plain tooltip
                // text.
                item.ToolTipText = (screenTip + "\n" + superTip).Trim();
                bool large = controlSize == RibbonControlSize.RibbonControlSizeLarge;
                item.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                item.DisplayStyle = showImage ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Text;
            };
            Control owner = item.Owner;
            if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
            {
                owner.BeginInvoke(apply);
            }
            else
            {
                apply();
            }
        }
    }

    public class RibbonButton : RibbonControl
    {
        public event RibbonControlEventHandler Click;

        protected override ToolStripItem Create(bool inMenu)
        {
            ToolStripItem b = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            b.Click += delegate
            {
                if (Click != null)
                {
                    Click(this, new RibbonControlEventArgs());
                }
            };
            return b;
        }
    }

    public class RibbonMenu : RibbonControl
    {
        public RibbonMenu()
        {
            Items = new List<RibbonControl>();
        }

        public IList<RibbonControl> Items { get; private set; }

        protected override ToolStripItem Create(bool inMenu)
        {
            ToolStripDropDownButton menu = new ToolStripDropDownButton();
            foreach (RibbonControl c in Items)
            {
                menu.DropDownItems.Add(c.CreateItem(true));
            }
            return menu;
        }
    }
}
