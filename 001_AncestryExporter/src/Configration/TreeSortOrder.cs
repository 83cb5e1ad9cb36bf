namespace AncestryExporter.Configration
{
    /// <summary>
    /// Peroidone equals Branch; both are 1.
    /// </summary>
    public enum TreeSortOrder
    {
        /// <summary>
        /// 时期为主
        /// </summary>
        Period,
        /// <summary>
        /// 支派为主
        /// </summary>
        Branch,
        /// <summary>
        /// 一支清: the branch order
        /// </summary>
        Peroidone = Branch
    }
}
