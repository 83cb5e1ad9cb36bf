/*
 * Lays out and draws one person in a hanging-line chart and, by recursion, that person's whole
 * subtree of children. Layout goes in stages. caculateShouldHaveHeight caches the vertical space a
 * subtree needs. LayoutMeAndSpouses fills HeaderY and CJCJY. GenerateNodeDescriptions and
 * LayoutDescriptors wrap the biography text into fixed-width lines and position them. DrawText and
 * DrawLine read the stored coordinates to paint names and connector lines. The static size fields
 * are shared by every node, so all nodes in a chart use one geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Drawing.Layout;
using AncestryExporter.Layout;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using System.Diagnostics;
using System.Drawing;
using AncestryExporter.Configration;
using System.Windows.Forms;
using System.Drawing.Text;
namespace AncestryExporter.Model
{
    /// <summary>
    /// Node whose Childs and Spouses lists hold HanglingLineTreeNode instances, which the recursive
    /// methods below depend on.
    /// </summary>
    public class HanglingLineTreeNode : TreeNode
    {


        /// <summary>
        /// Static box size and spacing, set once for all nodes. Changing them affects every node
        /// drawn afterwards.
        /// </summary>
        public static float HEIGHT { get; set; }
        public static float WIDTH { get; set; }

        public static float YSpace { get; set; }
        public static float XSpace { get; set; }
        public static int HeadCircleWidth { get; set; }
        /// <summary>
        /// Extra height added to this node's own height in getSelfHeight.
        /// </summary>
        public float dHeight { get; set; }

        /// <summary>
        /// Set by LayoutMeAndSpouses and read by DrawText. If it is still 0 when drawn, the
        /// parent's NodeY is used.
        /// </summary>
        float HeaderY = 0f;
        float CJCJY = 0f;


        /// <summary>
        /// Cached subtree height. 0 means "not computed yet", so ClearHeights must run before
        /// recomputing.
        /// </summary>
        float totalHeightIncludeChilds = 0f;

        public float TotalHeightIncludeChilds
        {
            get { return totalHeightIncludeChilds; }
        }

        public bool IsCenter { get; set; }


        public HanglingLineTreeNode()
        {
            Childs = new List<TreeNode>();
            Spouses = new List<TreeNode>();
            totalHeightIncludeChilds = 0f;
            dHeight = 0f;
        }
        public double DetailX { get; set; }
        public double DetailY { get; set; }
        public int DetailYSpace { get; set; }
        public int dDecriptorHeight { get; set; }

        public string LieBiaoTitle { get; set; }

        /// <summary>
        /// Copies the person's fields and deep-copies the spouses, but leaves Childs empty and does
        /// not copy NodeX/NodeY. Each spouse must be a HanglingLineTreeNode, because the result of
        /// the cast is dereferenced.
        /// </summary>
        public HanglingLineTreeNode Copy()
        {
            var node = new HanglingLineTreeNode()
            {
                Name = this.Name,
                Pid = this.Pid,
                Buried = this.Buried,
                CJCJ = this.CJCJ,
                DetailYSpace = this.DetailYSpace,
                LastName = this.LastName,
                IsCenter = IsCenter,
                FirstName = this.FirstName,
                Note1 = this.Note1,
                Note2 = this.Note2,
                Resume = this.Resume,
                LieBiaoTitle = this.LieBiaoTitle,
                Rank = this.Rank,
                Sex = this.Sex,
                Img = this.Img,
                ParentName = this.ParentName,
                SmallRankName = this.SmallRankName

            };
            foreach (var item in Spouses)
            {
                var son = (item as HanglingLineTreeNode).Copy() as TreeNode;
                node.Spouses.Add(son);
            }
            return node;
        }

        /// <summary>
        /// The subtree height is the larger of this node's own height and its stacked children.
        /// E.g. self 40, children 30 and 50 with YSpace 10 gives 30+50+10=90, so 90 is cached and
        /// returned.
        /// </summary>
        public float caculateShouldHaveHeight(FTConfig config)
        {
            if (totalHeightIncludeChilds > 0f)
            {
                return totalHeightIncludeChilds;
            }
            if (Childs.Count == 0)
            {
                totalHeightIncludeChilds = getSelfHeight(config);
            }
            else
            {
                float selfHeight = getSelfHeight(config);
                float childHeight = getChildsHeight(Childs, config);
                if (childHeight > selfHeight)
                {
                    totalHeightIncludeChilds = childHeight;
                }
                else
                {
                    totalHeightIncludeChilds = selfHeight;
                }
            }
            return totalHeightIncludeChilds;
        }

        /// <summary>
        /// Sums the child subtree heights plus one YSpace gap between each neighbouring pair
        /// (count-1 gaps). It is called only when there is at least one child.
        /// </summary>
        private float getChildsHeight(List<TreeNode> childGroup, FTConfig config)
        {
            float sum = 0;
            int count = childGroup.Count();
            for (int i = 0; i < count; i++)
            {
                var item = childGroup[i] as HanglingLineTreeNode;
                sum += item.caculateShouldHaveHeight(config);
            }
            sum += YSpace * (count - 1);
            return sum;
        }

        /// <summary>
        /// Resets the cached heights of the whole subtree so they are recalculated after fonts or
        /// spacing change.
        /// </summary>
        public void ClearHeights()
        {
            totalHeightIncludeChilds = 0;
            foreach (HanglingLineTreeNode item in Childs)
            {
                item.ClearHeights();
            }
        }

        /// <summary>
        /// Reads the global Style.DrawSpouse flag, not the per-config flag. E.g. name height 20,
        /// CJCJ 12, dHeight 0 and two spouses with YSpace 10 give 12+20+2*(20+10)=92.
        /// </summary>
        public float getSelfHeight(FTConfig config)
        {
            float nameCount = config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Height;
            float CJCJCount = config.ViewSetting.HanglingLineViewSetting.CJCJTextFont.Height;

            if (Style.DrawSpouse)
            {
                return CJCJCount + nameCount + dHeight + (float)(Spouses.Count * (nameCount + YSpace));
            }
            return CJCJCount + nameCount + dHeight;
        }

        /// <summary>
        /// 建立同代列表
        /// </summary>
        /// <param name="rank"></param>
        /// <param name="container"></param>
        public void CollectChildsByRank(int rank, List<HanglingLineTreeNode> container)
        {
            if (Rank == rank)
            {
                container.Add(this);
            }
            foreach (HanglingLineTreeNode node in Childs)
            {
                node.CollectChildsByRank(rank, container);
            }
        }
        /// <summary>
        /// Stacks the spouses below the person from NodeY, one HEIGHT plus YSPACE each. When
        /// SplitUtil reports that a name would be split by the page edge, that name moves down by
        /// one name height. The return value is the total shift added this way. This must run
        /// before DrawText, which reads HeaderY and CJCJY.
        /// </summary>
        public float LayoutMeAndSpouses(float pageHeight, FTConfig config)
        {
            float splitLength = 0.0f;
            float nameHeight = (float)config.ViewSetting.HanglingLineViewSetting.PeopleTextFont.Size;
            float currentNodeY = NodeY;

            HeaderY = currentNodeY;

            if (config.ViewSetting.HanglingLineViewSetting.DrawSpouse)
            {
                // Spouses are handled as plain TreeNode, so pagoda or hanglingline spouses both work.
                foreach (TreeNode node in Spouses)
                {
                    currentNodeY += (HEIGHT + PagodaTreeNode.YSPACE);
                    bool shouldAdd = SplitUtil.HasSplitByLineTopSingle(pageHeight, currentNodeY, nameHeight);
                    if (shouldAdd)
                    {
                        currentNodeY += nameHeight;
                        splitLength += nameHeight;
                    }
                    node.NodeY = currentNodeY;
                    node.NodeX = NodeX;

                }
            }

            // Checks the page edge once more for the person's own line after the spouses.
            bool shouldAdd2 = SplitUtil.HasSplitByLineTopSingle(pageHeight, currentNodeY, nameHeight);
            if (shouldAdd2)
            {
                currentNodeY += nameHeight;
                splitLength += nameHeight;
            }
            var cjcFont = config.ViewSetting.HanglingLineViewSetting.CJCJTextFont;
            currentNodeY += (float)cjcFont.Size;
            CJCJY = currentNodeY;


            return splitLength;
        }

        /// <summary>
        /// Biography lines come in a fixed order (resume paragraphs, then Note1, Note2 and Buried),
        /// and the same is done for every descendant.
        /// </summary>
        public void GenerateNodeDescriptions(float fontHeight, float fontSize, float descriptorWidth)
        {

            List<TreeNodeDescriptor> descriptors = new List<TreeNodeDescriptor>();

            // A null Resume is treated as empty. Blank paragraphs between CRLFs are dropped.
            var strList = (Resume ?? string.Empty).Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var paraStr in strList)
            {
                var paraDes = GenerateNodeDescripterByString(paraStr, descriptorWidth, fontHeight, fontSize);
                descriptors.AddRange(paraDes);
            }
            if (!string.IsNullOrEmpty(Note1))
            {
                var des0 = GenerateNodeDescripterByString(Note1, descriptorWidth, fontHeight, fontSize);
                descriptors.AddRange(des0);
            }
            if (!string.IsNullOrEmpty(Note2))
            {
                var des1 = GenerateNodeDescripterByString(Note2, descriptorWidth, fontHeight, fontSize);
                descriptors.AddRange(des1);
            }
            if (!string.IsNullOrEmpty(Buried))
            {
                var des2 = GenerateNodeDescripterByString(Buried, descriptorWidth, fontHeight, fontSize);
                descriptors.AddRange(des2);
            }

            NodeDescriptors = descriptors;

            foreach (HanglingLineTreeNode child in Childs)
            {
                child.GenerateNodeDescriptions(fontHeight, fontSize, descriptorWidth);
            }

        }

        /// <summary>
        /// Wraps by character count, not measured width. E.g. width 100 and font size 12 give 8
        /// characters, so a 20-character string becomes lines of 8, 8 and 4. descriptorWidth must
        /// be at least fontSize so the step is positive.
        /// </summary>
        List<TreeNodeDescriptor> GenerateNodeDescripterByString(string str, float descriptorWidth, float fontHeight, float fontSize)
        {
            List<TreeNodeDescriptor> list = new List<TreeNodeDescriptor>();

            int wordCount = (int)(descriptorWidth / fontSize);

            for (int i = 0; i < str.Length; i = i + wordCount)
            {
                string lastStr = string.Empty;
                if (i + wordCount < str.Length)
                {
                    lastStr = str.Substring(i, wordCount);
                }
                else
                {
                    lastStr = str.Substring(i, str.Length - i);
                }
                TreeNodeDescriptor des = new TreeNodeDescriptor()
                {
                    Content = lastStr,
                    Width = descriptorWidth,
                    Height = fontHeight
                };
                list.Add(des);
            }

            return list;
        }

        /// <summary>
        /// Reserves one row more than there are descriptor lines, plus the page-break shift stored
        /// by LayoutDescriptors. E.g. 3 lines, font height 14 and DetailYSpace 4 give 4*18=72 plus
        /// dDecriptorHeight. NodeDescriptors must already be generated.
        /// </summary>
        public int GetDetailHeight(FTConfig config)
        {
            int fontHeight = config.ViewSetting.DetailViewSetting.LBDetailTextFont.Height;
            return (NodeDescriptors.Count + 1) * (fontHeight + DetailYSpace) + dDecriptorHeight;
        }

        /// <summary>
        /// Joins the children's first names with "、" and drops the trailing separator. The result
        /// is cut to 24 characters and broken after the 12th, so 15 characters become 12, CRLF, 3.
        /// </summary>
        public string GetChildrenDesc()
        {
            string children = string.Empty;
            foreach (TreeNode node in Childs)
            {
                children += (node.FirstName + "、");
            }
            if (children.Length > 1)
            {
                children = children.Substring(0, children.Length - 1);
            }
    
            if (children.Length > 24)
                children = children.Substring(0, 24);
            if (children.Length > 12)
            {
                children = children.Substring(0, 12) + "\r\n" + children.Substring(12,children.Length - 12);
            }
            return children;
        }

        /// <summary>
        /// Same joining as GetChildrenDesc, but with no length cap or line break.
        /// </summary>
        public string GetSpouseDesc()
        {
            string spouse = string.Empty;
            foreach (TreeNode node in Spouses)
            {
                spouse += (node.FirstName + "、");
            }
            if (spouse.Length > 1)
            {
                spouse = spouse.Substring(0, spouse.Length - 1);
            }
            return spouse;
        }
        /// <summary>
        /// Places each detail line one font height plus DetailYSpace below the previous, starting
        /// at DetailY, and indents it 30% of contentWidth (20% for LBBiaojishi2). The page-break
        /// shift is stored in dDecriptorHeight for GetDetailHeight.
        /// </summary>
        public int LayoutDescriptors(double pageHeight, double contentWidth, FTConfig config)
        {
            int addHeight = 0;
            double currentY = DetailY;
            int fontHeight = config.ViewSetting.DetailViewSetting.LBDetailTextFont.Height;
            foreach (TreeNodeDescriptor des in NodeDescriptors)
            {
                bool shouldAdd = SplitUtil.HasSplitByLineTopSingle(pageHeight, currentY, fontHeight);
                if (shouldAdd)
                {
                    currentY += fontHeight;
                    addHeight += fontHeight;
                }
                des.Y = currentY;
                des.X = DetailX + 0.3 * contentWidth;

                if (config.ViewSetting.DetailViewSetting.LBDetailType == LBDetailType.LBBiaojishi2)
                {
                    des.X = DetailX + 0.2 * contentWidth;
                }
                currentY += (DetailYSpace + fontHeight);
            }

            dDecriptorHeight = addHeight;

            return addHeight;

        }

        /// <summary>
        /// Draws this node's name and CJCJ text, then recurses into the children. Spouse names are
        /// not drawn here.
        /// </summary>
        public void DrawText(XGraphics gfx, FTConfig config)
        {
            XFont nameFont = config.ViewSetting.HanglingLineViewSetting.PeopleTextFont;
            XFont wifeFont = Style.Content_Pepole_Text_Font_4;

            XFont cjcFont = config.ViewSetting.HanglingLineViewSetting.CJCJTextFont;

            XTextFormatter tf = new XTextFormatter(gfx);
            if (HeaderY <= 0f)
            {
                Debug.WriteLine(string.Format("{0}列表传坐标是0",FirstName));
                if (Parent != null)
                    HeaderY = Parent.NodeY;
            }
            XRect pageRect = new XRect(NodeX, HeaderY, PagodaTreeNode.WIDTH, HEIGHT);
            XBrush brush = XBrushes.Black;
            if (IsCenter)
                brush = XBrushes.Red;

            string personName = Name;
            if (FirstName != null)
                personName = FirstName;

            // FirstName wins over Name when both are set.
            var showName = personName;

            // Names longer than two characters use the smaller shared font.
            if (personName == null || personName.Length <= 2)
            {
                tf.DrawString(showName, nameFont, brush, pageRect, XStringFormats.TopLeft);
            }
            else
            {
                tf.DrawString(showName, wifeFont, brush, pageRect, XStringFormats.TopLeft);
            }
            // A box one CJCJ font-height wide and two tall, so the text wraps to a narrow column
            // ending near the bottom of the name box.
            var CJCRect = new XRect(NodeX, CJCJY + HEIGHT - cjcFont.Height, cjcFont.Height, 2 * cjcFont.Height);
            if (!string.IsNullOrEmpty(CJCJ))
            {
                tf.DrawString(CJCJ, cjcFont, XBrushes.Black, CJCRect, XStringFormats.TopLeft);
            }


            foreach (HanglingLineTreeNode item in Childs)
            {
                item.DrawText(gfx, config);
            }

        }

        /// <summary>
        /// Draws a stub from the node's right edge to a vertical trunk XSpace/2 further right. From
        /// the trunk, a horizontal line runs to each child, ending at a small circle left of the
        /// child. The trunk spans from the first child's middle to the last child's middle.
        /// </summary>
        public void DrawLine(XGraphics gfx)
        {
            XPen lineRedPen = new XPen(XColors.Black, 1);

            lineRedPen.LineCap = XLineCap.Round;
            lineRedPen.LineJoin = XLineJoin.Bevel;


            if (Childs.Count > 0)
            {
                XPoint[] Points01 = { new XPoint(NodeX + WIDTH, NodeY + HEIGHT / 2),
                new XPoint(NodeX + WIDTH + XSpace / 2, NodeY + HEIGHT / 2) };
                gfx.DrawLines(lineRedPen, Points01);
            }

            foreach (HanglingLineTreeNode item in Childs)
            {
                //下层 横向线条
                XPoint[] Points02 = { new XPoint(item.NodeX-HeadCircleWidth, item.NodeY + HEIGHT / 2),
                new XPoint(NodeX + WIDTH + XSpace / 2, item.NodeY + HEIGHT / 2) };
                gfx.DrawLines(lineRedPen, Points02);

                //头部小圆
                gfx.DrawEllipse(lineRedPen, item.NodeX - HeadCircleWidth, item.NodeY + HEIGHT / 2 - HeadCircleWidth / 2, HeadCircleWidth, HeadCircleWidth);
            }

            if (Childs.Count >= 1)
            {
                //竖向线条
                HanglingLineTreeNode first = Childs.First() as HanglingLineTreeNode;
                HanglingLineTreeNode last = Childs.Last() as HanglingLineTreeNode;
                XPoint[] Points01 = { new XPoint(NodeX + WIDTH + XSpace / 2, first.NodeY + HEIGHT / 2),
                new XPoint(NodeX + WIDTH + XSpace / 2, last.NodeY + HEIGHT / 2) };
                gfx.DrawLines(lineRedPen, Points01);
            }                    

            foreach (HanglingLineTreeNode item in Childs)
            {
                item.DrawLine(gfx);
            }
        }

        

    }
}
