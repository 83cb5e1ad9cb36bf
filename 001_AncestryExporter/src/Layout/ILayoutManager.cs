/*
 * Layout contract: exposes a tree and two page definitions as read-only properties, with Layout as
 * its one operation.
 */
using AncestryExporter.Bll;
using AncestryExporter.Model.Tree;

namespace AncestryExporter.Layout
{
    public interface ILayoutManager
    {

        Tree FTTree { get; }
        PageDefine PageDefine0 { get; }
        PageDefine PageDefine1 { get; }

        void Layout();
    }
}
