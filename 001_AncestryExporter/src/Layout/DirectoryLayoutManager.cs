/*
 * Computes page geometry and horizontal positions for a directory tree. The constructor builds two
 * mirrored page templates, PageDefine0 and PageDefine1, from the configured margins and the shared
 * Style.PageSize. It also writes Style.ContentWidth, which other code reads. Layout then walks the
 * tree items in order and sizes them. It chains their X positions along a strip that grows in the
 * direction set by Config.LeftOrRight, and puts person entries on a four-column grid. From
 * PageDefine0's content width it derives each item's page index and the tree's page count.
 */
using AncestryExporter.Bll;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using PdfSharp;
using System.Drawing;

namespace AncestryExporter.Layout
{
    class DirectoryLayoutManager:ILayoutManager
    {
        private DirectoryTree _tree;
        private PdfSharp.Drawing.XSize _pageSize;
        /// <summary>
        /// Template with the name strip at the smaller margin on the left and the content to its
        /// right; Layout measures every page width from this template.
        /// </summary>
        private PageDefine _PageDefine0;

        public PageDefine PageDefine0
        {
            get
            {
                return _PageDefine0;
            }
        }
        /// <summary>
        /// Mirror template: the content starts at the larger margin and the name strip sits against
        /// the right margin.
        /// </summary>
        private PageDefine _PageDefine1;

        public PageDefine PageDefine1
        {
            get
            {
                return _PageDefine1;
            }
        }

        public DirectoryTree Tree
        {
            get
            {
                return _tree;
            }
        }

        public AncestryExporter.Model.Tree.Tree FTTree
        {
            get
            {
                return Tree;
            }
        }
        /// <summary>
        /// Page where the first person entry lands; int.MaxValue means not yet set. Only the
        /// constructor sets that value, so a second Layout call reuses the page found by the first.
        /// </summary>
        public int DirectoryPersonStartPageIndex { get; set; }

