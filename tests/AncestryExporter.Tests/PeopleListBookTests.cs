using AncestryExporter.API;
using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.UI;
using System.IO;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The 一辈清 list (DieJiShiList) of the stand-in's book output 101, made as the client's
    /// ExportSID_DieJiShi makes it.
    /// </summary>
    public class PeopleListBookTests : IClassFixture<GenealogyServerFixture>
    {
        public PeopleListBookTests(GenealogyServerFixture server)
        {
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ListShowsEveryPersonOfTheChosenGenerations(int a3)
        {
            var service = new AncestryService();
            var people = service.GetGroupGenerationPersons(101, "", "3,4", "", "0").Result;
            var summary = service.GetGenealogyOutAncestrySummary("101").Result.Data.ds[0];
            var config = new FTConfig(0, 1, 0, 0, 0, 1, false, 0, a3, false, summary.Note3, FTBookType.DieJiShiList);
            var tree = FTFactory.BuildTree(config);
            tree.GenerateData(people, summary);
            string file = Path.Combine(Path.GetTempPath(), "list" + a3 + ".pdf");
            Books.MakePdf(tree, file);

            // Each person's biography (it starts with the name) and a tablet note are on the pages;
            // the generations before and after are not.
            string text = Pdf.Flat(Pdf.Text(file));
            var persons = people.ListPeopleData.SelectMany(g => g.personList).ToList();
            Assert.Equal(7, persons.Count);
            foreach (var p in persons) Assert.Contains(p.Resume.Substring(0, 6), text);
            Assert.Contains("兴国公支下另见卷三", text);
            Assert.DoesNotContain("德明公", text);
            Assert.DoesNotContain("家豪", text);
            Assert.Equal(a3 == 1 ? 1 : 2, Pdf.PageTexts(file).Length);
            File.Delete(file);
        }
    }
}
