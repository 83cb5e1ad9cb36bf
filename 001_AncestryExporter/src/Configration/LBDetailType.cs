/*
 * Three LB detail styles, numbered 0 to 2 in declaration order.
 */
namespace AncestryExporter.Configration
{
    public enum LBDetailType
    {
        LBBiaojishi,
        LBTubiaoshi,
        LBBiaojishi2
    }
}
