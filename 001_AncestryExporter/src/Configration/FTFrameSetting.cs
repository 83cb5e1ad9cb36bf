using PdfSharp.Drawing;
using System.Drawing;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// The page frame: the book name strip (书口) on A4 pages and in the middle of A3 sheets, and
    /// the fonts of titles and page codes.
    /// </summary>
    public class FTFrameSetting
    {
        /// <summary>
        /// One cell of the book name strip: its share of the strip's height and its font.
        /// </summary>
        public class BookMarkItem
        {
            public float HeightPercent { get; set; }
            public XFont MarkTextFont { get; set; }

            public BookMarkItem(float heightPercent, int fontSize)
            {
                HeightPercent = heightPercent;
                MarkTextFont = FTDetailViewSetting.Font(fontSize, XFontStyle.Bold);
            }
        }

        /// <summary>
        /// The book name strip: book name, volume, branch name and hall name, top to bottom.
        /// </summary>
        public class BookMark
        {
            public BookMarkItem BookName { get; set; } = new BookMarkItem(0.15F, 13);
            public BookMarkItem BookJuan { get; set; } = new BookMarkItem(0.15F, 16);
            public BookMarkItem BookBranchName { get; set; } = new BookMarkItem(0.50F, 18);
            public BookMarkItem BookTemp { get; set; } = new BookMarkItem(0.10F, 16);

            public bool DrawBorder { get; set; } = true;
            public bool DrawBackgroundImage { get; set; }
            public Image BackgroundImage { get; set; }
        }

        public BookMark A4BookMark { get; set; } = new BookMark();
        public BookMark A3MiddleBookMark { get; set; } = new BookMark();
        public bool A3MiddleMarkModeEnable { get; set; }

        public XFont BigBookTitleFont { get; set; } = FTDetailViewSetting.Font(20, XFontStyle.Bold);
        public XFont MediumBookTitleFont { get; set; } = FTDetailViewSetting.Font(11, XFontStyle.Bold);
        public XFont PageCodeFont { get; set; } = FTDetailViewSetting.Font(12);
        public XFont MidlePageCodeFont { get; set; } = FTDetailViewSetting.Font(12);
    }
}
