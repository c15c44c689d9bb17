/*
 * Shows a borderless dialog that turns each slide into a thumbnail so the user can choose which
 * slides to upload or update. The constructor starts a background thread that waits for the window
 * handle. That thread then marshals each slide export and its thumbnail build onto the UI thread.
 * Each ImageInfo's isUpload flag mirrors whether its thumbnail shows the cover overlay, and
 * clicks, the select-all box and the OK check all read or write that pairing. OK needs at least
 * one flagged slide, releases the thumbnail bitmaps, closes the form and then calls the callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using XJPowerPoint.Properties;
using Microsoft.Office.Interop.PowerPoint;

namespace XJPowerPoint
{
	public class FormUpload : System.Windows.Forms.Form
	{
		/// <summary>
		/// Callback that btnOK_Click runs after the form has closed.
		/// </summary>
		public delegate void okDelegate();

		/// <summary>
		/// Thumbnail size in pixels; setPicture pads it by BORDER_INTERVAL on every side, giving a
		/// 148x113 border panel.
		/// </summary>
		private const int IMG_WIDTH = 140;

		private const int IMG_HEIGHT = 105;

		private const int FIRST_POINT_X = 32;

		private const int FIRST_POINT_Y = 12;

		private const int LEVEL_INTERVAL = 24;

		private const int VERTICAL_INTERVAL = 42;

		private const int BORDER_INTERVAL = 4;

		/// <summary>
		/// Slide list and export folder shared with the loader thread; the thumbnail Tag values
		/// index into imgInfos.
		/// </summary>
		private UploadDatas imgDatas;

		private XJPowerPoint.FormUpload.okDelegate okDele;

		private XJMenubar xjMenubar1;

		private UCFrame ucFrame1;

		private System.Windows.Forms.Button buttonClose;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.CheckBox checkBox;

		private System.Windows.Forms.Button button5;

		private System.Windows.Forms.Button btnOK;

		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.OpenFileDialog openFileDialog1;

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPictures;

		private System.Windows.Forms.Panel panelMain;

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

		private System.Windows.Forms.Label label6;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.Label label5;

		private System.Windows.Forms.Panel panelLoading;

		private System.Windows.Forms.PictureBox pictureBoxLoading;

		private System.Windows.Forms.Label label7;

		/// <summary>
		/// Border panels created by setPicture, one per thumbnail.
		/// </summary>
		private System.Collections.Generic.List<System.Windows.Forms.Control> panelControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();

		/// <summary>
		/// Thumbnail boxes appended in load order; refreshCheckBoxState and checkBox_Click walk
		/// this list.
		/// </summary>
		public System.Collections.Generic.List<System.Windows.Forms.Control> pictureControls = new System.Collections.Generic.List<System.Windows.Forms.Control>();

		/// <summary>
		/// One flag shared by every border panel, read by panel_paint_normal when a panel is
		/// refreshed.
		/// </summary>
		private bool isHover = false;

		private System.ComponentModel.IContainer components = null;

		public FormUpload(XJPowerPoint.FormUpload.okDelegate ok, object datas)
		{
			this.imgDatas = (UploadDatas)datas;
			// This can run before InitializeComponent because the thread touches no control until
			// IsHandleCreated is true.
			this.initPicture();
			this.InitializeComponent();
			this.okDele = ok;
			Utils.setIcon(this);
		}
		public void setPicture(string imagePath, int index)
		{
			int count = this.imgDatas.imgInfos.Count;
			// The caller must pass a valid index; the entry's isUpload flag is set here to match
			// the overlay.
			ImageInfo imageInfo = this.imgDatas.imgInfos[index];
			this.isHover = false;
			System.Windows.Forms.Panel panel = new System.Windows.Forms.Panel();
			// Border panel at (24,0) inside its page cell; the thumbnail sits 4 px in, so the
			// painted border frames it.
			panel.Location = new System.Drawing.Point(LEVEL_INTERVAL, 0);
			panel.Size = new System.Drawing.Size(IMG_WIDTH + 2 * BORDER_INTERVAL, IMG_HEIGHT + 2 * BORDER_INTERVAL);
			panel.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_paint_normal);
			this.panelControls.Add(panel);
			System.Windows.Forms.PictureBox pictureBox = new System.Windows.Forms.PictureBox();
			pictureBox.Tag = index;
			pictureBox.Location = new System.Drawing.Point(BORDER_INTERVAL, BORDER_INTERVAL);
			pictureBox.Size = new System.Drawing.Size(IMG_WIDTH, IMG_HEIGHT);
			// The file stays open as long as this bitmap lives; disposeControls releases it.
			pictureBox.BackgroundImage = System.Drawing.Image.FromFile(imagePath);
			// A slide without an imageID starts selected, with the overlay shown and isUpload set.
			if (Utils.isEmpty(imageInfo.imageID))
			{
				pictureBox.Image = Resources.cover2;
				imageInfo.isUpload = true;
			}
			this.pictureControls.Add(pictureBox);
			pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			pictureBox.MouseHover += new System.EventHandler(this.pBox_MouseHover);
			pictureBox.MouseLeave += new System.EventHandler(this.pBox_MouseLeave);
			pictureBox.Click += new System.EventHandler(this.pBox_Click);
			panel.Controls.Add(pictureBox);
			System.Windows.Forms.Label label = new System.Windows.Forms.Label();
			// Caption sits 6 px under the border panel, e.g. y = 0 + 113 + 6 = 119, and shows
			// "3/5" for index 2 of 5.
			label.Location = new System.Drawing.Point(panel.Location.X, panel.Location.Y + panel.Size.Height + 6);
			label.Size = new System.Drawing.Size(panel.Size.Width, 12);
			label.Text = string.Format("{0}/{1}", index + 1, count);
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			label.Font = new System.Drawing.Font("微软雅黑", 8f);
			label.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
			System.Windows.Forms.Panel panelPage = new System.Windows.Forms.Panel();
			// Cell is 172x131: the panel width plus the 24 px left offset, and the panel height
			// plus the 12 px caption plus the 6 px gap.
			panelPage.Size = new System.Drawing.Size(panel.Size.Width + LEVEL_INTERVAL, panel.Size.Height + label.Height + 6);
			panelPage.Controls.Add(panel);
			panelPage.Controls.Add(label);
			this.flowLayoutPictures.Controls.Add(panelPage);
		}
		public void initPicture()
		{
			System.Threading.ParameterizedThreadStart start = new System.Threading.ParameterizedThreadStart(this.setPictureThread);
			System.Threading.Thread thread = new System.Threading.Thread(start);
			thread.Start(this.imgDatas);
		}
		private void setPictureThread(object datas)
		{
			UploadDatas uploadDatas = (UploadDatas)datas;
			// Invoke needs a window handle, so the loop polls every 500 ms until the form has been
			// shown.
			while (!base.IsHandleCreated)
			{
				System.Threading.Thread.Sleep(500);
			}
			// Closing the form destroys its handle, and Invoke then throws: the remaining thumbnails
			// are not loaded.
			try
			{
				int i = 0;
				while (i < uploadDatas.imgInfos.Count)
				{
					// Clears every flag first; setPicture sets it again only for slides with no
					// imageID.
					uploadDatas.imgInfos[i].isUpload = false;
					ImageInfo imageInfo = uploadDatas.imgInfos[i];
					// Plain concatenation, so imgPath must end with a separator; slide 2 gives
					// imgPath + "page_ppt2.png".
					string imagePath = uploadDatas.imgPath + string.Format("page_ppt{0}.png", i);
					// Invoke blocks until the delegate finishes, so the captured i is still this
					// pass's value when setPicture reads it.
					base.Invoke(new MethodInvoker(delegate
					{
						try
						{
							// Exports at the primary screen's resolution. A failure shows its
							// message, skips that slide's thumbnail and lets the loop go on.
							imageInfo.slide.Export(imagePath, "png", System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height);
							this.setPicture(imagePath, i);
						}
						catch (System.Exception ex)
						{
							Utils.showMsgBoxRead(ex.Message);
						}
					}));
					i++;
				}
				// Runs after every slide is tried: hides the loading panel and syncs select-all
				// with the overlays.
				base.Invoke(new MethodInvoker(delegate
				{
					this.panelLoading.Hide();
					this.refreshCheckBoxState();
				}));
			}
			catch (System.InvalidOperationException)
			{
			}
		}
		/// <summary>
		/// Sets the shared flag and repaints only this thumbnail's border panel.
		/// </summary>
		private void pBox_MouseHover(object sender, System.EventArgs e)
		{
			this.isHover = true;
			System.Windows.Forms.PictureBox pictureBox = (System.Windows.Forms.PictureBox)sender;
			System.Windows.Forms.Panel panel = (System.Windows.Forms.Panel)pictureBox.Parent;
			panel.Refresh();
		}
		private void pBox_MouseLeave(object sender, System.EventArgs e)
		{
			this.isHover = false;
			System.Windows.Forms.PictureBox pictureBox = (System.Windows.Forms.PictureBox)sender;
			System.Windows.Forms.Panel panel = (System.Windows.Forms.Panel)pictureBox.Parent;
			panel.Refresh();
		}
		private void pBox_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.PictureBox pictureBox = (System.Windows.Forms.PictureBox)sender;
			// Toggles the overlay and isUpload together, whatever the imageID.
			ImageInfo imageInfo = this.imgDatas.imgInfos[(int)pictureBox.Tag];
			if (pictureBox.Image != null)
			{
				pictureBox.Image = null;
				imageInfo.isUpload = false;
			}
			else
			{
				imageInfo.isUpload = true;
				pictureBox.Image = Resources.cover2;
			}
			this.refreshCheckBoxState();
		}
		private void refreshCheckBoxState()
		{
			// Checked only when every thumbnail has the overlay; it stops at the first one without
			// it, and an empty list leaves it checked.
			this.checkBox.Checked = true;
			for (int i = 0; i < this.pictureControls.Count; i++)
			{
				System.Windows.Forms.PictureBox pictureBox = (System.Windows.Forms.PictureBox)this.pictureControls[i];
				if (pictureBox.Image == null)
				{
					this.checkBox.Checked = false;
					return;
				}
			}
		}
		private void checkBox_Click(object sender, System.EventArgs e)
		{
			// The box has already toggled when Click fires, so Checked is the new state to apply
			// to every thumbnail.
			System.Windows.Forms.CheckBox checkBox = (System.Windows.Forms.CheckBox)sender;
			foreach (System.Windows.Forms.Control control in this.pictureControls)
			{
				System.Windows.Forms.PictureBox pBox = (System.Windows.Forms.PictureBox)control;
				this.setImgUpload(pBox, checkBox.Checked);
			}
			// Recomputes from the overlays, because setImgUpload leaves entries without an imageID
			// unchanged.
			this.refreshCheckBoxState();
		}
		private void setImgUpload(System.Windows.Forms.PictureBox pBox, bool isCheck)
		{
			ImageInfo imageInfo = this.imgDatas.imgInfos[(int)pBox.Tag];
			// Entries with a null imageID keep their current overlay and flag.
			if (imageInfo.imageID == null)
			{
				return;
			}
			imageInfo.isUpload = isCheck;
			if (isCheck)
			{
				pBox.Image = Resources.cover2;
			}
			else
			{
				pBox.Image = null;
			}
		}
		private void panel_paint_normal(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Windows.Forms.Panel panel = (System.Windows.Forms.Panel)sender;
			// Draws a 1 px solid border on all four sides: orange while isHover is set, light grey
			// otherwise.
			System.Windows.Forms.ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle, this.isHover ? System.Drawing.Color.FromArgb(255, 157, 32) : System.Drawing.Color.FromArgb(229, 229, 229), 1, System.Windows.Forms.ButtonBorderStyle.Solid, this.isHover ? System.Drawing.Color.FromArgb(255, 157, 32) : System.Drawing.Color.FromArgb(229, 229, 229), 1, System.Windows.Forms.ButtonBorderStyle.Solid, this.isHover ? System.Drawing.Color.FromArgb(255, 157, 32) : System.Drawing.Color.FromArgb(229, 229, 229), 1, System.Windows.Forms.ButtonBorderStyle.Solid, this.isHover ? System.Drawing.Color.FromArgb(255, 157, 32) : System.Drawing.Color.FromArgb(229, 229, 229), 1, System.Windows.Forms.ButtonBorderStyle.Solid);
		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int selectedCount = 0;
			foreach (ImageInfo imageInfo in this.imgDatas.imgInfos)
			{
				if (imageInfo.isUpload)
				{
					selectedCount++;
					// Stops at the first selected slide; selectedCount is only 0 or 1.
					break;
				}
			}
			// OK needs at least one slide marked for upload.
			if (selectedCount == 0)
			{
				Utils.showMsgBoxRead("请选择想要上传/更新的图片！");
				return;
			}
			this.disposeControls(null);
			base.Close();
			// The callback runs only after the bitmaps are released and the form is closed.
			this.okDele();
		}
		/// <summary>
		/// Walks down recursively from flowLayoutPictures, disposing each thumbnail's file-loaded
		/// BackgroundImage and skipping the loading panel's subtree.
		/// </summary>
		private void disposeControls(System.Windows.Forms.Control control = null)
		{
			if (this.panelLoading == control)
			{
				return;
			}
			if (null == control)
			{
				this.disposeControls(this.flowLayoutPictures);
			}
			else
			{
				// Matches exact type names, so derived control types are neither disposed nor
				// descended into.
				if (control.GetType().Name == "PictureBox")
				{
					System.Windows.Forms.PictureBox pictureBox = (System.Windows.Forms.PictureBox)control;
					pictureBox.BackgroundImage.Dispose();
				}
				else
				{
					if (control.GetType().Name == "Panel" || control.GetType().Name == "FlowLayoutPanel")
					{
						// This cast also works for FlowLayoutPanel, which derives from Panel.
						System.Windows.Forms.Panel panel = (System.Windows.Forms.Panel)control;
						System.Windows.Forms.Control.ControlCollection controls = panel.Controls;
						for (int i = 0; i < controls.Count; i++)
						{
							this.disposeControls(controls[i]);
						}
					}
				}
			}
		}
		/// <summary>
		/// Shared by the title-bar close button and Cancel; it releases the thumbnail bitmaps
		/// without calling the callback.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.disposeControls(null);
			base.Close();
		}
		/// <summary>
		/// Disposes the designer container when disposing is true, then the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds a fixed 600x525 borderless layout. panelMain and panelLoading are the first
		/// children of flowLayoutPictures, so thumbnails added by setPicture flow after them.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUpload));
			checkBox = new System.Windows.Forms.CheckBox();
			label6 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label4 = new System.Windows.Forms.Label();
			label5 = new System.Windows.Forms.Label();
			flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			panelMain = new System.Windows.Forms.Panel();
			flowLayoutPictures = new System.Windows.Forms.FlowLayoutPanel();
			panelLoading = new System.Windows.Forms.Panel();
			label7 = new System.Windows.Forms.Label();
			pictureBoxLoading = new System.Windows.Forms.PictureBox();
			label3 = new System.Windows.Forms.Label();
			btnOK = new System.Windows.Forms.Button();
			button5 = new System.Windows.Forms.Button();
			openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			buttonClose = new System.Windows.Forms.Button();
			label1 = new System.Windows.Forms.Label();
			xjMenubar1 = new XJMenubar();
			ucFrame1 = new UCFrame();
			flowLayoutPanel1.SuspendLayout();
			panelMain.SuspendLayout();
			flowLayoutPictures.SuspendLayout();
			panelLoading.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBoxLoading)).BeginInit();
			SuspendLayout();
			checkBox.AutoSize = true;
			checkBox.BackColor = System.Drawing.Color.White;
			checkBox.Font = new System.Drawing.Font("微软雅黑", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			checkBox.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			checkBox.Location = new System.Drawing.Point(27, 490);
			checkBox.Name = "checkBox";
			checkBox.Size = new System.Drawing.Size(56, 24);
			checkBox.TabIndex = 0;
			checkBox.Text = "全选";
			checkBox.UseVisualStyleBackColor = false;
			checkBox.Click += new System.EventHandler(checkBox_Click);
			label6.AutoSize = true;
			label6.Font = new System.Drawing.Font("微软雅黑", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			label6.ForeColor = System.Drawing.Color.FromArgb(255, 157, 32);
			label6.Location = new System.Drawing.Point(0, 0);
			label6.Margin = new System.Windows.Forms.Padding(0);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(13, 16);
			label6.TabIndex = 26;
			label6.Text = "*";
			label2.AutoSize = true;
			label2.Font = new System.Drawing.Font("微软雅黑", 13f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			label2.Location = new System.Drawing.Point(13, 0);
			label2.Margin = new System.Windows.Forms.Padding(0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(87, 19);
			label2.TabIndex = 25;
			label2.Text = "选择图片进行";
			label4.AutoSize = true;
			label4.Font = new System.Drawing.Font("微软雅黑", 13f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			label4.ForeColor = System.Drawing.Color.FromArgb(255, 157, 32);
			label4.Location = new System.Drawing.Point(100, 0);
			label4.Margin = new System.Windows.Forms.Padding(0);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(67, 19);
			label4.TabIndex = 26;
			label4.Text = "上传/更新";
			label5.AutoSize = true;
			label5.Font = new System.Drawing.Font("微软雅黑", 13f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			label5.ForeColor = System.Drawing.Color.FromArgb(55, 55, 55);
			label5.Location = new System.Drawing.Point(167, 0);
			label5.Margin = new System.Windows.Forms.Padding(0);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(147, 19);
			label5.TabIndex = 27;
			label5.Text = "(删除图片录音也将删除)";
			flowLayoutPanel1.AutoSize = true;
			flowLayoutPanel1.Controls.Add(label6);
			flowLayoutPanel1.Controls.Add(label2);
			flowLayoutPanel1.Controls.Add(label4);
			flowLayoutPanel1.Controls.Add(label5);
			flowLayoutPanel1.Location = new System.Drawing.Point(0, 3);
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			flowLayoutPanel1.Size = new System.Drawing.Size(585, 20);
			flowLayoutPanel1.TabIndex = 28;
			panelMain.BackColor = System.Drawing.Color.White;
			panelMain.Controls.Add(flowLayoutPanel1);
			panelMain.Location = new System.Drawing.Point(0, 3);
			panelMain.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
			panelMain.Name = "panelMain";
			panelMain.Size = new System.Drawing.Size(557, 25);
			panelMain.TabIndex = 26;
			flowLayoutPictures.AutoScroll = true;
			flowLayoutPictures.BackColor = System.Drawing.Color.White;
			flowLayoutPictures.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			flowLayoutPictures.Controls.Add(panelMain);
			flowLayoutPictures.Controls.Add(panelLoading);
			flowLayoutPictures.Location = new System.Drawing.Point(15, 41);
			flowLayoutPictures.Name = "flowLayoutPictures";
			flowLayoutPictures.Size = new System.Drawing.Size(582, 429);
			flowLayoutPictures.TabIndex = 26;
			panelLoading.Controls.Add(label7);
			panelLoading.Controls.Add(pictureBoxLoading);
			panelLoading.Location = new System.Drawing.Point(3, 34);
			panelLoading.Name = "panelLoading";
			panelLoading.Size = new System.Drawing.Size(554, 384);
			panelLoading.TabIndex = 27;
			label7.AutoSize = true;
			label7.Font = new System.Drawing.Font("微软雅黑", 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			label7.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			label7.Location = new System.Drawing.Point(225, 202);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(88, 20);
			label7.TabIndex = 1;
			label7.Text = "努力加载中...";
			pictureBoxLoading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			pictureBoxLoading.Image = Resources.loading;
			pictureBoxLoading.Location = new System.Drawing.Point(252, 147);
			pictureBoxLoading.Name = "pictureBoxLoading";
			pictureBoxLoading.Size = new System.Drawing.Size(35, 35);
			pictureBoxLoading.TabIndex = 0;
			pictureBoxLoading.TabStop = false;
			label3.BackColor = System.Drawing.Color.FromArgb(219, 219, 219);
			label3.ForeColor = System.Drawing.Color.Black;
			label3.Location = new System.Drawing.Point(-1, 473);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(600, 1);
			label3.TabIndex = 23;
			openFileDialog1.FileName = "openFileDialog1";
			btnOK.BackColor = System.Drawing.Color.Transparent;
			btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
			btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			btnOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(222, 222, 222);
			btnOK.FlatAppearance.BorderSize = 0;
			btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			btnOK.Font = new System.Drawing.Font("微软雅黑", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			btnOK.ForeColor = System.Drawing.Color.White;
			btnOK.Location = new System.Drawing.Point(316, 483);
			btnOK.Margin = new System.Windows.Forms.Padding(0);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(90, 30);
			btnOK.TabIndex = 22;
			btnOK.TabStop = false;
			btnOK.Text = "确定";
			btnOK.UseVisualStyleBackColor = false;
			btnOK.Click += new System.EventHandler(btnOK_Click);
			button5.BackColor = System.Drawing.Color.White;
			button5.BackgroundImage = Resources.up_cancel;
			button5.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			button5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(222, 222, 222);
			button5.FlatAppearance.BorderSize = 0;
			button5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			button5.Font = new System.Drawing.Font("微软雅黑", 14f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			button5.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			button5.Location = new System.Drawing.Point(186, 483);
			button5.Margin = new System.Windows.Forms.Padding(0);
			button5.Name = "button5";
			button5.Size = new System.Drawing.Size(90, 30);
			button5.TabIndex = 21;
			button5.TabStop = false;
			button5.Text = "取消";
			button5.UseVisualStyleBackColor = false;
			button5.Click += new System.EventHandler(buttonClose_Click);
			buttonClose.BackColor = System.Drawing.SystemColors.MenuBar;
			buttonClose.FlatAppearance.BorderSize = 0;
			buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			buttonClose.Font = new System.Drawing.Font("微软雅黑", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			buttonClose.ForeColor = System.Drawing.Color.FromArgb(151, 151, 151);
			buttonClose.Image = ((System.Drawing.Image)(resources.GetObject("buttonClose.Image")));
			buttonClose.Location = new System.Drawing.Point(562, 0);
			buttonClose.Margin = new System.Windows.Forms.Padding(0);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new System.Drawing.Size(38, 38);
			buttonClose.TabIndex = 4;
			buttonClose.TabStop = false;
			buttonClose.UseVisualStyleBackColor = false;
			buttonClose.Click += new System.EventHandler(buttonClose_Click);
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("微软雅黑", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			label1.Location = new System.Drawing.Point(12, 13);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(106, 19);
			label1.TabIndex = 5;
			label1.Text = "上传/更新课程";
			xjMenubar1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			xjMenubar1.BackColor = System.Drawing.SystemColors.MenuBar;
			xjMenubar1.Cursor = System.Windows.Forms.Cursors.SizeAll;
			xjMenubar1.Location = new System.Drawing.Point(0, 0);
			xjMenubar1.Margin = new System.Windows.Forms.Padding(0);
			xjMenubar1.Name = "xjMenubar1";
			xjMenubar1.Size = new System.Drawing.Size(600, 38);
			xjMenubar1.TabIndex = 0;
			xjMenubar1.testProp = 0;
			ucFrame1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			ucFrame1.BackColor = System.Drawing.Color.FromArgb(222, 222, 222);
			ucFrame1.Location = new System.Drawing.Point(0, 0);
			ucFrame1.Margin = new System.Windows.Forms.Padding(0);
			ucFrame1.Name = "ucFrame1";
			ucFrame1.Size = new System.Drawing.Size(600, 525);
			ucFrame1.TabIndex = 1;
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			ClientSize = new System.Drawing.Size(600, 525);
			ControlBox = false;
			Controls.Add(flowLayoutPictures);
			Controls.Add(label3);
			Controls.Add(btnOK);
			Controls.Add(button5);
			Controls.Add(checkBox);
			Controls.Add(label1);
			Controls.Add(buttonClose);
			Controls.Add(xjMenubar1);
			Controls.Add(ucFrame1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			Name = "FormUpload";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "FormUpload";
			flowLayoutPanel1.ResumeLayout(false);
			flowLayoutPanel1.PerformLayout();
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			flowLayoutPictures.ResumeLayout(false);
			panelLoading.ResumeLayout(false);
			panelLoading.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBoxLoading)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
