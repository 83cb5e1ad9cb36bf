// Stand-in for the GDI-only raster surface of PDFsharp 1.50 (XGraphics.FromGraphics): what is
// drawn through the XGraphics goes onto a PDF page made with PDFsharp 6.2.4, and that page is
// rasterized with PDFium (Docnet.Core) and painted onto the System.Drawing.Graphics.
using Docnet.Core;
using Docnet.Core.Models;
using PdfSharp.Pdf;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PdfSharp.Drawing
{
    public static class GdiRaster
    {
        class Target
        {
            public PdfDocument Document;
            public Graphics Graphics;
        }

        static readonly ConditionalWeakTable<XGraphics, Target> targets = new ConditionalWeakTable<XGraphics, Target>();
        static readonly object pdfium = new object();

        /// <summary>
        /// An XGraphics of the given size in points (one point a pixel) whose drawing reaches the
        /// Graphics when FlushToGraphics is called.
        /// </summary>
        public static XGraphics FromGraphics(Graphics graphics, XSize size)
        {
            PdfDocument document = new PdfDocument();
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(size.Width);
            page.Height = XUnit.FromPoint(size.Height);
            XGraphics gfx = XGraphics.FromPdfPage(page);
            targets.Add(gfx, new Target { Document = document, Graphics = graphics });
            return gfx;
        }

        /// <summary>
        /// Ends the drawing of an XGraphics made by FromGraphics and paints it onto its Graphics.
        /// </summary>
        public static void FlushToGraphics(this XGraphics gfx)
        {
            Target target;
            if (!targets.TryGetValue(gfx, out target)) return;
            targets.Remove(gfx);
            gfx.Dispose();
            using (Bitmap bitmap = Rasterize(target.Document, 1))
            {
                target.Graphics.DrawImageUnscaled(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// The first page of a document as a bitmap of scale pixels a point, transparent where
        /// nothing is drawn.
        /// </summary>
        public static Bitmap Rasterize(PdfDocument document, double scale)
        {
            byte[] pdf;
            using (MemoryStream stream = new MemoryStream())
            {
                document.Save(stream, false);
                pdf = stream.ToArray();
            }
            lock (pdfium)
            {
                using (var reader = DocLib.Instance.GetDocReader(pdf, new PageDimensions(scale)))
                using (var page = reader.GetPageReader(0))
                {
                    byte[] bgra = page.GetImage();
                    Bitmap bitmap = new Bitmap(page.GetPageWidth(), page.GetPageHeight(), PixelFormat.Format32bppArgb);
                    BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                    for (int row = 0; row < bitmap.Height; row++)
                    {
                        Marshal.Copy(bgra, row * bitmap.Width * 4, data.Scan0 + row * data.Stride, bitmap.Width * 4);
                    }
                    bitmap.UnlockBits(data);
                    return bitmap;
                }
            }
        }
    }
}
