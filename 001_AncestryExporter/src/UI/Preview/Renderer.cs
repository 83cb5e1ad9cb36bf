/*
 * Draws a family-tree layout page by page onto PdfSharp XGraphics, for on-screen preview and for
 * PDF output, with the tree running right to left. Callers set PrintingTree, the two page
 * definitions and CurrentPageIndex, then call Render. A4 draws one page; A3 draws the current page
 * and the next one side by side, first rendering both as A4 pages. Each page render turns the page
 * index into a window of tree X coordinates, shifts the graphics so that window lands in the
 * content area, draws every tree item that overlaps it, then draws the frame, margins, book-name
 * column, optional rank labels and page number on top. The rank ruler drawn last is kept across
 * calls so later A4 pages can repeat its labels in the margin.
 */
using System;
using PdfSharp.Drawing;
using AncestryExporter.Model;
using PdfSharp;
using AncestryExporter.Util;
using AncestryExporter.Bll;
using PdfSharp.Pdf;
using System.Drawing;
using PdfSharp.Drawing.Layout;

namespace AncestryExporter.UI.Preview
{
    /// <summary>
    /// State such as CurrentPageIndex and the remembered rank ruler lives on the instance, so what
    /// a call draws can depend on which pages were rendered before it.
    /// </summary>
    class Renderer
    {
        public Tree PrintingTree { get; set; }
        /// <summary>
        /// Zero-based. Its parity picks the page definition, and its value picks the window of tree
        /// X coordinates that is drawn.
        /// </summary>
        public int CurrentPageIndex { get; set; }
        /// <summary>
        /// Bounds of the tree-coordinate window for the page being drawn. Both are set at the start
        /// of each page render and read by the culling checks in the item renderers. Tree X falls
        /// toward later pages, so Start is the larger value and End the smaller.
        /// </summary>
        private double CurrentPageStart;
        private double CurrentPageEnd;
        /// <summary>
        /// Layout for even page indexes. It also supplies the window width, band heights, rank band
        /// sizes and page-number position for every page.
        /// </summary>
        public PageDefine PageDefine0 { get; set; }
        /// <summary>
        /// Layout for odd page indexes. Its book-name and content areas sit on the opposite sides
        /// from PageDefine0, as the margin painting in RenderFramework assumes.
        /// </summary>
        public PageDefine PageDefine1 { get; set; }
        /// <summary>
        /// Only matters for A3: it chooses bitmap rendering for preview or embedded PDF pages for
        /// print.
        /// </summary>
        public bool IsPreview { get; set; } = false;
        /// <summary>
        /// Filled by DrawCache with the whole tree drawn once at full width.
        /// </summary>
        Bitmap cacheBitmap;

        /// <summary>
        /// Last rank ruler that passed the page culling in RenderRankRuler. It is kept across page
        /// renders so RenderRankInFrame can repeat its labels on later pages.
        /// </summary>
        RankRuler _lastRankRuler;

        public Renderer()
        {

        }

        /// <summary>
        /// Dispatches on Style.PageSize. Page sizes other than A4 and A3 draw nothing.
        /// </summary>
        public void Render(XGraphics gfx)
        {
            if (Style.PageSize == PdfSharp.PageSize.A4)
            {
                RenderForA4(gfx);
            }
            else if(Style.PageSize == PdfSharp.PageSize.A3)
            {
                if (IsPreview)
                {
                    RenderForA3ForExplore(gfx);
                }
                else
                {
                    RenderForA3ForPrint(gfx);
                }
                               
            }
        }

        /// <summary>
        /// Preview path for A3. The current page is drawn into one A4-sized bitmap placed on the
        /// right half, and the next page into a second bitmap placed on the left half, which keeps
        /// the right-to-left order of the tree.
        /// </summary>
        private void RenderForA3ForExplore(XGraphics gfx)
        {

            string tempPath = string.Empty;
            try
            {
                // Writes the same two pages as a temporary PDF file; the finally block deletes it.
                tempPath = RenderTempA4Doc();
                XSize size = PageSizeConverter.ToSize(PdfSharp.PageSize.A4);
                // Bitmap size is the A4 point size truncated to whole pixels.
                Bitmap bitmap = new Bitmap((int)size.Width, (int)size.Height);
                Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                XImage iMG = XImage.FromGdiPlusImage(bitmap);
                XGraphics gfxorg = XGraphics.FromGraphics(g, size);
                RenderForA3Each(gfxorg);
                // Advancing the index gives the next page's window and layout for the bitmap drawn
                // below. The decrement afterwards leaves the caller's index as it was.
                CurrentPageIndex++;


                // Right half: the image starts one A4 width in from the left.
                gfx.DrawImage(bitmap, new XRect(size.Width, 0, size.Width, size.Height));

                Bitmap bitmap2 = new Bitmap((int)size.Width, (int)size.Height);
                Graphics g2 = System.Drawing.Graphics.FromImage(bitmap2);
                XGraphics gfxorg2 = XGraphics.FromGraphics(g2, size);
                // Second bitmap holds the page after CurrentPageIndex and goes on the left half.
                RenderForA3Each(gfxorg2);

                gfx.DrawImage(bitmap2, new XRect(0, 0, size.Width, size.Height));
                CurrentPageIndex--;

                // Copy of the book-name area moved to 26 units left of the A4 width. This places
                // the shared title column at the seam between the two halves.
                PageDefine endPageDefine = new PageDefine()
                {
                    BookNameArea = new System.Drawing.RectangleF((float)size.Width - 26, PageDefine0.BookNameArea.Top, PageDefine0.BookNameArea.Width, PageDefine0.BookNameArea.Height)
                };

                // Drawn after both halves, so the shared column and the frame sit on top of the
                // page contents.
                RenderBookNameForA3(gfx, endPageDefine);
                RenderA3Frame(gfx);

            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Runs even when drawing stops part way, so no temp PDF is left behind. When
                // RenderTempA4Doc itself throws, tempPath is still empty and nothing is deleted.
                if (System.IO.File.Exists(tempPath))
                {
                    System.IO.File.Delete(tempPath);
                }

            }
        }

