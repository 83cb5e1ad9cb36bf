/*
 * Draws a family tree that has already been laid out as a HanglingLineTree onto PdfSharp
 * XGraphics, either one book page at a time or as one tall bitmap saved as PNG strips. For a page,
 * Render builds the shared XRuler. RenderForA4 then sets the vertical window
 * CurrentPageY1..CurrentPageY2 for CurrentPageIndex and shifts the tree into the content area.
 * RenderFamilyTree hands each item, by type, to a renderer that skips items outside the window.
 * The frame, book-name column and page number are drawn last, on top. PrintingTree, PageDefine0
 * and PageDefine1 must be assigned before any rendering.
 */
using System;
using AncestryExporter.Model;
using PdfSharp.Drawing;
using System.Diagnostics;
using PdfSharp.Drawing.Layout;
using System.Drawing;
using System.IO;
using AncestryExporter.Bll;
using AncestryExporter.Configration;
using AncestryExporter.Model.Tree;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using PdfSharp;
using AncestryExporter.Util;

namespace AncestryExporter.UI.Preview
{
    /// <summary>
    /// Each render call overwrites the per-page fields: the window, the page index and the ruler.
    /// Pages must therefore be drawn one after another on one instance, with CurrentPageIndex set
    /// before each call.
    /// </summary>
    internal class HanglingLineRenderer : IRenderer
    {
        /// <summary>
        /// The tree whose items carry absolute layout coordinates. Every renderer reads its Config,
        /// TreeItems and name fields.
        /// </summary>
        public HanglingLineTree PrintingTree { get; set; }

        /// <summary>
        /// Column grid for generation ranks, built from RankCountInPage in Render or
        /// RenderForSinglePage. RenderXRulerItem and RenderLBTBTitle call into it, so one of those
        /// entry points must have run first or they hit a null ruler.
        /// </summary>
        XRuler _xRuler { get; set; }

        /// <summary>
        /// The setter converts with 'as'. Assigning a tree that is not a HanglingLineTree leaves
        /// PrintingTree null, and the next render then fails on its first Config access.
        /// </summary>
        public AncestryExporter.Model.Tree.Tree FTTree {
            get { return PrintingTree; }
            set { PrintingTree = value as HanglingLineTree; }
        }

        /// <summary>
        /// Zero-based page number. Its parity selects the page layout, and it drives both the
        /// vertical window and the printed page number.
        /// </summary>
        public int CurrentPageIndex { get; set; }

        /// <summary>
        /// Vertical window of the current page, in tree coordinates. Item renderers skip anything
        /// whose vertical extent lies wholly outside it; RenderForSinglePage widens it to the full
        /// double range.
        /// </summary>
        double CurrentPageY2 = 0;
        double CurrentPageY1 = 0;
        double CurrentPageX2 = 0;
        double CurrentPageX1 = 0;

        /// <summary>
        /// Layout for even-indexed pages (index 0, 2, ...). Many widths and the page-number
        /// position also read it on odd pages.
        /// </summary>
        public PageDefine PageDefine0 { get; set; }
        /// <summary>
        /// Layout for odd-indexed pages. It is used for the frame, for GetTrans and for some
        /// horizontal offsets.
        /// </summary>
        public PageDefine PageDefine1 { get; set; }

        Bitmap cacheBitmap = null;
        RankRuler _lastRankRuler;
        public bool IsPreview { get; set; }

        public HanglingLineRenderer()
        {
        }

        #region Export Images

        public string ExportHanglinSinglePNG()
        {
            return string.Empty;
        }

        /// <summary>
        /// Renders the whole tree into one bitmap and writes it out as PNG strips, then opens
        /// Explorer with the last strip selected. No page frame, watermark or page translation is
        /// applied.
        /// </summary>
        public void ExportSinglePNG() {
            CurrentPageIndex = 0;

            XSize pageSize = PageSizeConverter.ToSize(PageSize.A0);
            XSize imageSize = new XSize(PrintingTree.TreeWidth + 100, pageSize.Height * 1.5);

            pageSize = PageSizeConverter.ToSize(PageSize.A0);

            // These lines replace the size set just above, which came from TreeWidth. For example,
            // 40 ranks and 12 pages give a 4000 x 10800 pixel image.
            imageSize.Width = PrintingTree.Config.FullTreeRankCount * 100;
            imageSize.Height = PrintingTree.PageCount * 900;

            // The XGraphics below wraps the GDI+ Graphics of this bitmap, so whatever
            // RenderForSinglePage draws ends up in image.
            Bitmap image = new Bitmap((int)imageSize.Width, (int)imageSize.Height);
            Graphics imageGpRefrence = Graphics.FromImage(image);
            XImage img = GdiBridge.FromGdiPlusImage(image);
          
            XGraphics imagegfx = GdiRaster.FromGraphics(imageGpRefrence, imageSize);

            RenderForSinglePage(imagegfx);
            // Runs before slicing so the drawing is pushed through to the GDI+ Graphics and the
            // cloned strips contain the finished tree.
            imagegfx.FlushToGraphics();

            // Strip width in pixels. A 120000-pixel-wide image gives strips at x = 0, 50000 and
            // 100000 with widths 50000, 50000 and 20000, saved as name_0.png, name_1.png and
            // name_2.png.
            int slicer = 50000;
            int index = 0;

            Bitmap png = null;
            string file = string.Empty;
            for (float x = 0; x < imageSize.Width; x += slicer)
            {
                float width = slicer;
                // The last strip takes only the remaining width, so the clone rectangle stays
                // inside the bitmap.
                if (imageSize.Width - x < slicer) width = (float)imageSize.Width - x;

                // A relative path, so files land in the process's current directory.
                // FileMode.Create overwrites an existing file of the same name.
                string pngFile = PrintingTree.FamilyTreeName + "_" + index.ToString() + ".png";

                // Each strip is copied into its own 24-bit bitmap and disposed right after saving,
                // so only one strip copy is held at a time.
                png = image.Clone(new RectangleF(x, 0, width, (float)imageSize.Height), PixelFormat.Format24bppRgb);

                
                using (FileStream fs = new FileStream(pngFile, FileMode.Create))
                {
                    png.Save(fs, ImageFormat.Png);
                }
                
                png.Dispose();

                index++;
                // Keeps the last written path for the Explorer call below.
                file = pngFile;
            }
            imageGpRefrence.Dispose();
            image.Dispose();

            // The path stays empty only when the image width is zero or less. In that case the
            // loop writes nothing and Explorer is not started.
            if (!string.IsNullOrEmpty(file))
            {
                ProcessStartInfo psi = new ProcessStartInfo("Explorer.exe");
                // The /select switch opens Explorer with the file highlighted. Quote characters
                // are removed so the path stays one quoted argument.
                psi.Arguments = "/e,/select,\"" + file.Replace("\"", string.Empty) + "\"";
                Process.Start(psi);
            }
        }

