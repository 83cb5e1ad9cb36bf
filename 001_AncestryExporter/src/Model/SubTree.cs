/*
 * A serializable tree layout item that holds one PagodaTreeNode root with two titles and page
 * placement, plus an int-to-float RankXRulers table.
 */
using System;
using System.Collections.Generic;

namespace AncestryExporter.Model
{
    [Serializable]
    public class SubTree : TreeItem
    {
        public string Title1 { get; set; }
        public string Title2 { get; set; }
        public int PageIndex { get; set; }
        public int Index { get; set; }
        public PagodaTreeNode Root { get; set; }
        public Dictionary<int, float> RankXRulers { get; set; }
    }
}
