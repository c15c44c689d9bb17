/*
 * Lists the member's stored files ten per page in a three-column list. Each page is fetched from
 * the server on load and on the previous and next buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace XJPowerPoint
{
    /// <summary>
    /// 课程库：登录成员存放在服务器上的文件，每页 10 个。
    /// </summary>
    public class FormXJLibrary : FormXJBase
    {
        private const int PAGE_SIZE = 10;
        private ListView listFiles;
        private Label labelPage;
        private Button buttonPrev;
        private Button buttonNext;
        private int page = 0;
        private int total = 0;

        public FormXJLibrary()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            listFiles = new ListView();
            listFiles.Font = new Font("微软雅黑", 13f, FontStyle.Regular, GraphicsUnit.Pixel);
            listFiles.FullRowSelect = true;
            listFiles.Location = new Point(15, 50);
            listFiles.Size = new Size(570, 300);
            listFiles.View = View.Details;
            listFiles.Columns.Add("标题", 330);
            listFiles.Columns.Add("分类", 120);
            listFiles.Columns.Add("大小", 100);
            Controls.Add(listFiles);
            labelPage = createLabel("", 15, 368, 250, 24);
            buttonPrev = createButton("上一页", false, 385, 362, delegate { showPage(page - 1); });
            buttonNext = createButton("下一页", true, 495, 362, delegate { showPage(page + 1); });
            initFrame("课程库", 600, 410);
            ResumeLayout(false);
            Load += delegate { showPage(0); };
        }

        private void showPage(int index)
        {
            List<StoreData> stores;
            // A failed fetch returns before page and the list change, so the old page stays shown.
            if (!XJApi.getTalkStores(out stores, out total, index * PAGE_SIZE, PAGE_SIZE))
            {
                return;
            }
            page = index;
            listFiles.Items.Clear();
            foreach (StoreData store in stores)
            {
                listFiles.Items.Add(new ListViewItem(new string[] { store.title, store.class_name, sizeText(store.size) }));
            }
            // Rounds up, so a total of 25 gives 3 pages; a total of 0 still counts as 1 page, so
            // the label reads 1/1.
            int pages = Math.Max(1, (total + PAGE_SIZE - 1) / PAGE_SIZE);
            labelPage.Text = string.Format("共 {0} 个文件，第 {1}/{2} 页", total, page + 1, pages);
            buttonPrev.Enabled = page > 0;
            buttonNext.Enabled = page + 1 < pages;
        }

        private static string sizeText(int size)
        {
            // Sizes under 1 MiB show in KB with at most one decimal, so 1536 gives 1.5 KB; larger
            // ones use MB, so 3145728 gives 3 MB.
            if (size < 1024 * 1024)
            {
                return string.Format("{0:0.#} KB", size / 1024.0);
            }
            return string.Format("{0:0.#} MB", size / 1024.0 / 1024.0);
        }
    }
}
