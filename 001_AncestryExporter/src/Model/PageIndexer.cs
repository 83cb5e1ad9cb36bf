/*
 * Maps a horizontal coordinate to a page number, counting pages from a start position in the
 * chosen reading direction.
 */
using AncestryExporter.Configration;

namespace AncestryExporter.Model
{
    public class PageIndexer
    {
        double _startX;
        double _pageWidth;
        public PageIndexer(double startX,double pageWidth)
        {
            _startX = startX;
            _pageWidth = pageWidth;
        }

        /// <summary>
        /// For Left, pages count leftward from startX. E.g. startX 1000, width 300 and x 400 give
        /// 600/300=2. The cast truncates toward zero, so a point up to one page width on the other
        /// side of startX also gives page 0.
        /// </summary>
        public int getPage(double x,ReadingOrientation orientation)
        {
            int pageIndex = 0;
            if (orientation == ReadingOrientation.Left)
            {
                double indexer = (_startX - x) / _pageWidth;
                pageIndex = (int)indexer;
            }
            else
            {
                double indexer = (x - _startX) / _pageWidth;
                pageIndex = (int)indexer;
            }

            return pageIndex;
        }
    }
}
