using System.IO;
using AncestryExporter.API;
using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.Tests;
using Xunit;

namespace FamilyTree.Tests
{
    /// <summary>
    /// The export page's branch export (ExportSID) as its code makes it, against the server
    /// stand-in: the branch 德明支 (founder JP1000100004, two generations down) of book output 102.
    /// The page builds FTConfig's index arguments from its combos; the third one is the watermark
    /// combo (0 = on, 1 = off, which the page allows only with a key of a paid edition).
    /// </summary>
    public class ExportTests : IClassFixture<GenealogyServerFixture>
    {
        public ExportTests(GenealogyServerFixture server)
        {
        }

        [Fact]
        public void BranchBookCarriesTheWatermarkUnlessItIsTurnedOff()
        {
            // all answers first: once a form exists, the thread's awaits wait for its messages
            var service = new AncestryService();
            var ancestries = new[] { service.GetAncestryDetailPart("JP1000100004", 0, 2).Result, service.GetAncestryDetailPart("JP1000100004", 0, 2).Result };
            var summary = service.GetGenealogyOutAncestrySummary("102").Result.Data.ds[0];
            string file = Path.Combine(Path.GetTempPath(), "page-branch.pdf");

            foreach (int backWord in new[] { 0, 1 })
            {
                var config = new FTConfig(0, 1, backWord, 0, 0, 1, false, 2, 0, false, "卷二", FTBookType.PagodaChartAndOushiDetailRight);
                var tree = FTFactory.BuildTree(config);
                tree.GenerateData(ancestries[backWord], summary);
                Books.MakePdf(tree, file);
                string text = Pdf.Flat(Pdf.Text(file));
                File.Delete(file);

                Assert.Contains("颍川陈氏宗谱", text);
                Assert.Contains("德明支", text);
                Assert.Contains("宗岳", text);
                Assert.DoesNotContain("德昌", text);
                Assert.Equal(backWord == 0, text.Contains("示范谱社"));
            }
        }
    }
}
