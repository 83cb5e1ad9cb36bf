/*
 * Paper sizes for export: A4 is 0 and A3 is 1.
 */
namespace AncestryExporter.Configration
{
    public enum FamilyTreePageSize
    {
        A4,
        A3,
    }
}
