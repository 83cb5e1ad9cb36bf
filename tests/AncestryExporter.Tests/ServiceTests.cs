using AncestryExporter.API;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The library's server calls against the stand-in's genealogy JP10001 (颍川陈氏宗谱, root
    /// 陈文举) and its book outputs 101 (the whole book) and 102 (德明支).
    /// </summary>
    public class ServiceTests : IClassFixture<GenealogyServerFixture>
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own service.
        /// </summary>
        readonly AncestryService service = new AncestryService();

        public ServiceTests(GenealogyServerFixture server)
        {
        }

        [Fact]
        public void GetAncestryDetailFetchesTheWholeTree()
        {
            var result = service.GetAncestryDetail("JP10001", 0).Result;
            Assert.True(result.Suc);
            Assert.Equal("陈文举", result.Data.Name);
            Assert.Equal("JP10001", result.Data.GenealogyID);
            Assert.Equal(new[] { "陈德明", "陈德昌", "陈德茂", "陈德芳" }.OrderBy(n => n), result.Data.GetChildren().Select(c => c.Name).OrderBy(n => n));
            // An unknown genealogy gives a null result, not a failed one.
            Assert.Null(service.GetAncestryDetail("JP99999", 0).Result);
        }

        [Fact]
        public void GetAncestryDetailPartCutsTheBranchToItsGenerations()
        {
            // With these arguments the branch comes back with its children but none of their
            // children.
            var branch = service.GetAncestryDetailPart("JP1000100004", 0, 1).Result.Data;
            Assert.Equal("陈德明", branch.Name);
            Assert.NotEmpty(branch.GetChildren());
            Assert.All(branch.GetChildren(), c => Assert.Empty(c.GetChildren()));
        }

        [Fact]
        public void GetAncestrySummaryFindsTheGenealogy()
        {
            var summary = service.GetAncestrySummary("JP10001").Result;
            Assert.True(summary.Suc);
            Assert.Equal("颍川陈氏宗谱", summary.Data.ds[0].GenealogyName);
            Assert.Equal("颍川堂", summary.Data.ds[0].HallName);
        }

        [Fact]
        public void GetGenealogyOutAncestrySummaryGivesTheOutputsBranch()
        {
            var summary = service.GetGenealogyOutAncestrySummary("102").Result;
            Assert.Equal("德明支", summary.Data.ds[0].Branch);
            // An unknown output id gives a result whose Suc is false, unlike the null of
            // GetAncestryDetail.
            Assert.False(service.GetGenealogyOutAncestrySummary("999").Result.Suc);
        }

        [Fact]
        public void GetGroupGenerationPersonsListsTheChosenGenerations()
        {
            var result = service.GetGroupGenerationPersons(101, "", "2,3", "", "0").Result;
            // The generations asked for as "2,3" come back as one group each, in that order.
            Assert.Equal(new[] { 2, 3 }, result.ListPeopleData.Select(g => g.generation));
            Assert.Contains(result.ListPeopleData[0].personList, p => p.Name == "陈德明");
            Assert.DoesNotContain(result.ListPeopleData[0].personList, p => p.Name == "陈德芳");
        }

        [Fact]
        public void LoginChecksThePassword()
        {
            var login = new LoginService();
            var result = login.Login("13800000001", "jiapu123").Result;
            Assert.True(result.Suc);
            Assert.Equal("13800000001", result.Data.Mobilephone);
            var refused = login.Login("13800000001", "wrong").Result;
            Assert.False(refused.Suc);
            // A wrong password is refused with this exact message text.
            Assert.Equal("密码错误", refused.Message);
        }
    }
}
