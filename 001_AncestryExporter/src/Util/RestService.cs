using AncestryExporter.API.DTO;
using Newtonsoft.Json;
using RestSharp;
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;

namespace AncestryExporter.Util
{
    /// <summary>
    /// Calls the genealogy server with RestSharp and reads its JSON answers with Newtonsoft.Json.
    /// The server's address comes from the program's appSettings ipAdd and ipPort, as the
    /// client's ReadConfig.getIp() reads them.
    /// </summary>
    public class RestService : IRestService
    {
        public static string BaseUrl { get; set; } = ConfigurationManager.AppSettings["ipAdd"] + ":" + ConfigurationManager.AppSettings["ipPort"];

        public IApiResult Request<T>(string resource, Method method) where T : IApiResult
        {
            return Read<T>(Client().Execute(new RestRequest(resource, method)));
        }

        public IApiResult Request<T>(string resource, Method method, string data) where T : IApiResult
        {
            return Read<T>(Client().Execute(JsonRequest(resource, method, data)));
        }

        public async Task<IApiResult> AsyncRequest<T>(string resource, Method method) where T : IApiResult
        {
            return Read<T>(await Client().ExecuteAsync(new RestRequest(resource, method)));
        }

        public async Task<IApiResult> AsyncRequest<T>(string resource, Method method, object data) where T : IApiResult
        {
            return Read<T>(await Client().ExecuteAsync(JsonRequest(resource, method, JsonConvert.SerializeObject(data))));
        }

        public async Task<IApiResult> AsyncRequest<T>(string resource, Method method, string data, string fileName, string filePath) where T : IApiResult
        {
            var request = new RestRequest(resource, method);
            if (!string.IsNullOrEmpty(data)) request.AddParameter("data", data);
            request.AddFile(fileName, filePath);
            return Read<T>(await Client().ExecuteAsync(request));
        }

        public async Task<TreeNodeDto> AsyncRequestJson(string resource)
        {
            var response = await Client().ExecuteAsync(new RestRequest(resource, Method.GET));
            return JsonConvert.DeserializeObject<TreeNodeDto>(response.Content);
        }

        public async Task<List<ListPeopleDto>> AsyncRequestListPeopleJson(string resource)
        {
            var response = await Client().ExecuteAsync(new RestRequest(resource, Method.GET));
            return JsonConvert.DeserializeObject<List<ListPeopleDto>>(response.Content);
        }

        static RestClient Client()
        {
            return new RestClient(BaseUrl);
        }

        static RestRequest JsonRequest(string resource, Method method, string json)
        {
            var request = new RestRequest(resource, method);
            request.AddParameter("application/json", json, ParameterType.RequestBody);
            return request;
        }

        static IApiResult Read<T>(IRestResponse response) where T : IApiResult
        {
            return JsonConvert.DeserializeObject<T>(response.Content);
        }
    }
}
