/*
 * Works out vertical positions per rank offset. It keeps two separate tables: one for tree nodes,
 * read by getRuleHeightForRank, and one for detail text, read by getRankYForDetail. Each getter
 * works only after its matching generate method has filled its table. RankCount is taken from
 * Style.RankCout when the ruler is constructed.
 */
using System.Collections.Generic;

namespace AncestryExporter.Model
{
    public class YRuler
    {
        public int RankCount
        {
            get; private set;
        }
        Dictionary<int, float> YRulers = new Dictionary<int, float>();
        Dictionary<int, float> shixiluRulers = new Dictionary<int, float>();
        public YRuler()
        {
            RankCount = Style.RankCout;
        }


        /// <summary>
        /// Position = rootY + offset × nodeHeight + half of PagodaTreeNode.YSPACE, for offsets 0
        /// through RankCount − 1.
        /// </summary>
        public void generateYRuler(float rootY, float nodeHeight)
        {
            YRulers.Clear();
            for (int i = 0; i <= RankCount - 1; i++)
            {
                YRulers.Add(i, rootY + i * nodeHeight + PagodaTreeNode.YSPACE / 2);
            }
        }

        /// <summary>
        /// Example: with rootY 50 and rankHeight 30, offsets 0, 1 and 2 map to 50, 80 and 110.
        /// </summary>
        public void generateRankRulerForDetail(float rootY, float rankHeight)
        {
            shixiluRulers.Clear();
            for (int i = 0; i <= RankCount - 1; i++)
            {
                shixiluRulers.Add(i, rootY + i * rankHeight);
            }
        }

        /// <summary>
        /// A rank whose offset from rootRank falls outside the generated range throws from the
        /// dictionary lookup.
        /// </summary>
        public float getRuleHeightForRank(int rank, int rootRank)
        {
            int key = rank - rootRank;
            float retVal = YRulers[key];
            return retVal;
        }
        /// <summary>
        /// 取得详细描述的Y坐标位置
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="rootRank"></param>
        /// <returns></returns>
        public float getRankYForDetail(int rank, int rootRank)
        {
            int key = rank - rootRank;
            float retVal = shixiluRulers[key];
            return retVal;
        }

    }
}
