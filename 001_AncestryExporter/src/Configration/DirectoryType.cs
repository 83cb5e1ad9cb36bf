namespace AncestryExporter.Configration
{
    /// <summary>
    /// PersonList is 0 and the default.
    /// </summary>
    public enum DirectoryType
    {
        /// <summary>
        /// 人员索引
        /// </summary>
        PersonList,
        /// <summary>
        /// 吊牌索引
        /// </summary>
        DiaoPaiList
    }
}
