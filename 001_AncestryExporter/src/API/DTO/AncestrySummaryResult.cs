/*
 * Shape of the summary replies: Data wraps a list named ds, and each entry describes one genealogy
 * by its Uid and GenealogyID, name, surname, ancestor, hall name, branch and area.
 */
using System.Collections.Generic;

namespace AncestryExporter.API.DTO
{
    public class AncestrySummaryDto
    {
        public string Uid { get; set; }

        public string GenealogyID { get; set; }

        public string GenealogyName { get; set; }

        public string Surname { get; set; }

        public string Ancestor { get; set; }

        public string HallName { get; set; }

        public string Branch { get; set; }

        public string Area { get; set; }

        public string Note3 { get; set; }

    }

    public class dsData
    {
        public List<AncestrySummaryDto> ds { get; set; }
    }
    public class AncestrySummaryResult:ApiResult
    {
        public dsData Data { get; set; }
    }
}
