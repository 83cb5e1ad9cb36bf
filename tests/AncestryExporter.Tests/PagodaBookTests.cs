using AncestryExporter.API;
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.UI;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The pagoda books of the stand-in's genealogy JP10001, made as the client makes them (its
    /// default style: sons and heirs only, the watermark on).
    /// </summary>
    public class PagodaBookTests : IClassFixture<GenealogyServerFixture>
    {
        public PagodaBookTests(GenealogyServerFixture server)
        {
        }

        static PogodaTree MakeBook(FTBookType bookType, int isA4, out string[] pageTexts)
        {
            var tree = (PogodaTree)Books.FromServer(bookType, isA4: isA4);
            pageTexts = Books.PageTexts(tree, out _).Select(Letters).ToArray();
            return tree;
        }

        /// <summary>
        /// The letters of a text: a reader places punctuation of vertical text by its shape.
        /// </summary>
        static string Letters(string text)
        {
            return new string(text.Where(char.IsLetterOrDigit).ToArray());
        }

        static IEnumerable<TreeNodeDto> Descendants(TreeNodeDto node)
        {
            return new[] { node }.Concat(node.GetChildren().Where(c => c.Sex == "男" || c.CJCJ == "承嗣").SelectMany(Descendants));
        }

        /// <summary>
        /// The chart pages show every son and heir, the detail pages each one's whole text, and
        /// every page the watermark.
        /// </summary>
        [Theory]
        [InlineData(FTBookType.PagodaChartAndOushiDetailRight, 0)]
        [InlineData(FTBookType.PagodaChartAndOushiDetailLeft, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailRight, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailLeft, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailClassic2Right, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiPhotoDetailRight, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowRight, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowLeft, 0)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailWithBranchNameAtRankRight, 0)]
        [InlineData(FTBookType.PagodaChartAndOushiDetailRight, 1)]
        [InlineData(FTBookType.PagodaChartAndSushiDetailLeft, 1)]
        public void BookShowsEveryPersonInChartAndDetail(FTBookType bookType, int isA4)
        {
            // Fetched before the book: once a form exists, the test's thread has the form's
            // synchronization context, which a blocking wait would hold up.
            var people = Descendants(new AncestryService().GetAncestryDetail("JP10001", 0).Result.Data).ToList();
            var tree = MakeBook(bookType, isA4, out string[] pages);
            int sheet = isA4 == 0 ? 1 : 2;
            Assert.Equal((tree.PageCount + sheet - 1) / sheet, pages.Length);
            string chart = string.Concat(pages.Take((tree.DetailStartAtIndex + sheet - 1) / sheet));
            string detail = string.Concat(pages.Skip(tree.DetailStartAtIndex / sheet));

            Assert.All(people, p => Assert.Contains(p.GetShowName(true), chart));
            Assert.All(people, p => Assert.Contains(Letters(p.Resume), detail));
            Assert.Contains("卒于道光十年庚寅", detail);
            Assert.All(pages, p => Assert.Contains("示范谱社", p));
        }

        /// <summary>
        /// The full tree of a branch, as the client's branch preview makes it, is one page.
        /// </summary>
        [Fact]
        public void FullTreeIsOnePage()
        {
            var tree = Books.FromServer(FTBookType.FullTreeCenter, "JP1000100004");
            string[] pages = Books.PageTexts(tree, out _).Select(Letters).ToArray();
            Assert.Single(pages);
            foreach (string name in new[] { "光远", "宗岳", "宗海", "兴邦", "兴国", "家豪", "盛文" }) Assert.Contains(name, pages[0]);
        }

        /// <summary>
        /// Reading left, no text column of the detail pages is cut by a page's edge.
        /// </summary>
        [Fact]
        public void LeftReadingColumnsStayInsideThePages()
        {
            var tree = MakeBook(FTBookType.PagodaChartAndOushiDetailLeft, 0, out _);
            double pageWidth = tree.StartX == 0 ? Style.ContentWidth : 0;
            var columns = tree.SubDetailTrees.SelectMany(t => Nodes(t.Root)).SelectMany(n => n.NodeDescriptors).ToList();
            Assert.NotEmpty(columns);
            Assert.All(columns, c => Assert.Equal((int)(c.X / pageWidth), (int)((c.X + c.Width) / pageWidth)));
        }

        internal static IEnumerable<PagodaTreeNode> Nodes(PagodaTreeNode node)
        {
            return new[] { node }.Concat(node.Childs.Cast<PagodaTreeNode>().SelectMany(Nodes));
        }
    }
}
