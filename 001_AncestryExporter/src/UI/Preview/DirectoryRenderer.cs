/*
 * Draws one directory page, or for A3 a spread of two pages, from a family tree whose items sit on
 * one long horizontal strip of tree coordinates. Render chooses a path from Style.PageSize and
 * IsPreview. Each path turns CurrentPageIndex into a window CurrentPageX1..CurrentPageX2 of that
 * strip and shifts the graphics by GetTrans so the window lands on the content area. It then draws
 * the subtrees that reach into the window, and last the frame, whose white masks hide whatever
 * spills past the content box. A3 spreads render page CurrentPageIndex and the next page as two A4
 * halves, into bitmaps for preview or into a temporary two-page PDF for print, and then set the
 * index back. PrintingTree, PageDefine0, PageDefine1 and CurrentPageIndex must be set before
 * Render.
 */
using System;
using System.Drawing;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

using AncestryExporter.Layout;
using AncestryExporter.Configration;
using AncestryExporter.Bll;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;


namespace AncestryExporter.UI.Preview
{
    /// <summary>
    /// Renders directory pages through IRenderer; CurrentPageX1 and CurrentPageX2 are rewritten on
    /// every page render and read while the subtrees are drawn.
    /// </summary>
    class DirectoryRenderer : IRenderer
    {
        /// <summary>
        /// The tree being paged; its StartX, Config and TreeItems drive the page window, the offset
        /// and what gets drawn, so it must be set before Render.
        /// </summary>
        public DirectoryTree PrintingTree { get; set; }
        /// <summary>
        /// Zero-based page within the tree. It selects the horizontal window, picks the diagram or
        /// detail suffix in the book strip, and plus one becomes the printed page number; A3
        /// spreads advance it by one while drawing the second half.
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// 当前渲染的页的相关属性的定义
        /// </summary>
        public PageDefine PageDefine0 { get; set; }


        /// <summary>
        /// 另一页的相关属性
        /// </summary>
        public PageDefine PageDefine1 { get; set; }
        /// <summary>
        /// Consulted only for A3: true rasterises both halves to bitmaps, false builds them from a
        /// temporary PDF so the printed halves are drawn as PDF forms.
        /// </summary>
        public bool IsPreview { set; get; }
        /// <summary>
        /// Bounds, in tree x coordinates, of the strip slice shown on the current page; each
        /// per-page render sets them before RenderFamilyTree, and both subtree methods read them to
        /// skip subtrees outside the slice.
        /// </summary>
        double CurrentPageX2, CurrentPageX1;


