/*
 * Contract of the genealogy queries: tree detail by uid and root number, optionally with a
 * generation count, summaries by keyword or uid, and grouped per-generation person lists.
 */
using System.Threading.Tasks;

namespace AncestryExporter.API
{
    public interface IAncestryService
    {
        Task<DTO.AncestryDetailResult> GetAncestryDetail(string Uid, int rootnum);

        Task<DTO.AncestryDetailResult> GetAncestryDetailPart(string Uid, int rootnum, int GenerationNum);

        Task<DTO.AncestrySummaryResult> GetAncestrySummary(string keywordg);

        Task<DTO.AncestryDetailResult> GetGroupGenerationPersons(int genealogyOutId, string groupid, string generations, string genealogyId, string showGirl);

        Task<DTO.AncestrySummaryResult> GetGenealogyOutAncestrySummary(string uid);
    }
}