        /// <summary>
        /// Print path for A3. Both halves are taken from the temporary PDF as forms, so the page
        /// content is embedded as PDF rather than as bitmaps. Exceptions propagate to the caller
        /// after the finally block has removed the temp file.
        /// </summary>
        private void RenderForA3ForPrint(XGraphics gfx)
        {

            string tempPath = string.Empty;
            try
            {
                tempPath = RenderTempA4Doc();
                XSize size = PageSizeConverter.ToSize(PdfSharp.PageSize.A4);
                // Opens the file that RenderTempA4Doc has just written and closed.
                XPdfForm xForm = PdfSharp.Drawing.XPdfForm.FromFile(tempPath);

                // XPdfForm page numbers are one-based. Page 1 is the current index and goes on the
                // right half; page 2 is the next index and goes on the left.
                xForm.PageNumber = 1;
                gfx.DrawImage(xForm, new XRect(size.Width, 0, size.Width, size.Height));
                xForm.PageNumber = 2;
                gfx.DrawImage(xForm, new XRect(0, 0, size.Width, size.Height));


                PageDefine endPageDefine = new PageDefine()
                {
                    BookNameArea = new System.Drawing.RectangleF((float)size.Width - 26, PageDefine0.BookNameArea.Top, PageDefine0.BookNameArea.Width, PageDefine0.BookNameArea.Height)
                };

                RenderBookNameForA3(gfx, endPageDefine);
                RenderA3Frame(gfx);

            }
            finally
            {
                if (System.IO.File.Exists(tempPath))
                {
                    System.IO.File.Delete(tempPath);
                }

            }
        }

        /// <summary>
        /// Writes two portrait A4 pages, the current index and the next, to a PDF with a GUID-based
        /// name. The name is a relative path, so it resolves against the working directory, and
        /// that path is returned. CurrentPageIndex is raised for the second page and restored
        /// before returning.
        /// </summary>
        private string RenderTempA4Doc()
        {
            string tempPath = Guid.NewGuid().ToString().ToUpper() + "temp.pdf";
            PdfDocument doc = new PdfDocument(tempPath);
            doc.Info.Creator = "TempDoc";
            PdfPage page = doc.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            page.Orientation = PdfSharp.PageOrientation.Portrait;
            XGraphics gfx = XGraphics.FromPdfPage(page);

            // First page uses CurrentPageIndex as given.
            RenderForA3Each(gfx);

            CurrentPageIndex++;

            PdfPage page2 = doc.AddPage();
            page2.Size = PdfSharp.PageSize.A4;
            page2.Orientation = PdfSharp.PageOrientation.Portrait;
            XGraphics gfx1 = XGraphics.FromPdfPage(page2);

            RenderForA3Each(gfx1);
            CurrentPageIndex--;
            // Closing the document writes it to tempPath, which both A3 callers then read or
            // delete.
            doc.Close();


            return tempPath;
        }