        void RenderForSinglePage(XGraphics gfx)
        {
            // The window spans the whole double range, so no item is culled. The ruler is rebuilt
            // here because Render may not have run; PageDefine0 is still read for ruler and detail
            // widths, so it must be set.
            CurrentPageY1 = double.MinValue;
            CurrentPageY2 = double.MaxValue;
            _xRuler = new XRuler(PrintingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage);
            RenderHanglingFamilyTree(gfx);
        }

        #endregion

        /// <summary>
        /// Horizontal offset for the current page in a sideways-paged layout. Right reading: x =
        /// StartX - LeftOrRight * (index + 1) * content width, result = content X - LeftOrRight *
        /// x. With LeftOrRight 1, StartX 0, index 0, width 500 and content X 40 that is 40 + 500 =
        /// 540. Left reading shifts left by index * width: index 2 gives 40 - 1000 = -960.
        /// </summary>
        double GetTrans(bool isOddPage)
        {
            int leftOrRight = PrintingTree.Config.LeftOrRight;

            double y = 0d;
            if(PrintingTree.Config.ReadingOrientation == ReadingOrientation.Right)
            {
                // Not-odd indices (printed pages 1, 3, 5, ...) read PageDefine1 in this method,
                // and odd indices read PageDefine0.
                if (!isOddPage)//1,3,5,7,9面
                {
                    double x = PrintingTree.StartX - leftOrRight * (CurrentPageIndex + 1) * PageDefine1.ContentArea.Width;
                    y = PageDefine1.ContentArea.X - leftOrRight * x;
                }
                else//2,4,6,8,10页
                {
                    double x = PrintingTree.StartX - leftOrRight * (CurrentPageIndex + 1) * PageDefine0.ContentArea.Width;
                    y = PageDefine0.ContentArea.X - leftOrRight * x;

                }
            }else //自左至右
            {
                if (!isOddPage)//1,3,5,7,9面
                {
                    double x = -1* CurrentPageIndex * PageDefine1.ContentArea.Width;
                    y = PageDefine1.ContentArea.X + x;
                }
                else//2,4,6,8,10页
                {
                    double x = -1 * CurrentPageIndex * PageDefine0.ContentArea.Width;
                    y = PageDefine0.ContentArea.X + x;

                }
            }
           

            return y;
        }
        
        /// <summary>
        /// Entry point for one page. Full-tree books go to ExportHanglinSinglePNG instead of paged
        /// drawing. Other books pick a page renderer by Style.PageSize, and any size other than A4
        /// or A3 leaves gfx untouched.
        /// </summary>
        public void Render(XGraphics gfx)
        {

            if (PrintingTree.Config.BookType == FTBookType.FullTreeOrientation)
            {
                ExportHanglinSinglePNG();
            }
            else
            {
                // A fresh ruler on every call, so the rank grid follows the current
                // RankCountInPage.
                _xRuler = new XRuler(PrintingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage);

                if (Style.PageSize == PdfSharp.PageSize.A4)
                {
                    RenderForA4(gfx);
                }
                else if (Style.PageSize == PdfSharp.PageSize.A3)
                {
                    RenderForA3(gfx);
                }
            }
            
        }

        /// <summary>
        /// Draw order matters: clear, watermark, shifted tree, then frame. The frame comes last
        /// because it paints white over the bands above and below the content area, which hides the
        /// parts of items that cross the page edge.
        /// </summary>
        public void RenderForA4(XGraphics gfx)
        {
            int leftOrRight = PrintingTree.Config.LeftOrRight;

            // The window for this page in tree coordinates. With StartY 0 and content height 700,
            // index 2 covers 1400..2100.
            CurrentPageY1 = PrintingTree.StartY + CurrentPageIndex * PageDefine0.ContentArea.Height;
            CurrentPageY2 = CurrentPageY1 + PageDefine0.ContentArea.Height;

            //清空页面，这一行很重要
            gfx.DrawRectangle(XPens.White, XBrushes.White, new RectangleF(0, 0, (float)PageDefine0.Width, (float)PageDefine0.Height));
            // Zero-based parity, so index 0 counts as not odd and uses PageDefine0's content X
            // below.
            bool isOddPage = isPageOdd(CurrentPageIndex);
            // Vertical shift that puts tree y = CurrentPageY1 at the content top. With content Y
            // 50 and height 700, index 2 gives 50 - 1400 = -1350, so tree y 1400 lands at page y
            // 50.
            double y = GetTrans();


            // The watermark is drawn before the tree, so tree content covers it. No translation is
            // active yet, so it uses page coordinates.
            if (Style.DrawBackWord) //水印
                DrawBackWord(gfx);

            double x = 0d;
            // Tree x = 0 maps to the left edge of this page's content area, so item renderers
            // place columns relative to that edge.
            if (!isOddPage)
                x = PageDefine0.ContentArea.X;
            else
                x = PageDefine1.ContentArea.X;

            gfx.TranslateTransform(x, y);//对齐中心点
           
            RenderFamilyTree(gfx);
           
            // Undoes the shift exactly, so the frame below is drawn in page coordinates.
            gfx.TranslateTransform(-x, -y);

            RenderFramework(gfx);

        }

        public void RenderForA3(XGraphics gfx)
        {
        }

      

        /// <summary>
        /// 计算根据当前页码计算纵坐标
        /// </summary>
        /// <returns></returns>

        double GetTrans()
        {
            // Always uses PageDefine1's content height and Y, whatever the parity. For example,
            // index 3 with content Y 60 and height 700 gives 60 - 2100 = -2040.
            double trans = CurrentPageIndex * PageDefine1.ContentArea.Height;
            double y = PageDefine1.ContentArea.Y - trans;
            
            return y;
        }

        /// <summary>
        /// Parity of the zero-based index. The first printed page (index 0) is not odd here, which
        /// matches the notes counting printed pages 1, 3, 5 on the not-odd branches.
        /// </summary>
        bool isPageOdd(int pageIndex)
        {
            if (pageIndex % 2 == 0) //偶数
            {
                return false;
            }
            else //奇数
            {
                return true;
            }
        }

