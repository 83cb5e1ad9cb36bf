/*
 * Common contract of the exported trees. It covers the family tree and root names, description,
 * temple, page count, tree items and volume name. It also holds the MinRank to MaxRank range, the
 * read-only configuration, the detail style, the reading side, and the index where detail pages
 * start. GenerateDirectoryData takes the path of the directory file.
 */
using AncestryExporter.Configration;
using System.Collections.Generic;

namespace AncestryExporter.Model.Tree
{
    public interface ITree
    {
        string FamilyTreeName { get; set; }
        string RootName { get; set; }
        string MakeDesc { get; set; }
        string Temple { get; set; }
        int PageCount { get; set; }
        List<TreeItem> TreeItems { get; set; }
        string VolName { get; set; }
        int MinRank { get; set; }
        int MaxRank { get; set; }
        FTConfig Config { get; }

        DetailTreeType DetailTreeType { get; set; }
        ReadingOrientation Orientation { get; set; }

        int DetailStartAtIndex { get; set; }
        /// <summary>
        /// 生成目录索引的数据列表
        /// </summary>

        void GenerateDirectoryData(string directoryFilePath);
    }
}
