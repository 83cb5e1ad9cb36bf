/*
 * Lays out one tree of list pages along a single horizontal axis, places each item, and derives
 * the page count. The constructor first builds two page templates from the paper margins: a
 * left-hand page and a right-hand page, each with a book-name strip, a title band, a content area
 * and sushi sub-areas. Layout() then runs in a fixed order: reset offsets, generate detail
 * descriptors, measure widths, then walk TreeItems placing each one after the previous. It shares
 * X, Width, PageIndex and the tree's StartX/EndX/TreeWidth/PageCount with the rendering side, and
 * uses SplitUtil to keep rank rulers and detail columns from straddling a page edge.
 */
using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using PdfSharp;
using PdfSharp.Drawing;

namespace AncestryExporter.Layout
{
    class ListPeopleLayoutManager : ILayoutManager
    {
        private PeopleListTree _tree;
        /// <summary>
        /// Always the A4 size. The constructor sets it before any branch, so the A3 branch also
        /// measures against A4 width and height.
        /// </summary>
        private XSize _pageSize;
        /// <summary>
        /// Template for pages whose book-name strip is on the left edge. PageDefine1 mirrors it
        /// with the strip on the right edge.
        /// </summary>
        private AncestryExporter.Bll.PageDefine _PageDefine0;

        public AncestryExporter.Bll.PageDefine PageDefine0
        {
            get { return _PageDefine0; } 
        }
        private AncestryExporter.Bll.PageDefine _PageDefine1;