        /// <summary>
        /// Frame drawn in page coordinates: outlines of the book-name, content and content-title
        /// areas, white masks over the margins, the book-name column, and then the page number.
        /// </summary>
        void RenderFramework(XGraphics gfx)
        {
            bool isOddPage = isPageOdd(CurrentPageIndex);

            XRect rect;

            XPen pen = XPens.Black;
           
            XFont font = PrintingTree.Config.FrameSetting.PageCodeFont;
            XBrush tffBrush = XBrushes.Black;


            // Even-indexed pages: the top mask ends 0.5 above the content title and 0.5 left of
            // its right edge, and the bottom mask starts 0.5 below the book-name area. These
            // half-unit gaps leave the outline strokes uncovered; the fixed 200 height covers the
            // lower margin.
            if (!isOddPage)
            {
                XGraphicsPath path = new XGraphicsPath();
                path.AddRectangle(PageDefine0.BookNameArea);
                path.AddRectangle(PageDefine0.ContentArea);
                path.AddRectangle(PageDefine0.ContentTitleArea);

                gfx.DrawPath(pen, path);

                XGraphicsPath outPath = new XGraphicsPath();
                outPath.AddRectangle(new RectangleF(0, 0, PageDefine0.ContentTitleArea.Right - 0.5f, (float)PageDefine0.ContentTitleArea.Top - 0.5f));
                outPath.AddRectangle(new RectangleF(0, PageDefine0.BookNameArea.Bottom + 0.5f, (float)PageDefine0.Width, 200));

                gfx.DrawPath(XBrushes.White, outPath);

                // Filling the book-name box white hides any tree content that spilled into it
                // before its text is drawn.
                gfx.DrawRectangle(XPens.Black, XBrushes.White, PageDefine0.BookNameArea);
                RenderBookName(gfx, PageDefine0);

            } else
            {
                
                XGraphicsPath path = new XGraphicsPath();
                path.AddRectangle(PageDefine1.BookNameArea);
                path.AddRectangle(PageDefine1.ContentArea);
                path.AddRectangle(PageDefine1.ContentTitleArea);

                gfx.DrawPath(pen, path);

                XGraphicsPath outPath = new XGraphicsPath();
                // Odd-indexed pages mask the full width above the content title and everything
                // from 0.5 below the content area's bottom.
                outPath.AddRectangle(new RectangleF(0, 0, (float)PageDefine1.Width, (float)PageDefine1.ContentTitleArea.Top - 0.5f));
                outPath.AddRectangle(new RectangleF(0, PageDefine1.ContentArea.Bottom + 0.5f, (float)PageDefine1.Width, 200));

                gfx.DrawPath(XBrushes.White, outPath);

                gfx.DrawRectangle(XPens.Black, XBrushes.White, PageDefine1.BookNameArea);
                RenderBookName(gfx, PageDefine1);
            }

            if (Style.DrawPageCode)
            {
                // The printed number is one-based and offset by the PDF start page: index 4 with
                // PDFStartPage 10 prints 14. Detail output also subtracts DetailStartAtIndex, so
                // with that at 3 the same page prints 11. The number is centred on PageDefine0's
                // width, 20 below its content bottom, for both parities.
                int indexCode = CurrentPageIndex + 1;

                if (Style.PDFOption == PDFOption.Tree)
                {
                    indexCode = indexCode + Style.PDFStartPage - 1;
                }
                else if (Style.PDFOption == PDFOption.Detail)
                {
                    indexCode = indexCode + Style.PDFStartPage - 1 - PrintingTree.DetailStartAtIndex;
                }
                else
                {
                    indexCode = indexCode + Style.PDFStartPage - 1;
                }

                //页码
                gfx.DrawString(indexCode.ToString(), font, XBrushes.Black,
                                new PointF((float)PageDefine0.Width / 2, PageDefine0.ContentArea.Bottom + 20));
            }
        }

        /// <summary>
        /// Stacks four dotted boxes down the book-name area, each 5 below the previous one and
        /// inset 5 on both sides. Heights are 20% for the name, 15% for the volume, 45% for the
        /// book type, and the rest less 10 for the temple. A 600-high area gives 120, 90, 270 and
        /// 95, ending 5 above the bottom.
        /// </summary>
        void RenderBookName(XGraphics gfx, PageDefine pageDefine)
        {
            XFont font = PrintingTree.Config.FrameSetting.BigBookTitleFont;
            XFont small = PrintingTree.Config.FrameSetting.MediumBookTitleFont;
            XPen pen = new XPen(XColors.Gray);
            pen.DashStyle = XDashStyle.Dot;
            
            float paddingTop = 5;
            float paddingLeft = 5;

            float height = pageDefine.BookNameArea.Height * 0.2f;

            RectangleF namePosition = new RectangleF(paddingLeft + pageDefine.BookNameArea.X, paddingTop + pageDefine.BookNameArea.Y, pageDefine.BookNameArea.Width - 2 * paddingLeft, height);
            gfx.DrawRectangle(pen, XBrushes.White, namePosition);

            
            XTextFormatter tf = new XTextFormatter(gfx);

            // The text goes through ToPortaitString. Its x is the box centre minus half the big
            // font's height, which places a column one line-height wide in the middle of the box.
            string txt = TextUtil.ToPortaitString(PrintingTree.FamilyTreeName);
            RectangleF nameRect = new RectangleF(namePosition.X + namePosition.Width / 2 - font.Height / 2,
                                                namePosition.Y + 6,
                                                namePosition.Width,
                                                namePosition.Height);

            XFont drawFont = null;

            // Names of up to six characters use the big title font. Longer names switch to the
            // medium font and move 5 right, while the x is still based on the big font.
            if (PrintingTree.FamilyTreeName.Length <= 6)
            {
                drawFont = font;
            }
            else
            {
                drawFont = small;
                nameRect.X = nameRect.X + 5;
            }

            tf.DrawString(txt, 
                            drawFont,
                            XBrushes.Black,
                            nameRect,
                            XStringFormats.TopLeft);


            float volumnHeight = pageDefine.BookNameArea.Height * 0.15f;

            RectangleF rulerPosition = new RectangleF(namePosition.X,
                                                paddingTop + namePosition.Bottom,
                                                namePosition.Width,
                                                volumnHeight);

            gfx.DrawRectangle(pen, XBrushes.White, rulerPosition);

            string volTxt = TextUtil.ToPortaitString(PrintingTree.VolName);
            RectangleF volRect = new RectangleF(rulerPosition.X + rulerPosition.Width / 2 - font.Height / 2,
                                                rulerPosition.Y + 20,
                                                rulerPosition.Width,
                                                rulerPosition.Height);

            tf.DrawString(volTxt, font,
                            XBrushes.Black,
                            volRect,
                            XStringFormats.TopLeft);


            float treeTypeH = pageDefine.BookNameArea.Height * 0.45f;

            RectangleF treeTypePosition = new RectangleF(rulerPosition.X,
                                                            paddingTop + rulerPosition.Bottom,
                                                            rulerPosition.Width,
                                                            treeTypeH);

            gfx.DrawRectangle(pen, XBrushes.White, treeTypePosition);

            string bookTypeStr = PrintingTree.RootName;

            // Pages before the detail section, and every page when DetailStartAtIndex is 0, get
            // the 世系图 suffix. Later pages get 世系传.
            if (this.CurrentPageIndex < PrintingTree.DetailStartAtIndex ||
                PrintingTree.DetailStartAtIndex == 0)
            {
                bookTypeStr += "世系图";
            }
            else
            {
                bookTypeStr += "世系传";
            }
            

            string lbBookType = TextUtil.ToPortaitString(bookTypeStr);
            RectangleF lbBookTypeRect = new RectangleF(treeTypePosition.X + treeTypePosition.Width / 2 - font.Height / 2,
                                                        treeTypePosition.Y + 20,
                                                        treeTypePosition.Width,
                                                        treeTypePosition.Height);

            tf.DrawString(lbBookType, font,
                            XBrushes.Black,
                            lbBookTypeRect,
                            XStringFormats.TopLeft);

            // The temple box takes whatever height remains, leaving 5 of padding below it.
            float templeTxtHeight = pageDefine.BookNameArea.Bottom - treeTypePosition.Bottom - 2 * paddingTop;

            RectangleF templePosition = new RectangleF(treeTypePosition.X,
                                                        paddingTop + treeTypePosition.Bottom,
                                                        treeTypePosition.Width,
                                                        templeTxtHeight);

            gfx.DrawRectangle(pen, XBrushes.White, templePosition);
            string templeTxt = TextUtil.ToPortaitString(PrintingTree.Temple);
            RectangleF templeTxtRect = new RectangleF(templePosition.X + templePosition.Width / 2 - font.Height / 2,
                                                       templePosition.Y + 30,
                                                       templePosition.Width,
                                                       templePosition.Height);

            tf.DrawString(templeTxt, font,
                            XBrushes.Black,
                            templeTxtRect,
                            XStringFormats.TopLeft);

           
        }

