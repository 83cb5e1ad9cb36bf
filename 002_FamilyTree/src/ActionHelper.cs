using System.IO;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace FamilyTree
{
    /// <summary>
    /// POSTs to the genealogy server whose answers ({Result, Message, Data}) are read as a JObject;
    /// null when there is no answer (see HttpClientHelper).
    /// </summary>
    public static class ActionHelper
    {
        /// <summary>
        /// POST without a body.
        /// </summary>
        public static JObject postJObject(string url)
        {
            return postJObject(url, string.Empty);
        }

        /// <summary>
        /// POST of a JSON body.
        /// </summary>
        public static JObject postJObject(string url, string json)
        {
            return Parse(HttpClientHelper.PostResponse(url, json));
        }

        /// <summary>
        /// Uploads the file at path as a multipart form (field "file").
        /// </summary>
        public static JObject postFileObject(string url, string path)
        {
            using (MultipartFormDataContent form = new MultipartFormDataContent())
            {
                form.Add(new ByteArrayContent(File.ReadAllBytes(path)), "file", Path.GetFileName(path));
                return Parse(HttpClientHelper.PostForm(url, form));
            }
        }

        private static JObject Parse(string body)
        {
            return body == null ? null : JObject.Parse(body);
        }
    }
}
