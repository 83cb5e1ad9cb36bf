/*
 * Builds the layout model for a genealogy export from an ancestry DTO tree. GenerateData assigns
 * generation ranks to the DTO hierarchy and cuts it into sub-trees that each span Style.RankCout
 * generations. It then flattens those sub-trees, interleaved with rank rulers, into the ordered
 * TreeItems list. The constructor has to run first because it writes the drawing options into
 * Style, which the ranking, filtering and item-building steps read. Data is copied from
 * TreeNodeDto objects into new TreeNode objects held by SubTree, and the detail section points
 * back at those same TreeNode objects instead of building its own.
 */
using AncestryExporter.API.DTO;
using PdfSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using AncestryExporter.Properties;

namespace AncestryExporter.Model
{
    public class Tree
    {
        #region Property
        /// <summary>
        /// Holds the summary passed to GenerateData; GenerateTreeItems reads Branch from it, so it
        /// is only usable after GenerateData has stored it.
        /// </summary>
        private AncestrySummaryDto _summaryDto = null;
        public string FamilyTreeName { get; set; }

        public string RootName { get; set; }

        public string MakeDesc { get; set; }

        public string Temple { get; set; }

        public int PageCount { get; set; }

        public string VolName { get; set; }

        public List<SubTree> SubTrees { get; set; }

        public List<SubDetailTree> SubDetailTrees { get; set; }

        public List<TreeItem> TreeItems { get; set; }

        /// <summary>
        /// Generation number of the root DTO; every window, ruler and five-generation bucket is
        /// measured from it.
        /// </summary>
        public int MinRank { get; set; }

        /// <summary>
        /// Raised only when a son's rank is computed, starting from 0, so a root without sons
        /// leaves it below MinRank and yields a single sub-root rank.
        /// </summary>
        public int MaxRank { get; set; }

        public double TreeWidth { get; set; }

        public double StartX { get; set; }

        public double EndX { get; set; }

        public int DetailStartAtIndex { get; set; }
        public DetailTreeType DetailTreeType { get; set; }
        public ReadingOrientation Orientation { get; set; }



        #endregion

        public Tree(
            DetailTreeType treeType, 
            ReadingOrientation orientation,
            bool drawSpouse = false,
            bool drawPageNum = false,
            Period period = Period.Five,
            bool drawBackWord =true, 
            bool drawPageCode = true,
            PDFOption pdfOption = PDFOption.Tree,
            int pdfStartPage = 1,
            bool drawRankInFrame =true,
            bool onlyDrawFivePeriod = false,
            TreeSortOrder sortOrder = TreeSortOrder.Period,
            FamilyTreePageSize pageSize = FamilyTreePageSize.A3,
            bool showGirl = false,
            OushiDetailType oushiDetailType = OushiDetailType.WithNodeLine,
            BiographyOrder biographyOrder = BiographyOrder.Peroid)
        {
            // Options are written into Style members rather than this instance, and later steps
            // read RankCout, ShowGirl and OnlyDrawFirstFivePeriod from there.
            Style.DrawSpouse = drawSpouse;
            Style.DrawPageNum = drawPageNum;
            Style.DrawBackWord = drawBackWord;
            Style.DrawPageCode = drawPageCode;
            Style.PDFOption = pdfOption;
            Style.PDFStartPage = pdfStartPage;
            Style.DrawRankInFrame = drawRankInFrame;
            Style.OnlyDrawFirstFivePeriod = onlyDrawFivePeriod;
            Style.TreeSortOrder = sortOrder;
            // FamilyTreePageSize.A4 (value 0) maps to the PdfSharp A4 size, and any other value
            // maps to A3.
            Style.PageSize = (int)pageSize == 0 ? PageSize.A4: PageSize.A3;
            Style.ShowGirl = showGirl;
            Style.oushiDetailTypoe = oushiDetailType;
            Style.biographyOrder = biographyOrder;

            // Period.Ten gives RankCout 10, so each sub-tree spans ten generations and
            // GenerateTreeItems stops before building any detail items.
            if (period == Period.Five)
            {
                Style.RankCout = 5;
            }
            else
            {
                Style.RankCout = 10;
            }

            DetailTreeType = treeType;
            Orientation = orientation;

            SubTrees = new List<SubTree>();
            TreeItems = new List<TreeItem>();
            SubDetailTrees = new List<SubDetailTree>();

           
        }

       
     

