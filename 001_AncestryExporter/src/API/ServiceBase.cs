/*
 * Each service gets its own RestService, created in this constructor and reached through
 * _restService.
 */
using AncestryExporter.Util;

namespace AncestryExporter.API
{
    public abstract class ServiceBase
    {
        protected IRestService _restService;
        public ServiceBase()
        {
            this._restService = new RestService();
        }
    }
}
