/*
 * Directory tree contract: adds a width and a horizontal start and end to ITree.
 */
namespace AncestryExporter.Model.Tree
{
    public interface IDrectoryTree:ITree
    {
        
        double TreeWidth { get; set; }
        double StartX { get; set; }
        double EndX { get; set; }
    }
}
