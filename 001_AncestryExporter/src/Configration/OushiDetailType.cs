namespace AncestryExporter.Configration
{
    /// <summary>
    /// Classic is 0 and the default.
    /// </summary>
    public enum OushiDetailType
    {
        /// <summary>
        /// 欧式风格
        /// </summary>
        Classic,
        /// <summary>
        /// 节点带竖线
        /// </summary>
        WithNodeLine
    }
}
