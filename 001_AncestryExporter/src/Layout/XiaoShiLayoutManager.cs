/*
 * Sets up page geometry for the XiaoShi tree export. The constructor chooses two mirrored page
 * definitions from the configured paper size, each built from an A4-sized page and a shared
 * Style.ContentWidth. Layout has an empty body, so calling it leaves the tree's positions, heights
 * and page count unchanged.
 */
using AncestryExporter.Bll ;
using AncestryExporter.Configration ;
using AncestryExporter.Layout ;
using AncestryExporter.Model ;
using AncestryExporter.Model.Tree ;
using PdfSharp ;
using PdfSharp.Drawing ;
using System.Drawing ;

namespace AncestryExporter.Layout
{
    public class XiaoShiLayoutManager : ILayoutManager
    {
        /// <summary>
        /// Holds A4 dimensions whatever the configured size; both definitions copy their Width and
        /// Height from it.
        /// </summary>
        private XSize _pageSize;
        public Tree FTTree => XiaoShiTree;
        public XiaoShiLineTree XiaoShiTree { get; private set; }
        public PageDefine PageDefine0 { get; private set; }
        public PageDefine PageDefine1 { get; private set; }
        /// <summary>
        /// Only the A4 and A3 settings build page definitions; any other size leaves both
        /// properties null.
        /// </summary>
        public XiaoShiLayoutManager( XiaoShiLineTree tree )
        {
            XiaoShiTree = tree;
            _pageSize = PageSizeConverter.ToSize( PdfSharp.PageSize.A4 );
            
            if ( tree.Config.PaperSetting.PageSize == FamilyTreePageSize.A4 )
            {
                // A4 content here is 400 wide. The first page runs from 85 to 485, after the
                // book-name strip that ends at 85. The second runs from 102 to 102 + 400 = 502,
                // where its strip begins.
                Style.ContentWidth = 400;
                PageDefine0 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,

                    BookNameArea = new RectangleF( 32.5f, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 85, 60,
                        Style.ContentWidth, 722 ),
                    ContentTitleArea = new RectangleF( 85, 60, Style.ContentWidth, 0 ),
                    SushiContentNameArea = new RectangleF( 85, 130,Style.ContentWidth, 80 )
                };

                PageDefine1 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,
                    BookNameArea = new RectangleF( 502, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 102, 60,(float)Style.ContentWidth, 722 ),
                    ContentTitleArea = new RectangleF( 102, 60, Style.ContentWidth, 0 ),
                    SushiContentNameArea = new RectangleF( 102, 130, Style.ContentWidth, 80 )
                };
            }
            else if (tree.Config.PaperSetting.PageSize == FamilyTreePageSize.A3)
            {
                // The A3 values match the hanging-line layout: content 520 wide, starting at 130
                // with height 652, below a 70-high title area.
                Style.ContentWidth = 520;
                PageDefine0 = new PageDefine
                {
                    Width = _pageSize.Width,
                    Height = _pageSize.Height,

                    BookNameArea = new RectangleF( -24, 60, 52.5f, 722 ),
                    ContentArea = new RectangleF( 28.5f, 130, Style.ContentWidth, 652 ),
                    ContentTitleArea = new RectangleF( 28.5f, 60, Style.ContentWidth, 70 ),
                    SushiContentNameArea = new RectangleF( 28.5f, 130, Style.ContentWidth, 80 )
                };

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
        /// No item is positioned here and no page count is set.
        /// </summary>
        public void Layout()
        {
           
        }
    }
}
