/*
 * Builds the data for a hanging-line genealogy chart. It ranks everyone below the root, cuts the
 * family into sub-trees that start at fixed generation steps, and turns each sub-tree into an
 * ordered run of drawable items. GenerateData drives the pass: GetSubRootRanks picks the starting
 * ranks, GetAllSubRoots gathers the people at those ranks, and GenerateSubTree copies them into
 * node trees, re-centred by BuildSubTeeByCenter when earlier generations are shown.
 * GenerateTreeItems then appends title, ruler, chart and detail groups to TreeItems in that order.
 * Node sizes live in static fields on HanglingLineTreeNode, so they hold whatever the most recent
 * constructor wrote.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Model.Comparor;
using Newtonsoft.Json;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace AncestryExporter.Model.Tree {
    public class HanglingLineTree: Tree {
        /// <summary>
        /// One entry per chart group, filled by GenerateSubTree and read in list order by
        /// GenerateTreeItems.
        /// </summary>
        public List<HanglingSubTree> SubTrees { get; set; }



        /// <summary>
        /// Every rank group shown in the detail listing, in the order the groups were appended to
        /// TreeItems.
        /// </summary>
        public List<LieBiaoDetailSubTree> SubDetailTrees { get; set; }
        public double TreeHeight { get; set; }
        public double TreeWidth { get; set; }
        public double StartX { get; set; }
        public double EndX { get; set; }

        public double StartY { get; set; }

        public double EndY { get; set; }

        public HanglingLineTree(FTConfig config) : base(config) {
            // These fields are static and shared by all nodes, and XiaoShiLineTree's constructor
            // writes the same ones, so the tree constructed last decides the sizes in effect.
            HanglingLineTreeNode.HEIGHT = config.ViewSetting.HanglingLineViewSetting.TreeNodeHeight;
            HanglingLineTreeNode.WIDTH = config.ViewSetting.HanglingLineViewSetting.TreeNodeWidth;
            HanglingLineTreeNode.YSpace = config.ViewSetting.HanglingLineViewSetting.TreeNodeYSpace;
            HanglingLineTreeNode.XSpace = config.ViewSetting.HanglingLineViewSetting.TreeNodeXSpace;
            HanglingLineTreeNode.HeadCircleWidth = config.ViewSetting.HanglingLineViewSetting.HeadCircleWidth;

            Style.RankCout = config.ViewSetting.HanglingLineViewSetting.RankCountInPage;

            SubTrees = new List<HanglingSubTree>();
            TreeItems = new List<TreeItem>();


            SubDetailTrees = new List<LieBiaoDetailSubTree>();
        }

        public override void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData) {
            this._summaryDto = summaryData;
            // The root's rank is its own generation number, and MinRank records it so that
            // sub-root ranks are counted from the root.
            ancestryData.Data.Rank = ancestryData.Data.GetIntGeneration();
            ancestryData.Data.FamilyOrder = "00";
            MinRank = ancestryData.Data.GetIntGeneration();
            //为children添加rank属性
            ComputeNodeRank(ancestryData.Data);
            // Needs ranks already in place, because the returned list is matched against each
            // node's Rank below.
            List<int> subTreeRanks = GetSubRootRanks();
            List<TreeNodeDto> allSubRootDtos = new List<TreeNodeDto>();
            ancestryData.Data.ParentFirstName = summaryData.Ancestor;
            // A four-character ancestor name is split into two two-character halves, e.g. ABCD
            // gives ParentFirstName AB and SmallRankName CD; any other length stays whole in
            // ParentFirstName.
            if (summaryData.Ancestor.Length == 4) {
                ancestryData.Data.ParentFirstName = summaryData.Ancestor.Substring(0,2);
                ancestryData.Data.SmallRankName = summaryData.Ancestor.Substring(2, 2);
            }
            // The root is checked on its own because GetAllSubRoots only inspects children.
            if (subTreeRanks.Contains(ancestryData.Data.Rank))
                allSubRootDtos.Add(ancestryData.Data);
            GetAllSubRoots(ancestryData.Data, allSubRootDtos, subTreeRanks);
            // The comparer's order fixes each sub-tree's Index and its position in TreeItems.
            allSubRootDtos.Sort(new TreeNodeDtoComparer());
            SubTrees = GenerateSubTree(allSubRootDtos);
            Debug.Write(JsonConvert.SerializeObject(SubTrees));
            GenerateTreeItems();
            this.FamilyTreeName = summaryData.GenealogyName;
            this.RootName = summaryData.Branch;
            this.Temple = summaryData.HallName;
            this.VolName = summaryData.Note3 ?? "";
        }

        private void GetAllSubRoots(TreeNodeDto node, List<TreeNodeDto> result, List<int> subRootRanks) {
            List<TreeNodeDto> childs = node.GetChildren();
            // Depth-first pre-order walk; a matching node is added and its descendants are still
            // searched, so sub-roots at later ranks are found beneath it.
            foreach (TreeNodeDto item in childs)
            {
                if (subRootRanks.Contains(item.Rank))
                {
                    result.Add(item);
                }
                GetAllSubRoots(item, result, subRootRanks);
            }
        }

        /// <summary>
        /// 计算子树的根节点符合哪些Rank规则
        /// </summary>
        /// <returns></returns>
        private List<int> GetSubRootRanks() {
            List<int> subRootRanks = new List<int>();
            int beforeCount = Config.ViewSetting.HanglingLineViewSetting.BeforRankCount;
            int firstCenterRank = Config.ViewSetting.HanglingLineViewSetting.FirstCenterRank;
            // A value of -1 means no center rank is configured; the first center then falls
            // BeforRankCount generations below the root, so the first sub-root is the root's own
            // rank.
            if (firstCenterRank == -1)
                firstCenterRank = MinRank + beforeCount;
            int firstRootRank = firstCenterRank - beforeCount;
            subRootRanks.Add(firstRootRank);
            // Each new sub-root starts on the last rank of the previous page, so consecutive pages
            // share one generation; e.g. MinRank 1, BeforRankCount 2, FirstCenterRank -1,
            // RankCountInPage 5 and MaxRank 12 give sub-root ranks 1, 5 and 9.
            for (int i = MinRank + 1; i <= MaxRank; i++)
            {
                if (i - firstRootRank == Config.ViewSetting.HanglingLineViewSetting.RankCountInPage - 1)
                {
                    firstRootRank = i;
                    subRootRanks.Add(firstRootRank);
                }
            }
            return subRootRanks;
        }

        /// <summary>
        /// 根据根节点的childs，生成子树
        /// </summary>
        /// <param name="allSubRootDtos"></param>
        private List<HanglingSubTree> GenerateSubTree(List<TreeNodeDto> allSubRootDtos) {
            List<HanglingSubTree> Trees = new List<HanglingSubTree>();
            List<HanglingSubTree> SrcTrees = new List<HanglingSubTree>();

            int Index = 0;

            // Index counts only the sub-roots that pass both filters, so it stays contiguous.
            foreach (var item in allSubRootDtos)
            {
                // With this style flag, sub-roots five or more generations below the root are
                // dropped.
                if (Style.OnlyDrawFirstFivePeriod)
                {
                    if (item.Rank >= MinRank + 5)
                        continue;
                }
                // When daughters are hidden, a sub-root is kept only if male or marked 承嗣.
                if (!Style.ShowGirl)
                {
                    if (item.Sex != "男" && item.CJCJ != "承嗣")
                        continue;
                }
                TreeNode root = TreeNodeFactory.BuildTreeNode(Config);

                root.Name = item.Name;
                root.FirstName = item.GetShowName(Config.ShowWord);
                root.LastName = item.Surname;
                root.Pid = item.Pid;
                root.Rank = item.Rank;
                // The copy has no parent, so it tops its own sub-tree and the ancestor walk in
                // BuildSubTeeByCenter ends at it.
                root.Parent = null;
                root.Resume = item.Resume;
                root.Note1 = item.Note1;
                root.Note2 = item.Note2;
                root.Buried = item.Buried;
                root.CJCJ = item.CJCJ;
                root.HasDiaoPai = item.HasDiaoPai;
                root.DiaoPaiInfo = item.DiaoPaiInfo;
                root.Sort = item.Sort;

                HanglingSubTree subTree = new HanglingSubTree
                {
                    Root = root as HanglingLineTreeNode,
                    X = 0,
                    Y = 0,
                    Width = 0,
                    Index = Index,
                };
                Index++;

                GenerateSubTreeNodes(item, root, root.Rank);

                // Without earlier generations shown, the root itself is the center.
                subTree.Center = subTree.Root;
                SrcTrees.Add(subTree);
                
            }

            //若设置了，需要显示上两momark的代数
            if (Config.ViewSetting.HanglingLineViewSetting.BeforRankCount == 0)
            {
                return SrcTrees;
            }
            
            // Otherwise each sub-tree is replaced by one sub-tree per descendant at root rank plus
            // BeforRankCount. A sub-tree with nobody at that rank yields none, and the new
            // sub-trees keep the default Index. Example: root rank 5 with BeforRankCount 2 makes
            // every rank-7 descendant a center.
            foreach (var subtree in SrcTrees)
            {
                List<HanglingLineTreeNode> centers = new List<HanglingLineTreeNode>();
                int centerRank = subtree.Root.Rank+Config.ViewSetting.HanglingLineViewSetting.BeforRankCount;
                subtree.Root.CollectChildsByRank(centerRank,centers);
                foreach (HanglingLineTreeNode center in centers)
                {
                    HanglingSubTree newSubtree = BuildSubTeeByCenter( subtree, center);
                    Trees.Add(newSubtree);
                }
            }
            return Trees;
        }

        private HanglingSubTree BuildSubTeeByCenter(HanglingSubTree subtree, HanglingLineTreeNode center)
        {
            HanglingSubTree resultTree = new HanglingSubTree();
            //generate Center Children
            HanglingLineTreeNode centerCopyNode = center.Copy();
            // The center is copied, and copies of all its descendants are hung below that copy.
            BuildChildsForCenter(centerCopyNode, center);

            //generate center parents
            int beforeRank = Config.ViewSetting.HanglingLineViewSetting.BeforRankCount;
            // The ancestor chain is built BeforRankCount generations up from the center.
            if (beforeRank > 0)
            {
                // Assumes the center has BeforRankCount ancestors within the sub-tree, which the
                // center rank being root rank + BeforRankCount supplies.
                HanglingLineTreeNode child = centerCopyNode;
                HanglingLineTreeNode source = center;
                // Each step copies the next ancestor of the source and attaches the current chain
                // node under that copy. This supplies the Parent links that GenerateTitle later
                // follows from the center.
                for (int i = 0; i < beforeRank; i++)
                {
                    HanglingLineTreeNode Parent = source.Parent as HanglingLineTreeNode;
                    HanglingLineTreeNode newParent = Parent.Copy();

                    newParent.Childs.Add(child);
                    child.Parent = newParent;

                    child = newParent;
                    source = Parent;
                }

                // Root becomes the topmost copied ancestor, BeforRankCount generations above the
                // center.
                resultTree.Root = child;
                resultTree.Center = centerCopyNode;
            }

            return resultTree;
        }

        private void BuildChildsForCenter(HanglingLineTreeNode Target, HanglingLineTreeNode centerSource)
        {
            // Recursive: each child of the source gets a copy attached to Target, and the same is
            // then done one level down.
            foreach (var item in centerSource.Childs)
            {
                HanglingLineTreeNode Source = (item as HanglingLineTreeNode);
                HanglingLineTreeNode SourceCopy = Source.Copy();
                Target.Childs.Add(SourceCopy);
                SourceCopy.Parent = Target;
                BuildChildsForCenter(SourceCopy, item as HanglingLineTreeNode);
            }
        }

        private void GenerateTreeItems() {

            HanglingSubTree childTree = null;
            int beforRankCount = Config.ViewSetting.HanglingLineViewSetting.BeforRankCount;
            // Items are appended per sub-tree in a fixed order: title, rank ruler, the chart
            // itself, then its detail groups.
            for (int i = 0; i < SubTrees.Count; i++)
            {
                var subTree = SubTrees[i];

                int rulerBeginRank = subTree.Root.Rank + Config.ViewSetting.HanglingLineViewSetting.BeforRankCount;
                XRulerItem rulerItem = new XRulerItem();
                rulerItem.FromRank = subTree.Root.Rank;
                // The ruler spans one page of ranks from the sub-root, e.g. root rank 5 with
                // RankCountInPage 5 gives ranks 5 to 9.
                rulerItem.ToRank = rulerItem.FromRank + Config.ViewSetting.HanglingLineViewSetting.RankCountInPage-1;

                HanglingTreeTitle title = new HanglingTreeTitle();
                // Two or more earlier generations give a title naming grandparent, parent and
                // center. With none, the one-argument form uses the center's ParentName. Only
                // these two cases set Title.
                if (beforRankCount>=2)
                {
                    title.Title = GenerateTitle(subTree.Center.Parent.Parent as TreeNode, subTree.Center.Parent as TreeNode,subTree.Center as TreeNode);
                }
                else if (beforRankCount == 0)
                {
                    title.Title = GenerateTitle(subTree.Center as TreeNode);
                }
                TreeItems.Add(title);

                TreeItems.Add(rulerItem);
                TreeItems.Add(subTree);
                GenerateDetailTree(subTree, subTree.Center);

                childTree = subTree;
            }
        }

        /// <summary>
        /// A missing grandparent or father becomes an empty name; e.g. names A, B and C give
        /// A公-B公-C世系图、世系录.
        /// </summary>
        private string GenerateTitle(TreeNode grand,TreeNode father,TreeNode center) {
            string grandName = grand ==null?string.Empty: grand.FirstName;
            string fatherName = father == null ? string.Empty : father.FirstName;
            var formName = $"{grandName}公-{fatherName}公-{center.FirstName}世系图、世系录";
            return formName;
        }
        /// <summary>
        /// Puts the center's ParentName first and its own FirstName second; e.g. P and C give
        /// P公-C世系图、世系录.
        /// </summary>
        private string GenerateTitle(TreeNode center) {
            string grandName =center.ParentName;
            string fatherName = center.FirstName;
            var formName = $"{grandName}公-{fatherName}世系图、世系录";
            return formName;
        }

        private void GenerateDetailTree(HanglingSubTree subTree,HanglingLineTreeNode center) {

            int deltaCount = Config.ViewSetting.HanglingLineViewSetting.RankCountInPage;
            List<LieBiaoDetailSubTree> ParentDetailTreeItems = new List<LieBiaoDetailSubTree>();
            // The center's ancestors come first, one group per generation.
            GenerateParentDetail(center, ParentDetailTreeItems);
            // Then one group per rank, from the center's rank to the page's last rank, each
            // holding every node of that rank under the sub-tree root; empty ranks are skipped.
            // Example: root 1, center 3 and RankCountInPage 5 give ranks 3, 4 and 5.
            for (int i = center.Rank; i < subTree.Root.Rank + deltaCount; i++) {
                LieBiaoDetailSubTree lieBiao = new LieBiaoDetailSubTree { Rank = i };
                subTree.Root.CollectChildsByRank(i, lieBiao.Peoples);
                if (lieBiao.Peoples.Count > 0)
                    ParentDetailTreeItems.Add(lieBiao);
            }
            var comparer = new HanglingSubDetailTreeComparer();
            // The comparer's order decides the order in which groups reach TreeItems.
            ParentDetailTreeItems.Sort(comparer);

            LBDetailType lbType = Config.ViewSetting.DetailViewSetting.LBDetailType;
            XFont titleFont = Config.ViewSetting.DetailViewSetting.LBRankTextFont;
            foreach (var item in ParentDetailTreeItems)
            {
                // The detail layout type decides which header goes before each group: a rank ruler
                // sized to the rank font's height, or a plain title of that height. Other types
                // add no header.
                if (lbType == LBDetailType.LBBiaojishi2) {
                    LBRankRuler lbRankRulerItem = new LBRankRuler();
                    lbRankRulerItem.Rank = item.Rank;
                    lbRankRulerItem.Height = titleFont.Height;
                    TreeItems.Add(lbRankRulerItem);
                    SubDetailTrees.Add(item);
                }
                else if (lbType == LBDetailType.LBTubiaoshi) {
                    TreeItems.Add(new LBTBTitle() {Height= titleFont.Height });
                }
                SubDetailTrees.Add(item);
                TreeItems.Add(item);
            }

        }

        /// <summary>
        /// Recursive walk up the Parent links. Each ancestor becomes its own single-person group at
        /// its rank, nearest first, and the walk ends at the first node without a parent.
        /// </summary>
        private void GenerateParentDetail(HanglingLineTreeNode center, List<LieBiaoDetailSubTree> container) {
            if (center.Parent != null) {
                LieBiaoDetailSubTree parent = new LieBiaoDetailSubTree { Rank = center.Parent.Rank };
                parent.Peoples.Add(center.Parent as HanglingLineTreeNode);
                container.Add(parent);
                GenerateParentDetail(center.Parent as HanglingLineTreeNode, container);
            }
        }
    }

}