        /// <summary>
        /// Rotates the whole page by -30 degrees about the origin, draws the fixed watermark text
        /// in light gray, then rotates back by the same amount. The two rotations must stay paired,
        /// or everything drawn afterwards would be tilted. The anchor point is offset from the
        /// content centre by half of four font sizes plus a fixed 220 left and 50 down.
        /// </summary>
        void DrawBackWord(XGraphics gfx)
        {
            gfx.RotateTransform(-30);

            gfx.DrawString("示例水印", PrintingTree.Config.BackWordFont,
                   XBrushes.Gainsboro,
                    new PointF(PageDefine0.ContentArea.Left + PageDefine0.ContentArea.Width / 2 - (float)PrintingTree.Config.BackWordFont.Size * 4 / 2 - 220, PageDefine0.ContentArea.Top + PageDefine0.ContentArea.Height / 2 + 50));
            gfx.RotateTransform(30);

        }

        /// <summary>
        /// Dispatches each item by runtime type in TreeItems order, so later items paint over
        /// earlier ones. Items of other types are skipped, and each target renderer does its own
        /// culling against the window.
        /// </summary>
        void RenderFamilyTree(XGraphics gfx)
        {
            foreach (var item in PrintingTree.TreeItems)
            {
                if (item is HanglingSubTree)
                {
                    HanglingSubTree subTree = item as HanglingSubTree;
                    RenderSubTree(subTree, gfx);
                }
                else if(item is LieBiaoDetailSubTree){
                    LieBiaoDetailSubTree detailTree = item as LieBiaoDetailSubTree;
                    RenderDetailTree(detailTree, gfx);
                }
                else if (item is XRulerItem)
                {
                    RenderXRulerItem(item as XRulerItem, gfx);
                }
                else if (item is HanglingTreeTitle)
                {
                    RenderHanglingTitle(item as HanglingTreeTitle, gfx);
                }else if (item is LBRankRuler)
                {
                    RenderLBRulerItem(item as LBRankRuler, gfx);
                }
                else if (item is LBTBTitle)
                {
                    RenderLBTBTitle(item as LBTBTitle, gfx);
                }
            }
        }

        /// <summary>
        /// Variant for the single image. Only hanging subtrees, detail trees and rank rulers are
        /// drawn, and subtrees are drawn without the window test; titles, LB rank rulers and table
        /// titles are left out.
        /// </summary>
        void RenderHanglingFamilyTree(XGraphics gfx)
        {
            //线条
            foreach (var item in PrintingTree.TreeItems)
            {
                if (item is HanglingSubTree)
                {
                    HanglingSubTree subTree = item as HanglingSubTree;

                    double subTreeTop = subTree.Y;
                    double subTreeBottom = subTree.Y + subTree.Height;

                    XFont treeTitleFont = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.TreeTitleTextFont;
                    XTextFormatter tfSubTitle = new XTextFormatter(gfx);
                    XFont peopleFont = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont;

                    XRect rectTreeTitle = new XRect(subTree.X + peopleFont.Height / 2 - treeTitleFont.Height / 2,   
                                            subTree.Y - 50,
                                            50,
                                            40);

                    subTree.Root.DrawText(gfx, PrintingTree.Config);
                    subTree.Root.DrawLine(gfx);
                }else if (item is LieBiaoDetailSubTree)
                {
                    LieBiaoDetailSubTree detailTree = item as LieBiaoDetailSubTree;
                    RenderDetailTree(detailTree, gfx);
                }else if (item is XRulerItem)
                {
                    RenderXRulerItem(item as XRulerItem, gfx);
                }
            }
        }

