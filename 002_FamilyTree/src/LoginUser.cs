using System;
using System.Threading.Tasks;
using AncestryExporter.API;
using AncestryExporter.API.DTO;

namespace FamilyTree
{
    /// <summary>
    /// The logged-in user that the login window hands to MainWindow; the pages read it through
    /// MainWindow._USER. The library's MemberInfo (the login answer's Data) is a different shape:
    /// its UId is a string and it has no Realname, Surname or Type.
    /// </summary>
    public class LoginUser
    {
        public int uid { get; set; }
        public string Username { get; set; }
        public string Realname { get; set; }
        public string Surname { get; set; }
        public string Mobilephone { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// The login window's rule. An empty phone or password is refused with a message before
        /// any call; otherwise the library's LoginService asks the server. A success gives the
        /// user, filled from the answer's Data (its Username also stands for the Realname that
        /// MainWindow shows and the gates compare; the surname is the local one of the config);
        /// a failure shows the server's message and gives null.
        /// </summary>
        public static async Task<LoginUser> Login(string phone, string password, Action<string> showMessage)
        {
            if (string.IsNullOrEmpty(phone))
            {
                showMessage("温馨提示：手机号不能为空，请输入！");
                return null;
            }
            if (string.IsNullOrEmpty(password))
            {
                showMessage("温馨提示：密码不能为空，请输入！");
                return null;
            }
            LoginResult result = await new LoginService().Login(phone, password);
            if (result == null || !result.Suc)
            {
                showMessage(result == null ? "温馨提示：无法连接服务器，请检查网络！" : result.Message);
                return null;
            }
            MemberInfo member = result.Data;
            return new LoginUser
            {
                uid = Convert.ToInt32(member.UId),
                Username = member.Username,
                Realname = member.Username,
                Mobilephone = member.Mobilephone,
                Surname = ReadConfig.getSurname()
            };
        }
    }
}
