/*
 * Logs a member in. It builds a LoginRequest stamped with the current time, signs it, and sends
 * phone, password, Sign and Ts as query parameters of one GET. The reply is cast to LoginResult,
 * and a reply of another type yields null.
 */
using AncestryExporter.Util;
using System;
using System.Threading.Tasks;

namespace AncestryExporter.API
{
    public class LoginService : ServiceBase, ILoginService
    {
        public async Task<DTO.LoginResult> Login(string phoneNumber, string password)
        {
            var request = new DTO.LoginRequest
            {
                RegisterPhone = phoneNumber,
                Password = password,
                ts = MD5Helper.ConvertDateTimeInt(DateTime.Now)
            };
            request.ComputeSign();
            // ComputeSign runs before this format, so the Sign placed here covers the same ts
            // value sent beside it.
            var resourceTemp = "/api/User/login?RegisterPhone={0}&Password={1}&Sign={2}&Ts={3}";
            var resource = string.Format(resourceTemp,
                request.RegisterPhone,
                request.Password,
                request.Sign,
                request.ts);
            var o = await _restService.AsyncRequest<DTO.LoginResult>(resource, RestSharp.Method.GET);
            return o as DTO.LoginResult;
        }
    }
}
