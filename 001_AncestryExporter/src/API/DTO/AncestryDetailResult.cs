/*
 * Response shapes of the detail endpoints. AncestryJsonDetailResult carries the first-step reply,
 * which is a URI to a JSON file plus a genealogy id. AncestryDetailResult carries the final
 * result: either a root TreeNodeDto in Data or per-generation person lists in ListPeopleData. The
 * results derive from ApiResult, where Result 0 means success.
 */
using System.Collections.Generic;
using AncestryExporter.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JsonSerializer = Newtonsoft.Json.JsonSerializer;

namespace AncestryExporter.API.DTO
{
    public class AncestryDetailResult : ApiResult
    {
        public TreeNodeDto Data { get; set; }

        public List<ListPeopleDto> ListPeopleData { get; set; }
    }

    public class AncestryJsonDetail
    {
        public string _jsonuri { get; set; }
        public string _genealogyid { get; set; }
    }

    public class AncestryJsonDetailResult : ApiResult
    {
        public AncestryJsonDetail Data { get; set; }
    }

    public class ListPeopleDto
    {
        public int generation { get; set; }
        public List<TreeNodeDto> personList { get; set; }
    }

    public class AncestryListPeopleResult : ApiResult
    {
        public List<ListPeopleDto> Data { get; set; }
    }

    class AncestryListResult
    {
    }
}
