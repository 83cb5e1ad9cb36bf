/*
 * Account record returned by login: user id, people id, mobile phone, user name and password.
 */
namespace AncestryExporter.API.DTO
{
    public class MemberInfo
    {
        public string UId { get; set; }

        public string Peopleid { get; set; }

        public string Mobilephone { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }
}
