/*
 * Builds the three collaborating pieces of an export (tree, layout manager and renderer), each
 * picked by the same check on config.BookType. Callers build the tree first and pass it to
 * BuildLayoutManager and BuildRenderer. Those two methods assume the tree came from BuildTree with
 * the same config. The layout managers receive it through an "as" cast, so a tree of another type
 * would reach them as null. Book types that match no explicit branch fall through to the Pogoda
 * classes in all three methods.
 */
using AncestryExporter.Bll;
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI.Preview;
using PdfSharp.Drawing;

namespace AncestryExporter.Model
{
    public static class FTFactory
    {
        /// <summary>
        /// Picks the tree class for the book type: the three HangingLineChartMerge…Left variants
        /// share one class, and any type not listed gets a PogodaTree.
        /// </summary>
        public static Tree.Tree BuildTree(FTConfig config)
        {
            if (config.BookType == FTBookType.HangingLineChartMergeLiebiaoDetailLeft || config.BookType == FTBookType.HangingLineChartMergeLBDetail2Left || config.BookType == FTBookType.HangingLineChartMergeLBTubiaoDetailLeft)
            {
                HanglingLineTree tree = new HanglingLineTree(config);
                return tree;
            }
            else if (config.BookType == FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft)
            {
                XiaoShiLineTree tree = new XiaoShiLineTree(config);

                return tree;
            }
            else if (config.BookType == FTBookType.DieJiShiList)
            {
                PeopleListTree tree = new PeopleListTree(config);
                return tree;
            }
            else if (config.BookType == FTBookType.DirectoryPage)
            {
                DirectoryTree tree = new DirectoryTree(config);
                return tree;
            }
            else
            {

                var pageTree = new PogodaTree(config);
                return pageTree;
            }

        }



        /// <summary>
        /// The branch order must stay in step with BuildTree, because each branch casts the tree to
        /// the class BuildTree made for that book type.
        /// </summary>
        public static AncestryExporter.Layout.ILayoutManager BuildLayoutManager(FTConfig config, Tree.Tree tree)
        {
            if (config.BookType == FTBookType.HangingLineChartMergeLiebiaoDetailLeft || config.BookType == FTBookType.HangingLineChartMergeLBDetail2Left || config.BookType == FTBookType.HangingLineChartMergeLBTubiaoDetailLeft)
            {

                HanglingLineLayoutManager layoutManager = new HanglingLineLayoutManager(tree as HanglingLineTree);
                return layoutManager;
            }
            else if (config.BookType == FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft)
            {
                XiaoShiLayoutManager layoutManager = new XiaoShiLayoutManager(tree as XiaoShiLineTree);

                return layoutManager;
            }
            else if (config.BookType == FTBookType.DieJiShiList)
            {

                ListPeopleLayoutManager printManager = new ListPeopleLayoutManager(tree as PeopleListTree);
                return printManager;
            }
            else if (config.BookType == FTBookType.DirectoryPage)
            {
                DirectoryLayoutManager printManager = new DirectoryLayoutManager(tree as DirectoryTree);
                return printManager;
            }
            else
            {

                AncestryPrintManager printManager = new AncestryPrintManager(tree as PogodaTree);
                return printManager;
            }
        }

        /// <summary>
        /// Unlike the other methods, this one sets the tree through the FTTree property instead of
        /// a constructor. DieJiShiList is drawn with the same PogodaRenderer as the default branch.
        /// </summary>
        public static IRenderer BuildRenderer(FTConfig config, Tree.Tree tree)
        {
            if (config.BookType == FTBookType.HangingLineChartMergeLiebiaoDetailLeft || config.BookType == FTBookType.HangingLineChartMergeLBDetail2Left || config.BookType == FTBookType.HangingLineChartMergeLBTubiaoDetailLeft)
            {
                HanglingLineRenderer render = new HanglingLineRenderer();
                render.FTTree = tree;
                return render;
            }
            else if (config.BookType == FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft)
            {
                XiaoShiRenderer render = new XiaoShiRenderer();
                render.FTTree = tree;

                return render;
            }
            else if (config.BookType == FTBookType.DieJiShiList)
            {
                PogodaRenderer render = new PogodaRenderer();
                render.FTTree = tree;

                return render;
            }
            else if (config.BookType == FTBookType.DirectoryPage)
            {
                DirectoryRenderer render = new DirectoryRenderer();
                render.FTTree = tree;
                return render;
            }
            else
            {
                var render = new PogodaRenderer();
                render.FTTree = tree;
                return render;
            }
        }
    }
}
