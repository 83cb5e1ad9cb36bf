/*
 * Lists the book layouts the exporter can produce, each combining a chart kind, a detail style and
 * a reading side. Several names are aliases that share another member's value, so code comparing
 * values treats them as the same book type. Because aliases share a value, ToString on that value
 * may return either name. A switch cannot list both a member and its alias as separate cases.
 */
namespace AncestryExporter.Configration
{
    public enum FTBookType
    {
        PagodaChartAndOushiDetailRight,
        PagodaChartAndOushiDetailLeft,
        PagodaChartAndSushiDetailRight,
        PagodaChartAndSushiDetailLeft,
        PagodaChartAndSushiDetailClassic2Right,
        PagodaChartAndSushiPhotoDetailRight,
        PagodaChartAndSushiDetailRankAtPeopleRowRight,
        PagodaChartAndSushiDetailRankAtPeopleRowLeft,
        PagodaChartAndSushiDetailWithBranchNameAtRankRight,
        OushiDetailRight,
        OushiDetailLeft,
        TenPagodaRight,
        TenPagodaLeft,
        FivePagodaRight,
        FivePagodaLeft,
        HangingLineChartMergeLiebiaoDetailLeft,
        HangingLineChartMergeLBDetail2Left,
        HangingLineChartMergeLBTubiaoDetailLeft,
        HangingLineChartMerge_VelteToLeft,
        /// <summary>
        /// Alias of the member above (value 18). Because this line assigns a value explicitly,
        /// FullTreeRight continues from it at 19, so this alias does not shift the later values.
        /// </summary>
        HangingLineChartMerge_JiangxiXiaoShiLeft = HangingLineChartMerge_VelteToLeft,
        FullTreeRight,
        FullTreeCenter,
        FullTreeOrientation,
        LineChartFullTreeLeft,
        LineChartFullTreeRight,
        DieJiShiList,
        DirectoryPage,
        TenPagodaChartAndSushiDetailRight,

        // The client's shorter names of the same book types.
        SushiPhotoDetailRight = PagodaChartAndSushiPhotoDetailRight,
        SushiDetailRankAtPeopleRowRight = PagodaChartAndSushiDetailRankAtPeopleRowRight,
        SushiDetailWithBranchNameAtRankRight = PagodaChartAndSushiDetailWithBranchNameAtRankRight,
        LineChartMergeLiebiaoDetailLeft = HangingLineChartMergeLiebiaoDetailLeft,
        LineChartMergeLBDetail2Left = HangingLineChartMergeLBDetail2Left,
        LineChartMergeLBTubiaoDetailLeft = HangingLineChartMergeLBTubiaoDetailLeft,
        Book_DirectoryData = DirectoryPage,
    }
}
