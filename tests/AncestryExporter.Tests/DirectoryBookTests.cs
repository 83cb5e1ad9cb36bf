using AncestryExporter.API;
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI;
using AncestryExporter.Util;
using Docnet.Core;
using Docnet.Core.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The directory (index) book of the stand-in's JP10001, made as the client's PagJPXXDCMenu
    /// makes it from the file that the pagoda book's layout wrote into ./DirectoryData.
    /// </summary>
    public class DirectoryBookTests : IClassFixture<GenealogyServerFixture>
    {
        public DirectoryBookTests(GenealogyServerFixture server)
        {
        }

        /// <summary>
        /// Makes the pagoda book's PDF and returns its layout and the index file its layout wrote.
        /// </summary>
        static ILayoutManager PagodaBook(string file, out string indexFile)
        {
            var manager = Books.MakePdf(Books.FromServer(FTBookType.PagodaChartAndOushiDetailRight), file);
            indexFile = new DirectoryInfo(FileHelper.DirectoryFolder).GetFiles("颍川陈氏宗谱_卷一_*.json").OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
            return manager;
        }

        static List<DirectoryPersonItem> IndexBook(string indexFile, string file)
        {
            var config = new FTConfig(FTBookType.DirectoryPage) { PDFOption = PDFOption.Simple };
            var tree = FTFactory.BuildTree(config);
            tree.GenerateDirectoryData(indexFile);
            Books.MakePdf(tree, file);
            return tree.TreeItems.OfType<DirectoryPersonSubTree>().SelectMany(s => s.SubItems).OfType<DirectoryPersonItem>().ToList();
        }

        [Fact]
        public void IndexBookListsEveryPersonOfThePagodaBook()
        {
            string book = Path.Combine(Path.GetTempPath(), "index-pagoda.pdf"), index = Path.Combine(Path.GetTempPath(), "index.pdf");
            var persons = ((PogodaTree)PagodaBook(book, out string indexFile).FTTree).Persons;
            var items = IndexBook(indexFile, index);

            // The tablet list page first, then the people by generation.
            string[] pages = Pdf.PageTexts(index).Select(Pdf.Flat).ToArray();
            Assert.Equal(2, pages.Length);
            Assert.Contains("兴国公支下另见卷三", pages[0]);
            Assert.Equal(persons.Select(p => p.FirstName), items.Select(i => i.FirstName));
            foreach (var p in persons) Assert.Contains(p.FirstName, pages[1]);
            Assert.Contains("一世", pages[1]);
            Assert.Contains("六世", pages[1]);
            File.Delete(book);
            File.Delete(index);
        }

        [Fact]
        public void IndexPageNumbersAreThePagesOfThePersonsDetails()
        {
            string book = Path.Combine(Path.GetTempPath(), "index-pagoda.pdf"), index = Path.Combine(Path.GetTempPath(), "index.pdf");
            var pagoda = PagodaBook(book, out string indexFile);
            var items = IndexBook(indexFile, index);

            // A person's biography starts inside the frame of the page the index gives. The book
            // starts at page 1, so page n is the PDF's page n, framed as PageDefine0 when odd.
            // The renderer also draws the next pages' text beyond the frame, under white bands.
            using (var reader = DocLib.Instance.GetDocReader(book, new PageDimensions(1.0)))
                foreach (var p in ((PogodaTree)pagoda.FTTree).Persons)
                {
                    int atPage = items.Single(i => i.FirstName == p.FirstName).AtPage;
                    Assert.InRange(atPage, 1, reader.GetPageCount());
                    var frame = (atPage % 2 == 1 ? pagoda.PageDefine0 : pagoda.PageDefine1).ContentArea;
                    using (var page = reader.GetPageReader(atPage - 1))
                    {
                        var text = new string(page.GetCharacters().Where(c => c.Box.Left >= frame.Left && c.Box.Right <= frame.Right).Select(c => c.Char).ToArray());
                        Assert.True(Pdf.Flat(text).Contains(p.Resume.Substring(0, 4)), p.FirstName + " is not on page " + atPage);
                    }
                }
            File.Delete(book);
            File.Delete(index);
        }
    }
}
