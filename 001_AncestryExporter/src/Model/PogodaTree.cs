/*
 * Builds the layout model for a pagoda-style family tree book from an ancestry result, then a
 * printed index of the people in it. GenerateData assigns ranks and picks sub-root ranks spaced by
 * Style.RankCout. It turns each kept sub-root into a SubTree and flattens the descendants into the
 * ordered TreeItems list of rulers, sub-trees and detail trees that later drawing reads in
 * sequence. Detail trees and Persons find their nodes by Pid inside the built SubTrees, so the
 * sub-trees must exist before either is filled. BuildDirectory reads each person's
 * DetailPageIndex, so it belongs after the detail layout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Model.Tree;
using AncestryExporter.Util;
using Newtonsoft.Json;
using PdfSharp;
using PdfSharp.Drawing;

namespace AncestryExporter.Model
{
    public class PogodaTree : AncestryExporter.Model.Tree.Tree, IPogodaTree
    {
        /// <summary>
        /// One entry per kept sub-root, in the sorted order GenerateData gives them; its position
        /// matches each SubTree.Index.
        /// </summary>
        public List<SubTree> SubTrees { get; set; }
        public List<SubDetailTree> SubDetailTrees { get; set; }
        public double TreeWidth { get; set; }
        public double StartX { get; set; }
        public double EndX { get; set; }
        /// <summary>
        /// Nodes taken from SubTrees, one per flattened DTO that was found there; BuildDirectory
        /// turns them into directory entries.
        /// </summary>
        public List<PagodaTreeNode> Persons { get; set; }

        /// <summary>
        /// Copies every drawing option into Style, which the layout methods read later.
        /// </summary>
        public PogodaTree(DetailTreeType treeType, ReadingOrientation orientation,bool drawSpouse=false,bool drawPageNum=false,Period period=Period.Five,bool drawBackWord =true,bool drawPageCode=true,PDFOption pdfOption=PDFOption.Tree,int pdfStartPage=1,bool drawRankInFrame=true,bool onlyDrawFivePeriod=false,TreeSortOrder sortOrder=TreeSortOrder.Period,FamilyTreePageSize pageSize=FamilyTreePageSize.A3,bool showGirl=false,OushiDetailType oushiDetailType=OushiDetailType.WithNodeLine,BiographyOrder biographyOrder=BiographyOrder.Peroid)
        {
            Style.DrawSpouse = drawSpouse;
            Style.DrawPageNum = drawPageNum;
            Style.DrawBackWord = drawBackWord;
            Style.DrawPageCode = drawPageCode;
            Style.PDFOption = pdfOption;
            Style.PDFStartPage = pdfStartPage;
            Style.DrawRankInFrame = drawRankInFrame;
            Style.OnlyDrawFirstFivePeriod = onlyDrawFivePeriod;
            Style.TreeSortOrder = sortOrder;
            // Any page size other than A4 becomes A3.
            Style.PageSize = pageSize == FamilyTreePageSize.A4 ? PageSize.A4 : PageSize.A3;
            Style.ShowGirl = showGirl;
            Style.oushiDetailTypoe = oushiDetailType;
            Style.biographyOrder = biographyOrder;
            // RankCout is the number of ranks per group: 5 for Period.Five and 10 for anything
            // else; with 10, GenerateTreeItems stops before any detail pages.
            if (period == Period.Five)
                Style.RankCout = 5;
            else
                Style.RankCout = 10;
            DetailTreeType = treeType;
            Orientation = orientation;
            SubTrees = new List<SubTree>();
            TreeItems = new List<TreeItem>();
            SubDetailTrees = new List<SubDetailTree>();
            Persons = new List<PagodaTreeNode>();
        }

        /// <summary>
        /// Sets up the lists here so that GenerateData and the builders can add to them without
        /// null checks.
        /// </summary>
        public PogodaTree(FTConfig config) : base(config)
        {
            SubTrees = new List<SubTree>();
            TreeItems = new List<TreeItem>();
            SubDetailTrees=new List<SubDetailTree>();
            Persons=new List<PagodaTreeNode>();
        }

        /// <summary>
        /// Call order matters: ranks first, then sub-root ranks, sub-trees, flattened detail items,
        /// and Persons last, because Persons looks nodes up in SubTrees.
        /// </summary>
        public override void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData)
        {
            _summaryDto = summaryData;
            ancestryData.Data.Rank = ancestryData.Data.GetIntGeneration();
            ancestryData.Data.FamilyOrder = "00";
            // MinRank is the first rank drawn; with a hidden root it moves forward, e.g.
            // generation 1 and HiddenPeriodCount 2 give MinRank 3, so ruler and sub-root numbering
            // starts at 3.
            MinRank = ancestryData.Data.GetIntGeneration();
            if (!Config.ViewSetting.PagodaViewSetting.DrawRoot)
                MinRank += Config.ViewSetting.PagodaViewSetting.HiddenPeriodCount;
            // Runs before GetSubRootRanks, which compares child Rank values and counts up to
            // MaxRank.
            ComputeNodeRank(ancestryData.Data);
            List<int> subRootRanks = GetSubRootRanks();
            List<TreeNodeDto> allSubRootDtos = new List<TreeNodeDto>();
            ancestryData.Data.ParentFirstName = summaryData.Ancestor;
            // Splits the ancestor string into a title pair. With a space, the first token becomes
            // ParentFirstName and the second SmallRankName, and any further tokens are dropped. A
            // null Ancestor throws here.
            if (summaryData.Ancestor.IndexOf(" ") >= 0)
            {
                ancestryData.Data.ParentFirstName = summaryData.Ancestor.Split(' ')[0];
                ancestryData.Data.SmallRankName = summaryData.Ancestor.Split(' ')[1];
            }
            else
            {
                // "子" only counts from index 2 on; the last two characters become SmallRankName,
                // e.g. a five-character name splits 3 + 2.
                if (summaryData.Ancestor.IndexOf("子") > 1)
                {
                    ancestryData.Data.ParentFirstName = summaryData.Ancestor.Substring(0, summaryData.Ancestor.Length - 2);
                    ancestryData.Data.SmallRankName = summaryData.Ancestor.Substring(summaryData.Ancestor.Length - 2, 2);

                }
                else
                {
                    // Names of three characters or fewer keep the whole string as ParentFirstName
                    // and leave SmallRankName as it was.
                    if (summaryData.Ancestor.Length > 3)
                    {
                        ancestryData.Data.ParentFirstName = summaryData.Ancestor.Substring(0, 2);
                        ancestryData.Data.SmallRankName = summaryData.Ancestor.Substring(2, summaryData.Ancestor.Length - 2);
                    }
                }
            }
            // GetAllSubRoots only visits children, so the root is a sub-root only when it is added
            // here.
            if(Config.ViewSetting.PagodaViewSetting.DrawRoot)
                allSubRootDtos.Add(ancestryData.Data);
            GetAllSubRoots(ancestryData.Data, allSubRootDtos, subRootRanks);
            // The comparer's order becomes the SubTree order and Index; GenerateTreeItems relies
            // on equal root ranks sitting next to each other.
            allSubRootDtos.Sort(new TreeNodeDtoComparer());
            SubTrees = GenerateSubTree(allSubRootDtos);
            // Debug.Write is conditional, so this JSON dump appears only in debug builds.
            Debug.Write(JsonConvert.SerializeObject(SubTrees));
            List<TreeNodeDto> allTreeNodeDtos = new List<TreeNodeDto>();
            if (Config.ViewSetting.PagodaViewSetting.DrawRoot)
                allTreeNodeDtos.Add(ancestryData.Data);
            // Same gating of the root as above, so the detail list and Persons omit it when the
            // root is hidden.
            GetSushiDetailTreeNodes(ancestryData.Data, allTreeNodeDtos);
            // Sorted again with the branch comparer; BuildSushiDetailTrees inserts a rank ruler
            // each time Rank changes in this order.
            allTreeNodeDtos.Sort(new BranchTreeNodeDtoComparer());
            GenerateTreeItems(allTreeNodeDtos);
            FamilyTreeName = summaryData.GenealogyName;
            RootName = summaryData.Branch;
            Temple = summaryData.HallName;
            VolName = (summaryData.Note3 ?? "");
            BuildAllPersons(allTreeNodeDtos);
        }

        /// <summary>
        /// 获取所有小树根节点，代次为：ancestryData.Rank,ancestryData.Rank+Style.RankCout,...
        /// </summary>
        private void GetAllSubRoots(TreeNodeDto node, List<TreeNodeDto> result, List<int> subRootRanks)
        {
            // Depth-first walk that keeps going below a match, so sub-roots at later group ranks
            // under an earlier sub-root are also collected.
            foreach (TreeNodeDto childNode in node.GetChildren())
            {
                if (subRootRanks.Contains(childNode.Rank))
                {
                    result.Add(childNode);
                }
                GetAllSubRoots(childNode, result, subRootRanks);
            }
        }
        /// <summary>
        /// Pre-order flattening that excludes the starting node itself; it descends only when the
        /// Child list is non-null and not empty.
        /// </summary>
        private void GetSushiDetailTreeNodes(TreeNodeDto root, List<TreeNodeDto> result)
        {
            foreach (TreeNodeDto childNode in root.GetChildren())
            {
                result.Add(childNode);
                if (childNode.Child != null && childNode.Child.Count>0)
                {
                    GetSushiDetailTreeNodes(childNode, result);
                }
            }
        }

        /// <summary>
        /// 获取所有松树代次
        /// </summary>
        private List<int> GetSubRootRanks()
        {
            // Example: MinRank 1, RankCout 5, MaxRank 12 gives 1, 6, 11. With JiuWu the next root
            // is one rank earlier, each group starting on the previous group's last rank: rank 6
            // sets 5, rank 10 sets 9, giving 1, 5, 9.
            List<int> subRootRanks = new List<int>();
            int currentRank = MinRank;
            subRootRanks.Add(currentRank);
            for (int rank = MinRank + 1; rank <= MaxRank; rank++)
            {
                if (rank - currentRank == Style.RankCout)
                {
                    if (Config.ViewSetting.PagodaViewSetting.JiuWu)
                    {
                        currentRank = rank - 1;
                    }
                    else
                    {
                        currentRank = rank;
                    }
                    subRootRanks.Add(currentRank);
                }
            }
            return subRootRanks;
        }

        /// <summary>
        /// 生成松树
        /// </summary>
        private List<SubTree> GenerateSubTree(List<TreeNodeDto> allSubRootDtos)
        {
            List<SubTree> subTrees = new List<SubTree>();
            int i = 0;
            foreach (var dto in allSubRootDtos)
            {
                // The cutoff is always five ranks past MinRank, whatever RankCout is.
                if (Style.OnlyDrawFirstFivePeriod)
                {
                    if (dto.Rank >= MinRank + 5)
                        continue;
                }

                // When girls are hidden, a sub-root is kept only if Sex is "男" or CJCJ is "承嗣".
                if (!Style.ShowGirl)
                {
                    if (dto.Sex!="男" && dto.CJCJ != "承嗣")
                        continue;
                }

                // The node type comes from the factory for this Config; Parent stays null because
                // this node heads its own sub-tree.
                TreeNode currentNode = TreeNodeFactory.BuildTreeNode(Config);
                currentNode.Name = dto.Name;
                currentNode.FirstName = dto.GetShowName(Config.ShowWord);
                currentNode.LastName = dto.Surname;
                currentNode.Pid = dto.Pid;
                currentNode.Rank = dto.Rank;
                currentNode.Parent = null;
                currentNode.Resume = dto.Resume;
                currentNode.Note1 = dto.Note1;
                currentNode.Note2 = dto.Note2;
                currentNode.Buried = dto.Buried;
                currentNode.CJCJ = dto.CJCJ;
                currentNode.Note4 = dto.Note4;
                string str = dto.Note4.ToString();
                // Only this book type loads a head image, using Note4 as a file path;
                // Image.FromFile throws if the path cannot be read.
                if (Config.BookType == FTBookType.PagodaChartAndSushiPhotoDetailRight)
                {
                    if (((str != null) && !(str == string.Empty)) && ((str == "") == false))
                    {
                        currentNode.HeadImg = Image.FromFile(str);
                    }
                }
                currentNode.Img = dto.Img;
                currentNode.HasDiaoPai = dto.HasDiaoPai;
                currentNode.DiaoPaiInfo = dto.DiaoPaiInfo;
                SubTree subTree = new SubTree()
                {
                    Title1 = dto.ParentFirstName,
                    Title2 = dto.SmallRankName,
                    Root = currentNode as PagodaTreeNode,
                    X = 0,
                    Y = 0,
                    Width = 0,
                    Index = i
                };
                i++;
                // Fills the nodes below the new root from the DTO, given the root's rank, before
                // the sub-tree is stored.
                GenerateSubTreeNodes(dto, currentNode, currentNode.Rank);
                subTrees.Add(subTree);
            }

            return subTrees;
        }

        /// <summary>
        /// 生成需要绘制的TreeItems.注意需要按顺序加到TreeItems中
        /// </summary>
        private void GenerateTreeItems(List<TreeNodeDto> allTreeNodeDtos)
        {
            // The items start with the family serial and a ruler for the first group; their order
            // in TreeItems is the drawing order.
            FamilySerial familySerial = new FamilySerial() {  Text =_summaryDto.Branch, Width = 30, Height = 672 };
            TreeItems.Add(familySerial);

            RankRuler treeBranchRuler = new RankRuler()
            {
                FromRank = MinRank,
                ToRank = MinRank + Style.RankCout-1,
                Width = 40,
                Height = 672
            };
            TreeItems.Add(treeBranchRuler);

            // Full-tree books widen both leading items from 30 and 40 to 60.
            if (Config.BookType == FTBookType.FullTreeCenter||Config.BookType==FTBookType.FullTreeRight)
            {
                familySerial.Width = 60;
                treeBranchRuler.Width = 60;
            }

            SubTree lastSubTree = null;
            // A ruler is added only when the root rank differs from the previous sub-tree's. For
            // ranks 1, 6, 6, 11 the order is serial, ruler 1-5, tree, ruler 6-10, tree, tree,
            // ruler 11-15, tree. The first tree uses the initial ruler.
            foreach (SubTree subTree in SubTrees)
            {
                if (lastSubTree == null || subTree.Root.Rank == lastSubTree.Root.Rank)
                {
                    TreeItems.Add(subTree);
                }
                else
                {
                    RankRuler ruler = new RankRuler()
                    {
                        FromRank = subTree.Root.Rank,
                        ToRank = subTree.Root.Rank + Style.RankCout-1,
                        Width = 40,
                        Height = 672
                    };
                    TreeItems.Add(ruler);
                    TreeItems.Add(subTree);
                }

                lastSubTree = subTree;
            }

            // Ten-rank groups and the book types below end with the pagoda pages only.
            if (Style.RankCout == 10)
                return;

            if (Config.BookType == FTBookType.FivePagodaLeft ||
                Config.BookType == FTBookType.FivePagodaRight ||
                Config.BookType == FTBookType.FullTreeCenter||
                Config.BookType == FTBookType.FullTreeRight)
                return;

            // Any other DetailTreeType adds no detail pages.
            if (DetailTreeType ==DetailTreeType.Oushi)
            {
                BuildOushiDetailSubTtrees();
            }
            else if (DetailTreeType == DetailTreeType.Sushi)
            {
                BuildSushiDetailTrees(allTreeNodeDtos);
            }
        }

        /// <summary>
        /// Appends one SubDetailTree per SubTree with IsDetail rulers, marking rulers that carry
        /// DiaoPai data and widening them by font height plus a margin.
        /// </summary>
        private void BuildOushiDetailSubTtrees()
        {
            RankRuler lastRankRuler = new RankRuler()
            {
                FromRank = MinRank,
                ToRank = MinRank + Style.RankCout  - 1,
                Width = 40,  
                Height = 672,
                isDetailStart = true,
                IsDetail = true
            };
            TreeItems.Add(lastRankRuler);
            bool oushiNewPageForeachRank =
                Config.ViewSetting.DetailViewSetting.OushiNewPageForeachRank;
            int marginOnRank = 20;
            XFont oushiDiaoPaiTextFont = Config.ViewSetting.DetailViewSetting.OushiDiaoPaiTextFont;

            SubTree lastSubTree = null;
            foreach (SubTree subTree in SubTrees)
            {
                SubDetailTree subDetailTree = new SubDetailTree()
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
                // Same rank as before (or the first tree): no ruler is needed unless a DiaoPai
                // root must open a new page.
                if (lastSubTree == null || subTree.Root.Rank == lastSubTree.Root.Rank)
                {
                    // This extra ruler is added only when the previous item is not already a
                    // ruler. For the first sub-tree the last item is the detail-start ruler, so
                    // this is skipped and the block below marks that ruler instead.
                    if ((subTree.Root.HasDiaoPai.Equals("1") && oushiNewPageForeachRank) &&
                        (TreeItems.Last() as RankRuler == null))
                    {
                        lastRankRuler = new RankRuler()
                        {
                            FromRank = subTree.Root.Rank,
                            ToRank = subTree.Root.Rank + Style.RankCout - 1,
                            Width = 40,  
                            Height = 672,
                            isDetailStart = false,
                            IsDetail=true
                        };
                        TreeItems.Add(lastRankRuler);
                        lastRankRuler.HasDiaoPai = true;
                        lastRankRuler.DiaoPaiInfo = subTree.Root.DiaoPaiInfo;
                        // Example: a font height of 12 widens the ruler from 40 to 40 + 12 + 20 =
                        // 72.
                        lastRankRuler.Width += oushiDiaoPaiTextFont.Height + marginOnRank;
                    }
                    TreeItems.Add(subDetailTree);
                    if (lastSubTree == null &&subTree.Root.HasDiaoPai.Equals("1"))
                    {
                        lastRankRuler.HasDiaoPai = true;
                        lastRankRuler.DiaoPaiInfo = subTree.Root.DiaoPaiInfo;
                        lastRankRuler.Width += oushiDiaoPaiTextFont.Height + marginOnRank;
                    }
                }
                else
                {
                    // A rank change always gets a new ruler, 50 wide rather than 40.
                    RankRuler ruler = new RankRuler()
                    {
                        FromRank = subTree.Root.Rank,
                        ToRank = subTree.Root.Rank + Style.RankCout - 1,
                        Width = 50,
                        Height = 672,
                        IsDetail=true
                    };
                    TreeItems.Add(ruler);
                    if (subTree.Root.HasDiaoPai.Equals("1"))
                    {
                        ruler.HasDiaoPai = true;
                        ruler.DiaoPaiInfo = subTree.Root.DiaoPaiInfo;
                        ruler.Width += oushiDiaoPaiTextFont.Height + marginOnRank;
                    }
                    TreeItems.Add(subDetailTree);
                }

                lastSubTree = subTree;
            }
        }

        /// <summary>
        /// Builds one detail item per flattened DTO, with a SuShiDetailRankRuler at each rank
        /// change.
        /// </summary>
        private void BuildSushiDetailTrees(List<TreeNodeDto> allTreeNodeDtos)
        {
            int marginOnRank = 20;
            XFont rankTextFont = Config.ViewSetting.DetailViewSetting.SushiRankTextFont;
            // Ruler width depends on the layout: one rank-font height for Classic and by default,
            // or two rank heights plus one people height for Classic2 (14, 14, 12 gives 40).
            // PhotoMode gives 0. Every ruler with DiaoPai gets 20 more.
            double widcthOfBranchBesideRuler = rankTextFont.Height;
            SushiDetailType sushiDetailType= Config.ViewSetting.DetailViewSetting.SushiDetailType;
            if (sushiDetailType == Configration.SushiDetailType.Classic)
            {
                widcthOfBranchBesideRuler = rankTextFont.Height;
            }
            else if (sushiDetailType == Configration.SushiDetailType.Classic2)
            {
                widcthOfBranchBesideRuler = 2*rankTextFont.Height+Config.ViewSetting.DetailViewSetting.SushiPeopleTextFont.Height;
            }
            else if (sushiDetailType == Configration.SushiDetailType.PhotoMode)
            {
                widcthOfBranchBesideRuler = 0;
            }

            // An empty list leaves firstNode null; the start ruler is still marked HasDiaoPai,
            // just without info.
            TreeNodeDto firstNode = allTreeNodeDtos.FirstOrDefault();
            SuShiDetailRankRuler treeLeftRuler = new SuShiDetailRankRuler()
            {
                Rank = MinRank, isDetailStart = true,
                Width = widcthOfBranchBesideRuler, Height = 672
            };
            treeLeftRuler.HasDiaoPai = true;
            if (firstNode != null)
                treeLeftRuler.DiaoPaiInfo = firstNode.DiaoPaiInfo;
            treeLeftRuler.Width += marginOnRank;
            TreeItems.Add(treeLeftRuler);

            int currentRank = MinRank;

            int i = 0;

            // This first pass must finish before the second, because titles read ParentFirstName,
            // which each child now gets from its parent's display name.
            foreach (var ancestryTreeNode in allTreeNodeDtos)
            {
                foreach (var childNode in ancestryTreeNode.GetChildren())
                {
                    childNode.ParentFirstName = ancestryTreeNode.GetShowName(Config.ShowWord);
                }
            }

            foreach (var treeNodeDto in allTreeNodeDtos)
            {
                bool afterRank = false;
                // A rank change replaces a trailing ruler that got no detail tree after it. This
                // includes the start ruler when the first node's rank is not MinRank, so two
                // rulers never stand side by side.
                if (treeNodeDto.Rank != currentRank)
                {
                    SuShiDetailRankRuler ruler = new SuShiDetailRankRuler()
                    {
                        Rank = treeNodeDto.Rank,Width = widcthOfBranchBesideRuler,Height = 672
                    };
                    if ((TreeItems.Last() as SuShiDetailRankRuler)!=null)
                    {
                        TreeItem last = TreeItems.Last();
                        TreeItems.Remove(last);
                    }
                    TreeItems.Add(ruler);
                    afterRank = true;

                    if (treeNodeDto.HasDiaoPai.Equals("1"))
                    {
                        ruler.HasDiaoPai = true;
                        ruler.DiaoPaiInfo = treeNodeDto.DiaoPaiInfo;
                        ruler.Width += marginOnRank;
                    }

                }
                SubDetailTree subTree = new SubDetailTree()
                {
                    AfterRank=afterRank || (i==0),
                    Title1 = treeNodeDto.ParentFirstName,
                    Title2 = treeNodeDto.SmallRankName,
                    GrandName = treeNodeDto.GrandFirstName,
                    PageIndex = 0,
                    Height = 0,
                    Index = i,
                    Width = 0,
                    Root = GetTreeNodeInTree(treeNodeDto.Pid),
                };
                // Title1 is kept only when SmallRankName is "长子", "长女", "之女" or "之子".
                if (Config.ViewSetting.DetailViewSetting.OnlyShowParentForFirstChildOnTitle)
                {
                    if(treeNodeDto.SmallRankName!= "长子" && treeNodeDto.SmallRankName != "长女" &&
                       treeNodeDto.SmallRankName != "之女" && treeNodeDto.SmallRankName != "之子")
                    {
                        subTree.Title1 = string.Empty;
                    }
                }

                // DTOs not found in any sub-tree, such as those dropped by the girl or five-rank
                // filters, get no detail item. Index and currentRank still move on.
                if (subTree.Root != null)
                {
                    // A ruler takes its branch and grand-branch names from the first detail tree
                    // that follows it.
                    if (TreeItems.Last() as SuShiDetailRankRuler != null)
                    {
                        SuShiDetailRankRuler ruler = TreeItems.Last() as SuShiDetailRankRuler;
                        ruler.BranchName = subTree.Title1;
                        ruler.GrandBranchName = subTree.GrandName;
                    }
                    SubDetailTrees.Add(subTree);
                    TreeItems.Add(subTree);
                }
                i++;
                currentRank = treeNodeDto.Rank;
            }
        }

        /// <summary>
        /// Searches the sub-trees in order and returns the first node with this Pid, or null when
        /// none matches or SubTrees is empty.
        /// </summary>
        private PagodaTreeNode GetTreeNodeInTree(string pid)
        {
            PagodaTreeNode node = null;
            foreach (SubTree tree in SubTrees)
            {
                node = tree.Root.FindChildNodeByPid(pid);
                if (node != null)
                {
                    return node;
                }
            }
            return node;
        }

        /// <summary>
        /// Rebuilt from scratch in the detail order; DTOs with no matching node are left out.
        /// </summary>
        private void BuildAllPersons(List<TreeNodeDto> allTreeNodeDto)
        {
            Persons.Clear();
            foreach (var treeNodeDto in allTreeNodeDto)
            {
                PagodaTreeNode node = GetTreeNodeInTree(treeNodeDto.Pid);
                if (node != null)
                {
                    Persons.Add(node);
                }
            }
        }

        /// <summary>
        /// Writes the book's header fields and one entry per person as JSON. The file name is
        /// FamilyTreeName_VolName_ followed by day of month, hour, minute and second.
        /// </summary>
        public void BuildDirectory()
        {
            DirectoryJson directoryJson = new DirectoryJson();
            directoryJson.BookName = FamilyTreeName;
            directoryJson.MakeDesc = MakeDesc;
            directoryJson.RootName = RootName;
            directoryJson.VolName = VolName;
            directoryJson.Temple = Temple;
            BuildPersonListDirectory(directoryJson);
            var str = JsonConvert.SerializeObject(directoryJson);
            string fileName = string.Format("{0}_{1}_{2}", FamilyTreeName, VolName, DateTime.Now.ToString("ddHHmmss"));
            FileHelper.SaveDirectoy(str, fileName);
        }

        /// <summary>
        /// Entries follow Persons order, one per person, with the page, display name, rank and
        /// DiaoPai data.
        /// </summary>
        private void BuildPersonListDirectory(DirectoryJson directoryJson)
        {
            foreach (var person in Persons)
            {
                DirectoryJsonPerson directoryJsonPerson = new DirectoryJsonPerson();
                // DetailPageIndex must already have been set by the detail layout; it is the
                // printed page, the start page already added (PagodaTreeNode.ComputePageIndex).
                directoryJsonPerson.AtPage = person.DetailPageIndex;
                directoryJsonPerson.FirstName = person.FirstName;
                directoryJsonPerson.Rank = person.Rank;
                directoryJsonPerson.HasDiaoPai = person.BHasDiaoPai;
                directoryJsonPerson.DiaoPai = person.DiaoPaiInfo;
                directoryJson.PersonItemList.Add(directoryJsonPerson);
            }
        }
    }
}
