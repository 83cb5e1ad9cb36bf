namespace AncestryExporter.Model
{
    public enum Gender
    {
        Mail,
        Femail
    }
}
