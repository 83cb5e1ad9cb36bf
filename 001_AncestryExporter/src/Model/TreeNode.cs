/*
 * Holds one person of the family tree, with names, notes, rank, the DiaoPai flag, page and layout
 * coordinates, and a head image loaded from Img. It also holds the comparers that order
 * TreeNodeDto lists. Those comparers read the static Style settings on every call, so the order
 * they give depends on Style when the sort runs. TreeNodeFactory picks the concrete node type from
 * the configured book type: HanglingLineTreeNode for the four merged hanging-line left layouts and
 * PagodaTreeNode for all others.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using BRIVIVEL.Core.Helpers;

namespace AncestryExporter.Model
{
    public class TreeNode
    {
        public string SID { get; set; }

        public string Name { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string ParentName { get; set; }

        public string SmallRankName { get; set; }

        public string Pid { get; set; }
        public string Resume { get; set; }

        public string Note1 { get; set; }

        public string Note2 { get; set; }

        public string Note4 { get; set; }

        public string Buried { get; set; }

        private string _img;

        /// <summary>
        /// 头像Url
        /// </summary>
        public string Img
        {
            get { return _img; }
            // Setting Img also sets HeadImg. An empty or null value gives the default head image
            // at once, while a non-empty value starts a download.
            set
            {
                _img = value;
                if (string.IsNullOrEmpty(_img))
                {
                    HeadImg = Style.DefaultHeadImg;
                }
                else
                {
                    // ReadImage is not awaited, so the setter returns before the image arrives.
                    // HeadImg keeps its old value until the download completes.
                    ReadImage();
                }
            }
        }

        /// <summary>
        /// Downloads the image from _img as it was when the call began and assigns the result to
        /// HeadImg after the await.
        /// </summary>
        private async void ReadImage()
        {
            var vImg = await ImageHelper.ReadUrlImageToStreamAsync(_img);
            HeadImg = vImg;
        }


        public string Sort { get; set; }

        public int GetIntSort()
        {
            int tmpSort = -1;
            int.TryParse(Sort, out  tmpSort);
            return tmpSort;

        }

        public string CJCJ { get; set; }
        [JsonIgnore]
        public TreeNode Parent { get; set; }

        [JsonIgnore]
        public List<TreeNode> Childs { get; set; }
        [JsonIgnore]
        public List<TreeNode> Spouses { get; set; }


        public Gender Sex { get; set; }
        /// <summary>
        /// 历代
        /// </summary>
        public int Rank { get; set; }

        public string HasDiaoPai { get; set; }
        public string DiaoPaiInfo { get; set; }

        public bool BHasDiaoPai
        {
            get
            {
                // Only the exact string "1" counts as true. Null, "0", "true" and any other text
                // give false.
                if (HasDiaoPai == "1")
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 显示时候的坐标
        /// </summary>
        public float NodeX { get; set; }
        public float NodeY { get; set; }

        public int TreePageIndex { get; set; }
        public int DetailPageIndex { get; set; }

        public List<TreeNodeDescriptor> NodeDescriptors { get; protected set; }

        public Image HeadImg { get; set; }

        /// <summary>
        /// 是否是世系表的最后一个节点
        /// </summary>
        public bool isSubTreeEnd { get; set; }
        /// <summary>
        /// 是否是整个世系的最后一个节点
        /// </summary>
        public bool isWholeTreeEnd { get; set; }

    }

    /// <summary>
    /// 支：长房、二房、三房……
    /// 谱：辛未卯、甲戌乙
    /// 代：五十二世，五十三世
    /// 辈：第四辈、第十辈
    /// </summary>
    internal class TreeNodeDtoComparer : IComparer<TreeNodeDto>
    {
        public int Compare(TreeNodeDto x, TreeNodeDto y)
        {
            // In Period order, nodes sort by Rank first, with FamilyOrder breaking ties. Any other
            // setting sorts by FamilyOrder alone.
            if (Style.TreeSortOrder == TreeSortOrder.Period)
            {
                if (x.Rank < y.Rank)
                {
                    return -1;
                }
                if (x.Rank > y.Rank)
                {
                    return 1;
                }
                return x.FamilyOrder.CompareTo(y.FamilyOrder);
            }
            
            return x.FamilyOrder.CompareTo(y.FamilyOrder);
        }
    }

  

    /// <summary>
    /// 支：长房、二房、三房……
    /// 五十二世、五十三世
    /// 第四辈、第十辈、
    /// 甲戌、乙亥、辛未卯
    /// 
    /// 支派 | 世数 | 甲支
    /// 第二支 | 25 | 甲支
    /// 长房 | 六世 | 无
    /// 长子丁 | 一辈 | 辛未
    /// </summary>
    internal class BranchTreeNodeDtoComparer : IComparer<TreeNodeDto>
    {
        public int Compare(TreeNodeDto x, TreeNodeDto y)
        {
            // The sort key depends on Style.biographyOrder. Branch uses FamilyOrder only, Peroid
            // uses FivePeroid and then FamilyOrder, and PeroidOne uses Rank and then FamilyOrder.
            if (Style.biographyOrder == BiographyOrder.Branch)
            {
                return string.Compare(x.FamilyOrder, y.FamilyOrder);
            }
            else if (Style.biographyOrder == BiographyOrder.Peroid)
            {
                if (x.FivePeroid < y.FivePeroid)
                {
                    return -1;
                }

                if (x.FivePeroid > y.FivePeroid)
                {
                    return 1;
                }
                // When either FamilyOrder is empty, null and empty values sort before any other
                // value.
                if (string.IsNullOrEmpty(x.FamilyOrder) || string.IsNullOrEmpty(y.FamilyOrder))
                {
                    Debug.WriteLine("FamilyOrder is null " + x.Name + "," + y.Name);
                    return string.Compare(x.FamilyOrder, y.FamilyOrder);
                }
                return x.FamilyOrder.CompareTo(y.FamilyOrder);
            }
            else if (Style.biographyOrder == BiographyOrder.PeroidOne)
            {
                if (x.Rank < y.Rank)
                {
                    return -1;
                }
                if (x.Rank > y.Rank)
                {
                    return 1;
                }
                return string.Compare(x.FamilyOrder, y.FamilyOrder);
            }
            else
            {
                // Any biographyOrder value other than the three handled makes the sort throw.
                throw new Exception("未知传记排序方式");
            }
        }
    }

    internal class TreeNodeDtoChildComparer : IComparer<TreeNodeDto>
    {
        public int Compare(TreeNodeDto x, TreeNodeDto y)
        {
            // Sex is compared first, using the enum's own ordering, so one sex always comes before
            // the other whatever the Sort values are.
            if ( x.Sex != y.Sex)
            {
                return x.Sex.CompareTo(y.Sex);
            }
            else
            {
                // Sort is compared as a number, so "3" comes before "10", which a string
                // comparison would reverse. Text that does not parse counts as 0.
                var xInt = 0;
                int.TryParse(x.Sort, out xInt);
                var yInt = 0;
                int.TryParse(y.Sort, out yInt);
                return xInt.CompareTo(yInt);
            }
        }
    }

    public static class TreeNodeFactory
    {

        public static TreeNode BuildTreeNode(FTConfig config)
        {
            // Only these four book types get hanging-line nodes.
            if (config.BookType == FTBookType.HangingLineChartMergeLiebiaoDetailLeft
                || config.BookType == FTBookType.HangingLineChartMergeLBDetail2Left
                || config.BookType == FTBookType.HangingLineChartMergeLBTubiaoDetailLeft
                || config.BookType == FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft
            )
            {
                return new HanglingLineTreeNode();
            }
            else
            {
                return new PagodaTreeNode();
            }
        }

    }
}
