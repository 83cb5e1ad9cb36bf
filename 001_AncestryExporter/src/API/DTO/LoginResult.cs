/*
 * Login reply whose Data carries the member's account details.
 */
namespace AncestryExporter.API.DTO
{
    public class LoginResult:ApiResult
    {
        public MemberInfo Data { get; set; }
    }
}