        /// <summary>
        /// Draws one A4 page of the A3 spread with the same steps as RenderForA4. It works on
        /// whatever graphics it is given: a PDF page or a bitmap.
        /// </summary>
        private void RenderForA3Each(XGraphics gfx)
        {
            // The page window is always measured with PageDefine0's content width. With StartX
            // 1000 and width 400, index 0 covers 600 to 1000 and index 1 covers 200 to 600.
            CurrentPageEnd = PrintingTree.StartX - (double)(CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
            CurrentPageStart = CurrentPageEnd + PageDefine0.ContentArea.Width;

            // White background over PageDefine0's full page size before anything else is drawn.
            gfx.DrawRectangle(XPens.White, XBrushes.White, new System.Drawing.RectangleF(0, 0, PageDefine0.Width, PageDefine0.Height));

            double offSetX = 0;
            bool isOdd = isPageOdd(CurrentPageIndex);

            if (isOdd)
            {
                // The offset maps the window's left bound onto the content-area X of this page's
                // own layout. With ContentArea.X 50 and the index-1 window above, the offset is 50
                // - 200 = -150, so tree X 200 lands at page X 50.
                double CurrentPageEnd = PrintingTree.StartX - (double)(CurrentPageIndex + 1) * PageDefine1.ContentArea.Width;
                offSetX = PageDefine1.ContentArea.X - CurrentPageEnd;
            }
            else
            {
                double CurrentPageEnd = PrintingTree.StartX - (double)(CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                offSetX = PageDefine0.ContentArea.X - CurrentPageEnd;
            }
            // The watermark is drawn before the translation, so it uses page coordinates.
            if (Style.DrawBackWord) DrawBackWord(gfx);
            // The shift is undone right after the tree is drawn, so the framework is drawn in page
            // coordinates.
            gfx.TranslateTransform(offSetX, 0);
            RenderFamilyTree(gfx);
            gfx.TranslateTransform(-offSetX, 0);
            RenderFramework(gfx);
        }

        private void removeLastHalfDrawForA3(XGraphics gfx)
        {

        }

        /// <summary>
        /// Single-page path. It computes the window and offset exactly as RenderForA3Each does, for
        /// the page at CurrentPageIndex.
        /// </summary>
        private void RenderForA4(XGraphics gfx)
        {
            CurrentPageEnd = PrintingTree.StartX - (double)(CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
            CurrentPageStart = CurrentPageEnd + PageDefine0.ContentArea.Width;

            gfx.DrawRectangle(XPens.White, XBrushes.White, new System.Drawing.RectangleF(0, 0, PageDefine0.Width, PageDefine0.Height));

            double offSetX = 0;
            bool isOdd = isPageOdd(CurrentPageIndex);

            if (isOdd)
            {
                double CurrentPageEnd = PrintingTree.StartX - (double)(CurrentPageIndex + 1) * PageDefine1.ContentArea.Width;
                offSetX = PageDefine1.ContentArea.X - CurrentPageEnd;
            }
            else
            {
                double CurrentPageEnd = PrintingTree.StartX - (double)(CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                offSetX = PageDefine0.ContentArea.X - CurrentPageEnd;
            }
            if (Style.DrawBackWord) DrawBackWord(gfx);
            gfx.TranslateTransform(offSetX, 0);
            RenderFamilyTree(gfx);
            gfx.TranslateTransform(-offSetX, 0);
            // Must come after RenderFamilyTree. Its white margin fill and white book-name box hide
            // any tree drawing that extends past the content area.
            RenderFramework(gfx);
        }

        /// <summary>
        /// The rotation turns about the origin, so the text point is given in rotated coordinates.
        /// The point starts at the content centre, moves left by half of four font sizes and a
        /// further 220, and moves down by 50. Rotating back by 30 restores the transform for the
        /// drawing that follows.
        /// </summary>
        private void DrawBackWord(XGraphics gfx)
        {
            gfx.RotateTransform(-30);
            gfx.DrawString("示例水印", Style.Content_Back_Text_Font, System.Drawing.Brushes.WhiteSmoke, new PointF(PageDefine0.ContentArea.Left + PageDefine0.ContentArea.Width / 2 - (float)Style.Content_Back_Text_Font.Size * 4 / 2 - 220, PageDefine0.ContentArea.Top + PageDefine0.ContentArea.Height / 2 + 50));
            gfx.RotateTransform(30);
        }

        /// <summary>
        /// Draws the full tree once into a bitmap that is StartX - EndX wide and as tall as the
        /// content and title areas together, both truncated to int. offsetX works out to StartX -
        /// (StartX - EndX) = EndX, so every tree X is shifted by EndX.
        /// </summary>
        private void DrawCache()
        {
            double width = PrintingTree.StartX - PrintingTree.EndX;
            float height = PageDefine0.ContentArea.Height + PageDefine0.ContentTitleArea.Height;

            cacheBitmap = new System.Drawing.Bitmap((int)width, (int)height);
            Graphics g = Graphics.FromImage(cacheBitmap);
            g.Clear(System.Drawing.Color.White);

            XGraphics gfxorg = XGraphics.FromGraphics(g, new XSize(width, height));

            double offsetX = PrintingTree.StartX - width;
            gfxorg.TranslateTransform(offsetX, 0);
            RenderFamilyTree(gfxorg);
        }

        /// <summary>
        /// Framing drawn over the tree. On even pages the book-name column is left of the content,
        /// and on odd pages right of it, which is why the white margin rectangles differ by parity.
        /// </summary>
        private void RenderFramework(XGraphics gfx)
        {
            bool isOdd = isPageOdd(CurrentPageIndex);

            if (!isOdd)
            {
                XGraphicsPath graphicsPath = new XGraphicsPath();

                graphicsPath.AddRectangle(PageDefine0.BookNameArea);
                graphicsPath.AddRectangle(PageDefine0.ContentArea);
                graphicsPath.AddRectangle(PageDefine0.ContentTitleArea);
                // Black outlines of the book-name, content and content-title areas.
                gfx.DrawPath(XPens.Black, graphicsPath);

                XGraphicsPath graphicsPathWhiteBrush = new XGraphicsPath();
                // Paints white from the page edge to just before the book-name area, and from just
                // past the content area to the far edge. The 0.5 gaps keep the black outlines
                // visible.
                graphicsPathWhiteBrush.AddRectangle(new System.Drawing.RectangleF(0, 0, PageDefine0.BookNameArea.X-0.5f, PageDefine0.Height));
                graphicsPathWhiteBrush.AddRectangle(new System.Drawing.RectangleF(PageDefine0.ContentArea.Right+0.5f , 0, PageDefine0.Width - PageDefine0.ContentArea.Right, PageDefine0.Height));

                gfx.DrawPath(XBrushes.White, graphicsPathWhiteBrush);

                // Refilling the book-name box with white blanks any tree drawing under the column
                // before its text goes in.
                gfx.DrawRectangle(XPens.Black, XBrushes.White, PageDefine0.BookNameArea);

                RenderBookName(gfx, PageDefine0);
                // On even pages the rank labels go into the outer margin, 10 units right of the
                // content area.
                if (Style.DrawRankInFrame) RenderRankInFrame(gfx, PageDefine0.ContentArea.Right + 10);
            }
            else
            {
                XGraphicsPath graphicsPath = new XGraphicsPath();

                graphicsPath.AddRectangle(PageDefine1.BookNameArea);
                graphicsPath.AddRectangle(PageDefine1.ContentArea);
                graphicsPath.AddRectangle(PageDefine1.ContentTitleArea);

                gfx.DrawPath(XPens.Black, graphicsPath);

                XGraphicsPath graphicsPathWhiteBrush = new XGraphicsPath();
                // On odd pages the content is on the left, so the white fill runs up to the
                // content area and resumes past the book-name area.
                graphicsPathWhiteBrush.AddRectangle(new System.Drawing.RectangleF(0, 0, PageDefine1.ContentArea.X-0.5f, PageDefine1.Height));
                graphicsPathWhiteBrush.AddRectangle(new System.Drawing.RectangleF(PageDefine1.BookNameArea.Right+0.5f, 0, PageDefine1.Width - PageDefine1.BookNameArea.Right, PageDefine1.Height));

                gfx.DrawPath(XBrushes.White, graphicsPathWhiteBrush);

                gfx.DrawRectangle(XPens.Black, XBrushes.White, PageDefine1.BookNameArea);

                RenderBookName(gfx, PageDefine1);
                // On odd pages the labels sit 30 units left of the content area.
                if (Style.DrawRankInFrame) RenderRankInFrame(gfx, PageDefine1.ContentArea.Left - 30);
            }

            // Only one kind of divider line is drawn, chosen by the tree's DetailTreeType.
            if (PrintingTree.DetailTreeType == DetailTreeType.Oushi)
            {
                RenderDetailLine(gfx, isOdd);
            }
            else
            {
                RenderSushiDetailLine(gfx, isOdd);
            }

            if (Style.DrawPageCode)
            {
                // For Tree and the remaining options the printed number is CurrentPageIndex +
                // PDFStartPage, so index 0 with start page 5 prints 5. Detail also subtracts
                // DetailStartAtIndex, so index 7 with start page 1 and DetailStartAtIndex 6 prints
                // 2.
                int startPageIndex = CurrentPageIndex + 1;

                if (Style.PDFOption == PDFOption.Tree)
                {
                    startPageIndex = startPageIndex + Style.PDFStartPage - 1;
                }
                else if (Style.PDFOption == PDFOption.Detail)
                {
                    startPageIndex = startPageIndex + Style.PDFStartPage - 1 - PrintingTree.DetailStartAtIndex;
                }
                else
                {
                    startPageIndex = startPageIndex + Style.PDFStartPage - 1;
                }

                // Drawn from half of PageDefine0's width, 20 units below the content area's
                // bottom, whatever the page's parity.
                gfx.DrawString(startPageIndex.ToString(), Style.Content_Title_Text_Font, XBrushes.Black, new PointF((float)PageDefine0.Width / 2, PageDefine0.ContentArea.Bottom + 20));
            }


        }

        /// <summary>
        /// Band dividers for Oushi detail pages. Nothing is drawn when nodes draw their own lines,
        /// on pages before DetailStartAtIndex, or when DetailStartAtIndex is 0.
        /// </summary>
        private void RenderDetailLine(XGraphics gfx, bool isOdd)
        {
            if (Style.oushiDetailTypoe == OushiDetailType.WithNodeLine)
                return;
            if (PrintingTree.DetailStartAtIndex > 0 && CurrentPageIndex >= PrintingTree.DetailStartAtIndex)
            {
                // Four lines split the content into five equal bands. With a content height of 500
                // they fall 100, 200, 300 and 400 below its top. The band height always comes from
                // PageDefine0.
                float height = PageDefine0.ContentArea.Height / 5;

                for (int i = 1; i <= 4; i++)
                {
                    if (isOdd)
                    {
                        gfx.DrawLine(XPens.Black, new PointF(PageDefine1.ContentArea.X, PageDefine1.ContentArea.Y + i * height), new PointF(PageDefine1.ContentArea.Right, PageDefine1.ContentArea.Y + i * height));
                    }
                    else
                    {
                        gfx.DrawLine(XPens.Black, new PointF(PageDefine0.ContentArea.X, PageDefine0.ContentArea.Y + i * height), new PointF(PageDefine0.ContentArea.Right, PageDefine0.ContentArea.Y + i * height));
                    }

                }
            }
        }


        /// <summary>
        /// Draws one horizontal rule along the bottom of this page layout's SushiContentNameArea.
        /// It uses the same page condition as RenderDetailLine.
        /// </summary>
        private void RenderSushiDetailLine(XGraphics gfx, bool isOdd)
        {
            if (PrintingTree.DetailStartAtIndex > 0 && CurrentPageIndex >= PrintingTree.DetailStartAtIndex)
            {
                float height = PageDefine0.ContentArea.Height / 5;

                if (isOdd)
                {
                    gfx.DrawLine(XPens.Black, new PointF(PageDefine1.ContentArea.X, PageDefine1.SushiContentNameArea.Bottom), new PointF(PageDefine1.ContentArea.Right, PageDefine1.SushiContentNameArea.Bottom));
                }
                else
                {
                    gfx.DrawLine(XPens.Black, new PointF(PageDefine0.ContentArea.X, PageDefine0.SushiContentNameArea.Bottom), new PointF(PageDefine0.ContentArea.Right, PageDefine0.SushiContentNameArea.Bottom));
                }


            }
        }

        /// <summary>
        /// Fills the book-name column from its top with four dotted boxes, each 5 units below the
        /// previous. The tree name takes 20% of the height, the volume name 10%, the root name plus
        /// a suffix 50%, and the temple name the rest. With a height of 600 the boxes run Y+5 to
        /// Y+125, Y+130 to Y+190, Y+195 to Y+495, and Y+500 with height 95, leaving a 5-unit bottom
        /// margin.
        /// </summary>
        private void RenderBookName(XGraphics gfx, PageDefine pageDefine)
        {

            XPen grayPen = new XPen(XColors.Gray);
            grayPen.DashStyle = XDashStyle.Dot;

            float topMargin = 5f;
            float rightMargin = 5f;
            float titleHeight = pageDefine.BookNameArea.Height * 0.2f;
            //std Title

            RectangleF titleRect = new RectangleF(rightMargin + pageDefine.BookNameArea.X, topMargin + pageDefine.BookNameArea.Y, pageDefine.BookNameArea.Width - 2 * rightMargin, titleHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, titleRect);

            XTextFormatter tf = new XTextFormatter(gfx);

            string treeNameString = TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);
            // X is the box centre minus half a title-font height, which centres a text column one
            // glyph wide within the box.
            RectangleF treeNameRect = new RectangleF(titleRect.X + titleRect.Width / 2 - Style.Book_Title_Font.Height / 2, titleRect.Y + 6, titleRect.Width, titleRect.Height);

            XFont titleFont = null;

            // Names longer than six characters switch to Book_Title_Font2 and move 5 units right.
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                titleFont = Style.Book_Title_Font;
            }
            else
            {
                titleFont = Style.Book_Title_Font2;
                treeNameRect.X += 5;
            }

            tf.DrawString(treeNameString, titleFont, XBrushes.Black, treeNameRect, XStringFormats.TopLeft);


            float volTitleHeight = pageDefine.BookNameArea.Height * 0.1f;

            RectangleF volTitleRect = new RectangleF(titleRect.X, topMargin + titleRect.Bottom, titleRect.Width, volTitleHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, volTitleRect);
            string volNameString = TextUtil.ToPortaitString(PrintingTree.VolName);
            RectangleF volNameStringRect = new RectangleF(volTitleRect.X + volTitleRect.Width / 2 - Style.Book_Title_Font.Height / 2, volTitleRect.Y + 5, volTitleRect.Width, volTitleRect.Height);

            tf.DrawString(volNameString, Style.Book_Title_Font, XBrushes.Black, volNameStringRect, XStringFormats.TopLeft);

            float rootNameHeight = pageDefine.BookNameArea.Height * 0.5f;

            RectangleF rootNameRect = new RectangleF(volTitleRect.X, topMargin + volTitleRect.Bottom, volTitleRect.Width, rootNameHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, rootNameRect);

            string titleString = PrintingTree.RootName;

            // The first suffix is used before the detail section starts or when DetailStartAtIndex
            // is 0. The second suffix is used from DetailStartAtIndex onward.
            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex || PrintingTree.DetailStartAtIndex == 0)
            {
                titleString += "世系图";
            }
            else
            {
                titleString += "世系传";
            }

            string title = TextUtil.ToPortaitString(titleString);
            RectangleF rootStringRect = new RectangleF(rootNameRect.X + rootNameRect.Width / 2 - Style.Book_Title_Font.Height / 2, rootNameRect.Y + 20, rootNameRect.Width, rootNameRect.Height);

            tf.DrawString(title, Style.Book_Title_Font, XBrushes.Black, rootStringRect, XStringFormats.TopLeft);


            // Takes the height left below the root box minus the top and bottom margins, so this
            // box ends 5 units above the column bottom.
            float templTitleHeight = pageDefine.BookNameArea.Bottom - rootNameRect.Bottom - 2 * topMargin;

            RectangleF templNameRect = new RectangleF(rootNameRect.X, topMargin + rootNameRect.Bottom, rootNameRect.Width, templTitleHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, templNameRect);

            string templString = TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF templeStringRect = new RectangleF(templNameRect.X + templNameRect.Width / 2 - Style.Book_Title_Font.Height / 2, templNameRect.Y + 20, templNameRect.Width, templNameRect.Height);

            tf.DrawString(templString, Style.Book_Title_Font, XBrushes.Black, templeStringRect, XStringFormats.TopLeft);

        }

        /// <summary>
        /// Draws a thick black border around the title band across both halves. It starts at x 45,
        /// is twice the A4 width minus 87 wide, and extends 5 units above and below the book-name
        /// area.
        /// </summary>
        private void RenderA3Frame(XGraphics gfx)
        {
            XPen whitePen = new XPen(XColor.FromKnownColor(KnownColor.Black));
            whitePen.Width = 3;

            XSize size = PageSizeConverter.ToSize(PdfSharp.PageSize.A4);

            RectangleF rect = new RectangleF(45, PageDefine0.BookNameArea.Top - 5, 2 * (float)size.Width - 27 - 60, PageDefine0.BookNameArea.Height + 10);
            gfx.DrawRectangle(whitePen, rect);
        }

        /// <summary>
        /// A3 version of RenderBookName for the shared column at the seam. It first blanks a
        /// slightly larger area in white, covering what both halves drew beneath, then lays out the
        /// same four boxes. The volume text sits 20 units down instead of 5.
        /// </summary>
        private void RenderBookNameForA3(XGraphics gfx, PageDefine pageDefine)
        {

            XPen grayPen = new XPen(XColors.Gray);
            grayPen.DashStyle = XDashStyle.Dot;

            float topMargin = 5f;
            float rightMargin = 5f;

            //cover Title
            float titleHeight = pageDefine.BookNameArea.Height * 0.2f;

            // The Y is 3 units below the area's top and the height is 6 less than the area's, so
            // the blank runs from 3 below the top to 3 above the bottom.
            RectangleF topTitleRect = new RectangleF(rightMargin + pageDefine.BookNameArea.X, topMargin + pageDefine.BookNameArea.Y - 2, pageDefine.BookNameArea.Width - 1 * rightMargin, pageDefine.BookNameArea.Height - 2 * topMargin + 4);
            gfx.DrawRectangle(XBrushes.White, topTitleRect);

            RectangleF titleRect = new RectangleF(rightMargin + pageDefine.BookNameArea.X, topMargin + pageDefine.BookNameArea.Y, pageDefine.BookNameArea.Width - 2 * rightMargin, titleHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, titleRect);

            XTextFormatter tf = new XTextFormatter(gfx);

            string treeNameString = TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);
            RectangleF treeNameRect = new RectangleF(titleRect.X + titleRect.Width / 2 - Style.Book_Title_Font.Height / 2, titleRect.Y + 6, titleRect.Width, titleRect.Height);

            XFont titleFont = null;

            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                titleFont = Style.Book_Title_Font;
            }
            else
            {
                titleFont = Style.Book_Title_Font2;
                treeNameRect.X += 5;
            }

