/*
 * Base for the tree types: it holds header text, page count, TreeItems and the generation range.
 * The constructor copies the configuration into static Style settings and static PagodaTreeNode
 * sizes, so the most recently constructed Tree sets the values that later drawing code reads.
 * ComputeNodeRank walks a TreeNodeDto hierarchy to fill generation numbers, titles and ordering
 * keys. GenerateSubTreeNodes then copies a slice of that hierarchy, limited to Style.RankCout
 * generations, into TreeNode objects. GetRankName looks up names recorded in _rankDict during the
 * walk.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Bll;
using AncestryExporter.Configration;
using Newtonsoft.Json;
using PdfSharp;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AncestryExporter.Model.Tree
{
    public abstract class Tree : ITree
    {
        protected AncestrySummaryDto _summaryDto;
        protected RankDict _rankDict;

        public string FamilyTreeName { get; set; }

        public string RootName { get; set; }
        public string MakeDesc { get; set; }
        public string Temple { get; set; }

        public int PageCount { get; set; }

        public List<TreeItem> TreeItems { get; set; }

        public string VolName { get; set; }

        public int MinRank { get; set; }

        public int MaxRank { get; set; }

        public FTConfig Config { get; protected set; }

        public DetailTreeType DetailTreeType { get; set; }

        public ReadingOrientation Orientation { get; set; }

        public int DetailStartAtIndex { get; set; }

        /// <summary>
        /// Leaves Config null and Style untouched; only the rank dictionary is created.
        /// </summary>
        public Tree()
        {
            _rankDict = new RankDict();
        }

        public Tree(FTConfig config)
        {
            Config = config;

            Style.DrawSpouse = config.ViewSetting.PagodaViewSetting.DrawSpouse; //画配偶
            Style.DrawPageNum = config.ViewSetting.PagodaViewSetting.DrawPageNum; //画页码
            Style.DrawBackWord = config.DrawBackWord;
            Style.DrawPageCode = config.DrawPageCode;

            Style.PDFOption = config.PDFOption;
            Style.PDFStartPage = config.PdfStartPage;
            Style.DrawRankInFrame = config.DrawRankInFrame;
            Style.OnlyDrawFirstFivePeriod = config.OnlyDrawFivePeriod;

            Style.TreeSortOrder = config.ViewSetting.PagodaViewSetting.PagodaOrder; //塔系图顺序
            Style.PageSize = config.PaperSetting.PageSize == FamilyTreePageSize.A3 ? PageSize.A3 : PageSize.A4;
            Style.ShowGirl = config.ShowGirl;
            Style.oushiDetailTypoe = config.ViewSetting.DetailViewSetting.OushiDetailType;
            Style.biographyOrder = config.ViewSetting.DetailViewSetting.BiographyOrder;

            DetailTreeType = Config.DetailTreeType;
            Orientation = Config.ReadingOrientation;

            // RankCout is 5 for the five-period setting and 10 otherwise; full-tree book types
            // replace it with FullTreeRankCount.
            Style.RankCout = config.Period == Period.FivePeriod ? 5 : 10;
            if (config.BookType == FTBookType.FullTreeCenter || config.BookType == FTBookType.FullTreeRight)
            {
                Style.RankCout = config.FullTreeRankCount;
            }

            PagodaTreeNode.WIDTH = config.ViewSetting.PagodaViewSetting.TreeNodeWidth; //塔系图节点宽度
            PagodaTreeNode.HEIGHT = config.ViewSetting.PagodaViewSetting.TreeNodeHeight; //塔系图节点高度
            PagodaTreeNode.XSPACE = config.ViewSetting.PagodaViewSetting.XSpace; //塔系图节点水平空间
            PagodaTreeNode.YSPACE = config.ViewSetting.PagodaViewSetting.YSpace; //塔系图节点垂直空间

            PagodaTreeNode.PageCircleWidth = config.ViewSetting.PagodaViewSetting.PageCircleWidth;
            PagodaTreeNode.HeadCircleWidth = config.ViewSetting.PagodaViewSetting.HeadCircleWidth;

            _rankDict = new RankDict();
            config.DomainSetting.LoadPeroidDict();
        }

        public virtual void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData)
        {
        }

        public virtual void GenerateDirectoryData(string directoryFilePath = @"./DirectoryData/某氏宗谱_卷七_00000000.json")
        {
        }

        /// <summary>
        /// Recursively assigns Rank and related fields below node, so node.Rank and MinRank must
        /// already be set. It returns at once when Child is null. Each child is handled in its own
        /// try block, so an exception at this level shows a message box and moves on to the next
        /// sibling without visiting that child's descendants.
        /// </summary>
        protected void ComputeNodeRank(TreeNodeDto node)
        {
            if (node.Child == null) return;
            _rankDict.SetRank(node.Rank, node.Seniority);
            List<TreeNodeDto> children = node.GetChildren();
            foreach (var item in node.Child)
            {
                try
                {
                    if (item.Type.Equals("0"))
                    {
                        // Birth order ci is the item's position in GetChildren plus one unless
                        // Sort parses; e.g. the third child with Sort "5" gets 5.
                        var it = children.IndexOf(item);
                        // ci falls back to position + 1 when Sort does not parse.
                        var ci = it + 1;
                        int sortValue;
                        if (int.TryParse(item.Sort.Trim(), out sortValue)) ci = sortValue;
                        item.Rank = node.Rank + 1;
                        if (this.MaxRank < item.Rank)
                            MaxRank = item.Rank;
                        item.GrandFirstName = node.ParentFirstName;
                        item.ParentFirstName = node.GetShowName(Config.ShowWord);
                        // sonCount counts children whose Sex holds the same marker that maps to
                        // Gender.Male below.
                        var sonCount = children.Count(c => c.Sex == "男");
                        item.SmallRankName = FamilyLanguage.GetSonNameByOrder(ci, item.Sex, children.Count, sonCount); ;
                        // FamilyOrder appends the two-digit position to the parent's key, e.g.
                        // parent "0102" and position 3 give "010203".
                        item.FamilyOrder = node.FamilyOrder + it.ToString("D2");
                        _rankDict.SetRank(item.Rank, item.Seniority);
                    }
                    else if (item.Type.Equals("1"))
                    {
                        // Type "1" items stay at the parent's Rank.
                        item.Rank = node.Rank;
                    }
                    // FivePeroid is the integer block of five generations from MinRank: MinRank 1
                    // and Rank 12 give 2.
                    item.FivePeroid = (item.Rank - this.MinRank) / 5;
                    ComputeNodeRank(item);
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("字辈输入错误，人员SID为" + item.Name, "提示", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// 在规定的区域里构建一个塔系图
        /// </summary>
        /// <param name="fromRank">启动塔系图的代数</param>
        protected void GenerateSubTreeNodes(TreeNodeDto parentNodeDto, TreeNode parentNode, int fromRank)
        {
            // Every spouse is attached to parentNode with no generation limit. Note4 must be
            // non-null because ToString is called on it; for the photo-detail book type, a
            // non-empty Note4 is loaded as an image file path.
            foreach (var item in parentNodeDto.GetSpouses())
            {
                var node = TreeNodeFactory.BuildTreeNode(Config);
                node.Name = item.Name;
                node.FirstName = item.GetShowName(Config.ShowWord);
                node.Sex = item.Sex == "男" ? Gender.Male : Gender.Female;
                node.Parent = null;
                node.Pid = item.Pid;
                node.Rank = item.Rank;
                node.Resume = item.Resume;
                node.Note1 = item.Note1;
                node.Note2 = item.Note2;
                node.Buried = item.Buried;
                node.CJCJ = item.CJCJ;
                node.Img = item.Img;
                node.Note4 = item.Note4;
                var headImgPath = item.Note4.ToString();
                if (Config.BookType == FTBookType.PagodaChartAndSushiPhotoDetailRight)
                {
                    if (!String.IsNullOrEmpty(headImgPath))
                    {
                        node.HeadImg = System.Drawing.Image.FromFile(headImgPath);
                    }
                }
                node.HasDiaoPai = item.HasDiaoPai;
                node.DiaoPaiInfo = item.DiaoPaiInfo;
                node.Sort = item.Sort;
                parentNode.Spouses.Add(node); //配偶始终在头节点上
            }

            foreach (var item in parentNodeDto.GetChildren())
            {
                // Only children fewer than Style.RankCout generations after fromRank are copied,
                // e.g. fromRank 3 with RankCout 5 keeps ranks up to 7. A skipped child drops its
                // whole branch, since recursion happens only inside this check.
                if ((item.Rank - fromRank) < Style.RankCout)
                {
                    // Non-male children are skipped unless CJCJ holds the listed value or ShowGirl
                    // is on.
                    if (item.Sex != "男" && item.CJCJ != "承嗣" && !Style.ShowGirl)
                        continue;
                    var node = TreeNodeFactory.BuildTreeNode(Config);
                    node.Name = item.Name;
                    node.FirstName = item.GetShowName(Config.ShowWord);
                    node.ParentName = parentNode.FirstName;
                    node.SmallRankName = item.SmallRankName;
                    node.Sex = item.Sex == "男" ? Gender.Male : Gender.Female;
                    node.Parent = parentNode;
                    node.Pid = item.Pid;
                    node.Rank = item.Rank;
                    node.Resume = item.Resume;
                    node.Note1 = item.Note1;
                    node.Buried = item.Buried;
                    node.Note2 = item.Note2;
                    node.CJCJ = item.CJCJ;
                    node.Note4 = item.Note4;
                    var headImgPath = item.Note4.ToString();
                    if (Config.BookType == FTBookType.PagodaChartAndSushiPhotoDetailRight)
                    {
                        if (!String.IsNullOrEmpty(headImgPath))
                        {
                            node.HeadImg = System.Drawing.Image.FromFile(headImgPath);
                        }
                    }
                    node.Img = item.Img;
                    node.HasDiaoPai = item.HasDiaoPai;
                    node.DiaoPaiInfo = item.DiaoPaiInfo;

                    node.Sort = item.Sort;

                    // isSubTreeEnd marks the last generation of the slice (rank 7 in the example
                    // above); isWholeTreeEnd marks items with no children at all.
                    node.isSubTreeEnd = (item.Rank - fromRank) == Style.RankCout - 1;
                    node.isWholeTreeEnd = (item.Child == null || item.Child.Count == 0);
                    // A one-character FirstName is padded with a leading space to two characters.
                    if (node.FirstName.Length == 1)
                        node.FirstName = " " + node.FirstName;

                    parentNode.Childs.Add(node);
                    GenerateSubTreeNodes(item, node, fromRank);
                }
            }


        }

        public string GetRankName(int rank)
        {
            return _rankDict.GetRankName(rank);
        }
    }
}
