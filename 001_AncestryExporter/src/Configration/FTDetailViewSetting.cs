/*
 * Holds the fonts, colours, pens, layout choices and flags that the Oushi, Sushi and LieBiao
 * detail pages read, each given its default when an instance is created. Every default font comes
 * from the internal Font helper. The other setting classes also call that helper for their
 * defaults, so changing it changes theirs too.
 */
using AncestryExporter.Model;
using PdfSharp.Drawing;
using System.Drawing;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// Settings of the detail pages (Oushi, Sushi and LieBiao). The defaults are the client's
    /// default style set (黑体, black); the client overrides them from the saved style.
    /// </summary>
    public class FTDetailViewSetting
    {
        /// <summary>
        /// None of these four enum choices has an initializer, so each starts at its enum's zero
        /// value until the client sets it.
        /// </summary>
        public BiographyOrder BiographyOrder { get; set; }
        public OushiDetailType OushiDetailType { get; set; }
        public SushiDetailType SushiDetailType { get; set; }
        public LBDetailType LBDetailType { get; set; }

        public XFont OushiPeopleTextFont { get; set; } = Font(24);
        public XFont OushiPeopleDetailTextFont { get; set; } = Font(14);
        public XFont OushiSpouseDetailTextFont { get; set; } = Font(18);
        public XFont OushiRankTextFont { get; set; } = Font(16, XFontStyle.Bold);
        public XFont OushiDiaoPaiTextFont { get; set; } = Font(24);
        /// <summary>
        /// Unlike the fonts around it, this is a System.Drawing font with no default, so it is null
        /// until assigned.
        /// </summary>
        public System.Drawing.Font OushiBranchTextFont { get; set; }
        public Color OushiPeopleTextColor { get; set; } = Color.Black;
        public Color OushiPeopleDetailTextColor { get; set; } = Color.Black;
        public Color OushiBranchTextColor { get; set; } = Color.Black;
        /// <summary>
        /// The widths are in page units: 1 for the branch lines, and half that for the generation
        /// lines below.
        /// </summary>
        public XPen OushiBranchLinePen { get; set; } = new XPen(XColors.Black, 1);
        public XPen OushiPeriodLinePen { get; set; } = new XPen(XColors.Black, 0.5);
        public bool OushiDrawSpouseDetail { get; set; }
        /// <summary>
        /// This is the only flag in the class that defaults to true; every other bool here starts
        /// false.
        /// </summary>
        public bool OushiNewPageForeachRank { get; set; } = true;

        public XFont SushiPeopleTextFont { get; set; } = Font(24);
        public XFont SushiPeopleDetailTextFont { get; set; } = Font(18);
        public XFont SushiTitleTextFont { get; set; } = Font(14);
        public XFont SushiRankTextFont { get; set; } = Font(18, XFontStyle.Bold);
        public XFont SushiDiaoPaiTextFont { get; set; } = Font(24);
        public Color SushiPeopleTextColor { get; set; } = Color.Black;
        public Color SushiPeopleDetailTextColor { get; set; } = Color.Black;
        public Color SushiTitleTextColor { get; set; } = Color.Black;
        public bool SushiDrawSpouseDetail { get; set; }

        public XFont LBPeopleTextFont { get; set; } = Font(16);
        public XFont LBPeroidTextFont { get; set; } = Font(14);
        public XFont LBDetailTextFont { get; set; } = Font(14);
        public XFont LBRankTextFont { get; set; } = Font(14);
        public XFont LBPeopleDetailTextFont { get; set; } = Font(14);
        public XFont LBTBChildDetailTextFont { get; set; } = Font(14);
        /// <summary>
        /// This is the only bold LieBiao font, so table titles stand out from the 14-point cells.
        /// </summary>
        public XFont LBTBTitleTextFont { get; set; } = Font(14, XFontStyle.Bold);
        public Color LBPeopleTextColor { get; set; } = Color.Black;
        public Color LBPeroidTextColor { get; set; } = Color.Black;
        public Color LBDetailTextColor { get; set; } = Color.Black;
        public Color LBPeopleDetailTextColor { get; set; } = Color.Black;

        /// <summary>
        /// Column shares of the LieBiao table (parent, name, spouse, children); they add up to 1.
        /// </summary>
        public double LBTBParentPercent { get; set; } = 0.2;
        /// <summary>
        /// With the defaults, 0.2 + 0.2 + 0.2 + 0.4 = 1.0, so the children column is twice as wide
        /// as each of the other three.
        /// </summary>
        public double LBTBNamePercent { get; set; } = 0.2;
        public double LBTBSpousePercent { get; set; } = 0.2;
        public double LBTBChildPercent { get; set; } = 0.4;

        public bool OnlyShowParentForFirstChildOnTitle { get; set; }

        /// <summary>
        /// This starts at 0, which adds no extra space above the detail text unless the client sets
        /// a value.
        /// </summary>
        public float topSpaceForDetailDescriptor { get; set; }

        /// <summary>
        /// The face is always 黑体; only the size and style vary. The style is regular unless one is
        /// passed, as in Font(16, XFontStyle.Bold).
        /// </summary>
        internal static XFont Font(int size, XFontStyle style = XFontStyle.Regular)
        {
            return Style.GetFontByName("黑体", size, style);
        }
    }
}
