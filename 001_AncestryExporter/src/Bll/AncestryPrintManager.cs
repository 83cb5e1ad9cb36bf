/*
 * Lays out a family-tree book on one long horizontal strip that is cut into fixed-width pages, and
 * holds the page geometry that layout measures against. The constructor builds two mirrored page
 * definitions from the paper margins and Model.Style.PageSize; in single-page cut mode it may
 * replace them with fixed full-tree geometry. Layout (and Layout22, which has the same body)
 * clears earlier offsets, builds detail descriptors and measures widths. It then walks the tree's
 * items in order, gives each an X and hands it to a method chosen by item type that moves it clear
 * of page edges, retrying subtree passes after widening when they fail. It finishes by setting the
 * page count, node page indexes, single-page geometry and directory, while HangLingLayout is a
 * separate path that draws a hanging-line view onto a GDI+ bitmap; static Model.Style.ContentWidth
 * is shared state written by the constructor and AdjustPageDefineForSinglePage.
 */
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.Util;
using Newtonsoft.Json.Linq;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace AncestryExporter.Bll
{
    /// <summary>
    /// Keeps two page definitions that share one content width: PageDefine0 puts the book-name
    /// strip left of the content and PageDefine1 puts it on the right. Every horizontal measure in
    /// the layout methods below (page width, page index, split checks) reads PageDefine0's
    /// ContentArea, so both definitions must keep equal content widths.
    /// </summary>
    public class AncestryPrintManager : ILayoutManager
    {
        /// <summary>
        /// The tree being laid out. Layout methods read its Config and write positions, widths and
        /// page counts back into it.
        /// </summary>
        private PogodaTree _tree;
        /// <summary>
        /// Starts as A4 and is replaced by A0 or A2 in single-page full-tree modes. Page
        /// definitions built afterwards take their Width and Height from it.
        /// </summary>
        private XSize _pageSize;
        private PageDefine _PageDefine0;
        private PageDefine _PageDefine1;
        public PageDefine PageDefine0 { get { return _PageDefine0; } }
        public PageDefine PageDefine1 { get { return _PageDefine1; } }
        public PogodaTree Tree { get { return _tree; } }
        public Model.Tree.Tree FTTree { get { return Tree; } }
        /// <summary>
        /// Set only by RenderHangLingRankRuler, to the last ruler it drew.
        /// </summary>
        public RankRuler _lastRankRuler { get; private set; }
        /// <summary>
        /// Reset to 0 for every tree item at the start of each pass in Layout and Layout22.
        /// </summary>
        int max_detail_layout = 100;
        public AncestryPrintManager(PogodaTree  tree)
        {
            _tree = tree;
            // The geometry below is computed from the A4 size even when Model.Style.PageSize is
            // A3, because _pageSize is set before that branch.
            _pageSize = PageSizeConverter.ToSize(PageSize.A4);
            var LeftMargin = tree.Config.PaperSetting.LeftMargin;
            var RightMargin = tree.Config.PaperSetting.RightMargin;
            var TopMargin = tree.Config.PaperSetting.TopMargin;
            var BottomMargin = tree.Config.PaperSetting.BottomMargin;
            // After this swap LeftMargin holds the larger margin and RightMargin the smaller, so
            // 20 and 40 become 40 and 20. The narrow side then carries the book-name strip in
            // PageDefine0.
            if (LeftMargin < RightMargin) {
                var temp = RightMargin;
                RightMargin = LeftMargin;
                LeftMargin = temp;
            }
            // Branches on the static Model.Style.PageSize, not on the tree's PaperSetting. For any
            // other size both page definitions stay null unless the single-page block below builds
            // them.
            if (Model.Style.PageSize ==  PageSize.A4) {
                // Fixed sizes in page units: a 60-high title band above the content, a 52.5-wide
                // book-name strip, a 90-high name band, and four stacked photo-mode bands of 35,
                // 70, 70 and 80.
                float title_height = 60;
                float moulu_width = 52.5f;
                float content_title_height = 90;
                float sushi_photo_rank_h = 35;
                float sushi_photo_photo_h = 70;
                float sushi_photo_title_h = 70;
                float sushi_photo_name_h = 80;

                // Content width is the page width less both margins and the strip, truncated to
                // int. A 595-wide page with margins 40 and 20 gives 595 - 40 - 20 - 52.5 = 482.5,
                // stored as 482.
                Model.Style.ContentWidth = (int)(_pageSize.Width - LeftMargin - RightMargin - moulu_width );
                // In PageDefine0 the strip sits at the smaller margin and spans the full printable
                // height. Title band and content start just right of it, and the content begins 60
                // below the top margin. The photo bands stack downward from the top margin, so the
                // name band ends 255 below it.
                _PageDefine0 = new PageDefine
                {

                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF(RightMargin, TopMargin, moulu_width, (float)_pageSize.Height - TopMargin - BottomMargin),
                    ContentArea = new RectangleF(RightMargin + moulu_width,
                    TopMargin + title_height,
                    Model.Style.ContentWidth,
                    (float)_pageSize.Height - TopMargin - BottomMargin - title_height),
                    ContentTitleArea = new RectangleF(RightMargin + moulu_width,
                    TopMargin,
                    Model.Style.ContentWidth,
                    title_height),
                    SushiContentNameArea = new RectangleF(RightMargin + moulu_width,
                     TopMargin + title_height,
                     Model.Style.ContentWidth,
                    content_title_height),
                    SushiPhotoRankArea = new RectangleF(RightMargin + moulu_width,
                     TopMargin,
                     Model.Style.ContentWidth,
                    sushi_photo_rank_h),
                    SushiPhotoPhotoArea = new RectangleF(RightMargin + moulu_width,
                    TopMargin + sushi_photo_rank_h,
                    Model.Style.ContentWidth,
                    sushi_photo_photo_h),
                    SushiPhotoTitleArea = new RectangleF(RightMargin + moulu_width,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h,
                    Model.Style.ContentWidth,
                   sushi_photo_title_h),
                    SushiPhotoNameArea = new RectangleF(RightMargin + moulu_width,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h + sushi_photo_title_h,
                    Model.Style.ContentWidth,
                   sushi_photo_name_h)


                };

                // PageDefine1 mirrors the page: content and bands start at the larger margin, and
                // the strip is placed against the right margin, one unit further left.
                _PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF((float)_pageSize.Width - RightMargin - moulu_width - 1, TopMargin, moulu_width, (float)_pageSize.Height - TopMargin - BottomMargin),
                    ContentArea = new RectangleF(LeftMargin,
                    TopMargin + title_height,
                    Model.Style.ContentWidth,
                    (float)_pageSize.Height - TopMargin - BottomMargin - title_height),
                    ContentTitleArea = new RectangleF(LeftMargin,
                    TopMargin,
                    Model.Style.ContentWidth,
                    title_height),
                    SushiContentNameArea = new RectangleF(LeftMargin,
                     TopMargin + title_height,
                     Model.Style.ContentWidth,
                    content_title_height),
                    SushiPhotoRankArea = new RectangleF(LeftMargin,
                     TopMargin,
                     Model.Style.ContentWidth,
                    sushi_photo_rank_h),
                    SushiPhotoPhotoArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h,
                    Model.Style.ContentWidth,
                    sushi_photo_photo_h),
                    SushiPhotoTitleArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h,
                    Model.Style.ContentWidth,
                   sushi_photo_title_h),
                    SushiPhotoNameArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h + sushi_photo_title_h,
                    Model.Style.ContentWidth,
                   sushi_photo_name_h)
                };
            }
            else if (Model.Style.PageSize ==  PageSize.A3) {
                // Same band sizes as the A4 branch.
                float title_height = 60;
                float moulu_width = 52.5f;
                float content_title_height = 90;
                float sushi_photo_rank_h = 35;
                float sushi_photo_photo_h = 70;
                float sushi_photo_title_h = 70;
                float sushi_photo_name_h = 80;
                // A negative half-strip offset of -26.25, so the A3 strip on PageDefine0 starts
                // partly left of the page edge.
                float offset_width_for_a4 = -moulu_width / 2;

                // The A3 content width subtracts only LeftMargin and half the strip; RightMargin
                // is not subtracted.
                Model.Style.ContentWidth = (int)(_pageSize.Width -LeftMargin - moulu_width / 2);
                // Title, content and name band start right after the shifted strip, at 26.25,
                // while the four photo bands start at LeftMargin.
                _PageDefine0 = new PageDefine
                {

                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF(
                        offset_width_for_a4, 
                        TopMargin, moulu_width, 
                        (float)_pageSize.Height - TopMargin - BottomMargin),
                    ContentArea = new RectangleF(offset_width_for_a4 + moulu_width,
                    TopMargin + title_height,
                    Model.Style.ContentWidth,
                    (float)_pageSize.Height - TopMargin - BottomMargin - title_height),
                    ContentTitleArea = new RectangleF(offset_width_for_a4 + moulu_width,
                    TopMargin,
                    Model.Style.ContentWidth,
                    title_height),
                    SushiContentNameArea = new RectangleF(offset_width_for_a4 + moulu_width,
                     TopMargin + title_height,
                     Model.Style.ContentWidth,
                    content_title_height),
                    SushiPhotoRankArea = new RectangleF(LeftMargin,
                     TopMargin,
                     Model.Style.ContentWidth,
                    sushi_photo_rank_h),
                    SushiPhotoPhotoArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h,
                    Model.Style.ContentWidth,
                    sushi_photo_photo_h),
                    SushiPhotoTitleArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h,
                    Model.Style.ContentWidth,
                   sushi_photo_title_h),
                    SushiPhotoNameArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h + sushi_photo_title_h,
                    Model.Style.ContentWidth,
                   sushi_photo_name_h)


                };

                // The strip on PageDefine1 starts exactly where the content ends, at LeftMargin +
                // ContentWidth.
                _PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF(
                        Model.Style.ContentWidth + LeftMargin,
                        TopMargin, 
                        moulu_width,
                        (float)_pageSize.Height - TopMargin - BottomMargin),
                    ContentArea = new RectangleF(LeftMargin,
                    TopMargin + title_height,
                    Model.Style.ContentWidth,
                    (float)_pageSize.Height - TopMargin - BottomMargin - title_height),
                    ContentTitleArea = new RectangleF(LeftMargin,
                    TopMargin,
                    Model.Style.ContentWidth,
                    title_height),
                    SushiContentNameArea = new RectangleF(LeftMargin,
                     TopMargin + title_height,
                     Model.Style.ContentWidth,
                    content_title_height),
                    SushiPhotoRankArea = new RectangleF(LeftMargin,
                     TopMargin,
                     Model.Style.ContentWidth,
                    sushi_photo_rank_h),
                    SushiPhotoPhotoArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h,
                    Model.Style.ContentWidth,
                    sushi_photo_photo_h),
                    SushiPhotoTitleArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h,
                    Model.Style.ContentWidth,
                   sushi_photo_title_h),
                    SushiPhotoNameArea = new RectangleF(LeftMargin,
                    TopMargin + sushi_photo_rank_h + sushi_photo_photo_h + sushi_photo_title_h,
                    Model.Style.ContentWidth,
                   sushi_photo_name_h)
                };
            }
            // Single-page cut mode overrides the geometry above for full-tree book types.
            if (_tree.Config.PaperCutMode == PaperCutMode.SiglePage) {
                // Writes 15 ranks per page and a node width of 60 into the tree's config. Apart
                // from these config writes, this branch leaves _pageSize and both page definitions
                // as built above.
                if (_tree.Config.BookType == FTBookType.FullTreeOrientation) {
                    var top_margin = 120;
                    var bottom_margin = 120;
                    // Chained assignment that stores 15 both in the config and in rankCount. A
                    // later HangLingLayout call writes the same values.
                    var rankCount = _tree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage = 15;
                    var rankwidth = _tree.Config.ViewSetting.HanglingLineViewSetting.TreeNodeWidth = 60;
                    var pageWidth = rankCount * rankwidth + top_margin * 2;
                    var pageHeight = _tree.Config.ViewSetting.HanglingLineViewSetting.TreeNodeHeight * _tree.Persons.Count + bottom_margin * 2;


                } else {
                    // Content width is made as large as an int allows, so the areas built below
                    // are unbounded in width. AdjustPageDefineForSinglePage later replaces it with
                    // the measured tree width.
                    Model.Style.ContentWidth = Int32.MaxValue;
                    // For 30 ranks, os is 1304 * 30 / 10 = 3912, or 1.5 times the A0 height for
                    // centred and right full trees. This branch rebuilds neither page definition,
                    // so only _pageSize can change.
                    if (_tree.Config.FullTreeRankCount == 30) {
                        var os = 1304 * _tree.Config.FullTreeRankCount / 10;
                        if (_tree.Config.BookType == FTBookType.FullTreeCenter || _tree.Config.BookType == FTBookType.FullTreeRight) {
                            _pageSize = PageSizeConverter.ToSize(PageSize.A0);
                            os = (int)(_pageSize.Height * 1.5);
                        }
                    }
                    else {
                        // Other rank counts give a content height of 150 per rank, so 20 ranks
                        // give 3000. Centred and right full trees also switch to an A0 page using
                        // the same height formula.
                        var os = 150 * _tree.Config.FullTreeRankCount;
                        if (_tree.Config.BookType == FTBookType.FullTreeCenter || _tree.Config.BookType == FTBookType.FullTreeRight) {
                            _pageSize = PageSizeConverter.ToSize(PageSize.A0);
                            os =  150 * _tree.Config.FullTreeRankCount;

                        }
                        // Fixed coordinates replace the margin-based ones: the strip is at x 52.5
                        // with height 722, the title band is 70 high at y 60, and the content
                        // starts at y 130 with height os.
                        _PageDefine0 = new PageDefine
                        {

                            Width = _pageSize.Width,
                            Height = _pageSize.Height,
                            BookNameArea = new RectangleF(52.5f, 60, 52.5f, 722),
                            ContentArea = new RectangleF(105, 130, Model.Style.ContentWidth, os),
                            ContentTitleArea = new RectangleF(105, 60, Model.Style.ContentWidth, 70),
                            SushiContentNameArea = new RectangleF(105, 130, Style.ContentWidth, 80),

                        };

                        // Mirror of the definition above, with the strip at x 482 and the content
                        // at x 72.
                        _PageDefine1 = new PageDefine
                        {
                            Width = _pageSize.Width,
                            Height = _pageSize.Height,
                            BookNameArea = new RectangleF(482, 60, 52.5f, 722),
                            ContentArea = new RectangleF(72, 130, Model.Style.ContentWidth, os),
                            ContentTitleArea = new RectangleF(72, 60, Model.Style.ContentWidth, 70),
                            SushiContentNameArea = new RectangleF(72, 130, Style.ContentWidth, 80),
                        };

                       

                    }
                }

            }
        }

        /// <summary>
        /// Runs at the end of each layout pass, once TreeWidth is final. In single-page mode it
        /// resizes both page definitions so that one page spans the whole tree width. The default
        /// content height is 652 per ten ranks, so 20 ranks give 1304.
        /// </summary>
        private void AdjustPageDefineForSinglePage()
        {
            if (_tree.Config.PaperCutMode == PaperCutMode.SiglePage) {
                var os = 652 * _tree.Config.FullTreeRankCount / 10;

                // ContentWidth now equals the measured tree width, truncated. Both definitions
                // below take their Width from it, and a later layout pass reads this as its page
                // width.
                Model.Style.ContentWidth =(int) _tree.TreeWidth;
                // Centred and right full trees use an A0 page with 1.5 times its height for 30
                // ranks. Otherwise they use an A2 page with 150 per rank, so 20 ranks give 3000.
                if (_tree.Config.BookType == FTBookType.FullTreeCenter || _tree.Config.BookType == FTBookType.FullTreeRight) {
                    if (_tree.Config.FullTreeRankCount == 30) {

                        _pageSize = PageSizeConverter.ToSize(PageSize.A0);
                        os = (int)(_pageSize.Height * 1.5);
                    }
                    else {
                        _pageSize = PageSizeConverter.ToSize(PageSize.A2);
                        os = 150 * _tree.Config.FullTreeRankCount;
                    }

                }

                // With 30 ranks the page height stays that of _pageSize; in the else branch the
                // page height is os, the same value used for the content height.
                if (_tree.Config.FullTreeRankCount == 30) {
                    _PageDefine0 = new PageDefine
                    {

                        Width = Style.ContentWidth,
                        Height = _pageSize.Height,
                        BookNameArea = new RectangleF(52.5f, 60, 52.5f, 722),
                        ContentArea = new RectangleF(105, 130, Model.Style.ContentWidth, os),
                        ContentTitleArea = new RectangleF(105, 60, Model.Style.ContentWidth, 70),
                        SushiContentNameArea = new RectangleF(105, 130, Style.ContentWidth, 80),

                    };

                    _PageDefine1 = new PageDefine
                    {
                        Width = Style.ContentWidth,
                        Height = _pageSize.Height,
                        BookNameArea = new RectangleF(482, 60, 52.5f, 722),
                        ContentArea = new RectangleF(72, 130, Model.Style.ContentWidth, os),
                        ContentTitleArea = new RectangleF(72, 60, Model.Style.ContentWidth, 70),
                        SushiContentNameArea = new RectangleF(72, 130, Style.ContentWidth, 80),
                    };

                } else {
                    _PageDefine0 = new PageDefine
                    {

                        Width = Style.ContentWidth,
                        Height = os,
                        BookNameArea = new RectangleF(52.5f, 60, 52.5f, 722),
                        ContentArea = new RectangleF(105, 130, Model.Style.ContentWidth, os),
                        ContentTitleArea = new RectangleF(105, 60, Model.Style.ContentWidth, 70),
                        SushiContentNameArea = new RectangleF(105, 130, Style.ContentWidth, 80),

                    };

                    _PageDefine1 = new PageDefine
                    {
                        Width = Style.ContentWidth,
                        Height = os,
                        BookNameArea = new RectangleF(482, 60, 52.5f, 722),
                        ContentArea = new RectangleF(72, 130, Model.Style.ContentWidth, os),
                        ContentTitleArea = new RectangleF(72, 60, Model.Style.ContentWidth, 70),
                        SushiContentNameArea = new RectangleF(72, 130, Style.ContentWidth, 80),
                    };

                }
               
            }
        }

        /// <summary>
        /// Draws a hanging-line view onto an A4-sized GDI+ bitmap. It forces 15 ranks per page and
        /// a node width of 60 into the config, then visits the tree items in order.
        /// HangLinglayoutByRank places subtrees and draws their names, RenderHangLingRankRuler
        /// draws detail rulers, and layoutRankRuler only repositions the other rulers; the per-item
        /// results are not checked.
        /// </summary>
        public  void HangLingLayout()
        {
            var top_margin = 120;
            var bottom_margin = 120;
            var rankCount = _tree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage = 15;
            var rankwidth = _tree.Config.ViewSetting.HanglingLineViewSetting.TreeNodeWidth = 60;


            var pageWidth = rankCount * rankwidth + top_margin * 2;
            var pageHeight = _tree.Config.ViewSetting.HanglingLineViewSetting.TreeNodeHeight * _tree.Persons.Count + bottom_margin * 2;
            var pageSize = PageSizeConverter.ToSize(PageSize.A4);

            // The A4 size in points is used directly as the bitmap's pixel size, and XGraphics
            // draws onto it through the GDI+ Graphics.
            var pageBitmap = new Bitmap((int)pageSize.Width, (int)pageSize.Height);
            Graphics g = Graphics.FromImage(pageBitmap);
            var image0 = GdiBridge.FromGdiPlusImage(pageBitmap);
            var gfx = GdiRaster.FromGraphics(g, pageSize);

            foreach (var item in _tree.TreeItems) {

                if (item is SubTree) {
                    var subtree = item as SubTree;
                    var succ = HangLinglayoutByRank(subtree, gfx);
                }
                else if (item is RankRuler) {
                    var ruler = item as RankRuler;
                    if (ruler.IsDetail) {
                        RenderHangLingRankRuler(ruler, gfx);
                    }
                    else {
                        var succ = layoutRankRuler(ruler);

                    }
                }
            }
        }

        /// <summary>
        /// Draws one vertical rank label for each rank from FromRank through ToRank, at the y given
        /// by YRuler. For a detail ruler with DiaoPai info it also draws a white panel holding that
        /// text alongside the labels. Label text is the rank passed through
        /// TextUtil.NumberToChinese with the period dictionary, followed by the period name.
        /// </summary>
        private void RenderHangLingRankRuler(RankRuler ruler , XGraphics gfx)
        {
            int diaoPaiHeight = 0;
            int diaoPaiXOffset = 0;
            var diaoPaiFont = _tree.Config.ViewSetting.DetailViewSetting.OushiDiaoPaiTextFont;
            // Only a detail ruler that HasDiaoPai reserves room for the panel. Labels then move by
            // the DiaoPai font height plus 20 (a 16-high font gives 36), with a 5 offset back for
            // right-to-left reading.
            if (ruler.IsDetail && ruler.HasDiaoPai) {
                diaoPaiXOffset = 5;
                diaoPaiHeight = diaoPaiFont.Height + 20;
            }
            var rankX = ruler.X;
            var rankRight = ruler.X - ruler.Width;

            var bgColor = _tree.Config.ViewSetting.PagodaViewSetting.RankTextColor;
            var drawBorder = _tree.Config.ViewSetting.PagodaViewSetting.DrawRankBorder;
            var drawBgImage = _tree.Config.ViewSetting.PagodaViewSetting.DrawRankBgImage;
            var bgImage = _tree.Config.ViewSetting.PagodaViewSetting.RankBgImage;
            XRect rect;
            XPen borderPen = XPens.Black;
            XPen backgroudPen = new XPen(XColors.Black, 1.5);
            XBrush xBrush = new XSolidBrush(Color.White.ToXColor());
            XBrush reverseBrush = XBrushes.Blue;
            YRuler yRuler = new YRuler();
            // Rows start at the bottom of PageDefine0's title band, one row per rank, each
            // ContentArea.Height / Style.RankCout high.
            yRuler.generateYRuler(PageDefine0.ContentTitleArea.Bottom, this.PageDefine0.ContentArea.Height / Style.RankCout);
            XFont font = _tree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
            if (ruler.IsDetail) font = _tree.Config.ViewSetting.DetailViewSetting.OushiRankTextFont;
            string p_str = _tree.Config.DomainSetting.FTPeriodName;
            int count = 0;
            for (int rank = ruler.FromRank; rank <= ruler.ToRank; rank++) {
                var realY = yRuler.getRuleHeightForRank(rank, ruler.FromRank);
                XTextFormatter tf = new XTextFormatter(gfx);
                string str = TextUtil.NumberToChinese(rank, _tree.Config.DomainSetting.PeroidDict) + p_str;
                // Label boxes are at least four font heights tall; longer strings get one row per
                // character, so a 6-character label gets 6.
                int col_count = 4;
                if (str.Length > 4)
                    col_count = str.Length;
                // Reading left, the box sits right of ruler.X, past the panel. Reading right, it
                // ends at ruler.X minus the panel, moved back 5 when a panel exists.
                if (_tree.Config.ReadingOrientation == ReadingOrientation.Left) {
                    rect = new XRect(ruler.X + diaoPaiHeight, realY, font.Height, col_count * font.Height);
                } else {
                    rect = new XRect(ruler.X - diaoPaiHeight -font.Height + diaoPaiXOffset , realY, font.Height, col_count * font.Height);
                }

                // Text is centred vertically in the box. With a 16-high font, a 4-row box is 64
                // high and a 3-character label 48 high, so drawing starts 8 below the box top.
                var totalHeight = str.Length * font.Height;
                // TenPagoda books draw square boxes filled black when borders are on, then the
                // label in white over them. The fill has to come before the text, or it would
                // cover it.
                if (_tree.Config.BookType == FTBookType.TenPagodaRight || _tree.Config.BookType == FTBookType.TenPagodaLeft) {
                    XRect drawRect = new XRect(rect.X, rect.Y + (rect.Height / 2) - (double)totalHeight / 2, rect.Width, totalHeight);
                    XRect outerRect = new XRect(rect.X - 2, rect.Y - 2, rect.Width + 4, rect.Height + 6);
                    if (drawBorder)
                        gfx.DrawRectangle(borderPen, outerRect);
                    var rankstr = TextUtil.ToPortaitString(str);
                    if (drawBorder) {
                        gfx.DrawRectangle(borderPen, outerRect);
                        gfx.DrawRectangle(XBrushes.Black, outerRect);
                    }
                    tf.DrawString(rankstr, font, xBrush, drawRect, XStringFormats.TopLeft);
                }
                else {
                    // Other book types draw a filled rounded box and a second rounded outline 5
                    // units outside it. The left and right branches differ only in their x offsets
                    // (+19/+15/+10 against -3/-7/-12).
                    if(_tree.Config.ReadingOrientation == ReadingOrientation.Left) {
                        XRect drawRect = new XRect(rect.X + 19, rect.Y + (rect.Height / 2) - (double)totalHeight / 2, rect.Width, totalHeight);
                        XRect outerRect = new XRect(rect.X + 15, rect.Y - 2, rect.Width + 4, rect.Height + 6);
                        XRect borderRect = new XRect(rect.X + 10, rect.Y - 7, rect.Width + 14, rect.Height + 16);
                        var rankstr = TextUtil.ToPortaitString(str);
                        // The optional background image goes first so that the box and text paint
                        // over it.
                        if (drawBgImage)
                            gfx.DrawImage(bgImage, outerRect);
                        if (drawBorder) {
                            gfx.DrawRoundedRectangle(XBrushes.Black, outerRect, new XSize(12, 12));
                            gfx.DrawRoundedRectangle(borderPen, borderRect, new XSize(12, 12));
                        }
                        tf.DrawString(rankstr, font, xBrush, drawRect, XStringFormats.TopLeft);
                        count++;
                    }
                    else {
                        XRect drawRect = new XRect(rect.X - 3, rect.Y + (rect.Height / 2) - (double)totalHeight / 2, rect.Width, totalHeight);
                        XRect outerRect = new XRect(rect.X - 7, rect.Y - 2, rect.Width + 4, rect.Height + 6);
                        XRect borderRect = new XRect(rect.X - 12, rect.Y - 7, rect.Width + 14, rect.Height + 16);
                        var rankstr = TextUtil.ToPortaitString(str);
                        if (drawBgImage)
                            gfx.DrawImage(bgImage, outerRect);
                        if (drawBorder) {
                            gfx.DrawRoundedRectangle(XBrushes.Black, outerRect, new XSize(12, 12));
                           gfx.DrawRoundedRectangle(borderPen, borderRect, new XSize(12, 12));
                        }

                        tf.DrawString(rankstr, font, xBrush, drawRect, XStringFormats.TopLeft);
                        count++;
                    }
                }

            }
            _lastRankRuler = ruler;
            if (ruler.HasDiaoPai && ruler.IsDetail) {
                XRect rect3;
                XRect rect4;
                var diaoPaiName = TextUtil.ToPortaitString(ruler.DiaoPaiInfo);
                // Panel text is one font height per character. It is centred in a panel that spans
                // PageDefine0's full content height.
                double diaoPaiHeoghit = diaoPaiFont.Height * ruler.DiaoPaiInfo.Length;
                if (_tree.Config.ReadingOrientation == ReadingOrientation.Left) {
                    rect3 = new XRect(ruler.X, PageDefine0.ContentTitleArea.Bottom, diaoPaiHeight - 10, PageDefine0.ContentArea.Height);
                } else {
                    rect3 = new XRect(ruler.X - diaoPaiHeight + 15, PageDefine0.ContentTitleArea.Bottom, diaoPaiHeight - 10, PageDefine0.ContentArea.Height);
                }

                var drawy = rect3.Top + (rect3.Height / 2) - diaoPaiHeoghit / 2;
                rect4 = new XRect(rect3.X + 5, drawy, diaoPaiHeight, diaoPaiHeoghit);

                XTextFormatter tf2 = new XTextFormatter(gfx);
                // A white filled rectangle with a black outline, then the DiaoPai text in black
                // inside the centred rectangle.
                gfx.DrawRectangle(XPens.Black, System.Drawing.Brushes.White, rect3);
                tf2.DrawString(diaoPaiName, diaoPaiFont, System.Drawing.Brushes.Black, rect4);
            }
        }

        /// <summary>
        /// Hanging-line placement: nodes go in columns, one per rank at the X from an XRuler, and
        /// stack downward under their parent's NodeY. At the first new parent whose NodeY lies
        /// within the font size of the previous node's, it sets that node's DetailHeight to the gap
        /// plus the font size and returns false. Otherwise every node gets a 20-high slot and its
        /// name drawn, and the stacked total plus 5 is added to subTree.Height.
        /// </summary>
        public bool HangLinglayoutByRank(SubTree subTree , XGraphics gfx)
        {
            bool success = true;
            double predictX = 20;
            var fromRank = subTree.Root.Rank;
            // Covers RankCountInPage ranks from the root, so root rank 3 with 15 per page covers
            // ranks 3 to 17.
            var toRank = subTree.Root.Rank + _tree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage -1;
            var rankCount = _tree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage;
            var threhold = (float)_tree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Size;
            var titleHegiht = _tree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Height + Style.TitleStrMargin;
            
            XRuler xruler = new XRuler(rankCount);
            
            int topMargin;
            topMargin = _tree.Config.ViewSetting.PagodaViewSetting.TopMargin;
            
            int leftMargin;
            leftMargin = _tree.Config.ViewSetting.PagodaViewSetting.LeftMargin;

            int rankwidth;
            rankwidth = _tree.Config.ViewSetting.PagodaViewSetting.RankWidth;

            int rankHeight;
            rankHeight = _tree.Config.ViewSetting.PagodaViewSetting.RankHeighth; 

            int yspace;
            yspace = _tree.Config.ViewSetting.PagodaViewSetting.YSpace;
            int xspace;
            xspace = _tree.Config.ViewSetting.PagodaViewSetting.XSpace;
            // Each rank column is the content width divided by the rank count, so 482 / 15 gives
            // about 32.1.
            var  rankW = PageDefine0.ContentArea.Width/rankCount;

            subTree.RankXRulers = xruler.generateXRulerItem(0, rankW, leftMargin, xspace, rankwidth);

            int totalheigt = 0;
            var titletF = _tree.Config.ViewSetting.PagodaViewSetting.TreeTitleTextFont;
            XTextFormatter pTf = new XTextFormatter(gfx);
            for (int rank = fromRank; rank <= toRank; rank++) {
                List<PagodaTreeNode> childs = new List<PagodaTreeNode>();
                subTree.Root.CollectChildsByRank(rank, childs);
                float realY = (float)subTree.Y;

                var realX = xruler.getXForRank(rank, fromRank);
                PagodaTreeNode parent = null;
                PagodaTreeNode lastPrentt = null;
                foreach (var child in childs) {
                    if (child.Parent != null) {
                        if (child.Parent != parent) {
                            realY = child.Parent.NodeY;
                            parent = child.Parent as PagodaTreeNode;
                            if(lastPrentt!=null && Math.Abs(lastPrentt.NodeY - realY) < threhold) {
                                lastPrentt.DetailHeight = (float)(realY - lastPrentt.NodeY) + threhold;

                                success = false;

                                return success;
                            }

                        } else {
                            // A later sibling of the same parent follows the previous sibling's
                            // total height plus YSPACE. lastPrentt is set here because an earlier
                            // child of this rank recorded the parent.
                            realY += lastPrentt.TotalHeightIncludeChilds + PagodaTreeNode.YSPACE;
                        }


                    } else {
                        realY = (float)subTree.Y;
                    }

                    // 分割跨页问题
                    var hasLine = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, realY, titleHegiht);
                    if (hasLine) {
                        realY += titleHegiht;
                        totalheigt += titleHegiht;
                        child.DetailHeight = titleHegiht;
                    }

                    child.NodeX = realX;
                    child.NodeY = realY;
                    // Every node then takes a fixed 20-high slot, which also replaces any
                    // DetailHeight set by a split above.
                    var predictY = 20;
                    realY += predictY;
                    totalheigt += predictY;
                    child.DetailHeight = predictY;
                    lastPrentt = child;
                    // Names are drawn 50 right and 50 down from the node position, in a box 100
                    // wide.
                    XRect source = new XRect(child.NodeX + 50, child.NodeY + 50, 100, child.DetailHeight);

                    pTf.DrawString(child.Name.ToString(), titletF, XBrushes.Black, source);
                }


            }
            subTree.Height += totalheigt + 5;
            return success;
        }

        /// <summary>
        /// The body matches Layout below step for step, and both must be kept equal for their
        /// results to agree.
        /// </summary>
        public  void Layout22()
        {
            // Int32.MaxValue means no detail section has started yet. The first item flagged
            // isDetailStart replaces it with the page where the details begin.
            _tree.DetailStartAtIndex = Int32.MaxValue;
            // Clears every item's dX and the node offsets so this pass starts from the initial
            // positions. Descriptors are generated next, before ComputeTreeWidth measures the
            // detail subtrees.
            ClearAlld();

            GenerateDetailDescriptors(Tree.Config);

            // Sets TreeWidth and a provisional PageCount. TreeWidth becomes the start X for
            // right-to-left reading.
            ComputeTreeWidth();

            bool isStartFromOddPage = _tree.Config.PaperSetting.IsStartFromOddPage;
            bool isDetailStartFromOddPage = _tree.Config.PaperSetting.IsDetailStartFromOddPage;
            var maxCount = 0;
            // Positions are signed by LeftOrRight, since every step subtracts LeftOrRight times a
            // width. Reading right, X starts at TreeWidth; reading left, it starts at 0. The
            // distance from the start is taken as startX - LeftOrRight * X.
            double offsetX = (int)_tree.Orientation == (int)ReadingOrientation.Left ? 0 : _tree.TreeWidth;
            var leftOrRight = _tree.Config.LeftOrRight;
            double startX = (int)_tree.Orientation == (int)ReadingOrientation.Left ? 0 : _tree.TreeWidth;
            double endX = 0;
            double lastSubTreeWidth = 0;
            _tree.StartX = startX;
            // The first item is placed one of its own widths from the start. With TreeWidth 2000,
            // a first width of 300 and no padding, reading right gives X = 1700.
            if (_tree.TreeItems.Count > 0)
                lastSubTreeWidth = _tree.TreeItems[0].Width;
            XFont sushiPeopleDetailFont = Tree.Config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;


            // When the book must open on an odd page and page 0 is not odd for PdfStartPage,
            // everything moves one page width further along.
            if (isStartFromOddPage) {
                var isOdd = SplitUtil.isPageOdd(0, _tree.Config.PdfStartPage, 0);

                if (!isOdd) {
                    offsetX -= leftOrRight * PageDefine0.ContentArea.Width;
                }
            }

            foreach (var treeItem in _tree.TreeItems) {
                max_detail_layout = 0;
                //重置子树蓝的位置
                offsetX -= treeItem.paddingToLast;
                
                // A detail start jumps to 5 units inside the next page. Reading right with StartX
                // 2000, page width 500 and a tentative X of 1300: (2000 - 1300) / 500 = 1, so X =
                // 2000 - 2 * 500 - 5 = 995 and DetailStartAtIndex = 2.
                if (treeItem.isDetailStart) {
                    if (_tree.Orientation == ReadingOrientation.Right) {
                        treeItem.X = offsetX - leftOrRight * lastSubTreeWidth; 
                        var startPageIndex = (int)(_tree.StartX -  treeItem.X)/(int)_PageDefine0.ContentArea.Width;
                        treeItem.X = _tree.StartX - (startPageIndex + 1) * PageDefine0.ContentArea.Width - 5 ;
                        _tree.DetailStartAtIndex = startPageIndex + 1;
                        var isOdda = SplitUtil.isPageOdd(_tree.DetailStartAtIndex, _tree.Config.PdfStartPage, _tree.DetailStartAtIndex);
                        // If the detail section must open on an odd page and that page is not odd,
                        // it moves one more page and the index grows by one.
                        if(!isOdda & isDetailStartFromOddPage) {
                            treeItem.X -= PageDefine0.ContentArea.Width;
                            _tree.DetailStartAtIndex+=1;
                        }
                        

                    } else {

                        // Reading left, a tentative X of 1300 with page width 500 gives index 2,
                        // so X = 3 * 500 + 5 = 1505 and DetailStartAtIndex = 3.
                        treeItem.X = offsetX - leftOrRight * lastSubTreeWidth;
                        var startPageIndex = (int)treeItem.X / (int)_PageDefine0.ContentArea.Width;
                        treeItem.X = (startPageIndex + 1) * PageDefine0.ContentArea.Width + 5;
                        _tree.DetailStartAtIndex = startPageIndex + 1;
                        var isOdda = SplitUtil.isPageOdd(_tree.DetailStartAtIndex, _tree.Config.PdfStartPage, _tree.DetailStartAtIndex);
                        if (!isOdda & isDetailStartFromOddPage) {
                            treeItem.X += PageDefine0.ContentArea.Width;
                            _tree.DetailStartAtIndex += 1;
                        }
                       

                    }
                }
                else {
                    treeItem.X = offsetX - leftOrRight * lastSubTreeWidth;
                }
                //设置子树相对在页面里的Y定位
                double topOffset = 10;
                // Every item starts 10 below PageDefine0's title band and is given the full
                // content height.
                treeItem.Y = _PageDefine0.ContentTitleArea.Bottom + topOffset;
                treeItem.Height = _PageDefine0.ContentArea.Height;
                //将每颗子树按照层来布局
                if (treeItem is SubTree) {

                    var subtree = treeItem as SubTree;

                    var succ = layoutByRank(subtree);
                    if (!succ) {
                        succ = layoutByRankUntilSuccess(subtree);
                    }

                }
                else if (treeItem is SubDetailTree) {
                    var subtree = treeItem as SubDetailTree;

                    var succ = false;
                    if (_tree.DetailTreeType == DetailTreeType.Oushi) {
                        succ = layoutByRankForDetail(subtree);
                        if (!succ) {
                            succ = layoutOushiDetailUntilSuccess(subtree);
                        }
                       
                    }
                    else {
                        succ = layoutByRankForSushiDetail(treeItem as SubDetailTree);
                    }

                }
                else if (treeItem is RankRuler) {
                    var ruler = treeItem as RankRuler;
                    if (ruler.IsDetail) {
                        layoutDetailRankRuler(ruler);

                    } else {
                        var succ = layoutRankRuler(ruler);

                    }


                }
                else if (treeItem is SuShiDetailRankRuler) {
                   
                    var succ = layoutSushiDetailRankRuler(treeItem as SuShiDetailRankRuler);
                }

                //recorrect dx;
                treeItem.X += leftOrRight * treeItem.dX;
                var scrValue = startX - leftOrRight * treeItem.X;
                treeItem.PageIndex = (int)(scrValue / _PageDefine0.ContentArea.Width);
                offsetX = treeItem.X - leftOrRight * PagodaTreeNode.XSPACE;
                lastSubTreeWidth = treeItem.Width;
            }

            endX = offsetX - leftOrRight * lastSubTreeWidth;
            double totalTreeWidth = startX - leftOrRight * endX;
            var realpages = totalTreeWidth / _PageDefine0.ContentArea.Width;
            var threadhold = _tree.Config.BookEndDiffrence;
            if (realpages - (int)realpages >= threadhold) {
                _tree.PageCount = (int)realpages + 1;
            }
            else {
                _tree.PageCount = (int)realpages;
            }
            if (_tree.Config.PaperSetting.PageSize == FamilyTreePageSize.A3) {
                if (_tree.PageCount % 2 != 0) {
                    _tree.PageCount += 1;
                }
            }


            _tree.EndX = endX;
            _tree.TreeWidth = totalTreeWidth;
            ComputePageIndexs();
            AdjustPageDefineForSinglePage();
            Tree.BuildDirectory();

        }

        /// <summary>
        /// Clears and recomputes the root's widths, sets the subtree Width from them, and reruns
        /// layoutByRank; each failed pass has already added to a node's dWidth. It recurses until a
        /// pass succeeds, going one level deeper for each failed pass.
        /// </summary>
        private bool layoutByRankUntilSuccess (SubTree subTree)
        {
            bool succ = false;
            subTree.Root.ClearWidths();
            subTree.Root.caculateShouldHaveWidth(Tree.Config);
            subTree.Width = subTree.Root.TotalWidthIncludeChilds;
            succ = layoutByRank(subTree);
            if (!succ) {
                return layoutByRankUntilSuccess(subTree);
            }

            return succ;

        }

        /// <summary>
        /// Loop form of the same retry for Oushi detail trees. It uses detail widths and the
        /// dDetailWidth that each failed layoutByRankForDetail has grown.
        /// </summary>
        private bool layoutOushiDetailUntilSuccess(SubDetailTree subTree)
        {
            bool succ = false;

            while (!succ) {
                subTree.Root.ClearDetailWidths();
                subTree.Root.caculateShouldHaveWidthForDetail(Tree.Config);
                subTree.Width = subTree.Root.TotalWidthForDetail;
                succ = layoutByRankForDetail(subTree);
            }


            return succ;

        }


        /// <summary>
        /// Resets dX on every tree item, and clears node data through each normal subtree's root.
        /// Detail subtrees are reached only by the item loop.
        /// </summary>
        private void ClearAlld()
        {
            foreach (var item in _tree.TreeItems) {
                item.dX = 0;
            }
            foreach (var subtree in _tree.SubTrees) {
                subtree.Root.ClearAlld();
            }
        }

        /// <summary>
        /// Builds node descriptions for each detail subtree before widths are measured. Oushi
        /// descriptors are one font height wide and get 0.8 of a rank row, so a content height of
        /// 700 with RankCout 5 gives 140 per row and 112. Sushi descriptors get the content height
        /// less the name band and 20 (700 - 90 - 20 = 590), or in photo mode the space below the
        /// photo name band.
        /// </summary>
        private void GenerateDetailDescriptors(FTConfig config)
        {
            XFont detailFont = _tree.DetailTreeType == DetailTreeType.Oushi ? config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont : config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;
            int descriptorWidth = detailFont.Height;
            foreach (var subtree in _tree.SubDetailTrees) {
                if (_tree.DetailTreeType == DetailTreeType.Oushi) {
                    subtree.Root.GenerateNodeDescriptions(descriptorWidth, (0.8f) * this._PageDefine0.ContentArea.Height / Style.RankCout, FTTree.Config);
                } else {

                    float height = PageDefine0.ContentArea.Height - (float)this._PageDefine0.SushiContentNameArea.Height - 20;
                    if(config.ViewSetting.DetailViewSetting.SushiDetailType == SushiDetailType.PhotoMode) {
                        height = PageDefine0.ContentArea.Bottom - PageDefine0.SushiPhotoNameArea.Bottom ;
                    }
                    descriptorWidth = detailFont.Height;

                    // Sushi detail subtrees also take the full content height here.
                    subtree.Height = this._PageDefine0.ContentArea.Height;
                    subtree.Root.GenerateNodeDescriptions(descriptorWidth, height, FTTree.Config);
                }
            }
        }

        /// <summary>
        /// Measures each subtree's width from its root. Normal trees include all children, Oushi
        /// detail trees use their detail width, and Sushi detail trees ask the root. Each height is
        /// set to the page height, and then the widths are totalled.
        /// </summary>
        private void ComputeTreeWidth()
        {
            foreach (var subTree in _tree.SubTrees) {
                subTree.Root.caculateShouldHaveWidth(Tree.Config);
                subTree.Width = subTree.Root.TotalWidthIncludeChilds;
                subTree.Height = _PageDefine0.Height;

            }
            foreach (var subTree in _tree.SubDetailTrees) {
                if (_tree.DetailTreeType == DetailTreeType.Oushi) {
                    subTree.Root.caculateShouldHaveWidthForDetail(Tree.Config);
                    subTree.Width = subTree.Root.TotalWidthForDetail;
                    subTree.Height = _PageDefine0.Height;
                } else {
                    subTree.Width = subTree.Root.GetSushiDetailWidth(Tree.Config);
                    subTree.Height = _PageDefine0.Height;

                }
            }
            ComputeTreeWidthAndPageCount();
        }

        /// <summary>
        /// Adds one XSPACE per item to the item widths. The provisional page count is one more than
        /// the page total rounded up, so 4.0 pages give 5 and 4.2 pages give 6; Layout later
        /// replaces this count.
        /// </summary>
        private void ComputeTreeWidthAndPageCount()
        {
            double totalWidth = 0;
            foreach (var treeItem in _tree.TreeItems) {
                totalWidth += treeItem.Width + PagodaTreeNode.XSPACE;
            }
            _tree.TreeWidth = totalWidth;


            var pages = totalWidth / _PageDefine0.ContentArea.Width;
            if (pages > (int)pages) {
                _tree.PageCount = ((int)pages + 2);
            }
            else {
                _tree.PageCount = ((int)pages + 1);
            }

        }


        /// <summary>
        /// Places one normal subtree rank by rank. It first moves the root's title column off a
        /// page edge, then lays out each rank's nodes from their parent's X, and the far edge of
        /// all nodes sets subTree.Width. It returns false without finishing when two sibling groups
        /// come closer than the font size, after widening the earlier node's dWidth.
        /// </summary>
        private bool layoutByRank(SubTree subTree)
        {
            var leftOrRight = _tree.Config.LeftOrRight;
            int titleHegiht = Tree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont.Height + Style.TitleStrMargin;
            double realSubTreeRight = 0;
            bool hasLine= false;
            // Reading right, the subtree grows toward smaller X from subTree.X. If the title
            // column, titleHegiht wide, would cross a page edge, X moves by that width.
            if (_tree.Orientation == ReadingOrientation.Right) {
                realSubTreeRight = subTree.X - subTree.Root.getSelfWidth(Tree.Config);
                //判断此子树是否会跨页☆；
                hasLine = SplitUtil.HasSplitByLineRightSingle(this._tree.StartX, _PageDefine0.ContentArea.Width, subTree.X, titleHegiht);
                if (hasLine) {
                    subTree.X -= titleHegiht;
                }
            } else {
                realSubTreeRight = subTree.X + subTree.Root.getSelfWidth(Tree.Config);
                hasLine = SplitUtil.HasSplitByLineLeftDouble(_PageDefine0.ContentArea.Width, subTree.X, titleHegiht);
                if (hasLine) {
                    subTree.X += titleHegiht;
                }
            }

            // Rank rows start at the bottom of the title band, each ContentArea.Height /
            // Style.RankCout high.
            YRuler y2 = new YRuler();
            y2.generateYRuler(_PageDefine0.ContentTitleArea.Bottom, this._PageDefine0.ContentArea.Height / Style.RankCout);

            //子树从开始层数到结束层数的范围
            var fromRank = subTree.Root.Rank;
            // A subtree spans Style.RankCout ranks, starting at the root's rank.
            var toRank = subTree.Root.Rank + Style.RankCout - 1;
            int realPagodaHeight = 0;
            bool layoutSuccess = true;
            var threhold = (float)Tree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont.Size;
            for (int rank = fromRank; rank <= toRank; rank++) {
                List<PagodaTreeNode> childs = new List<PagodaTreeNode>();
                subTree.Root.CollectChildsByRank(rank, childs);
                float realX = (float)subTree.X;

                var realY = y2.getRuleHeightForRank(rank, fromRank);
                PagodaTreeNode parent = null;
                PagodaTreeNode lastPrentt = null;
                foreach (var child in childs) {
                    if (child.Parent != null) {
                        // The first child of a new parent starts at the parent's NodeX.
                        if (child.Parent != parent) {
                            realX = child.Parent.NodeX;
                            parent = child.Parent as PagodaTreeNode;
                            // Collision: when the new parent's X lies within the font size of the
                            // previous node's, that node's dWidth grows by the signed gap plus the
                            // font size and the pass stops. With font size 12, previous NodeX 400,
                            // new X 395 and LeftOrRight 1: dWidth += 5 + 12 = 17.
                            if (lastPrentt != null && Math.Abs(lastPrentt.NodeX - realX) < threhold) {
                                lastPrentt.dWidth += leftOrRight * (lastPrentt.NodeX - realX) + threhold;

                                layoutSuccess = false;

                                return layoutSuccess;
                            }

                        } else {
                            // lastPrentt is non-null here because an earlier child of the same
                            // parent set it. With the childwidth already subtracted after that
                            // sibling, the gap between siblings is its returned width plus its
                            // TotalWidthIncludeChilds plus XSPACE.
                            realX -= leftOrRight * (lastPrentt.TotalWidthIncludeChilds + PagodaTreeNode.XSPACE);
                        }


                    } else {
                        realX = (float)subTree.X;
                    }


                    child.NodeX = realX;
                    child.NodeY = realY;

                    
                    // LayoutMeAndSpouses places the node and its spouses, given StartX and the
                    // page width, and returns the width they use. X advances by that width, and
                    // the width becomes the node's dWidth.
                    var childwidth = child.LayoutMeAndSpouses((float)_tree.StartX ,_PageDefine0.ContentArea.Width, _tree.Config);
                    realX -= leftOrRight * childwidth;
                    realPagodaHeight += (int)childwidth;
                    child.dWidth = childwidth;
                    lastPrentt = child;

                    
                    // Tracks the furthest edge reached by any node, which can lie beyond the
                    // root's own width.
                    if (Tree.Config.ReadingOrientation == ReadingOrientation.Right) {
                        double tempB = child.NodeX - child.getSelfWidth(Tree.Config);
                        if (tempB < realSubTreeRight) {
                            realSubTreeRight = tempB;
                        }
                    } else {
                        double tempB = child.NodeX + child.getSelfWidth(Tree.Config);
                        if (tempB > realSubTreeRight) {
                            realSubTreeRight = tempB;
                        }
                    }

                }

            }
            subTree.Width = leftOrRight * (subTree.X - realSubTreeRight);
           
            // Centred full-tree books re-centre parents over their children after placement.
            if (_tree.Config.BookType == FTBookType.FullTreeCenter) {
                CenterLayoutSubTree(subTree);
            }
            return layoutSuccess;

        }

        /// <summary>
        /// Moves each parent to the midpoint of its first and last child's NodeX (children at 400
        /// and 200 put it at 300) and re-lays it out with its spouses. Ranks run from the deepest
        /// up to the root so that each parent uses children that are already centred. subTree.X
        /// then follows the root.
        /// </summary>
        private void CenterLayoutSubTree(SubTree subTree)
        {
            var fromRank = subTree.Root.Rank;
            var toRank = subTree.Root.Rank + Style.RankCout - 1;

            for (int rank = toRank; rank >= fromRank; rank--) {
                List<PagodaTreeNode> childs = new List<PagodaTreeNode>();
                subTree.Root.CollectChildsByRank(rank, childs);
                foreach (var child in childs) {
                    if (child.Childs.Count > 0) {
                        var fChild = child.Childs.First();
                        var lChild = child.Childs.Last();
                        child.NodeX = (fChild.NodeX + lChild.NodeX) / 2;

                        child.LayoutMeAndSpouses((float)_tree.StartX, _PageDefine0.ContentArea.Width, _tree.Config);
                    }
                }
            }
            subTree.X = subTree.Root.NodeX;
        }

        /// <summary>
        /// Oushi detail placement over five ranks from the root. Nodes are shifted clear of page
        /// edges, laid out with their descriptors, and checked against the previous sibling's last
        /// descriptor. On overlap the earlier node's dDetailWidth grows and the method returns
        /// false so the caller can recompute widths.
        /// </summary>
        private bool layoutByRankForDetail(SubDetailTree detailSubTree)
        {
            //向左右偏移一下
            double detailSubTreeRight = detailSubTree.X;
           
            var leftOrRight = _tree.Config.LeftOrRight;
            XFont detailPeopleFont = Tree.Config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont;
            int titleHegiht = Tree.Config.ViewSetting.DetailViewSetting.OushiPeopleTextFont.Height + Style.TitleStrMargin;
            int xoffset = Style.TitleStrMargin * 2;
            // displayLeft is the subtree's distance into its page: (StartX - X) mod page width
            // reading right, or X mod page width reading left. StartX 2000, X 1530 and width 500
            // give 470.
            int displayLeft = (int)(_tree.StartX - detailSubTree.X) % (int)this._PageDefine0.ContentArea.Width;

            if (_tree.Config.ReadingOrientation == ReadingOrientation.Left) {
                displayLeft = (int)(detailSubTree.X) % (int)this._PageDefine0.ContentArea.Width;

            }
            // Too close to the page end for a title (500 - 470 = 30 < titleHegiht) moves the
            // subtree into the next page by the title height plus twice TitleStrMargin. Just past
            // a page start, it moves by xoffset alone.
            if (displayLeft > 0 && this._PageDefine0.ContentArea.Width - displayLeft < titleHegiht) {
                detailSubTree.X -= leftOrRight * (titleHegiht + xoffset);
            }

            if (displayLeft > 0 && displayLeft < xoffset) {
                detailSubTree.X -= leftOrRight * xoffset;
            }
            YRuler yRule = new YRuler();
            yRule.generateRankRulerForDetail(_PageDefine0.ContentTitleArea.Bottom, this._PageDefine0.ContentArea.Height / Style.RankCout);

            //子树从开始层数到结束层数的范围
            var fromRank = detailSubTree.Root.Rank;
            // Five ranks: the root's own rank and four below it.
            var toRank = detailSubTree.Root.Rank + 4;
            int realSubTreeHeight = 0;
            var threhold = (int)Tree.Config.ViewSetting.DetailViewSetting.OushiPeopleTextFont.Size;
            bool layoutSuccess = true;
            var detailSubTreeRightOrLeft = leftOrRight * (detailSubTree.X - detailSubTree.Root.getSelfWidthForDetail(Tree.Config));
        
            for (int rank = fromRank; rank <= toRank; rank++) {
                List<PagodaTreeNode> childs = new List<PagodaTreeNode>();
                detailSubTree.Root.CollectChildsByRank(rank, childs);
                double detailX = (float)detailSubTree.X;
                float realY = yRule.getRankYForDetail(rank, fromRank);
                PagodaTreeNode parent = null;
                PagodaTreeNode lastPrentt = null;
                foreach (var child in childs) {
                    // nodeHeight is reset for each child, so the sibling step below uses only the
                    // previous sibling's detail width plus XSPACE.
                    var nodeHeight = 0;
                    if (child.Parent != null) {
                        if (child.Parent != parent) {
                            detailX = ((PagodaTreeNode)child.Parent).DetailX;
                            parent = (PagodaTreeNode)child.Parent;


                        } else {
                            detailX -= leftOrRight * (lastPrentt.TotalWidthForDetail + PagodaTreeNode.XSPACE + nodeHeight);
                        }


                    } else {
                        detailX = (float)detailSubTree.X;
                    }

                    // Each node is also moved off page edges. Within the font size of either edge
                    // it shifts by twice the font size reading right, or by once reading left, and
                    // the shift is counted in nodeHeight.
                    var offset = threhold * 2;
                    int displayleft = (int)(_tree.StartX - detailX) % (int)this._PageDefine0.ContentArea.Width;

                    if (_tree.Config.ReadingOrientation == ReadingOrientation.Left) {
                        displayleft = (int)(detailX) % (int)this._PageDefine0.ContentArea.Width;
                        offset  = threhold;
                    }

                    if (displayleft > 0 && (displayleft < threhold || this._PageDefine0.ContentArea.Width - displayleft < threhold)) {
                        detailX -= leftOrRight * offset;
                        nodeHeight+=offset;
                    }

                    child.DetailX = detailX;

                    child.DetailY = realY;
                    // Each node is one rank row high. LayoutDescriptors places its descriptors and
                    // returns the width they take.
                    child.DetailHeight = this._PageDefine0.ContentArea.Height / Style.RankCout;
                    nodeHeight += child.LayoutDescriptors(_tree.StartX, _PageDefine0.ContentArea.Width,_tree.DetailTreeType, _tree.Config.ReadingOrientation,  _tree.Config.LeftOrRight, Tree.Config);
                    realSubTreeHeight += nodeHeight;
                    double lastDetailX = 0;
                    if (lastPrentt != null) {
                        if (lastPrentt.NodeDescriptors.Count > 0) {
                            var lastDetailNode = lastPrentt.NodeDescriptors.Last();
                            lastDetailX = lastDetailNode.X;
                        } else {
                            lastDetailX = lastPrentt.DetailX;
                        }
                        // Compares this node with the previous node's last descriptor X, or with
                        // its DetailX when it has no descriptors; an X of 0 skips the check. A
                        // signed gap smaller than the people-detail font height widens the earlier
                        // node by the gap plus the people font height and stops the pass.
                        if (lastDetailX != 0) {
                            if ((lastDetailX - child.DetailX) * leftOrRight < detailPeopleFont.Height) {
                            
                                lastPrentt.dDetailWidth += Math.Abs(child.DetailX - lastDetailX) + Tree.Config.ViewSetting.DetailViewSetting.OushiPeopleTextFont.Height;
                                layoutSuccess = false;

                                return layoutSuccess;
                            }
                        }
                    }
                    lastPrentt = child;

                    if (Tree.Config.ReadingOrientation == ReadingOrientation.Right) {
                        double tempB = child.DetailX - child.getSelfWidthForDetail(Tree.Config);
                        if (tempB < detailSubTreeRightOrLeft) {
                            detailSubTreeRightOrLeft = tempB;
                        }
                    } else {
                        double tempB = child.DetailX + child.getSelfWidthForDetail(Tree.Config);
                        if (tempB > detailSubTreeRightOrLeft) {
                            detailSubTreeRightOrLeft = tempB;
                        }
                    }
                }


            }
            // Width is the signed distance from the subtree's X to the furthest node edge.
            detailSubTree.Width = leftOrRight * (detailSubTree.X - detailSubTreeRightOrLeft);

            return layoutSuccess;

        }

        /// <summary>
        /// Sushi detail placement lays out the whole subtree from its root in one call. Before
        /// that, X moves by xoffset if it lies within xoffset of the page end, and by
        /// TitleStrMargin if it lies within that distance of the page start. Returns true only when
        /// LayoutDescriptors reports a positive width.
        /// </summary>
        private bool layoutByRankForSushiDetail(SubDetailTree detailTree)
        {
            var leftOrRight = _tree.Config.LeftOrRight;
            double x = (float)detailTree.X;
            var realWidth = 0;

            int xoffset = Tree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont.Height + Style.TitleStrMargin;
            int titleHegiht = Style.TitleStrMargin;
            XFont detailFont = this.FTTree.Config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;
            int displayLeft = (int)(_tree.StartX - x) % (int)this._PageDefine0.ContentArea.Width;
            if (_tree.Config.ReadingOrientation == ReadingOrientation.Left) {
                displayLeft = (int)(x) % (int)this._PageDefine0.ContentArea.Width;
            }
            if (displayLeft > 0 && displayLeft > (int)this._PageDefine0.ContentArea.Width - xoffset) {
                detailTree.X -= leftOrRight * xoffset;
            }
            if (displayLeft > 0 && displayLeft < titleHegiht) {
                detailTree.X -= leftOrRight * titleHegiht;
            }
            detailTree.Root.DetailX = detailTree.X;
            detailTree.Root.DetailY = detailTree.Y;
            // The root gets the content height less the name band.
            detailTree.Root.DetailHeight = _PageDefine0.ContentArea.Height-_PageDefine0.SushiContentNameArea.Height;
            var width = detailTree.Root.LayoutDescriptors(_tree.StartX, _PageDefine0.ContentArea.Width, _tree.DetailTreeType, _tree.Config.ReadingOrientation,_tree.Config.LeftOrRight, Tree.Config);


            var lastNode = detailTree.Root.GetLastDetailDescriptorX();
            // Reading right, the returned width is added to the width set in ComputeTreeWidth;
            // reading left, it replaces that width.
            if (Tree.Config.ReadingOrientation == ReadingOrientation.Right) {
                detailTree.Width += realWidth + width;
            }
            else {
                detailTree.Width =  realWidth + width;
            }
            

            return (realWidth + width) > 0;

        }


        /// <summary>
        /// Moves a normal rank ruler off page edges and returns whether it moved. If the title
        /// column (font height + 2) would cross a page edge, the ruler goes 5 units into the next
        /// page. Otherwise, if the wider span of rank and people font heights plus 2 crosses, the
        /// ruler shifts by that span plus the title width: fonts 16 and 14 give 18 and 32, so a
        /// shift of 50.
        /// </summary>
        private bool layoutRankRuler(RankRuler ruler)
        {
            XFont font = Tree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
            double x = (float)ruler.X;
            var realWidth = 0;
            var titleHegiht = font.Height + 2;
            var offSet2 = font.Height+Tree.Config.ViewSetting.PagodaViewSetting.PeopleTextFont.Height + 2;
            bool needLayout = false;

            var currentIndex = (this._tree.StartX - ruler.X) / this.PageDefine0.ContentArea.Width;
            if (this.FTTree.Config.ReadingOrientation == ReadingOrientation.Right) {
                x = ruler.X - titleHegiht;
                needLayout = SplitUtil.HasSplitByLineRightSingle(_tree.StartX, this.PageDefine0.ContentArea.Width, x, titleHegiht);
                if (needLayout) {
                    var newx2 = SplitUtil.GotoNextPageRightOrientation(ruler.X, _tree.StartX, PageDefine0.ContentArea.Width, 5);
                    ruler.X = newx2.NextX;
                }


            } else {
                x = (float)ruler.X;
                needLayout = SplitUtil.HasSplitByLineLeftSingle(PageDefine0.ContentArea.Width, x, titleHegiht);
                if (needLayout) {
                    var newx2 = SplitUtil.GotoNextPageLeftOrientation(ruler.X, PageDefine0.ContentArea.Width, 5);
                    ruler.X = newx2.NextX;
                }
            }
            if (!needLayout) {
                if (FTTree.Config.ReadingOrientation == ReadingOrientation.Right) {
                    x = ruler.X - titleHegiht;
                    needLayout = SplitUtil.HasSplitByLineRightSingle2(_tree.StartX, PageDefine0.ContentArea.Width, x, offSet2);
                }
                else {
                    x = (float)ruler.X;
                    needLayout = SplitUtil.HasSplitByLineLeftSingle2(PageDefine0.ContentArea.Width, x, offSet2);

                }
                if (needLayout) {
                    
                    ruler.X -= this.FTTree.Config.LeftOrRight * (offSet2 + titleHegiht);
                }

            }
            
            return needLayout;

        }

        /// <summary>
        /// Moves an Oushi detail rank ruler. With OushiNewPageForeachRank, every ruler except the
        /// detail start jumps 5 units into the next page (reading right, only when no split is
        /// found with a span of 50), and the method returns false. Otherwise it works like
        /// layoutRankRuler, except that a wider-span crossing sends the ruler to the next page
        /// instead of shifting it.
        /// </summary>
        private bool layoutDetailRankRuler(RankRuler ruler)
        {
            XFont font = Tree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
            double x = (float)ruler.X;
            var realWidth = 0;
            var titleHegiht = font.Height + 2;
            // The wide span here adds 36 to the rank and Oushi people font heights.
            var offSet2 = font.Height + Tree.Config.ViewSetting.DetailViewSetting.OushiPeopleTextFont.Height+36;
            bool needLayout = false;
            var currentIndex = this.FTTree.Config.LeftOrRight * (this._tree.StartX - ruler.X) / this.PageDefine0.ContentArea.Width;
            if (Tree.Config.ViewSetting.DetailViewSetting.OushiNewPageForeachRank && !ruler.isDetailStart) {
                
               if(FTTree.Config.ReadingOrientation == ReadingOrientation.Right) {
                    var needTransfer2 = SplitUtil.HasSplitByLineRightSingle(this.Tree.StartX, this.PageDefine0.ContentArea.Width, ruler.X, 50);
                    if (!needTransfer2)
                        ruler.X = this._tree.StartX - ((int)currentIndex + 1) *this.PageDefine0.ContentArea.Width - 5;
                } else {
                    ruler.X = ((int)currentIndex + 1) * this.PageDefine0.ContentArea.Width + 5;
                }
              
                return false;


            }

            if (FTTree.Config.ReadingOrientation == ReadingOrientation.Right) {
                x = ruler.X - titleHegiht;
                needLayout = SplitUtil.HasSplitByLineRightSingle(_tree.StartX, this.PageDefine0.ContentArea.Width, x, titleHegiht);
                if (needLayout) {
                    var newx2 = SplitUtil.GotoNextPageRightOrientation(ruler.X, _tree.StartX, PageDefine0.ContentArea.Width, 5);
                    ruler.X = newx2.NextX;
                }

            } else {
                // Reading left, the page index is X over the page width. X 1320 with width 500
                // gives 2.64, truncated to 2, so a move lands at 3 * 500 + 5 = 1505.
                currentIndex = ruler.X / this.PageDefine0.ContentArea.Width;
                x = (float)ruler.X + titleHegiht;
                needLayout = SplitUtil.HasSplitByLineLeftSingle(PageDefine0.ContentArea.Width, x, titleHegiht);
                if (needLayout) {
                    var newx2 = SplitUtil.GotoNextPageLeftOrientation(ruler.X, PageDefine0.ContentArea.Width, 5);
                    ruler.X = newx2.NextX;
                }
            }
            if (!needLayout) {
                if (FTTree.Config.ReadingOrientation == ReadingOrientation.Right) {
                    x = ruler.X - titleHegiht;
                    needLayout = SplitUtil.HasSplitByLineRightSingle2(_tree.StartX, PageDefine0.ContentArea.Width, x, offSet2);
                    if (needLayout)
                        ruler.X = this._tree.StartX - ((int)currentIndex + 1) *this.PageDefine0.ContentArea.Width - 5;
                }
                else {
                    x = (float)ruler.X;
                    needLayout = SplitUtil.HasSplitByLineLeftSingle2(PageDefine0.ContentArea.Width, x, offSet2);
                    if (needLayout) {
                        ruler.X = ((int)currentIndex + 1) * this.PageDefine0.ContentArea.Width + 5;
                    }
                }
               
            }
            

            return needLayout;

        }

        /// <summary>
        /// Moves a Sushi detail rank ruler off page edges, and photo mode skips it. realWidth stays
        /// 0, so every path returns false and the effect is the new ruler.X. Edge moves use a
        /// margin of 0 into the next page.
        /// </summary>
        private bool layoutSushiDetailRankRuler(SuShiDetailRankRuler ruler)
        {

            var sousuType = FTTree.Config.ViewSetting.DetailViewSetting.SushiDetailType ;
            if (sousuType == SushiDetailType.PhotoMode) return false;
            XFont font = Tree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
            var realWidth = 0;
            // The title width is the ruler's own width plus 2.
            var titleHegiht =  (int)ruler.Width + 2;
            var offSet2 = font.Height + Tree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont.Height + 2+Style.TitleStrMargin;
            double x = (float)ruler.X;
            var currentIndex = (this._tree.StartX - ruler.X) / this._PageDefine0.ContentArea.Width;
            bool needLayout = false;
            if (Tree.Config.ReadingOrientation == ReadingOrientation.Right) {
                x -= titleHegiht;
                needLayout = SplitUtil.HasSplitByLineRightSingle(_tree.StartX, _PageDefine0.ContentArea.Width, x, titleHegiht);
                if (needLayout) {
                    var newx2 = SplitUtil.GotoNextPageRightOrientation(ruler.X, _tree.StartX, PageDefine0.ContentArea.Width,0);
                    ruler.X = newx2.NextX;
                }
                else {
                    needLayout = SplitUtil.HasSplitByLineRightSingle2(_tree.StartX, PageDefine0.ContentArea.Width, x, offSet2);
                    if (needLayout) {
                        var newx2 = SplitUtil.GotoNextPageRightOrientation(ruler.X, _tree.StartX, PageDefine0.ContentArea.Width, 0);
                        ruler.X = newx2.NextX;
                    }
                }
                // Reading right, a detail-start ruler is set to its page's start edge, StartX
                // minus whole pages, using the index taken before any move above.
                if (ruler.isDetailStart) {
                    ruler.X = _tree.StartX - (int)currentIndex * this._PageDefine0.ContentArea.Width;
                }

            } else {
                currentIndex = ruler.X / this._PageDefine0.ContentArea.Width;
                x += titleHegiht;
                // Reading left, a detail-start ruler goes to the next page's X less one page width
                // plus 40 when page 0 is odd, or else to StartX plus whole pages. No edge checks
                // run for it.
                if (ruler.isDetailStart) {
                    var isOdda = SplitUtil.isPageOdd(0, _tree.Config.PdfStartPage, 0);
                    if (isOdda) {
                        var newx2 = SplitUtil.GotoNextPageLeftOrientation(ruler.X, PageDefine0.ContentArea.Width, 0);
                        ruler.X = newx2.NextX - PageDefine0.ContentArea.Width + 40;
                    }
                    else {
                        ruler.X = _tree.StartX + (int)currentIndex * this._PageDefine0.ContentArea.Width ;
                    }


                }
                else {
                    needLayout = SplitUtil.HasSplitByLineLeftSingle(_PageDefine0.ContentArea.Width, x, titleHegiht);
                    if (needLayout) {
                        var newx2 = SplitUtil.GotoNextPageLeftOrientation(ruler.X, PageDefine0.ContentArea.Width, 0);
                        ruler.X = newx2.NextX;
                    }else {
                        needLayout = SplitUtil.HasSplitByLineLeftSingle2(PageDefine0.ContentArea.Width, x, offSet2);
                        if (needLayout) {
                            var newx2 = SplitUtil.GotoNextPageLeftOrientation(ruler.X, PageDefine0.ContentArea.Width, 0);
                            ruler.X = newx2.NextX;
                        }
                    }
                }
                
            }

            return realWidth > 0;

        }

       



        /// <summary>
        /// Has each normal subtree's root assign page indexes to its nodes from StartX, the page
        /// width truncated to int, the orientation and PdfStartPage. Detail subtrees are not passed
        /// here.
        /// </summary>
        private void ComputePageIndexs()
        {
            foreach (var subTree in _tree.SubTrees) {
                subTree.Root.ComputePageIndex(_tree.StartX, (int)_PageDefine0.ContentArea.Width, _tree.Orientation, _tree.Config.PdfStartPage);
            }
        }
        /// <summary>
        /// Main layout pass: places every tree item along one long strip measured in page widths,
        /// then sets the page count, page indexes and directory. It needs the constructor's page
        /// definitions, since every page measure comes from PageDefine0. Calling it again redoes
        /// the pass from cleared offsets.
        /// </summary>
        public void Layout()
        {
            _tree.DetailStartAtIndex = Int32.MaxValue;
            ClearAlld();

            GenerateDetailDescriptors(Tree.Config);

            ComputeTreeWidth();

            bool isStartFromOddPage = _tree.Config.PaperSetting.IsStartFromOddPage;
            bool isDetailStartFromOddPage = _tree.Config.PaperSetting.IsDetailStartFromOddPage;
            var maxCount = 0;
            double offsetX = (int)_tree.Orientation == (int)ReadingOrientation.Left ? 0 : _tree.TreeWidth;
            var leftOrRight = _tree.Config.LeftOrRight;
            double startX = (int)_tree.Orientation == (int)ReadingOrientation.Left ? 0 : _tree.TreeWidth;
            double endX = 0;
            double lastSubTreeWidth = 0;
            _tree.StartX = startX;
            if (_tree.TreeItems.Count > 0)
                lastSubTreeWidth = _tree.TreeItems[0].Width;
            XFont sushiPeopleDetailFont = Tree.Config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;


            if (isStartFromOddPage) {
                var isOdd = SplitUtil.isPageOdd(0, _tree.Config.PdfStartPage, 0);

                if (!isOdd) {
                    offsetX -= leftOrRight * PageDefine0.ContentArea.Width;
                }
            }



            // Items are placed in list order, each relative to the one before. After the
            // type-specific layout, the item's X, page index and width feed the next step.
            foreach (var treeItem in _tree.TreeItems) {
                max_detail_layout = 0;
                //重置子树蓝的位置
                offsetX -= treeItem.paddingToLast;
                
                if (treeItem.isDetailStart) {
                    if (_tree.Orientation == ReadingOrientation.Right) {
                        treeItem.X = offsetX - leftOrRight * lastSubTreeWidth; 
                        var startPageIndex = (int)(_tree.StartX -  treeItem.X)/(int)_PageDefine0.ContentArea.Width;
                        treeItem.X = _tree.StartX - (startPageIndex + 1) * PageDefine0.ContentArea.Width - 5 ;
                        _tree.DetailStartAtIndex = startPageIndex + 1;
                        var isOdda = SplitUtil.isPageOdd(_tree.DetailStartAtIndex, _tree.Config.PdfStartPage, _tree.DetailStartAtIndex);
                        if(!isOdda & isDetailStartFromOddPage) {
                            treeItem.X -= PageDefine0.ContentArea.Width;
                            _tree.DetailStartAtIndex+=1;
                        }
                        

                    } else {

                        treeItem.X = offsetX - leftOrRight * lastSubTreeWidth;
                        var startPageIndex = (int)treeItem.X / (int)_PageDefine0.ContentArea.Width;
                        treeItem.X = (startPageIndex + 1) * PageDefine0.ContentArea.Width + 5;
                        _tree.DetailStartAtIndex = startPageIndex + 1;
                        var isOdda = SplitUtil.isPageOdd(_tree.DetailStartAtIndex, _tree.Config.PdfStartPage, _tree.DetailStartAtIndex);
                        if (!isOdda & isDetailStartFromOddPage) {
                            treeItem.X += PageDefine0.ContentArea.Width;
                            _tree.DetailStartAtIndex += 1;
                        }
                       

                    }
                }
                else {
                    treeItem.X = offsetX - leftOrRight * lastSubTreeWidth;
                }
                //设置子树相对在页面里的Y定位
                double topOffset = 10;
                treeItem.Y = _PageDefine0.ContentTitleArea.Bottom + topOffset;
                treeItem.Height = _PageDefine0.ContentArea.Height;
                //将每颗子树按照层来布局
                if (treeItem is SubTree) {

                    var subtree = treeItem as SubTree;

                    var succ = layoutByRank(subtree);
                    if (!succ) {
                        succ = layoutByRankUntilSuccess(subtree);
                    }

                }
                else if (treeItem is SubDetailTree) {
                    var subtree = treeItem as SubDetailTree;

                    var succ = false;
                    // Oushi detail trees retry the same way through layoutOushiDetailUntilSuccess;
                    // Sushi detail trees get a single pass.
                    if (_tree.DetailTreeType == DetailTreeType.Oushi) {
                        succ = layoutByRankForDetail(subtree);
                        if (!succ) {
                            succ = layoutOushiDetailUntilSuccess(subtree);
                        }
                       
                    }
                    else {
                        succ = layoutByRankForSushiDetail(treeItem as SubDetailTree);
                    }

                }
                else if (treeItem is RankRuler) {
                    var ruler = treeItem as RankRuler;
                    if (ruler.IsDetail) {
                        layoutDetailRankRuler(ruler);

                    } else {
                        var succ = layoutRankRuler(ruler);

                    }


                }
                else if (treeItem is SuShiDetailRankRuler) {
                   
                    var succ = layoutSushiDetailRankRuler(treeItem as SuShiDetailRankRuler);
                }

                //recorrect dx;
                treeItem.X += leftOrRight * treeItem.dX;
                // Page index is the truncated distance from the start over the page width: StartX
                // 2000, X 995 and width 500 give 1005 / 500, so page 2.
                var scrValue = startX - leftOrRight * treeItem.X;
                treeItem.PageIndex = (int)(scrValue / _PageDefine0.ContentArea.Width);
                // The next item is placed from one XSPACE past this item's X.
                offsetX = treeItem.X - leftOrRight * PagodaTreeNode.XSPACE;
                lastSubTreeWidth = treeItem.Width;
            }

            // The strip ends one last width past the final offset, and its length from startX
            // becomes the tree width.
            endX = offsetX - leftOrRight * lastSubTreeWidth;
            double totalTreeWidth = startX - leftOrRight * endX;
            var realpages = totalTreeWidth / _PageDefine0.ContentArea.Width;
            var threadhold = _tree.Config.BookEndDiffrence;
            // A fractional page counts only when it reaches BookEndDiffrence: 4.3 pages give 5
            // with a threshold of 0.2 and 4 with 0.5.
            if (realpages - (int)realpages >= threadhold) {
                _tree.PageCount = (int)realpages + 1;
            }
            else {
                _tree.PageCount = (int)realpages;
            }
            // A3 books get an even page count, so 5 becomes 6.
            if (_tree.Config.PaperSetting.PageSize == FamilyTreePageSize.A3) {
                if (_tree.PageCount % 2 != 0) {
                    _tree.PageCount += 1;
                }
            }


            // Order matters here: ComputePageIndexs reads StartX and the page width,
            // AdjustPageDefineForSinglePage reads the final TreeWidth, and the directory is built
            // last.
            _tree.EndX = endX;
            _tree.TreeWidth = totalTreeWidth;
            ComputePageIndexs();
            AdjustPageDefineForSinglePage();
            Tree.BuildDirectory();

        }
    }
}
