/*
 * This is the abstract base for every positioned element on a page. It holds the X, Y, Width,
 * Height and spacing values that the layout fills in, the page index, and flags that mark the
 * start of the detail or directory sections.
 */
using AncestryExporter.Configration;
using Newtonsoft.Json;
using BRIVIVEL.Core.Helpers;

namespace AncestryExporter.Model
{
    public abstract class TreeItem
    {
        public double dX { get; set; }
        public double paddingToLast { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool isDetailStart { get; set; }
        public int PageIndex { get; set; }
        public bool IsDirectoryStart { get; set; }
    }
}
