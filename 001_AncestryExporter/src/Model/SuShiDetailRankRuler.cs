/*
 * A tree layout item for a single rank, with branch and grand-branch names and optional DiaoPai
 * text.
 */
namespace AncestryExporter.Model
{
    public  class SuShiDetailRankRuler : TreeItem
    {
        public int Rank { get; set; }
        public string BranchName { get; set; }
        public string GrandBranchName { get; set; }
        public bool HasDiaoPai { get; set; }
        public string DiaoPaiInfo { get; set; }
    }
}