        public AncestryExporter.Bll.PageDefine PageDefine1
        {
            get { return _PageDefine1; } 
        }
        public PeopleListTree Tree
        {
            get { return _tree; } 
        }
        /// <summary>
        /// Same object as Tree, exposed through its base type for code that only needs the general
        /// tree.
        /// </summary>
        public Tree FTTree
        {
            get { return Tree; } 
        }
        private int max_detail_layout = 100;
        #region padding
        /// <summary>
        /// 排版相关的设置
        /// </summary>
        /// <param name="tree">已经创建好的树</param>
        public ListPeopleLayoutManager(PeopleListTree tree)
        {
            _tree = tree;
            _pageSize = PageSizeConverter.ToSize(PageSize.A4);

            float paddingleft = tree.Config.PaperSetting.LeftMargin;
            float paddingright = tree.Config.PaperSetting.RightMargin;
            float paddingtop = tree.Config.PaperSetting.TopMargin;
            float paddingbottom = tree.Config.PaperSetting.BottomMargin;

            // After this swap paddingleft is the larger margin. PageDefine0 uses the smaller
            // margin on its strip side, and PageDefine1 uses the larger margin before its content.
            if (paddingleft < paddingright)
            {
                float tmp = paddingright;
                paddingright = paddingleft;
                paddingleft = tmp;
            }

            // For a page size other than A4 or A3, neither template is assigned.
            if (Style.PageSize == PageSize.A4)
            {
                float tmpWidth = 60;
                float bookNameWidth = 52.5f;

                float rank_title_height = 90;
                float rank_height = 35;
                float photo_height = 70;
                float ptitle_height = 70;
                float pname_height = 80;
                // Content width is what remains after both margins and the 52.5-wide strip,
                // truncated to int. For example, a width of 595 with margins 40 and 30 gives
                // (int)472.5 = 472.
                Style.ContentWidth =(int)( _pageSize.Width - paddingleft - paddingright - bookNameWidth);
                _PageDefine0 = new Bll.PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new System.Drawing.RectangleF(paddingright, paddingtop, bookNameWidth,(float) _pageSize.Height - paddingtop - paddingbottom),
                    ContentArea = new System.Drawing.RectangleF(paddingright + bookNameWidth, paddingtop + tmpWidth, (float)Style.ContentWidth, (float)_pageSize.Height - paddingtop - paddingbottom - tmpWidth),
                    ContentTitleArea = new System.Drawing.RectangleF(paddingright + bookNameWidth, paddingtop, (float)Style.ContentWidth, tmpWidth),
                    SushiContentNameArea = new System.Drawing.RectangleF(paddingright+bookNameWidth, paddingtop + tmpWidth, (float)Style.ContentWidth, rank_title_height),
                    SushiPhotoRankArea = new System.Drawing.RectangleF(paddingright + bookNameWidth, paddingtop , (float)Style.ContentWidth, rank_height),
                    SushiPhotoPhotoArea = new System.Drawing.RectangleF(paddingright + bookNameWidth, paddingtop + rank_height, (float)Style.ContentWidth, photo_height),
                    SushiPhotoTitleArea = new System.Drawing.RectangleF(paddingright + bookNameWidth, paddingtop + rank_height + photo_height, (float)Style.ContentWidth, ptitle_height),
                    SushiPhotoNameArea = new System.Drawing.RectangleF(paddingright + bookNameWidth, paddingtop + rank_height + photo_height+ ptitle_height, (float)Style.ContentWidth, pname_height)
                };

                _PageDefine1 = new Bll.PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new System.Drawing.RectangleF((float)_pageSize.Width-paddingright- bookNameWidth,paddingtop, bookNameWidth, (float)_pageSize.Height - paddingtop - paddingbottom),
                    ContentArea = new System.Drawing.RectangleF(paddingleft, paddingtop + tmpWidth, (float)Style.ContentWidth, (float)_pageSize.Height - paddingtop - paddingbottom - tmpWidth),
                    ContentTitleArea = new System.Drawing.RectangleF(paddingleft, paddingtop, (float)Style.ContentWidth, tmpWidth),
                    SushiContentNameArea = new System.Drawing.RectangleF(paddingleft, paddingtop + tmpWidth, (float)Style.ContentWidth, rank_title_height),
                    SushiPhotoRankArea = new System.Drawing.RectangleF(paddingleft, paddingtop, (float)Style.ContentWidth, rank_height),
                    SushiPhotoPhotoArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height, (float)Style.ContentWidth, photo_height),
                    SushiPhotoTitleArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height + photo_height, (float)Style.ContentWidth, ptitle_height),
                    SushiPhotoNameArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height + photo_height + ptitle_height, (float)Style.ContentWidth, pname_height)
                };
            }
            else if (Style.PageSize == PageSize.A3)
            {
                float tmpWidth = 60;
                float bookNameWidth = 52.5f;

                float rank_title_height = 90;
                float rank_height = 35;
                float photo_height = 70;
                float ptitle_height = 70;
                float pname_height = 80;

                // Moves the left-page strip half its width past the page's left edge, so only half
                // of it lands on the page.
                float offsetX = -bookNameWidth / 2;

                // Width subtracts only the left margin and half the strip; the right margin is not
                // deducted in this branch.
                Style.ContentWidth = (int)(_pageSize.Width - paddingleft - bookNameWidth/2);
                _PageDefine0 = new Bll.PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new System.Drawing.RectangleF(offsetX, paddingtop, bookNameWidth, (float)_pageSize.Height - paddingtop - paddingbottom),
                    ContentArea = new System.Drawing.RectangleF( offsetX +bookNameWidth, paddingtop + tmpWidth, (float)Style.ContentWidth, (float)_pageSize.Height - paddingtop - paddingbottom - tmpWidth),
                    ContentTitleArea = new System.Drawing.RectangleF( offsetX + bookNameWidth, paddingtop, (float)Style.ContentWidth, tmpWidth),
                    SushiContentNameArea = new System.Drawing.RectangleF(offsetX + bookNameWidth, paddingtop + tmpWidth, (float)Style.ContentWidth, rank_title_height),
                    SushiPhotoRankArea = new System.Drawing.RectangleF(paddingleft, paddingtop, (float)Style.ContentWidth, rank_height),
                    SushiPhotoPhotoArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height, (float)Style.ContentWidth, photo_height),
                    SushiPhotoTitleArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height + photo_height, (float)Style.ContentWidth, ptitle_height),
                    SushiPhotoNameArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height + photo_height + ptitle_height, (float)Style.ContentWidth, pname_height)
                };

                // The right-page strip sits immediately after the content, at paddingleft +
                // ContentWidth.
                _PageDefine1 = new Bll.PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new System.Drawing.RectangleF(Style.ContentWidth + paddingleft, paddingtop, bookNameWidth, (float)_pageSize.Height - paddingtop - paddingbottom),
                    ContentArea = new System.Drawing.RectangleF(paddingleft, paddingtop + tmpWidth, (float)Style.ContentWidth, (float)_pageSize.Height - paddingtop - paddingbottom - tmpWidth),
                    ContentTitleArea = new System.Drawing.RectangleF(paddingleft, paddingtop, (float)Style.ContentWidth, tmpWidth),
                    SushiContentNameArea = new System.Drawing.RectangleF(paddingleft, paddingtop + tmpWidth, (float)Style.ContentWidth, rank_title_height),
                    SushiPhotoRankArea = new System.Drawing.RectangleF(paddingleft, paddingtop, (float)Style.ContentWidth, rank_height),
                    SushiPhotoPhotoArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height, (float)Style.ContentWidth, photo_height),
                    SushiPhotoTitleArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height + photo_height, (float)Style.ContentWidth, ptitle_height),
                    SushiPhotoNameArea = new System.Drawing.RectangleF(paddingleft, paddingtop + rank_height + photo_height + ptitle_height, (float)Style.ContentWidth, pname_height)
                };
            }
        }

        #endregion
        /// <summary>
        /// Positions all TreeItems one after another on a single axis, then recomputes TreeWidth,
        /// EndX and PageCount from the final positions. This overwrites the provisional values that
        /// ComputeTreeWidth set.
        /// </summary>
        public void Layout()
        {
            // Page index from which detail pages begin. GetReadPageIndex uses it to renumber pages
            // when the PDF option is Detail.
            FTTree.DetailStartAtIndex = 0;
            ClearAlld();
            GenerateDetailDescriptors(Tree.Config);
            ComputeTreeWidth();

            bool startNewPage = true;
            int clientStartY = 0;

            // The cursor starts at 0 for Right orientation and at the provisional tree width
            // otherwise. endX keeps that origin for page-index math.
            double nextX = Tree.Orientation == ReadingOrientation.Right ? 0 : Tree.TreeWidth;
            // LeftOrRight acts as a sign (expected +1 or -1). Each step along the axis is
            // multiplied by it, so the same code can walk either way.
            int readingOriInt = Tree.Config.LeftOrRight;

            double endX = Tree.Orientation == ReadingOrientation.Right ? 0 : Tree.TreeWidth;
            double endY = 0;
            double treeSpacingWidth = 0;

            // StartX is the origin from which the split checks and the sub-layouts measure page
            // offsets; it must be set before the loop calls them.
            _tree.StartX = endX;

            XFont treeFont = Tree.Config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;

            foreach (TreeItem current in _tree.TreeItems)
            {
                // This field is reset here but is not read anywhere in this file.
                max_detail_layout = 0;
                // paddingToLast widens the gap to the previous item before this item is placed.
                nextX -= current.paddingToLast;
                // Items that start a detail section get an extra 5 of spacing. In Right
                // orientation the 5 is subtracted along with the previous width; otherwise it is
                // added.
                if (current.isDetailStart)
                {
                    if (_tree.Orientation == ReadingOrientation.Right)
                    {
                        current.X = nextX - (readingOriInt * treeSpacingWidth + 5);
                    }
                    else
                    {
                        current.X = nextX - readingOriInt * treeSpacingWidth + 5;
                    }
                }
                else
                {
                    // Each item is placed one previous-item width (treeSpacingWidth) beyond the
                    // cursor. The first item uses 0, so it sits at the cursor.
                    current.X = nextX - readingOriInt * treeSpacingWidth;
                }

                // Every item shares the vertical frame of PageDefine0, just under the title band
                // and as tall as the content area.
                current.Y = _PageDefine0.ContentTitleArea.Bottom;
 



                current.Height = _PageDefine0.ContentArea.Height;


                // These two calls may shift current.X (and the detail tree's Width) to avoid page
                // edges. They must run before dX is applied and before PageIndex is computed.
                if (current is SubDetailTree)
                {
                    var tmpTree = (current as SubDetailTree);

                    

                    bool ret = false;

                    ret = layoutByRankForSushiDetail((current as SubDetailTree));
                }
                else if (current is SuShiDetailRankRuler)
                {
                    var ret = layoutSushiDetailRankRuler((current as SuShiDetailRankRuler));
                }

                //如果当前树有dx的默认进行偏移
                current.X = current.X + readingOriInt * current.dX;

                // Distance of the item from the origin, made positive by the sign. For example,
                // with endX 0, sign -1 and X 950, the distance is 950; a content width of 472 then
                // gives PageIndex 2.
                var xOfTree = endX - (readingOriInt) * current.X;
                current.PageIndex = (int)(xOfTree / _PageDefine0.ContentArea.Width);
                // The next cursor is this item's X plus one XSPACE gap in the reading direction.
                // Its width becomes the spacing the next item must clear.
                nextX =   current.X- (readingOriInt) * (PagodaTreeNode.XSPACE);
                treeSpacingWidth = current.Width ;
            }

            // Despite the name, endY is the X coordinate where the last item ends. It becomes
            // EndX.
            endY = nextX - (readingOriInt) * treeSpacingWidth;
            var treeWidth = endX - readingOriInt * endY;
            // Page count is the ceiling of width over content width. For example, 1000/472 ≈ 2.12
            // gives 3, while 944/472 = 2 gives exactly 2.
            var pageCount = treeWidth / _PageDefine0.ContentArea.Width;
            if (pageCount > (int)pageCount)
            {
                _tree.PageCount = (int)pageCount + 1;
            }
            else
            {
                _tree.PageCount = (int)pageCount;
            }

            // The count is rounded up to an even number so that left and right page templates pair
            // up, e.g. 3 becomes 4.
            if (_tree.PageCount % 2 != 0)
            {
                _tree.PageCount += 1;
            }


            _tree.EndX = endY;
            _tree.TreeWidth = treeWidth;

            ComputePageIndexs();
        }

        private void ComputePageIndexs()
        {
        }

        /// <summary>
        /// Sets each sub-detail tree's width from its root using the rule for the tree's detail
        /// type, with full page height. It then sums a provisional tree width that Layout() needs
        /// for its starting cursor.
        /// </summary>
        private void ComputeTreeWidth()
        {
            foreach (SubDetailTree detailTree in _tree.SubDetailTrees)
            {
                if (_tree.DetailTreeType == DetailTreeType.Oushi)
                {
                    detailTree.Root.caculateShouldHaveWidthForDetail(Tree.Config);
                    detailTree.Width = detailTree.Root.TotalWidthForDetail;
                    detailTree.Height = _PageDefine0.Height;
                }
                else
                {
                    detailTree.Width = detailTree.Root.GetSushiDetailWidth(Tree.Config);
                    detailTree.Height = _PageDefine0.Height;
                }
            }

            ComputeTreeWidthAndPageCount();
        }

        /// <summary>
        /// 取得树的总宽度
        /// </summary>
        private void ComputeTreeWidthAndPageCount()
        {
            double tempX = 0;
            //------取得当前树土的总宽度---------
            foreach (TreeItem current in _tree.TreeItems)
            {
                // Every item, including the last, adds one XSPACE gap.
                tempX = tempX + current.Width + PagodaTreeNode.XSPACE;
            }

            //总宽度加上间隔----，tempX为当前树图总宽度
            _tree.TreeWidth = tempX;

            // This provisional count is one page more than the ceiling: for example, 1000/472
            // gives 4 and 944/472 gives 3. Layout() later replaces it.
            double pageCount = tempX / _PageDefine0.ContentArea.Width;
            if (pageCount > (int)pageCount)
            {
                _tree.PageCount = (int)pageCount + 2;
            }
            else
            {
                _tree.PageCount = (int)pageCount + 1;
            }
        }

        /// <summary>
        /// 按照排名布局
        /// </summary>
        /// <param name="detailTree"></param>
        /// <returns></returns>
        private bool layoutByRankForSushiDetail(SubDetailTree detailTree)
        {
            double nextX = (float)detailTree.X;

            int dx = 0;
            int levelSpace = Tree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont.Height + Style.TitleStrMargin;
            int minSpace = Style.TitleStrMargin;
            XFont infoFont = FTTree.Config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;

            // gap is how far the tree's X lies into its page, measured from StartX in whole units.
            // C# % keeps the dividend's sign, so an X beyond StartX in the other direction gives a
            // negative gap and neither shift applies.
            int gap = (int)(_tree.StartX - nextX) % (int)_PageDefine0.ContentArea.Width;
            // If the start falls within one text line (levelSpace) of the page's far edge, the
            // tree is pushed onto the next page. For example, with StartX 0, width 472, X -930 and
            // levelSpace 20: gap is 458, which exceeds 452, so X becomes -950, 6 into the next
            // page.
            if(gap>0 && gap>(int)_PageDefine0.ContentArea.Width - levelSpace)
            {
                detailTree.X = detailTree.X - levelSpace;
            }
            // If the start sits just past a page edge, by less than the title margin, it is moved
            // a further minSpace inward.
            if(gap>0&& gap<minSpace)
            {
                detailTree.X = detailTree.X - minSpace;
            }
            // The root lays out its descriptors from the adjusted X, so the shifts above must come
            // first.
            detailTree.Root.DetailX = detailTree.X;
            detailTree.Root.DetailY = detailTree.Y;
            // The height available to descriptors excludes the name band at the top of the content
            // area.
            detailTree.Root.DetailHeight = _PageDefine0.ContentArea.Height - _PageDefine0.SushiContentNameArea.Height;
            // LayoutDescriptors returns the extra width it introduced (gapX), which is added to
            // the tree's width.
            int gapX = detailTree.Root.LayoutDescriptors(_tree.StartX, _PageDefine0.ContentArea.Width, _tree.DetailTreeType,_tree.Config.ReadingOrientation,_tree.Config.LeftOrRight, Tree.Config);

            double detailEndX = detailTree.Root.GetLastDetailDescriptorX();
            detailTree.Width = detailTree.Width + dx + gapX;

            // When the root reports a last descriptor X, the width is taken as the real span from
            // the tree's X to that point, replacing the sum above. double.MinValue means no
            // descriptor was placed.
            if (detailEndX != double.MinValue)
            {
                detailTree.Width = detailTree.X - detailEndX;
            }

            // dx stays 0, so the result is true only when LayoutDescriptors reported added width.
            return (dx + gapX)>0;
        }

        /// <summary>
        /// 调整名次标尺的位置，避免名次标记跨页
        /// </summary>
        /// <param name="ruler"></param>
        private bool layoutSushiDetailRankRuler(SuShiDetailRankRuler ruler)
        {
            //如果是按照照片模式就不处理，这个函数的作用就是避免名次标记跨页
            var detailMode = FTTree.Config.ViewSetting.DetailViewSetting.SushiDetailType;
            // In photo mode the ruler is left where it is.
            if (detailMode == SushiDetailType.PhotoMode)
                return false;

            XFont font = Tree.Config.ViewSetting.PagodaViewSetting.RankTextFont;
            int dx = 0;

            // minSpace is the ruler's own width plus 2; minSpace2 is the height of a rank line
            // plus a name line, plus margins.
            int minSpace = (int)ruler.Width+2;
            int minSpace2 = font.Height +FTTree.Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont.Height +2+ Style.TitleStrMargin;
            
            double nextX = (float)ruler.X;
            // Page the ruler starts on, counted from StartX. For example, (0 - (-400)) / 472
            // truncates to page 0.
            int pageIndex = (int)((_tree.StartX - ruler.X) / _PageDefine0.ContentArea.Width);
            

            //检测双边是否被分割
            bool ret = false;
            // nextX is the far end of the ruler, one minSpace beyond its start.
            nextX -= minSpace;
            //这里主要是其是否被跨页分割
            ret = SplitUtil.HasSplitByLineRightSingle(_tree.StartX, _PageDefine0.ContentArea.Width, nextX, minSpace);
            if (ret)
            {
                (ruler.X) -= minSpace;
            }

            //这里主要是其是否被跨页分割
            if (!ret)
            {
                 // Otherwise, if the far end stops within minSpace2 of the page's end, the ruler
                 // is moved 2 past that page's far edge. For example, with StartX 0, width 472, X
                 // -400 and minSpace 62: nextX is -462, gap is 462, and 472 - 462 = 10. If
                 // minSpace2 ≥ 10, X becomes 0 - 472 - 2 = -474.
                 ret = SplitUtil.HasSplitByLineRightSingle2(_tree.StartX, PageDefine0.ContentArea.Width, nextX, minSpace2);
                if (ret)
                {
                    ruler.X = _tree.StartX - (pageIndex + 1) * PageDefine0.ContentArea.Width - 2;
                }
            }
            // dx is never changed, so every path returns false.
            return dx>0;
        }

        /// <summary>
        /// 清空节点位置
        /// </summary>
        private void ClearAlld()
        {
            // Layout() adds dX to each X, so zeroing it first keeps offsets from a previous run
            // from accumulating.
            foreach (TreeItem current in _tree.TreeItems)
            {
                current.dX = 0;
            }
        }

        /// <summary>
        /// 为详情画布准备基本的数据
        /// </summary>
        /// <param name="config"></param>
        private void GenerateDetailDescriptors(FTConfig config)
        {
           
            // The detail font depends on the tree's detail type; its height is the line height
            // passed to each root.
            XFont detailFont = (_tree.DetailTreeType == DetailTreeType.Oushi ? config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont : config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont);
            int lineHeight = detailFont.Height;

            foreach (var item in _tree.SubDetailTrees)
            {
                if (_tree.DetailTreeType == DetailTreeType.Oushi)
                {
                    // In Oushi mode each rank gets 80% of the content height divided by
                    // Style.RankCout.
                    item.Root.GenerateNodeDescriptions(lineHeight, 0.8f * _PageDefine0.ContentArea.Height / Style.RankCout,FTTree.Config);
                }
                else
                {
                    //-20 是为了 预留一定的空间
                    float maxValidContentHeight = PageDefine0.ContentArea.Height- (float)_PageDefine0.SushiContentNameArea.Height -20;
                    // Photo mode limits descriptors to the space below the photo name row. With
                    // margins 30 and 30 on a page 842 high, content bottom is 812 and the name row
                    // ends at 285, leaving 527.
                    if(config.ViewSetting.DetailViewSetting.SushiDetailType==SushiDetailType.PhotoMode)
                    {
                        maxValidContentHeight = PageDefine0.ContentArea.Bottom -PageDefine0.SushiPhotoNameArea.Bottom;
                    }
                    lineHeight = detailFont.Height;
                    // Each sushi sub-tree is given the content area's height, and its root then
                    // splits content into descriptors no taller than maxValidContentHeight.
                    item.Height = _PageDefine0.ContentArea.Height;
                    item.Root.GenerateNodeDescriptions(lineHeight, maxValidContentHeight,FTTree.Config);
                }
            }
        }
    }
}
