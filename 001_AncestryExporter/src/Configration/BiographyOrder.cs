/*
 * Three ordering choices, numbered 0, 1 and 2 in declaration order.
 */
namespace AncestryExporter.Configration
{
    public enum BiographyOrder
    {
        Peroid,
        PeroidOne,
        Branch
    }
}
