/*
 * Lets the signed-in user change their password. The save handler hashes the old, new and
 * confirmation entries with the same salted MD5 routine and checks that the new and confirmation
 * hashes match. It then posts the old and new hashes to the server, using the user's Username as
 * the registered phone, and shows a message for the returned result code. The server base address
 * comes from ReadConfig in Page_Loaded, which must run before a save builds its URL.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography;
namespace FamilyTree
{
    /// <summary>
    /// PageUserPWD.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserPWD : Page
    {
        /// <summary>
        /// Owning window; the save handler reads the logged-in user's Username from it.
        /// </summary>
        public MainWindow _parentWin;
        private string _connStr;
        public PageUserPWD(MainWindow parentWin)
        {
            InitializeComponent();
            _parentWin = parentWin;

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            string url = _connStr + "/api/User/UpdataPassWordByOld";
            // Each entry is wrapped in the same fixed prefix and suffix before hashing, so only
            // the 32-character hex digests go into the request.
            string oldPassword = MD5ToString("jia" + this.txtUserPWD.Password + "PU");
            string newPassword = MD5ToString("jia" + this.txtUserPWDNew.Password + "PU");
            string comfirmPassword = MD5ToString("jia" + this.txtUserPWDComfirm.Password + "PU");
            string registerPhone = _parentWin._USER.Username;

            PasswordUp passwordUp = new PasswordUp();
            passwordUp.RegisterPhone = registerPhone;
            passwordUp.PasswordOld = oldPassword;
            passwordUp.Password = newPassword;
            // Identical entries give identical digests, so comparing the hashes matches comparing
            // the raw passwords; on a mismatch no request is sent.
            if (newPassword.Equals(comfirmPassword))
            {
                string param = Newtonsoft.Json.JsonConvert.SerializeObject(passwordUp);
                JObject json = ActionHelper.postJObject(url, param);
                // Per the messages below, 1 means success, 2 a wrong old password and 0 failure;
                // any other value shows no message.
                string result = json["Result"].ToString();
                if (result.Equals("1"))
                {
                    MessageBox.Show("密码修改成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                if (result.Equals("2"))
                {
                    MessageBox.Show("原始密码输入错误！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                if (result.Equals("0"))
                {
                    MessageBox.Show("密码修改失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            else
            {
                MessageBox.Show("两次输入的新密码不一致！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// Hashes the string's bytes in the platform default encoding and writes the 16-byte digest
        /// as 32 lowercase hex characters.
        /// </summary>
        private static string MD5ToString(string argString)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            Byte[] buffer = System.Text.Encoding.Default.GetBytes(argString);
            Byte[] encodingByte = md5.ComputeHash(buffer);
            //把由每一个字节用16进制转换并累加的字符串，作为最终结果 
            string toReturn = String.Empty;
            for (int i = 0; i < encodingByte.Length; i++)
            {
                // ToString("x") drops a leading zero, so byte 0x0A gives "a"; PadLeft turns it
                // into "0a", keeping every byte exactly two characters.
                toReturn += encodingByte[i].ToString("x").PadLeft(2, '0');
            }
            return toReturn;
        }
    }
}
