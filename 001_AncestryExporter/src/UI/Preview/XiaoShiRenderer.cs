/*
 * Draws one genealogy page of a XiaoShiLineTree onto an XGraphics surface, or draws into one large
 * bitmap that is saved as PNG strips. Render takes the page at CurrentPageIndex from
 * PrintingTree.Pages. For A4 it clears the page, optionally adds a watermark, draws the body, and
 * then draws the frame on top. Resume pages get a list body and every other page type gets the
 * rank grid. Page parity selects the layout: odd indices use PageDefine0 and even indices use
 * PageDefine1. The body and frame methods must widen or shift the content area by the same 80
 * units so that text lands inside the grid. PrintingTree, both PageDefine values and
 * CurrentPageIndex must be set before any render call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using AncestryExporter;
using System.IO;
using AncestryExporter.Bll;
using AncestryExporter.Model;
using AncestryExporter.Configration;
using PdfSharp;
using AncestryExporter.Model.Tree;
using System.Drawing;

namespace AncestryExporter.UI.Preview
{
    /// <summary>
    /// Keeps per-page state between calls: CurrentPageIndex chooses the page, and Render stores
    /// that page in Page for the body methods to read.
    /// </summary>
    class XiaoShiRenderer
        : IRenderer
    {
        /// <summary>
        /// Added to a rank to give the first of the two numbers printed for it. For example, rank 3
        /// prints 77 in the first rank heading and 3 in the second.
        /// </summary>
        const int RANK_OFFSET = 74;
        private double CurrentPageY2;
        /// <summary>
        /// Set by RenderForA4 to the vertical band of tree coordinates that the current page
        /// covers, ending at CurrentPageY2.
        /// </summary>
        private double CurrentPageY1;
        private double CurrentPageX2;
        private double CurrentPageX1;
        private System.Drawing.Bitmap cacheBitmap;
        private RankRuler _lastRankRuler;

        /// <summary>
        /// Supplies the pages, layout configuration, family name and temple text that every draw
        /// method reads.
        /// </summary>
        public XiaoShiLineTree PrintingTree { get; set; }

        private XRuler _xRuler { get; set; }


        private XiaoShiTablePage Page { get; set; }

        /// <summary>
        /// Views PrintingTree as a Tree. Setting a Tree that is not a XiaoShiLineTree leaves
        /// PrintingTree null because of the as cast.
        /// </summary>
        public Tree FTTree { get { return PrintingTree as Tree; } set { PrintingTree = value as XiaoShiLineTree; } }

        /// <summary>
        /// Zero-based index into PrintingTree.Pages. Its parity also picks the page layout.
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// Used for odd page indices; PageDefine1 is used for even ones, starting with index 0.
        /// </summary>
        public PageDefine PageDefine0 { get; set; }
        public PageDefine PageDefine1 { get; set; }
        public bool IsPreview { get; set; }

        public XiaoShiRenderer()
        {
        }

        public string ExportHanglinSinglePNG()
        {
            return string.Empty;

        }

        /// <summary>
        /// Resets to page index 0, draws that page's frame into an in-memory bitmap, and writes the
        /// bitmap to disk in vertical strips.
        /// </summary>
        public void ExportSinglePNG()
        {
            this.CurrentPageIndex = 0;

            XSize sourceSize = PageSizeConverter.ToSize(PdfSharp.PageSize.A0);
            XSize size = new XSize(PrintingTree.TreeWidth + 100, (int)(sourceSize.Height * 1.5));

            sourceSize = PageSizeConverter.ToSize(PdfSharp.PageSize.A0);
            // The final bitmap size is 100 pixels per rank across the full tree and 900 per page.
            // For example, 12 ranks and 4 pages give 1200 by 3600 pixels.
            size.Width = PrintingTree.Config.FullTreeRankCount * 100;
            size.Height = PrintingTree.PageCount * 900; ;

            System.Drawing.Bitmap bit = new System.Drawing.Bitmap((int)size.Width, (int)size.Height);//创建了一张空白图片
            Graphics g = Graphics.FromImage(bit);
            XImage image = GdiBridge.FromGdiPlusImage(bit);

            // The XGraphics draws through the bitmap's GDI+ Graphics. The flush after rendering is
            // needed so the drawing is in the bitmap before it is cloned.
            XGraphics gfx = GdiRaster.FromGraphics(g, size);
            RenderForSinglePage(gfx);
            gfx.FlushToGraphics();

            // Cuts the image into strips at most 50000 pixels wide, with the last strip taking the
            // remainder. For example, a width of 120000 gives strips 50000, 50000 and 20000 wide,
            // saved as _0, _1 and _2.
            int step = 50000;
            int index = 0;
            System.Drawing.Bitmap b;
            string imagePath = string.Empty;
            for (float x = 0; x < size.Width; x += step)
            {
                float w = step;
                if (size.Width - x < step) w = (float)size.Width - x;

                // The path is relative, so files land in the current working directory, and
                // FileMode.Create overwrites existing files of the same name.
                string filename = PrintingTree.FamilyTreeName + "_" + index.ToString() + ".png";
                // The clone is converted to 24-bit RGB, so any alpha channel is dropped in the
                // saved PNG.
                b = bit.Clone(new RectangleF(x, 0, w, (float)size.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (FileStream fs = new FileStream(filename, FileMode.Create))
                {
                    b.Save(fs, System.Drawing.Imaging.ImageFormat.Png);
                }
                b.Dispose();
                index++;
                imagePath = filename;
            }

            // Opens Explorer with the last written strip selected. Quotes are stripped from the
            // path before it is wrapped in quotes, so the path stays a single argument.
            if (!string.IsNullOrEmpty(imagePath))
            {
                System.Diagnostics.ProcessStartInfo pro = new System.Diagnostics.ProcessStartInfo("Explorer.exe");
                pro.Arguments = "/e,/select,\"" + imagePath.Replace("\"", "") + "\"";
                System.Diagnostics.Process.Start(pro);
            }
        }

        private void RenderForSinglePage(XGraphics gfx)
        {
            RenderFramework(gfx);
        }

        /// <summary>
        /// Stores the current page before anything else, because RenderDetailTree reads this.Page
        /// rather than looking it up again. For the full-tree orientation book type it returns
        /// without drawing.
        /// </summary>
        public void Render(XGraphics gfx)
        {
            this.Page = PrintingTree.Pages[CurrentPageIndex];

            if (PrintingTree.Config.BookType == FTBookType.FullTreeOrientation)
            {
                ExportHanglinSinglePNG();
                return;
            }

            _xRuler = new XRuler(PrintingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage);

            if (Style.PageSize == PageSize.A4)
            {
                RenderForA4(gfx);
            }
            else if (Style.PageSize == PageSize.A3)
            {
                RenderForA3(gfx);
            }
        }

        /// <summary>
        /// Order matters here. The white fill comes first, then the body, and the frame is drawn
        /// last. For grid pages the frame paints the margins above and below the content area
        /// white, hiding any body drawing that spills there.
        /// </summary>
        public void RenderForA4(XGraphics gfx)
        {
            int leftOrRight = PrintingTree.Config.LeftOrRight;

            // Tree coordinates for the page band. For example, StartY 0, content height 1000 and
            // index 2 give a band from 2000 to 3000.
            this.CurrentPageY1 = PrintingTree.StartY + CurrentPageIndex * PageDefine0.ContentArea.Height;
            this.CurrentPageY2 = CurrentPageY1 + PageDefine0.ContentArea.Height;

            // Fills the whole page area with white so nothing already on the surface shows
            // through.
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)this.PageDefine0.Width, (float)this.PageDefine0.Height));
            bool isPageOdd = this.isPageOdd(this.CurrentPageIndex);

            double trans = this.GetTrans();

            if (Style.DrawBackWord) this.DrawBackWord(gfx);

            double left = 0;
            if (!isPageOdd)
            {
                left = this.PageDefine0.ContentArea.Left;
            }
            else
            {
                left = this.PageDefine1.ContentArea.Left;
            }


            // Only resume pages get the list body. Every other page type is drawn as the rank
            // grid.
            switch (this.Page.PageType)
            {
                case PageType.GenealogyResume:
                    this.RenderDetailTree(gfx);
                    break;

                default:
                    this.RenderFamilyTree(gfx);
                    break;
            }

            this.RenderFramework(gfx);
        }

        /// <summary>
        /// Lays the page out as 31 equal rows: a header row, then each detail line i in row i + 1.
        /// Columns are 70 units for the father, 70 for the name, and the remaining width split into
        /// four equal cells. An empty list returns before the header numbers are drawn.
        /// </summary>
        private void RenderDetailTree(XGraphics gfx)
        {
            List<XiaoShiDetailLine> ps = this.Page.DetailLines;
            if (ps.Count == 0)
                return;



            RectangleF ContentArea;
            XFont PageCodeFont = this.PrintingTree.Config.FrameSetting.PageCodeFont;

            XFont RightPageCodeFont = this.FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextFont;
            XBrush RightPageCodeBrush = new XSolidBrush(this.FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextColor.ToXColor());

            XFont RightPeopleTextFont = this.FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            XBrush RightPeopleTextBrush = new XSolidBrush(this.FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextColor.ToXColor());



            // This widening must match RenderGenealogyResumeFramework. Even pages take PageDefine1
            // moved 80 units left and widened by 80; odd pages take PageDefine0 widened 80 units
            // to the right.
            PageDefine page = this.PageDefine1;
            ContentArea = page.ContentArea;

            bool isPageOdd = this.isPageOdd(this.CurrentPageIndex);

            if (isPageOdd)
            {
                page = this.PageDefine0;
                ContentArea = page.ContentArea;
                ContentArea.Width += 80;
            }
            else
            {
                ContentArea.X -= 80;
                ContentArea.Width += 80;
            }

            XStringFormat stringFormat = new XStringFormat();
            stringFormat.Alignment = XStringAlignment.Near;
            stringFormat.LineAlignment = XLineAlignment.Center;

            // For example, a widened area 700 wide and 930 high gives rows 30 high and four cells
            // 140 wide.
            float height = ContentArea.Height / 31;
            float width = (ContentArea.Width - 140) / 4;

            // The header numbers go in cells 1 and 3. The frame writes its two labels into cells 0
            // and 2 of the same row.
            gfx.DrawString((ps[0].Rank + RANK_OFFSET).ToString(), PageCodeFont, XBrushes.Red, new RectangleF(ContentArea.Left + 140 + width, ContentArea.Top, width, height), XStringFormats.Center);
            gfx.DrawString((ps[0].Rank).ToString(), PageCodeFont, XBrushes.Red, new RectangleF(ContentArea.Left + 140 + width * 3, ContentArea.Top, width, height), XStringFormats.Center);

            // Remembers the previous line's father so that a rule can be drawn where a new father
            // group starts.
            string lastFather = "";
            string lastName = "";
            for (int i = 0; i < ps.Count; i++)
            {
                XiaoShiDetailLine item = ps[i];
                float y = ContentArea.Top + (i + 1) * height;

                string father = item.Father;
                string name = item.Name;

                // Father and name each get a fixed 70-unit cell. Empty values are skipped rather
                // than drawn.
                if (!string.IsNullOrEmpty(father)) gfx.DrawString(father, RightPeopleTextFont, RightPeopleTextBrush, new RectangleF(ContentArea.Left, y, 70, height), XStringFormats.Center);
                if (!string.IsNullOrEmpty(name)) gfx.DrawString(name, RightPeopleTextFont, RightPeopleTextBrush, new RectangleF(ContentArea.Left + 70, y, 70, height), XStringFormats.Center);

                // A rank split line repeats the header layout inside its own row. It draws a
                // full-width rule above the row, three cell dividers, the two labels and the rank
                // in both numberings; rank 5, for example, prints 79 and 5.
                if (item is XiaoShiDetailRankSplitLine)
                {
                    gfx.DrawLine(XPens.Black, ContentArea.Left, y, ContentArea.Right, y);
                    gfx.DrawLine(XPens.Black, ContentArea.Left + 140 + width * 1, y, ContentArea.Left + 140 + width * 1, y + height);
                    gfx.DrawLine(XPens.Black, ContentArea.Left + 140 + width * 2, y, ContentArea.Left + 140 + width * 2, y + height);
                    gfx.DrawLine(XPens.Black, ContentArea.Left + 140 + width * 3, y, ContentArea.Left + 140 + width * 3, y + height);

                    gfx.DrawString("中华世系", RightPageCodeFont, RightPageCodeBrush, new RectangleF(ContentArea.Left + 140, y, width, height), XStringFormats.Center);
                    gfx.DrawString((item.Rank + RANK_OFFSET).ToString(), RightPageCodeFont, XBrushes.Red, new RectangleF(ContentArea.Left + 140 + width * 1, y, width, height), XStringFormats.Center);
                    gfx.DrawString("崇义世系", RightPageCodeFont, RightPageCodeBrush, new RectangleF(ContentArea.Left + 140 + width * 2, y, width, height), XStringFormats.Center);
                    gfx.DrawString((item.Rank).ToString(), RightPageCodeFont, XBrushes.Red, new RectangleF(ContentArea.Left + 140 + width * 3, y, width, height), XStringFormats.Center);

                }
                else
                {
                    // Resume text starts 5 units past the two name columns and is 10 units
                    // narrower than the rest of the row. It is left aligned and vertically
                    // centred.
                    gfx.DrawString(item.Resume, RightPageCodeFont, RightPageCodeBrush, new RectangleF(ContentArea.Left + 140 + 5, y, ContentArea.Width - 140 - 10, height), stringFormat);

                    //画横线
                    bool drawLine = false;
                    // A rule is drawn above a row only when its father is non-empty and differs
                    // from the previous line's father, counting an empty previous father as
                    // different. For example, fathers A, empty, A put rules above the first and
                    // third of those rows.
                    if (string.IsNullOrEmpty(lastFather) && !string.IsNullOrEmpty(father))
                        drawLine = true;
                    else if (!string.IsNullOrEmpty(lastFather) && !string.IsNullOrEmpty(father) && lastFather != father)
                        drawLine = true;

                    if (drawLine)
                    {
                        gfx.DrawLine(XPens.Black, ContentArea.Left, y, ContentArea.Right, y);
                        gfx.DrawLine(XPens.Black, ContentArea.Left + 70, y, ContentArea.Right, y);
                    }
                }

                lastFather = father;
                lastName = name;
            }

            // Closes the list under its last row. With 30 or more lines the rows reach the frame's
            // bottom edge, which is at row 31. For example, 12 lines put the rule at Top + 13
            // rows.
            if (ps.Count < 30)
            {
                gfx.DrawLine(XPens.Black, ContentArea.Left, ContentArea.Top + (ps.Count + 1) * height, ContentArea.Right, ContentArea.Top + (ps.Count + 1) * height);
            }
        }

        public void RenderForA3(XGraphics gfx)
        {

        }

        /// <summary>
        /// Index 0 counts as even. Any index whose remainder by 2 is not zero counts as odd,
        /// negative odd values included.
        /// </summary>
        private bool isPageOdd(int pageIndex)
        {
            if (pageIndex % 2 == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Looks the page up from PrintingTree.Pages directly instead of reading this.Page. This
        /// lets ExportSinglePNG draw frames without going through Render.
        /// </summary>
        private void RenderFramework(XGraphics gfx)
        {
            XiaoShiTablePage page = this.PrintingTree.Pages[CurrentPageIndex];

            switch (page.PageType)
            {
                case PageType.GenealogyResume:
                    this.RenderGenealogyResumeFramework(gfx, page);
                    break;
                default:
                    this.RenderGenealogyGraphicFramework(gfx, page);
                    break;
            }

        }

        /// <summary>
        /// Draws the grid frame: 32 rows, made of two heading rows and 30 body rows, and five rank
        /// columns. An 80-unit strip left of the content area holds the labels. Odd pages shift the
        /// content right by 80 so the strip fits inside PageDefine0. RenderFamilyTree applies the
        /// same shift and row height, so both must change together.
        /// </summary>
        private void RenderGenealogyGraphicFramework(XGraphics gfx, XiaoShiTablePage page)
        {
            bool isPageOdd = this.isPageOdd(CurrentPageIndex);

            XPen xPen = XPens.Black;
            XFont PageCodeFont = this.PrintingTree.Config.FrameSetting.PageCodeFont;


            XPen linePen = new XPen(XColors.Black);
            linePen.DashStyle = XDashStyle.Solid;

            XPen light_color_line_pen = new XPen(XColors.Gray);
            light_color_line_pen.DashStyle = XDashStyle.Dot;
            XStringFormat sf;
            XStringFormat sf_right_center;
            XStringFormat sf_right_bottom;
            XStringFormat sf_left;

            sf = new XStringFormat();
            sf.Alignment = XStringAlignment.Center;
            sf.LineAlignment = XLineAlignment.Center;

            sf_right_center = new XStringFormat();
            sf_right_center.Alignment = XStringAlignment.Far;
            sf_right_center.LineAlignment = XLineAlignment.Near;

            sf_right_bottom = new XStringFormat();
            sf_right_bottom.Alignment = XStringAlignment.Far;
            sf_right_bottom.LineAlignment = XLineAlignment.Far;
            sf_left = new XStringFormat();
            sf_left.Alignment = XStringAlignment.Near;
            sf_left.LineAlignment = XLineAlignment.Far;

            PageDefine pageDefine = this.PageDefine1;
            RectangleF ContentArea = pageDefine.ContentArea;
            RectangleF ContentTitleArea = pageDefine.ContentTitleArea;

            float adjFrame = 80;
            if (isPageOdd)
            {
                pageDefine = this.PageDefine0;
                ContentArea = pageDefine.ContentArea;
                ContentTitleArea = pageDefine.ContentTitleArea;

                ContentArea.X += adjFrame;
                ContentTitleArea.X += adjFrame;
            }
            else
            {
            }

            // The label strip sits just left of ContentArea, is 80 units wide and runs the full
            // content height.
            RectangleF xjsxFrame = new RectangleF(ContentArea.X - adjFrame, ContentArea.Top, adjFrame, ContentArea.Height);
            float left = ContentArea.Left;
            XGraphicsPath path = new XGraphicsPath();
            path.AddRectangle(pageDefine.BookNameArea);
            path.AddRectangle(ContentArea);
            path.AddRectangle(ContentTitleArea);
            path.AddRectangle(xjsxFrame);
            path.AddRectangle(new RectangleF(left, ContentArea.Top, adjFrame, ContentArea.Height));
            gfx.DrawPath(xPen, path);


            float height = ContentArea.Height / 32f;

            // The first two lines cross the strip's first and second rows diagonally, from
            // top-left to bottom-right. The third is a horizontal line closing the two heading
            // rows.
            gfx.DrawLine(XPens.Black, xjsxFrame.Left, xjsxFrame.Top, xjsxFrame.Left + adjFrame, xjsxFrame.Top + height);
            gfx.DrawLine(XPens.Black, xjsxFrame.Left, xjsxFrame.Top + height, xjsxFrame.Left + adjFrame, xjsxFrame.Top + height * 2);
            gfx.DrawLine(XPens.Black, xjsxFrame.Left, xjsxFrame.Top + height * 2, xjsxFrame.Left + adjFrame, xjsxFrame.Top + height * 2);

            gfx.DrawString("中华世系", PageCodeFont, XBrushes.Black, new RectangleF(xjsxFrame.Left, xjsxFrame.Top, adjFrame - 2, height), sf_right_center);

            // Rotates about the strip's top-left corner by the slope of the first diagonal, so the
            // second label is written along it in a box as long as the diagonal. For example, a
            // row height of 30 gives about 20.6 degrees and a length of about 85.4. The transforms
            // are undone in reverse order so later drawing uses page coordinates.
            double angle = Math.Atan(height / adjFrame) * 180 / Math.PI;
            gfx.TranslateTransform(xjsxFrame.Left, xjsxFrame.Top);
            gfx.RotateTransform(angle);
            gfx.DrawString("崇义世系", PageCodeFont, XBrushes.Black, new RectangleF(0, 0, (float)Math.Sqrt(adjFrame * adjFrame + height * height), height), sf);
            gfx.RotateTransform(-angle);
            gfx.TranslateTransform(-xjsxFrame.Left, -xjsxFrame.Top);

            // This extra label is only drawn from page index 2 onward.
            if (this.CurrentPageIndex > 1)
                gfx.DrawString("续前", PageCodeFont, XBrushes.Black, new RectangleF(xjsxFrame.Left + 2, xjsxFrame.Top + height - 2, adjFrame, height), sf_left);

            // Paints white above the content area and 200 units below it, leaving 0.5 units so the
            // content border itself stays visible. This can also cover the book-name column, which
            // is why that column is redrawn with a white fill and border right after.
            XGraphicsPath headApt = new XGraphicsPath();
            headApt.AddRectangle(new RectangleF(0, 0, (float)pageDefine.Width, ContentArea.Top - 0.5f));
            headApt.AddRectangle(new RectangleF(0, ContentArea.Bottom + 0.5f, (float)pageDefine.Width, 200));
            gfx.DrawPath(XBrushes.White, headApt);

            gfx.DrawRectangle(XPens.Black, XBrushes.White, pageDefine.BookNameArea);

            this.RenderBookName(gfx, pageDefine);


            int adjY = 0;
            // Solid rules under the first and second heading rows.
            gfx.DrawLine(linePen, ContentArea.Left + adjY, ContentArea.Top + height, ContentArea.Right + adjY, ContentArea.Top + height);
            gfx.DrawLine(linePen, ContentArea.Left + adjY, ContentArea.Top + height * 2, ContentArea.Right + adjY, ContentArea.Top + height * 2);

            // Dotted lines at the 29 boundaries between the 30 body rows, counted up from the
            // bottom. The topmost is at Top + 3 rows.
            for (int i = 1; i <= 29; i++)
            {
                float y = ContentArea.Bottom - height * i;
                gfx.DrawLine(light_color_line_pen, ContentArea.Left + adjY, y, ContentArea.Right + adjY, y);
            }

            // Columns are a fixed fifth of the width, but dividers are drawn only between the
            // page's RankCount columns. For example, RankCount 3 draws dividers at one and two
            // fifths. Each divider is dotted through the body and solid through the heading rows.
            float width = ContentArea.Width / 5f;
            for (int i = 1; i < page.RankCount; i++)
            {
                float x = (float)(ContentArea.Left + width * i + adjY);
                gfx.DrawLine(light_color_line_pen, x, ContentArea.Top, x, ContentArea.Bottom);
                gfx.DrawLine(linePen, x, ContentArea.Top, x, ContentArea.Top + height * 2);
            }


            //DrawTitle

            for (int index = 0; index < page.RankCount; index++)
            {
                float x = (float)(ContentArea.Left + width * index + adjY);
                gfx.DrawString((page.StartRank + index + RANK_OFFSET).ToString(), PageCodeFont, XBrushes.Black, new RectangleF(x, ContentArea.Top, width, height), sf);
                gfx.DrawString((page.StartRank + index).ToString(), PageCodeFont, XBrushes.Black, new RectangleF(x, ContentArea.Top + height, width, height), sf);
            }


        }


        /// <summary>
        /// Uses the same 80-unit widening and 31-row split as RenderDetailTree, so the list text
        /// falls inside these cells. The header labels fill cells 0 and 2 and leave cells 1 and 3
        /// for the rank numbers that the list draws.
        /// </summary>
        private void RenderGenealogyResumeFramework(XGraphics gfx, XiaoShiTablePage page)
        {
            bool isPageOdd = this.isPageOdd(CurrentPageIndex);
            XFont PageCodeFont = this.PrintingTree.Config.FrameSetting.PageCodeFont;

            XPen linePen = new XPen(XColors.Black);
            linePen.DashStyle = XDashStyle.Solid;

            XPen light_color_line_pen = new XPen(XColors.Gray);
            light_color_line_pen.DashStyle = XDashStyle.Dot;

            XStringFormat sf;
            XStringFormat sf_right_center;
            XStringFormat sf_right_bottom;
            XStringFormat sf_left;

            sf = new XStringFormat();
            sf.Alignment = XStringAlignment.Center;
            sf.LineAlignment = XLineAlignment.Center;

            sf_right_center = new XStringFormat();
            sf_right_center.Alignment = XStringAlignment.Far;
            sf_right_center.LineAlignment = XLineAlignment.Near;

            sf_right_bottom = new XStringFormat();
            sf_right_bottom.Alignment = XStringAlignment.Far;
            sf_right_bottom.LineAlignment = XLineAlignment.Far;

            sf_left = new XStringFormat();
            sf_left.Alignment = XStringAlignment.Near;
            sf_left.LineAlignment = XLineAlignment.Far;

            PageDefine pageDefine = this.PageDefine1;
            RectangleF ContentArea = pageDefine.ContentArea;

            if (isPageOdd)
            {
                pageDefine = this.PageDefine0;
                ContentArea = pageDefine.ContentArea;
                ContentArea.Width += 80;
            }
            else
            {
                ContentArea.X -= 80;
                ContentArea.Width += 80;
            }

            XGraphicsPath path = new XGraphicsPath();
            path.AddRectangle(pageDefine.BookNameArea);
            path.AddRectangle(ContentArea);
            gfx.DrawPath(XPens.Black, path);


            float left = ContentArea.Left;
            float height = ContentArea.Height / 31;
            gfx.DrawLine(XPens.Black, left, ContentArea.Top + height, ContentArea.Right, ContentArea.Top + height);

            gfx.DrawLine(XPens.Black, left + 70, ContentArea.Top, ContentArea.Left + 70, ContentArea.Bottom);
            gfx.DrawLine(XPens.Black, left + 140, ContentArea.Top, ContentArea.Left + 140, ContentArea.Bottom);

            float width = (ContentArea.Width - 140) / 4;
            gfx.DrawLine(XPens.Black, left + 140 + width * 1, ContentArea.Top, ContentArea.Left + 140 + width * 1, ContentArea.Top + height);
            gfx.DrawLine(XPens.Black, left + 140 + width * 2, ContentArea.Top, ContentArea.Left + 140 + width * 2, ContentArea.Top + height);
            gfx.DrawLine(XPens.Black, left + 140 + width * 3, ContentArea.Top, ContentArea.Left + 140 + width * 3, ContentArea.Top + height);

            gfx.DrawString("世 传", PageCodeFont, XBrushes.Black, new RectangleF(left, ContentArea.Top, 70, height), sf);
            gfx.DrawString("名 讳", PageCodeFont, XBrushes.Black, new RectangleF(left + 70, ContentArea.Top, 70, height), sf);
            gfx.DrawString("中华世系", PageCodeFont, XBrushes.Black, new RectangleF(left + 140, ContentArea.Top, width, height), sf);
            gfx.DrawString("崇义世系", PageCodeFont, XBrushes.Black, new RectangleF(left + 140 + width * 2, ContentArea.Top, width, height), sf);


            //横线

            for (int i = 1; i <= 29; i++)
            {
                float y = ContentArea.Bottom - height * i;
                // The dotted row lines start after the two 70-unit name columns, so the father and
                // name columns have no row rules.
                gfx.DrawLine(light_color_line_pen, left + 140, y, ContentArea.Right, y);
            }


            RenderBookName(gfx, pageDefine);


        }

        /// <summary>
        /// Divides the book-name column into 32 units, with lines at 3, 22 and 25 units. This gives
        /// a top band for the temple name, a middle band, a page-number band and a bottom band.
        /// Each text box starts half a two-character width in from the left and is one
        /// two-character width narrower than the column. For example, a 60-wide column with 24-wide
        /// characters gives a box starting 18 in and 36 wide.
        /// </summary>
        private void RenderBookName(XGraphics gfx, PageDefine pageDefine)
        {
            XiaoShiTablePage page = this.PrintingTree.Pages[CurrentPageIndex];

            var bookNameArea = pageDefine.BookNameArea;
            var height = (bookNameArea.Height / 32);

            XFont PageCodeFont = this.PrintingTree.Config.FrameSetting.PageCodeFont;
            XFont mediumBookTitleFont = this.PrintingTree.Config.FrameSetting.MediumBookTitleFont;
            XSize sizetemp = gfx.MeasureString("一一", PageCodeFont);

            // Reserves one line height plus 1 for each character of Temple and centres that height
            // in the top 3 units. For example, 4 characters at height 14 give 60, which fills a
            // 3-unit band of 60 exactly.
            float templeHeight = (float)(this.PrintingTree.Temple.Length * (sizetemp.Height + 1));
            string templeString = AncestryExporter.Util.TextUtil.ToPortaitString(this.PrintingTree.Temple);
            RectangleF templeStringRectf = new RectangleF((float)(bookNameArea.Left + (bookNameArea.Width - sizetemp.Width) / 2), (float)bookNameArea.Top + (3 * height - templeHeight) / 2, (float)(bookNameArea.Width - sizetemp.Width), templeHeight);

            gfx.DrawLine(XPens.Black, bookNameArea.Left, bookNameArea.Top + 3 * height, bookNameArea.Right, bookNameArea.Top + 3 * height);
            gfx.DrawLine(XPens.Black, bookNameArea.Left, bookNameArea.Top + 3 * height + 19 * height, bookNameArea.Right, bookNameArea.Top + 3 * height + 19 * height);

            gfx.DrawLine(XPens.Black, bookNameArea.Left, bookNameArea.Top + 3 * height + 19 * height + 3 * height, bookNameArea.Right, bookNameArea.Top + 3 * height + 19 * height + 3 * height);

            XTextFormatter tf = new XTextFormatter(gfx);
            tf.Alignment = PdfSharp.Drawing.Layout.XParagraphAlignment.Center;

            tf.DrawString(templeString, PageCodeFont, XBrushes.Black, templeStringRectf.ToXRect(), XStringFormats.TopLeft);


            // From here the reserved height is three lines. It is used for the page number centred
            // in units 22 to 25 and for the label centred in units 3 to 21.
            templeHeight = (float)(3 * (sizetemp.Height + 1));
            RectangleF pageStringRectf = new RectangleF(
                (float)(bookNameArea.Left + (bookNameArea.Width - sizetemp.Width) / 2),
                bookNameArea.Top + 22 * height + (3 * height - templeHeight) / 2,
                (float)(bookNameArea.Width - (sizetemp.Width - 0)), templeHeight);
            tf.DrawString("第\n" + page.Page + "\n页 ", PageCodeFont, XBrushes.Black, pageStringRectf.ToXRect(), XStringFormats.TopLeft);

            RectangleF xjsxStringRectf = new RectangleF(
                (float)(bookNameArea.Left + (bookNameArea.Width - sizetemp.Width) / 2),
                bookNameArea.Top + 3 * height + (18 * height - templeHeight) / 2,
                (float)(bookNameArea.Width - (sizetemp.Width - 0)), templeHeight);
            tf.DrawString("公\n位下\n世系", PageCodeFont, XBrushes.Black, xjsxStringRectf.ToXRect(), XStringFormats.TopLeft);

            // Placed just above the 22-unit line: two line heights plus 3 above it and nudged 4
            // units left.
            RectangleF xfxStringRectf = new RectangleF(
                (float)(bookNameArea.Left + (bookNameArea.Width - sizetemp.Width) / 2 - 4),
                (float)(bookNameArea.Top + 22 * height - sizetemp.Height * 2 - 3),
                (float)(bookNameArea.Width - (sizetemp.Width - 0)), templeHeight);
            tf.DrawString(" 公\n房(派)", PageCodeFont, XBrushes.Black, xfxStringRectf.ToXRect(), XStringFormats.TopLeft);

            // Twelve line heights centred in the bottom band from unit 25 to the column's end.
            templeHeight = (float)(12 * (sizetemp.Height + 1));
            RectangleF pageSetionStringRectf = new RectangleF(
                (float)(bookNameArea.Left + (bookNameArea.Width - sizetemp.Width) / 2),
                bookNameArea.Top + 25 * height + (7 * height - templeHeight) / 2,
                (float)(bookNameArea.Width - (sizetemp.Width - 0)), templeHeight);
            tf.DrawString("\n\n\n乡\n\n\n\n村\n\n\n\n组", PageCodeFont, XBrushes.Black, pageSetionStringRectf.ToXRect(), XStringFormats.TopLeft);
        }

        /// <summary>
        /// The rotation is about the page origin, so the point is given in the rotated frame. The
        /// text does not land at the literal centre of the content area. The position comes from
        /// PageDefine0 on every page, and the rotation is reversed afterwards.
        /// </summary>
        private void DrawBackWord(XGraphics gfx)
        {
            gfx.RotateTransform(-30);
            gfx.DrawString("家谱国际", this.PrintingTree.Config.BackWordFont, System.Drawing.Brushes.Gainsboro, new PointF(this.PageDefine0.ContentArea.Left + this.PageDefine0.ContentArea.Width / 2 - (float)this.PrintingTree.Config.BackWordFont.Size * 4 / 2 - 220, this.PageDefine0.ContentArea.Top + this.PageDefine0.ContentArea.Height / 2 + 50));
            gfx.RotateTransform(30);
        }

        /// <summary>
        /// Draws the names of one grid page. DataTable is indexed [column, row]: the column is the
        /// rank column and the row is the body row, drawn two rows down to clear the headings. Each
        /// name gets a red stub at the left of its cell. A red line runs on to the cell's right
        /// edge when the person has children, and a red vertical connector goes up the column edge
        /// toward the parent.
        /// </summary>
        private void RenderFamilyTree(XGraphics gfx)
        {

            XiaoShiTablePage page = this.PrintingTree.Pages[CurrentPageIndex];
            bool isPageOdd = this.isPageOdd(CurrentPageIndex);

            XFont PeopleTextFont = this.PrintingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont;
            XBrush PeopleTextBrush = new XSolidBrush(this.PrintingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextColor.ToXColor());

            PageDefine page2 = this.PageDefine1;
            RectangleF ContentArea = page2.ContentArea;
            RectangleF ContentTitleArea = page2.ContentTitleArea;

            float adjFrame = 80;
            if (isPageOdd)
            {
                page2 = this.PageDefine0;
                ContentArea = page2.ContentArea;
                ContentTitleArea = page2.ContentTitleArea;

                ContentArea.X += adjFrame;
                ContentTitleArea.X += adjFrame;
            }
            else
            {
            }

            RectangleF xjsxFrame = new RectangleF(ContentArea.X - adjFrame, ContentArea.Top, adjFrame, ContentArea.Height);
            float height = ContentArea.Height / 32f;
            // Column width and row height must match RenderGenealogyGraphicFramework so names sit
            // between its grid lines.
            float width = (float)ContentArea.Width / 5;

            XFont tempFont = this.PrintingTree.Config.FrameSetting.PageCodeFont;
            XBrush xBrush = XBrushes.Black;


            XStringFormat sf;
            XStringFormat sf_right_center;

            sf = new XStringFormat();
            sf.Alignment = XStringAlignment.Near;
            sf.LineAlignment = XLineAlignment.Center;

            sf_right_center = new XStringFormat();
            sf_right_center.Alignment = XStringAlignment.Far;
            sf_right_center.LineAlignment = XLineAlignment.Center;

            // The child line starts after a fixed three-character width rather than the name's own
            // width. For example, a stub of 20, a measured width of 36 and a column of 140 put the
            // name from x0 + 20 and the line from x0 + 56 to x0 + 140.
            XSize sizetemp = gfx.MeasureString("一一一", tempFont);

            float adjY = 0;
            adjY = (float)20;

            //开始绘制家谱图
            int columnCount = page.DataTable.GetLength(0);
            int columnCount2 = page.DataTable.GetLength(1);


            // On continuation pages, each person in column 0 is also labelled to the left of the
            // grid. The label is right-aligned in a box one column wide that ends 5 units short of
            // the content's left edge.
            if (!page.isFirstBatchPage)
            {
                int row = 0;
                for (int line = 0; line < columnCount2; line++)
                {
                    if (page.DataTable[row, line] == null)
                        continue;

                    NodeDrawData node = page.DataTable[row, line] as NodeDrawData;
                    float x0 = (float)(ContentArea.Left - 1 * width);
                    float y0 = (float)ContentArea.Top + (line + 2) * height;

                    float y1 = y0 + height / 2;

                    gfx.DrawString(node.node.ParentFirstName + node.node.SmallRankName, tempFont, XBrushes.Black, new RectangleF(x0, y0, width - 5, height), sf_right_center);
                }
            }

            for (int column = 0; column < columnCount; column++)
            {
                for (int line = 0; line < columnCount2; line++)
                {
                    if (page.DataTable[column, line] == null)
                        continue;

                    // A cell holding anything other than NodeDrawData becomes null here.
                    NodeDrawData node = page.DataTable[column, line] as NodeDrawData;
                    float x0 = (float)(ContentArea.Left + column * width);
                    float y0 = (float)ContentArea.Top + (line + 2) * height;

                    float y1 = y0 + height / 2;
                    gfx.DrawLine(System.Drawing.Pens.Red, x0, y1, x0 + adjY, y1);
                    gfx.DrawString(node.node.LastName, PeopleTextFont, PeopleTextBrush, new RectangleF(x0 + adjY, y0, width - adjY, height), sf);

                    if (node.node.GetChildren().Count > 0)
                    {
                        gfx.DrawLine(System.Drawing.Pens.Red, x0 + adjY + sizetemp.Width, y1, x0 + width, y1);
                    }

                    if (node.Parent != null)
                    {
                        int row = node.Parent.X;
                        // The parent's row is taken modulo 30, the number of body rows per page,
                        // to get its row on this page. The connector then runs up the column edge
                        // from child to parent, or to the top of the body rows when the parent
                        // stands on an earlier page.
                        int line2 = node.Parent.Y % 30;

                        float x02 = x0;
                        float y2 = (float)ContentArea.Top + (line2 + 2) * height;

                        float y3 = y2 + height / 2;
                        // For example, a parent at Y 33 and a child at Y 40 are both on page 1, so
                        // the connector stops at the middle of row 3 plus the heading rows. A
                        // parent at Y 28 with a child at Y 35 is on an earlier page, so the
                        // connector reaches Top + 2 rows instead.
                        if (node.Parent.Y / 30 < node.Y / 30) y3 = (float)ContentArea.Top + 2 * height;

                        gfx.DrawLine(System.Drawing.Pens.Red, x02, y1, x02, y3);

                    }

                }
            }
        }

        /// <summary>
        /// Returns PageDefine1's content top minus one content height per page index. For example,
        /// Y 100, height 900 and index 2 give -1700.
        /// </summary>
        private double GetTrans()
        {
            var deltaTop = this.PageDefine1.ContentArea.Height * CurrentPageIndex;
            var y = this.PageDefine1.ContentArea.Y - deltaTop;
            return y;
        }

    }
}
