namespace AncestryExporter.Configration
{
    public enum TreeSortOrder
    {
        /// <summary>
        /// 时期为主
        /// </summary>
        Period,
        /// <summary>
        /// 支派为主
        /// </summary>
        Branch
    }
}
