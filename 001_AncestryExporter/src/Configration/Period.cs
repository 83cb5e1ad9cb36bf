namespace AncestryExporter.Configration
{
    public enum Period
    {
        Five,
        Ten
    }
}
