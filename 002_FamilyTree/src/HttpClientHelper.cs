using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace FamilyTree
{
    /// <summary>
    /// The client's HTTP calls to the genealogy server (the URLs start with ReadConfig.getIp()).
    /// Each waits for the answer and returns the response body, or null when the server cannot be
    /// reached or answers with an error status.
    /// </summary>
    public static class HttpClientHelper
    {
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// GET.
        /// </summary>
        public static string GetResponse(string url)
        {
            return Send(() => new HttpRequestMessage(HttpMethod.Get, url));
        }

        /// <summary>
        /// GET of the rights-filtered queries (…Right?p_UserID=…, useruid=…): the user travels in
        /// the query, so the request is the same GET.
        /// </summary>
        public static string GetResponseAuthority(string url)
        {
            return GetResponse(url);
        }

        /// <summary>
        /// POST of postData as JSON.
        /// </summary>
        public static string PostResponse(string url, string postData)
        {
            return Send(() => new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(postData ?? string.Empty, Encoding.UTF8, "application/json")
            });
        }

        /// <summary>
        /// POST of a multipart form.
        /// </summary>
        internal static string PostForm(string url, MultipartFormDataContent form)
        {
            return Send(() => new HttpRequestMessage(HttpMethod.Post, url) { Content = form });
        }

        private static string Send(Func<HttpRequestMessage> request)
        {
            try
            {
                // Run off the caller's (UI) thread, so that waiting here cannot block the
                // continuation of the request.
                return Task.Run(async () =>
                {
                    using (HttpRequestMessage message = request())
                    using (HttpResponseMessage response = await _client.SendAsync(message).ConfigureAwait(false))
                    {
                        if (!response.IsSuccessStatusCode)
                            return null;
                        return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                }).GetAwaiter().GetResult();
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                // the request timed out
                return null;
            }
        }
    }
}
