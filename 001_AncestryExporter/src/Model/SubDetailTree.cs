/*
 * A serializable tree layout item that holds one PagodaTreeNode root, two titles, a grand name,
 * page placement and an AfterRank flag.
 */
using System;

namespace AncestryExporter.Model
{
    [Serializable]
    public class SubDetailTree:TreeItem
    {
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public string GrandName { get; set; }
        public bool AfterRank { get; set; }
        public int PageIndex { get; set; }
        public int Index { get; set; }
        public PagodaTreeNode Root { get; set; }
    }
}
