/*
 * Lays out a genealogy as paged tables of generation columns, plus text pages listing each
 * person's resume. GenerateData works in batches. Each batch assigns columns (SplitTreeIntoTable),
 * rows (SetTreeNodeYCrood) and pages (SplitToPage) to the people it covers, then lists the same
 * generations as detail lines and pages them (GenerateDetailPage, SplitDetailToPage). People in
 * the last column who still have children become the next batch's roots in column -1, and batches
 * repeat until no such person remains. Table and detail pages all go into Pages in the order
 * produced.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;

namespace AncestryExporter.Model.Tree {
    public class XiaoShiLineTree: Tree {


        /// <summary>
        /// Table pages and detail pages (the latter marked PageType 1), in the order they are
        /// produced.
        /// </summary>
        public List<XiaoShiTablePage> Pages { get; set; }

        public int TreeWidth { get;internal set; }

        public float StartX { get; internal set; }
        public float StartY { get; internal set; }

        /// <summary>
        /// Number of generation columns per table batch and page; it is also the depth limit for
        /// detail lines.
        /// </summary>
        int maxRankPerPage = 5;
        /// <summary>
        /// Characters per resume line; CalcContentWordCount replaces it with a value from a font
        /// measure before any line is split.
        /// </summary>
        int wordCountPerLine = 27;

        /// <summary>
        /// Keyed by each TreeNodeDto itself and filled by CacheTreeNode.
        /// </summary>
        Hashtable nodeCache = new Hashtable();
      
        public XiaoShiLineTree(FTConfig config) : base(config) {

            // These are the same static node-size fields that HanglingLineTree sets, so whichever
            // constructor ran last decides them.
            HanglingLineTreeNode.HEIGHT = config.ViewSetting.HanglingLineViewSetting.TreeNodeHeight;
            HanglingLineTreeNode.WIDTH = config.ViewSetting.HanglingLineViewSetting.TreeNodeWidth;
            HanglingLineTreeNode.YSpace = config.ViewSetting.HanglingLineViewSetting.TreeNodeYSpace;
            HanglingLineTreeNode.XSpace = config.ViewSetting.HanglingLineViewSetting.TreeNodeXSpace;
            HanglingLineTreeNode.HeadCircleWidth = config.ViewSetting.HanglingLineViewSetting.HeadCircleWidth;

            Style.RankCout = config.ViewSetting.HanglingLineViewSetting.RankCountInPage;

            Pages = new List<XiaoShiTablePage>();
        }

        /// <summary>
        /// Pre-order walk over the whole tree. Hashtable.Add throws ArgumentException if it meets a
        /// key equal to one already added.
        /// </summary>
        private void CacheTreeNode(TreeNodeDto node) {
            nodeCache.Add(node, node);
            List<TreeNodeDto>  childs = node.GetChildren();
            foreach (TreeNodeDto child in childs) {
                CacheTreeNode(child);
            }
        }

        public override void GenerateData(AncestryDetailResult ancestryData, AncestrySummaryDto summaryData) {
            this._summaryDto = summaryData;
            ancestryData.Data.Rank = ancestryData.Data.GetIntGeneration();
            ancestryData.Data.FamilyOrder = "00";
            MinRank = ancestryData.Data.GetIntGeneration();
            //为children添加rank属性
            ComputeNodeRank(ancestryData.Data);
            CacheTreeNode(ancestryData.Data);
            // Must come before the batch loop, because SplitResumeToLine uses wordCountPerLine.
            CalcContentWordCount();
            List<NodeDrawData> currentLevelNodeDrawList = new List<NodeDrawData>();
            var nodeDrawData = new NodeDrawData() { node = ancestryData.Data };
            currentLevelNodeDrawList.Add(nodeDrawData);

            List<NodeDrawData> newNodeList = new List<NodeDrawData>();
            // Seeded with the root only so that the loop runs at least once; it is cleared at the
            // top of each pass.
            newNodeList.Add(nodeDrawData);

            int nLoopCount = 0;
            while (newNodeList.Count > 0) {
                newNodeList.Clear();
                // The first batch starts its root at column 0. Later batches put the carried-over
                // roots at column -1, so their children fill columns 0 to 4, the roots get no
                // table cell, and they are not listed again as detail lines.
                int beginLevel = -1;
                if (nLoopCount == 0)
                    beginLevel = 0;
                SplitTreeIntoTable(currentLevelNodeDrawList, beginLevel, maxRankPerPage, nLoopCount);
                // Also fills newNodeList with the last-column people who have children; they seed
                // the next batch.
                SetTreeNodeYCrood(currentLevelNodeDrawList, beginLevel, maxRankPerPage, newNodeList, nLoopCount);
                // New pages are numbered from the current page count, so this batch's table pages
                // follow all earlier pages.
                SplitToPage(currentLevelNodeDrawList, Pages, Pages.Count, nLoopCount);

                List<NodeDrawData> detailList = new List<NodeDrawData>();
                // This appends further child entries to the same NodeDrawData objects the table
                // pass already walked, so it comes after that pass.
                GenerateDetailPage(currentLevelNodeDrawList, detailList, beginLevel, maxRankPerPage, nLoopCount);
                SplitDetailToPage(detailList, Pages, Pages.Count);

                currentLevelNodeDrawList.Clear();
                for (int i = 0; i < newNodeList.Count; i++) {
                    NodeDrawData node = newNodeList[i].SimpleClone();
                    //任何一次循环内，每个节点都从0开始计算，然后逐个添加在table上
                    node.Y = 0;
                    currentLevelNodeDrawList.Add(node);
                }
                // The loop ends when a batch has nobody in its last column with children.
                nLoopCount++;
            }
            PageCount = Pages.Count;
            this.FamilyTreeName = summaryData.GenealogyName;
            this.RootName = summaryData.Branch;
            this.Temple = summaryData.HallName;
            this.VolName = summaryData.Note3 ?? "";
        }

        private void CalcContentWordCount() {
            PdfDocument document = new PdfDocument();
            document.Info.Creator = "Preview Sample";
            PdfPage page = document.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            XGraphics gfx = XGraphics.FromPdfPage(page, XGraphicsUnit.Point);
            XFont font = Config.ViewSetting.DetailViewSetting.LBDetailTextFont;
            // Measures one full-width character in the detail font on a throwaway A4 page. 330
            // points divided by that width, truncated, is the characters per line; e.g. a width of
            // 11 gives 30.
            XSize oneSize = gfx.MeasureString("一", font);

            int contentWidth = 330;

            wordCountPerLine = (int)(contentWidth / oneSize.Width);
            page.Close();
            document.Close();
        }

        private void GenerateDetailPage(List<NodeDrawData> nodeList, List<NodeDrawData> detailList, int level, int maxRankPerPage, int nLoopCount) {
            // Stops once level reaches the column limit, so detail depth matches the table: levels
            // 0 to 4 in the first batch, -1 to 4 in later ones.
            if (maxRankPerPage > -1 && level == maxRankPerPage)
                return;
            List<NodeDrawData> newSubNodelist = new List<NodeDrawData>();
            // Breadth-first: every node of one level is added before any node of the next.
            // Consecutive entries therefore share a level, and SplitDetailToPage inserts a split
            // line whenever the rank changes.
            for (int i = 0; i < nodeList.Count; i++) {
                var nodeDrawData = nodeList[i];
                // Level -1 holds the carried-over roots, which were already listed in the previous
                // batch.
                if (level > -1)
                    detailList.Add(nodeDrawData);
                var childs = nodeDrawData.node.GetChildren();
                for (int j = 0; j < childs.Count; j++) {
                    //女儿和非承继本房的直系，不显示
                    if (!Config.ShowGirl) {
                        if (childs[j].Sex != "男" && childs[j].CJCJ != "承嗣")
                            continue;
                    }
                    NodeDrawData newSubNode = new NodeDrawData();
                    newSubNode.Parent = nodeDrawData;
                    if (j > 0 && j - 1 < nodeDrawData.child.Count)
                        newSubNode.preSiblings = nodeDrawData.child[j - 1];
                    newSubNode.node = childs[j];
                 
                    newSubNode.Rank = childs[j].Rank;
                    nodeDrawData.child.Add(newSubNode);
                    newSubNodelist.Add(newSubNode);
                }
            }
            if (newSubNodelist.Count > 0)
                GenerateDetailPage(newSubNodelist, detailList, level + 1, maxRankPerPage, nLoopCount);
        }

        //放置在表格中
        private void SplitDetailToPage(List<NodeDrawData> detailList, List<XiaoShiTablePage> pages, int count) {
            // Lines per detail page. Rank split lines count toward it, so e.g. 65 lines give pages
            // of 30, 30 and 5.
            int pageDetailLineCount = 30;
            List<XiaoShiDetailLine> detailLineList = new List<XiaoShiDetailLine>();
            if (detailList.Count > 0) {

                int beforRank = detailList[0].Rank;
                for (int i = 0; i < detailList.Count; i++) {
                    var data = detailList[i];
                    // A split line goes before each new rank group, but not before the first.
                    if (beforRank != data.Rank) {
                        XiaoShiDetailRankSplitLine rankSplit = new XiaoShiDetailRankSplitLine();
                        rankSplit.nodeData = data;
                        rankSplit.Rank = data.Rank;
                        detailLineList.Add(rankSplit);
                    }


                    beforRank = data.Rank;
                    SplitResumeToLine(data, detailLineList);
                }
            }

            XiaoShiTablePage page = new XiaoShiTablePage();
            int CurrentPageIndex = 0;
            for (int j = 0; j < detailLineList.Count; j++) {
                var data = detailLineList[j];
                // A new page opens on the first line and after every 30 lines; its StartRank is
                // the rank of the node behind its first line.
                if (CurrentPageIndex == 0) {
                    page = new XiaoShiTablePage();
                    page.PageType = 1;
                    page.Page = pages.Count + 1;
                    page.isFirstBatchPage = false;
                    page.StartRank = data.nodeData.Rank;
                    page.RankCount = maxRankPerPage;
                    pages.Add(page);
                }

                page.DetailLines.Add(data);
                CurrentPageIndex++;
                if (CurrentPageIndex >= pageDetailLineCount) {
                    CurrentPageIndex = 0;
                }
            }
        }

        private void SplitResumeToLine(NodeDrawData nodeData, List<XiaoShiDetailLine> lineList) {

            // Four leading spaces indent the first line and take four width units.
            string resume = "    " + nodeData.node.Resume;
            int len = resume.Length;
            string subResume = "";
            int level = 0;
            while (true) {
                // Each pass takes the next wordCountPerLine full-width characters' worth of width
                // from the resume.
                subResume = SubStringWithChineseWord(resume, level * wordCountPerLine, wordCountPerLine);
                XiaoShiDetailLine line = new XiaoShiDetailLine();
                // Only the first line carries the name and, when there is a parent, the parent's
                // LastName followed by this person's SmallRankName.
                if (level == 0) {
                    line.Name = nodeData.node.LastName;
                    if (nodeData.Parent != null) {
                        line.Father = nodeData.Parent.node.LastName + nodeData.node.SmallRankName;
                    }
                }
                line.Rank = nodeData.node.Rank;
                line.nodeData = nodeData;
                line.Resume = subResume;
                // Empty continuation lines are dropped. The first line is kept even for an empty
                // resume, so each person yields at least one line.
                if (level > 0 && string.IsNullOrEmpty(subResume)) {

                }
                else {
                    lineList.Add(line);
                }
                level++;
                // The stop test uses the character count while slices are measured in width units.
                // Example: with 27 per line, four spaces plus 50 wide characters (54 characters)
                // give slices of 29 and 25 characters, then an empty slice that the check above
                // drops, then a stop.
                if (level * wordCountPerLine > resume.Length)
                    return;
            }
        }

        /// <summary>
        /// The second argument is a start in full-width characters and the third is a count of
        /// them; both are doubled into width units. Characters from space to '9' (codes 32–57)
        /// count 1 unit and all others count 2. Each character lands in the slice where its
        /// starting width falls; e.g. "12三四" with 0 and 2 covers units 0 to 4 and returns "12三".
        /// </summary>
        private string SubStringWithChineseWord(string str,int start,int end) {
            start = 2 * start;
            end = start + 2 * end;
            StringBuilder sb = new StringBuilder();
            int length = 0;
            for (int i = 0; i < str.Length; i++) {
                char c = str[i];
                if (length >= end) {
                    break;
                }
                if (length >= start) {
                    sb.Append(c);
                }
                if(c >= 32 && c <= 57) {
                    length += 1;
                }
                else
                    length += 2;
            }
            return sb.ToString();
        }

        //将节点分配到表格（X轴）中
        private void SplitTreeIntoTable(List<NodeDrawData> nodeList, int level, int maxLevel, int nLoopCount) {
            if (level >= maxLevel)
                return;
            int childCount = 0;
            for (int i = 0; i < nodeList.Count; i++) {
                NodeDrawData node = nodeList[i];
                // The column is the recursion level, so it is -1 for carried-over roots.
                node.X = level;
                TreeNodeDto treeNode = node.node;
                

                // Children are created only while the next level is still a column. The last
                // column's people get none here, and their children are placed in the next batch.
                if (level + 1 < maxLevel) {
                    var childs = treeNode.GetChildren();
                    int childrenCount = 0;
                    for (int j = 0; j < childs.Count; j++) {
                        //女儿和非承继本房的直系，不显示
                        if (!Config.ShowGirl) {
                            if (childs[j].Sex != "男" && childs[j].CJCJ != "承嗣")
                                continue;
                        }

                        NodeDrawData newSubNode = new NodeDrawData();
                        newSubNode.Parent = node;
                        if (j > 0 && j - 1 < node.child.Count)
                            newSubNode.preSiblings = node.child[j - 1];
                        newSubNode.node = childs[j];

                        node.child.Add(newSubNode);
                        childrenCount++;
                    }
                }
                SplitTreeIntoTable(node.child, level + 1, maxLevel, nLoopCount);
                // Row span is the sum of the children's spans, and at least 1 for someone with no
                // placed children; e.g. children spanning 2 and 1 give 3.
                for (int j = 0; j < node.child.Count; j++) {
                    node.TotalHeight += node.child[j].TotalHeight;
                }
                if (node.TotalHeight == 0)
                    node.TotalHeight = 1;
                childCount += node.TotalHeight;
            }
        }

        //计算每个节点的Y轴坐标
        private void SetTreeNodeYCrood(List<NodeDrawData> nodeList, int level, int maxLevel, List<NodeDrawData> nextNodeList, int nLoopCount) {
            if (level >= maxLevel)
                return;
            int childCount = 0;
            for (int i = 0; i < nodeList.Count; i++) {
                NodeDrawData node = nodeList[i];
                // Last-column people with any children are collected for the next batch; children
                // are counted before the ShowGirl filter.
                if (level + 1 == maxLevel && node.node.GetChildren().Count > 0) {
                    nextNodeList.Add(node);
                }
                // A row is the parent's row plus the spans of the earlier entries in this list;
                // e.g. a parent at row 3 with children spanning 2, 1 and 1 places them at rows 3,
                // 5 and 6.
                if (node.Parent != null) {
                    NodeDrawData father = node.Parent as NodeDrawData;
                    node.Y = father.Y;
                }
                if (i > 0) {
                    node.Y += childCount;
                }
                childCount += node.TotalHeight;
                // Writes a console trace of name, column, row and span.
                Console.WriteLine(node.node.Name + " = " + node.X + " = " + node.Y + " = " + node.TotalHeight);
                SetTreeNodeYCrood(node.child, level + 1, maxLevel, nextNodeList, nLoopCount);
            }
        }
        private void SplitToPage(List<NodeDrawData> nodeList, List<XiaoShiTablePage> pages, int startPageCount, int nLoopCount) {
            XiaoShiTablePage page = null;
            for (int i = 0; i < nodeList.Count; i++) {
                NodeDrawData node = nodeList[i];
                // Thirty rows per table page; e.g. row 65 with startPageCount 2 lands on page
                // index 4, row 5.
                int lostPageCount = node.Y / 30;
                int PageNo = lostPageCount + startPageCount;
                // An index past the end adds one new page, whose Page is that index plus one.
                if (PageNo >= pages.Count) {
                    page = new XiaoShiTablePage();
                    page.Page = PageNo + 1;
                    page.isFirstBatchPage = nLoopCount==0;
                    // The rank of column 0: the person who opens a page may stand in any column,
                    // and a later batch's carried-over roots stand in column -1.
                    page.StartRank = node.node.Rank - node.X;
                    page.RankCount = maxRankPerPage;
                    pages.Add(page);
                }
                else {
                    page = pages[PageNo];
                }
                // Column -1 roots get no cell, but their descendants are still visited.
                if (node.X >= 0)
                    page.DataTable[node.X, node.Y - lostPageCount * 30] = node;
                SplitToPage(node.child, pages, startPageCount, nLoopCount);
            }
        }
    }
}
