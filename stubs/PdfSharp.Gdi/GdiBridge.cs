// Stand-in for the GDI-only surface of PDFsharp 1.50 (its GDI build), which is not served: the
// System.Drawing rectangles, points, sizes, pens, brushes, colours and images that the library
// hands to XGraphics, XGraphicsPath and XTextFormatter, converted and handed on to PDFsharp 6.2.4
// (core build). Extension methods keep those call sites as they are.
using PdfSharp.Drawing.Layout;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace PdfSharp.Drawing
{
    public static class GdiBridge
    {
        /// <summary>
        /// A System.Drawing rectangle may have a negative width or height (it then reaches left or
        /// up from its corner); XRect may not, so it gets the same area the other way round.
        /// </summary>
        public static XRect ToXRect(this RectangleF r) => new XRect(new XPoint(r.Left, r.Top), new XPoint(r.Right, r.Bottom));

        public static XPoint ToXPoint(this PointF p) => new XPoint(p.X, p.Y);

        public static XColor ToXColor(this Color c) => XColor.FromArgb(c.A, c.R, c.G, c.B);

        public static XPen ToXPen(this Pen pen) => new XPen(pen.Color.ToXColor(), pen.Width);

        public static XBrush ToXBrush(this Brush brush)
        {
            SolidBrush solid = brush as SolidBrush;
            return new XSolidBrush(solid != null ? solid.Color.ToXColor() : XColors.Black);
        }

        /// <summary>
        /// The picture as it is now, as a PNG image for PDFsharp.
        /// </summary>
        public static XImage FromGdiPlusImage(Image image)
        {
            MemoryStream stream = new MemoryStream();
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            return XImage.FromStream(stream);
        }

        public static void DrawRectangle(this XGraphics gfx, XPen pen, RectangleF rect) => gfx.DrawRectangle(pen, rect.ToXRect());

        public static void DrawRectangle(this XGraphics gfx, XBrush brush, RectangleF rect) => gfx.DrawRectangle(brush, rect.ToXRect());

        public static void DrawRectangle(this XGraphics gfx, XPen pen, XBrush brush, RectangleF rect) => gfx.DrawRectangle(pen, brush, rect.ToXRect());

        public static void DrawRectangle(this XGraphics gfx, XPen pen, Brush brush, XRect rect) => gfx.DrawRectangle(pen, brush.ToXBrush(), rect);

        public static void DrawRectangle(this XGraphics gfx, Brush brush, XRect rect) => gfx.DrawRectangle(brush.ToXBrush(), rect);

        public static void DrawRoundedRectangle(this XGraphics gfx, XPen pen, XRect rect, Size ellipse) => gfx.DrawRoundedRectangle(pen, rect, new XSize(ellipse.Width, ellipse.Height));

        public static void DrawRoundedRectangle(this XGraphics gfx, XBrush brush, XRect rect, Size ellipse) => gfx.DrawRoundedRectangle(brush, rect, new XSize(ellipse.Width, ellipse.Height));

        public static void DrawLine(this XGraphics gfx, XPen pen, PointF from, PointF to) => gfx.DrawLine(pen, from.ToXPoint(), to.ToXPoint());

        public static void DrawLine(this XGraphics gfx, Pen pen, PointF from, PointF to) => gfx.DrawLine(pen.ToXPen(), from.ToXPoint(), to.ToXPoint());

        public static void DrawLine(this XGraphics gfx, Pen pen, double x1, double y1, double x2, double y2) => gfx.DrawLine(pen.ToXPen(), x1, y1, x2, y2);

        public static void DrawString(this XGraphics gfx, string text, XFont font, XBrush brush, RectangleF rect, XStringFormat format) => gfx.DrawString(text, font, brush, rect.ToXRect(), format);

        public static void DrawString(this XGraphics gfx, string text, XFont font, XBrush brush, PointF point) => gfx.DrawString(text, font, brush, point.ToXPoint());

        public static void DrawString(this XGraphics gfx, string text, XFont font, Brush brush, PointF point) => gfx.DrawString(text, font, brush.ToXBrush(), point.ToXPoint());

        public static void DrawImage(this XGraphics gfx, Image image, XRect rect) => gfx.DrawImage(FromGdiPlusImage(image), rect);

        public static void DrawImage(this XGraphics gfx, Image image, RectangleF rect) => gfx.DrawImage(FromGdiPlusImage(image), rect.ToXRect());

        public static void DrawImage(this XGraphics gfx, Image image, double x, double y, double width, double height) => gfx.DrawImage(FromGdiPlusImage(image), x, y, width, height);

        public static void AddRectangle(this XGraphicsPath path, RectangleF rect) => path.AddRectangle(rect.ToXRect());

        public static void DrawString(this XTextFormatter tf, string text, XFont font, XBrush brush, RectangleF rect) => tf.DrawString(text, font, brush, rect.ToXRect());

        public static void DrawString(this XTextFormatter tf, string text, XFont font, XBrush brush, RectangleF rect, XStringFormat format) => tf.DrawString(text, font, brush, rect.ToXRect(), format);

        public static void DrawString(this XTextFormatter tf, string text, XFont font, Brush brush, XRect rect) => tf.DrawString(text, font, brush.ToXBrush(), rect);

    }
}
