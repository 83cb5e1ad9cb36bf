namespace AncestryExporter.Configration
{
    /// <summary>
    /// Print and Simple both equal Both, so they cannot be told apart at run time.
    /// </summary>
    public enum PDFOption
    {
        Tree,
        Detail,
        Both,
        // The PDF choices of the export settings: 0 谱引文件 (the whole book), 1 世系图 (the
        // chart), 2 世系传 (the detail, numbered from its first page), and the directory book.
        Print = Both,
        FlotPDF = Tree,
        NormalPDF = Detail,
        Simple = Both
    }
}