        public DirectoryLayoutManager(DirectoryTree tree)
        {
            DirectoryPersonStartPageIndex = int.MaxValue;
            this._tree = tree;
            // Sizes come from PdfSharp in points, and every area below is measured from the page's
            // top-left corner.
            _pageSize = PdfSharp.PageSizeConverter.ToSize(PageSize.A4);

            var leftMargin2 = tree.Config.PaperSetting.LeftMargin;
            var rightMargin2 = tree.Config.PaperSetting.RightMargin;

            var topMargin = tree.Config.PaperSetting.TopMargin;
            var bottomMargin = tree.Config.PaperSetting.BottomMargin;

            // Swaps the margins so leftMargin2 holds the larger and rightMargin2 the smaller; for
            // example, margins 30 and 45 become leftMargin2 45 and rightMargin2 30. The templates
            // below rely on this order.
            if (leftMargin2 < rightMargin2)
            {
                var tmp = rightMargin2;
                rightMargin2 = leftMargin2;
                leftMargin2 = tmp;
            }

            if (Style.PageSize == PageSize.A4)
            {
                var nameAreaWidth = 52.5f;
                var ContentTitleAreaHeight = 60.0f;
                var treeJPGWidth = 90.0f;
                var rankInPhotoHeight = 35;
                var photoHeight = 70.0f;
                var titleHeight = 70;
                var nameHeight = 80;
                // Content width is what remains after both margins and the name strip, truncated
                // to int; e.g. a 595-point width with margins 45 and 30 gives (int)(595 - 45 - 30
                // - 52.5) = 467.
                Style.ContentWidth = (int)(_pageSize.Width - leftMargin2 - rightMargin2 - nameAreaWidth);
                // The four SushiPhoto areas stack downward from topMargin: a rank band 35 high,
                // then photo 70, title 70 and name 80. Their tops therefore sit at topMargin, +35,
                // +105 and +175.
                _PageDefine0 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF(rightMargin2, topMargin, nameAreaWidth, (float)_pageSize.Height - topMargin - bottomMargin),
                    ContentArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin + ContentTitleAreaHeight, Style.ContentWidth, (float)_pageSize.Height - topMargin - bottomMargin - ContentTitleAreaHeight),
                    ContentTitleArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin, Style.ContentWidth, ContentTitleAreaHeight),
                    SushiContentNameArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin + ContentTitleAreaHeight, Style.ContentWidth, treeJPGWidth),
                    SushiPhotoRankArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin, Style.ContentWidth, rankInPhotoHeight),
                    SushiPhotoPhotoArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin + rankInPhotoHeight, Style.ContentWidth, photoHeight),
                    SushiPhotoTitleArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin + rankInPhotoHeight + photoHeight, Style.ContentWidth, titleHeight),
                    SushiPhotoNameArea = new RectangleF(rightMargin2 + nameAreaWidth, topMargin + rankInPhotoHeight + photoHeight + titleHeight, Style.ContentWidth, nameHeight)
                };

                // Here the name strip is pushed against the right margin (one point further in),
                // while the content block starts at leftMargin2, mirroring PageDefine0.
                _PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF((float)_pageSize.Width - rightMargin2 - nameAreaWidth - 1, topMargin, nameAreaWidth, (float)_pageSize.Height - topMargin - bottomMargin),
                    ContentArea = new RectangleF(leftMargin2, topMargin + ContentTitleAreaHeight, Style.ContentWidth, (float)_pageSize.Height - topMargin - bottomMargin - ContentTitleAreaHeight),
                    ContentTitleArea = new RectangleF(leftMargin2, topMargin, Style.ContentWidth, ContentTitleAreaHeight),
                    SushiContentNameArea = new RectangleF(leftMargin2, topMargin + ContentTitleAreaHeight, Style.ContentWidth, treeJPGWidth),
                    SushiPhotoRankArea = new RectangleF(leftMargin2, topMargin, Style.ContentWidth, rankInPhotoHeight),
                    SushiPhotoPhotoArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight, Style.ContentWidth, photoHeight),
                    SushiPhotoTitleArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight + photoHeight, Style.ContentWidth, titleHeight),
                    SushiPhotoNameArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight + photoHeight + titleHeight, Style.ContentWidth, nameHeight)
                };
            }
            else if (Style.PageSize == PageSize.A3)
            {
                var nameAreaWidth = 52.5f;
                var ContentTitleAreaHeight = 60.0f;
                var treeJPGWidth = 90.0f;
                var rankInPhotoHeight = 35;
                var photoHeight = 60.0f;
                var titleHeight = 70;
                var nameHeight = 80;
                var margin = -nameAreaWidth / 2;//居然不需要去掉，可能跟纸型有关，A4刚好有弥补
                // For A3 the name strip starts at -nameAreaWidth / 2 = -26.25, and the content
                // width subtracts only leftMargin2 and that half strip.
                Style.ContentWidth = (int)(_pageSize.Width - leftMargin2 - nameAreaWidth / 2);
                // Unlike in the A4 case, the SushiPhoto areas here start at leftMargin2 instead of
                // beside the name strip.
                _PageDefine0 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF(margin, topMargin, nameAreaWidth, (float)_pageSize.Height - topMargin - bottomMargin),
                    ContentArea = new RectangleF(margin + nameAreaWidth, topMargin + ContentTitleAreaHeight, Style.ContentWidth, (float)_pageSize.Height - topMargin - bottomMargin - ContentTitleAreaHeight),
                    ContentTitleArea = new RectangleF(margin + nameAreaWidth, topMargin, Style.ContentWidth, ContentTitleAreaHeight),
                    SushiContentNameArea = new RectangleF(margin + nameAreaWidth, topMargin + ContentTitleAreaHeight, Style.ContentWidth, treeJPGWidth),
                    SushiPhotoRankArea = new RectangleF(leftMargin2, topMargin, Style.ContentWidth, rankInPhotoHeight),
                    SushiPhotoPhotoArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight, Style.ContentWidth, photoHeight),
                    SushiPhotoTitleArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight + photoHeight, Style.ContentWidth, titleHeight),
                    SushiPhotoNameArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight + photoHeight + titleHeight, Style.ContentWidth, nameHeight)
                };

                // The mirror page puts its name strip directly after the content block, at
                // ContentWidth + leftMargin2.
                _PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF(Style.ContentWidth + leftMargin2, topMargin, nameAreaWidth, (float)_pageSize.Height - topMargin - bottomMargin),
                    ContentArea = new RectangleF(leftMargin2, topMargin + ContentTitleAreaHeight, Style.ContentWidth, (float)_pageSize.Height - topMargin - bottomMargin - ContentTitleAreaHeight),
                    ContentTitleArea = new RectangleF(leftMargin2, topMargin, Style.ContentWidth, ContentTitleAreaHeight),
                    SushiContentNameArea = new RectangleF(leftMargin2, topMargin + ContentTitleAreaHeight, Style.ContentWidth, treeJPGWidth),
                    SushiPhotoRankArea = new RectangleF(leftMargin2, topMargin, Style.ContentWidth, rankInPhotoHeight),
                    SushiPhotoPhotoArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight, Style.ContentWidth, photoHeight),
                    SushiPhotoTitleArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight + photoHeight, Style.ContentWidth, titleHeight),
                    SushiPhotoNameArea = new RectangleF(leftMargin2, topMargin + rankInPhotoHeight + photoHeight + titleHeight, Style.ContentWidth, nameHeight)
                };
            }
        }

        public void Layout()
        {
            FTTree.DetailStartAtIndex = 0;
            // Widths have to be set before the loop, because the X chaining below reads
            // item.Width.
            ComputeTreeWidth();
            int nextItemPageIndex = 0;
            double nextItemX = 0.0;
            // leftOrRight acts as a direction sign: with 1, positions run toward negative X, and
            // every offset is taken as treeEndX - leftOrRight * X so it grows in reading
            // direction.
            int leftOrRight = _tree.Config.LeftOrRight;
            double nextItemY = 0.0;
            double lastItemWidth = 0.0;
            double treeEndX = 0.0;
            _tree.StartX = treeEndX;

            var PersonXSpace = Tree.Config.ViewSetting.DirectoryViewSetting.PersonXSpace;
            var DiaopaiXSpace = Tree.Config.ViewSetting.DirectoryViewSetting.DiaopaiXSpace;
            foreach (var item in _tree.TreeItems)
            {
                // For Right reading, the current item's own width is subtracted before it is
                // placed; for Left reading, the width is taken after placement and applied to the
                // next item.
                if (_tree.Config.ReadingOrientation == AncestryExporter.Configration.ReadingOrientation.Right)
                    lastItemWidth = item.Width;
                // paddingToLast is subtracted without the direction sign.
                nextItemX -= item.paddingToLast;
                item.X = nextItemX - leftOrRight * lastItemWidth;
                item.Y = _PageDefine0.ContentTitleArea.Bottom;
                item.Height = _PageDefine0.ContentArea.Height;

                double extraWidth = 0.0;
                if (item is DirectoryPersonSubTree)
                {
                    DirectoryPersonSubTree tree = item as DirectoryPersonSubTree;
                    // The first person entry fixes the start page from where the running X would
                    // have put it; e.g. an offset of 1000 with 467-wide content gives page 2.
                    if (DirectoryPersonStartPageIndex == int.MaxValue)
                    {
                        var offset = treeEndX - leftOrRight * item.X;
                        nextItemPageIndex = (int)(offset / _PageDefine0.ContentArea.Width);
                        DirectoryPersonStartPageIndex = nextItemPageIndex;
                    }
                    extraWidth = PersonXSpace;
                    // Person entries ignore the running X and take a grid slot from their
                    // PersonIndex; PersonXSpace still becomes the gap after them.
                    item.X = TableLayoutPersonSubTree(DirectoryPersonStartPageIndex, tree.PersonIndex, _tree.Config.LeftOrRight);
                    LayoutPersonSubTree(item as DirectoryPersonSubTree);
                }
                else if (item is DirectoryDiaoPaiListSubTree)
                {
                    extraWidth = DiaopaiXSpace;
                    LayoutDiaopaiSubTree(item as DirectoryDiaoPaiListSubTree);
                }
                // dX is a per-item shift applied in reading direction after the item has been
                // placed.
                item.X += leftOrRight * item.dX;

                var tmpoffset = treeEndX - leftOrRight * item.X;
                // The page index is the whole number of content widths from the tree start, e.g.
                // an offset of 950 over a width of 467 gives 2.
                item.PageIndex = (int)(tmpoffset / _PageDefine0.ContentArea.Width);

                nextItemX = item.X - leftOrRight * extraWidth;
                if (_tree.Config.ReadingOrientation == AncestryExporter.Configration.ReadingOrientation.Left)
                    lastItemWidth = item.Width;
            }
            // nextItemY holds an X position: one last-item width beyond the final running X, which
            // marks the tree's end.
            nextItemY = nextItemX - leftOrRight * lastItemWidth;
            var treeWidth = treeEndX - leftOrRight * nextItemY;

            var pagecout = treeWidth / _PageDefine0.ContentArea.Width;
            // Rounds the page count up: 2.3 pages become 3, while exactly 2.0 stays 2.
            if (pagecout > (int)pagecout)
            {
                _tree.PageCount = ((int)pagecout) + 1;
            }
            else
            {
                _tree.PageCount = (int)pagecout;
            }

            // A3 output gets an even page count, so 3 becomes 4; this check reads
            // Config.PaperSetting.PageSize, not Style.PageSize.
            if (_tree.Config.PaperSetting.PageSize == Configration.FamilyTreePageSize.A3 && _tree.PageCount % 2 != 0)
            {
                _tree.PageCount = _tree.PageCount + 1;
            }
            _tree.EndX = nextItemY;
            _tree.TreeWidth = treeWidth;
        }

        /// <summary>
        /// Returns the X of a person entry on a grid of four per page. Every four indices move one
        /// full content width further, and each column steps by column width plus PersonXSpace,
        /// where column width is (content width - 5 gaps) / 4. With leftOrRight 1 the column count
        /// is raised by one, so the X is the column's far edge. Example: content 472, gap 8, start
        /// page 0, StartX 0, index 5 gives width 108, row 1, col 2, X = -472 - 2 * 116 = -704.
        /// </summary>
        private double TableLayoutPersonSubTree(int personStartPage, int personIndex, int leftOrRight)
        {
            double DetailXPadding = _tree.Config.ViewSetting.DirectoryViewSetting.PersonXSpace;
            double subTreeX = _tree.StartX - leftOrRight * personStartPage * PageDefine0.ContentArea.Width;
            double subTreeWidth = (PageDefine0.ContentArea.Width - 5 * DetailXPadding) / 4;

            int row = personIndex / 4;
            int col = personIndex % 4;
            subTreeX -= leftOrRight * PageDefine0.ContentArea.Width * row;
            if(leftOrRight == 1)
            col += 1;
            return subTreeX - leftOrRight * (col) * (subTreeWidth + DetailXPadding);
        }

        /// <summary>
        /// Sets widths from PageDefine0: a diaopai list takes a full content width, and a person
        /// entry takes a quarter of it after five 5-point gaps.
        /// </summary>
        private void ComputeTreeWidth()
        {
            foreach (var item in _tree.TreeItems)
            {
                if (item is DirectoryDiaoPaiListSubTree)
                {
                    item.Width = PageDefine0.ContentArea.Width;
                    item.Height = PageDefine0.ContentArea.Bottom - PageDefine0.ContentTitleArea.Top;
                }
                if (item is DirectoryPersonSubTree)
                {
                    item.Width = (PageDefine0.ContentArea.Width - 5 * 5) / 4;
                    item.Height = PageDefine0.ContentArea.Bottom - PageDefine0.ContentTitleArea.Top;
                }
            }
        }

        /// <summary>
        /// Stacks the entry's sub items top-down at the entry's X and width. The first row sits one
        /// PeopleFont height below ContentTitleArea.Top, and each row steps by font height plus
        /// PersonYSpace; e.g. top 40, height 12, space 6 give rows at 52, 70 and 88.
        /// </summary>
        private void LayoutPersonSubTree(DirectoryPersonSubTree subTree)
        {
            var nextY = subTree.X;
            double startY = PageDefine0.ContentTitleArea.Top;
            double itemHeight = 0;
            double itemYSpace = _tree.Config.ViewSetting.DirectoryViewSetting.PersonYSpace;
            var PeopleFont = _tree.Config.ViewSetting.DirectoryViewSetting.PeopleFont;
            startY += PeopleFont.Height;
            foreach (var item in subTree.SubItems)
            {
                item.Y = startY;
                item.X = nextY;
                item.Width = subTree.Width;
                item.Height = PeopleFont.Height;
                itemHeight = item.Height;
                startY += itemHeight + itemYSpace;
            }
        }
        /// <summary>
        /// Same stacking as the person list, but with DiaopaiTextFont and DiaopaiYSpace.
        /// </summary>
        private void LayoutDiaopaiSubTree(DirectoryDiaoPaiListSubTree subTree)
        {
            var nextY = subTree.X;
            double startY = PageDefine0.ContentTitleArea.Top;
            double itemHeight = 0;
            double itemYSpace = _tree.Config.ViewSetting.DirectoryViewSetting.DiaopaiYSpace;
            var DiaopaiTextFont = _tree.Config.ViewSetting.DirectoryViewSetting.DiaopaiTextFont;
            startY += DiaopaiTextFont.Height;
            foreach (var item in subTree.SubItems)
            {
                item.Y = startY;
                item.X = nextY;
                item.Width = subTree.Width;
                item.Height = DiaopaiTextFont.Height;
                itemHeight = item.Height;
                startY += itemHeight + itemYSpace;
            }
        }
    }
}