        void RenderSubTree(HanglingSubTree subTree, XGraphics gfx)
        {
            int leftOrRight = PrintingTree.Config.LeftOrRight;

            double subTreeTop = subTree.Y;
            double subTreeBottom = subTree.Y + subTree.Height;

            // The item is drawn unless it ends above the window or starts below it. A subtree that
            // crosses a page boundary is drawn on both pages, and the frame's masks hide the
            // overflow. Drawing is handed to the root node: text first, then connecting lines.
            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;


            XFont treeTitleFont = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.TreeTitleTextFont;
            XTextFormatter tfSubTitle = new XTextFormatter(gfx);
            XFont peopleFont = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont;

            XRect rectTreeTitle = new XRect(subTree.X + peopleFont.Height / 2 - treeTitleFont.Height / 2,
                                    subTree.Y - 50,
                                    50,
                                    40);

            subTree.Root.DrawText(gfx, PrintingTree.Config);
            subTree.Root.DrawLine(gfx);
        }

        /// <summary>
        /// Picks the detail layout from config. An LBDetailType other than the three handled values
        /// draws nothing.
        /// </summary>
        void RenderDetailTree(LieBiaoDetailSubTree detailTree, XGraphics gfx)
        {
            LBDetailType detailType = PrintingTree.Config.ViewSetting.DetailViewSetting.LBDetailType;
            if (detailType == LBDetailType.LBBiaojishi)
            {
                RenderDetailTreeLBBiaoji(detailTree, gfx);
            }else if (detailType == LBDetailType.LBBiaojishi2)
            {
                RenderDetailTreeLBBiaoji2(detailTree, gfx);
            }
            else if (detailType == LBDetailType.LBTubiaoshi)
            {
                RenderDetailTreeLBTBDetail(detailTree, gfx);
            }

        }

        /// <summary>
        /// Record-style detail row. A left column holds the generation label; each person then gets
        /// a parent and name block, plus descriptor texts whose rectangles come with the people.
        /// </summary>
        void RenderDetailTreeLBBiaoji(LieBiaoDetailSubTree detailTree, XGraphics gfx)
        {

            double subTreeTop = detailTree.Y;
            double subTreeBottom = detailTree.Y + detailTree.Height;

            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;

            string rankSegment = "{0}{1}";

            string rankName = PrintingTree.Config.DomainSetting.FTPeriodName;

            int peroidH = FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont.Height;
            XFont peroidFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont;
            XBrush peroidBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextColor.ToXColor());


            // Generation label: the rank converted by NumberToChinese with PeroidDict, with
            // FTPeriodName appended.
            string text = TextUtil.NumberToChinese(detailTree.Rank,
                                    PrintingTree.Config.DomainSetting.PeroidDict) + rankName;

            string text2 = TextUtil.ToPortaitString(text);

            XTextFormatter tf = new XTextFormatter(gfx);

            //画点东西出来
            double firstRectWidth = detailTree.Width * 0.1f;

            int paddingLeft = 5;
            XRect rect = new XRect(paddingLeft, 
                                    detailTree.Y + 10,
                                    firstRectWidth,
                                    detailTree.Height);

            // With more than one person the label is drawn in its ToPortaitString form; with one
            // person (or none) it is drawn as plain text.
            if (detailTree.Peoples.Count > 1)
            {
                tf.DrawString(text2, peroidFont, peroidBrush,
                            rect,
                            XStringFormats.TopLeft);
            }
            else
            {
                tf.DrawString(text, peroidFont, peroidBrush,
                             rect,
                             XStringFormats.TopLeft);

            }

            //画左右两根线
            gfx.DrawLine(Pens.Black,
                        0,
                        detailTree.Y - 2,
                        PageDefine0.ContentArea.Width,
                        detailTree.Y - 2);

            // Vertical divider at firstRectWidth + 5, running from 2 above to 3 below the row,
            // which closes the label column. The rule just above it spans the content width at Y -
            // 2.
            gfx.DrawLine(Pens.Black,
                        firstRectWidth + paddingLeft,
                        detailTree.Y - 2,
                        firstRectWidth + paddingLeft,
                        detailTree.Y + detailTree.Height + 3);


            // A bottom rule is drawn only when this row is the last item or the next item is not a
            // detail row. Otherwise the next row's top rule, 2 above its own Y, acts as the
            // separator, so stacked rows do not get doubled lines.
            int detailTreeIndex = PrintingTree.TreeItems.IndexOf(detailTree);
            if (detailTreeIndex == PrintingTree.TreeItems.Count - 1 || //最后一行明细树
                detailTreeIndex < PrintingTree.TreeItems.Count - 1 && //不是最后一行明细树
                !(PrintingTree.TreeItems[detailTreeIndex + 1] is LieBiaoDetailSubTree))
            {
                gfx.DrawLine(Pens.Black,
                        0,
                        detailTree.Y + detailTree.Height + 3,
                        PageDefine0.ContentArea.Width,
                        detailTree.Y + detailTree.Height + 3);
            }


            XFont peopleFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            XBrush peopleBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextColor.ToXColor());

