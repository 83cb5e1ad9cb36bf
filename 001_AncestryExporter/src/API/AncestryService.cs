/*
 * Wraps the genealogy web API through the _restService inherited from ServiceBase. The detail and
 * group calls work in two steps. A first GET returns an AncestryJsonDetailResult that holds the
 * URI of a JSON file. The method strips RestService.BaseUrl from that URI, fetches the file as a
 * tree or as per-generation lists, and wraps it in an AncestryDetailResult. Success is read from
 * Suc, so a non-zero Result yields null instead of a failed result object, while the summary calls
 * make one GET and return the cast reply.
 */
using AncestryExporter.Util;
using System;
using System.Threading.Tasks;

namespace AncestryExporter.API
{
    public class AncestryService : ServiceBase, IAncestryService
    {
        /// <summary>
        /// Fetches a whole tree: the request is stamped with the current time in MD5Helper's
        /// integer form and signed, and the query carries Uid and rootnum.
        /// </summary>
        public async Task<DTO.AncestryDetailResult> GetAncestryDetail(string Uid, int rootnum)
        {
            var request = new DTO.AncestryDetailRequest
            {
                Uid = Uid,
                Rootnum = rootnum,
                ts = MD5Helper.ConvertDateTimeInt(DateTime.Now)
            };
            request.ComputeSign();
            var resourceTemp = "/api/Family/GetGenealogyJson?Uid={0}&rootnum={1}";
            var resource = string.Format(resourceTemp, request.Uid, request.Rootnum);
            var o = await _restService.AsyncRequest<DTO.AncestryJsonDetailResult>(resource, RestSharp.Method.GET);
            // AsyncRequest returns the interface type, so the reply is cast back to the concrete
            // type named in the call.
            DTO.AncestryJsonDetailResult jsonResult = o as DTO.AncestryJsonDetailResult;
            if (jsonResult.Suc)
            {
                // Replace removes every occurrence of the base URL, so an absolute URI that begins
                // with it becomes a path relative to that base; a URI that does not contain it
                // passes through unchanged.
                var url = jsonResult.Data._jsonuri.Replace(RestService.BaseUrl, "");
                var data = await _restService.AsyncRequestJson(url);
                // Only the root node of the downloaded tree gets the genealogy id from the first
                // reply; its descendants keep whatever the JSON held.
                data.GenealogyID = jsonResult.Data._genealogyid;
                // Result 0 makes Suc true on the returned object, the same success rule the first
                // reply was checked against.
                return new DTO.AncestryDetailResult
                {
                    Result = 0,
                    Message = "成功",
                    Data = data
                };
            }
            else { return null; }

        }
        private string ReadJson()
        {
            var uri = System.IO.File.ReadAllText(@"./API/JsON/chen2.json");
            return uri;
        }
        public async Task<DTO.AncestrySummaryResult> GetAncestrySummary(string keyword)
        {
            var request = new DTO.AncestrySummaryRequest
            {
                keyword = keyword
            };

            var resourceTemp = "/api/Genealogy/GetGenealogyInfo?keyword={0}";
            var resource = string.Format(resourceTemp, keyword);
            var o = await _restService.AsyncRequest<DTO.AncestrySummaryResult>(resource, RestSharp.Method.GET);
            return o as DTO.AncestrySummaryResult;
        }
        /// <summary>
        /// Same two-step fetch as GetAncestryDetail, with GenerationNum added to the query as
        /// childrengenerationnum.
        /// </summary>
        public async Task<DTO.AncestryDetailResult> GetAncestryDetailPart(string Uid, int rootnum, int GenerationNum)
        {
            var request = new DTO.AncestryDetailRequest
            {
                Uid = Uid,
                Rootnum = rootnum,
                ChildrenGenerationNum = GenerationNum,
                ts = MD5Helper.ConvertDateTimeInt(DateTime.Now)
            };
            request.ComputeSign();
            var resourceTemp = "/api/Family/GetGenealogyJson?Uid={0}&rootnum={1}&childrengenerationnum={2}";
            var resource = string.Format(resourceTemp, request.Uid, request.Rootnum, request.ChildrenGenerationNum);
            var o = await _restService.AsyncRequest<DTO.AncestryJsonDetailResult>(resource, RestSharp.Method.GET);
            DTO.AncestryJsonDetailResult jsonResult = o as DTO.AncestryJsonDetailResult;
            if (jsonResult.Suc)
            {
                var url = jsonResult.Data._jsonuri.Replace(RestService.BaseUrl, "");
                var data = await _restService.AsyncRequestJson(url);
                data.GenealogyID = jsonResult.Data._genealogyid;
                return new DTO.AncestryDetailResult
                {
                    Result = 0,
                    Message = "成功",
                    Data = data
                };  
                
            }
            // A first reply whose Result is non-zero ends here with null.
            return null;

        }

        /// <summary>
        /// Unsigned request: all five arguments go into the query as given, and the downloaded file
        /// is read as per-generation person lists, so the result has ListPeopleData set and Data
        /// left null.
        /// </summary>
        public async Task<DTO.AncestryDetailResult> GetGroupGenerationPersons(int genealogyOutId, string groupid, string generations, string genealogyId, string showGirl)
        {
            var resourceTemp = "/api/ProjectOutput/GetGroupGenerationNoPersons?genealogyOutId={0}&groupid={1}&generations={2}&genealogyId={3}&showGirl={4}";
            var resource = string.Format(resourceTemp, genealogyOutId, groupid, generations, genealogyId, showGirl);
            var o = await _restService.AsyncRequest<DTO.AncestryJsonDetailResult>(resource, RestSharp.Method.GET);
            DTO.AncestryJsonDetailResult jsonResult = o as DTO.AncestryJsonDetailResult;
            if (jsonResult.Suc)
            {
                var url = jsonResult.Data._jsonuri.Replace(RestService.BaseUrl, "");
                var data = await _restService.AsyncRequestListPeopleJson(url);
                return new DTO.AncestryDetailResult
                {
                    Result = 0,
                    Message = "成功",
                    ListPeopleData = data
                };

            }
            return null;

        }

        /// <summary>
        /// Single GET keyed by uid on the project output endpoint, returning the same summary shape
        /// as the keyword search.
        /// </summary>
        public async Task<DTO.AncestrySummaryResult> GetGenealogyOutAncestrySummary(string uid)
        {
            var resourceTemp = "/api/ProjectOutput/GetGenealogyOutInfo?uid={0}";
            var resource = string.Format(resourceTemp, uid);
            var o = await _restService.AsyncRequest<DTO.AncestrySummaryResult>(resource, RestSharp.Method.GET);
            return o as DTO.AncestrySummaryResult;
        }
    }
}
