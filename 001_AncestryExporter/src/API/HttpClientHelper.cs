/*
 * Holds only an empty constructor and has no fields or other members.
 */
using AncestryExporter.Util;
using Newtonsoft.Json;
using RestSharp;

namespace AncestryExporter.API
{
    class HttpClientHelper
    {
        public HttpClientHelper()
        {
            
        }
    }
}