            XFont detailFont = FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextFont;
            XBrush detailBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextColor.ToXColor());

            foreach (var person in detailTree.Peoples)
            {
                XFont rankFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
                // People with descriptors get parent name plus SmallRankName on one line and
                // FirstName on the line below. People without descriptors get only FirstName. Both
                // start at x = 15% of the content width.
                if (person.NodeDescriptors.Count > 0)
                {
                    string text0 = string.Format(rankSegment, person.ParentName, person.SmallRankName); //前世小传
                    XRect rect0 = new XRect(0.15f * PageDefine0.ContentArea.Width,
                                                            person.DetailY,
                                                            detailTree.Width * 0.15f,
                                                            peopleFont.Height);

                    tf.DrawString(text0.Trim(), peopleFont, peopleBrush, rect0);



                    XRect rect2 = new XRect(0.15f * PageDefine0.ContentArea.Width,
                                                                person.DetailY + peopleFont.Height,
                                                                detailTree.Width * 0.15f,
                                                                rankFont.Height);

                    tf.DrawString(person.FirstName, rankFont, peopleBrush, rect2);
                }else
                {
                    string text0 = string.Format("{0}{1} {2}", person.ParentName, person.SmallRankName, person.FirstName); //前世小传
                    XRect rect0 = new XRect(0.15f * PageDefine0.ContentArea.Width,
                                                            person.DetailY,
                                                            detailTree.Width * 0.15f,
                                                            peopleFont.Height);

                    tf.DrawString(person.FirstName, rankFont, peopleBrush, rect0);
                }

                // Descriptor rectangles use their own X, Y, Width and Height in tree coordinates;
                // nothing here adjusts them.
                foreach (var desc in person.NodeDescriptors) //自己
                {
                    XRect descRect = new XRect(desc.X, desc.Y, desc.Width, desc.Height);
                    tf.DrawString(desc.Content, detailFont, detailBrush, descRect);
                }
            }
        }

        /// <summary>
        /// Table-style detail row with five columns: generation label (10% of the row width),
        /// parent, name, spouse and children, the last four sized by the LBTB*Percent settings.
        /// Width 500 with percents 0.2, 0.15, 0.2 and 0.35 puts dividers at 55, 155, 230 and 330,
        /// and the child column ends at 505.
        /// </summary>
        void RenderDetailTreeLBTBDetail(LieBiaoDetailSubTree detailTree, XGraphics gfx)
        {

            double subTreeTop = detailTree.Y;
            double subTreeBottom = detailTree.Y + detailTree.Height;

            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;

            string rankSegment = "{0}{1}";



            string rankName = PrintingTree.Config.DomainSetting.FTPeriodName;

            int peroidH = FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont.Height;
            XFont peroidFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont;
            XBrush peroidBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextColor.ToXColor());


            string text = TextUtil.NumberToChinese(detailTree.Rank,
                                    PrintingTree.Config.DomainSetting.PeroidDict) + rankName;

            string text2 = TextUtil.ToPortaitString(text);

            XTextFormatter tf = new XTextFormatter(gfx);

            //画点东西出来
            double firstRectWidth = detailTree.Width * 0.1f;

            // Every column edge is a running sum starting at firstRectWidth + paddingLeft. The
            // dividers, the person cells and the header in RenderLBTBTitle all repeat the same
            // sums.
            double treeWidthParent = detailTree.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBParentPercent;
            double treeWidthName = detailTree.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBNamePercent;
            double treeWidthSpouse = detailTree.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBSpousePercent;
            double treeWidthChild = detailTree.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBChildPercent;

            int paddingLeft = 5;
            XRect rect = new XRect(paddingLeft,
                                    detailTree.Y + 10,
                                    firstRectWidth,
                                    detailTree.Height);

            if (detailTree.Peoples.Count > 1)
            {
                tf.DrawString(text2, peroidFont, peroidBrush,
                            rect,
                            XStringFormats.TopLeft);
            }
            else
            {
                tf.DrawString(text, peroidFont, peroidBrush,
                             rect,
                             XStringFormats.TopLeft);

            }

            //画左右两根线
            gfx.DrawLine(Pens.Black,
                        0,
                        detailTree.Y - 2,
                        PageDefine0.ContentArea.Width,
                        detailTree.Y - 2);

            gfx.DrawLine(Pens.Black,
                        firstRectWidth + paddingLeft,
                        detailTree.Y - 2,
                        firstRectWidth + paddingLeft,
                        detailTree.Y + detailTree.Height + 3);

            gfx.DrawLine(Pens.Black,
                        firstRectWidth + paddingLeft + treeWidthParent,
                        detailTree.Y - 2,
                        firstRectWidth + paddingLeft + treeWidthParent,
                        detailTree.Y + detailTree.Height + 3);

            gfx.DrawLine(Pens.Black,
                        firstRectWidth + paddingLeft + treeWidthParent + treeWidthName,
                        detailTree.Y - 2,
                        firstRectWidth + paddingLeft + treeWidthParent + treeWidthName,
                        detailTree.Y + detailTree.Height + 3);

            gfx.DrawLine(Pens.Black,
                        firstRectWidth + paddingLeft + treeWidthParent + treeWidthName + treeWidthSpouse,
                        detailTree.Y - 2,
                        firstRectWidth + paddingLeft + treeWidthParent + treeWidthName + treeWidthSpouse,
                        detailTree.Y + detailTree.Height + 3);





            XFont peopleFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            XBrush peopleBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextColor.ToXColor());

            XFont detailFont = FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextFont;
            XBrush detailBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextColor.ToXColor());



            XFont rankFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            XFont treeTBDetailFont = FTTree.Config.ViewSetting.DetailViewSetting.LBTBChildDetailTextFont;


            // Each person's four cells sit at DetailY and are one people-font line tall. Children
            // text uses its own LBTBChildDetailTextFont.
            foreach (var person in detailTree.Peoples)
            {

                XRect rect0 = new XRect(firstRectWidth + paddingLeft,
                                        person.DetailY,
                                        treeWidthParent,
                                        rankFont.Height);

                XRect rect1 = new XRect(firstRectWidth + paddingLeft + treeWidthParent,
                                                            person.DetailY,
                                                            treeWidthName,
                                                            rankFont.Height);

                XRect rect2 = new XRect(firstRectWidth + paddingLeft + treeWidthParent + treeWidthName,
                                                            person.DetailY,
                                                            treeWidthSpouse,
                                                            rankFont.Height);

                XRect rect3 = new XRect(firstRectWidth + paddingLeft + treeWidthParent + treeWidthName + treeWidthSpouse,
                                                            person.DetailY,
                                                            treeWidthChild,
                                                           rankFont.Height);

                string parentDesc = string.Format("{0}{1}", person.ParentName, person.SmallRankName);


                tf.DrawString(parentDesc, detailFont, peopleBrush, rect0);

                tf.DrawString(person.FirstName, rankFont, peopleBrush, rect1);

                tf.DrawString(person.GetSpouseDesc(), detailFont, peopleBrush, rect2);

                tf.DrawString(person.GetChildrenDesc(), treeTBDetailFont, peopleBrush, rect3);

                // A rule two people-font lines below DetailY closes each person, running from the
                // first divider to the content's right edge. This layout has no separate bottom
                // rule for the row.
                gfx.DrawLine(Pens.Black,
                       firstRectWidth + paddingLeft,
                       person.DetailY + rankFont.Height * 2,
                       PageDefine0.ContentArea.Width,
                       person.DetailY + rankFont.Height * 2);


            }
        }

        /// <summary>
        /// Header row for the table layout. Column edges come from PageDefine0's content width
        /// rather than a row width, so they line up with RenderDetailTreeLBTBDetail when detail
        /// rows are as wide as the content area. The labels are the item's Rank, Parent, Name,
        /// Spouse and Child strings.
        /// </summary>
        public void RenderLBTBTitle(LBTBTitle lbTitle, XGraphics gfx)
        {
            double subTreeTop = lbTitle.Y;
            double subTreeBottom = lbTitle.Y + lbTitle.Height;

            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;

            XRect rect;
            XPen pen = XPens.Black;
            XPen pen1 = new XPen(XColors.Black, 0.5);

            XBrush brush1 = XBrushes.Blue;

            int rankCount = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage;

            float initX = 0;

          
            // Rebuilds the shared ruler grid with a step of content width / RankCountInPage, the
            // same call RenderXRulerItem makes.
            _xRuler.generateXRuler(initX, PageDefine0.ContentArea.Width / rankCount);

            XFont xFont = PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBTitleTextFont;

            XTextFormatter tfXRuler = new XTextFormatter(gfx);


            int rankIndex = 0;

            float widthRange = (PageDefine0.ContentArea.Width * 0.8f) / rankCount;

            XRect ru = new XRect(0,
                                            lbTitle.Y,
                                            PageDefine0.ContentArea.Width,
                                            lbTitle.Height);

            double treeWidthRank = PageDefine0.ContentArea.Width * 0.1f;
            double treeWidthParent = PageDefine0.ContentArea.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBParentPercent;
            double treeWidthName = PageDefine0.ContentArea.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBNamePercent;
            double treeWidthSpouse = PageDefine0.ContentArea.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBSpousePercent;
            double treeWidthChild = PageDefine0.ContentArea.Width * PrintingTree.Config.ViewSetting.DetailViewSetting.LBTBChildPercent;
            int paddingLeft = 5;


            // The header's top rule sits 5 above it, while its dividers start 2 above like the row
            // dividers.
            gfx.DrawLine(Pens.Black,
                        0,
                        lbTitle.Y - 5,
                        PageDefine0.ContentArea.Width,
                        lbTitle.Y - 5);

            gfx.DrawLine(Pens.Black,
                      treeWidthRank + paddingLeft,
                      lbTitle.Y - 2,
                      treeWidthRank + paddingLeft,
                      lbTitle.Y + lbTitle.Height + 3);

            gfx.DrawLine(Pens.Black,
                        treeWidthRank + paddingLeft + treeWidthParent,
                        lbTitle.Y - 2,
                        treeWidthRank + paddingLeft + treeWidthParent,
                        lbTitle.Y + lbTitle.Height + 3);

            gfx.DrawLine(Pens.Black,
                        treeWidthRank + paddingLeft + treeWidthParent + treeWidthName,
                        lbTitle.Y - 2,
                        treeWidthRank + paddingLeft + treeWidthParent + treeWidthName,
                        lbTitle.Y + lbTitle.Height + 3);

            gfx.DrawLine(Pens.Black,
                        treeWidthRank + paddingLeft + treeWidthParent + treeWidthName + treeWidthSpouse,
                        lbTitle.Y - 2,
                        treeWidthRank + paddingLeft + treeWidthParent + treeWidthName + treeWidthSpouse,
                        lbTitle.Y + lbTitle.Height + 3);


            XRect rectRank = new XRect(paddingLeft,
                                            lbTitle.Y,
                                            treeWidthRank,
                                            xFont.Height);

            XRect rectParent = new XRect(treeWidthRank + paddingLeft,
                                            lbTitle.Y,
                                            treeWidthParent,
                                            xFont.Height);

            XRect rectName = new XRect(treeWidthRank + paddingLeft + treeWidthParent,
                                            lbTitle.Y,
                                            treeWidthName,
                                            xFont.Height);

            XRect rectSpouse = new XRect(treeWidthRank + paddingLeft + treeWidthParent + treeWidthName,
                                            lbTitle.Y,
                                            treeWidthSpouse,
                                           xFont.Height);

            XRect rectChild = new XRect(treeWidthRank + paddingLeft + treeWidthParent + treeWidthName + treeWidthSpouse,
                                            lbTitle.Y,
                                            treeWidthChild,
                                          xFont.Height);


            tfXRuler.DrawString(lbTitle.Rank, xFont, Brushes.Black, rectRank);
            tfXRuler.DrawString(lbTitle.Parent, xFont, Brushes.Black, rectParent);
            tfXRuler.DrawString(lbTitle.Name, xFont, Brushes.Black, rectName);
            tfXRuler.DrawString(lbTitle.Spouse, xFont, Brushes.Black, rectSpouse);
            tfXRuler.DrawString(lbTitle.Child, xFont, Brushes.Black, rectChild);

        }

        /// <summary>
        /// Compact record layout. The label column is 10% of the content width, each person's
        /// FirstName goes into that column at DetailY + 5, and descriptors go into their own
        /// rectangles.
        /// </summary>
        void RenderDetailTreeLBBiaoji2(LieBiaoDetailSubTree detailTree, XGraphics gfx)
        {
            double subTreeTop = detailTree.Y;
            double subTreeBottom = detailTree.Y + detailTree.Height;
            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;

            string rankName = PrintingTree.Config.DomainSetting.FTPeriodName;

            int peroidH = FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont.Height;
            XFont peroidFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont;
            XBrush peroidBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextColor.ToXColor());


            string text = TextUtil.NumberToChinese(detailTree.Rank,
                                    PrintingTree.Config.DomainSetting.PeroidDict) + rankName;

            string text2 = TextUtil.ToPortaitString(text);

            XTextFormatter tf = new XTextFormatter(gfx);

            //左右两根线
            float firstRectWidth = PageDefine0.ContentArea.Width * 0.1f;
            int paddingLeft = 5;

            gfx.DrawLine(Pens.Black,
                        0,
                        detailTree.Y - 2,
                        PageDefine0.ContentArea.Width,
                        detailTree.Y - 2);

            // This divider sits exactly at firstRectWidth, without the 5-unit padding the other
            // layouts add.
            gfx.DrawLine(Pens.Black,
                        firstRectWidth,
                        detailTree.Y - 2,
                        firstRectWidth,
                        detailTree.Y + detailTree.Height + 3);


            // Same shared-separator rule as the record layout: only the last row of a run of
            // detail rows gets a bottom rule.
            int detailTreeIndex = PrintingTree.TreeItems.IndexOf(detailTree);
            if (detailTreeIndex == PrintingTree.TreeItems.Count - 1 || //最后一行明细树
                detailTreeIndex < PrintingTree.TreeItems.Count - 1 && //不是最后一行明细树
                !(PrintingTree.TreeItems[detailTreeIndex + 1] is LieBiaoDetailSubTree))
            {
                gfx.DrawLine(Pens.Black,
                        0,
                        detailTree.Y + detailTree.Height + 3,
                        PageDefine0.ContentArea.Width,
                        detailTree.Y + detailTree.Height + 3);
            }


            XFont peopleFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            XBrush peopleBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextColor.ToXColor());

            XFont detailFont = FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextFont;
            XBrush detailBrush = new XSolidBrush(FTTree.Config.ViewSetting.DetailViewSetting.LBDetailTextColor.ToXColor());

            XFont rankFont = FTTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            foreach (var person in detailTree.Peoples)
            {
              
                XRect rect0 = new XRect(paddingLeft,
                                        person.DetailY + paddingLeft,
                                        firstRectWidth,
                                        peopleFont.Height);

                tf.DrawString(person.FirstName, rankFont, peopleBrush, rect0);

                foreach (var desc in person.NodeDescriptors) //自己
                {
                    XRect rect = new XRect(desc.X, desc.Y, desc.Width, desc.Height);
                    tf.DrawString(desc.Content, detailFont, detailBrush, rect);
                }
            }
        }

        /// <summary>
        /// Generation band for the list layouts, drawn as a rule plus a black label box.
        /// </summary>
        void RenderLBRulerItem(LBRankRuler ruler, XGraphics gfx)
        {

            double subTreeTop = ruler.Y;
            double subTreeBottom = ruler.Y + ruler.Height;
            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;

            XPen pen = XPens.Black;
            XPen pen1 = new XPen(XColors.Black, 0.5);
            XBrush brush1 = XBrushes.Black;

            XFont xFont = PrintingTree.Config.ViewSetting.DetailViewSetting.LBRankTextFont;


            // The third argument is an end x, not a length, so the rule runs from ruler.X to x =
            // ruler.Width.
            gfx.DrawLine(pen,
                ruler.X,
                ruler.Y,
                ruler.Width,
                ruler.Y);


            float firstRectWidth = PageDefine0.ContentArea.Width * 0.1f;

            XTextFormatter tfXRuler = new XTextFormatter(gfx);

            RectangleF ru =  new RectangleF(0,
                                            (float)ruler.Y,
                                            firstRectWidth,(float) ruler.Height + 2);

            // Black box over the first 10% of the content width, 2 taller than the band. The rank
            // number followed by 世 is written in white, 5 units in from the box's left edge.
            gfx.DrawRectangle(brush1, ru);

            ru.X += 5;

            tfXRuler.DrawString(string.Format("{0}世", ruler.Rank),
                xFont, XBrushes.White, ru);
        }

        /// <summary>
        /// Rank header band: an outlined box split in half horizontally. Each rank from FromRank to
        /// ToRank inclusive gets its period label in the upper half and GetRankName's text in the
        /// lower half.
        /// </summary>
        void RenderXRulerItem(XRulerItem ruler, XGraphics gfx)
        {

            double subTreeTop = ruler.Y;
            double subTreeBottom = ruler.Y + ruler.Height;
            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;


            XRect rect;
            XPen pen = XPens.Black;
            XPen pen1 = new XPen(XColors.Black, 0.5);

            XBrush brush1 = XBrushes.Blue;

            int rankCount = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage;

            float initX = 0;

           
            // The grid step is content width / RankCountInPage. Width 800 with 8 ranks gives 100
            // per rank, and each text cell is 80% of that, 80 wide.
            _xRuler.generateXRuler(initX, PageDefine0.ContentArea.Width / rankCount);

            XFont xFont = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.XRulerTextFont;

            XTextFormatter tfXRuler = new XTextFormatter(gfx);


            int rankIndex = 0;

            float widthRange = (PageDefine0.ContentArea.Width * 0.8f) / rankCount;
            
            XRect ru = new XRect(ruler.X,
                                            ruler.Y,
                                            ruler.Width,
                                            ruler.Height);

            gfx.DrawRectangle(pen1, ru);

            gfx.DrawLine(pen1, new XPoint(ruler.X, ruler.Y + ruler.Height / 2), new XPoint(ruler.X + ruler.Width, ruler.Y + ruler.Height / 2));


            string periodStr = PrintingTree.Config.DomainSetting.FTPeriodName;
            // Inclusive loop: FromRank 3 and ToRank 7 give five columns. The ruler gets FromRank
            // as its reference, so each band lays out its columns from its own first rank.
            for (int rank = ruler.FromRank; rank <= ruler.ToRank; rank++)
            {
                
                float x = _xRuler.getXForRank(rank, ruler.FromRank);

                XTextFormatter tf = new XTextFormatter(gfx);

                string text = TextUtil.NumberToChinese(rank,
                                     PrintingTree.Config.DomainSetting.PeroidDict) + periodStr;

                rect = new XRect((float)x,
                                            ruler.Y,
                                             (float)widthRange,
                                              xFont.Height);


                tf.DrawString(text, xFont, XBrushes.Black, rect, XStringFormats.TopLeft);

                string rankName = PrintingTree.GetRankName(rank);
                rect.Y = ruler.Y + xFont.Height + 2;
                tf.DrawString(rankName, xFont, XBrushes.Black, rect, XStringFormats.TopLeft);

                // A divider goes 10 units left of every column except the first, spanning the full
                // band height.
                if (rank > ruler.FromRank)
                    gfx.DrawLine(pen1, new XPoint(x - 10, ruler.Y), new XPoint(x - 10, ruler.Y + ruler.Height));

                rankIndex++;
            }
        }

        /// <summary>
        /// Centred title for the hanging-line tree, culled against the page window like the other
        /// items.
        /// </summary>
        void RenderHanglingTitle(HanglingTreeTitle title, XGraphics gfx)
        {
            double subTreeTop = title.Y;
            double subTreeBottom = title.Y + title.Height;

            if (subTreeBottom < CurrentPageY1 || subTreeTop > CurrentPageY2) return;

            XFont titleFont = PrintingTree.Config.ViewSetting.HanglingLineViewSetting.TitleFont;
            // Approximate centring that treats each character as one font size wide. Content width
            // 800 with 10 characters at size 20 gives x = 400 - 100 = 300. The rectangle is as
            // wide as the full page, so the title is not cut short by the content width.
            double titleX = PageDefine0.ContentArea.Width / 2 - title.Title.Length * titleFont.Size / 2;

            XRect rectTitle = new XRect(titleX,
                                  title.Y,
                                  PageDefine0.Width,
                                  title.Height); //标题

            XTextFormatter tfTitle = new XTextFormatter(gfx);

            XBrush registeredColor = new XSolidBrush(PrintingTree.Config.ViewSetting.HanglingLineViewSetting.TitleColor.ToXColor());
            
            tfTitle.DrawString(title.Title, titleFont, registeredColor, rectTitle, XStringFormats.TopLeft);
        }
    }
}
