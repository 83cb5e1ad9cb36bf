using AncestryExporter.API;
using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI;
using PdfSharp.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The three hanging-line books of the stand-in's genealogy JP10001, made as the client
    /// makes them (default style, A4).
    /// </summary>
    public class HanglingLineBookTests : IClassFixture<GenealogyServerFixture>
    {
        public HanglingLineBookTests(GenealogyServerFixture server)
        {
        }

        /// <summary>
        /// Makes the book's PDF and checks what all three share: something on every page, no item
        /// over the next, every listed person inside the list and in the text, and each chart line
        /// running from the parent's name to the child's head circle. Gives the PDF's text without
        /// white space.
        /// </summary>
        static string MakeBook(FTBookType bookType)
        {
            var tree = (HanglingLineTree)Books.FromServer(bookType);
            var config = tree.Config;
            string[] texts = Books.PageTexts(tree, out var manager);

            double pageHeight = manager.PageDefine0.ContentArea.Height;
            Assert.All(Enumerable.Range(0, tree.PageCount), p => Assert.Contains(tree.TreeItems, i => i.Y < (p + 1) * pageHeight && i.Y + i.Height > p * pageHeight));
            for (int i = 1; i < tree.TreeItems.Count; i++) Assert.True(tree.TreeItems[i - 1].Y + tree.TreeItems[i - 1].Height <= tree.TreeItems[i].Y, "item " + i + " overlaps the one before");

            string flat = Pdf.Flat(string.Join("", texts));
            var lists = tree.TreeItems.OfType<LieBiaoDetailSubTree>().ToList();
            Assert.All(lists.SelectMany(l => l.Peoples), p => Assert.Contains(p.FirstName, flat));
            int row = config.ViewSetting.DetailViewSetting.LBPeopleTextFont.Height;
            Assert.All(lists, l => Assert.All(l.Peoples, p => Assert.True(p.NodeDescriptors.Select(d => d.Y + d.Height).Append(p.DetailY + row).Max() <= l.Y + l.Height, p.FirstName + " runs out of its list")));

            XFont nameFont = config.ViewSetting.HanglingLineViewSetting.PeopleTextFont;
            double nameWidth = XGraphics.CreateMeasureContext(new XSize(100, 100), XGraphicsUnit.Point, XPageDirection.Downwards).MeasureString("光远", nameFont).Width;
            foreach (var parent in tree.SubTrees.SelectMany(s => Nodes(s.Root)))
                foreach (HanglingLineTreeNode child in parent.Childs)
                {
                    double spine = parent.NodeX + HanglingLineTreeNode.WIDTH + HanglingLineTreeNode.XSpace / 2;
                    Assert.InRange(spine, parent.NodeX + nameWidth, child.NodeX - HanglingLineTreeNode.HeadCircleWidth);
                }
            return flat;
        }

        static System.Collections.Generic.IEnumerable<HanglingLineTreeNode> Nodes(HanglingLineTreeNode node)
        {
            return new[] { node }.Concat(node.Childs.SelectMany(c => Nodes((HanglingLineTreeNode)c)));
        }

        [Fact]
        public void LiebiaoBookListsEachGenerationWithItsPeople()
        {
            string flat = MakeBook(FTBookType.HangingLineChartMergeLiebiaoDetailLeft);
            // The ruler: each generation above its rank name.
            Assert.Contains("一世文二世德三世宗四世兴五世家六世盛七世字", flat);
            // A generation of two people has its label set down the column in full.
            Assert.Contains("四世宗岳长子", flat);
        }

        [Fact]
        public void Detail2BookPutsEachNameBeforeItsText()
        {
            string flat = MakeBook(FTBookType.HangingLineChartMergeLBDetail2Left);
            Assert.Contains("一世文二世德三世宗四世兴五世家", flat);
            Assert.Contains("宗岳宗岳公，道光间乡试中式", flat);
        }

        [Fact]
        public void TubiaoBookTabulatesParentNameSpouseAndChildren()
        {
            string flat = MakeBook(FTBookType.HangingLineChartMergeLBTubiaoDetailLeft);
            Assert.Contains("一世文二世德三世宗四世兴五世家六世盛七世字", flat);
            Assert.Contains("世系父辈姓名配偶子女一世子升秀贞、淑英光远", flat);
            Assert.Contains("三世光远长子宗岳淑贞兴邦、兴国", flat);
            Assert.Contains("四世宗岳长子兴邦丽华家豪", flat);
        }

        /// <summary>
        /// A person whose biography the server gives as null is laid out with the others.
        /// </summary>
        [Fact]
        public void PersonWithoutResumeIsLaidOut()
        {
            var config = new FTConfig(0, 1, 0, 0, 0, 1, false, 0, 0, false, "卷一", FTBookType.HangingLineChartMergeLiebiaoDetailLeft);
            var tree = (HanglingLineTree)FTFactory.BuildTree(config);
            var detail = TestGenealogy.Detail();
            detail.Data.Child.Single(c => c.Name == "林武").Resume = null;
            tree.GenerateData(detail, TestGenealogy.Summary);
            FTFactory.BuildLayoutManager(config, tree).Layout();

            Assert.Contains(tree.TreeItems.OfType<LieBiaoDetailSubTree>().SelectMany(l => l.Peoples), p => p.Name == "林武");
        }
    }
}
