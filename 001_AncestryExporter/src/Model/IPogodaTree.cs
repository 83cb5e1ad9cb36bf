/*
 * Pagoda tree contract: adds to ITree its sub trees and sub detail trees, a horizontal extent
 * given as width plus start and end X, and its person nodes.
 */
using AncestryExporter.Bll;
using AncestryExporter.Model.Tree;
using System.Collections.Generic;

namespace AncestryExporter.Model
{
    public interface IPogodaTree:ITree
    {
     
        List<SubTree> SubTrees { get; set; }
        List<SubDetailTree> SubDetailTrees { get; set; }
        double TreeWidth { get; set; }
        double StartX { get; set; }
        double EndX { get; set; }
        List<PagodaTreeNode> Persons { get; set; }
    }
}
