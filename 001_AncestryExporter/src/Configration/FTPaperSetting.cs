using PdfSharp.Drawing;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// Paper size and margins, in points.
    /// </summary>
    public class FTPaperSetting
    {
        /// <summary>
        /// Points per millimetre, as the client converts the margins it reads in millimetres.
        /// </summary>
        const float PointsPerMM = 2.83F;

        public FamilyTreePageSize PageSize { get; set; }

        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }

        public bool IsStartFromOddPage { get; set; }
        public bool IsDetailStartFromOddPage { get; set; }

        public XPen BorderPen { get; set; } = new XPen(XColors.Black, 1);

        /// <summary>
        /// The client's default margins: 18 mm left (the binding side), 25 mm right, 21 mm top
        /// and bottom. An A3 sheet is laid out as two A4 halves, so it takes the same margins.
        /// </summary>
        public void DefaultMargin()
        {
            LeftMargin = 18 * PointsPerMM;
            RightMargin = 25 * PointsPerMM;
            TopMargin = 21 * PointsPerMM;
            BottomMargin = 21 * PointsPerMM;
        }
    }
}
