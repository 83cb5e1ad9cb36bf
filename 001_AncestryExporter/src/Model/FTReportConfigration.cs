/*
 * Configuration class with no members, only an empty constructor.
 */
using AncestryExporter.Configration;

namespace AncestryExporter.Model
{
    public class FTReportConfigration
    {
        public FTReportConfigration()
        {
        }
    }
}
