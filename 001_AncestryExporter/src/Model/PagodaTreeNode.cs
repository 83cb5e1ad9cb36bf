/*
 * Lays out and draws one person node and, by recursion, its whole subtree for a pagoda-style tree
 * and a detail view, rendering to a PdfSharp XGraphics. Widths are computed bottom-up and memoized
 * per node. LayoutMeAndSpouses and LayoutDescriptors then turn positions into page-aware column
 * coordinates, shifting any column that would straddle a page split. GenerateNodeDescriptions cuts
 * a person's text into fixed-height descriptor columns that the detail width, layout and drawing
 * methods all read. The static sizes (WIDTH, HEIGHT, XSPACE, YSPACE, circle widths) are shared by
 * every node, so changing them affects every tree and requires clearing the memoized widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using AncestryExporter.Util;
using AncestryExporter.Layout;
using AncestryExporter.Configration;

namespace AncestryExporter.Model
{
    /// <summary>
    /// A TreeNode whose Childs and Spouses entries are all treated as PagodaTreeNode: every loop
    /// and cast below assumes it, and a foreach over another TreeNode type throws
    /// InvalidCastException. The static sizing properties are not instance state, so they are not
    /// serialized with a node.
    /// </summary>
    [Serializable]
    public class PagodaTreeNode : TreeNode
    {
        /// <summary>
        /// Width of one name column box; used as the drawing rectangle width, as the horizontal
        /// centre offset (WIDTH / 2) for connector lines, and as the base of every width
        /// calculation.
        /// </summary>
        public static int WIDTH { get; set; }

        /// <summary>
        /// Diameter of the circle drawn above each node's name; connector lines stop this far (plus
        /// 5 for children) above the node's Y so they end at the circle.
        /// </summary>
        public static Int32 HeadCircleWidth { get; set; }


        /// <summary>
        /// Side of the square rectangle for the page number at the bottom of a name column;
        /// DrawText also raises the CJCJ rectangle by this amount so the two do not overlap.
        /// </summary>
        public static Int32 PageCircleWidth { get; set; }

        /// <summary>
        /// Height of a name box; lines to children leave from NodeY + HEIGHT (detail view) and the
        /// page number sits at its bottom edge.
        /// </summary>
        public static Int32 HEIGHT { get; set; }

        /// <summary>
        /// Horizontal gap between sibling subtrees in getChildsWidth and getChildsWidthForDetail,
        /// and between spouse columns in LayoutMeAndSpouses and getSelfWidth.
        /// </summary>
        public static Int32 XSPACE { get; set; }

        /// <summary>
        /// Vertical gap between ranks; the horizontal bus to the children is drawn at half of it
        /// below the parent's box.
        /// </summary>
        public static Int32 YSPACE { get; set; }

        /// <summary>
        /// Static, so the last Getindex call on any node sets it for all nodes.
        /// </summary>
        public static Int32 Startindex { get; set; }
        /// <summary>
        /// Extra width added by getSelfWidth to this node's own width; only ClearAlld resets it.
        /// </summary>
        public float dWidth { get; set; }

        /// <summary>
        /// Gap between descriptor columns when the detail tree type value is 0; also used for every
        /// type by getSelfWidthForDetail.
        /// </summary>
        public static int XSPACE_Detail = 2;
        /// <summary>
        /// Gap between descriptor columns for any other detail tree type, and the spacing unit in
        /// GetSushiDetailWidth.
        /// </summary>
        public static int XSPACE_Detail_Sushi = 4;



        /// <summary>
        /// X of the column holding the CJCJ text; set by LayoutMeAndSpouses and read by DrawText.
        /// </summary>
        public float CJYJX { get; set; }
        /// <summary>
        /// A new node has empty child and spouse lists and zero cached widths, so its first width
        /// request computes from scratch.
        /// </summary>
        public PagodaTreeNode()
        {
            this.Childs = new List<TreeNode>();
            this.Spouses = new List<TreeNode>();
            totalWidthIncludeChilds = 0;
            totalWidthIncludeChilds = 0;
            this.dWidth = 0;
        }

        /// <summary>
        /// Memoized result of caculateShouldHaveWidth; 0 means not computed yet, so a width that
        /// really is 0 is recomputed on every call.
        /// </summary>
        private float totalWidthIncludeChilds = 0.0f;

        public float TotalWidthIncludeChilds
        {
            get
            {
                return totalWidthIncludeChilds;
            }
        }

        private float totalHeightIncludeChilds = 0.0f;

        private bool ranked = false;

        public float TotalHeightIncludeChilds
        {
            get
            {
                return totalHeightIncludeChilds;
            }
        }
        /// <summary>
        /// Width a subtree needs: the larger of the node's own width and the sum of its children's
        /// widths plus XSPACE gaps. Example: own width 60, children 50 and 40, XSPACE 10 gives 50 +
        /// 40 + 10 = 100, so the result is 100. The recursion also caches the width of every
        /// descendant, so after changing dWidth, spouses, CJCJ or the static sizes, call
        /// ClearWidths or ClearAlld first or stale values come back.
        /// </summary>
        public float caculateShouldHaveWidth(FTConfig config)
        {
            // Any positive cached value is returned without looking at children, even if they have
            // changed since.
            if (totalWidthIncludeChilds > 0)
            {
                return totalWidthIncludeChilds;
            }
            else
            {
                // A leaf needs only its own width.
                if (Childs.Count == 0)
                {
                    totalWidthIncludeChilds = this.getSelfWidth(config);
                }
                else
                {
                    float self = this.getSelfWidth(config);
                    // Includes XSPACE between each pair of neighbouring children.
                    float childsWidth = getChildsWidth(Childs,config);

                    if (childsWidth > self)
                    {
                        totalWidthIncludeChilds = childsWidth;
                    }
                    else
                    {
                        totalWidthIncludeChilds = self;
                    }
                 
                }

                return totalWidthIncludeChilds;
            }
        }


        /// <summary>
        /// Resets only the pagoda width cache for this subtree; the detail cache and the extra
        /// widths dWidth, dDetailWidth and dDecriptorWidth are kept.
        /// </summary>
        public void ClearWidths()
        {
            this.totalWidthIncludeChilds = 0;
            foreach (PagodaTreeNode child in Childs)
            {
                child.ClearWidths();
            }
        }
         /// <summary>
         /// Memoized result of caculateShouldHaveWidthForDetail, with 0 meaning not computed.
         /// </summary>
         private float totalWidthForDetail = 0.0f;
        public float TotalWidthForDetail
        {
            get
            {
                return totalWidthForDetail;
            }
        }
        /// <summary>
        /// Detail-view counterpart of caculateShouldHaveWidth: max of getSelfWidthForDetail and the
        /// children's detail widths plus XSPACE gaps. It reads NodeDescriptors, so
        /// GenerateNodeDescriptions must have run first, and dDecriptorWidth, so a width cached
        /// before LayoutDescriptors does not include its shifts until ClearDetailWidths or
        /// ClearAlld runs.
        /// </summary>
        public float caculateShouldHaveWidthForDetail(FTConfig config)
        {
            if (totalWidthForDetail > 0)
            {
                return totalWidthForDetail;
            }
            else
            {
                if (Childs.Count == 0)
                {
                    totalWidthForDetail = this.getSelfWidthForDetail(config);
                }
                else
                {
                    float self = this.getSelfWidthForDetail(config);
                    float childsWidth = getChildsWidthForDetail(Childs,config);

                    if (childsWidth > self)
                    {
                        totalWidthForDetail = childsWidth;
                    }
                    else
                    {
                        totalWidthForDetail = self;
                    }

                }

                return totalWidthForDetail;
            }
        }


        /// <summary>
        /// Resets only the detail width cache for this subtree, leaving the pagoda cache and extra
        /// widths.
        /// </summary>
        public void ClearDetailWidths()
        {
            this.totalWidthForDetail = 0;
            foreach (PagodaTreeNode child in Childs)
            {
                child.ClearDetailWidths();
            }
        }
        /// <summary>
        /// Resets both width caches and all three extra widths for the whole subtree, so the next
        /// computation starts from base sizes alone.
        /// </summary>
        public void ClearAlld()
        {
            this.totalWidthIncludeChilds = 0;
            this.totalWidthForDetail = 0;
            this.dWidth = 0;
            this.dDetailWidth = 0;
            this.dDecriptorWidth = 0;
            foreach (PagodaTreeNode child in Childs)
            {
                child.ClearAlld();
            }
        }

        /// <summary>
        /// Writes the static Startindex, so the value is shared by all nodes rather than stored on
        /// this one.
        /// </summary>
        public  void Getindex(int pid)
        {
            Startindex = pid;
        }



        /// <summary>
        /// Depth-first search in child order: this node is checked first, then each child's
        /// subtree, and the first match wins. Returns null when no node in the subtree has the Pid;
        /// spouses are not searched. Strings are compared by value.
        /// </summary>
        public PagodaTreeNode FindChildNodeByPid(string  pid)
        {
            if (this.Pid == pid) return this;
            else
            {
                PagodaTreeNode result = null;
                foreach (PagodaTreeNode node in base.Childs)
                {
                    result = node.FindChildNodeByPid(pid);
                    if (result != null) return result;
                }
                return null;
            }
        }
        /// <summary>
        /// X of this node's name column after LayoutMeAndSpouses; DrawText, and DrawLine for both
        /// parent and children, read it, so every node must be laid out before lines are drawn.
        /// </summary>
        private float HeaderX = 0.0f;

        /// <summary>
        /// Y given to a node matched by CollectChildsByRank2; 170 unless changed on this instance.
        /// </summary>
        private float RankUpHeight = 170.0f;

        /// <summary>
        /// Starting from NodeX, moves the name column off a page split if needed, then places the
        /// CJCJ column and, when spouses are drawn, each spouse column. Returns the total extra
        /// width these shifts added. HeaderX and NodeX are both overwritten, so a second call
        /// starts from the shifted X and may shift again.
        /// </summary>
        public float LayoutMeAndSpouses(float treeStartX,float contentWidth, FTConfig config)
        {
            float dxWidth = 0;
            
            // The name font size is the width unit for a name column and the size of each split
            // shift.
            float textSize = (float)config.ViewSetting.PagodaViewSetting.PeopleTextFont.Size;
            float currentX = this.NodeX;
            int widthRemain = 0;
            // Sign multiplier for direction: positions move by -leftOrRight times a size, so with
            // 1 the columns advance toward smaller X.
            int leftOrRight = config.LeftOrRight;
            bool hasSplitByLine;
            // Right orientation measures the split from treeStartX; Left measures it from X alone.
            if (config.ReadingOrientation == ReadingOrientation.Right)
            {
                hasSplitByLine = SplitUtil.HasSplitByLineRightSingle(treeStartX, contentWidth, currentX, textSize);
            }
            else
            { 
                hasSplitByLine = SplitUtil.HasSplitByLineLeftDouble(contentWidth, currentX, textSize);
            }
            // The column is pushed one text size past the split and that size is counted as extra
            // width.
            if (hasSplitByLine)
            {
                currentX = currentX - leftOrRight * textSize;
                dxWidth += textSize;
            }
            this.HeaderX = currentX;
            this.NodeX = currentX;
            
            XFont cjFont = config.ViewSetting.PagodaViewSetting.CJCJTextFont;

            // The CJCJ column sits one CJCJ font size beyond the name column.
            currentX = currentX - leftOrRight * (float)cjFont.Size;
            if (config.ReadingOrientation == ReadingOrientation.Right)
            {
                // Position inside the current page, measured from the tree's start. Example:
                // treeStartX 1000, currentX 390, contentWidth 300 gives 610 % 300 = 10; with a
                // font size of 12, 10 is below 12, so the column moves one more size and 12 is
                // added to dxWidth. Both values are truncated to int, a negative distance gives a
                // negative remainder and no shift, and a contentWidth under 1 becomes 0 and throws
                // DivideByZeroException.
                widthRemain = ((int)(treeStartX - currentX)) % ((int)contentWidth);
            }
            else
            {
                widthRemain = ((int)currentX) % ((int)contentWidth);
            }
           
           // Only a remainder strictly between 0 and one font size counts as straddling a page
           // edge.
           if (widthRemain > 0 && widthRemain < cjFont.Size)

                 {
                currentX = currentX - leftOrRight * (float)cjFont.Size;
                dxWidth += (float)cjFont.Size;
            }
            this.CJYJX = currentX;

            // The first spouse column starts one name-text size beyond the CJCJ column; with
            // DrawSpouse off, spouse NodeX values are not touched.
            if (Style.DrawSpouse)
            {
                if (Spouses.Count > 0)
                {
                    currentX = currentX - leftOrRight * textSize;
                }

            // Right orientation places spouses toward smaller X and Left toward larger X, one
            // WIDTH + XSPACE apart. The split shifts here use plain ±textSize, not leftOrRight.
            foreach (PagodaTreeNode gp in Spouses)
            {
                if (config.ReadingOrientation == ReadingOrientation.Right)
                {
                    bool hasSplit = SplitUtil.HasSplitByLineRightSingle(treeStartX, contentWidth, currentX, textSize);
                   
                    if (hasSplit)
                    {
                        currentX = currentX - textSize;
                        dxWidth += textSize;
                    }

                    gp.NodeX = currentX;


                    currentX = currentX - (WIDTH + XSPACE);
                }
                else
                {
                    bool hasSplit = SplitUtil.HasSplitByLineLeftDouble(contentWidth, currentX, textSize);
                    
                    if (hasSplit)
                    {
                        currentX = currentX + textSize;
                        dxWidth += textSize;
                    }

                    gp.NodeX = currentX;


                    currentX = currentX + (WIDTH + XSPACE);
                }
            }
            } 
            // Extra width from the shifts; zero when no column needed moving.
            return dxWidth;
        }

        /// <summary>
        /// Draws this node's name, its CJCJ text and its spouses' names, then recurses into the
        /// children in order. It needs HeaderX, CJYJX and each spouse's NodeX from
        /// LayoutMeAndSpouses.
        /// </summary>
        public void DrawText(XGraphics gfx, FTConfig config)
        {
            
            XFont peopleTextFont = config.ViewSetting.PagodaViewSetting.PeopleTextFont;

            XFont peopleTextFont4 = Style.Content_Pepole_Text_Font_4;
            XFont spouseTextFont = config.ViewSetting.PagodaViewSetting.SpouseTextFont;
            XFont cjTextFont = config.ViewSetting.PagodaViewSetting.CJCJTextFont;
            XTextFormatter tf = new XTextFormatter(gfx);

            XRect peopleRect = new XRect(HeaderX, NodeY, WIDTH, HEIGHT);
            // FirstName is preferred whenever it is not null, even if it is empty.
            string showText = Name;
            if(FirstName != null)
            showText = FirstName;

            string peopleText = TextUtil.ToPortaitString(showText);
            // Names of up to two characters use the configured people font; longer ones use
            // Style.Content_Pepole_Text_Font_4, so a three-character name switches font.
            if (showText == null || showText.Length <= 2)
            { 
                    tf.DrawString(peopleText, peopleTextFont, XBrushes.Black, peopleRect, XStringFormats.TopLeft);
            }
            else
            { 
            tf.DrawString(peopleText, peopleTextFont4, XBrushes.Black, peopleRect, XStringFormats.TopLeft);
            }

            // One glyph wide and two glyph lines tall, with its bottom PageCircleWidth above the
            // box's bottom, which leaves room for the page number that DrawLine puts there.
            XRect cjcjRect = new XRect(CJYJX, NodeY + HEIGHT - 2 * cjTextFont.Height - PageCircleWidth, cjTextFont.Height, 2 * cjTextFont.Height);
            if (!string.IsNullOrEmpty(CJCJ))
            {
                string cjText = TextUtil.ToPortaitString(CJCJ);
                tf.DrawString(cjText, cjTextFont, XBrushes.Black, cjcjRect, XStringFormats.TopLeft);
            }

            if (Style.DrawSpouse)
            {
                foreach (PagodaTreeNode gq in Spouses)
                {
                    // Spouses reuse the node's rectangle, changing only X, so they share its Y,
                    // size and top-left alignment.
                    peopleRect.X = gq.NodeX;
                    string spouseName = gq.Name;
                    string spouseText = TextUtil.ToPortaitString(spouseName);
                    tf.DrawString(spouseText, spouseTextFont, XBrushes.Black, peopleRect, XStringFormats.TopLeft);

                }
            }
           
            foreach (PagodaTreeNode child in Childs)
            {
                child.DrawText(gfx, config);
            }
        }

        //====================  Detail  ======================

        public int LayoutDescriptors(double treeStartX, double contentWidth, DetailTreeType  detailType,ReadingOrientation orientation, int leftOrRight, FTConfig config)
        {
            // Places each descriptor column, beginning one column to the left of DetailX and
            // stepping by XSpace plus the next column's width. A column that would straddle a page
            // split moves by its own width, and that width is added to the total. The total is
            // stored in dDecriptorWidth, which getSelfWidthForDetail adds, and is also returned.
            int detailDX = 0;
            // Enum value 0 selects XSPACE_Detail (2); any other value selects XSPACE_Detail_Sushi
            // (4). The font on the next line is chosen the same way.
            int XSpace = (int)detailType == 0 ? XSPACE_Detail : XSPACE_Detail_Sushi;

            //将Descriptor的布局动态化
            //1左侧预留空间
            XFont peopleFont = (int)detailType == 0 ? config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont : config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont  ;
            XFont pepoleFont2 = config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;
            
            // The first column is offset by its own width, or by the font height when there are no
            // descriptors.
            double left = peopleFont.Height;
            if (NodeDescriptors.Count > 0) left =  NodeDescriptors[0].Width;
            
            // Example: DetailX 500, leftOrRight 1, XSpace 2, first width 15 gives x = 483.
            double x = this.DetailX - leftOrRight * (XSpace + left);
            
            // In Left orientation the start moves back by one font height.
            if (orientation ==ReadingOrientation.Left) x += peopleFont.Height;
            //2采用贪心算法不停的调整XY坐标
            int width = (int)peopleFont.Size; //所需要的total宽度
            
            // Step width after the current column; the loop replaces it with the next descriptor's
            // width.
            double widthTotal = width;
            
            int i = 0;
            
            foreach (TreeNodeDescriptor n in this.NodeDescriptors)
            {
                width = (int)n.Width;
                // The step after column i uses column i + 1's width. Example: widths 15 and 15
                // from x 483 place the second at 483 - (2 + 15) = 466. On the last column the
                // previous value is kept, because no column follows.
                if (i < NodeDescriptors.Count - 1) widthTotal = NodeDescriptors[i + 1].Width;
                
                bool hasSplitByLine;
                
                if (orientation == ReadingOrientation.Right)
                {
                    // The split test uses this column's width truncated to int.
                    hasSplitByLine = SplitUtil.HasSplitByLineRightSingle(treeStartX, contentWidth, x, width);
                    if (hasSplitByLine)
                    {
                        x = x - leftOrRight * width;
                        detailDX = detailDX + width;
                    }
                }
                else
                {
                    hasSplitByLine = SplitUtil.HasSplitByLineLeftDouble(contentWidth, x, width);
                    if (hasSplitByLine)
                    {
                        x = x - leftOrRight * width;
                        detailDX = detailDX + width;
                    }
                }
                
                // Y is the same for all columns: the top of the detail box plus the configured top
                // gap.
                n.X = x;
                n.Y = this.DetailY + config.ViewSetting.DetailViewSetting.topSpaceForDetailDescriptor;
                
                if (config.ReadingOrientation == ReadingOrientation.Right)
                {
                    x = x - leftOrRight * (XSpace + widthTotal);
                }
                else
                {
                    x = x - leftOrRight * (XSpace + widthTotal);
                }
                i++;
            }
            // Store it for getSelfWidthForDetail; cached detail widths include it only after they
            // are cleared.
            this.dDecriptorWidth = detailDX;
            return detailDX;
        }

        /// <summary>
        /// Returns the X of the last descriptor, or double.MinValue when there are none or the last
        /// entry is null, so a node without columns compares lowest.
        /// </summary>
        public  double GetLastDetailDescriptorX()
        {
            if (NodeDescriptors.Count == 0) return double.MinValue;
            else
            {
                TreeNodeDescriptor descriptor = NodeDescriptors.Last<TreeNodeDescriptor>();
                if (descriptor != null)
                {
                    return descriptor.X;
                }
                else
                {
                    return double.MinValue;
                }
            }
        }

        /// <summary>
        /// Width of a Sushi detail block: one detail-font column plus spacing per descriptor,
        /// counting 2 when there are none, and never less than the name block. Example: font height
        /// 16 and 5 descriptors gives 5 × 20 = 100, which beats 16 + 14 + 4 = 34 for the name and
        /// title. With 1 descriptor, 20 rises to 34. PhotoMode fixes the name block at 70.
        /// </summary>
        public double GetSushiDetailWidth(FTConfig config)
        {

            XFont peopleDetailFont = config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;
            XFont peopleFont = config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;
            XFont sushiTitleFont = config.ViewSetting.DetailViewSetting.SushiTitleTextFont;
            
            int W = peopleDetailFont.Height;
            int count = NodeDescriptors.Count;
            if (count == 0) count = 2;


            double detailWidth = count * (W + XSPACE_Detail_Sushi);
            double peopleTextWidth = peopleFont.Height + sushiTitleFont.Height+ XSPACE_Detail_Sushi;

            if (config.ViewSetting.DetailViewSetting.SushiDetailType == SushiDetailType.PhotoMode)
            {
                peopleTextWidth = 70;
            }
            
            if (detailWidth < peopleTextWidth)

            {
                detailWidth = peopleTextWidth;
                
            }

            return detailWidth;
        }

        
        /// <summary>
        /// Rank last seen by CollectChildsByRank2 on this instance; each node keeps its own,
        /// starting at 0.
        /// </summary>
        private int rankNumber = 0;

        /// <summary>
        /// Extra width added by getSelfWidthForDetail; cleared by ClearAlld.
        /// </summary>
        public double dDetailWidth { get; set; }
        /// <summary>
        /// Total page-split shift from the last LayoutDescriptors call on this node.
        /// </summary>
        public double dDecriptorWidth { get; set; }
        /// <summary>
        /// Fixed downward offset applied to every line and circle drawn by DrawDetailLine.
        /// </summary>
        private double DetailYDx = 20.0;


        /// <summary>
        /// Draws this node's name and descriptor columns for the detail view, then recurses into
        /// the children. The name uses OushiPeopleTextFont at a fifth of DetailHeight below
        /// DetailY, and the columns use OushiPeopleDetailTextFont at a tenth. Descriptor X values
        /// come from LayoutDescriptors.
        /// </summary>
        public void DrawDetailText(XGraphics gfx, FTConfig config)
          {
              XFont peopleDetailFont = config.ViewSetting.DetailViewSetting.OushiPeopleTextFont;
              
              XTextFormatter tf = new XTextFormatter(gfx);
              XRect peopleRect = new XRect(this.DetailX, this.DetailY + this.DetailHeight / 5.0, WIDTH, HEIGHT);
              
              string showText = Name;
              if(FirstName != null)
              showText = FirstName;
              // A name equal to this literal is drawn as a single space.
              if (showText == "某某") showText = " ";
              string peopleText = TextUtil.ToPortaitString(showText);
            try
            {
                tf.DrawString(peopleText, peopleDetailFont, XBrushes.Black, peopleRect, XStringFormats.TopLeft);
            }
            catch (Exception e1)
            {
                throw e1;
            }
              
              XFont peopleFont = config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont; 
              XFont descriptFont = config.ViewSetting.DetailViewSetting.OushiSpouseDetailTextFont;
              
              int eachHeight = peopleFont.Height;
              
              foreach (TreeNodeDescriptor n in NodeDescriptors)
              {
                  // With JiuWu set, a node marked as ending a subtree but not the whole tree
                  // breaks on its first descriptor, so it draws no columns.
                  if (config.ViewSetting.PagodaViewSetting.JiuWu)
                  {
                      if (this.isSubTreeEnd && !this.isWholeTreeEnd)
                      {
                          break;
                      }  
                  }
                  // Column height is the descriptor's Height, which GenerateNodeDescriptions sets
                  // from the rank height.
                  XRect onePeopleRect = new XRect(n.X, this.DetailY + this.DetailHeight / 10.0, peopleFont.Height, n.Height);
                  
                  if (n.isSpouse)
                  {
                      // A spouse's text starts 35 units lower, below the spouse label drawn at the
                      // column top.
                      onePeopleRect = new XRect(n.X, this.DetailY + this.DetailHeight / 10 + 35, descriptFont.Height, HEIGHT);
                  }
                  
                  string oneText = TextUtil.ToPortaitString(n.Content);
                  
                  if (n.isSpouse)
                  {
                      // The spouse label goes at the column top in the detail font, with the text
                      // beneath in the spouse font.
                      XRect spouseRect = new XRect(n.X, this.DetailY + this.DetailHeight / 10.0, descriptFont.Height, HEIGHT);
                      string spouseName = TextUtil.ToPortaitString(n.SpouseName);
                      
                      tf.DrawString(spouseName, peopleFont, XBrushes.Black, spouseRect, XStringFormats.TopLeft);
                      tf.DrawString(oneText, descriptFont, XBrushes.Black, onePeopleRect, XStringFormats.TopLeft);
                  }
                  else
                  {
                      try
                      {
                        tf.DrawString(oneText, peopleFont, XBrushes.Black, onePeopleRect, XStringFormats.TopLeft);
                      }
                      catch (Exception e2)
                      {
                          
                          throw e2;
                      }
                  }
                  
              }
              
              foreach (PagodaTreeNode child in this.Childs)
              {
                  child.DrawDetailText(gfx, config);
              }
          }
          
          /// <summary>
          /// Sushi-style drawing of one node: the name one font height left of DetailX at peopleY,
          /// then each descriptor column from detailY down. It does not visit children, so every
          /// node needs its own call. In Right orientation columns use the X from
          /// LayoutDescriptors; in Left they start one name font height left of DetailX and move 25
          /// units right each time.
          /// </summary>
          public void DrawSushiDetailText(XGraphics gfx, double treeStartX, double contentWidth ,double peopleY, double detailY, FTConfig config)
          {
              
              
              XFont peopleFont = config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;
              XFont peopleDetailFont = config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont;
              XFont sushiTitleFont = config.ViewSetting.DetailViewSetting.SushiTitleTextFont;

            XTextFormatter tf = new XTextFormatter(gfx);
              
              XRect peopleRect = new XRect(this.DetailX - peopleFont.Height, peopleY, WIDTH, HEIGHT);
              string showText = Name;
              // FirstName is trimmed before use; Name is used as it is.
              if (FirstName != null)
                  showText = FirstName.Trim();
              if (showText == "某某") showText = " ";

            //处理两字名
            if (showText.Length == 2)
            {
                // A two-character name gets a space between its characters, for example "AB"
                // becomes "A B".
                string f1 = showText.Substring(0, 1);
                string f2 = showText.Substring(1, 1);
                showText =  f1 + " " + f2;
            }
            //处理两字名,结束

            string  peopleText = TextUtil.ToPortaitString(showText);
            tf.DrawString(peopleText, peopleFont, XBrushes.Black, peopleRect, XStringFormats.TopLeft);
              
              // Detail font height, used as the column width and the first column offset.
              int idy = peopleDetailFont.Height;
              double resumex = this.DetailX - idy;
              double leftX = this.DetailX - peopleFont.Height;
              // The top gap is added once here, so all columns start at the same Y below it.
              detailY += config.ViewSetting.DetailViewSetting.topSpaceForDetailDescriptor;
              int i = 0;
              foreach (TreeNodeDescriptor n in NodeDescriptors)
              {

                  resumex = n.X;
                  if (config.ReadingOrientation == ReadingOrientation.Left)
                  {
                      resumex = leftX;
                      leftX = leftX + 25;
                  }


                  // Column rectangle: one detail glyph wide and DetailHeight tall.
                  XRect onePeopleRect = new XRect(resumex, detailY, peopleDetailFont.Height, DetailHeight);
                  
                  // Spouse label rectangle: one name font height right of the column, three title
                  // heights above detailY and two title heights tall.
                  XRect oneSpouseRect = new XRect(resumex + peopleFont.Height, detailY - 3.0f * sushiTitleFont.Height, n.Width , sushiTitleFont.Height * 2.0f);
                  
                  // Spans the name row from peopleY to detailY, so a spouse's title lines up with
                  // the person's name.
                  XRect peoplecrect = new XRect(resumex, peopleY, n.Width, detailY - peopleY);
                  //判断是否出现跨越页的情况
                  float tk = (float)resumex -  (XSPACE_Detail_Sushi / 2.0f);
                  int remain = ((int)(treeStartX - tk)) % ((int)contentWidth);
                  bool iscrossline = false;
                  if (remain > 0 && (remain < idy || (contentWidth - remain) < idy))
                  {
                      iscrossline = true;
                  }
                  
                  
                  string oneText = TextUtil.ToPortaitString(n.Content);
                  string spouseName = TextUtil.ToPortaitString(n.Content);
                  try
                  {
                      XSize sis = gfx.MeasureString(oneText, peopleDetailFont);
                      tf.DrawString(oneText, peopleDetailFont, XBrushes.Black, onePeopleRect, XStringFormats.TopLeft);
                  }
                  catch (Exception e3)
                  {
                      throw e3;
                  }
                  
                  // A spouse's first column also gets its title in the name row and its label
                  // above the column.
                  if (n.isSpouse)
                  {
                      spouseName = TextUtil.ToPortaitString(n.SpouseName);
                      string spouseTitle = TextUtil.ToPortaitString(n.SpouseTitle);
                      tf.DrawString(spouseTitle, peopleFont, XBrushes.Black, peoplecrect);
                      tf.DrawString(spouseName, sushiTitleFont, XBrushes.Black, oneSpouseRect);
                  }
                  
                  
                  resumex = resumex - (XSPACE_Detail_Sushi + n.Width);
                  i++;
              }
          }
          
          /// <summary>
          /// Draws the detail-view connectors. The root gets a stub from half YSPACE above it down
          /// to its circle. A node with children gets a drop to a horizontal bus at DetailY +
          /// HEIGHT + YSPACE / 2 + DetailYDx + 10, the bus itself, and a line down to each child's
          /// circle. It then recurses, so every node's lines are drawn by its parent and by itself.
          /// </summary>
          public void DrawDetailLine(XGraphics gfx, FTConfig config)
          {
              
              XTextFormatter tf = new XTextFormatter(gfx);
              
              XPen linePen = config.ViewSetting.DetailViewSetting.OushiBranchLinePen;
              XPen linePen2 = new XPen(XColors.Black, 0.5);
              linePen.LineCap = XLineCap.Round;
              linePen.LineJoin = XLineJoin.Bevel;
              
              // Only a node without Parent draws its own incoming stub and circle; the parent's
              // loop below draws every other node's circle.
              if (this.Parent == null)
              {
                  XPoint[] fromCollect = new XPoint[]
                  {
                      new XPoint(this.DetailX + WIDTH / 2, this.DetailY - YSPACE / 2 + DetailYDx),
                      new XPoint(this.DetailX + WIDTH / 2, this.DetailY - HeadCircleWidth + DetailYDx)
                  };
                  gfx.DrawLines(linePen, fromCollect);
                  // SolidPeopleCircle gives everyone an outlined circle; otherwise Gender.Mail
                  // nodes get a red filled circle and all others an outline.
                  if (config.ViewSetting.PagodaViewSetting.SolidPeopleCircle)
                  {
                      gfx.DrawEllipse( linePen,
                          this.DetailX + WIDTH / 2 - HeadCircleWidth / 2, this.DetailY - HeadCircleWidth + DetailYDx,
                          HeadCircleWidth, HeadCircleWidth);
                  }
                  else
                  {
                      if (this.Sex == Gender.Mail)
                      {
                          gfx.DrawEllipse(XBrushes.Red, 
                              this.DetailX + WIDTH / 2 - HeadCircleWidth / 2, this.DetailY - HeadCircleWidth + DetailYDx,
                              HeadCircleWidth, HeadCircleWidth);
                      }
                      else
                      {
                          gfx.DrawEllipse( linePen,
                              this.DetailX + WIDTH / 2 - HeadCircleWidth / 2, this.DetailY - HeadCircleWidth + DetailYDx,
                              HeadCircleWidth, HeadCircleWidth);
                      }
                  }
              }
              
              
              if (this.Childs.Count > 0)
              {
                  // Vertical line from the bottom of the box, plus DetailYDx, to the bus height.
                  XPoint[] toCollect = new XPoint[]
                  {
                      new XPoint(this.DetailX + WIDTH / 2, this.DetailY + HEIGHT + DetailYDx),
                      new XPoint(this.DetailX + WIDTH / 2, this.DetailY + HEIGHT + YSPACE / 2 + DetailYDx +10)
                  };
                  gfx.DrawLines( linePen, toCollect);
              }
              
              
              foreach (PagodaTreeNode child in Childs)
              {
                  // Each child's line ends at its circle, which sits 5 units higher than the
                  // root's.
                  XPoint[] toChildCollect = new XPoint[]
                  {
                      new XPoint(child.DetailX + WIDTH / 2, this.DetailY + HEIGHT + YSPACE / 2 + DetailYDx +10),
                      new XPoint(child.DetailX + WIDTH / 2, child.DetailY - HeadCircleWidth - 5 + DetailYDx)
                  };
                  gfx.DrawLines( linePen, toChildCollect);
                  
                  
                  if (config.ViewSetting.PagodaViewSetting.SolidPeopleCircle)
                  {
                      gfx.DrawEllipse(linePen,
                          child.DetailX + WIDTH / 2 - HeadCircleWidth / 2, child.DetailY - HeadCircleWidth - 5 + DetailYDx,
                          HeadCircleWidth, HeadCircleWidth);
                  }
                  else
                  {
                      if (child.Sex == Gender.Mail)
                      {
                          gfx.DrawEllipse( XBrushes.Red,
                              child.DetailX + WIDTH / 2 - HeadCircleWidth / 2, child.DetailY - HeadCircleWidth - 5 + DetailYDx,
                              HeadCircleWidth, HeadCircleWidth);
                      }
                      else
                      {
                          gfx.DrawEllipse( linePen,
                              child.DetailX + WIDTH / 2 - HeadCircleWidth / 2, child.DetailY - HeadCircleWidth -  5 + DetailYDx,
                              HeadCircleWidth, HeadCircleWidth);
                      }
                  }
              }

            // The bus runs from this node's centre to the last child's centre.
            if (Childs.Count >= 1)
            {
                PagodaTreeNode firstCHild = Childs.First() as PagodaTreeNode;
                PagodaTreeNode lastChild = Childs.Last() as PagodaTreeNode;
                XPoint[] childBeanPoint = new XPoint[]
                {
                    new XPoint(this.DetailX + WIDTH / 2, this.DetailY + HEIGHT + YSPACE / 2 + DetailYDx +10),
                    new XPoint(lastChild.DetailX + WIDTH / 2, this.DetailY + HEIGHT + YSPACE / 2 + DetailYDx+10)
                    
                };
                gfx.DrawLines(linePen, childBeanPoint);
            }
              
              
            foreach (PagodaTreeNode child in Childs)
            {
                child.DrawDetailLine(gfx, config);
            }
        }



        //==================== //Detail  ======================



        public void DrawLine(XGraphics gfx, FTConfig config)
        {
            // Draws the pagoda-view connectors and page number for this node, then recurses. The
            // pen is built on each call from PeopleTextColor at width 1. It reads HeaderX for this
            // node and its children, so LayoutMeAndSpouses must have run on the whole subtree, and
            // DetailPageIndex, which ComputePageIndex sets.
            XTextFormatter tf = new XTextFormatter(gfx);
            XFont pageFont = config.ViewSetting.PagodaViewSetting.AtPageFont;
            
            XPen linePen = new XPen(config.ViewSetting.PagodaViewSetting.PeopleTextColor.ToXColor(), 1.0);
            XPen linePen2 = new XPen(XColors.Black, 0.5);
            linePen.LineCap = XLineCap.Round;
            // The root draws its own stub and circle; other circles are drawn from the parent's
            // child loop.
            if (this.Parent == null)
            {
                XPoint[] fromCollect = new XPoint[]
                {
                    new XPoint(this.HeaderX + WIDTH / 2, this.NodeY - YSPACE / 2),
                    new XPoint(this.HeaderX + WIDTH / 2, this.NodeY - HeadCircleWidth)
                };
                gfx.DrawLines(linePen, fromCollect);
                if (config.ViewSetting.PagodaViewSetting.SolidPeopleCircle)
                {
                    gfx.DrawEllipse( linePen,
                        this.HeaderX + WIDTH / 2 - HeadCircleWidth / 2, this.NodeY - HeadCircleWidth,
                        HeadCircleWidth, HeadCircleWidth);
                }
                else
                {
                    if (this.Sex == Gender.Mail)
                    {
                        gfx.DrawEllipse(XBrushes.Red, 
                            this.HeaderX + WIDTH / 2 - HeadCircleWidth / 2, this.NodeY - HeadCircleWidth,
                            HeadCircleWidth, HeadCircleWidth);
                    }
                    else
                    {
                        gfx.DrawEllipse( linePen,
                            this.HeaderX + WIDTH / 2 - HeadCircleWidth / 2, this.NodeY - HeadCircleWidth,
                            HeadCircleWidth, HeadCircleWidth);
                    }
                }
            }
            
            
            // The drop line starts at the middle of the box plus one circle width, not at its
            // bottom.
            if (this.Childs.Count > 0)
            {
                XPoint[] toCollect = new XPoint[]
                {
                    new XPoint(this.HeaderX + WIDTH / 2, this.NodeY + HEIGHT / 2 + HeadCircleWidth),
                    new XPoint(this.HeaderX + WIDTH / 2, this.NodeY + HEIGHT + YSPACE / 2)
                };
                gfx.DrawLines(linePen, toCollect);
            }
            
            
            // Each child gets a line from the bus to 5 units above its circle, with the circle
            // rules the same as for the root.
            foreach (PagodaTreeNode child in Childs)
            {
                XPoint[] toChildCollect = new XPoint[]
                {
                    new XPoint(child.HeaderX + WIDTH / 2, this.NodeY + HEIGHT + YSPACE / 2),
                    new XPoint(child.HeaderX + WIDTH / 2, child.NodeY - HeadCircleWidth - 5)
                };
                gfx.DrawLines(linePen, toChildCollect);
                
                if (config.ViewSetting.PagodaViewSetting.SolidPeopleCircle)
                {
                    gfx.DrawEllipse(linePen,
                        child.HeaderX + WIDTH / 2 - HeadCircleWidth / 2, child.NodeY - HeadCircleWidth - 5,
                        HeadCircleWidth, HeadCircleWidth);
                }
                else
                {
                    if (child.Sex == Gender.Mail)
                    {
                        gfx.DrawEllipse(XBrushes.Red,
                            child.HeaderX + WIDTH / 2 - HeadCircleWidth / 2, child.NodeY - HeadCircleWidth - 5,
                            HeadCircleWidth, HeadCircleWidth);
                    }
                    else
                    {
                        gfx.DrawEllipse( linePen,
                            child.HeaderX + WIDTH / 2 - HeadCircleWidth / 2, child.NodeY - HeadCircleWidth - 5,
                            HeadCircleWidth, HeadCircleWidth);
                    }
                }
            }
            if (Childs.Count >= 1)
            {
                PagodaTreeNode firstCHild = Childs.First() as PagodaTreeNode;
                PagodaTreeNode lastChild = Childs.Last() as PagodaTreeNode;
                
                // Polyline from the first child to the last child and back to the parent's centre,
                // so the bus also reaches a parent outside the children's span.
                XPoint[] childBeanPoint = new XPoint[]
                {
                    new XPoint(firstCHild.HeaderX + WIDTH / 2,  this.NodeY + HEIGHT + YSPACE / 2),
                    new XPoint(lastChild.HeaderX + WIDTH / 2, this.NodeY + HEIGHT + YSPACE / 2),
                    new XPoint(this.HeaderX + WIDTH / 2, this.NodeY + HEIGHT + YSPACE / 2)
                };
                gfx.DrawLines(linePen, childBeanPoint);

                
            }
            
            // Page number square at the bottom-left of the name column.
            XRect pageRect = new XRect(this.HeaderX, this.NodeY + HEIGHT - PageCircleWidth, PageCircleWidth, PageCircleWidth);
            
            
            // True when BookType is FullTreeRight, FullTreeOrientation or FullTreeCenter; those
            // types move the number down half a PageCircleWidth.
            if (!(config.BookType != FTBookType.FullTreeRight && config.BookType != FTBookType.FullTreeOrientation) || config.BookType == FTBookType.FullTreeCenter)
            {
                pageRect.X = pageRect.X + 0;
                
                pageRect.Y =pageRect.Y + PageCircleWidth *1/2f;
            }

            // DetailPageIndex alone, or "volume-index" when ShowVolNumber is set, for example
            // volume 3 and page 12 give "3-12"; Style.DrawPageNum off empties it.
            string pageNumber = string.Format("{0}", this.DetailPageIndex);
            if (config.ShowVolNumber) pageNumber = string.Format("{0}-{1}", config.VolNumber, this.DetailPageIndex );
            if (!Style.DrawPageNum) pageNumber = String.Empty;

            // Gender.Femail nodes show this fixed literal instead of a page number, even when
            // DrawPageNum is off.
            if (Sex == Gender.Femail)
            {
                pageNumber = "(女)";
            }
            
            // Nothing is drawn for an empty string.
            if (pageNumber.Length > 0) tf.DrawString(pageNumber, pageFont, XBrushes.Red, pageRect, XStringFormats.TopLeft);
            
            // Children draw after the parent, so their lines and circles paint over the parent's.
            foreach (PagodaTreeNode child in Childs) child.DrawLine(gfx, config);
        }

        /// <summary>
        /// Sum of the children's subtree widths plus XSPACE between each pair. Example: three
        /// children of 40 with XSPACE 10 give 120 + 20 = 140. A child that is not a PagodaTreeNode
        /// becomes null here and throws NullReferenceException.
        /// </summary>
        private float getChildsWidth(List<TreeNode> childGroup, FTConfig config)
        {
            float result = 0;
            int count = childGroup.Count();
            
            for (int i = 0; i < count; i++)
            {
                PagodaTreeNode child = childGroup[i] as PagodaTreeNode;
                result += child.caculateShouldHaveWidth(config);
                
            }
            result += XSPACE * ((count - 1));
            return result;
        }

        /// <summary>
        /// Same sum for the detail view, using each child's memoized detail width and the same
        /// XSPACE.
        /// </summary>
        private float getChildsWidthForDetail(List<TreeNode> childGroup, FTConfig config)
        {
            float result = 0;
            int count = childGroup.Count();
            
            for (int i = 0; i < count; i++)
            {
                PagodaTreeNode child = childGroup[i] as PagodaTreeNode;
                result += child.caculateShouldHaveWidthForDetail(config);
                
            }
            result += XSPACE * ((count - 1));
            return result;
        }
        /// <summary>
        /// Own width of a node in the pagoda view. With spouses drawn it is 2 CJCJ font heights +
        /// WIDTH + dWidth + one WIDTH + XSPACE per spouse, plus the CJCJ font size when CJCJ is
        /// set. Example: heights 14, size 12, WIDTH 20, one spouse, XSPACE 10: 28 + 20 + 30 + 12 =
        /// 90. Without spouses, the detail font height replaces the two CJCJ heights and spouses
        /// add nothing.
        /// </summary>
        public float getSelfWidth(FTConfig config)
        {
            float dxWidth = 0;//额外加上的宽度

            XFont cjFont = config.ViewSetting.PagodaViewSetting.CJCJTextFont;

            XFont peopleTextFont = config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont;

            if (!string.IsNullOrEmpty(CJCJ))
            {
                dxWidth = (float)cjFont.Size;
            }

            if (Style.DrawSpouse)
            {
                return 2 * (cjFont.Height) + WIDTH + dWidth + this.Spouses.Count * (WIDTH + XSPACE) + dxWidth;
            }
            else
            {
                return peopleTextFont.Height + WIDTH + dWidth + dxWidth;
            }
        }

        /// <summary>
        /// One column for the name plus one per descriptor, each a font height plus XSPACE_Detail
        /// wide, then the two extra widths. Example: WIDTH 20, 3 descriptors, font height 15: 20 +
        /// 4 × 17 = 88 before extras.
        /// </summary>
        public float getSelfWidthForDetail(FTConfig config)
        {

            XFont pFont = config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont;
            float width = WIDTH +  (NodeDescriptors.Count + 1) * (pFont.Height + XSPACE_Detail);
            
            
            width = width + (float)dDetailWidth  + (float)dDecriptorWidth;
            return width;
        }


        //==============  分页
        public void CollectChildsByRank(int rank, List<PagodaTreeNode> container)
        {
            // Adds each node of the given rank in depth-first pre-order, this node before its
            // descendants. The container is not cleared, so repeated calls add duplicates.
            if (this.Rank == rank)
            {
                container.Add(this);
            }
            
            foreach (PagodaTreeNode child in Childs)
            {
                child.CollectChildsByRank(rank, container);
            }
        }
        
        /// <summary>
        /// Collects nodes of the given rank as CollectChildsByRank does, but also assigns NodeY and
        /// DetailHeight down the subtree. Each visit first zeroes this node's DetailHeight; a
        /// matched node takes RankUpHeight as its NodeY. Each child starts at its parent's NodeY,
        /// after which the height rule below sets the child's DetailHeight. The previous sibling's
        /// DetailHeight feeds the next sibling's position.
        /// </summary>
        public void CollectChildsByRank2(int rank, List<PagodaTreeNode> container)
        {

            this.DetailHeight = 0;
            if (this.Rank == rank)
            {
                container.Add(this);
                float MaCedge = 0;                        
                if (rank != rankNumber)
                {
                    this.NodeY = this.RankUpHeight;
                }
                else
                {
                    this.RankUpHeight = this.RankUpHeight + (float) MaCedge;
                    this.NodeY = this.RankUpHeight;

                }
                MaCedge = (float)this.DetailHeight;
                rankNumber = rank;
            }

            // Tracks the previously visited sibling; the fresh node gives the first child a
            // DetailHeight of 0 to add.
            PagodaTreeNode t1 = new PagodaTreeNode();
                        
            foreach (PagodaTreeNode child in Childs)
            {
                // This marker is set before recursion and tested after it, so the height rule
                // below runs for every child visited. The child's own note is put back after it.
                string note1 = child.Note1;
                child.Note1 = "扫描过";

                if (child.Childs.Count > 1)
                {
                    if (child.Rank == rankNumber)
                    {
                        // A child with several children at the rank last recorded here starts
                        // below the previous sibling, for example parent NodeY 170 plus sibling
                        // DetailHeight 240 gives 410.
                        child.NodeY = child.Parent.NodeY + (float)t1.DetailHeight;
                    }
                    else
                    {
                        child.NodeY = child.Parent.NodeY;
                    }
                }
                else
                {
                    child.NodeY = child.Parent.NodeY;
                }
                child.CollectChildsByRank2(rank, container);
                                
                if (child.Note1 == "扫描过")
                {
                    // 70 per grandchild, with at least 70, added to the child's own NodeY.
                    // Example: NodeY 170 and 3 children give 170 + 210 = 380.
                    float ccount = child.Childs.Count;
                    float ggg = 70f;
                                    
                                    
                    if (ccount > 1)
                    {
                        ggg = ccount * 70;
                    }
                                    
                    child.DetailHeight = child.NodeY + ggg;
                }
                child.Note1 = note1;
                t1 = child;
                // The next sibling's rank test compares against this child's rank.
                rankNumber = child.Rank;
            }
        }

        /// <summary>
        /// Left X of this node's detail block; the start point for LayoutDescriptors and the centre
        /// reference for detail lines.
        /// </summary>
        public double DetailX { get; set; }

        /// <summary>
        /// Top of this node's detail block; descriptor Y and detail line positions are offsets from
        /// it.
        /// </summary>
        public double DetailY { get; set; }

        public double DetailWidth { get; set; }

        /// <summary>
        /// Height of the detail block used by the drawing offsets; CollectChildsByRank2 also zeroes
        /// and rewrites it.
        /// </summary>
        public double DetailHeight { get; set; }

        /// <summary>
        /// Turns horizontal positions into page numbers and recurses into every child. In Right
        /// orientation the distance from startx to NodeX gives TreePageIndex as floor(distance /
        /// pageWidth) + 1, and the distance to DetailX gives DetailPageIndex with PdfStartPage
        /// added instead of 1. Example: startx 2000, DetailX 1350, pageWidth 600, PdfStartPage 5:
        /// 650 / 600 truncates to 1, giving page 6.
        /// </summary>
        public void ComputePageIndex(double startx, int pageWidth, ReadingOrientation orientation,int PdfStartPage)
        {
            
            double totalpageWidth = 0;
            double totalpageWidth2 = 0;
            
            if (orientation == ReadingOrientation.Right)
            {
                totalpageWidth = startx - NodeX;
                totalpageWidth2 = startx - DetailX;
            }
            else
            {
                totalpageWidth = NodeX - totalpageWidth;
                totalpageWidth2 = startx + DetailX;
            }
            
            // The int cast truncates toward zero, so any distance from -599 to 599 falls on the
            // first page.
            int tempPage = (int)(totalpageWidth / pageWidth);
            
            this.TreePageIndex = tempPage + 1;
            
            tempPage = (int)(totalpageWidth2 / pageWidth);
            
            this.DetailPageIndex = tempPage + PdfStartPage;//初始页码
            
            
            foreach (PagodaTreeNode child in Childs)
            {
                child.ComputePageIndex(startx, pageWidth, orientation,PdfStartPage);
            }
        }

        /// <summary>
        /// Replaces NodeDescriptors with columns built from Resume, Note1, Note2 and Buried, cut by
        /// GenerateNodeDescripterByString. When the flag for the current detail type is on, each
        /// spouse's columns follow. Oushi adds spouse name columns marked isSpouse with a label;
        /// both types add resume columns, and Sushi turns the first into a widened spouse header.
        /// Spouse notes come last. It then recurses into every child.
        /// </summary>
        public void GenerateNodeDescriptions(float fontHeight, float rankHeight, FTConfig config)
        {
            XFont sDessFont = config.ViewSetting.DetailViewSetting.SushiPeopleTextFont;
            XFont sushiTitleFont = config.ViewSetting.DetailViewSetting.SushiTitleTextFont;
            
            List<TreeNodeDescriptor> r1 = new List<TreeNodeDescriptor>();
            
            List<string> allmuti = new List<string>() { Resume, Note1, Note2, Buried };
            //提取文字
            List<string> allPeople = TextUtil.MutilStringToSplitedTexts(allmuti);
            
            // The descriptor column height excludes the top gap that LayoutDescriptors adds to
            // each descriptor's Y. Children get the full height, as each takes the gap off itself.
            float fullRankHeight = rankHeight;
            rankHeight = rankHeight - config.ViewSetting.DetailViewSetting.topSpaceForDetailDescriptor;

            foreach (string s1 in allPeople)
            {
                List<TreeNodeDescriptor> l1 = GenerateNodeDescripterByString(s1, rankHeight, fontHeight);
                
                r1.AddRange(l1);
            }
            
            if ((config.DetailTreeType == DetailTreeType.Oushi && config.ViewSetting.DetailViewSetting.OushiDrawSpouseDetail)
                || (config.DetailTreeType == DetailTreeType.Sushi && config.ViewSetting.DetailViewSetting.SushiDrawSpouseDetail))
            {
                foreach (TreeNode spouse in Spouses)
                {
                    string sName = spouse.Name;
                    string resume = spouse.Resume;
                    
                    // A null or empty resume becomes one space before splitting; if that reaches
                    // GenerateNodeDescripterByString it yields a one-character column, giving the
                    // Sushi spouse header a column to mark.
                    if (string.IsNullOrEmpty(resume)) resume = " ";
                    
                    if (config.DetailTreeType == DetailTreeType.Oushi)
                    {
                        // Spouse name columns are cut by the Sushi people font height, not the
                        // fontHeight argument.
                        List<TreeNodeDescriptor> l = GenerateNodeDescripterByString(sName, rankHeight, sDessFont.Height);
                        
                        foreach (TreeNodeDescriptor nd in l)
                        {
                            nd.isSpouse = true;
                            nd.SpouseName = GetSpouseAName(spouse, config);
                        }
                        
                        r1.AddRange(l);
                    }
                    
                    int i = 0;
                    //简历拆字
                    string[] splitedResume = TextUtil.ToSplitedTexts(resume);
                    TreeNodeDescriptor firstSpouseDes = null;
                    foreach (string resumeString in splitedResume)
                    {
                        List<TreeNodeDescriptor> l1 = GenerateNodeDescripterByString(resumeString, rankHeight, fontHeight);
                        
                        // Only the first column from the resume can become the Sushi spouse
                        // header.
                        if (i == 0 && l1.Count > 0)
                        {
                            firstSpouseDes = l1[0];
                        }
                        
                        r1.AddRange(l1);
                        i++;
                    }
                    //简历拆字 结束
                    if (firstSpouseDes != null && config.DetailTreeType == DetailTreeType.Sushi)
                    {
                        firstSpouseDes.isSpouse = true;
                        firstSpouseDes.SpouseName = GetSpouseAName(spouse, config);
                        // Widened to hold both the name and the title, for example 16 + 14 = 30.
                        firstSpouseDes.Width = sDessFont.Height + sushiTitleFont.Height;
                        firstSpouseDes.SpouseTitle = spouse.Name;
                    }
                    List<string> allmutis1 = new List<string>() { spouse.Note1, spouse.Note2, spouse.Buried };
                    //提取文字
                    List<string> spouseAllPeople = TextUtil.MutilStringToSplitedTexts(allmutis1);
                    foreach (string s1 in spouseAllPeople)
                    {
                        List<TreeNodeDescriptor> l1 = GenerateNodeDescripterByString(s1, rankHeight, fontHeight);
                        
                        r1.AddRange(l1);
                    }
                }
            }




            NodeDescriptors = r1;
            
            foreach (PagodaTreeNode child in Childs)
            {
                child.GenerateNodeDescriptions(fontHeight, fullRankHeight, config);
            }
            


        }

        /// <summary>
        /// Label for a spouse. The spouse's own sort number is used, falling back to its position
        /// in Spouses when negative. With more than one spouse the label comes from
        /// DomainSetting.GetSpouseName for that index; a single spouse always gets this fixed
        /// literal.
        /// </summary>
        private string GetSpouseAName(TreeNode spouse, FTConfig config)
        {
            string Name;
            int index = spouse.GetIntSort();
            if (index < 0)
            {
                index = this.Spouses.IndexOf(spouse);
            }
            if (this.Spouses.Count > 1)
            {
                Name = config.DomainSetting.GetSpouseName(index);
            }
            else
            {
                Name = "配";
            }
            return Name;
        }

        /// <summary>
        /// Cuts a string into columns of at most the characters that fit in rankHeight, each
        /// fontHeight wide and rankHeight tall. An empty string gives no columns.
        /// </summary>
        private List<TreeNodeDescriptor> GenerateNodeDescripterByString(string str, float rankHeight, float fontHeight)
        {
            try
            {
                List<TreeNodeDescriptor> result = new List<TreeNodeDescriptor>();
                
                // Characters per column is the rank height divided by one glyph height, e.g. 170 /
                // 17 = 10; a rank lower than one glyph still holds one character per column.
                int total = Math.Max(1, (int)(rankHeight / fontHeight));
                // Example with 10 per column: a 12-character string gives one column of 10 and one
                // of 2; exactly 10 characters give a single column through the else branch.
                for (int i = 0; i < str.Length; i += total)
                {
                    string temp = String.Empty;
                    if (i + total < str.Length)
                    {
                        temp = str.Substring(i, total);
                    }
                    else
                    {
                        temp = str.Substring(i, str.Length - i);
                    }
                    TreeNodeDescriptor de = new TreeNodeDescriptor() { Content = temp, Width = fontHeight, Height = rankHeight };
                    
                    result.Add(de);
                }
                return result;
            }
            catch (Exception e3)
            {
                throw e3;
            }
        }

    }
}