            tf.DrawString(treeNameString, titleFont, XBrushes.Black, treeNameRect, XStringFormats.TopLeft);


            float volTitleHeight = pageDefine.BookNameArea.Height * 0.1f;

            RectangleF volTitleRect = new RectangleF(titleRect.X, topMargin + titleRect.Bottom, titleRect.Width, volTitleHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, volTitleRect);
            string volNameString = TextUtil.ToPortaitString(PrintingTree.VolName);
            RectangleF volNameStringRect = new RectangleF(volTitleRect.X + volTitleRect.Width / 2 - Style.Book_Title_Font.Height / 2, volTitleRect.Y + 20, volTitleRect.Width, volTitleRect.Height);

            tf.DrawString(volNameString, Style.Book_Title_Font, XBrushes.Black, volNameStringRect, XStringFormats.TopLeft);

            float rootNameHeight = pageDefine.BookNameArea.Height * 0.5f;

            RectangleF rootNameRect = new RectangleF(volTitleRect.X, topMargin + volTitleRect.Bottom, volTitleRect.Width, rootNameHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, rootNameRect);

            string titleString = PrintingTree.RootName;

            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex || PrintingTree.DetailStartAtIndex == 0)
            {
                titleString += "世系图";
            }
            else
            {
                titleString += "世系传";
            }

