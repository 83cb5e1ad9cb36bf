/*
 * Builds a flat people-list tree from the API result. Each listed person becomes a PagodaTreeNode
 * carrying spouse nodes, and the nodes are then turned into a TreeItems sequence of rank rulers
 * and SubDetailTree entries. GenerateData runs the base step, then BuildTreeNodes, which also
 * fixes MinRank. Next comes BuildSushiDetailTrees, which needs MinRank and ListTreeNodes from the
 * step before. Header text from the summary DTO is set last.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AncestryExporter.Model.Tree
{
    /// <summary>
    /// 名单
    /// </summary>
    class PeopleListTree : Tree, IPogodaTree, ITree
    {
        /// <summary>
        /// Filled by BuildTreeNodes in input order and read by BuildSushiDetailTrees.
        /// </summary>
        public List<PagodaTreeNode> ListTreeNodes { get; set; }
        public List<SubDetailTree> SubDetailTrees { get; set; }

        public double TreeWidth { get; set; }
        public double StartX { get; set; }
        public double EndX { get; set; }
        public List<SubTree> SubTrees { get; set; }
        public List<PagodaTreeNode> Persons { get; set; }

        public PeopleListTree(FTConfig config) : base(config)
        {
            SubTrees = new List<SubTree>();
            TreeItems = new List<TreeItem>();
            SubDetailTrees = new List<SubDetailTree>();
            ListTreeNodes = new List<PagodaTreeNode>();
        }

        public override void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData)
        {
            base.GenerateData(ancestryData, summaryData);

            // Without ListPeopleData, no nodes or detail items are built and MinRank keeps its
            // prior value.
            if (ancestryData.ListPeopleData != null)
            {
                BuildTreeNodes(ancestryData.ListPeopleData);

                BuildSushiDetailTrees(this.ListTreeNodes);
            }

            FamilyTreeName = summaryData.GenealogyName;
            RootName = summaryData.Branch;
            Temple = summaryData.HallName;
            VolName = summaryData.Note3 == null ? "" : summaryData.Note3;

        }

        private void BuildTreeNodes(List<ListPeopleDto> nodes)
        {
            // 999 is the start value for the minimum search; a non-null list with no groups leaves
            // MinRank at 999.
            int minRank = 999;
            foreach (var treeNode in nodes)
            {
                if (treeNode.generation < minRank)
                {
                    minRank = treeNode.generation;
                }

                foreach (var itemAry in treeNode.personList)
                {
                    PagodaTreeNode firstNode = new PagodaTreeNode();
                    firstNode.Name = itemAry.Name;
                    firstNode.FirstName = itemAry.GetShowName(Config.ShowWord);
                    firstNode.LastName = itemAry.Surname;
                    firstNode.Pid = itemAry.Pid;
                    firstNode.Rank = itemAry.Rank;
                    firstNode.Parent = null;
                    firstNode.Resume = itemAry.Resume;
                    firstNode.Note1 = itemAry.Note1;
                    firstNode.Note2 = itemAry.Note2;
                    firstNode.Buried = itemAry.Buried;
                    firstNode.CJCJ = itemAry.CJCJ;
                    firstNode.Img = itemAry.Img;
                    firstNode.HasDiaoPai = itemAry.HasDiaoPai;
                    firstNode.DiaoPaiInfo = itemAry.DiaoPaiInfo;
                    // The group's generation overwrites the person's own Rank set above, so the
                    // detail items group by generation.
                    firstNode.Rank = treeNode.generation;
                    firstNode.ParentName = itemAry.FatherLastName;

                    // Sort must be non-null, because it is trimmed before parsing.
                    firstNode.SmallRankName = GetSmallRankName(itemAry.Sort, itemAry.Sex);
                    this.ListTreeNodes.Add(firstNode);

                    foreach (var itemX in itemAry.GetSpouses())
                    {
                        // Spouses are built through TreeNodeFactory and keep their own Rank rather
                        // than the group's generation.
                        var subNode = TreeNodeFactory.BuildTreeNode(Config);
                        subNode.Name = itemX.Name;

                        subNode.FirstName = itemX.GetShowName(Config.ShowWord);
                        subNode.Sex = itemX.Sex == "男" ? Gender.Male : Gender.Female;
                        subNode.Parent = null;
                        subNode.Pid = itemX.Pid;
                        subNode.Rank = itemX.Rank;
                        subNode.Resume = itemX.Resume;
                        subNode.Note1 = itemX.Note1;
                        subNode.Note2 = itemX.Note2;
                        subNode.Buried = itemX.Buried;
                        subNode.CJCJ = itemX.CJCJ;
                        subNode.Img = itemX.Img;
                        subNode.HasDiaoPai = itemX.HasDiaoPai;
                        subNode.DiaoPaiInfo = itemX.DiaoPaiInfo;
                        subNode.Sort = itemX.Sort;

                        if (String.IsNullOrEmpty(subNode.Resume)) subNode.Resume = " ";
                        firstNode.Spouses.Add(subNode);
                    }
                }
            }
            MinRank = minRank;
        }

        /// <summary>
        /// Parses the trimmed sort number and asks FamilyLanguage for the title with fixed counts
        /// 20 and 10; the values 99 and 100 are asked again with counts 2 and 1. When the text does
        /// not parse, TryParse sets o to 0, not the initial 1.
        /// </summary>
        private string GetSmallRankName(string sort, string sex)
        {
            int o = 1;
            int.TryParse(sort.Trim(), out o);
            string result = FamilyLanguage.GetSonNameByOrder(o, sex, 20, 10);
            if (o == 99)
            {
                result = FamilyLanguage.GetSonNameByOrder(99, sex, 2, 1);
            }
            if (o == 100)
            {
                result = FamilyLanguage.GetSonNameByOrder(100, sex, 2, 1);
            }

            return result;
        }

        /// <summary>
        /// 构建
        /// </summary>
        private void BuildSushiDetailTrees(List<PagodaTreeNode> allTreeNodeDtos)
        {
            // Ruler width depends on the detail type. The default is rank font height + 5; Classic
            // uses the height alone, Classic2 two rank heights plus one people-font height, and
            // PhotoMode 0.
            XFont rankTextFont = Config.ViewSetting.DetailViewSetting.SushiRankTextFont;
            XFont diaoPaiTextFont = Config.ViewSetting.DetailViewSetting.SushiDiaoPaiTextFont;
            double rankWidth = rankTextFont.Height + 5;
            var ty = Config.ViewSetting.DetailViewSetting.SushiDetailType;
            if (ty == SushiDetailType.Classic)
            {
                rankWidth = rankTextFont.Height;
            }
            else if (ty == SushiDetailType.Classic2)
            {
                rankWidth = rankTextFont.Height * 2 + Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont.Height;
            }
            else if (ty == SushiDetailType.PhotoMode)
            {
                rankWidth = 0;
            }
            // A starting ruler at MinRank, flagged isDetailStart; every ruler here is 672 high.
            var rankRuler = new SuShiDetailRankRuler() { Rank = MinRank, isDetailStart = true, Width = rankWidth, Height = 672.0 };
            TreeItems.Add(rankRuler);

            int lastDetailRank = MinRank;
            int suShiIndex = 0;
            foreach (var itemNode in allTreeNodeDtos)
            {
                bool newRankLine = false;
                // A change of Rank starts a new ruler. A ruler with nothing after it is removed
                // first, so back-to-back rank changes leave only the newest. This also removes the
                // starting ruler when the first node's Rank differs from MinRank.
                if (itemNode.Rank != lastDetailRank)
                {
                    SuShiDetailRankRuler newRankRuler = new SuShiDetailRankRuler { Rank = itemNode.Rank, Width = rankWidth, Height = 672.0 };
                    if (TreeItems.Last() is SuShiDetailRankRuler)
                    {
                        var last1 = TreeItems.Last();
                        TreeItems.Remove(last1);
                    }

                    TreeItems.Add(newRankRuler);
                    newRankLine = true;
                }

                // AfterRank marks the first entry overall and each first entry after a new ruler.
                SubDetailTree subTree = new SubDetailTree()
                {
                    AfterRank = newRankLine || suShiIndex == 0,
                    Title1 = itemNode.ParentName,
                    Title2 = itemNode.SmallRankName,
                    PageIndex = 0,
                    Height = 0,
                    Index = suShiIndex,
                    Width = 0,
                    Root = itemNode
                };
                // With this option, Title1 keeps the parent name only for the four listed
                // small-rank names; every other entry gets an empty Title1.
                if (Config.ViewSetting.DetailViewSetting.OnlyShowParentForFirstChildOnTitle)
                {
                    if (itemNode.SmallRankName != "长子" && itemNode.SmallRankName != "长女" && itemNode.SmallRankName != "之女" && itemNode.SmallRankName != "之子")
                    {
                        subTree.Title1 = string.Empty;
                    }
                }
                if (subTree.Root != null)
                {
                    // Only a ruler directly before this entry takes its branch names, so each
                    // ruler gets the names of its first entry.
                    var last = TreeItems.Last();
                    if (last is SuShiDetailRankRuler)
                    {
                        SuShiDetailRankRuler sr = last as SuShiDetailRankRuler;
                        sr.BranchName = subTree.Title1; //为每一个rank标尺提供祖先名称
                        sr.GrandBranchName = subTree.GrandName;
                    }

                    // A diaopai entry needs a ruler right before it: an existing one is widened to
                    // two diaopai font heights, otherwise a new ruler of the same Rank is
                    // inserted.
                    if (subTree.Root.BHasDiaoPai)
                    {
                        if (last is SuShiDetailRankRuler)
                        {
                            SuShiDetailRankRuler s = last as SuShiDetailRankRuler;
                            s.HasDiaoPai = true;
                            s.DiaoPaiInfo = subTree.Root.DiaoPaiInfo;
                            s.Width = diaoPaiTextFont.Height * 2;
                        }
                        else
                        {
                            SuShiDetailRankRuler s = new SuShiDetailRankRuler { Rank = itemNode.Rank, Width = diaoPaiTextFont.Height * 2, Height = 672.0 };
                            s.HasDiaoPai = true;
                            s.DiaoPaiInfo = subTree.Root.DiaoPaiInfo;
                            TreeItems.Add(s);
                        }
                    }
                    SubDetailTrees.Add(subTree);
                    TreeItems.Add(subTree);
                }
                // suShiIndex counts every node, so Index matches the node's position in the input
                // list.
                suShiIndex++;
                lastDetailRank = itemNode.Rank;
            }
        }
    }
}
