using AncestryExporter.API;
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The Jiangxi XiaoShi book: tables of five generations, each followed by its resume pages.
    /// </summary>
    public class XiaoShiBookTests : IClassFixture<GenealogyServerFixture>
    {
        const FTBookType XiaoShi = FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft;

        public XiaoShiBookTests(GenealogyServerFixture server)
        {
        }

        static XiaoShiLineTree Book(AncestryDetailResult ancestry, AncestrySummaryDto summary)
        {
            var config = new FTConfig(XiaoShi);
            var tree = (XiaoShiLineTree)FTFactory.BuildTree(config);
            tree.GenerateData(ancestry, summary);
            return tree;
        }

        static XiaoShiLineTree Book(string id)
        {
            var service = new AncestryService();
            AncestryDetailResult ancestry = service.GetAncestryDetail(id, 0).Result;
            return Book(ancestry, service.GetAncestrySummary(ancestry.Data.GenealogyID).Result.Data.ds[0]);
        }

        [Fact]
        public void PdfShowsTheTablesAndEveryResume()
        {
            File.Delete("filename.pdf");
            XiaoShiLineTree tree = Book("JP10001");
            string[] pages = Books.PageTexts(tree, out _).Select(Pdf.Flat).ToArray();

            // Generations 1-5, then 6 carried on under its father.
            Assert.Equal(new[] { PageType.GenealogyGraphic, PageType.GenealogyResume, PageType.GenealogyGraphic, PageType.GenealogyResume }, tree.Pages.Select(p => p.PageType));
            Assert.Equal(new[] { 1, 2, 3, 4 }, tree.Pages.Select(p => p.Page));
            Assert.Equal(new[] { 1, 6 }, new[] { tree.Pages[0].StartRank, tree.Pages[2].StartRank });
            Assert.Equal(4, pages.Length);
            foreach (string name in new[] { "文举", "德明", "德昌", "德茂", "宗岳", "宗海", "宗兰", "宗泰", "兴邦", "兴国", "兴华", "家豪", "家俊" })
                Assert.Contains(name, pages[0]);
            Assert.Contains("文举公，清乾隆年间由莆田迁居晋江，垦田筑室，为本族始迁祖。", pages[1]);
            Assert.Contains("德昌之女宗兰德昌公无子，宗兰招婿入赘，承嗣本房香火。", pages[1]);
            Assert.Contains("兴华之子家俊家俊，经营茶叶，往来南洋。", pages[1]);
            Assert.Contains("家豪之子盛文", pages[2]);
            Assert.Contains("家豪之子盛文盛文，现居泉州，主持续修本谱。", pages[3]);
            // Sons only: a daughter who does not carry the line is left out.
            Assert.DoesNotContain("适同邑苏氏", string.Join("", pages));
            // Measuring the glyphs writes no file into the working folder.
            Assert.False(File.Exists("filename.pdf"));
        }

        [Fact]
        public void OnlyPeopleWithChildrenStartTheNextTable()
        {
            // 德明支 has five generations, its last one childless: one table and its resumes.
            XiaoShiLineTree tree = Book("JP1000100004");
            Assert.Equal(new[] { PageType.GenealogyGraphic, PageType.GenealogyResume }, tree.Pages.Select(p => p.PageType));
        }

        [Fact]
        public void EveryTablePageOfABatchStartsAtTheSameGeneration()
        {
            // 30 more sons make 33 rows: the table goes on to a second page that opens with a son.
            AncestryDetailResult ancestry = TestGenealogy.Detail();
            for (int i = 3; i < 33; i++)
                ancestry.Data.Child.Add(new TreeNodeDto { Name = "林" + i, LastName = "林" + i, Sex = "男", Sort = i.ToString(), Type = "0", Generation = "2", Seniority = "文", Child = new List<TreeNodeDto>() });
            XiaoShiLineTree tree = Book(ancestry, TestGenealogy.Summary);

            Assert.Equal(new[] { PageType.GenealogyGraphic, PageType.GenealogyGraphic }, tree.Pages.Take(2).Select(p => p.PageType));
            Assert.Equal(new[] { 1, 1 }, tree.Pages.Take(2).Select(p => p.StartRank));
        }
    }
}
