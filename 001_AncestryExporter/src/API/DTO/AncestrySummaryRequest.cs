/*
 * Carries the search keyword of a genealogy summary query.
 */
namespace AncestryExporter.API.DTO
{
    public class AncestrySummaryRequest 
    {
        public string keyword { get; set; }
    }
}
