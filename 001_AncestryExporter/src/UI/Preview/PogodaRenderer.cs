/*
 * Draws a genealogy tree held in PrintingTree onto PdfSharp XGraphics surfaces: single A4 pages,
 * A3 spreads built from two consecutive pages, and whole-tree PNG strips. A page render first
 * turns CurrentPageIndex into a horizontal window of tree coordinates
 * (CurrentPageX1..CurrentPageX2). It then shifts the canvas with GetTrans so that window lands in
 * the content area and hands each TreeItem to a type-specific renderer, most of which skip items
 * outside the window. Frame, book-name strip and page number are drawn afterwards on top.
 * SplitUtil.isPageOdd picks PageDefine0 or PageDefine1 for each page, and the A3 paths raise
 * CurrentPageIndex by one for the second half and then restore it. The hanging-line mode lays
 * nodes out rank by rank, writing NodeX/NodeY as it draws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;
using PdfSharp;
using AncestryExporter.Model;
using AncestryExporter.Configration;
using AncestryExporter.Model.Tree;
using PdfSharp.Pdf.Advanced;
using Newtonsoft.Json;
using AncestryExporter.Util;
using System.IO;
using AncestryExporter.Bll;
using AncestryExporter.Layout;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using PdfSharp.Pdf.IO;

namespace AncestryExporter.UI.Preview
{
    /// <summary>
    /// Callers set PrintingTree, PageDefine0, PageDefine1, CurrentPageIndex and IsPreview, then
    /// call Render or an export method. Every drawing path dereferences PrintingTree and its Config
    /// without null checks, so these must be set first. The static Model.Style settings (page size,
    /// page-code options, rank count) are read directly rather than passed in.
    /// </summary>
    class PogodaRenderer : IRenderer
    {
        #region IRender
        /// <summary>
        /// Source of all geometry (StartX, EndX, DetailStartAtIndex) and of the configuration that
        /// every render method reads; it must be non-null before any render or export call.
        /// </summary>
        public IPogodaTree PrintingTree { get; set; }

        /// <summary>
        /// Zero-based index of the page being drawn. It picks the tree window, the odd/even layout,
        /// the diagram-or-detail label in the book-name strip and the printed page number. The A3
        /// paths raise it by one for the right-hand half and put it back afterwards.
        /// </summary>
        public int CurrentPageIndex { get; set; }
        /// <summary>
        /// Layout used when SplitUtil.isPageOdd reports an odd page. Its ContentArea.Width is also
        /// the window width for every page, whatever the parity.
        /// </summary>
        public PageDefine PageDefine0 { get; set; }
        /// <summary>
        /// Layout used for even pages in GetTrans and RenderFramework; some detail renderers also
        /// take single edges from it.
        /// </summary>
        public PageDefine PageDefine1 { get; set; }

        /// <summary>
        /// Left and right bounds of the visible window in untranslated tree coordinates. Each page
        /// entry point recomputes them before drawing, and the item renderers compare item extents
        /// against them.
        /// </summary>
        private double CurrentPageX1;
        private double CurrentPageX2;

        /// <summary>
        /// Filled by DrawCache with a raster of the whole tree width.
        /// </summary>
        private Bitmap cacheBitmap;

        //是否预览
        public bool IsPreview { get; set; }

        /// <summary>
        /// Typed view of PrintingTree. The getter gives null when the tree is not a Tree, and the
        /// setter stores null when the value does not implement IPogodaTree, because both use the
        /// as operator.
        /// </summary>
        public Model.Tree.Tree FTTree { get { return PrintingTree as Tree; } set { PrintingTree = value as IPogodaTree; } }


        /// <summary>
        /// Chooses the drawing path from the static Style.PageSize; any size other than A4 or A3
        /// draws nothing. For A3, preview mode composes two rasterised halves, while print mode
        /// goes through a temporary PDF so the halves stay vector.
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

        public float dHeight { get; set; }

        /// <summary>
        /// The setter body is empty, so assignments through this property leave the value
        /// unchanged. Only ClearHeights writes the backing field, and it writes zero.
        /// </summary>
        public float TotalHeightIncludeChilds
        {
            get
            {
                return totalHeightIncludeChilds;
            }
            set
            {

            }
        }

        public string CJCJ
        {
            get;set;
        }
        private float totalHeightIncludeChilds = 0;
        /// <summary>
        /// Reset to 0 by HangLinglayoutByRank after each call to MaxHeightIncludeChilds.
        /// </summary>
        private float  MaxHeight = 0;


        /// <summary>
        /// These members are marked JsonIgnore, so Newtonsoft.Json leaves them out when
        /// serialising; ClearHeights walks Childs.
        /// </summary>
        [JsonIgnore]
        public TreeNode Parent { get; set; }
        [JsonIgnore]
        public List<TreeNode> Childs { get; set; }
        [JsonIgnore]
        public List<TreeNode> Spouses { get; set; }

        public Gender Sex { get; set; }
        public int Rank { get; set; }

        public string HasDiaoPai { get; set; }
        public string DiaoPaiInfo { get; set; }

        

        /// <summary>
        /// Renders the whole tree once into a single large bitmap, cuts it into vertical strips at
        /// most 50000 pixels wide, and writes each strip as a PNG. The files go to the current
        /// working directory, and an Explorer window then opens with the last strip selected.
        /// </summary>
        public void ExportSinglePNG()
        {
            CurrentPageIndex = 0;
            // This first size is replaced in both branches below, which set width and height again
            // from the rank count.
            XSize renderSize = PdfSharp.PageSizeConverter.ToSize(PageSize.A0);

           XSize size = new XSize((int)PrintingTree.TreeWidth + 100, (int)(renderSize.Height * 1.5));
            

            //if 30 treeRankCount;
            if (PrintingTree.Config.FullTreeRankCount == 30)
            {
                // With 30 ranks the canvas height is one and a half times the A0 page height in
                // points. The width is the tree width plus 100, so a TreeWidth of 12345.6 gives
                // 12445 after the int cast.
                renderSize = PdfSharp.PageSizeConverter.ToSize(PageSize.A0);
                size.Width = (int)PrintingTree.TreeWidth + 100;
                size.Height = (int)(renderSize.Height * 1.5);
            }
            else
            {
                renderSize = PdfSharp.PageSizeConverter.ToSize(PageSize.A2);

                // Other rank counts allow 150 pixels of height per rank plus 300. For example,
                // FullTreeRankCount 10 gives 150 × 10 + 300 = 1800 pixels.
                int heigthMuti = 150 * PrintingTree.Config.FullTreeRankCount;

                size.Width = (int)PrintingTree.TreeWidth + 100;
                size.Height = heigthMuti + 300;
            }

            // Any width above 160000 is replaced by exactly 170000, so both 165000 and 200000 end
            // up as 170000.
            if (size.Width > 160000)
            {
                size.Width = 170000;
            }

            // The bitmap uses the default 32-bit ARGB format. RenderForSinglePage paints the white
            // background over gfx.PageSize, which is the size passed in below.
            Bitmap bitmap = new Bitmap((int)size.Width, (int)size.Height);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // GDI+ quality settings are applied to g before it is wrapped, so the PdfSharp
                // drawing done through gfx inherits them.
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                XImage xImage = GdiBridge.FromGdiPlusImage(bitmap);

                // Wraps the bitmap's Graphics in an XGraphics sized to the canvas, so the whole
                // tree is drawn in one pass at page index 0.
                XGraphics gfx = GdiRaster.FromGraphics(g, size);

                gfx.SmoothingMode = PdfSharp.Drawing.XSmoothingMode.HighQuality;

                RenderForSinglePage(gfx);
                // Called inside the using block, while g is still alive.
                gfx.FlushToGraphics();
            }


            //now cut it
            int imgWidth = 50000;

            int num = 0;
            Bitmap bitmap2 = null;

            //cut it
            string lastImg = string.Empty;
            // Cuts the canvas from left to right into strips, each 50000 pixels wide except the
            // last. A 120000-pixel canvas gives strips starting at 0, 50000 and 100000, with
            // widths 50000, 50000 and 20000, saved as indices [0], [1] and [2].
            for (float start = 0; start < size.Width; start += imgWidth)
            {
                float thisWidth = imgWidth;
                // The last strip takes only the remaining width so that the clone rectangle stays
                // inside the bitmap.
                if (size.Width - start < imgWidth)
                {
                    thisWidth = (float)size.Width - start;
                }

                // The file name is the family tree name, the FirstName of the first subtree's
                // root, a fixed suffix and the strip index. It is a relative path, and SubTrees
                // must have at least one element.
                string imgName = PrintingTree.FamilyTreeName + "_" + this.PrintingTree.SubTrees[0].Root.FirstName + "支下_世系大图[" + num.ToString() + "].png";
                //System.Drawing takes a bitmap as an argument
                bitmap2 = bitmap.Clone(new RectangleF(start, 0, thisWidth, (float)size.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                //NOW continue with your saving of it.
                using (FileStream stream = new FileStream(imgName, FileMode.Create))
                {
                    // FileMode.Create overwrites any file of the same name left by an earlier
                    // export.
                    bitmap2.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                }
                // Each strip is disposed right after saving, so at most one strip copy is held
                // next to the full canvas.
                bitmap2.Dispose();
                num++;
                lastImg = imgName;
            }
            // The full canvas is released only after every strip has been cut from it.
            bitmap.Dispose();


            // lastImg stays empty only when the loop never runs, which happens for a width of zero
            // or less; then no Explorer window is opened.
            if (!string.IsNullOrEmpty(lastImg))
            {
                ProcessStartInfo psi = new ProcessStartInfo("Explorer.exe");
                
                // Explorer's /select switch opens the containing folder with this file
                // highlighted, and the quotes keep paths that contain spaces intact.
                psi.Arguments = "/e,/select,\"" + lastImg + "\"";
                
                Process.Start(psi);
            }
        }

        /// <summary>
        /// Lays the tree out in hanging-line form on a canvas 220 pixels wide per rank and a fixed
        /// 8000 pixels high, then slices and saves it the same way as ExportSinglePNG. It returns
        /// the last file name written, or an empty string if none was. For example, 12 ranks give a
        /// 2640-pixel canvas and a single strip named with index 0.
        /// </summary>
        public string ExportHanglinSinglePNG()
        {
            CurrentPageIndex = 0;

            // Width comes from the PagodaViewSetting rank count, not the FullTreeRankCount used by
            // ExportSinglePNG.
            XSize size = new XSize(PrintingTree.Config.ViewSetting.PagodaViewSetting.FullTreeRankCount * 220, 8000);

            Bitmap bitmap = new Bitmap((int)size.Width, (int)size.Height);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // No smoothing or text-rendering settings are applied here, unlike the full-tree
                // export.
                XGraphics gfx = GdiRaster.FromGraphics(g, size);

                RenderHanglingSinglePage(gfx);
                gfx.FlushToGraphics();
            }

            //cut it
            int imgWidth = 50000;

            int num = 0;
            Bitmap part = null;

            string lastImg = string.Empty;
            for (float start = 0; start < size.Width; start += imgWidth)
            {
                float thisWidth = imgWidth;
                if (size.Width - start < imgWidth)
                {
                    thisWidth = (float)size.Width - start;
                }

                // Unlike ExportSinglePNG, the file name has no subtree root name, so exports of
                // different branches of the same family tree write to the same names.
                string imgName = PrintingTree.FamilyTreeName + "_" + num.ToString() + ".png";
                // Strips are cloned as 24-bit RGB, dropping alpha. RenderHanglingSinglePage fills
                // the whole surface white first, so no transparent area is lost.
                part = bitmap.Clone(new RectangleF(start, 0, thisWidth, (float)size.Height), System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                using (FileStream stream = new FileStream(imgName, FileMode.Create))
                {
                    part.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                }
                part.Dispose();
                num++;
                lastImg = imgName;
            }
            bitmap.Dispose();

            if (!string.IsNullOrEmpty(lastImg))
            {
                ProcessStartInfo psi = new ProcessStartInfo("Explorer.exe");

                psi.Arguments = "/e,/select,\"" + lastImg + "\"";

                Process.Start(psi);
            }

            // The return value lets callers locate the export; it is the same path Explorer was
            // asked to select.
            return lastImg;
        }


        /// <summary>
        /// Preview path for A3. It rasterises the current page and the next one into two A4-sized
        /// bitmaps and places them side by side on gfx. It then draws the shared book-name strip
        /// over the seam and a frame around both halves.
        /// </summary>
        private void  RenderForA3ForExplore(XGraphics gfx)
        {
            try
            {
                //make a temp doc
                XSize single = PageSizeConverter.ToSize(PageSize.A4);
                // A4 dimensions in points are used directly as pixel dimensions for each half.
                Bitmap temp = new Bitmap((int)single.Width, (int)single.Height);

                Graphics g1 = Graphics.FromImage(temp);

                XImage xImageLeft = GdiBridge.FromGdiPlusImage(temp);

                XGraphics gfxLeft = GdiRaster.FromGraphics(g1, single);

                // The first half uses the caller's CurrentPageIndex, so its window and odd/even
                // layout are those of the current page.
                RenderForA3Each(gfxLeft);
                gfxLeft.FlushToGraphics();

                // Raising the index makes the second RenderForA3Each compute the next page's
                // window and parity.
                CurrentPageIndex += 1;

                Bitmap temp1 = new Bitmap((int)single.Width, (int)single.Height);

                Graphics g2 = Graphics.FromImage(temp1);

                XGraphics gfxRight = GdiRaster.FromGraphics(g2, single);

                RenderForA3Each(gfxRight);
                gfxRight.FlushToGraphics();


                //combin the left and right pages
                if (PrintingTree.Orientation == ReadingOrientation.Right)
                {
                    // For right-to-left reading the earlier page goes on the right half and the
                    // later page on the left. The test reads PrintingTree.Orientation, while the
                    // window calculation inside RenderForA3Each reads Config.ReadingOrientation.
                    gfx.DrawImage(temp, new XRect(single.Width, 0, single.Width, single.Height));

                    gfx.DrawImage(temp1, new XRect(0, 0, single.Width, single.Height));
                }
                else
                {
                    gfx.DrawImage(temp1, new XRect(single.Width, 0, single.Width, single.Height));

                    gfx.DrawImage(temp, new XRect(0, 0, single.Width, single.Height));
                }

                // The index is restored before the book-name strip is drawn, because that strip
                // uses CurrentPageIndex for the sheet number and for the diagram-or-detail label.
                CurrentPageIndex -= 1;

                // The strip is centred on the seam. It starts 26 points left of the A4 width and
                // takes the width and top of PageDefine0's strip, 5 points taller.
                PageDefine pageDefine = new PageDefine()
               {
                   BookNameArea = new RectangleF((float)single.Width - 26, PageDefine0.BookNameArea.Top, PageDefine0.BookNameArea.Width, PageDefine0.BookNameArea.Height + 5)
               };

                RenderBookNameForA3(gfx, pageDefine);

                // Drawn last so the frame lies over both halves and the strip.
                RenderA3Frame(gfx);
            
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Print path for A3. Both pages are first rendered as vector PDF pages into a temporary
        /// file, then each page is placed as a form on one half of gfx. This keeps the output
        /// vector instead of rasterising as the preview path does.
        /// </summary>
        private void RenderForA3ForPrint(XGraphics gfx)
        {
            // Declared outside the try so the finally block can still see the path when rendering
            // fails part-way.
            string tempLeftDoc = string.Empty;

            try
            {
                //make a temp doc
                tempLeftDoc = RenderTempA4Doc();

                XSize single = PageSizeConverter.ToSize(PageSize.A4);
                // XPdfForm opens the temporary PDF; setting PageNumber, which is 1-based, picks
                // which of its two pages the next DrawImage places.
                var form1 = XPdfForm.FromFile(tempLeftDoc);
                form1.PageNumber = 1;
                //combine the left and right pages
                if (PrintingTree.Orientation == ReadingOrientation.Right)
                {
                    gfx.DrawImage(form1, new XRect(single.Width, 0, single.Width, single.Height));

                }
                else
                {
                    // For left-to-right reading the first page is pushed 35 points right and the
                    // second (below) 35 points left. The two halves then overlap by 70 points
                    // around the seam, and the later-drawn second page covers the first there.
                    gfx.DrawImage(form1, new XRect(35, 0, single.Width, single.Height));
                }

                form1.PageNumber = 2;

                if (PrintingTree.Orientation == ReadingOrientation.Right)
                {
                    gfx.DrawImage(form1, new XRect(0, 0, single.Width, single.Height));

                }
                else
                {
                    gfx.DrawImage(form1, new XRect(single.Width - 35, 0, single.Width, single.Height));
                }



                // Same seam-centred strip as in the preview path, but without the extra 5 points
                // of height.
                PageDefine pageDefine = new PageDefine()
                {
                    BookNameArea = new RectangleF((float)single.Width - 26, PageDefine0.BookNameArea.Top, PageDefine0.BookNameArea.Width, PageDefine0.BookNameArea.Height)
                };

                RenderBookNameForA3(gfx, pageDefine);

                RenderA3Frame(gfx);
                
           }
            finally
            {
                // The temporary PDF is removed whether or not drawing succeeded. File.Exists
                // returns false for the empty initial path, so nothing is deleted when
                // RenderTempA4Doc itself failed.
                if (File.Exists(tempLeftDoc))
                {
                    File.Delete(tempLeftDoc);
                }
            }
        }

        /// <summary>
        /// Writes a two-page A4 portrait PDF holding the current page and the next one, each drawn
        /// by RenderForA3Each, and returns its path. The file lands in the current working
        /// directory.
        /// </summary>
        private string RenderTempA4Doc()
        {
            // An uppercase GUID prefix gives each export its own file name, so two exports do not
            // collide on the temporary file.
            string fileName = Guid.NewGuid().ToString().ToUpper() + "temp.pdf";

            // Constructing PdfDocument with a file name ties the document to that path, and Close
            // below writes it there.
            PdfDocument myDocument = new PdfDocument(fileName);

            myDocument.Info.Creator = "TempDoc";

            PdfPage page1 = myDocument.AddPage();
            page1.Size = PageSize.A4;
            page1.Orientation = PageOrientation.Portrait;

            XGraphics gfx1 = XGraphics.FromPdfPage(page1);

            RenderForA3Each(gfx1);
            

            // The second page is drawn with the next index so its window and parity follow on from
            // page 1; the index is restored afterwards.
            CurrentPageIndex += 1;
            PdfPage page2 = myDocument.AddPage();
            page1.Size = PageSize.A4;
            page1.Orientation = PageOrientation.Portrait;

            XGraphics gfx2 = XGraphics.FromPdfPage(page2);

            RenderForA3Each(gfx2);

            CurrentPageIndex -= 1;

            // The document must be closed before the file is reopened as an XPdfForm by the
            // caller.
            myDocument.Close();

            return fileName;

        }
        /// <summary>
        /// Draws one complete page: the window for CurrentPageIndex, a white background, an
        /// optional watermark, the tree shifted into the content area, and then the frame on top.
        /// Both A3 paths call it once per half.
        /// </summary>
        private void RenderForA3Each(XGraphics gfx)
        {
            // Read as a direction sign in the window arithmetic below, so the windows step towards
            // smaller x as the index grows when it is positive.
            int renderOrientation = PrintingTree.Config.LeftOrRight;

            //the X ranger for rendering
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                // Right-to-left reading counts pages back from StartX. With LeftOrRight 1, StartX
                // 5000 and content width 400, page 0 covers 4600..5000 and page 2 covers
                // 3800..4200.
                CurrentPageX1 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = CurrentPageX1 + renderOrientation * PageDefine0.ContentArea.Width;
            }
            else
            {
                // Left-to-right reading computes the right bound first. With LeftOrRight -1 and
                // StartX 0, page 0 gets X2 = 400 and X1 = 0, so the window is again ordered X1 <
                // X2.
                CurrentPageX2 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX1 = CurrentPageX2 + renderOrientation * PageDefine0.ContentArea.Width;

            }
            // Clears the page to white before anything else so earlier content on the surface
            // never shows through.
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)PageDefine0.Width, (float)PageDefine0.Height));

            // Parity depends on the PDF start page and on where the detail section begins, not
            // only on the index.
            bool isPageOdd = SplitUtil.isPageOdd(CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);
            double transX =GetTrans(isPageOdd);

            // The watermark is drawn before the tree so the tree text lies over it.
            if (Model.Style.DrawBackWord) DrawBackWord(gfx);

            // The shift is applied only around the tree; the frame below is drawn in untranslated
            // page coordinates.
            gfx.TranslateTransform(transX, 0);
            RenderFamilyTree(gfx);
            gfx.TranslateTransform(-transX, 0);

            // The frame is drawn last because it whites out the margins beside the content area,
            // hiding tree content that spills outside the window.
            RenderFramework(gfx);
        }

        void removeLastHalfDrawForA3(XGraphics gfx)
        {
        }

        /// <summary>
        /// Single-page A4 path, the same sequence as RenderForA3Each: window, white background,
        /// optional watermark, shifted tree, then frame.
        /// </summary>
        private void RenderForA4(XGraphics gfx)
        {
            int renderOrientation = PrintingTree.Config.LeftOrRight;

            //the X ranger for rendering
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                CurrentPageX1 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = CurrentPageX1 + renderOrientation * PageDefine0.ContentArea.Width;
            }
            else
            {
                CurrentPageX2 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX1 = CurrentPageX2 + renderOrientation * PageDefine0.ContentArea.Width;

            }
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)PageDefine0.Width, (float)PageDefine0.Height));

            bool isPageOdd = SplitUtil.isPageOdd(CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);
            double transX = GetTrans(isPageOdd);

            if (Model.Style.DrawBackWord) DrawBackWord(gfx);

            gfx.TranslateTransform(transX, 0);
            RenderFamilyTree(gfx);
            gfx.TranslateTransform(-transX, 0);

            RenderFramework(gfx);
        }

        //Single

        private void RenderForSinglePage(XGraphics gfx)
        {
            // Full-tree raster path used by ExportSinglePNG: the same window and shift as a page
            // render, but the background covers the whole surface and no frame is drawn. The item
            // renderers still test against the window computed here for the current index.
            int renderOrientation = PrintingTree.Config.LeftOrRight;

            //the X ranger for rendering
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                CurrentPageX1 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = CurrentPageX1 + renderOrientation * PageDefine0.ContentArea.Width;
            }
            else
            {
                CurrentPageX2 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX1 = CurrentPageX2 + renderOrientation * PageDefine0.ContentArea.Width;

            }
            // Fills gfx.PageSize rather than the page layout size, so the whole export canvas gets
            // a white background.
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)gfx.PageSize.Width, (float)gfx.PageSize.Height));

            bool isPageOdd = SplitUtil.isPageOdd(CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);
            double transX = GetTrans(isPageOdd);

            if (Model.Style.DrawBackWord) DrawBackWord(gfx);

            // No RenderFramework call follows, so margins are not masked and nothing is clipped
            // after drawing.
            gfx.TranslateTransform(transX, 0);
            RenderFamilyTree(gfx);
            gfx.TranslateTransform(-transX, 0);
        }

        /// <summary>
        /// Hanging-line raster path used by ExportHanglinSinglePNG. It sets up the window,
        /// background and shift like the other paths, then hands drawing to HangLingFamilyTree,
        /// which does not test the window.
        /// </summary>
        private void RenderHanglingSinglePage(XGraphics gfx)
        {
            int renderOrientation = PrintingTree.Config.LeftOrRight;

            //the X ranger for rendering
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                CurrentPageX1 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX2 = CurrentPageX1 + renderOrientation * PageDefine0.ContentArea.Width;
            }
            else
            {
                CurrentPageX2 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                CurrentPageX1 = CurrentPageX2 + renderOrientation * PageDefine0.ContentArea.Width;
            }
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)gfx.PageSize.Width, (float)gfx.PageSize.Height));

            bool isPageOdd = SplitUtil.isPageOdd(CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);
            double transX = GetTrans(isPageOdd);

            if (Model.Style.DrawBackWord) DrawBackWord(gfx);

            gfx.TranslateTransform(transX, 0);
            // The hanging layout writes NodeX/NodeY into the tree nodes as it draws.
            HangLingFamilyTree(gfx);
            gfx.TranslateTransform(-transX, 0);
        }


        /// <summary>
        /// Returns the horizontal shift that moves the current page's window onto the chosen
        /// layout's content area. Odd pages use PageDefine0 and even pages PageDefine1. The window
        /// itself is always computed from PageDefine0's width, so the two line up only while both
        /// layouts share that width.
        /// </summary>
        private double GetTrans(bool isOddPage)
        {
            int renderOrientation = PrintingTree.Config.LeftOrRight;
            double transX = 0;
            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                if (!isOddPage)
                {
                    // Right-to-left: the window edge is found as in the page renderers, then moved
                    // onto ContentArea.X. With LeftOrRight 1, StartX 5000, width 400, index 0 and
                    // ContentArea.X 60, render1 is 4600 and the shift is 60 - 4600 = -4540, so
                    // tree x 4600 lands at 60.
                    double render1 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine1.ContentArea.Width;
                    transX = PageDefine1.ContentArea.X - renderOrientation * render1;
                }
                else
                {
                    double render0 = PrintingTree.StartX - renderOrientation * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                    transX = PageDefine0.ContentArea.X - renderOrientation * render0;
                }
            }
            else
            {
                if (!isOddPage)
                {
                    // Left-to-right ignores StartX and LeftOrRight and just subtracts whole page
                    // widths. For index 2, width 400 and ContentArea.X 60 the shift is 60 - 800 =
                    // -740, so tree x 800 lands at the content's left edge.
                    double render1 = (-1) * (CurrentPageIndex) * PageDefine1.ContentArea.Width;
                    transX = PageDefine1.ContentArea.X + render1;
                }
                else
                {
                    double render0 = (-1) * (CurrentPageIndex) * PageDefine0.ContentArea.Width;
                    transX = PageDefine0.ContentArea.X + render0;

                }
            }

            return transX;
        }

    



        /// <summary>
        /// Draws the fixed watermark text rotated 30 degrees counter-clockwise and then rotates
        /// back. The rotation turns around the surface origin, so the computed point is rotated
        /// too. The text therefore appears away from the literal coordinates, which is why the
        /// point carries the extra -220 and +50 offsets.
        /// </summary>
        private void DrawBackWord(XGraphics gfx)
        {

            gfx.RotateTransform(-30);
            // Half of four character widths (font size × 4 / 2) is subtracted from the content
            // centre to centre the four-character text. The Gainsboro brush keeps it faint under
            // the tree.
            gfx.DrawString("示范谱社", PrintingTree.Config.BackWordFont, System.Drawing.Brushes.Gainsboro, new PointF(PageDefine0.ContentArea.Left + PageDefine0.ContentArea.Width / 2 - (float)PrintingTree.Config.BackWordFont.Size * 4 / 2 - 220, PageDefine0.ContentArea.Top + PageDefine0.ContentArea.Height / 2 + 50));
            // Rotating back by the same angle restores the transform, so the later
            // TranslateTransform calls work in unrotated coordinates.
            gfx.RotateTransform(30);
        }

        private void DrawCache()
        {
            // Width spans the whole tree, from EndX to StartX. For StartX 5000 and EndX 1000 the
            // bitmap is 4000 pixels wide and as tall as the title plus the content area.
            double imgWidth = PrintingTree.StartX - PrintingTree.EndX;
            float imgHeight = PageDefine0.ContentArea.Height + PageDefine0.ContentTitleArea.Height;

            cacheBitmap = new Bitmap((int)imgWidth, (int)imgHeight);

            Graphics g = Graphics.FromImage(cacheBitmap);

            g.Clear(System.Drawing.Color.White);

            XGraphics _temp = GdiRaster.FromGraphics(g, new XSize(imgWidth, imgHeight));

            // The shift works out numerically to EndX; with the numbers above it is 1000.
            double transX = PrintingTree.StartX - imgWidth;

            _temp.TranslateTransform(transX, 0);
            RenderFamilyTree(_temp);
        }

        /// <summary>
        /// Draws the page frame over the already drawn tree. It strokes the outlines, whites out
        /// the margins beside the content to hide tree overflow, redraws the book-name strip on
        /// white, and optionally adds the page number. Odd pages have the strip on the left and
        /// content to its right; even pages mirror this with PageDefine1.
        /// </summary>
        private void RenderFramework(XGraphics gfx)
        {
            bool renderOdd = SplitUtil.isPageOdd(CurrentPageIndex, PrintingTree.Config.PdfStartPage, PrintingTree.DetailStartAtIndex);

            XPen framePen = XPens.Black;
            XFont treeTextFont = PrintingTree.Config.ViewSetting.PagodaViewSetting.TreeTitleTextFont;
            XFont pageCodeFont = PrintingTree.Config.FrameSetting.PageCodeFont;
            XBrush framBrush = XBrushes.Black;
            // Odd pages use PageDefine0; the masks below assume its book-name strip lies left of
            // the content area.
            if (renderOdd)
            {
                //Draw PageFrame
                XGraphicsPath path = new XGraphicsPath();
                path.AddRectangle(this.PageDefine0.BookNameArea);
                // On Sushi detail pages the title and content areas are outlined as one rectangle,
                // so no line separates them. Diagram pages, before DetailStartAtIndex, and all
                // non-Sushi books get two separate boxes.
                if (PrintingTree.Config.DetailTreeType == DetailTreeType.Sushi)
                {
                    //if //no detail content
                    if (CurrentPageIndex < PrintingTree.DetailStartAtIndex)
                    {
                        path.AddRectangle(PageDefine0.ContentArea);
                        path.AddRectangle(PageDefine0.ContentTitleArea);
                    }
                    else
                    {
                        path.AddRectangle(new RectangleF( PageDefine0.ContentTitleArea.X,PageDefine0.ContentTitleArea.Y, PageDefine0.ContentArea.Width, PageDefine0.ContentTitleArea.Height + PageDefine0.ContentArea.Height));
                    }
                }
                else
                {
                    path.AddRectangle(PageDefine0.ContentArea);
                    path.AddRectangle(PageDefine0.ContentTitleArea);
                }

                gfx.DrawPath(framePen, path);


                XGraphicsPath path2 = new XGraphicsPath();
                // Two white masks cover everything left of the strip and right of the content
                // area, erasing tree drawing that fell there. Starting half a point away from each
                // edge keeps the masks off the outline strokes drawn just before.
                path2.AddRectangle(new RectangleF(0, 0, PageDefine0.BookNameArea.X - .5f, (float)PageDefine0.Height));
                path2.AddRectangle(new RectangleF(PageDefine0.ContentArea.Right + .5f, 0, (float)PageDefine0.Width - PageDefine0.ContentArea.Right, (float)PageDefine0.Height));


                gfx.DrawPath(XBrushes.White, path2);

                // Refilling the strip white hides tree content drawn under it before the labels go
                // on top.
                gfx.DrawRectangle(XPens.Black, XBrushes.White, this.PageDefine0.BookNameArea);

                RenderBookName(gfx, PageDefine0);


                // Rank labels in the frame sit 10 points right of the content area on odd pages.
                if (Model.Style.DrawRankInFrame) RenderRankInFrame(gfx, PageDefine0.ContentArea.Right + 10);

            }

            else
            {
                // Even pages mirror the odd branch: the content is on the left, so the masks cover
                // the area left of the content and right of the strip.
                XGraphicsPath path = new XGraphicsPath();
                path.AddRectangle(this.PageDefine1.BookNameArea);
                if (PrintingTree.Config.DetailTreeType == DetailTreeType.Sushi)
                {
                    //if //no detail content
                    if (CurrentPageIndex < PrintingTree.DetailStartAtIndex)
                    {
                        path.AddRectangle(PageDefine1.ContentArea);
                        path.AddRectangle(PageDefine1.ContentTitleArea);
                    }
                    else
                    {
                        path.AddRectangle(new RectangleF(PageDefine1.ContentTitleArea.X, PageDefine1.ContentTitleArea.Y, PageDefine1.ContentArea.Width, PageDefine1.ContentTitleArea.Height + PageDefine1.ContentArea.Height));
                    }
                }
                else
                {
                    path.AddRectangle(PageDefine1.ContentArea);
                    path.AddRectangle(PageDefine1.ContentTitleArea);
                }

                gfx.DrawPath(framePen, path);


                XGraphicsPath path2 = new XGraphicsPath();
                // The left mask runs from the page edge to half a point before the content area.
                path2.AddRectangle(new RectangleF(0, 0, PageDefine1.ContentArea.X - .5f, (float)PageDefine1.Height));

                path2.AddRectangle(new RectangleF(PageDefine1.BookNameArea.Right + .5f, 0, (float)PageDefine1.Width - PageDefine1.BookNameArea.Right, (float)PageDefine1.Height));

                gfx.DrawPath(XBrushes.White, path2);


                gfx.DrawRectangle(XPens.Black, XBrushes.White, this.PageDefine1.BookNameArea);

                RenderBookName(gfx, PageDefine1);

                // On even pages the frame rank labels sit 30 points left of the content area.
                if (Model.Style.DrawRankInFrame) RenderRankInFrame(gfx, PageDefine1.ContentArea.Left - 30);

            }

            //Render Line 
            if (Model.Style.DrawPageCode)
            {

                // The page number is the 1-based index shifted by the configured PDF start page.
                // Detail-only PDFs also subtract DetailStartAtIndex so the detail section counts
                // from the start page. For index 12, start page 3 and detail start 10: Tree gives
                // 13 + 3 - 1 = 15 and Detail gives 15 - 10 = 5.
                int pdfPageindex = CurrentPageIndex + 1;
                if (Model.Style.PDFOption == PDFOption.Tree)
                {
                    pdfPageindex = pdfPageindex + Model.Style.PDFStartPage - 1;
                }
                else if (Model.Style.PDFOption == PDFOption.Detail)
                {
                    pdfPageindex = pdfPageindex + Model.Style.PDFStartPage - 1 - PrintingTree.DetailStartAtIndex;
                }
                else
                {
                    // Any other PDFOption numbers pages the same way as Tree.
                    pdfPageindex = pdfPageindex + Model.Style.PDFStartPage - 1;
                }

                // The number's left edge is placed at half of PageDefine0's width, whatever the
                // parity, 20 points below the content bottom.
                gfx.DrawString(pdfPageindex.ToString(), pageCodeFont, framBrush, new PointF((float)PageDefine0.Width / 2, PageDefine0.ContentArea.Bottom + 20));
            }


        }

        /// <summary>
        /// For Oushi detail pages, draws four horizontal lines splitting the content height into
        /// five equal rows. They are drawn in tree coordinates, since RenderFamilyTree calls this
        /// inside the translation, and they run across the whole detail section. Nothing is drawn
        /// when nodes carry their own lines (WithNodeLine), when there is no detail section, or on
        /// diagram pages.
        /// </summary>
        private void RenderDetailLine(XGraphics gfx)
        {
            if (Model.Style.oushiDetailTypoe == OushiDetailType.WithNodeLine) return;

            XPen periodLinePen = PrintingTree.Config.ViewSetting.DetailViewSetting.OushiPeriodLinePen;

            if (PrintingTree.DetailStartAtIndex > 0 && CurrentPageIndex >= PrintingTree.DetailStartAtIndex)
            {
                // For a content top of 100 and a height of 500, each row is 100 high and the lines
                // fall at y 200, 300, 400 and 500.
                float rowHeight = PageDefine0.ContentArea.Height / 5f;

                double x1;
                double x2;

                if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
                {
                    // Right-to-left: the lines run from the detail section's start,
                    // DetailStartAtIndex page widths back from StartX, to two page widths beyond
                    // EndX, so the last pages are fully covered.
                    x1 = PrintingTree.StartX - PrintingTree.DetailStartAtIndex * PageDefine0.ContentArea.Width;
                    x2 = PrintingTree.EndX - PageDefine0.ContentArea.Width * 2;
                }
                else
                {
                    // Left-to-right: the lines start DetailStartAtIndex page widths from zero and
                    // end two page widths past EndX.
                    x1 = PrintingTree.DetailStartAtIndex * PageDefine0.ContentArea.Width;
                    x2 = PrintingTree.EndX + PageDefine0.ContentArea.Width * 2;
                }

                for (int row = 1; row <= 4; row++)
                {
                    gfx.DrawLine(periodLinePen, new PointF((float)x1, PageDefine0.ContentArea.Y + row * rowHeight), new PointF((float)x2, PageDefine0.ContentArea.Y + row * rowHeight));
                }
            }
        }

        /// <summary>
        /// Draws one line under the Sushi name area on detail pages. isOdd true takes its geometry
        /// from PageDefine1 and false from PageDefine0.
        /// </summary>
        private void RenderSushiDetailLine(XGraphics gfx, bool isOdd)
        {
            if (PrintingTree.DetailStartAtIndex > 0 && CurrentPageIndex >= PrintingTree.DetailStartAtIndex)
            {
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
        /// Fills a single page's book-name strip with four stacked boxes: book name, volume, branch
        /// and temple. The first three take configured fractions of the strip height and the temple
        /// box takes what is left. With a 700-high strip at y 0 and fractions 0.3, 0.15 and 0.3 the
        /// boxes span 5–215, 220–325, 330–540 and 545–695.
        /// </summary>
        private void RenderBookName(XGraphics gfx, PageDefine pageDefine)
        {
            FTFrameSetting.BookMark bookMark = PrintingTree.Config.FrameSetting.A4BookMark;
            XFont mediumTitleFont = PrintingTree.Config.FrameSetting.MediumBookTitleFont;
            XPen borderPen = new XPen(XColors.Gray);
            borderPen.DashStyle = XDashStyle.Solid;

            // Each box starts 5 points below the previous one and is inset 5 points from the strip
            // sides; the same margins size the optional background image.
            float marginY = 5;
            float marginX = 5;
            RectangleF bookNameArea = pageDefine.BookNameArea;

            if (bookMark.DrawBackgroundImage)
            {
                RectangleF backgroundRect = new RectangleF(marginX + bookNameArea.X, marginY + bookNameArea.Y, bookNameArea.Width - 2 * marginX, bookNameArea.Height - marginY * 2);
                gfx.DrawImage(bookMark.BackgroundImage, backgroundRect);
            }

            //book name
            float nameHeight = bookNameArea.Height * bookMark.BookName.HeightPercent;
            RectangleF nameRect = new RectangleF(marginX + bookNameArea.X, marginY + bookNameArea.Y, bookNameArea.Width - 2 * marginX, nameHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, nameRect);

            XTextFormatter tf = new XTextFormatter(gfx);
            string bookName = TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);
            // The text rectangle starts half a font height left of the box centre, so a
            // single-column portrait string ends up roughly centred horizontally.
            RectangleF nameTextRect = new RectangleF(nameRect.X + nameRect.Width / 2 - bookMark.BookName.MarkTextFont.Height / 2, nameRect.Y + 6, nameRect.Width, nameRect.Height);

            XFont nameFont = null;
            // Names of at most six characters use the bookmark's own font. Longer names switch to
            // MediumBookTitleFont and move 5 points right.
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                nameFont = bookMark.BookName.MarkTextFont;
            }
            else
            {
                nameFont = mediumTitleFont;
                nameTextRect.X += 5;
            }
            tf.DrawString(bookName, nameFont, XBrushes.Black, nameTextRect, XStringFormats.TopLeft);

            //volume
            float volHeight = bookNameArea.Height * bookMark.BookJuan.HeightPercent;
            // The volume box starts one margin below the name box and has the same width.
            RectangleF volRect = new RectangleF(nameRect.X, marginY + nameRect.Bottom, nameRect.Width, volHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, volRect);

            string volName = TextUtil.ToPortaitString(PrintingTree.VolName);
            RectangleF volTextRect = new RectangleF(volRect.X + volRect.Width / 2 - bookMark.BookJuan.MarkTextFont.Height / 2, volRect.Y + 20, volRect.Width, volRect.Height);
            tf.DrawString(volName, bookMark.BookJuan.MarkTextFont, XBrushes.Black, volTextRect, XStringFormats.TopLeft);

            //branch name
            float branchHeight = bookNameArea.Height * bookMark.BookBranchName.HeightPercent;
            RectangleF branchRect = new RectangleF(volRect.X, marginY + volRect.Bottom, volRect.Width, branchHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, branchRect);

            // The branch label is the root name plus the diagram suffix on pages before
            // DetailStartAtIndex, or the detail suffix from there on.
            string branchName = PrintingTree.RootName;
            string diagramName = PrintingTree.Config.DomainSetting.FTDiagramName;
            string detailName = PrintingTree.Config.DomainSetting.FTDetailName;
            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex)
            {
                branchName += diagramName;
            }
            else
            {
                branchName += detailName;
            }

            string branchText = TextUtil.ToPortaitString(branchName);
            RectangleF branchTextRect = new RectangleF(branchRect.X + branchRect.Width / 2 - bookMark.BookBranchName.MarkTextFont.Height / 2, branchRect.Y + 20, branchRect.Width, branchRect.Height);
            tf.DrawString(branchText, bookMark.BookBranchName.MarkTextFont, XBrushes.Black, branchTextRect, XStringFormats.TopLeft);

            //temple
            float templeHeight = bookNameArea.Bottom - branchRect.Bottom - 2 * marginY;
            // The temple height is what remains between the branch box and the strip bottom after
            // two margins.
            RectangleF templeRect = new RectangleF(branchRect.X, marginY + branchRect.Bottom, branchRect.Width, templeHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, templeRect);

            string temple = TextUtil.ToPortaitString(PrintingTree.Temple);
            // The temple text is pushed 30 points into its box, against 20 for volume and branch
            // and 6 for the name.
            RectangleF templeTextRect = new RectangleF(templeRect.X + templeRect.Width / 2 - bookMark.BookTemp.MarkTextFont.Height / 2, templeRect.Y + 30, templeRect.Width, templeRect.Height);
            tf.DrawString(temple, bookMark.BookTemp.MarkTextFont, XBrushes.Black, templeTextRect, XStringFormats.TopLeft);
        }

        /// <summary>
        /// Draws a thick frame spanning both A3 halves around the book-name strip's height. With
        /// leftMargin 40 and A4 width W it starts at x 35 and is 2W - 70 wide, reaching 5 points
        /// above and below the strip.
        /// </summary>
        private void RenderA3Frame(XGraphics gfx)
        {
            XPen borderPen = PrintingTree.Config.PaperSetting.BorderPen;
            // Setting Width changes the configured pen object itself, so anything else that later
            // uses PaperSetting.BorderPen also draws at width 3.
            borderPen.Width = 3;

            XSize single = PageSizeConverter.ToSize(PageSize.A4);
            float leftMargin = PrintingTree.Config.PaperSetting.LeftMargin;

            RectangleF frameRect = new RectangleF(leftMargin - 5, PageDefine0.BookNameArea.Top - 5, 2 * (float)single.Width - 2 * leftMargin + 10, PageDefine0.BookNameArea.Height + 10);
            gfx.DrawRectangle(borderPen, frameRect);
        }

        /// <summary>
        /// Draws the strip that straddles the A3 seam. In middle-mark mode it hands over entirely
        /// to RenderBookNameForA3MiddleMode. Otherwise it draws the same four stacked boxes as
        /// RenderBookName, using A3MiddleBookMark sizes and 3-point side margins.
        /// </summary>
        private void RenderBookNameForA3(XGraphics gfx, PageDefine pageDefine)
        {
            FTFrameSetting.BookMark bookMark = PrintingTree.Config.FrameSetting.A3MiddleBookMark;

            if (PrintingTree.Config.FrameSetting.A3MiddleMarkModeEnable)
            {
                RenderBookNameForA3MiddleMode(gfx, pageDefine);
                return;
            }

            XFont mediumTitleFont = PrintingTree.Config.FrameSetting.MediumBookTitleFont;
            XPen borderPen = new XPen(XColors.Gray);
            borderPen.DashStyle = XDashStyle.Solid;

            float marginY = 5;
            float marginX = 3;
            RectangleF bookNameArea = pageDefine.BookNameArea;

            float nameHeight = bookNameArea.Height * bookMark.BookName.HeightPercent;

            // The white background is 2 points taller at the top and 2 at the bottom than the
            // margins alone give. This covers the page halves under the strip even when no
            // background image is configured.
            RectangleF backgroundRect = new RectangleF(marginX + bookNameArea.X, marginY + bookNameArea.Y - 2, bookNameArea.Width - 2 * marginX, bookNameArea.Height - 2 * marginY + 4);
            gfx.DrawRectangle(XBrushes.White, backgroundRect);
            if (bookMark.DrawBackgroundImage) gfx.DrawImage(bookMark.BackgroundImage, backgroundRect);

            //book name
            RectangleF nameRect = new RectangleF(marginX + bookNameArea.X, marginY + bookNameArea.Y, bookNameArea.Width - 2 * marginX, nameHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, nameRect);

            XTextFormatter tf = new XTextFormatter(gfx);
            string bookName = TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);
            RectangleF nameTextRect = new RectangleF(nameRect.X + nameRect.Width / 2 - bookMark.BookName.MarkTextFont.Height / 2, nameRect.Y + 6, nameRect.Width, nameRect.Height);

            XFont nameFont = null;
            // Same six-character rule as the A4 strip for choosing between the bookmark font and
            // the medium title font.
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                nameFont = bookMark.BookName.MarkTextFont;
            }
            else
            {
                nameFont = mediumTitleFont;
                nameTextRect.X += 5;
            }
            tf.DrawString(bookName, nameFont, XBrushes.Black, nameTextRect, XStringFormats.TopLeft);

            //volume
            float volHeight = bookNameArea.Height * bookMark.BookJuan.HeightPercent;
            RectangleF volRect = new RectangleF(nameRect.X, marginY + nameRect.Bottom, nameRect.Width, volHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, volRect);

            string volName = TextUtil.ToPortaitString(PrintingTree.VolName);
            RectangleF volTextRect = new RectangleF(volRect.X + volRect.Width / 2 - bookMark.BookJuan.MarkTextFont.Height / 2, volRect.Y + 20, volRect.Width, volRect.Height);
            tf.DrawString(volName, bookMark.BookJuan.MarkTextFont, XBrushes.Black, volTextRect, XStringFormats.TopLeft);

            //branch name
            float branchHeight = bookNameArea.Height * bookMark.BookBranchName.HeightPercent;
            RectangleF branchRect = new RectangleF(volRect.X, marginY + volRect.Bottom, volRect.Width, branchHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, branchRect);

            string branchName = PrintingTree.RootName;
            string diagramName = PrintingTree.Config.DomainSetting.FTDiagramName;
            string detailName = PrintingTree.Config.DomainSetting.FTDetailName;
            // Diagram or detail suffix, chosen from the restored CurrentPageIndex, which is the
            // index of the spread's first page.
            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex)
            {
                branchName += diagramName;
            }
            else
            {
                branchName += detailName;
            }

            string branchText = TextUtil.ToPortaitString(branchName);
            RectangleF branchTextRect = new RectangleF(branchRect.X + branchRect.Width / 2 - bookMark.BookBranchName.MarkTextFont.Height / 2, branchRect.Y + 20, branchRect.Width, branchRect.Height);
            tf.DrawString(branchText, bookMark.BookBranchName.MarkTextFont, XBrushes.Black, branchTextRect, XStringFormats.TopLeft);

            //temple
            float templeHeight = bookNameArea.Bottom - branchRect.Bottom - 2 * marginY;
            RectangleF templeRect = new RectangleF(branchRect.X, marginY + branchRect.Bottom, branchRect.Width, templeHeight);
            if (bookMark.DrawBorder) gfx.DrawRectangle(borderPen, XBrushes.Transparent, templeRect);

            string temple = TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF templeTextRect = new RectangleF(templeRect.X + templeRect.Width / 2 - bookMark.BookTemp.MarkTextFont.Height / 2, templeRect.Y + 30, templeRect.Width, templeRect.Height);
            tf.DrawString(temple, bookMark.BookTemp.MarkTextFont, XBrushes.Black, templeTextRect, XStringFormats.TopLeft);
        }

        /// <summary>
        /// Seam strip for A3 middle-mark mode. It draws no box borders, clears fixed outer bands,
        /// and repeats the branch name on both halves of the strip. It also prints a sheet number
        /// under the right-hand copy.
        /// </summary>
        private void RenderBookNameForA3MiddleMode(XGraphics gfx, PageDefine pageDefine)
        {
            FTFrameSetting.BookMark bookMark = PrintingTree.Config.FrameSetting.A3MiddleBookMark;
            XFont mediumTitleFont = PrintingTree.Config.FrameSetting.MediumBookTitleFont;

            float marginY = 5;
            float marginX = 3;
            RectangleF bookNameArea = pageDefine.BookNameArea;

            float nameHeight = bookNameArea.Height * bookMark.BookName.HeightPercent;

            //clear both outer margins
            gfx.DrawRectangle(XBrushes.White, new RectangleF(0, 0, 70, 900));
            // The two white bands use fixed coordinates, independent of pageDefine.
            gfx.DrawRectangle(XBrushes.White, new RectangleF(1120, 0, 70, 900));

            // The background image, when enabled, uses the same slightly enlarged rectangle as the
            // non-middle A3 strip, but no white fill is drawn under it.
            RectangleF backgroundRect = new RectangleF(marginX + bookNameArea.X, marginY + bookNameArea.Y - 2, bookNameArea.Width - 2 * marginX, bookNameArea.Height - 2 * marginY + 4);
            if (bookMark.DrawBackgroundImage) gfx.DrawImage(bookMark.BackgroundImage, backgroundRect);

            //book name
            RectangleF nameRect = new RectangleF(marginX + bookNameArea.X, marginY + bookNameArea.Y, bookNameArea.Width - 2 * marginX, nameHeight);

            XTextFormatter tf = new XTextFormatter(gfx);
            string bookName = TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);
            RectangleF nameTextRect = new RectangleF(nameRect.X + nameRect.Width / 2 - bookMark.BookName.MarkTextFont.Height / 2, nameRect.Y + 6, nameRect.Width, nameRect.Height);

            XFont nameFont = null;
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                nameFont = bookMark.BookName.MarkTextFont;
            }
            else
            {
                nameFont = mediumTitleFont;
                nameTextRect.X += 5;
            }
            tf.DrawString(bookName, nameFont, XBrushes.Black, nameTextRect, XStringFormats.TopLeft);

            //volume
            float volHeight = bookNameArea.Height * bookMark.BookJuan.HeightPercent;
            RectangleF volRect = new RectangleF(nameRect.X, marginY + nameRect.Bottom, nameRect.Width, volHeight);

            string volName = TextUtil.ToPortaitString(PrintingTree.VolName);
            RectangleF volTextRect = new RectangleF(volRect.X + volRect.Width / 2 - bookMark.BookJuan.MarkTextFont.Height / 2, volRect.Y + 20, volRect.Width, volRect.Height);
            tf.DrawString(volName, bookMark.BookJuan.MarkTextFont, XBrushes.Black, volTextRect, XStringFormats.TopLeft);

            //branch name, once for each half of the sheet
            float branchHeight = bookNameArea.Height * bookMark.BookBranchName.HeightPercent;
            RectangleF branchRect = new RectangleF(volRect.X, marginY + volRect.Bottom, volRect.Width, branchHeight);

            string branchName = PrintingTree.RootName;
            string diagramName = PrintingTree.Config.DomainSetting.FTDiagramName;
            string detailName = PrintingTree.Config.DomainSetting.FTDetailName;
            if (CurrentPageIndex < PrintingTree.DetailStartAtIndex)
            {
                branchName += diagramName;
            }
            else
            {
                branchName += detailName;
            }

            string branchText = TextUtil.ToPortaitString(branchName);
            float branchFontHalf = bookMark.BookBranchName.MarkTextFont.Height / 2;
            // The two branch-name copies sit at one quarter and three quarters of the box width,
            // each shifted left by half a font height so the single-column text is roughly centred
            // there.
            RectangleF branchLeftRect = new RectangleF(branchRect.X + branchRect.Width / 4 - branchFontHalf, branchRect.Y + 20, branchRect.Width, branchRect.Height);
            RectangleF branchRightRect = new RectangleF(branchRect.X + branchRect.Width * 0.75f - branchFontHalf, branchRect.Y + 20, branchRect.Width, branchRect.Height);
            // The sheet number goes under the right-hand branch copy, in a 40-point band at the
            // bottom of the branch box.
            RectangleF pageCodeRect = new RectangleF(branchRect.X + branchRect.Width * 0.75f - branchFontHalf, branchRect.Y + branchRect.Height - 40, branchRect.Width, 40);

            tf.DrawString(branchText, bookMark.BookBranchName.MarkTextFont, XBrushes.Black, branchLeftRect, XStringFormats.TopLeft);
            tf.DrawString(branchText, bookMark.BookBranchName.MarkTextFont, XBrushes.Black, branchRightRect, XStringFormats.TopLeft);

            //sheet number
            int sheetNumber = (CurrentPageIndex + 2) / 2;
            // The sheet number counts spreads from 1: integer division maps indexes 0 and 1 to 1,
            // 2 and 3 to 2, and 4 to 3. TextUtil.ChangeInt and ToPortaitString turn it into
            // portrait text.
            string pageCode = TextUtil.ToPortaitString(TextUtil.ChangeInt(sheetNumber));
            tf.DrawString(pageCode, PrintingTree.Config.FrameSetting.MidlePageCodeFont, XBrushes.Black, pageCodeRect, XStringFormats.TopLeft);

            //temple
            float templeHeight = bookNameArea.Bottom - branchRect.Bottom - 2 * marginY;
            RectangleF templeRect = new RectangleF(branchRect.X, marginY + branchRect.Bottom, branchRect.Width, templeHeight);

            string temple = TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF templeTextRect = new RectangleF(templeRect.X + templeRect.Width / 2 - bookMark.BookTemp.MarkTextFont.Height / 2, templeRect.Y + 30, templeRect.Width, templeRect.Height);
            tf.DrawString(temple, bookMark.BookTemp.MarkTextFont, XBrushes.Black, templeTextRect, XStringFormats.TopLeft);
        }

        /// <summary>
        /// Draws every item of the tree in the already translated coordinate space. Sushi title
        /// lines and Oushi row lines come first so that text drawn later lies over them. Each item
        /// then goes to the renderer for its runtime type, and items of any other type are skipped.
        /// </summary>
        private void RenderFamilyTree(XGraphics gfx)
        {
            // RenderSushiTitleLine returns early unless the book's detail type is Sushi, so it is
            // safe to call for every book.
            RenderSushiTitleLine(gfx);

            if (PrintingTree.DetailTreeType == DetailTreeType.Oushi)
            {
                RenderDetailLine(gfx);
            }

            foreach (TreeItem item in PrintingTree.TreeItems)
            {
                if (item is SubTree)
                {
                    // FullTreeOrientation books lay out subtrees in hanging-line form; the others
                    // draw the precomputed node layout.
                    if (PrintingTree.Config.BookType == FTBookType.FullTreeOrientation)
                    {
                        RenderOrientationSubTree(item as SubTree, gfx);
                    }
                    else
                    {
                        RenderSubTree(item as SubTree, gfx);
                    }
                }
                else if (item is FamilySerial)
                {
                    RenderFamilySerial(item as FamilySerial, gfx);
                }
                else if (item is RankRuler)
                {
                    RenderRankRuler(item as RankRuler, gfx);
                }
                else if (item is SubDetailTree)
                {
                    // Detail subtrees follow the tree-level DetailTreeType: Oushi uses
                    // RenderDetailTree, and every other value uses the Sushi renderers.
                    if (PrintingTree.DetailTreeType == DetailTreeType.Oushi)
                    {
                        RenderDetailTree(item as SubDetailTree, gfx);
                    }
                    else
                    {
                        RenderSushiDetailTree(item as SubDetailTree, gfx);
                    }
                }
                else if (item is SuShiDetailRankRuler)
                {
                    RenderSushiRankRuler(item as SuShiDetailRankRuler, gfx);
                }
            }
        }

        /// <summary>
        /// Hanging-line drawing handles only subtrees and rank rulers, with no window test, so each
        /// one is drawn whole.
        /// </summary>
        public void HangLingFamilyTree(XGraphics gfx)
        {
            foreach (TreeItem item in PrintingTree.TreeItems)
            {
                if (item is SubTree)
                {
                    HangLinglayoutByRank(item as SubTree, gfx);
                }
                else if (item is RankRuler)
                {
                    RenderHangLingRankRuler(item as RankRuler, gfx);
                }
            }
        }

        /// <summary>
        /// Lays out a row of rank labels left to right across the top margin, starting at
        /// LeftMargin. Each label is white text on a black rounded box with an outer rounded
        /// outline. It overwrites ruler.X as it goes, leaving the position just past the last
        /// label, where the diaopai box is drawn for detail rulers.
        /// </summary>
        private void RenderHangLingRankRuler(RankRuler ruler, XGraphics gfx)
        {
            int diaopaiDrawX = 0;

            int diaopaiWidth = 0;
            XFont diaoPaiFont = PrintingTree.Config.ViewSetting.DetailViewSetting.OushiDiaoPaiTextFont;
            if (ruler.IsDetail && ruler.HasDiaoPai)
            {
                diaopaiWidth = 5;
                diaopaiDrawX = diaoPaiFont.Height + 20;
            }

            ruler.X = PrintingTree.Config.ViewSetting.PagodaViewSetting.LeftMargin;

            int topMargin = PrintingTree.Config.ViewSetting.PagodaViewSetting.TopMargin;
            int rankWidth = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankWidth;
            int rankHeight = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankHeighth;

            bool drawRankBorder = PrintingTree.Config.ViewSetting.PagodaViewSetting.DrawRankBorder;
            bool drawRankBgImage = PrintingTree.Config.ViewSetting.PagodaViewSetting.DrawRankBgImage;
            Image rankBgImage = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankBgImage;
            XPen rulerPen = XPens.Black;

            // A fixed font at size 20 is used here, independent of the configured rank font.
            XFont rankTextFont = new XFont("黑体", 20);
            XBrush rankBrush = new XSolidBrush(System.Drawing.Color.White.ToXColor());

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;

            int index = 0;
            // Text width is taken as three font heights, so rankRect starts (rankWidth - 60) / 2
            // into the slot for this font; with RankWidth 200 that is 70.
            int rankTextWidth = rankTextFont.Height * 3;
            for (int rank = ruler.FromRank; rank <= ruler.ToRank; rank++)
            {
                int xSpace = PrintingTree.Config.ViewSetting.PagodaViewSetting.XSpace;

                XTextFormatter tf = new XTextFormatter(gfx);

                string rankX = TextUtil.NumberToChinese(rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;

                XRect rankRect = new XRect(ruler.X + (rankWidth - rankTextWidth) / 2, topMargin, rankWidth, rankHeight);

                // The filled box is 5 points larger than the slot on the top and left, and the
                // outline 10 points larger, so the two rounded shapes nest.
                XRect rulerR = new XRect(ruler.X - 5, topMargin - 5, rankWidth + 5, rankHeight + 5);

                XRect rulerR2 = new XRect(ruler.X - 10, topMargin - 10, rankWidth + 15, rankHeight + 15);

                if (drawRankBgImage) gfx.DrawImage(rankBgImage, rulerR);

                if (drawRankBorder)
                {
                    gfx.DrawRoundedRectangle(XBrushes.Black, rulerR, new System.Drawing.Size(12, 12));
                    gfx.DrawRoundedRectangle(rulerPen, rulerR2, new System.Drawing.Size(12, 12));
                }

                tf.DrawString(rankX, rankTextFont, rankBrush, rankRect, XStringFormats.TopLeft);

                // Each label advances RankWidth + XSpace + 15. With LeftMargin 50, RankWidth 200
                // and XSpace 20, labels start at 50, 285 and 520.
                ruler.X += rankWidth + xSpace + 15;

                index++;
            }
            // Remembered for RenderRankInFrame. RenderRankRuler also sets it, so it holds the last
            // ruler drawn by either method, across pages.
            _lastRankRuler = ruler;

            if (ruler.HasDiaoPai && ruler.IsDetail)
            {
                XRect diaopaiOuterRect;

                string diaopaiStr = TextUtil.ToPortaitString(ruler.DiaoPaiInfo);

                // Text height is one font height per character of DiaoPaiInfo.
                double diaopaiHeight = diaoPaiFont.Height * ruler.DiaoPaiInfo.Length;

                if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Left)
                {
                    // The diaopai box is as tall as the content area. For left-to-right reading it
                    // starts at the advanced ruler.X; otherwise it sits to the left of that point.
                    diaopaiOuterRect = new XRect(ruler.X, PageDefine0.ContentTitleArea.Bottom, diaopaiDrawX - 10, PageDefine0.ContentArea.Height);
                }
                else
                {
                    diaopaiOuterRect = new XRect(ruler.X - diaopaiDrawX + 15, PageDefine0.ContentTitleArea.Bottom, diaopaiDrawX - 10, PageDefine0.ContentArea.Height);
                }

                // Centres the text vertically: for a 600-high box and 8 characters at font height
                // 20 (160 high), the text starts 220 below the box top.
                double textTopOffset = diaopaiOuterRect.Top + diaopaiOuterRect.Height / 2 - diaopaiHeight / 2;

                XRect diaopaiInnerRect = new XRect(diaopaiOuterRect.X + 5, textTopOffset, diaopaiDrawX, diaopaiHeight);

                XTextFormatter tf = new XTextFormatter(gfx);

                gfx.DrawRectangle(XPens.Black, XBrushes.White, diaopaiOuterRect);
                tf.DrawString(diaopaiStr, diaoPaiFont, System.Drawing.Brushes.Black, diaopaiInnerRect);
            }
        }


        /// <summary>
        /// Positions and draws every node of a subtree in hanging-line form, one rank column at a
        /// time from the root's rank through FullTreeRankCount ranks. The first child of each
        /// parent starts level with that parent. Each later sibling starts below the extent
        /// reserved for the previous sibling's descendants. Nodes are processed top-down so that a
        /// parent's NodeY is always set before its children read it.
        /// </summary>
        public bool HangLinglayoutByRank(SubTree subTree, XGraphics gfx)
        {
            //记录是否需要增加页面
            bool layoutSuccess = true;

            //layout child
            float startPointX = PrintingTree.Config.ViewSetting.PagodaViewSetting.LeftMargin+2;
            int marginTop = PrintingTree.Config.ViewSetting.PagodaViewSetting.TopMargin;
            int leftMargin = PrintingTree.Config.ViewSetting.PagodaViewSetting.LeftMargin;
            int RankWidth = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankWidth;
            int nodeHeight = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankHeighth;
            int SDistance = PrintingTree.Config.ViewSetting.PagodaViewSetting.YSpace;
            int XDistance = PrintingTree.Config.ViewSetting.PagodaViewSetting.XSpace;
            // Initial y for nodes with no parent, such as the root: TopMargin + RankHeighth +
            // YSpace, e.g. 100 + 40 + 20 = 160.
            float nodeYSpace = marginTop + nodeHeight + SDistance;

            int minRank = subTree.Root.Rank;
            
            // Columns cover FullTreeRankCount ranks counted from the root, so a root at rank 3
            // with a count of 10 covers ranks 3 through 12.
            int maxRank = subTree.Root.Rank + PrintingTree.Config.ViewSetting.PagodaViewSetting.FullTreeRankCount - 1;
         

            int subTreeWidth = PrintingTree.Config.ViewSetting.PagodaViewSetting.FullTreeRankCount;

            float fontOffset = (float)PrintingTree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont.Size;

            int fontHeight = PrintingTree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont.Height + Style.TitleStrMargin;

            XRuler xRuler = new XRuler(subTreeWidth);
            int treeNodeWidth = PrintingTree.Config.ViewSetting.PagodaViewSetting.TreeNodeWidth;
            int treeNodeHeight = PrintingTree.Config.ViewSetting.PagodaViewSetting.TreeNodeHeight;
            // Column x positions are rebuilt on every call and stored on the subtree, where
            // RenderOrientationSubTree reads them for its rank labels.
            subTree.RankXRulers = xRuler.generateXRulerItem(0, treeNodeWidth, leftMargin,XDistance, RankWidth);

            int totalRect = 0;

            //paint the one by one node

            XFont cfont = PrintingTree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont;

            XTextFormatter tf = new XTextFormatter(gfx);
            float nodeX = 0;
            float offsetY = nodeYSpace;
            //top down
            for (int rank = minRank; rank <= maxRank; rank++)
            {
                List<PagodaTreeNode> childRankListTemp = new List<PagodaTreeNode>();
                subTree.Root.CollectChildsByRank2(rank, childRankListTemp);
            }
            // Each rank gets a fresh list and resets previusParent, so sibling grouping never
            // carries over between columns.
            for (int rank = minRank; rank <= maxRank; rank++)
            {
                List<PagodaTreeNode> childGroup = new List<PagodaTreeNode>();
                subTree.Root.CollectChildsByRank2(rank, childGroup);
                // Nodes in a column share x: the ruler's column x plus 10.
                nodeX = xRuler.getXForRank(rank, minRank);
                PagodaTreeNode previusParent = null;

                PagodaTreeNode previousTreenode = null;

                startPointX = nodeX + 10;

                int index1 = 0;

                float startoffsetY = 0;

                foreach (var node in childGroup)
                {
                    index1++;


                    HanglingLineTreeNode line = new HanglingLineTreeNode();


                    // Nodes without a parent keep the running offsetY, which is the initial
                    // 160-style value for the root.
                    if (node.Parent != null)
                    {
                        // A change of parent starts a new sibling group whose first node is placed
                        // level with the parent.
                        if (node.Parent != previusParent)
                        {
                            //new group;
                            offsetY = node.Parent.NodeY;

                            previusParent = node.Parent as PagodaTreeNode;

                            if (node.Childs.Count > 0)
                            {

                                float childHeight = treeNodeHeight + SDistance;
                                // The next sibling's start is this node's y plus the height
                                // reserved for its descendants plus one gap. With offsetY 160 and
                                // a MaxHeightIncludeChilds result of 310, the next sibling starts
                                // at 160 + 310 + 20 = 490.
                                float childsHeight = MaxHeightIncludeChilds(node, offsetY, treeNodeHeight, SDistance, minRank, maxRank);
                                MaxHeight = 0;
                                startoffsetY = offsetY + childsHeight + SDistance;
                            }
                            else
                            {
                                // A childless node reserves only its own height and one gap: with
                                // offsetY 160, TreeNodeHeight 30 and YSpace 20 the next sibling
                                // starts at 210.
                                startoffsetY = offsetY + treeNodeHeight + SDistance;
                            }
                            
                        }
                        else { 
                            // Later siblings under the same parent take the start prepared by the
                            // previous sibling and then prepare the start for the one after.
                            if (index1 > 1)
                            {
                                offsetY = startoffsetY;

                                if (node.Childs.Count > 0)
                                {
                                    float childHeight = treeNodeHeight + SDistance;
                                    float childsHeight = MaxHeightIncludeChilds(node, offsetY, treeNodeHeight, SDistance, minRank, maxRank);
                                    MaxHeight = 0;
                                    startoffsetY = offsetY + childsHeight + SDistance;
                                }
                                else {
                                    startoffsetY = offsetY + treeNodeHeight + SDistance;
                                }
                            }
                            else
                            {
                                // The first node of the column under an unchanged parent is placed
                                // level with that parent.
                                offsetY = node.Parent.NodeY;
                            }
                            
                            previusParent = node.Parent as PagodaTreeNode;
                        }
                    }

                    // The positions written here are read by the next rank column through
                    // node.Parent.NodeY.
                    node.NodeX = startPointX;
                    node.NodeY = offsetY;
                    previousTreenode = node;

                    XRect nodeRect = new XRect(node.NodeX, node.NodeY, treeNodeWidth, treeNodeHeight);

                    // The name is drawn as soon as the node is placed, so layout and drawing
                    // happen in a single pass.
                    tf.DrawString(node.Name.ToString(), cfont, XBrushes.Black, nodeRect);
                }
                startPointX += 10;
            }

            subTree.Height += totalRect + 5;

            return layoutSuccess;
        }


        /// <summary>
        /// Returns the cached height held in this renderer's own TotalHeightIncludeChilds when it
        /// is positive. Otherwise it sums the heights of the given node's children through
        /// getChildsHeight. The cache is this renderer's field, not the node's.
        /// </summary>
        public float caculateShouldHaveHeight(FTConfig config, PagodaTreeNode Child)
        {
            if (this.TotalHeightIncludeChilds > 0)
            {
                return this.TotalHeightIncludeChilds;
            }

            // getChildsHeight calls back into this method for each child, so the recursion
            // descends through the whole subtree.
            float totalHeightIncludeChilds = getChildsHeight(Child.Childs, config);

            TotalHeightIncludeChilds = totalHeightIncludeChilds;
            return TotalHeightIncludeChilds;
        }

        /// <summary>
        /// Adds the reported height of each child plus one YSpace gap between neighbouring
        /// children. For an empty list the gap term is YSpace × (0 − 1), one gap subtracted.
        /// </summary>
        private float getChildsHeight(List<TreeNode> childGroup, FTConfig config)
        {
            float totalHeightIncludeChilds = 0;
            int childCount = childGroup.Count();
            for (int i = 0; i < childCount; i++)
            {
                //then add 此孩子节点的后代的高度
                totalHeightIncludeChilds += caculateShouldHaveHeight(config, childGroup[i] as PagodaTreeNode);
            }

            //then add 此孩子节点的后代中孩子间的
            totalHeightIncludeChilds += HanglingLineTreeNode.YSpace * (childCount - 1);

            return totalHeightIncludeChilds;
        }

        /// <summary>
        /// Resets the cached height to zero and recurses into every element of Childs. Each element
        /// must be a HanglingLineTreeNode, or the foreach cast throws, and Childs must be non-null.
        /// </summary>
        public void ClearHeights()
        {
            totalHeightIncludeChilds = 0;
            foreach (HanglingLineTreeNode node in this.Childs)
            {
                node.ClearHeights();
            }
        }

        /// <summary>
        /// Returns the parent's NodeY plus one node-height-plus-gap step per child, computed in the
        /// first statement. The loops and recursive calls that follow do not change that value;
        /// they only write Note1 on nodes. For a parent at y 160 with 3 children, nodeHeight 30 and
        /// YSpace 20, the result is 160 + 150 = 310. child.Parent must be non-null.
        /// </summary>
        public float MaxHeightIncludeChilds(TreeNode child, float startY, int nodeHeight, float YSpace, int minRank, int maxRank)
        {
            float maxHeight = 0;

            int Count = child.Childs.Count;

            maxHeight = child.Parent.NodeY + Count * (nodeHeight + YSpace);
            // Stores the parent's y as text on the node.
            child.Note1 = child.Parent.NodeY.ToString();
   
            float dTemp = 0;
            for (int item = minRank; item < maxRank; item++)
            {
                TreeNode dTempChild = new TreeNode();
                for (int i = 0; i < Count; i++)
                {
                    // minRank is raised once per child on each pass, so recursive calls below
                    // receive a narrower rank range.
                    minRank = minRank + 1;
                    int hasChild = child.Childs[i].Childs.Count();
                    float dTempOffsetY = (float)(hasChild * (nodeHeight + YSpace));

                    dTemp = child.Parent.NodeY + Count * (nodeHeight + YSpace);
                    if (maxHeight < 0)
                    {
                        maxHeight = 0;
                    }

                    dTempChild = child.Childs[i];
                }
                // Recursion descends only for indexes below the child count, so Childs[item] stays
                // within range.
                if (item < Count)
                    MaxHeightIncludeChilds(child.Childs[item], startY, nodeHeight, YSpace, minRank, maxRank);
            }

            return maxHeight;
        }

        /// <summary>
        /// Start y plus one node-height-plus-gap step per direct child, e.g. 100 + 4 × (30 + 20) =
        /// 300; deeper descendants are not counted.
        /// </summary>
        public float GetHeightIncludeChilds(TreeNode child, float startY, int nodeHeight, float YSpace, int minRank, int maxRank)
        {
          
            int Count = child.Childs.Count;

            float maxHeight = startY + Count * (nodeHeight + YSpace);

            return maxHeight;
        }

        #region render


        //绘制世系树
        private void RenderSubTree(SubTree subTree, XGraphics gfx)
        {
            // Draws one precomputed subtree: its titles above the top, then the root's text and
            // its connecting lines. It is skipped when its span, X back by LeftOrRight × Width,
            // lies entirely outside the window; a partial overlap is drawn and left to the frame
            // masks. The test reads PrintingTree.Orientation.
            int renderOrientation = PrintingTree.Config.LeftOrRight;
            double subX2 = subTree.X;
            double subX1 = subTree.X - renderOrientation * subTree.Width;
            //attention: 保证上面的name 没有超过本页， 也要保证pagodatreenode 的数据没有超过本页
            if (PrintingTree.Orientation == ReadingOrientation.Right)
                if (subX2 < CurrentPageX1 || subX1 > CurrentPageX2)
                    return;
            if (PrintingTree.Orientation == ReadingOrientation.Left)
                if (subX1 < CurrentPageX1 || subX2 > CurrentPageX2)
                    return;

            //Render SubTreeTitle

            XFont font = PrintingTree.Config.ViewSetting.PagodaViewSetting.TreeTitleTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);

            XFont cfont = PrintingTree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont;
            // Title text starts half a people-font height right of subTree.X, less half a
            // title-font height, 50 above the subtree's Y.
            XRect bookName3 = new XRect(subTree.X + cfont.Height / 2 - font.Height / 2, subTree.Y - 50, 50, 40);
            if (!string.IsNullOrEmpty(subTree.Title2))
            {
                string bookName5 = TextUtil.ToPortaitString(subTree.Title2);
                tf.DrawString(bookName5, font, XBrushes.Black, bookName3);
                int EXX = Style.TitleStrMargin;
                if (Style.RankCout != 5) EXX = Style.TitleStrMargin;
                // Title2 is drawn first and Title1 is placed TitleStrMargin to its right; when
                // Title2 is empty, Title1 takes its place.
                bookName3.X += EXX;
            }
            if (!string.IsNullOrEmpty(subTree.Title1))
            {
                string bookName4 = TextUtil.ToPortaitString(subTree.Title1);
                tf.DrawString(bookName4, font, XBrushes.Black, bookName3);
            }
            // Text is drawn before lines, both by the node tree itself using the shared
            // configuration.
            subTree.Root.DrawText(gfx, PrintingTree.Config);

            subTree.Root.DrawLine(gfx, PrintingTree.Config);
        }

        //绘制世系树
        private void RenderOrientationSubTree(SubTree subTree, XGraphics gfx)
        {
            // Full-tree-orientation subtrees: draws a label above each rank column, then hands off
            // to the hanging layout. The columns come from RankXRulers, which must already be
            // populated; HangLinglayoutByRank, called at the end, rebuilds them for the next
            // render.
            XFont treeTextFont = PrintingTree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont;

            XTextFormatter tf = new XTextFormatter(gfx);

            //Rank Ruler 
            for (int i = 0; i < subTree.RankXRulers.Count; i++)
            {
                // Labels sit 100 right of each column x and at a fixed y of 200.
                int rulerX = (int)subTree.RankXRulers[i] + 100;
                int rulerY = 200;

                Rectangle courPaginfo = new Rectangle(rulerX, rulerY, 100, 30);


                // The same literal label is drawn in every column, whatever the rank.
                string renduXinx = "第一世";

                tf.DrawString(renduXinx, treeTextFont, XBrushes.Black, courPaginfo);

            }

            HangLinglayoutByRank(subTree, gfx);
        }
        //绘制世系图上的家族世系
        private void RenderFamilySerial(FamilySerial subTree, XGraphics gfx)
        {
            // Draws a family-serial label as portrait text. There is no window test, so it is
            // drawn on every page where its coordinates fall inside the content area after
            // translation.
            XFont treeTextFont = PrintingTree.Config.ViewSetting.PagodaViewSetting.BranchTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);
            // Text starts 130 above the item's vertical middle.
            XRect courPaginfo = new XRect(subTree.X, subTree.Y + subTree.Height / 2 - 130, subTree.Width, subTree.Height);


            string renduXinx = TextUtil.ToPortaitString(subTree.Text);

            tf.DrawString(renduXinx, treeTextFont, XBrushes.Black, courPaginfo);

        }

        /// <summary>
        /// Draws the rank labels of one ruler in a vertical column, one label per rank from
        /// FromRank to ToRank. Detail rulers may add a diaopai box spanning the content height. The
        /// ruler spans ruler.X - Width to ruler.X and is skipped only when it lies wholly outside
        /// the window.
        /// </summary>
        private void RenderRankRuler(RankRuler ruler, XGraphics gfx)
        {


            int diaopaiDrawX = 0;

            int diaopaiWidth = 0;
            XFont diaoPaiFont = PrintingTree.Config.ViewSetting.DetailViewSetting.OushiDiaoPaiTextFont;
            // With a diaopai box the labels move one diaopai-font height plus 20 inward to leave
            // room for it, and right-to-left labels shift back by 5.
            if (ruler.IsDetail && ruler.HasDiaoPai)
            {
                diaopaiWidth = 5;
                diaopaiDrawX = diaoPaiFont.Height + 20;
            }


            double rulerX = ruler.X;
            double rulerRightX = ruler.X - ruler.Width;

            if (rulerX < CurrentPageX1 || rulerRightX > CurrentPageX2) return;
            //Set Draw Canvan
            System.Drawing.Color rankTextColor = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankTextColor;

            bool drawRankBorder = PrintingTree.Config.ViewSetting.PagodaViewSetting.DrawRankBorder;
            bool drawRankBgImage = PrintingTree.Config.ViewSetting.PagodaViewSetting.DrawRankBgImage;
            Image rankBgImage = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankBgImage;
            XRect courPaginfo;
            XPen rulerPen = XPens.Black;


            XPen orientPen = new XPen(XColors.Black, 1.5);
            XBrush rankBrush = new XSolidBrush(System.Drawing.Color.White.ToXColor());
            XBrush orientBrush = XBrushes.Blue;

            YRuler yRuler = new YRuler();
            // Rows are the content height divided by the static Style.RankCout, starting at the
            // title area's bottom. With a 600-high content area and 5 ranks per page each row is
            // 120.
            yRuler.generateYRuler(PageDefine0.ContentTitleArea.Bottom, PageDefine0.ContentArea.Height / Style.RankCout);

            XFont rankTextFont = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
            // Detail rulers switch to the Oushi rank font.
            if (ruler.IsDetail) rankTextFont = PrintingTree.Config.ViewSetting.DetailViewSetting.OushiRankTextFont;

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;


            int index = 0;
            for (int rank = ruler.FromRank; rank <= ruler.ToRank; rank++)
            {
                float top = yRuler.getRuleHeightForRank(rank, ruler.FromRank);

                XTextFormatter tf = new XTextFormatter(gfx);


                string rankX = TextUtil.NumberToChinese(rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;
                // A label box is at least four font heights tall; a six-character label gets six.
                int rankStrLength = 4;
                if (rankX.Length > 4) rankStrLength = rankX.Length;


                // Left-to-right reading places the box right of ruler.X; right-to-left places it
                // one font height left, both offset by the diaopai width.
                if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Left)
                {
                    courPaginfo = new XRect(ruler.X + diaopaiDrawX, top, rankTextFont.Height, rankStrLength * rankTextFont.Height);
                }
                else
                {
                    courPaginfo = new XRect(ruler.X - diaopaiDrawX - rankTextFont.Height + diaopaiWidth, top, rankTextFont.Height, rankStrLength * rankTextFont.Height);
                }


                double rankWidth = rankX.Length * rankTextFont.Height;

               


                // The two TenPagoda book types draw an outlined rounded box and coloured text. All
                // other types draw white text on a black rounded box inside a second outline.
                if (PrintingTree.Config.BookType == FTBookType.TenPagodaRight || PrintingTree.Config.BookType == FTBookType.TenPagodaLeft)
                {
                    //WithFrame

                    System.Drawing.Color rankTextColorT = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankTextColor;

                    XPen rulerPenT = XPens.Black;
                    XBrush rankBrushT = new XSolidBrush(rankTextColorT.ToXColor());


                    if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Left)
                    {
                        courPaginfo = new XRect(ruler.X + diaopaiDrawX, top, rankTextFont.Height, rankStrLength * rankTextFont.Height);
                    }
                    else
                    {
                        courPaginfo = new XRect(ruler.X - diaopaiDrawX - rankTextFont.Height + diaopaiWidth, top, rankTextFont.Height, rankStrLength * rankTextFont.Height);
                    }


                    double rankWidth1 = rankX.Length * rankTextFont.Height;

                    // Centres the text vertically within the box: for a box 80 high and a
                    // 3-character label at font height 20 (60 high), the text starts 10 below the
                    // box top.
                    XRect rankRect = new XRect(courPaginfo.X, courPaginfo.Y + courPaginfo.Height / 2 - rankWidth1 / 2, courPaginfo.Width, rankWidth1);


                    string rankXY = TextUtil.ToPortaitString(rankX);
                    XRect rulerR;
                    // The background image and outline extend 2 points beyond the box on each
                    // side.
                    rulerR = new XRect(courPaginfo.X - 2, (float)(courPaginfo.Y) - 2, courPaginfo.Width + 4, (float)(courPaginfo.Height));


                    if (drawRankBgImage) gfx.DrawImage(rankBgImage, rulerR);

                    if (drawRankBorder) gfx.DrawRoundedRectangle(rulerPen, rulerR, new System.Drawing.Size(12, 12));

                    tf.DrawString(rankXY, rankTextFont, rankBrushT, rankRect, XStringFormats.TopLeft);
                }
                else
                {

                    if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Left)
                    {
                        // Left-to-right labels are pushed right of the computed box: 19 for text,
                        // 15 for the filled box and 10 for the outline, so the two rounded shapes
                        // nest around the text.
                        XRect rankRect = new XRect(courPaginfo.X + 19, courPaginfo.Y + courPaginfo.Height / 2 - rankWidth / 2, courPaginfo.Width, rankWidth);

                        XRect rulerR = new XRect(courPaginfo.X + 15, courPaginfo.Y - 2, courPaginfo.Width + 4, courPaginfo.Height + 6);

                        XRect rulerR2 = new XRect(courPaginfo.X + 10, courPaginfo.Y - 7 , courPaginfo.Width + 14, courPaginfo.Height + 16);
                        
                        string rankXY = TextUtil.ToPortaitString(rankX);

                        if (drawRankBgImage) gfx.DrawImage(rankBgImage, rulerR);

                        if (drawRankBorder)
                        {
                            gfx.DrawRoundedRectangle(XBrushes.Black, rulerR, new System.Drawing.Size(12, 12));
                            gfx.DrawRoundedRectangle(rulerPen, rulerR2, new System.Drawing.Size(12, 12));

                        }



                        tf.DrawString(rankXY, rankTextFont, rankBrush, rankRect, XStringFormats.TopLeft);



                        index++;
                    }
                    else
                    {
                        //右面世代
                        XRect rankRect = new XRect(courPaginfo.X - 3, courPaginfo.Y + courPaginfo.Height / 2 - rankWidth / 2, courPaginfo.Width, rankWidth);

                        // Right-to-left labels mirror this to the left: 7 for the filled box and
                        // 12 for the outline.
                        XRect rulerR = new XRect(courPaginfo.X - 7, courPaginfo.Y - 2, courPaginfo.Width + 4, courPaginfo.Height + 6);

                        XRect rulerR2 = new XRect(courPaginfo.X - 12, courPaginfo.Y - 7, courPaginfo.Width + 14, courPaginfo.Height + 16);

                        string rankXY = TextUtil.ToPortaitString(rankX);

                        if (drawRankBgImage) gfx.DrawImage(rankBgImage, rulerR);

                        if (drawRankBorder)
                        {

                            gfx.DrawRoundedRectangle(XBrushes.Black, rulerR, new System.Drawing.Size(12, 12));

                            gfx.DrawRoundedRectangle(rulerPen, rulerR2, new System.Drawing.Size(12, 12));
                        }






                        tf.DrawString(rankXY, rankTextFont, rankBrush, rankRect, XStringFormats.TopLeft);



                        index++;


                    }
                }
            }
            // Remembered for RenderRankInFrame on later pages.
            _lastRankRuler = ruler;

            // The diaopai box is drawn after the labels, as a full content-height column beside
            // the ruler, with its text vertically centred.
            if (ruler.HasDiaoPai && ruler.IsDetail)
            {
                XRect diaopaiOuterRect;

                string diaopaiStr = TextUtil.ToPortaitString(ruler.DiaoPaiInfo);

                double diaopaiHeight = diaoPaiFont.Height * ruler.DiaoPaiInfo.Length;




                if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Left)
                {
                    diaopaiOuterRect = new XRect(ruler.X, PageDefine0.ContentTitleArea.Bottom, diaopaiDrawX - 10, PageDefine0.ContentArea.Height);
                }
                else
                {
                    // Right-to-left reading puts the box to the left of ruler.X, mirroring the
                    // 5-point inward shift applied to the labels.
                    diaopaiOuterRect = new XRect(ruler.X - diaopaiDrawX + 10 + 5, PageDefine0.ContentTitleArea.Bottom, diaopaiDrawX - 10, PageDefine0.ContentArea.Height);
                }

                //居左偏移
                double textLeftOffset = diaopaiOuterRect.Top + diaopaiOuterRect.Height / 2 - diaopaiHeight / 2;

                // The text column starts 5 inside the box, vertically centred the same way as in
                // the hanging ruler.
                XRect diaopaiInnerRect = new XRect(diaopaiOuterRect.X + 5, textLeftOffset, diaopaiDrawX, diaopaiHeight);

                XTextFormatter tf = new XTextFormatter(gfx);

                gfx.DrawRectangle(XPens.Black, XBrushes.White, diaopaiOuterRect);
                tf.DrawString(diaopaiStr,
                    diaoPaiFont,
                    System.Drawing.Brushes.Black, diaopaiInnerRect);







            }
        }
        //绘制世系排序，即世数
        private RankRuler _lastRankRuler = null;

        private void RenderRankInFrame(XGraphics gfx, double rulerX)
        {

            // A3 pages never get rank labels in the frame.
            if (Style.PageSize == PageSize.A3) return;

            // Detail pages return here unless the book's detail type is Oushi; diagram pages
            // always continue.
            if (!(CurrentPageIndex < PrintingTree.DetailStartAtIndex) && PrintingTree.Config.DetailTreeType != DetailTreeType.Oushi) return;

            if (_lastRankRuler != null)
            {
                // Only a ruler remembered from an earlier page qualifies.
                if (_lastRankRuler.PageIndex < CurrentPageIndex)
                {

                    RankRuler ruler = _lastRankRuler;

                    YRuler yRuler = new YRuler();
                    yRuler.generateYRuler(PageDefine0.ContentTitleArea.Bottom, PageDefine0.ContentArea.Height / Style.RankCout);
                    XFont rankTextFont = PrintingTree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
                }
            }


        }


        /// <summary>
        /// Chooses the Sushi rank-ruler style from the configured SushiDetailType; any other value
        /// draws nothing.
        /// </summary>
        private void RenderSushiRankRuler(SuShiDetailRankRuler ruler, XGraphics gfx)
        {
            SushiDetailType type = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiDetailType;

            if (type == SushiDetailType.Classic)
            {
                RenderSushiRankRulerClassic(ruler, gfx);
            }
            else if (type == SushiDetailType.Classic2)
            {
                RenderSushiRankRulerClassic2(ruler, gfx);
            }
            else if (type == SushiDetailType.PhotoMode)
            {
                RenderSushiRankRulerPhoto(ruler, gfx);
            }
            else if (type == SushiDetailType.ClassicRankAtPeopleRow)
            {
                RenderSushiRankRulerAtPeopleRow(ruler, gfx);
            }
            else if (type == SushiDetailType.ClassicWithBranchName)
            {
                RenderSushiRankRulerWithBranchName(ruler, gfx);
            }

        }
        /// <summary>
        /// Draws the rank label inside the Sushi name row, boxed at the ruler's left edge. When the
        /// ruler has a diaopai, its text goes below the name area with a vertical line on the
        /// column's right edge. The window test matches the other rulers.
        /// </summary>
        private void RenderSushiRankRulerAtPeopleRow(SuShiDetailRankRuler ruler, XGraphics gfx)
        {
            double rulerX = ruler.X;
            double rulerRightX = ruler.X - ruler.Width;

            if (rulerX < CurrentPageX1 || rulerRightX > CurrentPageX2) return;

            XRect courPaginfo, courPaginfo2;
            XPen rulerPen = XPens.Black;
            XBrush rankBrush = XBrushes.Blue;

            XFont diaoPaiFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiDiaoPaiTextFont;
           

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;
            XFont rankTextFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiRankTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);
            string rankX = TextUtil.NumberToChinese(ruler.Rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;

            double rankWidth1 = rankX.Length * rankTextFont.Height;

            // The box is one rank-font height wide and the name-area height less 10, starting 5
            // below the area top.
            courPaginfo = new XRect(ruler.X - ruler.Width,
                   PageDefine0.SushiContentNameArea.Top + 5, rankTextFont.Height,
               PageDefine0.SushiContentNameArea.Height - 10);


            // Centres the label text vertically in the box, using one font height per character.
            XRect rankRect = new XRect(courPaginfo.X, courPaginfo.Y + courPaginfo.Height / 2 - rankWidth1 / 2, courPaginfo.Width, rankWidth1);

            if (ruler.HasDiaoPai)
            {
                // The diaopai column spans from the name area's bottom to the bottom of the
                // content area.
                var diaoPaiRect = new XRect(ruler.X - ruler.Width, PageDefine0.SushiContentNameArea.Bottom, ruler.Width, PageDefine0.ContentArea.Height - PageDefine0.SushiContentNameArea.Height);

                // Two leading spaces push the diaopai text down by two glyphs and are counted in
                // its height.
                var diaoPaiStrHeight = ("  " + ruler.DiaoPaiInfo).Length * diaoPaiFont.Height;

                var innerDiaoPaiStrRect = new XRect(diaoPaiRect.X, diaoPaiRect.Top, ruler.Width, diaoPaiStrHeight);

                var diaopaiString = TextUtil.ToPortaitString("  " + ruler.DiaoPaiInfo);

                tf.DrawString(diaopaiString, diaoPaiFont, System.Drawing.Brushes.Black, innerDiaoPaiStrRect);

                //先画调牌区序列名
                gfx.DrawLine(System.Drawing.Pens.Black, diaoPaiRect.Right, diaoPaiRect.Top, diaoPaiRect.Right, diaoPaiRect.Bottom);

            }


            string rankXY = TextUtil.ToPortaitString(rankX);



            tf.DrawString(rankXY, rankTextFont, XBrushes.Black, rankRect, XStringFormats.TopLeft);

            gfx.DrawRectangle(XPens.Black, courPaginfo);



        }
        private void RenderSushiRankRulerClassic(SuShiDetailRankRuler ruler, XGraphics gfx)
        {

            double rulerX = ruler.X;
            double rulerRightX = ruler.X - ruler.Width;

            if (rulerX < CurrentPageX1 || rulerRightX > CurrentPageX2) return;

            XRect courPaginfo, courPaginfo2;
            XPen rulerPen = XPens.Black;
            XBrush rankBrush = XBrushes.Blue;

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;
            XFont rankTextFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiRankTextFont;
            courPaginfo2 = new XRect(ruler.X - PrintingTree.Config.LeftOrRight * 0.5f - ruler.Width,
                PageDefine0.ContentTitleArea.Top,
                ruler.Width, PageDefine0.ContentTitleArea.Height + PageDefine0.ContentArea.Height - 1);

            // Whites out the ruler's column over title and content, shifted half a point by
            // LeftOrRight, before drawing the label, so detail content drawn earlier under it is
            // erased.
            gfx.DrawRectangle(XPens.White, XBrushes.White, courPaginfo2);

            //SetToCenter  Y coord
            //y=y+ (height - rangwidth)/2

            courPaginfo = new XRect(ruler.X - ruler.Width,
                ruler.Y + PageDefine0.ContentArea.Height / 2 - 200,
                ruler.Width, Model.PagodaTreeNode.HEIGHT);


            XTextFormatter tf = new XTextFormatter(gfx);
            string rankX = TextUtil.NumberToChinese(ruler.Rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;

            string rankXY = TextUtil.ToPortaitString(rankX);
            // The label is placed 200 above the vertical middle of the content, measured from
            // ruler.Y.
            tf.DrawString(rankXY, rankTextFont, XBrushes.Black, courPaginfo, XStringFormats.TopLeft);

            // Vertical lines at both edges of the column run from PageDefine1's title top to
            // PageDefine0's content bottom.
            gfx.DrawLine(rulerPen, new PointF((float)ruler.X - (float)ruler.Width, PageDefine1.ContentTitleArea.Top), new PointF((float)ruler.X - (float)ruler.Width, PageDefine0.ContentArea.Bottom));

            gfx.DrawLine(rulerPen, new PointF((float)ruler.X, PageDefine1.ContentTitleArea.Top), new PointF((float)ruler.X, PageDefine0.ContentArea.Bottom));

        }
        private void RenderSushiRankRulerClassic2(SuShiDetailRankRuler ruler, XGraphics gfx)
        {

            double rulerX = ruler.X;
            double rulerRightX = ruler.X - ruler.Width;

            if (rulerX < CurrentPageX1 || rulerRightX > CurrentPageX2) return;

            string sushiDetailInfoTemplate = "{0}祖{1}公之下派";

            XRect courPaginfo, courPaginfo2;
            XPen rulerPen = XPens.Black;
            XBrush rankBrush = XBrushes.Blue;
            XFont ganeratorNameFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;
            XFont rankTextFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiRankTextFont;

            // The rank label sits one rank-font height left of ruler.X, starting at the content's
            // vertical middle.
            courPaginfo = new XRect(ruler.X - rankTextFont.Height,
                ruler.Y + PageDefine0.ContentArea.Height / 2 ,
                ruler.Width, Model.PagodaTreeNode.HEIGHT);


            XTextFormatter tf = new XTextFormatter(gfx);
            string rankX = TextUtil.NumberToChinese(ruler.Rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;

            string rankXY = TextUtil.ToPortaitString(rankX);
            tf.DrawString(rankXY, rankTextFont, XBrushes.Black, courPaginfo, XStringFormats.TopLeft);

            // The branch sentence is placed one people-font height further left, starting a third
            // of the way down the content.
            courPaginfo.X = ruler.X - ganeratorNameFont.Height - rankTextFont.Height;
            courPaginfo.Y = ruler.Y + PageDefine0.ContentArea.Height / 3;

            // The template's two placeholders take GrandBranchName and BranchName, with "?" for
            // either when it is null.
            string orginazerInfo = string.Format(
                sushiDetailInfoTemplate, ruler.GrandBranchName?? "?", ruler.BranchName??"?");

            string orginazerInfo2 = TextUtil.ToPortaitString(orginazerInfo);

            tf.DrawString(orginazerInfo2, ganeratorNameFont, XBrushes.Black, courPaginfo, XStringFormats.TopLeft);



            // Only one line is drawn, at ruler.X, from the name area's bottom to the content
            // bottom.
            gfx.DrawLine(rulerPen, new PointF((float)ruler.X, PageDefine1.SushiContentNameArea.Bottom), new PointF((float)ruler.X, PageDefine0.ContentArea.Bottom));

        }
        private void RenderSushiRankRulerWithBranchName(SuShiDetailRankRuler ruler, XGraphics gfx)
        {


            double rulerX = ruler.X;
            double rulerRightX = ruler.X - ruler.Width;

            if (rulerX < CurrentPageX1 || rulerRightX > CurrentPageX2) return;

            // The two templates differ only in the character that follows {0}.
            string orgnizerInfoT1 =   "{0}公之下派  {1}";
            string orgnizerInfoT2 =   "{0}之下派  {1}";

            XRect courPaginfo, courPaginfo2;
            XPen rulerPen = XPens.Black;
            XBrush rankBrush = XBrushes.Blue;

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;
            XFont rankTextFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiRankTextFont;
            // Whites out the ruler column before drawing, as in the classic style.
            courPaginfo2 = new XRect(ruler.X - PrintingTree.Config.LeftOrRight * 0.5f - ruler.Width,
                PageDefine0.ContentTitleArea.Top,
                ruler.Width, PageDefine0.ContentTitleArea.Height + PageDefine0.ContentArea.Height - 1);

            gfx.DrawRectangle(XPens.White, XBrushes.White, courPaginfo2);

            //SetToCenter  Y coord
            //y=y+ (height - rangwidth)/2

            courPaginfo = new XRect(ruler.X - ruler.Width,
                ruler.Y + PageDefine0.ContentArea.Height / 3,
                ruler.Width, Model.PagodaTreeNode.HEIGHT);


            XTextFormatter tf = new XTextFormatter(gfx);

            string rankX = TextUtil.NumberToChinese(ruler.Rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;

            // The sentence fills BranchName, or an empty string when it is null, and then the rank
            // label.
            var orginazerInfo = string.Format(orgnizerInfoT1, ruler.BranchName ?? "", rankX);
            // When BranchName already contains the character the first template adds after {0},
            // the second template is used so that character is not repeated.
            if ((ruler.BranchName ?? "").Contains("公")) {
                 orginazerInfo = string.Format(orgnizerInfoT2, ruler.BranchName ?? "", rankX);
            }

            string orginazerInfo2 = TextUtil.ToPortaitString(orginazerInfo);

            tf.DrawString(orginazerInfo2, rankTextFont, XBrushes.Black, courPaginfo, XStringFormats.TopLeft);

            // Vertical lines bound the column on both edges, as in the classic style.
            gfx.DrawLine(rulerPen, new PointF((float)ruler.X - (float)ruler.Width, PageDefine1.ContentTitleArea.Top), new PointF((float)ruler.X - (float)ruler.Width, PageDefine0.ContentArea.Bottom));

            gfx.DrawLine(rulerPen, new PointF((float)ruler.X, PageDefine1.ContentTitleArea.Top), new PointF((float)ruler.X, PageDefine0.ContentArea.Bottom));

        }

        private void RenderSushiRankRulerPhoto(SuShiDetailRankRuler ruler, XGraphics gfx)
        {
            double rulerX = ruler.X;
            double rulerRightX = ruler.X - ruler.Width;

            if (rulerX < CurrentPageX1 || rulerRightX > CurrentPageX2) return;

            XRect rankRect, rulerRect;
            XPen rulerPen = XPens.Black;
            XBrush rankBrush = XBrushes.Blue;

            string peroidName = PrintingTree.Config.DomainSetting.FTPeriodName;
            XFont rankTextFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiRankTextFont;


            //SetToCenter  Y coord
            //y=y+ (height - rangwidth)/2

            rankRect = new XRect(ruler.X - 80,
                PageDefine0.SushiPhotoRankArea.Top + PageDefine0.SushiPhotoRankArea.Height / 3,
                100, Model.PagodaTreeNode.HEIGHT);


            XTextFormatter tf = new XTextFormatter(gfx);

            string rankX = TextUtil.NumberToChinese(ruler.Rank, PrintingTree.Config.DomainSetting.PeroidDict) + peroidName;



            // The rank label is drawn as ordinary horizontal text, 80 left of ruler.X, a third of
            // the way down the photo rank area.
            tf.DrawString(rankX, rankTextFont, XBrushes.Black, rankRect, XStringFormats.TopLeft);

            double drawX = ruler.X;
            double drawXX2 = CurrentPageX2;
            double Xrender = drawXX2 - drawX;

            // The separator is skipped near the window's right end: with CurrentPageX2 5000 and
            // ruler.X 4980 the gap is 20, so no line is drawn.
            if (Xrender > 30)
            {
                gfx.DrawLine(rulerPen, new PointF((float)ruler.X - 5, PageDefine1.SushiPhotoRankArea.Top), new PointF((float)ruler.X - 5, PageDefine0.SushiPhotoRankArea.Bottom));
            }

        }

        private void RenderSushiTitleLine(XGraphics gfx)
        {
            SushiDetailType type = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiDetailType;

            // All four classic styles share the two-line title grid; PhotoMode draws four lines,
            // and other types draw none.
            if (
                type == SushiDetailType.Classic
                || type == SushiDetailType.ClassicRankAtPeopleRow
                || type == SushiDetailType.ClassicWithBranchName
                || type == SushiDetailType.Classic2
                )
            {
                RenderSushiTitleLineClassic(gfx);
            }
            else if (type == SushiDetailType.PhotoMode)
            {
                RenderSushiTitleLinePhoto(gfx);
            }
        }
        private void RenderSushiTitleLineClassic(XGraphics gfx)
        {
            if (!(PrintingTree.Config.DetailTreeType == DetailTreeType.Sushi)) return;

            double x1;
            double x2;

            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                // Right-to-left: lines run from the detail section's start back to two page widths
                // beyond EndX. With StartX 5000, detail start 10, width 400 and EndX 200 they run
                // from 1000 to -600.
                x1 = PrintingTree.StartX - PrintingTree.DetailStartAtIndex * PageDefine0.ContentArea.Width;
                x2 = PrintingTree.EndX - PageDefine0.ContentArea.Width * 2;
            }
            else
            {
                // Left-to-right: lines run from the detail section's start to one page width past
                // EndX.
                x1 = PageDefine0.ContentArea.Width * PrintingTree.DetailStartAtIndex;
                x2 = PrintingTree.EndX + PageDefine0.ContentArea.Width;
            }

            // One line under the title area and one under the name area.
            gfx.DrawLine(System.Drawing.Pens.Black, new PointF((float)x1, PageDefine0.ContentTitleArea.Bottom), new PointF((float)x2, PageDefine0.ContentTitleArea.Bottom));

            gfx.DrawLine(System.Drawing.Pens.Black, new PointF((float)x1, PageDefine0.SushiContentNameArea.Bottom), new PointF((float)x2, PageDefine0.SushiContentNameArea.Bottom));
        }

        private void RenderSushiTitleLinePhoto(XGraphics gfx)
        {
            if (!(PrintingTree.Config.DetailTreeType == DetailTreeType.Sushi)) return;

            double x1;
            double x2;

            if (PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                x1 = PrintingTree.StartX - PrintingTree.DetailStartAtIndex * PageDefine0.ContentArea.Width;
                // The photo grid extends only one page width past EndX in both directions.
                x2 = PrintingTree.EndX - PageDefine0.ContentArea.Width;
            }
            else
            {
                x1 = PageDefine0.ContentArea.Width * PrintingTree.DetailStartAtIndex;
                x2 = PrintingTree.EndX + PageDefine0.ContentArea.Width;
            }
            // Four horizontal lines separate the rank, photo, title and name rows.
            gfx.DrawLine(System.Drawing.Pens.Black, new PointF((float)x1, PageDefine0.SushiPhotoRankArea.Bottom), new PointF((float)x2, PageDefine0.SushiPhotoRankArea.Bottom));

            gfx.DrawLine(System.Drawing.Pens.Black, new PointF((float)x1, PageDefine0.SushiPhotoPhotoArea.Bottom), new PointF((float)x2, PageDefine0.SushiPhotoPhotoArea.Bottom));

            gfx.DrawLine(System.Drawing.Pens.Black, new PointF((float)x1, PageDefine0.SushiPhotoTitleArea.Bottom), new PointF((float)x2, PageDefine0.SushiPhotoTitleArea.Bottom));

            gfx.DrawLine(System.Drawing.Pens.Black, new PointF((float)x1, PageDefine0.SushiPhotoNameArea.Bottom), new PointF((float)x2, PageDefine0.SushiPhotoNameArea.Bottom));


        }


        //绘制跨世系支数
        private void RenderDetailTree(SubDetailTree detailTree, XGraphics gfx)
        {

            // Draws one Oushi detail subtree with the same window test and title placement as
            // RenderSubTree, except that Title2 is always drawn. The root then draws its detail
            // text, and its connecting lines only in WithNodeLine mode. In that mode
            // RenderDetailLine skips the row lines, so exactly one of the two line styles appears.
            int renderOrientation = PrintingTree.Config.LeftOrRight;
            double subX2 = detailTree.X;
            double subX1 = detailTree.X - renderOrientation * detailTree.Width;
            //attention: 保证上面的name 没有超过本页， 也要保证pagodatreenode 的数据没有超过本页
            if (PrintingTree.Orientation == ReadingOrientation.Right)
                if (subX2 < CurrentPageX1 || subX1 > CurrentPageX2)
                    return;
            if (PrintingTree.Orientation == ReadingOrientation.Left)
                if (subX1 < CurrentPageX1 || subX2 > CurrentPageX2)
                    return;

            //Render SubTreeTitle

            XFont font = PrintingTree.Config.ViewSetting.PagodaViewSetting.TreeTitleTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);

            XFont cfont = PrintingTree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont;

            // Titles start a third of a people-font height right of X, less half a title-font
            // height.
            XRect bookName3 = new XRect(detailTree.X + cfont.Height / 3 - font.Height / 2, detailTree.Y - 50, 50, 40);

            string bookName5 = TextUtil.ToPortaitString(detailTree.Title2);
            tf.DrawString(bookName5, font, XBrushes.Black, bookName3);
            bookName3.X += Style.TitleStrMargin;

            if (!string.IsNullOrEmpty(detailTree.Title1))
            {
                string bookName4 = TextUtil.ToPortaitString(detailTree.Title1);
                tf.DrawString(bookName4, font, XBrushes.Black, bookName3);
            }

            detailTree.Root.DrawDetailText(gfx, PrintingTree.Config);
            if (Model.Style.oushiDetailTypoe==OushiDetailType.WithNodeLine)
                detailTree.Root.DrawDetailLine(gfx, PrintingTree.Config);
        }
        private void RenderSushiDetailTree(SubDetailTree detailTree, XGraphics gfx)
        {
            SushiDetailType type = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiDetailType;


            // Classic, ClassicWithBranchName and Classic2 share one detail-tree renderer and
            // differ only in their rank rulers; other types draw nothing.
            if (type == SushiDetailType.Classic || type == SushiDetailType.ClassicWithBranchName || type == SushiDetailType.Classic2)
            {
                RenderSushiDetailTreeClassic(detailTree, gfx);
            }
            else if (type == SushiDetailType.PhotoMode)
            {
                RenderSushiDetailTreePhoto(detailTree, gfx);
            }
            else if (type == SushiDetailType.ClassicRankAtPeopleRow)
            {
                RenderSushiDetailTreeRankAtPeopleRow(detailTree, gfx);
            }
        }
        /// <summary>
        /// Draws a Sushi detail subtree whose rank sits in the people row. The window test uses a
        /// span of X - Width to X with no direction factor.
        /// </summary>
        private void RenderSushiDetailTreeRankAtPeopleRow(SubDetailTree detailTree, XGraphics gfx)
        {
            double subX2 = detailTree.X;
            double subX1 = detailTree.X - detailTree.Width;
            if (subX2 < CurrentPageX1 || subX1 > CurrentPageX2) return;


            XFont font = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiTitleTextFont;
            XFont cFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);

            // Titles run right to left: Title1 starts one title-font height plus 4 left of X, and
            // Title2 moves TitleStrMargin further left.
            XRect bookName3 = new XRect(detailTree.X - font.Height - 4, detailTree.Y - 50, 50, 40);
            if (!string.IsNullOrEmpty(detailTree.Title1))
            {
                string bookName4 = TextUtil.ToPortaitString(detailTree.Title1);
                tf.DrawString(bookName4, font, XBrushes.Black, bookName3, XStringFormats.TopLeft);
                bookName3.X -= Style.TitleStrMargin;
            }
            if (!string.IsNullOrEmpty(detailTree.Title2))
            {
                string bookName5 = TextUtil.ToPortaitString(detailTree.Title2);
                tf.DrawString(bookName5, font, XBrushes.Black, bookName3, XStringFormats.TopLeft);
            }
            // The name row is passed as the name area's top and bottom, each moved down by 5.
            detailTree.Root.DrawSushiDetailText(gfx, PrintingTree.StartX, PageDefine0.ContentArea.Width,
                PageDefine0.SushiContentNameArea.Top + 5, PageDefine0.SushiContentNameArea.Bottom + 5, PrintingTree.Config);

            //判断是否需要绘制分割线，如果需要切分则不绘制

            bool hasSplitByLine = SplitUtil.HasSplitByLineRightSingle(PrintingTree.StartX, PageDefine0.ContentArea.Width, detailTree.X, cFont.Height);

            // The separator at X is drawn only when SplitUtil reports it does not fall on a page
            // split.
            if (hasSplitByLine == false) gfx.DrawLine(System.Drawing.Pens.Black, detailTree.X, PageDefine0.SushiContentNameArea.Bottom, detailTree.X, PageDefine0.ContentArea.Bottom);



        }
        /// <summary>
        /// Draws a classic Sushi detail subtree: right-to-left titles, an optional vertical
        /// separator and the root's text in the name row. The separator is left out after a rank
        /// ruler (AfterRank) or when SplitUtil places it on a page split.
        /// </summary>
        private void RenderSushiDetailTreeClassic(SubDetailTree detailTree, XGraphics gfx)
        {
            double subX2 = detailTree.X;
            double subX1 = detailTree.X - detailTree.Width;
            if (subX2 < CurrentPageX1 || subX1 > CurrentPageX2) return;


            XFont font = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiTitleTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);

            XRect bookName3 = new XRect(detailTree.X - font.Height - 4, detailTree.Y - 50, 50, 40);
            if (!string.IsNullOrEmpty(detailTree.Title1))
            {
                string bookName4 = TextUtil.ToPortaitString(detailTree.Title1);
                tf.DrawString(bookName4, font, XBrushes.Black, bookName3, XStringFormats.TopLeft);
                bookName3.X -= Style.TitleStrMargin;
            }
            if (!string.IsNullOrEmpty(detailTree.Title2))
            {
                string bookName5 = TextUtil.ToPortaitString(detailTree.Title2);
                tf.DrawString(bookName5, font, XBrushes.Black, bookName3, XStringFormats.TopLeft);
            }


            XFont cFont = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;
            if (PrintingTree.Orientation == ReadingOrientation.Right)
            {
                //判断是否需要绘制分割线，如果需要切分则不绘制

                bool hasSplitByLine = SplitUtil.HasSplitByLineRightSingle2(PrintingTree.StartX, PageDefine0.ContentArea.Width, detailTree.X, cFont.Height);

                // Right-to-left separators run from the title top to the content bottom at X.
                if (detailTree.AfterRank == false && hasSplitByLine == false) gfx.DrawLine(XPens.Black, new System.Drawing.PointF((float)detailTree.X, PageDefine0.ContentTitleArea.Y), new PointF((float)detailTree.X, PageDefine0.ContentArea.Bottom));

                detailTree.Root.DrawSushiDetailText(gfx, PrintingTree.StartX, PageDefine0.ContentArea.Width,
                PageDefine0.SushiContentNameArea.Top + 5, PageDefine0.SushiContentNameArea.Bottom + 5, PrintingTree.Config);
            }
            else
            {
                //判断是否需要绘制分割线，如果需要切分则不绘制
                bool hasSplitByLine = SplitUtil.HasSplitByLineLeftSingle2(PageDefine0.ContentArea.Width, detailTree.X, cFont.Height);

                // Left-to-right separators are drawn 35 points left of X and use the left-reading
                // split test.
                if (detailTree.AfterRank == false && hasSplitByLine == false) gfx.DrawLine(XPens.Black, new System.Drawing.PointF((float)detailTree.X - 35, PageDefine0.ContentTitleArea.Y), new System.Drawing.PointF((float)detailTree.X - 35, PageDefine0.ContentArea.Bottom));

                detailTree.Root.DrawSushiDetailText(gfx, PrintingTree.StartX, PageDefine0.ContentArea.Width,
               PageDefine0.SushiContentNameArea.Top + 5, PageDefine0.SushiContentNameArea.Bottom + 5, PrintingTree.Config);
            }


        }
        private void RenderSushiDetailTreePhoto(SubDetailTree detailTree, XGraphics gfx)
        {
            // Draws a photo-mode Sushi detail subtree: titles, a separator, a head image and the
            // root's text in the photo name row.
            double subX2 = detailTree.X;
            double subX1 = detailTree.X - detailTree.Width;
            if (subX2 < CurrentPageX1 || subX1 > CurrentPageX2) return;

            XFont font = PrintingTree.Config.ViewSetting.DetailViewSetting.SushiTitleTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);

            float height = PageDefine0.SushiPhotoTitleArea.Bottom - 50;
            // Titles sit 50 above the photo title area's bottom, one font height plus 4 left of X.
            XRect bookName3 = new XRect(detailTree.X - font.Height - 4, height, 50, 40);


            if (!string.IsNullOrEmpty(detailTree.Title1))
            {
                string bookName4 = TextUtil.ToPortaitString(detailTree.Title1);
                tf.DrawString(bookName4, font, XBrushes.Black, bookName3, XStringFormats.TopLeft);
                bookName3.X -= Style.TitleStrMargin;
            }
            if (!string.IsNullOrEmpty(detailTree.Title2))
            {
                string bookName5 = TextUtil.ToPortaitString(detailTree.Title2);
                tf.DrawString(bookName5, font, XBrushes.Black, bookName3, XStringFormats.TopLeft);
            }

            double drawX = detailTree.X;
            double drawXX1 = CurrentPageIndex;
            double drawXX2 = CurrentPageX1;
            double drawXX = CurrentPageX2;
            double Xrender = drawXX - drawX;

            // The separator is drawn only when X is more than 40 left of the window's right end.
            if (Xrender > 40)
            {
                gfx.DrawLine(XPens.Black, new System.Drawing.PointF((float)detailTree.X, PageDefine0.SushiPhotoRankArea.Bottom), new PointF((float)detailTree.X, PageDefine0.ContentArea.Bottom));
            }

                string imgid = detailTree.Root.Pid.ToString();
            // Without an image path in Note4, the root's own HeadImg is drawn for Gender.Mail
            // roots. Other roots get a fixed image loaded from a path relative to the working
            // directory, and only when HeadImg is non-null.
            if (detailTree.Root.Note4 == null || detailTree.Root.Note4 == string.Empty || detailTree.Root.Note4 == "")
            {
                if (detailTree.Root.Sex == Gender.Mail)
                {
                    if (detailTree.Root.HeadImg != null)
                    gfx.DrawImage(detailTree.Root.HeadImg, (float)detailTree.X - 60, PageDefine0.SushiPhotoPhotoArea.Top + 2, 58, 65);
                }
                else
                {
                    if (detailTree.Root.HeadImg != null)
                    gfx.DrawImage(Image.FromFile("./Resource/headwoman.png"), (float)detailTree.X - 60, PageDefine0.SushiPhotoPhotoArea.Top + 2, 58, 65);
                }
            }
            else
            {
                // With a path in Note4, the file is loaded into HeadImg on every render and then
                // drawn in the same 58 × 65 slot, 60 left of X.
                detailTree.Root.HeadImg = System.Drawing.Image.FromFile(detailTree.Root.Note4.ToString());
              gfx.DrawImage(detailTree.Root.HeadImg, (float)detailTree.X - 60, PageDefine0.SushiPhotoPhotoArea.Top + 2, 58, 65);
            }

            detailTree.Root.DrawSushiDetailText(gfx, PrintingTree.StartX, PageDefine0.ContentArea.Width,
                PageDefine0.SushiPhotoNameArea.Top + 5, PageDefine0.SushiPhotoNameArea.Bottom + 5, PrintingTree.Config);


        }
        #endregion
        #endregion
    }
}
