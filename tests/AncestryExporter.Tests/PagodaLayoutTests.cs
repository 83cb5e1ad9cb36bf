using AncestryExporter.Configration;
using AncestryExporter.Model;
using PdfSharp.Drawing;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    public class PagodaLayoutTests
    {
        [Fact]
        public void PagodaBookIsLaidOutChartFirstThenDetail()
        {
            var config = new FTConfig(FTBookType.PagodaChartAndOushiDetailRight);
            var tree = (PogodaTree)FTFactory.BuildTree(config);
            tree.GenerateData(TestGenealogy.Detail(), TestGenealogy.Summary);
            FTFactory.BuildLayoutManager(config, tree).Layout();

            // The chart comes first, the detail pages after it.
            Assert.InRange(tree.DetailStartAtIndex, 1, tree.PageCount - 1);
            Assert.All(tree.Persons, p => Assert.InRange(p.DetailPageIndex, tree.DetailStartAtIndex + 1, tree.PageCount));

            // Every son is in the book; daughters are not, as ShowGirl is off by default.
            var names = tree.Persons.Select(p => p.Name).ToList();
            Assert.Equal(new[] { "林德", "林文", "林山", "林水", "林武", "林川" }.OrderBy(n => n), names.OrderBy(n => n));

            // Each generation is one row lower; a right-reading book puts the elder son right.
            PagodaTreeNode Node(string name) => tree.Persons.Single(p => p.Name == name);
            Assert.True(Node("林德").NodeY < Node("林文").NodeY && Node("林文").NodeY < Node("林山").NodeY);
            Assert.Equal(Node("林文").NodeY, Node("林武").NodeY);
            Assert.True(Node("林文").NodeX > Node("林武").NodeX);
            Assert.True(Node("林山").NodeX > Node("林水").NodeX);

            // Names are measured with the Chinese font: a glyph is a full em wide.
            XFont font = config.ViewSetting.PagodaViewSetting.PeopleTextFont;
            XSize size = XGraphics.CreateMeasureContext(new XSize(100, 100), XGraphicsUnit.Point, XPageDirection.Downwards).MeasureString("林德", font);
            Assert.InRange(size.Width, 1.9 * font.Size, 2.1 * font.Size);
        }

        /// <summary>
        /// A son whose sort text is empty is named by his place among the children.
        /// </summary>
        [Fact]
        public void SonWithoutSortIsNamedByHisPlace()
        {
            var config = new FTConfig(FTBookType.PagodaChartAndOushiDetailRight);
            var tree = (PogodaTree)FTFactory.BuildTree(config);
            var detail = TestGenealogy.Detail();
            detail.Data.Child.Single(c => c.Name == "林文").Child.Single(c => c.Name == "林水").Sort = "";
            tree.GenerateData(detail, TestGenealogy.Summary);

            Assert.Equal("次子", tree.Persons.Single(p => p.Name == "林水").SmallRankName);
        }

        /// <summary>
        /// The top gap of the detail pages is taken once off the columns of every generation, and
        /// a gap that leaves less than one glyph still gives columns of one character.
        /// </summary>
        [Theory]
        [InlineData(20)]
        [InlineData(100)] // the columns are 106 high, a glyph 21
        public void DetailColumnsOfEveryGenerationAreEquallyTall(float topSpace)
        {
            var config = new FTConfig(FTBookType.PagodaChartAndOushiDetailRight);
            config.ViewSetting.DetailViewSetting.topSpaceForDetailDescriptor = topSpace;
            var tree = (PogodaTree)FTFactory.BuildTree(config);
            tree.GenerateData(TestGenealogy.Detail(), TestGenealogy.Summary);
            Assert.True(System.Threading.Tasks.Task.Run(() => FTFactory.BuildLayoutManager(config, tree).Layout()).Wait(60000));

            var columns = tree.SubDetailTrees.SelectMany(t => PagodaBookTests.Nodes(t.Root)).SelectMany(n => n.NodeDescriptors).ToList();
            Assert.Single(columns.Select(c => c.Height).Distinct());
        }
    }
}
