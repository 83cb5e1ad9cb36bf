/*
 * Holds one text block attached to a tree node: its content and its position and size, plus spouse
 * fields used when the block describes a spouse.
 */
namespace AncestryExporter.Model
{
    public class TreeNodeDescriptor
    {
        public string Content { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public bool isSpouse { get; set; }
        public string SpouseName { get; set; }
        public string SpouseTitle { get; set; }
    }
}
