namespace AncestryExporter.Configration
{
    public enum PDFOption
    {
        Tree,
        Detail,
        Both
    }
}
