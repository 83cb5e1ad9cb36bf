namespace AncestryExporter.Configration
{
    /// <summary>
    /// SiglePage is 0 and the default.
    /// </summary>
    public enum PaperCutMode
    {
        /// <summary>
        /// 单页
        /// </summary>
        SiglePage,
        /// <summary>
        /// 多页
        /// </summary>
        MutilPage
    }
}
