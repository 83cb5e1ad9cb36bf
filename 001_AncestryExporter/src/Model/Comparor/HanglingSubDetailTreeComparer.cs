/*
 * Orders LieBiaoDetailSubTree items by ascending Rank, delegating to Rank's own CompareTo.
 */
using AncestryExporter.Model.Tree;
using System;
using System.Collections.Generic;

namespace AncestryExporter.Model.Comparor
{
    class HanglingSubDetailTreeComparer : IComparer<LieBiaoDetailSubTree>
    {
        public int Compare(LieBiaoDetailSubTree x, LieBiaoDetailSubTree y)
        {
            return x.Rank.CompareTo(y.Rank);
        }
    }
}