        #region Process
        public void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData)
        {
            _summaryDto = summaryData;

            // The root's rank is its generation number. FamilyOrder "00" is the prefix that
            // ComputeNodeRank extends by two digits per son generation, e.g. the root's third son
            // (zero-based index 2) gets "0002".
            ancestryData.Data.Rank = ancestryData.Data.GetIntGeneration();
            ancestryData.Data.FamilyOrder = "00";
            MinRank = ancestryData.Data.GetIntGeneration();
            ComputeNodeRank(ancestryData.Data as TreeNodeDto);
            var allSubRootRanks = GetSubRootRanks();
            var allSubRootDtos = new List<TreeNodeDto>();

            // Ancestor must be non-null. A four-character name is split two and two into the
            // root's title parts, and any other length is used whole.
            ancestryData.Data.ParentFirstName = summaryData.Ancestor;
            if(summaryData.Ancestor.Length == 4)
            {
                ancestryData.Data.ParentFirstName = summaryData.Ancestor.Substring(0, 2);
                ancestryData.Data.SmallRankName = summaryData.Ancestor.Substring(2,2);
            }
   
            // The root is always the first sub-root, because GetAllSubRoots only adds descendants.
            allSubRootDtos.Add(ancestryData.Data);
            GetAllSubRoots(ancestryData.Data as TreeNodeDto, allSubRootDtos, allSubRootRanks);

            // SubTree.Index and the order of TreeItems follow the order set by
            // TreeNodeDtoComparer.
            allSubRootDtos.Sort(new TreeNodeDtoComparer());
            SubTrees = GenerateSubTree(allSubRootDtos);

            // Debug.Write is conditional on DEBUG, so release builds skip this serialization.
            System.Diagnostics.Debug.Write(JsonConvert.SerializeObject(SubTrees));

            var allTreeNodeDtos = new List<TreeNodeDto>();
            allTreeNodeDtos.Add(ancestryData.Data);

            // Collects the root plus every descendant for the Sushi detail section, which is then
            // ordered by BranchTreeNodeDtoComparer.
            GetSushiDetailTreeNodes(ancestryData.Data as TreeNodeDto, allTreeNodeDtos);

            allTreeNodeDtos.Sort(new BranchTreeNodeDtoComparer());
            GenerateTreeItems(allTreeNodeDtos);
            FamilyTreeName = summaryData.GenealogyName;
            RootName = summaryData.Branch;
            Temple = summaryData.HallName;
            VolName = (summaryData.Note3 == null)? "":summaryData.Note3;
        }

        /// <summary>
        /// Pre-order walk over GetChildren, descending only into children whose Child list is
        /// non-empty.
        /// </summary>
        private void GetSushiDetailTreeNodes(TreeNodeDto root, List<TreeNodeDto> result)
        {
            var children = root.GetChildren();
            foreach (var child in children)
            {
                result.Add(child);
                if(child.Child != null && child.Child.Count >0 )
                {
                    GetSushiDetailTreeNodes(child, result);
                }
            }
        }
      
