/*
 * These are the layout models for hanging-line and list-style detail pages. They cover subtree
 * roots, titles, rank rulers, table headers and the page and line records used to place nodes for
 * XiaoShi tables. LieBiaoDetailSubTree works out its own height from the configured fonts and
 * detail type. NodeDrawData links drawn nodes into a parent, child and previous-sibling structure
 * and can make a coordinate-only copy.
 */
using System.Collections.Generic;

namespace AncestryExporter.Model.Tree
{

    public class HanglingSubTree : TreeItem
    {
        public int Index { get; set; }
        public string Title { get; set; }
        public HanglingLineTreeNode Root { get; set; }
        public HanglingLineTreeNode Center { get; set; }
    }

    public class LieBiaoDetailSubTree : TreeItem
    {
        public List<HanglingLineTreeNode> Peoples { get; set; }
        public int Rank { get; set; }
        public LieBiaoDetailSubTree()
        {
            Peoples = new List<HanglingLineTreeNode>();
        }
        /// <summary>
        /// Adds up a height per person and stores it in Height. Example: for the Biaojishi types, 3
        /// people each with 2 descriptors at a node height of 12 give 3 × (12 + 2 × 12) = 108. A
        /// detail type other than the three checked adds nothing, which leaves Height at 0.
        /// </summary>
        public void ComputeHeight(Configration.FTConfig config)
        {
            var nodeHeight = config.ViewSetting.DetailViewSetting.LBPeopleDetailTextFont.Height;
            PdfSharp.Drawing.XFont nodeFont = config.ViewSetting.DetailViewSetting.LBPeopleTextFont;
            var lBDetailType = config.ViewSetting.DetailViewSetting.LBDetailType;
            var totalHeight = 0;
            foreach (var people in Peoples)
            {
                if (lBDetailType == Configration.LBDetailType.LBBiaojishi
                    || lBDetailType == Configration.LBDetailType.LBBiaojishi2
                    )
                {
                    // One line for the person, then one more line for each descriptor.
                    totalHeight += nodeHeight;
                    totalHeight += people.NodeDescriptors.Count * nodeHeight;
                }

                if(lBDetailType== Configration.LBDetailType.LBTubiaoshi)
                {
                    totalHeight += nodeFont.Height * 2;//姓名和父亲的高度
                  
                }
            }

            Height = totalHeight;
        }
    }
    public class XRulerItem : TreeItem
    {
        public int FromRank { get; set; }
        public int ToRank { get; set; }
        public List<string> RankNames { get; set; }

        /// <summary>
        /// Every new instance starts with the same seven-entry RankNames list.
        /// </summary>
        public XRulerItem()
        {
            RankNames = new List<string> { "幸", "副", "美", "美", "美", "美", "美" };
        }
    }

    public class HanglingTreeTitle : TreeItem
    {
        public string Title { get; set; }
    }

    public class LBRankRuler : TreeItem
    {
        public int Rank { get; set; }
    }

    /// <summary>
    /// The fixed column header texts for the table-style list layout.
    /// </summary>
    public class LBTBTitle : TreeItem
    {
        public string Rank = "世系";
        public string Parent = "父辈";
        public string Name = "姓名";
        public string Spouse = "配偶";
        public string Child = "子女";
    }

    /// <summary>
    /// 世系表json数据结构坐标计算
    /// </summary>
    public class XiaoShiDetailLine
    {
        public int LineNo;
        public int Rank;
        public string Father;
        public string Name;
        public string Resume;
        public NodeDrawData nodeData;

    }


    public class XiaoShiDetailRankSplitLine : XiaoShiDetailLine
    {
        public XiaoShiDetailRankSplitLine()
        {
        }
    }


    /// <summary>
    /// The kinds of XiaoShi pages, as XiaoShiTablePage.PageType holds them.
    /// </summary>
    public static class PageType
    {
        public const int GenealogyGraphic = 0;
        public const int GenealogyResume = 1;
    }

    /// <summary>
    /// One XiaoShi table page; PageType takes its value from the PageType constants.
    /// </summary>
    public class XiaoShiTablePage
    {
        public int PageType;
        public int Page;
        public int StartRank;
        public int RankCount;
        public int ValidColumnCount;
        public int ValidRowCount;
        public bool isFirstBatchPage;
        public NodeDrawData[,] DataTable;
        public List<XiaoShiDetailLine> DetailLines = new List<XiaoShiDetailLine>();

        public XiaoShiTablePage()
        {
            // The grid is always allocated as 5 by 30, whatever RankCount, ValidColumnCount or
            // ValidRowCount hold.
            DataTable = new NodeDrawData[5, 30];
        }
    }



    public class NodeDrawData
    {
        public API.DTO.TreeNodeDto node;
        public int TotalHeight { get; internal set; }
        public int Rank;
        public int X;
        public int Y;

        public List<NodeDrawData> child = new List<NodeDrawData>();
        public NodeDrawData Parent;
        public NodeDrawData preSiblings;

        /// <summary>
        /// 克隆一个简单的NodeDrawData，仅copy node,x,y
        /// </summary>
        /// <returns>新的NodeDrawData</returns>
        public NodeDrawData SimpleClone()
        {
            // Only node, X and Y carry over. Rank, TotalHeight, Parent and preSiblings stay at
            // their defaults, and child is a new empty list, so the copy is detached from the tree
            // links.
            var simpledNode = new NodeDrawData();
            simpledNode.node = this.node;
            simpledNode.X = this.X;
            simpledNode.Y = this.Y;

            return simpledNode;
        }
    }

}