            string title = TextUtil.ToPortaitString(titleString);
            RectangleF rootStringRect = new RectangleF(rootNameRect.X + rootNameRect.Width / 2 - Style.Book_Title_Font.Height / 2, rootNameRect.Y + 20, rootNameRect.Width, rootNameRect.Height);

            tf.DrawString(title, Style.Book_Title_Font, XBrushes.Black, rootStringRect, XStringFormats.TopLeft);


            float templTitleHeight = pageDefine.BookNameArea.Bottom - rootNameRect.Bottom - 2 * topMargin;

            RectangleF templNameRect = new RectangleF(rootNameRect.X, topMargin + rootNameRect.Bottom, rootNameRect.Width, templTitleHeight);

            gfx.DrawRectangle(grayPen, XBrushes.White, templNameRect);

            string templString = TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF templeStringRect = new RectangleF(templNameRect.X + templNameRect.Width / 2 - Style.Book_Title_Font.Height / 2, templNameRect.Y + 20, templNameRect.Width, templNameRect.Height);

            tf.DrawString(templString, Style.Book_Title_Font, XBrushes.Black, templeStringRect, XStringFormats.TopLeft);

        }


        /// <summary>
        /// Draws the items in TreeItems order by their runtime type, so later items paint over
        /// earlier ones. Items of any other type are skipped. Every renderer here except
        /// RenderFamilySerial culls against the current window itself.
        /// </summary>
        private void RenderFamilyTree(XGraphics gfx)
        {

            foreach (var item in PrintingTree.TreeItems)
            {
                if (item is SubTree)
                {
                    SubTree subTree = item as SubTree;
                    RenderSubTree(subTree, gfx);
                }
                else if (item is FamilySerial)
                {
                    FamilySerial subTree = item as FamilySerial;
                    RenderFamilySerial(subTree, gfx);
                }
                else if (item is RankRuler)
                {
                    RankRuler ruler = item as RankRuler;
                    RenderRankRuler(ruler, gfx);
                }
                else if (item is SubDetailTree)
                {
                    SubDetailTree detailTree = item as SubDetailTree;
                    if (PrintingTree.DetailTreeType == DetailTreeType.Oushi)
                    {
                        RenderDetailTree(detailTree, gfx);
                    }
                    else
                    {
                        RenderSushiDetailTree(detailTree, gfx);
                    }

                }
                else if (item is SuShiDetailRankRuler)
                {
                    SuShiDetailRankRuler ruler = item as SuShiDetailRankRuler;
                    RenderSushiRankRuler(ruler, gfx);
                }

            }
        }

        /// <summary>
        /// The subtree spans X - Width to X in tree coordinates. It is skipped only when that span
        /// lies wholly outside the window, so a subtree that crosses a page boundary is drawn on
        /// both pages and trimmed by the framework.
        /// </summary>
        private void RenderSubTree(SubTree subTree, XGraphics gfx)
        {
            double rootBoundRight = subTree.X;
            double rootBoundLeft = subTree.X - subTree.Width;
            if (rootBoundRight < CurrentPageEnd || rootBoundLeft > CurrentPageStart)
                return;

            XFont font = Style.Content_Title_Text_Font;
            XTextFormatter tf = new XTextFormatter(gfx);
            // Title box is 50 by 40, sits 50 units above the subtree, and is shifted so its text
            // column lines up with the people-name column.
            XRect titleRect = new XRect(subTree.X + Style.Content_Pepole_Text_Font.Height / 2 - font.Height / 2, subTree.Y - 50, 50, 40);

            if (!string.IsNullOrEmpty(subTree.Title2))
            {
                string title2 = TextUtil.ToPortaitString(subTree.Title2);

                tf.DrawString(title2, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
                int marign = Style.TitleStrMargin;
                if (Style.RankCout == 5) marign = Style.TitleStrMargin;
                // Title1 is drawn beside Title2, TitleStrMargin to the right.
                titleRect.X += marign;
            }
            if (!string.IsNullOrEmpty(subTree.Title1))
            {
                string title1 = TextUtil.ToPortaitString(subTree.Title1);
                tf.DrawString(title1, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
            }

            // The node draws its text first and its lines second, both in the translated tree
            // coordinates.
            subTree.Root.DrawText(gfx);

            subTree.Root.DrawLine(gfx);
        }

        /// <summary>
        /// Not culled against the window. The text box starts 130 units above the item's vertical
        /// middle.
        /// </summary>
        private void RenderFamilySerial(FamilySerial subTree, XGraphics gfx)
        {
            XFont font = Style.Content_Serial_Text_Font;
            XTextFormatter tf = new XTextFormatter(gfx);
            XRect titleRect = new XRect(subTree.X, subTree.Y + subTree.Height / 2 - 130, subTree.Width, subTree.Height);

            string title = TextUtil.ToPortaitString(subTree.Text);

            tf.DrawString(title, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);

        }

        /// <summary>
        /// Same overlap culling as RenderSubTree. For each rank from FromRank to ToRank inclusive,
        /// a vertical label (the rank through NumberToChinese plus a suffix character) is placed at
        /// the Y that YRuler returns for that rank relative to FromRank. The band height is
        /// ContentArea.Height / RankCout. If FromRank exceeds ToRank, nothing is drawn but the
        /// ruler is still remembered.
        /// </summary>
        private void RenderRankRuler(RankRuler ruler, XGraphics gfx)
        {
            double rootBoundRight = ruler.X;
            double rootBoundLeft = ruler.X - ruler.Width;
            if (rootBoundRight < CurrentPageEnd || rootBoundLeft > CurrentPageStart)
                return;

            XRect titleRect;
            XPen brush = XPens.Black;
            XPen rectPen = new XPen(XColors.Black, 1.5);
            XBrush textBrush = XBrushes.Blue;

            YRuler yRuler = new YRuler();
            yRuler.generateYRuler(PageDefine0.ContentTitleArea.Bottom, PageDefine0.ContentArea.Height / Style.RankCout);

            XFont font = Style.Content_Rank_Text_Font;


            int i = 0;
            for (int rank = ruler.FromRank; rank <= ruler.ToRank; rank++)
            {
                float height = yRuler.getRuleHeightForRank(rank, ruler.FromRank);
                XTextFormatter tf = new XTextFormatter(gfx);

                string txt = TextUtil.NumberToChinese(rank) + "世";

                // The label box is one font height wide and one font height per character tall.
                // Its outline sits 2 units outside it on every side.
                titleRect = new XRect(ruler.X, height, font.Height, (txt.Length * font.Height));

                XRect rectOut = new XRect(titleRect.X - 2, titleRect.Y - 2, titleRect.Width + 4, titleRect.Height + 4);

                string titleString = TextUtil.ToPortaitString(txt);

                tf.DrawString(titleString, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
                gfx.DrawRectangle(brush, rectOut);
                i++;
            }

            // Only rulers that pass culling are stored, and the field keeps the latest one across
            // pages.
            _lastRankRuler = ruler;
        }

        /// <summary>
        /// Repeats the stored ruler's labels at rulerX in page coordinates. It does nothing for A3,
        /// before any ruler has been rendered, or unless the stored ruler's PageIndex is below
        /// CurrentPageIndex.
        /// </summary>
        private void RenderRankInFrame(XGraphics gfx, double rulerX)
        {
            if (Style.PageSize == PdfSharp.PageSize.A3) return;

            if (_lastRankRuler != null && _lastRankRuler.PageIndex < CurrentPageIndex)
            {
                RankRuler ruler = _lastRankRuler;

                XRect titleRect;
                XPen brush = XPens.Black;
                XPen rectPen = new XPen(XColors.Black, 1.5);
                XBrush textBrush = XBrushes.Blue;

                YRuler yRuler = new YRuler();
                // Uses the same band layout as RenderRankRuler, so repeated labels line up with
                // the originals.
                yRuler.generateYRuler(PageDefine0.ContentTitleArea.Bottom, PageDefine0.ContentArea.Height / Style.RankCout);

                XFont font = Style.Content_Rank_Text_Font;


                int i = 0;
                for (int rank = ruler.FromRank; rank <= ruler.ToRank; rank++)
                {
                    float height = yRuler.getRuleHeightForRank(rank, ruler.FromRank);
                    XTextFormatter tf = new XTextFormatter(gfx);

                    string txt = TextUtil.NumberToChinese(rank) + "世";

                    titleRect = new XRect(rulerX, height, font.Height, (txt.Length * font.Height));

                    XRect rectOut = new XRect(titleRect.X - 2, titleRect.Y - 2, titleRect.Width + 4, titleRect.Height + 4);

                    string titleString = TextUtil.ToPortaitString(txt);

                    tf.DrawString(titleString, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
                    gfx.DrawRectangle(brush, rectOut);
                    i++;
                }
            }


        }

        /// <summary>
        /// Single-rank label for the Sushi detail layout, with the same culling. The text sits half
        /// a content height below ruler.Y and is TreeNode.HEIGHT tall. A vertical rule runs along
        /// the ruler's right edge, X + Width, from below PageDefine1's name area to the content
        /// bottom.
        /// </summary>
        private void RenderSushiRankRuler(SuShiDetailRankRuler ruler, XGraphics gfx)
        {

            double rootBoundRight = ruler.X;
            double rootBoundLeft = ruler.X - ruler.Width;
            if (rootBoundRight < CurrentPageEnd || rootBoundLeft > CurrentPageStart)
                return;

            XRect titleRect;
            XPen brush = XPens.Black;
            XBrush textBrush = XBrushes.Blue;

            XFont font = Style.Content_Rank_Text_Font_Sushi;


            titleRect = new XRect(ruler.X, ruler.Y + PageDefine0.ContentArea.Height / 2, ruler.Width, TreeNode.HEIGHT);

            XTextFormatter tf = new XTextFormatter(gfx);

            string txt = TextUtil.NumberToChinese(ruler.Rank) + "世";
            string titleString = TextUtil.ToPortaitString(txt);
            tf.DrawString(titleString, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);

            gfx.DrawLine(brush, new PointF((float)ruler.X + (float)ruler.Width, PageDefine1.SushiContentNameArea.Bottom), new PointF((float)ruler.X + (float)ruler.Width, PageDefine0.ContentArea.Bottom));

        }

        /// <summary>
        /// Oushi detail block with the same culling. Title2 is drawn without an emptiness check,
        /// and Title1 follows TitleStrMargin to its right. The root's detail text gets the tree
        /// width and the content width.
        /// </summary>
        private void RenderDetailTree(SubDetailTree detailTree, XGraphics gfx)
        {
            double rootBoundRight = detailTree.X;
            double rootBoundLeft = detailTree.X - detailTree.Width;
            if (rootBoundRight < CurrentPageEnd || rootBoundLeft > CurrentPageStart)
                return;

            XFont font = Style.Content_Title_Text_Font;
            XTextFormatter tf = new XTextFormatter(gfx);
            XRect titleRect = new XRect(detailTree.X + Style.Content_Pepole_Text_Font.Height / 2 - font.Height / 2, detailTree.Y - 50, 50, 40);

            string title2 = TextUtil.ToPortaitString(detailTree.Title2);
            tf.DrawString(title2, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);

            titleRect.X += Style.TitleStrMargin;

            if (!string.IsNullOrEmpty(detailTree.Title1))
            {
                title2 = TextUtil.ToPortaitString(detailTree.Title1);
                tf.DrawString(title2, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
            }

            detailTree.Root.DrawDetailText(gfx, PrintingTree.TreeWidth, PageDefine0.ContentArea.Width);

            // Node lines are drawn only in WithNodeLine mode, which is the mode in which
            // RenderDetailLine draws no bands.
            if (Style.oushiDetailTypoe == OushiDetailType.WithNodeLine)
                detailTree.Root.DrawDetailLine(gfx);

        }

        /// <summary>
        /// Sushi detail block with the same culling. Titles start one font height plus 4 units left
        /// of X and step left by TitleStrMargin from Title1 to Title2, the reverse of the rightward
        /// step in the Oushi layout.
        /// </summary>
        private void RenderSushiDetailTree(SubDetailTree detailTree, XGraphics gfx)
        {
            double rootBoundRight = detailTree.X;
            double rootBoundLeft = detailTree.X - detailTree.Width;
            if (rootBoundRight < CurrentPageEnd || rootBoundLeft > CurrentPageStart)
                return;

            XFont font = Style.Content_Pepole_Title_Text_Font_Sushi;
            XTextFormatter tf = new XTextFormatter(gfx);
            XRect titleRect = new XRect(detailTree.X - font.Height - 4, detailTree.Y - 50, 50, 40);

            if (!string.IsNullOrEmpty(detailTree.Title1))
            {
                string title = TextUtil.ToPortaitString(detailTree.Title1);
                tf.DrawString(title, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
                titleRect.X -= Style.TitleStrMargin;
            }

            if (!string.IsNullOrEmpty(detailTree.Title2))
            {
                string title2 = TextUtil.ToPortaitString(detailTree.Title2);
                tf.DrawString(title2, font, XBrushes.Black, titleRect, XStringFormats.TopLeft);
            }

            // Vertical rule at the block's X, from the top of the content-title area to the
            // content bottom, separating it from its neighbour.
            gfx.DrawLine(XPens.Black, new System.Drawing.PointF((float)detailTree.X, PageDefine0.ContentTitleArea.Y), new System.Drawing.PointF((float)detailTree.X, PageDefine0.ContentArea.Bottom));

            // The node text is given the tree width, the content width, the name-area height and
            // the content bottom.
            detailTree.Root.DrawSushiDetailText(gfx, PrintingTree.TreeWidth, PageDefine0.ContentArea.Width, PageDefine0.SushiContentNameArea.Height, PageDefine0.ContentArea.Bottom);

        }

        /// <summary>
        /// Parity of a zero-based index: index 0 is even and uses PageDefine0. A negative odd index
        /// has remainder -1, so it also counts as odd.
        /// </summary>
        private bool isPageOdd(int pageIndex)
        {
            if ((pageIndex % 2) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

}
