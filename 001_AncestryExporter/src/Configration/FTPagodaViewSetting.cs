/*
 * Holds the pagoda chart's switches, node and rank-column sizes, margins, fonts and colours. Only
 * DrawRoot, FullTreeRankCount, DrawRankBorder, BranchTextFont and the colours get defaults here.
 * The other sizes and margins stay 0 and the other fonts stay null until assigned.
 */
using PdfSharp.Drawing;
using System.Drawing;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// Settings of the pagoda chart. Node sizes and most fonts are set per book type by FTConfig.
    /// </summary>
    public class FTPagodaViewSetting
    {
        /// <summary>
        /// With no initializer, this starts at TreeSortOrder's zero value.
        /// </summary>
        public TreeSortOrder PagodaOrder { get; set; }
        public bool DrawSpouse { get; set; }
        public bool DrawPageNum { get; set; }
        public bool DrawRoot { get; set; } = true;
        public int HiddenPeriodCount { get; set; }
        public bool JiuWu { get; set; }
        public bool SolidPeopleCircle { get; set; }

        public int TreeNodeWidth { get; set; }
        public int TreeNodeHeight { get; set; }
        public int XSpace { get; set; }
        public int YSpace { get; set; }
        public int HeadCircleWidth { get; set; }
        public int PageCircleWidth { get; set; }

        /// <summary>
        /// This is the only int here with a non-zero default (10).
        /// </summary>
        public int FullTreeRankCount { get; set; } = 10;
        public int LeftMargin { get; set; }
        public int TopMargin { get; set; }
        public int RankWidth { get; set; }
        public int RankHeighth { get; set; }
        public bool DrawRankBorder { get; set; } = true;
        public bool DrawRankBgImage { get; set; }
        /// <summary>
        /// This stays null until set, and DrawRankBgImage starts false.
        /// </summary>
        public Image RankBgImage { get; set; }

        public XFont PeopleTextFont { get; set; }
        public XFont SpouseTextFont { get; set; }
        public XFont CJCJTextFont { get; set; }
        public XFont TreeTitleTextFont { get; set; }
        public XFont AtPageFont { get; set; }
        public XFont RankTextFont { get; set; }
        /// <summary>
        /// This is the one font with a default: 黑体 at 24 points, bold, from
        /// FTDetailViewSetting.Font.
        /// </summary>
        public XFont BranchTextFont { get; set; } = FTDetailViewSetting.Font(24, XFontStyle.Bold);

        public Color PeopleTextColor { get; set; } = Color.Black;
        public Color TreeTextColor { get; set; } = Color.Black;
        public Color SpouseTextColor { get; set; } = Color.Black;
        public Color CJCJTextColor { get; set; } = Color.Black;
        public Color BranchTextColor { get; set; } = Color.Black;
        public Color RankTextColor { get; set; } = Color.Black;
    }
}
