using AncestryExporter.API;
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI;
using System.IO;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// Books made as the client's export pages make them.
    /// </summary>
    static class Books
    {
        /// <summary>
        /// A genealogy of the server stand-in (a genealogy id or a branch's first person), filled
        /// into a tree with the settings the client makes from its default style.
        /// </summary>
        public static Tree FromServer(FTBookType bookType, string id = "JP10001", int isA4 = 0)
        {
            var service = new AncestryService();
            var ancestry = service.GetAncestryDetail(id, 0).Result;
            var summary = service.GetAncestrySummary(ancestry.Data.GenealogyID).Result.Data.ds[0];
            var config = new FTConfig(0, 1, 0, 0, 0, 1, false, 0, isA4, false, summary.Note3, bookType);
            var tree = FTFactory.BuildTree(config);
            tree.GenerateData(ancestry, summary);
            return tree;
        }

        /// <summary>
        /// Lays the tree out and makes its PDF through the preview form into the temp folder.
        /// </summary>
        public static ILayoutManager MakePdf(Tree tree, string file)
        {
            var manager = FTFactory.BuildLayoutManager(tree.Config, tree);
            var form = new PreviewForm(manager, "test");
            form.LoadData();
            form.MakePdf(false, file, null);
            return manager;
        }

        /// <summary>
        /// Makes the tree's PDF and gives the text of each page.
        /// </summary>
        public static string[] PageTexts(Tree tree, out ILayoutManager manager)
        {
            string file = Path.Combine(Path.GetTempPath(), tree.Config.BookType + ".pdf");
            manager = MakePdf(tree, file);
            string[] texts = Pdf.PageTexts(file);
            File.Delete(file);
            return texts;
        }
    }
}
