/*
 * Builds the course form from the current course and from the server's class and tag lists. The
 * user can tick or add tags and upload a new cover; the upload only updates the form's own
 * headerImage and localCover until save. On save, every field is copied into the shared course
 * object. If the check or the save fails, each field is restored, so the shared object changes
 * only on success.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 创建课程，或在已创建时编辑课程：标题、分类、标签、简介、封面。保存成功后值留在
    /// XJInfo.current()，needSaveLocal 为 true，由 RibbonXJ 存入演示文稿；失败时恢复原值。
    /// </summary>
    public class FormSaveXJ : FormXJBase
    {
        private TextBox textBoxTitle;
        private ComboBox comboBoxClass;
        private FlowLayoutPanel panelLabels;
        private TextBox textBoxLabel;
        private TextBox textBoxIntro;
        private PictureBox pictureBoxCover;
        /// <summary>
        /// Runs in step with the combo box items: classIds[i] is the id for item i, because the box
        /// shows only names.
        /// </summary>
        private readonly List<string> classIds = new List<string>();
        private string headerImage;
        private string localCover;

        public FormSaveXJ()
        {
            XJInfo xj = XJInfo.current();
            headerImage = xj.header_image;
            localCover = xj.localCover;
            Dictionary<string, string> classes;
            XJApi.getTalkclasses(out classes);
            Dictionary<string, string> tags;
            XJApi.getTags(out tags);
            InitializeComponent(xj, classes, tags);
        }

        /// <summary>
        /// Lays out rows top to bottom with a running y, and the final y sets the window height.
        /// With tags, y ends at 58+40+40+62+44+84+124 = 452, giving a 502-high window; without
        /// tags, the 62 and 44 are skipped. If neither the course's class nor the unclassified id
        /// is listed, nothing is selected.
        /// </summary>
        private void InitializeComponent(XJInfo xj, Dictionary<string, string> classes, Dictionary<string, string> tags)
        {
            SuspendLayout();
            int y = 58;
            createLabel("标题", 30, y + 3, 60, 20);
            textBoxTitle = createTextBox(xj.title, y, 24);
            y += 40;

            createLabel("分类", 30, y + 3, 60, 20);
            comboBoxClass = new ComboBox();
            comboBoxClass.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxClass.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            comboBoxClass.Location = new Point(90, y);
            comboBoxClass.Size = new Size(200, 24);
            foreach (KeyValuePair<string, string> item in classes)
            {
                classIds.Add(item.Key);
                comboBoxClass.Items.Add(item.Value);
            }
            // 没有分类时选“未分类”
            int index = classIds.IndexOf(xj.class_id);
            if (index < 0)
            {
                index = classIds.IndexOf(XJInfo.CLASS_TYPE_NOT_CLASS);
            }
            if (index >= 0)
            {
                comboBoxClass.SelectedIndex = index;
            }
            Controls.Add(comboBoxClass);
            y += 40;

            // getTags 给出 null 时不显示标签
            if (tags != null)
            {
                createLabel("标签", 30, y + 3, 60, 20);
                panelLabels = new FlowLayoutPanel();
                panelLabels.AutoScroll = true;
                panelLabels.BackColor = Color.White;
                panelLabels.Location = new Point(90, y);
                panelLabels.Size = new Size(400, 56);
                foreach (KeyValuePair<string, string> item in tags)
                {
                    addLabelBox(item.Key, item.Value, xj.labels.ContainsKey(item.Key));
                }
                Controls.Add(panelLabels);
                y += 62;
                textBoxLabel = new TextBox();
                textBoxLabel.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
                textBoxLabel.Location = new Point(90, y + 3);
                textBoxLabel.Size = new Size(200, 24);
                Controls.Add(textBoxLabel);
                createButton("添加标签", false, 300, y, new EventHandler(buttonAddLabel_Click));
                y += 44;
            }

            createLabel("简介", 30, y + 3, 60, 20);
            textBoxIntro = createTextBox(xj.introduction, y, 70);
            textBoxIntro.Multiline = true;
            textBoxIntro.ScrollBars = ScrollBars.Vertical;
            y += 84;

            createLabel("封面", 30, y + 3, 60, 20);
            pictureBoxCover = new PictureBox();
            pictureBoxCover.BorderStyle = BorderStyle.FixedSingle;
            pictureBoxCover.Location = new Point(90, y);
            pictureBoxCover.Size = new Size(160, 100);
            pictureBoxCover.SizeMode = PictureBoxSizeMode.Zoom;
            Controls.Add(pictureBoxCover);
            showCover();
            createButton("选择图片", false, 270, y + 70, new EventHandler(buttonCover_Click));
            y += 124;

            createButton("取消", false, 300, y, new EventHandler(buttonClose_Click));
            createButton("保存", true, 400, y, new EventHandler(buttonSave_Click));
            initFrame(xj.isCreateXJ() ? "编辑课程" : "创建课程", 520, y + 50);
            ResumeLayout(false);
        }

        private TextBox createTextBox(string text, int y, int height)
        {
            TextBox textBox = new TextBox();
            textBox.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            textBox.Location = new Point(90, y);
            textBox.Size = new Size(400, height);
            textBox.Text = text;
            Controls.Add(textBox);
            return textBox;
        }

        private void addLabelBox(string id, string name, bool check)
        {
            CheckBox box = new CheckBox();
            box.AutoSize = true;
            box.Checked = check;
            box.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            box.ForeColor = TEXT_COLOR;
            box.Tag = id;
            box.Text = name;
            panelLabels.Controls.Add(box);
        }

        private void showCover()
        {
            // An empty or missing local cover path shows the default cover instead.
            pictureBoxCover.Image = FormShowQRCode.loadImage(localCover) ?? Utils.getXJCoverDeafault();
        }

        private void buttonAddLabel_Click(object sender, EventArgs e)
        {
            string name = textBoxLabel.Text.Trim();
            string id;
            // The server assigns the tag id; on failure the typed name stays in the box.
            if (!XJApi.addLabel(out id, name))
            {
                return;
            }
            textBoxLabel.Text = "";
            // 同名标签已在列表中时只勾选
            foreach (CheckBox box in panelLabels.Controls)
            {
                if ((string)box.Tag == id)
                {
                    box.Checked = true;
                    return;
                }
            }
            addLabelBox(id, name, true);
        }

        private void buttonCover_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "图片|*.png;*.jpg;*.jpeg;*.gif;*.bmp";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                Net.UploadRespone respone;
                if (!Net.HttpUploadFile(out respone, dialog.FileName))
                {
                    Utils.showMsgBoxRead("封面上传失败！");
                    return;
                }
                // New-style products store the full URL and others store a relative one.
                // localCover keeps the picked file so the preview can reload it.
                headerImage = IProduct.instance().isXJNew() ? respone.url : Utils.getRelativeUrl(respone.url);
                localCover = dialog.FileName;
                showCover();
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            XJInfo xj = XJInfo.current();
            string oldTitle = xj.title;
            string oldClass = xj.class_id;
            string oldIntro = xj.introduction;
            string oldHeader = xj.header_image;
            string oldCover = xj.localCover;
            // The dictionary reference is kept, not copied; the code below swaps in a new
            // dictionary instead of editing this one, so it stays intact for the rollback.
            Dictionary<string, string> oldLabels = xj.labels;

            xj.title = textBoxTitle.Text.Trim();
            xj.class_id = comboBoxClass.SelectedIndex < 0 ? "" : classIds[comboBoxClass.SelectedIndex];
            xj.introduction = textBoxIntro.Text;
            xj.header_image = headerImage;
            xj.localCover = localCover;
            // Without the tag panel (tags was null), the course's existing labels are left as they
            // are.
            if (panelLabels != null)
            {
                xj.labels = new Dictionary<string, string>();
                foreach (CheckBox box in panelLabels.Controls)
                {
                    if (box.Checked)
                    {
                        xj.labels[(string)box.Tag] = box.Text;
                    }
                }
            }

            string msg;
            // canSaveXJ short-circuits, so nothing is sent when it rejects the values; msg is not
            // shown here.
            if (XJApi.canSaveXJ(out msg, xj) && XJApi.saveXJInfo(xj, false))
            {
                xj.needSaveLocal = true;
                Close();
                return;
            }
            xj.title = oldTitle;
            xj.class_id = oldClass;
            xj.introduction = oldIntro;
            xj.header_image = oldHeader;
            xj.localCover = oldCover;
            xj.labels = oldLabels;
        }
    }
}
