/*
 * Lays out a hanging-line family tree for the PDF export. The constructor picks page rectangles
 * from the configured paper size. Layout then walks the tree's items from top to bottom and gives
 * each an X and a running Y. Before the walk it builds per-person detail descriptions and
 * estimates heights and a page count. Each item type has its own layout method: when SplitUtil
 * reports that the item's first line crosses a page break, that method pushes the item down and
 * returns the amount added. Rank-based subtree passes fail when nodes of different parents come
 * too close, and are then retried after the heights are recomputed.
 */
using AncestryExporter.Bll ;
using AncestryExporter.Configration ;
using AncestryExporter.Layout ;
using AncestryExporter.Model ;
using AncestryExporter.Model.Tree ;
using PdfSharp ;
using PdfSharp.Drawing ;
using System ;
using System.Collections.Generic ;
using System.Drawing ;

namespace AncestryExporter.Layout
{
    /// <summary>
    /// Keeps two page definitions that mirror each other, but every layout measurement in this
    /// class reads only PageDefine0's content area.
    /// </summary>
    public class HanglingLineLayoutManager : ILayoutManager
    {
        /// <summary>
        /// Always holds A4 dimensions from PdfSharp, whatever paper size is configured; both page
        /// definitions copy their Width and Height from it.
        /// </summary>
        private XSize _pageSize;
        /// <summary>
        /// FTTree exposes the same object as HanglingTree through the base Tree type, and config is
        /// read through either one.
        /// </summary>
        public Tree FTTree => HanglingTree;
        public HanglingLineTree HanglingTree { get; private set; }
        public PageDefine PageDefine0 { get; private set; }
        public PageDefine PageDefine1 { get; private set; }
        /// <summary>
        /// Only the A4 and A3 settings build page definitions. For any other size PageDefine0 and
        /// PageDefine1 stay null, and the layout methods, which read PageDefine0.ContentArea, would
        /// throw.
        /// </summary>
        public HanglingLineLayoutManager( HanglingLineTree tree )
        {
            HanglingTree = tree;
            _pageSize = PageSizeConverter.ToSize( PdfSharp.PageSize.A4 );
            if ( tree.Config.PaperSetting.PageSize == FamilyTreePageSize.A4 )
            {
                // Style.ContentWidth is written before the rectangles are built, because every
                // content, title and name rectangle below takes its width from it.
                Style.ContentWidth = 430;
                // On this page the book-name strip sits left of the content and ends at 32.5 +
                // 52.5 = 85, exactly the content's left edge. The title area has zero height, so
                // content starts at the top margin of 60.
                PageDefine0 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,

                    BookNameArea = new RectangleF( 32.5f, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 85, 60,
                        Style.ContentWidth, 722 ),
                    ContentTitleArea = new RectangleF( 85, 60, Style.ContentWidth, 0 ),
                    SushiContentNameArea = new RectangleF( 85, 130, Style.ContentWidth, 80 )
                };

                // Mirrors the first definition: content spans 72 to 72 + 430 = 502, where the
                // book-name strip begins, so the strip is on the right.
                PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF( 502, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 72, 60,(float)Style.ContentWidth, 722 ),
                    ContentTitleArea = new RectangleF( 72, 60, Style.ContentWidth, 0 ),
                    SushiContentNameArea = new RectangleF( 72, 130, Style.ContentWidth, 80 )
                };
            }
            else if (tree.Config.PaperSetting.PageSize == FamilyTreePageSize.A3)
            {

                // A3 widens content to 520 and starts the content area at 130 with height 652. Its
                // bottom edge therefore stays at 130 + 652 = 782, the same as A4's 60 + 722, while
                // the 70-high title area fills 60 to 130.
                Style.ContentWidth = 520;
                // The book-name strip starts at -24 and ends at -24 + 52.5 = 28.5, the content's
                // left edge.
                PageDefine0 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,

                    BookNameArea = new RectangleF( -24, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 28.5f, 130, Style.ContentWidth, 652 ),
                    ContentTitleArea = new RectangleF( 28.5f, 60, Style.ContentWidth, 70 ),
                    SushiContentNameArea = new RectangleF( 28.5f, 130, Style.ContentWidth, 80 )
                };

