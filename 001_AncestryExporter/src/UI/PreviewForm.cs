using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.UI.Preview;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AncestryExporter.UI
{
    /// <summary>
    /// Shows a laid-out book page by page, and makes its PDF and its big images. A4 books go a
    /// page at a time, A3 books a sheet (two pages) at a time.
    /// </summary>
    public class PreviewForm : Form
    {
        /// <summary>
        /// Pixels per point of the page picture.
        /// </summary>
        const float PreviewScale = 1.5f;

        readonly ILayoutManager _layoutManager;
        readonly string _version;
        IRenderer _renderer;
        int _pageIndex;

        readonly PictureBox _pagePicture = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
        readonly Label _pageLabel = new Label { AutoSize = true, Padding = new Padding(0, 8, 0, 0) };
        readonly Button _previousButton = new Button { Text = "上一页", AutoSize = true };
        readonly Button _nextButton = new Button { Text = "下一页", AutoSize = true };
        readonly Button _pdfButton = new Button { Text = "导出PDF", AutoSize = true };
        readonly Button _pngButton = new Button { Text = "导出大图", AutoSize = true };
        readonly Button _hanglinPngButton = new Button { Text = "导出吊线大图", AutoSize = true };

        /// <summary>
        /// Asked to take the payment when the book goes beyond what is paid; none means no check.
        /// </summary>
        public IPayForm PayForm { get; set; }

        public PreviewForm(ILayoutManager layoutManager, string version)
        {
            _layoutManager = layoutManager;
            _version = version;

            Text = "预览 " + version;
            Size = new Size(1000, 900);
            StartPosition = FormStartPosition.CenterScreen;

            FlowLayoutPanel toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            toolbar.Controls.AddRange(new Control[] { _previousButton, _nextButton, _pageLabel, _pdfButton, _pngButton, _hanglinPngButton });
            Panel pagePanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = Color.Gray };
            pagePanel.Controls.Add(_pagePicture);
            Controls.Add(pagePanel);
            Controls.Add(toolbar);

            _previousButton.Click += (s, e) => ShowPage(_pageIndex - PagesPerSheet);
            _nextButton.Click += (s, e) => ShowPage(_pageIndex + PagesPerSheet);
            _pdfButton.Click += (s, e) => MakePdf(true, "", null);
            _pngButton.Click += (s, e) => ExportImage(() => _renderer.ExportSinglePNG());
            _hanglinPngButton.Click += (s, e) => ExportImage(() => _renderer.ExportHanglinSinglePNG());
        }

        Model.Tree.Tree Tree { get { return _layoutManager.FTTree; } }

        int PagesPerSheet { get { return Style.PageSize == PageSize.A3 ? 2 : 1; } }

        /// <summary>
        /// A book cut as a single page (the full trees) is one page as large as its content.
        /// </summary>
        bool SinglePage { get { return Tree.Config.PaperCutMode == PaperCutMode.SiglePage; } }

        int PageCount { get { return SinglePage ? 1 : Tree.PageCount; } }

        /// <summary>
        /// Lays the book out and takes the renderer of its book type.
        /// </summary>
        public void LoadData()
        {
            _layoutManager.Layout();
            _renderer = FTFactory.BuildRenderer(Tree.Config, Tree);
            _renderer.PageDefine0 = _layoutManager.PageDefine0;
            _renderer.PageDefine1 = _layoutManager.PageDefine1;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (_renderer == null) LoadData();
            _hanglinPngButton.Visible = Tree.Config.BookType == FTBookType.FullTreeOrientation;
            ShowPage(0);
        }

        /// <summary>
        /// Shows the page (the sheet, for A3) that starts at the given index.
        /// </summary>
        void ShowPage(int index)
        {
            if (index < 0 || index >= PageCount) return;
            _pageIndex = index;

            PdfDocument document = new PdfDocument();
            PdfPage page = AddSheet(document);
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            {
                _renderer.IsPreview = true;
                _renderer.CurrentPageIndex = index;
                _renderer.Render(gfx);
            }
            Image old = _pagePicture.Image;
            _pagePicture.Image = GdiRaster.Rasterize(document, PreviewScale);
            if (old != null) old.Dispose();

            int last = Math.Min(index + PagesPerSheet, PageCount);
            _pageLabel.Text = string.Format("第{0}页/共{1}页", last == index + 1 ? (index + 1).ToString() : (index + 1) + "-" + last, PageCount);
            _previousButton.Enabled = index > 0;
            _nextButton.Enabled = index + PagesPerSheet < PageCount;
        }

        /// <summary>
        /// Adds a page in the book's paper size: an A4 page, or an A3 sheet across that holds two
        /// A4 pages; a single-page book's page has the margins of its content on both sides.
        /// </summary>
        PdfPage AddSheet(PdfDocument document)
        {
            PdfPage page = document.AddPage();
            XSize a4 = PageSizeConverter.ToSize(PageSize.A4);
            page.Width = XUnit.FromPoint(a4.Width * PagesPerSheet);
            page.Height = XUnit.FromPoint(a4.Height);
            if (SinglePage)
            {
                RectangleF content = _layoutManager.PageDefine0.ContentArea;
                page.Width = XUnit.FromPoint(content.Right + content.Left);
                page.Height = XUnit.FromPoint(content.Bottom + content.Top);
            }
            return page;
        }

        /// <summary>
        /// Renders every page into one PDF at fileName (asked for when empty), reporting each
        /// page to callback as (last page index done, first page index, page count); the last
        /// report comes after the file is written. With openFile the PDF is then opened.
        /// Nothing is made when the book goes beyond what is paid and the payment is not taken.
        /// </summary>
        public void MakePdf(bool openFile, string fileName, Action<int, int, int> callback)
        {
            if (!IsPaid()) return;
            if (string.IsNullOrEmpty(fileName))
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PDF|*.pdf", FileName = Tree.FamilyTreeName + ".pdf" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK) return;
                    fileName = dialog.FileName;
                }
            }

            int total = PageCount;
            PdfDocument document = new PdfDocument();
            document.Info.Creator = _version;
            _renderer.IsPreview = false;
            for (int index = 0; index < total; index += PagesPerSheet)
            {
                PdfPage page = AddSheet(document);
                using (XGraphics gfx = XGraphics.FromPdfPage(page))
                {
                    _renderer.CurrentPageIndex = index;
                    _renderer.Render(gfx);
                }
                int current = Math.Min(index + PagesPerSheet, total) - 1;
                if (current == total - 1) document.Save(fileName);
                if (callback != null) callback(current, 0, total);
            }

            if (openFile && total > 0) OpenFile(fileName);
        }

        /// <summary>
        /// True when there is no one to pay (no PayForm), when the book's pages and people are
        /// within the paid counts of the config's order, or when the PayForm takes the payment
        /// for this book. The order goes to the PayForm with the book's page count.
        /// </summary>
        bool IsPaid()
        {
            if (PayForm == null) return true;
            OrderInfo order = Tree.Config.orderInfo ?? new OrderInfo();
            order.PageNum = PageCount;
            int paidPages, paidPeople;
            int.TryParse(order.payedPageNum, out paidPages);
            int.TryParse(order.payedPersonNum, out paidPeople);
            if (order.PageNum <= paidPages && order.PersonNum <= paidPeople) return true;
            return PayForm.ShowPay(order);
        }

        void ExportImage(Action export)
        {
            if (!IsPaid()) return;
            try
            {
                export();
            }
            catch (Win32Exception)
            {
                // The images are written; only the file browser that shows them is missing.
                MessageBox.Show("大图导出成功，请到程序安装目录下查找图片文件！", "提示");
            }
        }

        static void OpenFile(string fileName)
        {
            try
            {
                Process.Start(fileName);
            }
            catch (Exception)
            {
                MessageBox.Show("文件导出成功，请到以下位置查找文件：\n" + fileName, "提示");
            }
        }
    }
}
