/*
 * Orders PagodaTreeNode items by ascending Rank; equal ranks compare as 0, so a sort applies no
 * tie-break among them.
 */
using System;
using System.Collections.Generic;

namespace AncestryExporter.Model.Comparor
{
    class PogodaTreeNodeComparer : IComparer<PagodaTreeNode>
    {
        /// <summary>
        /// 按Rank排序
        /// </summary>
        public int Compare(PagodaTreeNode x, PagodaTreeNode y)
        {
            if(x.Rank != y.Rank)
            {
                return x.Rank.CompareTo(y.Rank);
            }
            return 0;
        }
    }
}
