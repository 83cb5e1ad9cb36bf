using PdfSharp.Drawing;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// Settings of the directory (index) book; the defaults are those of the client's directory
    /// export form.
    /// </summary>
    public class DirectoryViewSetting
    {
        public XFont PeopleFont { get; set; } = FTDetailViewSetting.Font(12);
        public XFont RankFont { get; set; } = FTDetailViewSetting.Font(12);
        public XFont DiaopaiTextFont { get; set; } = FTDetailViewSetting.Font(12);

        public int PersonListRowCount { get; set; } = 33;
        public int PersonXSpace { get; set; } = 5;
        public int PersonYSpace { get; set; } = 5;
        public int DiaoPaiListRowCount { get; set; } = 20;
        public int DiaopaiXSpace { get; set; } = 10;
        public int DiaopaiYSpace { get; set; } = 5;
    }
}