                // Mirrored again: content runs from 50 to 50 + 520 = 570, and the strip starts at
                // Style.ContentWidth + 50, that same 570.
                PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF( Style.ContentWidth + 50, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 50, 130, Style.ContentWidth, 652 ),
                    ContentTitleArea = new RectangleF( 50, 60, Style.ContentWidth, 70 ),
                    SushiContentNameArea = new RectangleF( 50, 130, Style.ContentWidth, 80 )
                };
            }

        }

        /// <summary>
        /// Order matters here. Descriptions are generated first. ComputeTreeHeight then sets
        /// provisional item heights and a provisional page count, and the walk below replaces them
        /// with values taken from the placed positions.
        /// </summary>
        public void Layout()
        {
            GenerateDetailDescriptors ();
            ComputeTreeHeight();
            
            // offsetY is the running top edge for the next item and starts 10 below the tree's
            // origin. It spans all pages, and each layout method tests it against the content-area
            // height for page breaks.
            double offsetY = 10;
            double lastOffsetY = 0;
            // fitstOffsetY is never changed from 0, so the total height below equals lastOffsetY.
            double fitstOffsetY = 0;

            // Holds the height of the last item placed by the tree-by-tree branch; in the
            // full-orientation branch it stays 0.
            var tempHeight = 0d;
            var lbDetailType = FTTree.Config.ViewSetting.DetailViewSetting.LBDetailType;
            
            //每个树的页数，根据它的最大高度计算
            foreach ( var item in HanglingTree.TreeItems )
            {
                // Every item is first placed at the left edge and the current offset. The
                // type-specific branches may then move it further.
                item.X = 0;
                item.Y = (float) offsetY;
                
                //横谱时按行序排列
                if ( FTTree.Config.BookType == FTBookType.FullTreeOrientation)
                {
                    // In the full-orientation branch only subtrees, X rulers and titles get a
                    // layout pass; any other item type keeps the position set above and only adds
                    // its height.
                    if ( item is HanglingSubTree )
                    {
                        var hanglingSubTree = item as HanglingSubTree;

                        // A failed pass (returned false) is retried until it succeeds.
                        var flag = LayoutFullByRank( hanglingSubTree );
                        // Before each retry the helper resets subTree.Height from the root, so the
                        // height a successful pass adds is counted on a fresh base.
                        if ( !flag ) flag = layoutByRankUntilSuccess( hanglingSubTree, LayoutFullByRank );

                        offsetY += 10;
                    }
                    else if ( item is XRulerItem )
                    {
                        var xrulerItem = item as XRulerItem;

                        // X rulers are indented 5 units, and LayoutXrulerItem makes them content
                        // width minus 10, which leaves 5 on each side.
                        xrulerItem.X = 5;
                        xrulerItem.Y = offsetY;

                        // The returned offset is non-zero only when the ruler was pushed past a
                        // page break. offsetY then moves by the same amount as the ruler, before
                        // the ruler's own height is added.
                        int offset = LayoutXrulerItem(xrulerItem);

                        offsetY += offset;
                    }
                    else if (item is HanglingTreeTitle)
                    {
                        item.X = 0;
                        item.Y = offsetY;
                        int offset = LayoutHanglingTitle(item as HanglingTreeTitle);
                        offsetY += offset;
                    }

                    // item.Height is read after the layout call, so for subtrees it already
                    // includes the extra height the rank pass added.
                    offsetY += item.Height + 5;
                }
                else
                {
                    //按树进行排列
                    //处理列表树
                    if (item is HanglingSubTree)
                    {
                        var hanglingSubTree = item as HanglingSubTree;

                        // LayoutByRank sizes its columns from RankCountInPage and the content
                        // width, unlike the fixed-width pass used for the full-orientation book
                        // type.
                        if ( !LayoutByRank( hanglingSubTree ) ) layoutByRankUntilSuccess( hanglingSubTree, LayoutByRank );

                        offsetY += 10;
                    }
                    else if (item is LieBiaoDetailSubTree)
                    {
                        item.X = 0;
                        item.Y = offsetY;
                        // The LBTubiaoshi style gives each person a fixed two-line slot; the other
                        // styles lay out the full description text.
                        if ( lbDetailType == LBDetailType.LBTubiaoshi )
                        {
                            LayoutLieBiaoDetailTreeForTB( item as LieBiaoDetailSubTree );
                        }
                        else
                        {
                            LayoutLieBiaoDetailTree( item as LieBiaoDetailSubTree );
                        }
                    }
                    else if ( item is XRulerItem )
                    {
                        var xrulerItem = item as XRulerItem;

                        xrulerItem.X = 5;
                        xrulerItem.Y = offsetY;

                        int offset = LayoutXrulerItem(xrulerItem);

                        offsetY += offset;
                    }
                    else if ( item is HanglingTreeTitle )
                    {
                        item.X = 0;
                        item.Y = offsetY;

                        int offset = LayoutHanglingTitle( item as HanglingTreeTitle );
                        offsetY += offset;
                    }
                    else if ( item is LBRankRuler )
                    {
                        var ruler = item as LBRankRuler;
                        ruler.X = 0;
                        ruler.Y = offsetY;
                        // Example: with a 16-unit rank font and a page split, the returned 16, the
                        // ruler's Height of 16 and the 5 gap move offsetY by 37.
                        int offset = LayoutLBRankRuler(ruler);
                        offsetY += offset;
                    }
                    else if ( item is LBTBTitle )
                    {
                        var title = item as LBTBTitle;
                        title.X = 0;
                        title.Y = offsetY;
                        int offset = LayoutLBTBTitle(title);
                        offsetY += offset;
                    }

                    // In both branches each item's own height plus a 5-unit gap is added to
                    // offsetY, on top of the split offsets and 10 per subtree.
                    offsetY += item.Height + 5;
                    // Only the most recent item's height survives here; it is added to the end
                    // offset below.
                    tempHeight = item.Height;
                }
            }

            // offsetY has already passed the last item plus its 5 gap; tempHeight then adds that
            // item's height once more as trailing space.
            lastOffsetY = offsetY + tempHeight;
            var totalHeight = lastOffsetY - fitstOffsetY;
            // Page count is the ceiling of the total height divided by the content height. With
            // A4's 722, a total of 1500 gives 2.08 and so 3 pages, while exactly 1444 gives 2.
            var pageCount = totalHeight / PageDefine0.ContentArea.Height;
            if (pageCount > (int)pageCount)
            {
                HanglingTree.PageCount = (int)pageCount + 1;
            }
            else
            {
                HanglingTree.PageCount = (int)pageCount;
            }

            // EndY and TreeHeight receive the same value, because the start offset is 0.
            HanglingTree.EndY = lastOffsetY;
            HanglingTree.TreeHeight = totalHeight;
        }

        /// <summary>
        /// Recomputes heights and retries the layout pass (LayoutByRank or LayoutFullByRank) until
        /// it succeeds. It relies on the pass enlarging a node's dHeight on each failure; if
        /// heights never change, the recursion does not end.
        /// </summary>
        private bool layoutByRankUntilSuccess(HanglingSubTree subTree, Func<HanglingSubTree, bool> layoutPass)
        {
            var flag = false;
            // ClearHeights runs before caculateShouldHaveHeight, so the root's totals are rebuilt
            // from scratch. subTree.Height is reset to that base because a successful pass adds
            // its own extra height on top.
            subTree.Root.ClearHeights();
            subTree.Root.caculateShouldHaveHeight(FTTree.Config);
            subTree.Height = subTree.Root.TotalHeightIncludeChilds;
            flag = layoutPass(subTree);
            if (!flag)
            {
                // Each retry is a further recursive call, so many collisions mean deep recursion.
                return layoutByRankUntilSuccess(subTree, layoutPass);
            }
            else
            {
                return flag;
            }
        }

        /// <summary>
        /// * 计算图的高度
        /// </summary>
        private void ComputeTreeHeight()
        {
            //计算挂线树的高度
            foreach (var subTree in HanglingTree.SubTrees)
            {
                // Hanging-line subtrees take their base height from the value
                // caculateShouldHaveHeight returns for the root; detail trees compute their own.
                subTree.Height = subTree.Root.caculateShouldHaveHeight(FTTree.Config);
            }

            //计算列表描述的树高度
            foreach (var subTree in HanglingTree.SubDetailTrees)
            {
                subTree.ComputeHeight(HanglingTree.Config);
            }

            var height = 0d;
            // The sum runs over TreeItems, the same sequence Layout walks, so rulers and titles
            // count as well. Gaps and page-split pushes are not included yet.
            foreach ( var item in HanglingTree.TreeItems )
            {
                height += item.Height;
            }

            HanglingTree.TreeHeight = height;

            // The page count set here is provisional; Layout overwrites it after placing every
            // item.
            ComputePageCount();

        }

        // 根据树的高度计算页数
        private void ComputePageCount()
        {
            //总高度
            double totalHeight = HanglingTree.TreeHeight;
            double pageCount = totalHeight / PageDefine0.ContentArea.Height;
            // This count is one page higher than the ceiling: 1500 / 722 = 2.08 gives 4, and
            // exactly 1444 gives 3.
            if (pageCount > (int)pageCount)
            {
                HanglingTree.PageCount = (int)pageCount + 2;
            }
            else
            {
                HanglingTree.PageCount = (int)pageCount + 1;
            }
        }

        /// <summary>
        /// 生成列表中每个人的描述
        /// </summary>
        private void GenerateDetailDescriptors()
        {
            // The font size is truncated to int before it is passed on as the horizontal measure
            // for description text.
            var detailFontSizeX = (int) HanglingTree.Config.ViewSetting.DetailViewSetting.LBDetailTextFont.Size;
            var detailHeight = HanglingTree.Config.ViewSetting.DetailViewSetting.LBDetailTextFont.Height;
            // Descriptions wrap within a fraction of the content width: 0.7 × 430 = 301 units on
            // A4, or 0.8 × 430 = 344 for LBBiaojishi2.
            var detailPeopleWidthPresentX = 0.7f;
            var lbDetailType = FTTree.Config.ViewSetting.DetailViewSetting.LBDetailType;

            if (lbDetailType == LBDetailType.LBBiaojishi2)detailPeopleWidthPresentX = 0.8f;

            foreach (var list in HanglingTree.SubDetailTrees)
            {
                foreach (HanglingLineTreeNode node in list.Peoples)
                {
                    node.GenerateNodeDescriptions(detailHeight,detailFontSizeX, detailPeopleWidthPresentX* PageDefine0.ContentArea.Width);
                }
            }
        }

        /// <summary>
        /// * 使用排行法计算出二叉树的位置
        /// </summary>
        /// <param name="subTree">挂线子树</param>
        private bool LayoutByRank( HanglingSubTree subTree )
        {
            //挂线
            var leftOrRight = HanglingTree.Config.LeftOrRight;
            // The vertical space one person line takes: font height plus the title margin. Nodes
            // and the subtree are pushed across page breaks by this amount.
            var peopleFontHeight = HanglingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Height + Style.TitleStrMargin;
            
            // The subtree's own top is checked first, so a subtree that would start across a page
            // break moves down before any node is placed.
            var splitTitle = SplitUtil.HasSplitByLineTopSingle (PageDefine0.ContentArea.Height, subTree.Y, peopleFontHeight);
                
            if (splitTitle)
            {
                subTree.Y += peopleFontHeight;
            }

            var rankCountInOne = HanglingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage;
            XRuler xRuler = new XRuler( rankCountInOne );

            // Ranks get equal columns: on A4 with 5 ranks per page each column is 430 / 5 = 86
            // units wide.
            float length = PageDefine0.ContentArea.Width / rankCountInOne;
            xRuler.generateXRuler( 0, length );

            //挂线描述树的行范围
            int minRank = subTree.Root.Rank;
            // Only rankCountInOne consecutive ranks, starting at the root's rank, are placed. For
            // example, root rank 3 with 5 per page covers ranks 3 to 7.
            int maxRank = subTree.Root.Rank + rankCountInOne -1;
            var addHeight = 0;
            var flag = true;
            // The collision threshold uses the font's point size, not its line height.
            var fontHeight = (float)HanglingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Size;

            //按行数遍历
            for ( int i = minRank; i <= maxRank; i++ )
            {
                //一行布局完,再布局下一个.
                List<HanglingLineTreeNode> childs = new List<HanglingLineTreeNode>();
                // Ranks are processed in ascending order, so every parent already has its NodeY
                // when its children are placed.
                subTree.Root.CollectChildsByRank( i, childs );

                //layout the childs in ranks.
                float nodeOffsetY = (float)subTree.Y;
                float nodeOffsetX = xRuler.getXForRank( i, minRank );
                HanglingLineTreeNode lastVisitedParent = null;
                HanglingLineTreeNode lastNode = null;
                foreach ( HanglingLineTreeNode node in childs )
                {
                    if ( node.Parent != null )
                    {
                        if ( node.Parent != lastVisitedParent )
                        {
                            nodeOffsetY = node.Parent.NodeY; //y之间是有间隔的
                            lastVisitedParent = node.Parent as HanglingLineTreeNode;

                            // Collision check: the pass stops if the previous node, which has
                            // another parent, sits closer than one font size to where this group
                            // would start. Example: lastNode.NodeY 200, new parent at 205, font
                            // size 12: the distance 5 is under 12, so lastNode.dHeight becomes 205
                            // - 200 + 12 = 17 and false is returned.
                            if ( lastNode != null && Math.Abs(lastNode.NodeY - nodeOffsetY) < fontHeight )
                            {
                                lastNode.dHeight = (float)(nodeOffsetY - lastNode.NodeY) + fontHeight;
                                flag = false;
                                return flag;
                            }
                        }
                        else
                        {
                        // A later sibling of the same parent stacks below the previous one, by
                        // that node's TotalHeightIncludeChilds plus YSpace. lastNode is set here,
                        // because this branch is reached only after a sibling was placed.
                        nodeOffsetY += lastNode.TotalHeightIncludeChilds + HanglingLineTreeNode.YSpace;
                        }
                    }
                    else
                    {
                        // A node without a parent starts at the subtree's top.
                        nodeOffsetY = (float)subTree.Y;
                    }
                    // Each node gets its own page-break check. A push adds peopleFontHeight both
                    // to the node's Y and to the extra height reported for the subtree.
                    var hasSplit = SplitUtil.HasSplitByLineTopSingle ( PageDefine0.ContentArea.Height, nodeOffsetY, peopleFontHeight );
                    if (hasSplit)
                    {
                        nodeOffsetY += peopleFontHeight;
                        addHeight += peopleFontHeight;

                        node.dHeight = peopleFontHeight;
                    }
                    //calculate the position of the node.
                    node.NodeX = nodeOffsetX;
                    node.NodeY = nodeOffsetY;
                    // LayoutMeAndSpouses returns the height that the node and its spouses occupy.
                    // The next sibling's start grows by it, and so does the subtree's extra
                    // height, truncated to int.
                    float height = node.LayoutMeAndSpouses(PageDefine0.ContentArea.Height, HanglingTree.Config);
                    nodeOffsetY += height;
                    addHeight += (int)height;

                    node.dHeight = height;

                    lastNode = node;
                }
            }

            //多出的高度。
            subTree.Height += addHeight + 5;

            // flag is still true here. The only false path returns early inside the loop, before
            // the subtree's height is increased.
            return flag;
        }

        /// <summary>
        /// * 使用排行法计算出二叉树的位置
        /// </summary>
        /// <param name="subTree">挂线子树</param>
        private bool LayoutFullByRank( HanglingSubTree subTree ) //渠杈图
        {
            //挂线
            var leftOrRight = HanglingTree.Config.LeftOrRight;
            var peopleFontHeight = HanglingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Height + Style.TitleStrMargin;

            var splitTitle = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, subTree.Y, peopleFontHeight);

            if (splitTitle)
            {
                subTree.Y += peopleFontHeight;
            }

            //横向长度
            HanglingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage = 15;

            // RankCountInPage has just been forced to 15 in the shared configuration and stays so
            // after this call. Columns are a fixed 80 units, so the 15 ranks span 15 × 80 = 1200
            // units whatever the content width.
            var fanWidth = 80;
            var rankCountInOne = HanglingTree.Config.ViewSetting.HanglingLineViewSetting.RankCountInPage;

            float length = rankCountInOne * fanWidth;
            XRuler xRuler = new XRuler(rankCountInOne);

            xRuler.generateXRuler(0, fanWidth);
            //挂线描述树的行范围
            int minRank = subTree.Root.Rank;
            int maxRank = subTree.Root.Rank + rankCountInOne - 1;
            var addHeight = 0;
            var flag = true;
            var fontHeight = (float)HanglingTree.Config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Size;

            //按行数遍历
            for (int i = minRank; i <= maxRank; i++)
            {
                //一行布局完,再布局下一个.
                List<HanglingLineTreeNode> childs = new List<HanglingLineTreeNode>();
                // The collision rule, sibling stacking and page-break pushes below follow
                // LayoutByRank step for step; only the column widths and the rank count differ.
                subTree.Root.CollectChildsByRank(i, childs);

                //layout the childs in ranks.
                float nodeOffsetY = (float)subTree.Y;
                float nodeOffsetX = xRuler.getXForRank(i, minRank);
                HanglingLineTreeNode lastVisitedParent = null;
                HanglingLineTreeNode lastNode = null;
                foreach (HanglingLineTreeNode node in childs)
                {
                    if (node.Parent != null)
                    {
                        if (node.Parent != lastVisitedParent)
                        {
                            nodeOffsetY = node.Parent.NodeY; //y之间是有间隔的
                            lastVisitedParent = node.Parent as HanglingLineTreeNode;

                            if (lastNode != null && Math.Abs(lastNode.NodeY - nodeOffsetY) < fontHeight)
                            {
                                lastNode.dHeight = (float)(nodeOffsetY - lastNode.NodeY) + (float)fontHeight;
                                flag = false;
                                return flag;
                            }
                        }
                        else
                        {
                            nodeOffsetY += lastNode.TotalHeightIncludeChilds + HanglingLineTreeNode.YSpace;
                        }
                    }
                    else
                    {
                        nodeOffsetY = (float)subTree.Y;
                    }
                    var hasSplit = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, nodeOffsetY, peopleFontHeight);
                    if (hasSplit)
                    {
                        nodeOffsetY += peopleFontHeight;
                        addHeight += peopleFontHeight;

                        node.dHeight = peopleFontHeight;
                    }
                    //calculate the position of the node.
                    node.NodeX = nodeOffsetX;
                    node.NodeY = nodeOffsetY;
                    float height = node.LayoutMeAndSpouses(PageDefine0.ContentArea.Height, HanglingTree.Config);
                    nodeOffsetY += height;
                    addHeight += (int)height;

                    node.dHeight = height;

                    lastNode = node;
                }
            }

            //多出的高度。
            subTree.Height += addHeight + 5;

            return flag;
        }

        /// <summary>
        /// 布局列表描述树
        /// </summary>
        /// <param name="detailTree"></param>
        private bool LayoutLieBiaoDetailTree( LieBiaoDetailSubTree detailTree )
        {
            double y = detailTree.Y;
            // The detail tree spans the full content width of the first page definition.
            detailTree.Width = PageDefine0.ContentArea.Width;
            //分页
            int lbPeopleTextFont = HanglingTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont.Height;
            int lbPeroidTextFont = HanglingTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont.Height;
            // If the tree's first line would cross a page break, both the local cursor and the
            // tree's Y move down by one people-font line.
            var hasSplit = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, y, lbPeopleTextFont);
            if (hasSplit)
            {
                y += lbPeopleTextFont;
                detailTree.Y = y;
            }

            foreach ( HanglingLineTreeNode node in detailTree.Peoples )
            {
                // Each person is checked for a page break separately, and a push here is also
                // added to detailTree.Height.
                var hasSplitTop = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, y, lbPeopleTextFont);
                if (hasSplitTop)
                {
                    y += lbPeopleTextFont;
                    detailTree.Height += lbPeopleTextFont;
                }

                node.DetailY = y;
                node.DetailX = detailTree.X;

                // LayoutDescriptors returns the name height. The cursor advances by that plus
                // GetDetailHeight, while detailTree.Height grows only by the name height and a
                // 5-unit gap.
                var nameHeight =  node.LayoutDescriptors( PageDefine0.ContentArea.Height, PageDefine0.ContentArea.Width,HanglingTree.Config );
                var nodeHeight = node.GetDetailHeight(HanglingTree.Config);
                y += nodeHeight + nameHeight;
                detailTree.Height += nameHeight + 5;
            }

            return true;
        }

        /// <summary>
        /// 布局列表描述树
        /// </summary>
        /// <param name="detailTree"></param>
        private bool LayoutLieBiaoDetailTreeForTB( LieBiaoDetailSubTree detailTree )
        {
            double y = detailTree.Y;
            detailTree.Width = PageDefine0.ContentArea.Width;
            //分页
            int lbPeopleTextFont = HanglingTree.Config.ViewSetting.DetailViewSetting.LBPeopleTextFont.Height;
            int lbPeroidTextFont = HanglingTree.Config.ViewSetting.DetailViewSetting.LBPeroidTextFont.Height;
            var hasSplit = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, y, lbPeopleTextFont);
            if (hasSplit)
            {
                y += lbPeopleTextFont;
                detailTree.Y = y;
            }


            foreach (HanglingLineTreeNode node in detailTree.Peoples)
            {
                var hasSplitTop = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, y, lbPeopleTextFont);
                if (hasSplitTop)
                {
                    y += lbPeopleTextFont;
                    detailTree.Height += lbPeopleTextFont;
                }

                node.DetailY = y;
                node.DetailX = detailTree.X;

                // Each person takes a fixed two-line slot, for example 28 units with a 14-unit
                // people font. The tree's height grows only through page-break pushes.
                y += lbPeopleTextFont * 2 ;
            }

            return true;
        }

        /// <summary>
        /// 布局行序标尺
        /// </summary>
        /// <param name="lbRuler"></param>
        private int LayoutLBRankRuler( LBRankRuler lbRuler )
        {
            XFont ruleFont = FTTree.Config.ViewSetting.DetailViewSetting.LBRankTextFont;

            int heightAdd =0;
            // Returns only the page-break push; Layout adds the ruler's Height separately.
            bool hasSplit = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, lbRuler.Y, ruleFont.Height);
            if ( hasSplit )
            {
                lbRuler.Y += ruleFont.Height;
                heightAdd = ruleFont.Height;
            }

            lbRuler.Width = PageDefine0.ContentArea.Width;
            lbRuler.Height = ruleFont.Height;

            return heightAdd;
        }

        /// <summary>
        /// 布局横向标尺
        /// </summary>
        /// <param name="xruler"></param>
        private int LayoutXrulerItem(XRulerItem xruler)
        {

            int heightAdd = 0;
            // X rulers use a fixed 30-unit height, both for the page-break test and for their
            // size.
            bool hasSplit = SplitUtil.HasSplitByLineTopSingle(PageDefine0.ContentArea.Height, xruler.Y, 30);
            if (hasSplit)
            {
                xruler.Y += 30;
                heightAdd = 30;
            }

            xruler.Width = PageDefine0.ContentArea.Width - 10;
            xruler.Height = 30;

            return heightAdd;
        }


        private int LayoutLBTBTitle(LBTBTitle lbTitle)
        {
            int addHeight = 0;
            var titleFont = FTTree.Config.ViewSetting.DetailViewSetting.LBRankTextFont;

            bool hasSplit = SplitUtil.HasSplitByLineTopSingle(
                PageDefine0.ContentArea.Height,
                lbTitle.Y, titleFont.Height );

            if ( hasSplit )
            {
                lbTitle.Y += titleFont.Height;
                addHeight = titleFont.Height;
            }
            // 10 narrower like X rulers, but Layout places this title at X 0, not 5.
            lbTitle.Width = PageDefine0.ContentArea.Width - 10;
            lbTitle.Height = titleFont.Height;
            return addHeight;
        }

        /// <summary>
        /// 布局挂线树标题
        /// </summary>
        /// <param name="title"></param>
        private int LayoutHanglingTitle( HanglingTreeTitle title )
        {
            int addHeight = 0;
            var titleFont = FTTree.Config.ViewSetting.HanglingLineViewSetting.TitleFont;

            bool hasSplit = SplitUtil.HasSplitByLineTopSingle(
                PageDefine0.ContentArea.Height,
                title.Y, titleFont.Height );

            if ( hasSplit )
            {
                title.Y += titleFont.Height;
                addHeight = titleFont.Height;
            }

            // The height is one and a half title-font lines, for example 30 for a 20-unit font,
            // while the page-break test above used a single line.
            title.Height = FTTree.Config.ViewSetting.HanglingLineViewSetting.TitleFont.Height * 1.5f;

            title.X = 0;
            return addHeight;
        }
    }
}
