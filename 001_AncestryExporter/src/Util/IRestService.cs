/*
 * HTTP layer the services call, using RestSharp's Method values. Request and AsyncRequest return
 * an IApiResult for the type T named in the call, which callers cast back with as.
 * AsyncRequestJson and AsyncRequestListPeopleJson fetch a resource directly as a tree node or as
 * per-generation person lists.
 */
using AncestryExporter.API.DTO;
using RestSharp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AncestryExporter.Util
{
    public interface IRestService
    {
        IApiResult Request<T>(string resource, Method method) where T : IApiResult;
        IApiResult Request<T>(string resource, Method method, string data) where T : IApiResult;
        Task<IApiResult> AsyncRequest<T>(string resource, Method method) where T : IApiResult;
        Task<TreeNodeDto> AsyncRequestJson(string resource);
        Task<List<ListPeopleDto>> AsyncRequestListPeopleJson(string resource);
        Task<IApiResult> AsyncRequest<T>(string resource, Method method, object data) where T : IApiResult;
        Task<IApiResult> AsyncRequest<T>(string resource, Method method, string data, string fileName, string filePath) where T : IApiResult;
    }
}