        /// <summary>
        /// Recursively assigns Rank, title parts, FamilyOrder and FivePeroid to every child of
        /// node. It relies on the parent's Rank and FamilyOrder already being set, so it must run
        /// top-down from the root.
        /// </summary>
        private void ComputeNodeRank(TreeNodeDto node)
        {
            if (node.Child == null) return;

            var actualChildren = node.GetChildren();
            
            // Iterates the raw Child list while son positions come from GetChildren. Entries whose
            // Type is neither "0" nor "1" keep their existing Rank but still get FivePeroid and
            // recursion.
            foreach (var child in node.Child)
            {
                try
                {
                    if (child.Type.Equals("0"))    //儿子
                    {
                        var sonIndex = actualChildren.IndexOf(child);
                        // A non-numeric Sort throws here. The catch below then shows a dialog and
                        // skips this child's rank and its whole subtree, while the loop carries on
                        // with the siblings.
                        var sortData = int.Parse(child.Sort.Trim());
                        child.Rank = node.Rank + 1;
                        if (MaxRank < child.Rank) MaxRank = child.Rank;

                        child.ParentFirstName = node.LastName;
                        // Passes the son's one-based position and the total number of actual
                        // children.
                        child.SmallRankName = FamilyLanguage.GetSonNameByOrder(sonIndex + 1, child.Sex, actualChildren.Count);
                        child.FamilyOrder = node.FamilyOrder + sonIndex.ToString("D2");
                    }
                    else if (child.Type.Equals("1"))   //女儿
                    {
                        // A daughter shares her parent's rank, so she sits in the same rank column
                        // and can become a sub-root alongside a parent whose rank is a sub-root
                        // rank.
                        child.Rank = node.Rank;
                    }

                    // Zero-based five-generation bucket, e.g. MinRank 3 and Rank 12 give (12 - 3)
                    // / 5 = 1.
                    child.FivePeroid = (child.Rank - MinRank) / 5;
                    ComputeNodeRank(child);        //迭代处理
                }
                catch (Exception)
                {
                    MessageBox.Show("字辈输入错误，人员SID为" + child.Name, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    
                }
             
            }
        }

        /// <summary>
        /// Depth-first over GetChildren. It adds every descendant whose rank is a window start and
        /// keeps descending past it, so nested sub-roots are found too.
        /// </summary>
        private void GetAllSubRoots(TreeNodeDto node, List<TreeNodeDto> result, List<int> subRootRanks)
        {
            var children = node.GetChildren();

            foreach (var child in children)
            {
                if (subRootRanks.Contains(child.Rank))
                {
                    result.Add(child);
                }
                
                GetAllSubRoots(child, result, subRootRanks);  //迭代
            }
        }



        /// <summary>
        /// Lists the first rank of each RankCout-wide window from MinRank to MaxRank, e.g. MinRank
        /// 3, MaxRank 14 and RankCout 5 give [3, 8, 13].
        /// </summary>
        private List<int> GetSubRootRanks()
        {
            var ranks = new List<int>();

            var minRank = this.MinRank;


            ranks.Add(minRank);
            for (var i = this.MinRank + 1; i <= this.MaxRank; i++)
            {
                if(i - minRank == Style.RankCout)
                {
                    minRank = i;
                    ranks.Add(minRank);
                }
            }

            return ranks;
        }

        private List<SubTree> GenerateSubTree( List<TreeNodeDto> allSubRootDtos)
        {
            var result = new List<SubTree>();
           
        
            var subTreeIndex = 0;
            foreach (var subRoot in allSubRootDtos)
            {
                // Keeps only sub-roots ranked below MinRank + 5, e.g. with MinRank 3 only ranks 3
                // to 7 survive, so in five-generation mode only the root window remains.
                if (Style.OnlyDrawFirstFivePeriod)
                {
                    if (subRoot.Rank >= this.MinRank + 5)
                    {
                        continue;
                    }
                }

                if (Style.ShowGirl == false)
                {
                    // With girls hidden, a sub-root is kept only if Sex is "男" or CJCJ is "承嗣".
                    if(subRoot.Sex != "男" && subRoot.CJCJ != "承嗣")
                    {
                        continue;
                    }
                }
               

                var root = new TreeNode()
                {
                    Name = subRoot.Name,
                    FirstName = subRoot.LastName,
                    LastName = subRoot.Surname,
                    Pid = subRoot.Pid,
                    Rank = subRoot.Rank,
                    Parent = null,
                    Resume = subRoot.Resume,
                    Note1 = subRoot.Note1,
                    Note2 = subRoot.Note2,
                    Buried = subRoot.Buried,
                    CJCJ = subRoot.CJCJ
                };

                var subTree = new SubTree()
                {
                    Title1 = subRoot.ParentFirstName,
                    Title2 = subRoot.SmallRankName,
                    Root = root,
                    X = 0,
                    Y = 0,
                    Width = 0,
                    Index = subTreeIndex
                };
                // Index counts only sub-trees that passed the filters, so it has no gaps.
                subTreeIndex++;
                // fromRank is the sub-root's rank and stays fixed through the recursion, which
                // limits the depth of the window.
                GenerateSubTreeNodes(subRoot,root, root.Rank);
                result.Add(subTree);
            }
            return result;
        }

        

        /// <summary>
        /// Copies spouses and children from the DTO into parentNode, recursing only into children
        /// that are inside the window and pass the girl filter.
        /// </summary>
        private void GenerateSubTreeNodes(TreeNodeDto parentNodeDto, TreeNode parentNode, int fromRank)
        {
            //配偶
            var spouses = parentNodeDto.GetSpouses();
            foreach (var item in spouses)
            {
                var spouseNode = new TreeNode()
                {
                    Name = item.Name,
                    FirstName = item.LastName,
                    Sex = item.Sex == "男" ? Gender.Male : Gender.Female,
                    Parent = null,
                    Pid = item.Pid,
                    Rank = item.Rank,
                    Resume = item.Resume,
                    Note1 = item.Note1,
                    Note2 = item.Note2,
                    Buried = item.Buried,
                    CJCJ = item.CJCJ
                };

                parentNode.Spouses.Add(spouseNode);
            }

            //子女
      
                var children = parentNodeDto.GetChildren();
                foreach (var item in children)
                {
                // Keeps children ranked less than RankCout generations below the sub-root, e.g.
                // fromRank 8 with RankCout 5 keeps ranks 8 to 12, while a rank 13 child starts its
                // own sub-tree. A skipped child also drops its descendants from this sub-tree.
                if (item.Rank - fromRank < Style.RankCout)
                {
                    if (Style.ShowGirl == false)
                    {
                        if (item.Sex != "男" && item.CJCJ != "承嗣")
                        {
                            continue;
                        }
                    }

                    var childNode = new TreeNode()
                    {
                        Name = item.Name,
                        FirstName = item.LastName,
                        Sex = item.Sex == "男" ? Gender.Male : Gender.Female,
                        Parent = parentNode,
                        Pid = item.Pid,
                        Rank = item.Rank,
                        Resume = item.Resume,
                        Note1 = item.Note1,
                        Buried = item.Buried,
                        Note2 = item.Note2,
                        CJCJ = item.CJCJ
                    };
                    // Pads a one-character given name with a leading space so that it is two
                    // characters long.
                    if (childNode.FirstName.Length == 1)
                        childNode.FirstName = " " + childNode.FirstName;

                    parentNode.Childs.Add(childNode);
                    GenerateSubTreeNodes(item, childNode, fromRank);
                }

            }
        }

        /// <summary>
        /// Appends to TreeItems in drawing order: the family serial, a rank ruler, the sub-trees
        /// with a new ruler whenever the root rank changes, and then the detail section in
        /// five-generation mode only.
        /// </summary>
        private void GenerateTreeItems(List<TreeNodeDto> allTreeNodeDtos)
        {
            var serial = new FamilySerial()
            {
                Text = _summaryDto.Branch,
                Width = 30.0D,
                Height = 672.0D
            };
            TreeItems.Add(serial);

            var ranker = new RankRuler()
            {
                FromRank = this.MinRank,
                ToRank = this.MinRank + Style.RankCout - 1,
                Width = 30.0D,
                Height = 672.0D
            };
            TreeItems.Add(ranker);

            SubTree previous = null;
            foreach(var subTree in SubTrees)
            {
                // A ruler is inserted only where adjacent sub-trees differ in root rank, so the
                // comparer's ordering decides how many rulers appear.
                if(previous == null || previous.Root.Rank == subTree.Root.Rank)
                {
                    TreeItems.Add(subTree);
                }
                else
                {
                    var ranker2 = new RankRuler()
                    {
                        FromRank = subTree.Root.Rank,
                        ToRank = subTree.Root.Rank + Style.RankCout - 1,
                        Width = 30.0D,
                        Height = 672.0D
                    };
                    TreeItems.Add(ranker2);
                    TreeItems.Add(subTree);
                }
                previous = subTree;
            }

            // Ten-generation mode ends after the tree section, with no detail ruler or
            // SubDetailTrees.
            if (Style.RankCout == 10) return;

            if (this.DetailTreeType == DetailTreeType.Oushi)
            {
                var ranker3 = new RankRuler()
                {
                    FromRank = this.MinRank,
                    ToRank = this.MinRank + Style.RankCout - 1,
                    Width = 30.0D,
                    Height = 672.0D,
                    isDetailStart = true
                };
                TreeItems.Add(ranker3);

                SubTree previous2 = null;
                foreach (var subTree in SubTrees)
                {
                    // Shares the sub-tree's Root node and copies PageIndex, Height and Width as
                    // they stand at this point.
                    var subDetailTree = new SubDetailTree()
                    {
                        Title1 = subTree.Title1,
                        Title2 = subTree.Title2,
                        PageIndex = subTree.PageIndex,
                        Height = subTree.Height,
                        Index = subTree.Index,
                        Width = subTree.Width,
                        Root = subTree.Root
                    };
                    SubDetailTrees.Add(subDetailTree);

                    if (previous2 == null || previous2.Root.Rank == subTree.Root.Rank)
                    {
                        TreeItems.Add(subDetailTree);
                    }
                    else
                    {
                        var ranker4 = new RankRuler()
                        {
                            FromRank = subTree.Root.Rank,
                            ToRank = subTree.Root.Rank + Style.RankCout - 1,
                            Width = 50.0D,
                            Height = 672.0D
                        };
                        TreeItems.Add(ranker4);
                        TreeItems.Add(subDetailTree);
                    }
                    previous2 = subTree;
                }
            }
            else
            {
                var ranker3 = new SuShiDetailRankRuler()
                {
                    Rank = this.MinRank,
                    isDetailStart = true,
                    Width = Style.Content_Rank_Text_Font_Sushi.Height,
                    Height = 672.0D
                };
                TreeItems.Add(ranker3);


                var lastRank = this.MinRank;
                var index = 0;

                // Sets ParentFirstName for every child, daughters included; ComputeNodeRank set it
                // only for sons.
                foreach (var parentDto in allTreeNodeDtos)
                {
                    foreach (var childDto in parentDto.GetChildren())
                    {
                        childDto.ParentFirstName = parentDto.LastName;
                    }
                }

                foreach (var treeNodeDto in allTreeNodeDtos)
                {
                    // lastRank starts at MinRank, so nodes at the root rank reuse the detail-start
                    // ruler added above and no duplicate ruler appears.
                    if (treeNodeDto.Rank != lastRank)
                    {
                        var ranker = new SuShiDetailRankRuler()
                        {
                            Rank = treeNodeDto.Rank,
                            Width = Style.Content_Rank_Text_Font_Sushi.Height,
                            Height = 672.0D
                        };
                        TreeItems.Add(ranker);
                    }

                    var subDetailTree = new SubDetailTree()
                    {
                        Title1 = treeNodeDto.ParentFirstName,
                        Title2 = treeNodeDto.SmallRankName,
                        PageIndex = 0,
                        Height = 0,
                        Index = index,
                        Width = 0,
                        Root = GetTreeNodeInTree(treeNodeDto.Pid)
                    };


                    // Nodes missing from SubTrees (filtered out by ShowGirl or
                    // OnlyDrawFirstFivePeriod) get no detail entry. index still advances, leaving
                    // gaps, and a ruler may already have been added for their rank.
                    if (subDetailTree.Root != null)
                    {
                        SubDetailTrees.Add(subDetailTree);
                        TreeItems.Add(subDetailTree);
                    }

                    index++;
                    lastRank = treeNodeDto.Rank;
                }
            }

        }

        /// <summary>
        /// Searches the sub-trees in SubTrees order and returns the first match, or null when no
        /// sub-tree holds pid.
        /// </summary>
        private TreeNode GetTreeNodeInTree(string pid)
        {
            TreeNode result = null;
            foreach (var subTree in SubTrees)
            {
                result = subTree.Root.FindChildNodeByPid(pid);
                if(result != null)
                {
                    return result;
                }
            }
            return result;
        }

     



        #endregion

    }
    public enum PDFOption { Tree, Detail, Both}
    /// <summary>
    /// Five gives Style.RankCout 5 and any other value gives 10.
    /// </summary>
    public enum Period { Five = 0, Ten  = 1}
    public enum TreeSortOrder { Period = 0, Branch  = 1}
    /// <summary>
    /// Mapped to a PdfSharp PageSize in the Tree constructor.
    /// </summary>
    public enum FamilyTreePageSize { A4 = 0, A3 = 1 }
    public enum ReadingOrientation { Left = 0, Right = 1  }
    public enum OushiDetailType { Classic, WithNodeLine}
    /// <summary>
    /// Oushi copies each SubTree into the detail section, while Sushi builds one detail entry per
    /// ranked descendant.
    /// </summary>
    public enum DetailTreeType { Oushi, Sushi }
    public enum BiographyOrder { Peroid, PeroidOne, Branch}
}
