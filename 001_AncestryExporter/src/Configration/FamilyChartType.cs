/*
 * Chart kinds Pagoda and HangingLine, valued 0 and 1.
 */
namespace AncestryExporter.Configration
{
    enum FamilyChartType
    {
        Pagoda,
        HangingLine
    }
}
