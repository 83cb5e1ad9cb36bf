/*
 * FivePeriod is an alias of Five, so both are 0; Ten is 1.
 */
namespace AncestryExporter.Configration
{
    public enum Period
    {
        Five,
        Ten,
        FivePeriod = Five
    }
}
