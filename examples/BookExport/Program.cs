using AncestryExporter.API;
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.UI;
using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;

namespace BookExport
{
    /// <summary>
    /// Does the part of the client's export pages: fetches a genealogy from the server, builds
    /// the book's settings, lays the book out and makes its PDF.
    ///
    ///   BookExport &lt;book type&gt; &lt;id&gt; &lt;output.pdf&gt; [A4|A3] [--preview] [--generations 2,3]
    ///
    /// The id is a genealogy id or the SID of a branch's first person; for DieJiShiList it is a
    /// book output id (its people of the given generations are listed); for DirectoryPage it is
    /// a file in ./DirectoryData that a pagoda export wrote.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: BookExport <book type> <id> <output.pdf> [A4|A3] [--preview] [--generations 2,3]");
                return 2;
            }
            FTBookType bookType = (FTBookType)Enum.Parse(typeof(FTBookType), args[0]);
            string id = args[1];
            string fileName = args[2];
            bool a4 = !args.Contains("A3");
            bool preview = args.Contains("--preview");
            int generationsAt = Array.IndexOf(args, "--generations");
            string generations = generationsAt > 0 ? args[generationsAt + 1] : "2,3";

            ILayoutManager layoutManager = BuildBook(bookType, id, a4, generations).Result;
            PreviewForm previewForm = new PreviewForm(layoutManager, ConfigurationManager.AppSettings["version"]);
            previewForm.LoadData();
            if (preview) previewForm.ShowDialog();
            int pages = 0;
            previewForm.MakePdf(false, fileName, (current, from, total) => Console.WriteLine("page {0} of {1}", current + 1, pages = total));
            Console.WriteLine("{0}: {1} pages", fileName, pages);
            return 0;
        }

        static async Task<ILayoutManager> BuildBook(FTBookType bookType, string id, bool a4, string generations)
        {
            IAncestryService service = new AncestryService();
            FTConfig config;
            var tree = (AncestryExporter.Model.Tree.Tree)null;
            if (bookType == FTBookType.DirectoryPage)
            {
                // The client's directory export (PagJPXXDCMenu).
                config = new FTConfig(bookType);
                config.PDFOption = PDFOption.Simple;
                config.PaperSetting.PageSize = a4 ? FamilyTreePageSize.A4 : FamilyTreePageSize.A3;
                tree = FTFactory.BuildTree(config);
                tree.GenerateDirectoryData("./DirectoryData/" + id);
            }
            else if (bookType == FTBookType.DieJiShiList)
            {
                // The client's 一辈清 export (PagJPXXDCGZ.Export ExportSID_DieJiShi).
                AncestryDetailResult people = await service.GetGroupGenerationPersons(int.Parse(id), "", generations, "", "0");
                AncestrySummaryResult summary = await service.GetGenealogyOutAncestrySummary(id);
                config = NewConfig(bookType, a4, summary.Data.ds[0]);
                tree = FTFactory.BuildTree(config);
                tree.GenerateData(people, summary.Data.ds[0]);
            }
            else
            {
                // The client's branch export (PagJPXXDCGZ.Export ExportSID).
                AncestryDetailResult ancestry = await service.GetAncestryDetail(id, 0);
                if (ancestry == null) throw new ArgumentException("no genealogy or person " + id);
                AncestrySummaryResult summary = await service.GetAncestrySummary(ancestry.Data.GenealogyID);
                config = NewConfig(bookType, a4, summary.Data.ds[0]);
                tree = FTFactory.BuildTree(config);
                tree.GenerateData(ancestry, summary.Data.ds[0]);
            }
            return FTFactory.BuildLayoutManager(config, tree);
        }

        /// <summary>
        /// The settings as PagJPXXDCGZ.Config SetConfig makes them from the client's default style:
        /// no spouses in the chart, page numbers, the watermark, page codes, the whole book from
        /// page 1, sorted by generation, sons only.
        /// </summary>
        static FTConfig NewConfig(FTBookType bookType, bool a4, AncestrySummaryDto summary)
        {
            FTConfig config = new FTConfig(0, 1, 0, 0, 0, 1, false, 0, a4 ? 0 : 1, false, summary.Note3, bookType);
            config.ShowWord = true;
            return config;
        }
    }
}
