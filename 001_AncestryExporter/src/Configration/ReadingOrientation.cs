namespace AncestryExporter.Configration
{
    /// <summary>
    /// Left is 0 and the default.
    /// </summary>
    public enum ReadingOrientation
    {
        /// <summary>
        /// 右开(常见)
        /// </summary>
        Left,
        /// <summary>
        /// 左开
        /// </summary>
        Right
    }
}
