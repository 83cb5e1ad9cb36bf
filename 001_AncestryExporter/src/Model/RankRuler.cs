/*
 * A tree layout item holding a rank range, a detail flag and optional DiaoPai text.
 */
namespace AncestryExporter.Model
{
    public  class RankRuler:TreeItem
    {
        public int FromRank { get; set; }
        public int ToRank { get; set; }
        public bool IsDetail { get; set; }
        public bool HasDiaoPai { get; set; }
        public string DiaoPaiInfo { get; set; }
    }
}
