/*
 * Stores a display name per generation rank, with a default label for ranks that have none.
 */
using AncestryExporter.Bll;
using AncestryExporter.Configration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AncestryExporter.Model
{
    public class RankDict
    {
        Dictionary<int, string> _rankDicts;

        public RankDict()
        {
            _rankDicts = new Dictionary<int, string>();
        }

        /// <summary>
        /// Empty or null names are ignored, so an existing name can't be cleared. A repeated rank
        /// replaces the earlier name.
        /// </summary>
        public void SetRank(int rank, string rankName)
        {
            if (string.IsNullOrEmpty(rankName))
                return;
            if (_rankDicts.Keys.Contains(rank))
            {
                _rankDicts[rank] = rankName;
            }
            else
            {
                _rankDicts.Add(rank, rankName);
            }
        }

        /// <summary>
        /// Unknown ranks return "字" and not null, so callers always get a label.
        /// </summary>
        public string GetRankName(int rank)
        {
            if (_rankDicts.Keys.Contains(rank))
            {
                return _rankDicts[rank];
            }
            else
            {
                return "字";
            }
        }
    }
}
