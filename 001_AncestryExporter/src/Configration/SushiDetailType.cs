namespace AncestryExporter.Configration
{
    /// <summary>
    /// Values run 0 to 4 in declaration order; Classic is the default.
    /// </summary>
    public enum SushiDetailType
    {
        /// <summary>
        /// 传统
        /// </summary>
        Classic,
        /// <summary>
        /// 传统样式, 带出支派名称
        /// </summary>
        ClassicWithBranchName,
        /// <summary>
        /// 像片式样
        /// </summary>
        PhotoMode,
        /// <summary>
        /// 欧式横线样式
        /// </summary>
        Classic2,
        /// <summary>
        /// 世代排字
        /// </summary>
        ClassicRankAtPeopleRow
    }
}
