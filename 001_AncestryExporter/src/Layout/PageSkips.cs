/*
 * Provides the page-boundary arithmetic that the layout code uses to keep items from straddling a
 * page edge and to jump to the next page. Every split test reduces a coordinate to gap, its offset
 * into its page (truncated to int, modulo the page width truncated to int). It then checks whether
 * that offset lies within a threshold of the page's near edge (gap < h) or far edge (pageWidth -
 * gap < h). "Right" variants measure from treeStartX, "Left" variants from 0, and "Top" variants
 * along y. The next-page helpers return the far edge of the current page plus an offset, and page
 * parity is derived from reading page numbers that depend on Style.PDFStartPage and
 * Style.PDFOption.
 */
namespace AncestryExporter.Layout
{
    /// <summary>
    /// 页面跳转
    /// </summary>
    public class NextPageRe
    {
        public double NextX
        {
            get;
            set;
        }

        public double NextY
        {
            get;
            set;
        }

        public double dHeight
        {
            get;
            set;
        }

        public double dWidth
        {
            get;
            set;
        }
    }

    /// <summary>
    /// In every method, a page dimension below 1 truncates to 0, and the integer % then throws
    /// DivideByZeroException.
    /// </summary>
    public static class SplitUtil
    {
        /// <summary>
        /// 按照右行进方式，判断当前页面的该截止到x的直线是否被页面边线分割
        /// </summary>
        /// <param name="treeStartX"></param>
        /// <param name="pageWidth"></param>
        /// <param name="x"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineRightSingle(double treeStartX, double pageWidth, double x, float fontHeight)
        {
            int gap = 0;

            //右进方式最终是让x加上跨度，如果跨度跨越过了右边线，
            //那么(treeStartX - x)/pageWidth的余数超前页面边右边线，并且这个余数接近于0
            gap = (int)(treeStartX - x) % (int)pageWidth;
            // gap == 0 also counts as split, so a point exactly on a page edge is reported.
            if (gap >= 0 && gap < fontHeight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照右行进方式，判断当前页面的该截止到x的直线是否被页面边线分割
        /// </summary>
        /// <param name="treeStartX"></param>
        /// <param name="pageWidth"></param>
        /// <param name="x"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineRightSingle2(double treeStartX, double pageWidth, double x, float fontHeight)
        {
            int gap = 0;

            //右进方式最终是让x加上跨度，如果跨度跨越过了右边线，
            //那么(treeStartX - x)/pageWidth的余数超前页面边右边线，并且这个余数接近于0
            gap = (int)(treeStartX - x) % (int)pageWidth;
            // Tests only the far edge, inclusively. For example, with width 472 and gap 462, the
            // remainder 10 is split when fontHeight ≥ 10.
            if (gap >= 0 && pageWidth - gap <= fontHeight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照右行进方式，判断当前页面的该截止到x的直线是否被页面边线分割
        /// </summary>
        /// <param name="treeStartX"></param>
        /// <param name="pageWidth"></param>
        /// <param name="x"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineRightDouble(double treeStartX, double pageWidth, double x, float fontHeight)
        {
            int gap = 0;

            //右进方式最终是让x加上跨度，如果跨度跨越过了右边线，
            //那么(treeStartX - x)/pageWidth的余数超前页面边右边线，并且这个余数接近于0
            gap = (int)(treeStartX - x) % (int)pageWidth;
            // Checks both edges, but gap must be positive, so a point exactly on an edge is not
            // reported.
            if (gap > 0 && (gap < fontHeight || pageWidth - gap < fontHeight))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照左行进方式，判断当前页面的该截止到x的直线是否被页面边线分割
        /// </summary>
        /// <param name="pageWidth"></param>
        /// <param name="x"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineLeftSingle(double pageWidth, double x, float fontHeight)
        {
            int gap = 0;

            // Left orientation counts pages from 0, so x itself is the offset.
            gap = (int)x % (int)pageWidth;
            if (gap > 0 && gap < fontHeight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照左行进方式，判断当前页面的该截止到x的直线是否被页面边线分割
        /// </summary>
        /// <param name="pageWidth"></param>
        /// <param name="x"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineLeftSingle2(double pageWidth, double x, float fontHeight)
        {
            int gap = 0;

            gap = (int)x % (int)pageWidth;
            if (gap > 0 && pageWidth - gap < fontHeight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按照左行进方式，判断当前页面的该截止到x的直线是否被页面边线分割
        /// </summary>
        /// <param name="pageWidth"></param>
        /// <param name="x"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineLeftDouble(double pageWidth, double x, float fontHeight)
        {
            int gap = 0;

            gap = (int)x % (int)pageWidth;
            // The offset is treated as 5 further into the page before both edges are tested.
            gap += 5;
            if (gap > 0 && (gap < fontHeight || pageWidth - gap < fontHeight))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断当前页面的该截止到y的直线是否被页面边线分割
        /// </summary>
        /// <param name="pageHeight"></param>
        /// <param name="y"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineTopSingle(double pageHeight, double y, float fontHeight)
        {
            int gap = 0;

            // Same near-far-edge logic applied vertically, with pageHeight as the period.
            gap = (int)y % (int)pageHeight;
            if (gap > 0 && pageHeight - gap < fontHeight)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 判断当前页面的该截止到y的直线是否被页面边线分割
        /// </summary>
        /// <param name="pageHeight"></param>
        /// <param name="y"></param>
        /// <param name="fontHeight"></param>
        /// <returns></returns>
        public static bool HasSplitByLineTopDouble(double pageHeight, double y, float fontHeight)
        {
            int gap = 0;

            gap = (int)y % (int)pageHeight;
            if (gap > 0 && (gap < fontHeight || pageHeight - gap < fontHeight))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 右进方式
        /// </summary>
        /// <param name="x"></param>
        /// <param name="treeStartX"></param>
        /// <param name="pageWidth"></param>
        /// <param name="pageOffset"></param>
        /// <returns></returns>
        public static NextPageRe GotoNextPageRightOrientation(double x, double treeStartX, double pageWidth, double pageOffset)
        {
            NextPageRe re = new NextPageRe();
            //当前页的索引，右进方式treeStartX是从右侧边缘开始计算这里用右减
            int page_index = (int)((treeStartX - x) / pageWidth);

            //右进方式有pageOffset的，因为右进方式下，继续延伸的详情是由偏移的
            double nextPageRightEdgeX = treeStartX - (page_index + 1) * pageWidth - pageOffset;
            re.NextX = nextPageRightEdgeX;
            re.dWidth = x - nextPageRightEdgeX;
            return re;
        }

        /// <summary>
        /// 左进方式
        /// </summary>
        /// <param name="x"></param>
        /// <param name="pageWidth"></param>
        /// <param name="pageOffset"></param>
        /// <returns></returns>
        public static NextPageRe GotoNextPageLeftOrientation(double x, double pageWidth, double pageOffset)
        {
            NextPageRe re = new NextPageRe();
            // For example, x 500, width 472 and offset 10 give index 1, edge 954 and dWidth 454.
            int page_index = (int)((x) / pageWidth);
            double nextPageRightEdgeX = (page_index + 1) * pageWidth + pageOffset;
            re.NextX = nextPageRightEdgeX;
            re.dWidth = nextPageRightEdgeX - x;
            return re;
        }

        /// <summary>
        /// 是否是奇数页码
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pdfStartPage"></param>
        /// <param name="detailStartAtIndex"></param>
        /// <returns></returns>
        public static bool isPageOdd(int pageIndex, int pdfStartPage, int detailStartAtIndex)
        {
            // int.MaxValue is treated as "no detail start" and mapped to 0.
            if (detailStartAtIndex == int.MaxValue) detailStartAtIndex = 0;
            int aIndex = GetReadPageIndex(pageIndex, pdfStartPage, detailStartAtIndex);
            // A reading page number that is odd gives true, so the first reading page 1 is odd.
            if (aIndex % 2 == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Converts a zero-based layout index into a printed page number starting at
        /// Style.PDFStartPage. For example, with start page 3, index 2 gives 5.
        /// </summary>
        public static int GetReadPageIndex(int pageIndex, int pdfStartPage, int detailStartAtIndex)
        {
            int ret = pageIndex + 1;
            if (Model.Style.PDFOption == Configration.PDFOption.Tree)
            {
                ret = ret + AncestryExporter.Model.Style.PDFStartPage - 1;
            }
            else if (Model.Style.PDFOption == Configration.PDFOption.Detail)
            {
                // In Detail mode, pages from detailStartAtIndex on are numbered as if the detail
                // section began at PDFStartPage. For example, with start 3 and detailStartAtIndex
                // 5, index 7 gives 8 + 2 - 5 = 5.
                if (pageIndex < detailStartAtIndex)
                {
                    ret = ret + AncestryExporter.Model.Style.PDFStartPage - 1;
                }
                else
                {
                    ret = ret + AncestryExporter.Model.Style.PDFStartPage - 1 - detailStartAtIndex;
                }
            }
            else
            {
                ret = ret + AncestryExporter.Model.Style.PDFStartPage - 1;
            }
            return ret;
        }
    }
}
