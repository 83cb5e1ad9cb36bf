/*
 * Contract for logging in with a phone number and password.
 */
using System.Threading.Tasks;

namespace AncestryExporter.API
{
    internal interface ILoginService
    {
        Task<DTO.LoginResult> Login(string phoneNumber, string password);
    }
}
