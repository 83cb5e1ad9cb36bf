using System.Drawing;

namespace AncestryExporter.Bll
{
    /// <summary>
    /// The areas of one page face, in points, as the layout managers compute them: the book name
    /// strip, the content and its title, and the Sushi detail rows.
    /// </summary>
    public class PageDefine
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public RectangleF BookNameArea { get; set; }
        public RectangleF ContentArea { get; set; }
        public RectangleF ContentTitleArea { get; set; }

        public RectangleF SushiContentNameArea { get; set; }
        public RectangleF SushiPhotoRankArea { get; set; }
        public RectangleF SushiPhotoPhotoArea { get; set; }
        public RectangleF SushiPhotoTitleArea { get; set; }
        public RectangleF SushiPhotoNameArea { get; set; }
    }
}
