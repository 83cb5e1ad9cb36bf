/*
 * Works out horizontal positions for the ranks on a page, keyed by rank offset from 0 to RankCount
 * − 1. Both generate methods clear and refill the same dictionary, so the most recent call decides
 * what getXForRank returns.
 */
using System;
using System.Collections.Generic;

namespace AncestryExporter.Model
{
    internal class XRuler 
    {
        private Dictionary<int, float> XRulers;
        public int RankCount { get; private set; }
        public XRuler(int rankCountInPage)
        {
            XRulers = new Dictionary<int, float>();
            RankCount = rankCountInPage;
        }

        /// <summary>
        /// Example: with rootX 20 and nodeWidth 100, offsets 0, 1 and 2 map to 25, 125 and 225.
        /// </summary>
        public void generateXRuler(float rootX, float nodeWidth)
        {
            XRulers.Clear();
            for (var i = 0; i <= RankCount - 1; i++)
            {
                //加5实现begin坐标向右侧移一点，避免太过靠近页面边框
                XRulers.Add(i, rootX + i * nodeWidth + 5);
            }
        }

        /// <summary>
        /// Example: with LeftMargin 30, RankWidth 40 and XSpace 10, offsets 0, 1 and 2 map to 30,
        /// 80 and 130. The method returns the internal dictionary itself, so a later generate call
        /// also clears the returned table.
        /// </summary>
        public Dictionary<int, float> generateXRulerItem(float rootX, float nodeWidth, int LeftMargin, int XSpace,int RankWidth)
        {
            XRulers.Clear();
            for (var i = 0; i <= RankCount - 1; i++)
            {
                if(i==0)
                    XRulers.Add(i, LeftMargin);
                else
                    XRulers.Add(i, i * (RankWidth + XSpace) + LeftMargin);
            }

            return XRulers;
        }
        /// <summary>
        /// The key is rank minus rootRank, so rank 7 with root 5 reads offset 2. A key past the
        /// last offset throws here, and a negative key throws from the dictionary lookup.
        /// </summary>
        public float getXForRank(int rank, int rootRank)
        {
            var key = rank - rootRank;
            if (key > XRulers.Count - 1)
            {
                throw new Exception("索引超出横向坐标尺");
            }
            var retVal = XRulers[key];
            return retVal;
        }
    }
}
