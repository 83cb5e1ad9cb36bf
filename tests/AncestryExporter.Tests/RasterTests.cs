using AncestryExporter.Configration;
using AncestryExporter.Model;
using AncestryExporter.UI.Preview;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// The pictures drawn through PDFium: the big-tree PNG export and the A3 preview sheet.
    /// </summary>
    public class RasterTests
    {
        static IRenderer LaidOut(FTBookType bookType, int isA4)
        {
            var config = new FTConfig(0, 1, 0, 0, 0, 1, false, 0, isA4, false, "卷一", bookType);
            var tree = FTFactory.BuildTree(config);
            tree.GenerateData(TestGenealogy.Detail(), TestGenealogy.Summary);
            var manager = FTFactory.BuildLayoutManager(config, tree);
            manager.Layout();
            var renderer = FTFactory.BuildRenderer(config, tree);
            renderer.PageDefine0 = manager.PageDefine0;
            renderer.PageDefine1 = manager.PageDefine1;
            return renderer;
        }

        static int DarkPixels(Bitmap bitmap, Rectangle area)
        {
            int dark = 0;
            for (int x = area.Left; x < area.Right; x += 2)
                for (int y = area.Top; y < area.Bottom; y += 2)
                {
                    Color c = bitmap.GetPixel(x, y);
                    if (c.A > 128 && c.GetBrightness() < 0.5) dark++;
                }
            return dark;
        }

        /// <summary>
        /// The export writes its slices beside the program; the file browser it then opens is
        /// missing here, which the caller reports.
        /// </summary>
        [Theory]
        [InlineData(FTBookType.PagodaChartAndOushiDetailRight)]
        [InlineData(FTBookType.HangingLineChartMergeLiebiaoDetailLeft)]
        public void BigImageExportDrawsTheTree(FTBookType bookType)
        {
            foreach (string old in Directory.GetFiles(".", "西河林氏宗谱*.png")) File.Delete(old);
            var renderer = LaidOut(bookType, 0);
            Assert.Throws<Win32Exception>(() => renderer.ExportSinglePNG());

            string file = Directory.GetFiles(".", "西河林氏宗谱*.png").Single();
            using (var image = new Bitmap(file))
            {
                Assert.True(DarkPixels(image, new Rectangle(0, 0, image.Width, image.Height)) > 200);
            }
            File.Delete(file);
        }

        /// <summary>
        /// The A3 preview draws the two pages of a sheet as pictures, one on each half.
        /// </summary>
        [Fact]
        public void A3PreviewDrawsBothHalves()
        {
            var renderer = LaidOut(FTBookType.PagodaChartAndOushiDetailRight, 1);
            renderer.IsPreview = true;
            var document = new PdfDocument();
            var page = document.AddPage();
            XSize a4 = PdfSharp.PageSizeConverter.ToSize(PdfSharp.PageSize.A4);
            page.Width = XUnit.FromPoint(2 * a4.Width);
            page.Height = XUnit.FromPoint(a4.Height);
            using (var gfx = XGraphics.FromPdfPage(page)) renderer.Render(gfx);

            using (var sheet = GdiRaster.Rasterize(document, 1))
            {
                int half = sheet.Width / 2;
                // The content of each half, inside its page's frame.
                Assert.True(DarkPixels(sheet, new Rectangle(80, 150, half - 160, 500)) > 200);
                Assert.True(DarkPixels(sheet, new Rectangle(half + 80, 150, half - 160, 500)) > 200);
            }
        }
    }
}
