using PdfSharp.Drawing;
using System.Drawing;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// Settings of the hanging-line chart. The generation counts are set per book type by FTConfig.
    /// </summary>
    public class FTHanglingLineViewSetting
    {
        public int RankCountInPage { get; set; }
        public int AfterRankCount { get; set; }
        public int BeforRankCount { get; set; }
        public int FirstCenterRank { get; set; }
        public bool DrawSpouse { get; set; }

        // Two 16-pt name glyphs and a gap: the line to the children, at TreeNodeWidth +
        // TreeNodeXSpace / 2, must stay left of the next generation's column (430 / 7 on A4).
        public float TreeNodeWidth { get; set; } = 36;
        public float TreeNodeHeight { get; set; } = 20;
        public float TreeNodeXSpace { get; set; } = 20;
        public float TreeNodeYSpace { get; set; } = 10;
        public int HeadCircleWidth { get; set; } = 5;

        public XFont PeopleTextFont { get; set; } = FTDetailViewSetting.Font(16);
        public XFont SpouseTextFont { get; set; } = FTDetailViewSetting.Font(12);
        public XFont CJCJTextFont { get; set; } = FTDetailViewSetting.Font(12);
        public XFont TitleFont { get; set; } = FTDetailViewSetting.Font(18, XFontStyle.Bold);
        public XFont TreeTitleTextFont { get; set; } = FTDetailViewSetting.Font(12);
        public XFont XRulerTextFont { get; set; } = FTDetailViewSetting.Font(12);

        public Color PeopleTextColor { get; set; } = Color.Black;
        public Color TreeTextColor { get; set; } = Color.Black;
        public Color CJCJTextColor { get; set; } = Color.Black;
        public Color TitleColor { get; set; } = Color.Black;
    }
}
