/*
 * A tree layout item that carries one block of text.
 */
namespace AncestryExporter.Model
{
    public class FamilySerial : TreeItem
    {
        public string Text { get; set; }
    }
}
