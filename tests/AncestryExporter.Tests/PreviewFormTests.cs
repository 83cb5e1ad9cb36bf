using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.UI;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AncestryExporter.Tests
{
    public class PreviewFormTests
    {
        /// <summary>
        /// Replaces the payment dialog: it keeps the order it was shown and returns the preset
        /// Answer, so a test decides whether payment is taken without opening a window.
        /// </summary>
        class PayFormStandIn : IPayForm
        {
            public bool Answer;
            public JiaPuOrderModel Order;

            public bool ShowPay(JiaPuOrderModel order)
            {
                Order = order;
                return Answer;
            }
        }

        /// <summary>
        /// Builds a new book from a new TestGenealogy tree on each call, so no two tests share a
        /// tree or layout manager.
        /// </summary>
        static ILayoutManager Book()
        {
            var config = new FTConfig(FTBookType.PagodaChartAndOushiDetailRight);
            var tree = FTFactory.BuildTree(config);
            tree.GenerateData(TestGenealogy.Detail(), TestGenealogy.Summary);
            return FTFactory.BuildLayoutManager(config, tree);
        }

        [Fact]
        public void MakePdfWritesEveryPageWithThePeople()
        {
            string file = Path.Combine(Path.GetTempPath(), "book.pdf");
            // Removes any file left by an earlier run, so the callback's existence check sees only
            // this run's output.
            File.Delete(file);
            var form = new PreviewForm(Book(), "test");
            form.LoadData();
            int pages = 0;
            // The file must be absent at every report but the last (current == total - 1), so it
            // is written only once all pages are done. The last total is kept to compare with the
            // page count of the file.
            form.MakePdf(false, file, (current, from, total) => { Assert.True(File.Exists(file) == (current == total - 1)); pages = total; });

            string[] texts = Pdf.PageTexts(file);
            Assert.Equal(pages, texts.Length);
            string flat = Pdf.Flat(string.Join("", texts));
            foreach (string name in new[] { "林德", "林文", "林武", "林山", "林水", "林川" }) Assert.Contains(name, flat);
            Assert.Contains("西河林氏宗谱", flat);
            File.Delete(file);
        }

        [Fact]
        public void PreviewShowsThePage()
        {
            using (var form = new PreviewForm(Book(), "test"))
            {
                form.Show();
                // Lets the shown form handle its pending messages, so the preview PictureBox has
                // an image before it is read.
                Application.DoEvents();
                var picture = (Bitmap)AllControls(form).OfType<PictureBox>().First(p => p.Image != null).Image;
                int dark = 0;
                // Samples every third pixel in both directions, skipping fully transparent ones.
                // More than 500 pixels darker than half brightness means the page was drawn.
                for (int x = 0; x < picture.Width; x += 3)
                    for (int y = 0; y < picture.Height; y += 3)
                        if (picture.GetPixel(x, y).A > 0 && picture.GetPixel(x, y).GetBrightness() < 0.5) dark++;
                Assert.True(dark > 500, "dark pixels: " + dark);
            }
        }

        [Fact]
        public void UnpaidBookIsMadeOnlyWhenThePaymentIsTaken()
        {
            string file = Path.Combine(Path.GetTempPath(), "unpaid-book.pdf");
            File.Delete(file);
            var manager = Book();
            // Ten people with nothing paid makes the book unpaid, so MakePdf has to ask the pay
            // form.
            manager.FTTree.Config.orderInfo = new OrderInfo { PersonNum = 10, payedPageNum = "0", payedPersonNum = "0" };
            var payForm = new PayFormStandIn { Answer = false };
            var form = new PreviewForm(manager, "test") { PayForm = payForm };
            form.LoadData();

            form.MakePdf(false, file, null);
            Assert.False(File.Exists(file));
            // After a refusal, no file is written and the order shown carries the book's page
            // count.
            Assert.Equal(manager.FTTree.PageCount, payForm.Order.PageNum);

            // With the same form answering yes, the second call writes the file.
            payForm.Answer = true;
            form.MakePdf(false, file, null);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        /// <summary>
        /// Walks nested controls depth first, because the picture box can sit inside other
        /// containers.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in AllControls(c)) yield return d;
            }
        }
    }
}