        #region 实现渲染器的接口
        /// <summary>
        /// The setter casts with as, so assigning a tree that is not a DirectoryTree leaves
        /// PrintingTree null, and an A4 or A3 Render then fails on its first access.
        /// </summary>
        public Model.Tree.Tree FTTree { get => PrintingTree; set { PrintingTree = value as DirectoryTree; } }
        /// <summary>
        /// Dispatches on Style.PageSize: A4 draws one page, A3 draws two A4-sized halves side by
        /// side, and any other size draws nothing.
        /// </summary>
        public void Render(XGraphics gfx)
        {
            if (Style.PageSize == PageSize.A4)
            {
                RenderForA4(gfx);
            }
            else if (Style.PageSize == PageSize.A3)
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
        #endregion

        public string ExportHanglinSinglePNG()
        {

            return string.Empty;
        }

        public void ExportSinglePNG()
        {
            CurrentPageIndex = 0;
        }

        /// <summary>
        /// Preview path for A3: draws page CurrentPageIndex and the next page each into its own
        /// A4-sized bitmap, then places the two bitmaps as the halves of gfx.
        /// </summary>
        private void RenderForA3ForExplore(XGraphics gfx)
        {
            try
            {
                // The spread is two A4 pages wide, so each half uses the A4 size and the right
                // half starts at x = pageSize.Width.
                XSize pageSize = PageSizeConverter.ToSize(PageSize.A4);
                var bitmapLeft = new System.Drawing.Bitmap((int)pageSize.Width, (int)pageSize.Height);
                System.Drawing.Graphics newGraphicLeft = System.Drawing.Graphics.FromImage(bitmapLeft);
                var newGfxLeft = GdiRaster.FromGraphics(newGraphicLeft, pageSize);

                // Renders the page at CurrentPageIndex; the page window and GetTrans both read the
                // index, which is why it is advanced before the second half.
                RenderForA3Each(newGfxLeft);
                newGfxLeft.FlushToGraphics();
                var ximgleft = GdiBridge.FromGdiPlusImage(bitmapLeft);

                // Moves to the second page of the spread; it is set back once both halves are
                // placed.
                CurrentPageIndex++;


                var bitmapRight = new System.Drawing.Bitmap((int)pageSize.Width, (int)pageSize.Height);
                System.Drawing.Graphics newGraphicRight = System.Drawing.Graphics.FromImage(bitmapRight);
                var newGfxRight = GdiRaster.FromGraphics(newGraphicRight, pageSize);

                RenderForA3Each(newGfxRight);
                newGfxRight.FlushToGraphics();

                // With right reading the earlier page goes on the right half and the later one on
                // the left; otherwise the earlier page is on the left.
                if (PrintingTree.Orientation == ReadingOrientation.Right)
                {
                    gfx.DrawImage(ximgleft, new XRect(pageSize.Width, 0, pageSize.Width, pageSize.Height));
                    gfx.DrawImage(bitmapRight, new XRect(0, 0, pageSize.Width, pageSize.Height));
                }
                else
                {
                    gfx.DrawImage(bitmapRight, new XRect(pageSize.Width, 0, pageSize.Width, pageSize.Height));
                    gfx.DrawImage(ximgleft, new XRect(0, 0, pageSize.Width, pageSize.Height));
                }
                // Restores CurrentPageIndex so the caller's paging is unchanged and the book strip
                // below picks its diagram or detail suffix from the first page of the spread.
                CurrentPageIndex--;

                // A strip-only PageDefine that reuses PageDefine0's strip top, width and height
                // but starts 26 units left of the seam at pageSize.Width; a strip 52 wide would
                // thus be centred on the seam.
                PageDefine pageDefineA3 = new PageDefine()
                {
                    BookNameArea = new RectangleF((float)pageSize.Width - 26, PageDefine0.BookNameArea.Top, PageDefine0.BookNameArea.Width, PageDefine0.BookNameArea.Height)
                };

                // Drawn after both halves, so it covers whatever the halves drew at the seam.
                RenderBookNameForA3(gfx, pageDefineA3);


                // Frame drawn last, outlining the band that holds the book strip across the full
                // spread width.
                RenderA3Frame(gfx);
            }
            catch(Exception ex)
            {

            }
        }

        /// <summary>
        /// Print path for A3: renders both halves into a temporary two-page PDF, then draws those
        /// pages onto gfx as PDF forms, placed by reading direction as in the preview path.
        /// </summary>
        private void RenderForA3ForPrint(XGraphics gfx)
        {
            string tempDocName = string.Empty;
            try {
                // The returned file holds page CurrentPageIndex as its first page and the next
                // page as its second.
                tempDocName = RenderTempA4Doc();

                XSize pageSize = PageSizeConverter.ToSize(PageSize.A4);

                var formLeftRight = XPdfForm.FromFile(tempDocName);
                // XPdfForm page numbers are one-based, so 1 selects the first rendered half.
                formLeftRight.PageNumber = 1;

                if (PrintingTree.Orientation == ReadingOrientation.Right)
                {
                    gfx.DrawImage(formLeftRight, new XRect(pageSize.Width, 0, pageSize.Width,
                        pageSize.Height));
                }
                else
                {
                    gfx.DrawImage(formLeftRight, new XRect(0, 0, pageSize.Width,
                        pageSize.Height));
                }
                   
                // Changing PageNumber on the same form selects the second half; each DrawImage
                // uses the page selected at the time of its call.
                formLeftRight.PageNumber = 2;
                if (PrintingTree.Orientation == ReadingOrientation.Right)
                {
                    gfx.DrawImage(formLeftRight, new XRect(0, 0, pageSize.Width,
                        pageSize.Height));
                }
                else
                {
                    gfx.DrawImage(formLeftRight, new XRect(pageSize.Width, 0, pageSize.Width,
                        pageSize.Height));
                }


                // Same strip placement as the preview path: 26 units left of the seam, with
                // PageDefine0's strip top, width and height.
                PageDefine pageDefineA3 = new PageDefine()
                {
                    BookNameArea = new RectangleF((float)pageSize.Width - 26, PageDefine0.BookNameArea.Top, PageDefine0.BookNameArea.Width, PageDefine0.BookNameArea.Height)
                };

                RenderBookNameForA3(gfx, pageDefineA3);


                RenderA3Frame(gfx);
            }
            finally
            {
                // The temporary file is removed here whether drawing finished or threw.
                if (System.IO.File.Exists(tempDocName))
                {
                    System.IO.File.Delete(tempDocName);
                }
            }
            
        }

        /// <summary>
        /// Writes a two-page PDF to a GUID-named file in the current working directory and returns
        /// that name; the caller deletes it. CurrentPageIndex is advanced for the second page and
        /// set back before returning.
        /// </summary>
        private string RenderTempA4Doc()
        {
            // A fresh GUID per call keeps repeated exports from writing to the same temporary
            // file.
            string fileName = Guid.NewGuid().ToString().ToUpper() + "temp.pdf";
            // Built with a path, so Close below writes the document to that file.
            var doc = new PdfSharp.Pdf.PdfDocument(fileName);
            doc.Info.Creator = "TempDoc";
            PdfSharp.Pdf.PdfPage page = doc.AddPage();
            page.Size = PageSize.A4;
            page.Orientation = PdfSharp.PageOrientation.Portrait;

            XGraphics gfxLeft = XGraphics.FromPdfPage(page);
            RenderForA3Each(gfxLeft);
            // The second page renders the next page of the tree.
            CurrentPageIndex++;

            PdfSharp.Pdf.PdfPage page1 = doc.AddPage();
            page.Size = PageSize.A4;
            page.Orientation = PdfSharp.PageOrientation.Portrait;

            XGraphics gfxRight = XGraphics.FromPdfPage(page1);
            RenderForA3Each(gfxRight);

            CurrentPageIndex--;
            // Close writes the file, which must happen before the caller opens it with XPdfForm.
            doc.Close();

            return fileName;
        }

        /// <summary>
        /// Draws one page of the spread onto gfx. The order matters: white background, watermark
        /// under the tree, tree shifted into the content area, then the frame, whose white masks
        /// cover tree items that spill past the content box.
        /// </summary>
        private void RenderForA3Each(XGraphics gfx)
        {

            var newleftOrRight = PrintingTree.Config.LeftOrRight;
            // Right reading example: with StartX = 1000, LeftOrRight = 1 and content width 400,
            // page 0 gets X1 = 600, X2 = 1000 and page 1 gets X1 = 200, X2 = 600, so pages step
            // toward smaller x from StartX.
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                this.CurrentPageX1 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = this.CurrentPageX1 + newleftOrRight * PageDefine0.ContentArea.Width;
            }
            else
            {
                // Left reading swaps which bound takes the far end: with StartX = 0, LeftOrRight =
                // -1 and width 400, page 0 gets X2 = 400 and X1 = 0.
                this.CurrentPageX2 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                this.CurrentPageX1 = CurrentPageX2 + newleftOrRight * PageDefine0.ContentArea.Width;
            }
           

            // Paints the full PageDefine0 rectangle white before anything else, giving an opaque
            // background under the watermark and tree.
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)this.PageDefine0.Width, (float)this.PageDefine0.Height));
            // isPageOdd decides which PageDefine GetTrans uses for the offset, PageDefine0 when
            // true and PageDefine1 otherwise; the third argument here is DetailStartAtIndex, while
            // RenderFramework passes 0.
            var isLeftPage = SplitUtil.isPageOdd(this.CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);
            var trans = GetTrans(isLeftPage);


            // The watermark is drawn before the tree so the tree draws over it.
            if (Style.DrawBackWord)
                DrawBackWord(gfx);

            // Tree items carry tree coordinates; shifting by trans maps the page window onto the
            // content area, and the inverse shift afterwards keeps the frame in page coordinates.
            gfx.TranslateTransform(trans, 0);

            RenderFamilyTree(gfx);

            gfx.TranslateTransform(-trans, 0);

            // Comes after the tree because its white fills act as a clip, hiding the parts of
            // subtrees that only partly overlap the window.
            RenderFramework(gfx);
            
        }

        private void removeLastHalfDrawForA3(XGraphics gfx)
        {

            
        }

        /// <summary>
        /// Single A4 page with the same steps as RenderForA3Each, drawn straight onto gfx; a change
        /// to the window, the offset or the draw order has to be made in both to keep A4 and A3
        /// output alike.
        /// </summary>
        private void RenderForA4(XGraphics gfx)
        {


            var newleftOrRight = PrintingTree.Config.LeftOrRight;
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                this.CurrentPageX1 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = this.CurrentPageX1 + newleftOrRight * PageDefine0.ContentArea.Width;
            }
            else
            {
                this.CurrentPageX2 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                this.CurrentPageX1 = CurrentPageX2 + newleftOrRight * PageDefine0.ContentArea.Width;
            }
            

            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)this.PageDefine0.Width, (float)this.PageDefine0.Height));
            var isLeftPage = SplitUtil.isPageOdd(this.CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);
            var trans = GetTrans(isLeftPage);


            if (Style.DrawBackWord)
                DrawBackWord(gfx);

            gfx.TranslateTransform(trans, 0);

            RenderFamilyTree(gfx);

            gfx.TranslateTransform(-trans, 0);

            RenderFramework(gfx);


        }

        /// <summary>
        /// Draws a page without the frame, book strip and page number. Its background uses
        /// gfx.PageSize instead of PageDefine0, and isPageOdd gets PdfStartPage as both its second
        /// and third argument.
        /// </summary>
        private void RenderForSinglePage(XGraphics gfx)
        {


            var newleftOrRight = PrintingTree.Config.LeftOrRight;
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                this.CurrentPageX1 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = this.CurrentPageX1 + newleftOrRight * PageDefine0.ContentArea.Width;
            }
            else
            {
                this.CurrentPageX2 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                this.CurrentPageX1 = CurrentPageX2 + newleftOrRight * PageDefine0.ContentArea.Width;
            }
            

            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, 
                (float)gfx.PageSize.Width, (float)gfx.PageSize.Height));
            var isLeftPage = SplitUtil.isPageOdd(this.CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.Config.PdfStartPage);
            var trans = GetTrans(isLeftPage);


            if (Style.DrawBackWord)
                DrawBackWord(gfx);

            gfx.TranslateTransform(trans, 0);

            RenderFamilyTree(gfx);

            gfx.TranslateTransform(-trans, 0);


        }

        /// <summary>
        /// Returns the horizontal shift that moves the tree x coordinates of page CurrentPageIndex
        /// onto the content area. isOddPage picks PageDefine0 when true and PageDefine1 otherwise,
        /// so the two sides can have different content left edges and widths.
        /// </summary>
        private double GetTrans(bool isOddPage)
        {
            var newleftOrRight = PrintingTree.Config.LeftOrRight;
            double trans = 0.0;
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
               
            { 
                  
                // Right reading puts the window's lower bound at ContentArea.X. With StartX =
                // 1000, LeftOrRight = 1, width 400, page 0 and ContentArea.X = 50, the bound is
                // 600 and trans = 50 - 600 = -550, so tree x 600 draws at 50.
                if (!isOddPage)
                {
                    var newCurrentPageX2 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine1.ContentArea.Width;
                    trans = PageDefine1.ContentArea.X - newleftOrRight * newCurrentPageX2;
                }
                else
                {
                    var newCurrentPageX2 = PrintingTree.StartX - newleftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                    trans = PageDefine0.ContentArea.X - newleftOrRight * newCurrentPageX2;
                }
            }
            else
            {
                // Left reading does not use StartX or LeftOrRight here: page i starts at tree x =
                // i × width. With ContentArea.X = 50, width 400 and page 2, trans = 50 - 800 =
                // -750, so tree x 800 draws at 50.
                if (!isOddPage)
                {
                    var newCurrentPageX2 = -1 * CurrentPageIndex * PageDefine1.ContentArea.Width;
                    trans = PageDefine1.ContentArea.X + newCurrentPageX2;
                }
                else
                {
                    var newCurrentPageX2 = -1 * CurrentPageIndex * PageDefine0.ContentArea.Width;
                    trans = PageDefine0.ContentArea.X + newCurrentPageX2;
                }
            }
              

            return trans;
        }


        /// <summary>
        /// Draws the watermark text tilted 30 degrees. The rotation turns about the origin, so the
        /// point is given in rotated coordinates, and the closing rotation restores upright drawing
        /// for everything after.
        /// </summary>
        private void DrawBackWord(XGraphics gfx)
        {
            gfx.RotateTransform(-30);
            // The x offset subtracts half of four font sizes, about half the width of the
            // four-character text, and a further fixed 220; y sits 50 below the content centre,
            // all measured in the rotated frame.
            gfx.DrawString("墨香书社",
              PrintingTree.Config.BackWordFont,
              Brushes.Gainsboro,
              new PointF(PageDefine0.ContentArea.Left + PageDefine0.ContentArea.Width / 2 - 
              (float)PrintingTree.Config.BackWordFont.Size * 4 / 2 - 220,
                  PageDefine0.ContentArea.Top + PageDefine0.ContentArea.Height / 2 + 50)
              );

           
            gfx.RotateTransform(30);
        }

        /// <summary>
        /// Draws the frame for the side chosen by isPageOdd: outlines of the book strip and the
        /// title-plus-content box, white masks outside them, a blanked book strip with its text,
        /// then the page number when enabled.
        /// </summary>
        private void RenderFramework(XGraphics gfx)
        {

            // The third argument is 0 here, while the per-page render methods pass
            // DetailStartAtIndex when they choose the offset side.
            var isLeftPage = SplitUtil.isPageOdd(this.CurrentPageIndex, PrintingTree.Config.PdfStartPage, 0);

          

            XRect bookNameArea;
            XPen pen = XPens.Black;
            XFont prefaceTitleFont = PrintingTree.Config.ViewSetting.PagodaViewSetting.TreeTitleTextFont;
            XFont PageCodeFont = PrintingTree.Config.FrameSetting.PageCodeFont;
            XBrush brush = XBrushes.Black;

            if (isLeftPage)
            {
                // The content outline takes its x and top from ContentTitleArea, its width from
                // ContentArea and its height from both areas added together.
                XGraphicsPath path = new XGraphicsPath();
                path.AddRectangle(PageDefine0.BookNameArea);
                path.AddRectangle(new RectangleF(PageDefine0.ContentTitleArea.X, PageDefine0.ContentTitleArea.Y, 
                    PageDefine0.ContentArea.Width, PageDefine0.ContentTitleArea.Height + PageDefine0.ContentArea.Height));
                
                gfx.DrawPath(pen, path);
                // On this side the book strip lies left of the content; everything left of the
                // strip and right of the content is filled white, hiding tree items drawn past the
                // box. The 0.5 offsets stop the fills at the outer edge of the 1-wide black
                // outline so it stays fully visible.
                var fillPath = new XGraphicsPath();
                fillPath.AddRectangle(new RectangleF(0, 0, PageDefine0.BookNameArea.X - 0.5f, (float)PageDefine0.Height));
                fillPath.AddRectangle(new RectangleF(PageDefine0.ContentArea.Right + 0.5f, 0, (float)PageDefine0.Width - PageDefine0.ContentArea.Right, (float)PageDefine0.Height));
                gfx.DrawPath(XBrushes.White, fillPath);
                // Refilling the strip white with a black border erases tree items drawn across it
                // before its text goes on.
                gfx.DrawRectangle(XPens.Black, XBrushes.White, PageDefine0.BookNameArea);
                RenderBookName(gfx, PageDefine0);

                

            }
            else
            {
               
                XGraphicsPath path = new XGraphicsPath();
                path.AddRectangle(PageDefine1.BookNameArea);
                path.AddRectangle(new RectangleF(PageDefine1.ContentTitleArea.X, PageDefine1.ContentTitleArea.Y,
                    PageDefine1.ContentArea.Width, PageDefine1.ContentTitleArea.Height + PageDefine1.ContentArea.Height));
                
                gfx.DrawPath(pen, path);
                // The mirror side: the strip lies right of the content, so the masks cover
                // everything left of the content and right of the strip.
                var fillPath = new XGraphicsPath();
                fillPath.AddRectangle(new RectangleF(0, 0, PageDefine1.ContentArea.X - 0.5f, (float)PageDefine1.Height));
                fillPath.AddRectangle(new RectangleF(PageDefine1.BookNameArea.Right + 0.5f, 0, (float)PageDefine1.Width - PageDefine1.BookNameArea.Right, (float)PageDefine1.Height));
                gfx.DrawPath(XBrushes.White, fillPath);
                gfx.DrawRectangle(XPens.Black, XBrushes.White, PageDefine1.BookNameArea);
                RenderBookName(gfx, PageDefine1);

                
               

            }

            // The number is (CurrentPageIndex + 1) + Style.PDFStartPage - 1: index 4 with start
            // page 10 prints 14. Detail output also subtracts DetailStartAtIndex, so with
            // DetailStartAtIndex 3 it prints 11. Tree and any other option give the same value.
            if (Style.DrawPageCode)
            {
                int actualIndex = CurrentPageIndex + 1;
                if (Style.PDFOption == PDFOption.Tree)
                {
                    actualIndex = actualIndex + Style.PDFStartPage - 1;
                }
                else if (Style.PDFOption == PDFOption.Detail)
                {
                    actualIndex = actualIndex + Style.PDFStartPage - 1 - PrintingTree.DetailStartAtIndex;
                }
                else
                {
                    actualIndex = actualIndex + Style.PDFStartPage - 1;
                }


                // The number's left edge sits at the horizontal centre of PageDefine0, 20 units
                // below the content bottom, on either side.
                gfx.DrawString((actualIndex).ToString(), PageCodeFont, brush, new PointF((float)PageDefine0.Width / 2, PageDefine0.ContentArea.Bottom + 20));

            }
        }

        /// <summary>
        /// Only the two directory subtree types are drawn, and any other item in TreeItems is
        /// skipped; each subtree method culls itself against the current page window.
        /// </summary>
        private void RenderFamilyTree(XGraphics gfx)
        {
            foreach (var item in PrintingTree.TreeItems)
            {
                if (item is DirectoryPersonSubTree)
                {
                    RenderDirectoryPersonSubTree(item as DirectoryPersonSubTree, gfx);
                }
                else if (item is DirectoryDiaoPaiListSubTree)
                {
                    RenderDiaoPaiListSubTree(item as DirectoryDiaoPaiListSubTree, gfx);
                }
          
            }
        }

        /// <summary>
        /// Fills the vertical book strip from the A4 bookmark settings as four stacked cells: book
        /// name, volume, root name with a diagram or detail suffix, and the Temple text in whatever
        /// height is left. Each cell starts moveUp below the previous one, its height is
        /// HeightPercent of the strip height, and its text passes through ToPortaitString.
        /// </summary>
        private void RenderBookName(XGraphics gfx, PageDefine pageDefine)
        {
            FTFrameSetting.BookMark bookMark = PrintingTree.Config.FrameSetting.A4BookMark;
            XFont bigTitleFont = PrintingTree.Config.FrameSetting.MediumBookTitleFont;
            XPen penBorrder = new XPen(XColors.Gray);
            penBorrder.DashStyle = XDashStyle.Solid;
            var moveUp = 5f;
            var moveLeft = 5f;
            if (bookMark.DrawBackgroundImage)
            {
                
                // The background image is inset by moveLeft on each side and by moveUp at top and
                // bottom, so a strip 60 × 500 gets an image 50 × 490.
                RectangleF imgRect = new RectangleF(moveLeft + pageDefine.BookNameArea.X,
                    moveUp + pageDefine.BookNameArea.Y,
                    pageDefine.BookNameArea.Width - 2 * moveLeft,
                    pageDefine.BookNameArea.Height - moveUp * 2);
                gfx.DrawImage(bookMark.BackgroundImage, 
                   imgRect);
            }

            float titleHeight = pageDefine.BookNameArea.Height * bookMark.BookName.HeightPercent;
            RectangleF titleRect = new RectangleF(moveLeft + pageDefine.BookNameArea.X,
                moveUp + pageDefine.BookNameArea.Y,
                pageDefine.BookNameArea.Width - 2 * moveLeft,
                titleHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, titleRect);

            XTextFormatter tf = new XTextFormatter(gfx);
            string titleName = Util.TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);


            

            // Text x is the cell centre minus half the font height, placing a column one
            // font-height wide at the centre; y sits 6 below the cell top.
            RectangleF drawNameRect = new RectangleF(titleRect.X + titleRect.Width / 2 -
               bookMark.BookName.MarkTextFont.Height / 2, titleRect.Y + 6,
               titleRect.Width, titleRect.Height);
            XFont usedNameFont = null;
            // Names of six characters or fewer use the bookmark's own font. Longer names switch to
            // MediumBookTitleFont and move 5 to the right, while the centring still uses the
            // bookmark font's height.
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                usedNameFont = bookMark.BookName.MarkTextFont;
            }
            else
            {
                usedNameFont = bigTitleFont;
                drawNameRect.X = drawNameRect.X + 5;

            }



            tf.DrawString(titleName, usedNameFont, XBrushes.Black,
                drawNameRect,
                XStringFormats.TopLeft);


            float subHeight = pageDefine.BookNameArea.Height * bookMark.BookJuan.HeightPercent;
            RectangleF subTitleRect= new RectangleF(titleRect.X,
               moveUp + titleRect.Bottom,
               titleRect.Width,
               subHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, subTitleRect);

            string subTitleName = Util.TextUtil.ToPortaitString(PrintingTree.VolName);


            RectangleF drawSubNameRect = new RectangleF(subTitleRect.X + subTitleRect.Width / 2 -
               bookMark.BookJuan.MarkTextFont.Height / 2, subTitleRect.Y + 20,
               subTitleRect.Width, subTitleRect.Height);

            tf.DrawString(subTitleName, bookMark.BookJuan.MarkTextFont, XBrushes.Black,
                drawSubNameRect,
                XStringFormats.TopLeft);

            float subBranchElementHeight = pageDefine.BookNameArea.Height * bookMark.BookBranchName.HeightPercent;
            RectangleF branchElementRect = new RectangleF(subTitleRect.X,
              moveUp + subTitleRect.Bottom,
              subTitleRect.Width,
              subBranchElementHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, branchElementRect);

            string branchElementString = PrintingTree.RootName;
            string ft = PrintingTree.Config.DomainSetting.FTDiagramName;
            string fdt = PrintingTree.Config.DomainSetting.FTDetailName;
            // Pages before DetailStartAtIndex get FTDiagramName and later pages FTDetailName, so
            // when DetailStartAtIndex is 0 every page gets the detail suffix.
            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex)
            {
                branchElementString = branchElementString + ft;
            }
            else
            {
                branchElementString = branchElementString + fdt;
            }

            string subTitleBranchName = Util.TextUtil.ToPortaitString(branchElementString);
            RectangleF subBranchDrawRect = new RectangleF(branchElementRect.X + branchElementRect.Width / 2 -
             bookMark.BookBranchName.MarkTextFont.Height / 2, branchElementRect.Y + 20,
             branchElementRect.Width, branchElementRect.Height);

             tf.DrawString(subTitleBranchName, bookMark.BookBranchName.MarkTextFont, XBrushes.Black,
                 subBranchDrawRect,
                 XStringFormats.TopLeft);

            //space to bottom
            float subHideHeight = pageDefine.BookNameArea.Bottom - branchElementRect.Bottom - 2 * moveUp;
            // The last cell's height is what remains after its moveUp gap and a moveUp bottom
            // margin: a strip bottom at 600 and a branch cell bottom at 400 give 600 - 400 - 10 =
            // 190.
            RectangleF subHideElementRect = new RectangleF(branchElementRect.X,
              moveUp + branchElementRect.Bottom,
              branchElementRect.Width,
              subHideHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, subHideElementRect);

            string sublineElementString = Util.TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF sublineDrawRect = new RectangleF(subHideElementRect.X + subHideElementRect.Width / 2 -
             bookMark.BookTemp.MarkTextFont.Height / 2, subHideElementRect.Y + 30,
             subHideElementRect.Width, subHideElementRect.Height);

            tf.DrawString(sublineElementString, bookMark.BookTemp.MarkTextFont, XBrushes.Black,
                sublineDrawRect,
                XStringFormats.TopLeft);
        }

        /// <summary>
        /// Outlines the band around the book strip across the whole spread with a 3-wide border
        /// pen. Setting Width changes the pen object held by PaperSetting, so later users of
        /// BorderPen also draw at width 3.
        /// </summary>
        private void RenderA3Frame(XGraphics gfx)
        {
            XPen pen = PrintingTree.Config.PaperSetting.BorderPen;
            pen.Width = 3;
           
                XSize pageSize = PageSizeConverter.ToSize(PageSize.A4);
                float leftMargin = PrintingTree.Config.PaperSetting.LeftMargin;

                // For half-page width W and left margin m, the box runs from m - 5 to 2W - m + 5,
                // and from 5 above the strip to 5 below it.
                RectangleF copyRightArea = new RectangleF(leftMargin - 5, PageDefine0.BookNameArea.Top - 5,
                    2 * (float)pageSize.Width - 2 * leftMargin + 10,
                    PageDefine0.BookNameArea.Height + 10);
                gfx.DrawRectangle(pen, copyRightArea);
        }

        /// <summary>
        /// The A3 strip works like RenderBookName but reads A3MiddleBookMark, uses
        /// MediumBookTitleFont for long names and a 3-unit side inset, and draws a red backing
        /// before the optional background image.
        /// </summary>
        private void RenderBookNameForA3(XGraphics gfx, PageDefine pageDefine)
        {
            FTFrameSetting.BookMark bookMark = PrintingTree.Config.FrameSetting.A3MiddleBookMark;
            XFont bigTitleFont = PrintingTree.Config.FrameSetting.BigBookTitleFont;
            XFont midTitleFont = PrintingTree.Config.FrameSetting.MediumBookTitleFont;
            XPen penBorrder = new XPen(XColors.Gray);
            penBorrder.DashStyle = XDashStyle.Solid;
            var moveUp = 5f;
            var moveLeft = 3f;

            float titleHeight = pageDefine.BookNameArea.Height * bookMark.BookName.HeightPercent;
            // The red backing starts 2 above the usual inset top and is 4 taller, so it reaches 2
            // further than the A4 inset both above and below.
            RectangleF imgRect = new RectangleF(moveLeft + pageDefine.BookNameArea.X,
                    moveUp + pageDefine.BookNameArea.Y - 2,
                    pageDefine.BookNameArea.Width - 2 * moveLeft,
                    pageDefine.BookNameArea.Height - moveUp * 2 + 4);
            gfx.DrawRectangle(XBrushes.Red, imgRect);

            if (bookMark.DrawBackgroundImage)
            {
               
                gfx.DrawImage(bookMark.BackgroundImage,
                   imgRect);
            }


            RectangleF titleRect = new RectangleF(moveLeft + pageDefine.BookNameArea.X,
                moveUp + pageDefine.BookNameArea.Y,
                pageDefine.BookNameArea.Width - 2 * moveLeft,
                titleHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, titleRect);

            XTextFormatter tf = new XTextFormatter(gfx);
            string titleName = Util.TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);




            RectangleF drawNameRect = new RectangleF(titleRect.X + titleRect.Width / 2 -
               bookMark.BookName.MarkTextFont.Height / 2, titleRect.Y + 6,
               titleRect.Width, titleRect.Height);
            XFont usedNameFont = null;
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                usedNameFont = bookMark.BookName.MarkTextFont;
            }
            else
            {
                usedNameFont = midTitleFont;
                drawNameRect.X = drawNameRect.X + 5;

            }



            tf.DrawString(titleName, usedNameFont, XBrushes.Black,
                drawNameRect,
                XStringFormats.TopLeft);

            //2
            float subHeight = pageDefine.BookNameArea.Height * bookMark.BookJuan.HeightPercent;
            RectangleF subTitleRect = new RectangleF(titleRect.X,
               moveUp + titleRect.Bottom,
               titleRect.Width,
               subHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, subTitleRect);

            string subTitleName = Util.TextUtil.ToPortaitString(PrintingTree.VolName);


            RectangleF drawSubNameRect = new RectangleF(subTitleRect.X + subTitleRect.Width / 2 -
               bookMark.BookJuan.MarkTextFont.Height / 2, subTitleRect.Y + 20,
               subTitleRect.Width, subTitleRect.Height);

            tf.DrawString(subTitleName, bookMark.BookJuan.MarkTextFont, XBrushes.Black,
                drawSubNameRect,
                XStringFormats.TopLeft);

            //3
            float subBranchElementHeight = pageDefine.BookNameArea.Height * bookMark.BookBranchName.HeightPercent;
            RectangleF branchElementRect = new RectangleF(subTitleRect.X,
              moveUp + subTitleRect.Bottom,
              subTitleRect.Width,
              subBranchElementHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, branchElementRect);

            string branchElementString = PrintingTree.RootName;
            string ft = PrintingTree.Config.DomainSetting.FTDiagramName;
            string fdt = PrintingTree.Config.DomainSetting.FTDetailName;
            // A DetailStartAtIndex of 0 also counts as diagram pages here, unlike the A4 strip, so
            // such a tree shows the diagram suffix on every page.
            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex || PrintingTree.DetailStartAtIndex == 0)
            {
                branchElementString = branchElementString + ft;
            }
            else
            {
                branchElementString = branchElementString + fdt;
            }

            string subTitleBranchName = Util.TextUtil.ToPortaitString(branchElementString);
            RectangleF subBranchDrawRect = new RectangleF(branchElementRect.X + branchElementRect.Width / 2 -
             bookMark.BookBranchName.MarkTextFont.Height / 2, branchElementRect.Y + 20,
             branchElementRect.Width, branchElementRect.Height);

            tf.DrawString(subTitleBranchName, bookMark.BookBranchName.MarkTextFont, XBrushes.Black,
                subBranchDrawRect,
                XStringFormats.TopLeft);


            //4
            float subHideHeight = pageDefine.BookNameArea.Bottom - branchElementRect.Bottom - 2 * moveUp;
            RectangleF subHideElementRect = new RectangleF(branchElementRect.X,
              moveUp + branchElementRect.Bottom,
              branchElementRect.Width,
              subHideHeight);

            if (bookMark.DrawBorder)
                gfx.DrawRectangle(penBorrder, XBrushes.Transparent, subHideElementRect);

            string sublineElementString = Util.TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF sublineDrawRect = new RectangleF(subHideElementRect.X + subHideElementRect.Width / 2 -
             bookMark.BookTemp.MarkTextFont.Height / 2, subHideElementRect.Y + 30,
             subHideElementRect.Width, subHideElementRect.Height);

            tf.DrawString(sublineElementString, bookMark.BookTemp.MarkTextFont, XBrushes.Black,
                sublineDrawRect,
                XStringFormats.TopLeft);
        }

        /// <summary>
        /// Draws a person subtree's items in tree coordinates, relying on the caller's translation,
        /// and returns early when the subtree lies wholly outside the current page window.
        /// </summary>
        private void RenderDirectoryPersonSubTree(DirectoryPersonSubTree subTree, XGraphics gfx)
        {

            int LeftOrRightIndex = PrintingTree.Config.LeftOrRight;
            // The subtree spans from X to X - LeftOrRight × Width. With LeftOrRight = 1, X = 900
            // and Width = 300 it covers 600..900 and is skipped for a window of 1000..1400 because
            // 900 < 1000. A subtree that touches or partly overlaps the window is still drawn, and
            // the frame masks trim it.
            double y1 = subTree.X;
            double y2 = subTree.X - LeftOrRightIndex * subTree.Width;

            // Culling tests PrintingTree.Orientation, while the window bounds use
            // Config.ReadingOrientation; if Orientation is neither Right nor Left, nothing is
            // culled.
            if (PrintingTree.Orientation == ReadingOrientation.Right)
                if (y1 < CurrentPageX1 || y2 > CurrentPageX2)
                    return;
            if (PrintingTree.Orientation == ReadingOrientation.Left)
                if (y2 < CurrentPageX1 || y1 > CurrentPageX2)
                    return;


            XTextFormatter tf = new XTextFormatter(gfx);
            var font = PrintingTree.Config.ViewSetting.DirectoryViewSetting.PeopleFont;

            string feneMenName = PrintingTree.Config.DomainSetting.FTPeriodName;

            // The page-number box is 40 wide at the item's far end: with LeftOrRight = 1, X = 100
            // and Width = 200 it spans 260..300.
            double pageNumWidth = (double)40;
            foreach (var item in subTree.SubItems)
            {
                if (item is DirectoryRankItem)
                {
                    DirectoryRankItem rankItem = item as DirectoryRankItem;
                    XRect rect = new XRect(rankItem.X, rankItem.Y,
                    rankItem.Width, rankItem.Height);
                    XRect rectNumber = new XRect(rankItem.X + rankItem.Width - LeftOrRightIndex * pageNumWidth, rankItem.Y,
                    pageNumWidth, rankItem.Height);


                    // The rank is spelled through NumberToChinese with the configured period
                    // dictionary, followed by FTPeriodName.
                    var st = Util.TextUtil.NumberToChinese(rankItem.Rank, PrintingTree.Config.DomainSetting.PeroidDict)+ feneMenName;
                    // Rank labels are resized to one font height per character and drawn as white
                    // text on a black box, so the label width follows the text rather than the
                    // layout item.
                    rect.Width = st.Length * font.Height;
                    gfx.DrawRectangle(Brushes.Black, rect);
                    tf.DrawString(st, font, XBrushes.White,
                        rect,
                        XStringFormats.TopLeft);


                }
                else if (item is DirectoryPersonItem)
                {
                    DirectoryPersonItem rankItem = item as DirectoryPersonItem;
                    XRect rect = new XRect(rankItem.X, rankItem.Y,
                    rankItem.Width, rankItem.Height);


                   
                    XRect rectNumber = new XRect(rankItem.X + rankItem.Width - LeftOrRightIndex * pageNumWidth, rankItem.Y,
                   pageNumWidth, rankItem.Height);

                    tf.DrawString(rankItem.FirstName, font, XBrushes.Black,
                        rect,
                        XStringFormats.TopLeft);

                    // Person rows show FirstName in the item box and AtPage in the number box at
                    // its end.
                    tf.DrawString(rankItem.AtPage.ToString(), font, XBrushes.Black,
                        rectNumber,
                        XStringFormats.TopLeft);


                }
                else if (item is DirectoryDiaopaiItem)
                {
                    DirectoryDiaopaiItem rankItem = item as DirectoryDiaopaiItem;
                    XRect rect = new XRect(rankItem.X, rankItem.Y,
                    rankItem.Width, rankItem.Height);
                    XRect rectNumber = new XRect(rankItem.X + rankItem.Width - LeftOrRightIndex * pageNumWidth, rankItem.Y,
                   pageNumWidth, rankItem.Height);

                    var showString = rankItem.DiaoPaiInfo;

                    // Info longer than six characters is cut to its first five plus "...", so
                    // seven characters become eight; exactly six is kept. DiaoPaiInfo must not be
                    // null.
                    if (showString.Length > 6)
                        showString = showString.Substring(0, 5) + "...";

                    tf.DrawString(showString, font, XBrushes.Black,
                        rect,
                        XStringFormats.TopLeft);


                }
            }
        }

        /// <summary>
        /// Draws a list subtree with the same window culling as person subtrees; each entry shows
        /// its info text and its AtPage number.
        /// </summary>
        private void RenderDiaoPaiListSubTree(DirectoryDiaoPaiListSubTree subTree, XGraphics gfx)
        {

            int LeftOrRightIndex = PrintingTree.Config.LeftOrRight;
            double y1 = subTree.X;
            double y2 = subTree.X - LeftOrRightIndex * subTree.Width;

            if (PrintingTree.Orientation == ReadingOrientation.Right)
                if (y1 < CurrentPageX1 || y2 > CurrentPageX2)
                    return;
            if (PrintingTree.Orientation == ReadingOrientation.Left)
                if (y2 < CurrentPageX1 || y1 > CurrentPageX2)
                    return;



            XTextFormatter tf = new XTextFormatter(gfx);
            var font = PrintingTree.Config.ViewSetting.DirectoryViewSetting.DiaopaiTextFont;

            string feneMenName = PrintingTree.Config.DomainSetting.FTPeriodName;

            int pageNumWidth = 50;
            // The typed foreach casts every element, so SubItems must hold only
            // DirectoryListDiaopaiItem or the loop throws InvalidCastException.
            foreach (DirectoryListDiaopaiItem rankItem in subTree.SubItems)
            {
                // Text starts 15 to the right of the item's X but keeps the full item width, and
                // the number box here is 50 wide instead of 40.
                XRect rect = new XRect(rankItem.X + 15, rankItem.Y,
                rankItem.Width, rankItem.Height);
                XRect rectNumber = new XRect(rankItem.X + rankItem.Width - LeftOrRightIndex * pageNumWidth, rankItem.Y,
               pageNumWidth, rankItem.Height);

                tf.DrawString(rankItem.DiaoPaiInfo, font, XBrushes.Black,
                    rect,
                    XStringFormats.TopLeft);

                tf.DrawString(rankItem.AtPage.ToString(), font, XBrushes.Black,
                    rectNumber,
                    XStringFormats.TopLeft);


            }
        }
    }
}
