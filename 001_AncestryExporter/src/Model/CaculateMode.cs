namespace AncestryExporter.Model
{
    /// <summary>
    /// SubTree is 0 and the default.
    /// </summary>
    public enum CaculateMode
    {
        /// <summary>
        /// 对整个表进行计算
        /// </summary>
        SubTree,
        /// <summary>
        /// 对于统世或者欧式详表树, 每份子表做计算
        /// </summary>
        SubDetailTree,
    }
}
