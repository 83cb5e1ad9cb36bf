/*
 * Reads and writes appSettings entries in the executable's configuration file. Getters read the
 * cached values through ConfigurationManager. Setters open the exe configuration, overwrite a key
 * that must already exist, save only the changes and refresh the section so that the next getter
 * sees the new value. The password goes through Windows DPAPI for the current user and is stored
 * as Base64; reading it back decrypts it, and the raw text is returned if decryption fails.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace FamilyTree
{
    internal static class ReadConfig
    {
        /// <summary>
        /// 得到ip地址与端口
        /// </summary>
        /// <returns></returns>
        public static string getIp()
        {
            var ip = ConfigurationManager.AppSettings["ipAdd"];
            var port = ConfigurationManager.AppSettings["ipPort"];

            // A missing key adds empty text, because string concatenation treats null as empty. If
            // both keys are missing, the result is ":".
            return ip + ":" + port;
        }


        //版本号
        public static string getVersion()
        {
            // The "version" key must exist, because Trim on a missing value throws
            // NullReferenceException.
            return ConfigurationManager.AppSettings["version"].Trim();
        }
        //渠道
        public static string Channel()
        {
            return ConfigurationManager.AppSettings["Channel"].Trim();
        }
        //头像下载所用的数据库连接串
        public static string getConnStr()
        {
            return ConfigurationManager.AppSettings["connStr"];
        }
        //设置字体下载字体文件的服务器地址
        public static string getFontServer()
        {
            return ConfigurationManager.AppSettings["fontServer"];
        }
        /// <summary>
        /// 得到用户名
        /// </summary>
        /// <returns></returns>
        public static string getUserName()
        {
            return ConfigurationManager.AppSettings["lu"];
        }

        /// <summary>
        /// 设置用户名
        /// </summary>
        /// <returns></returns>
        public static void setUserName(string lu)
        {
            try
            {
                var xDoc = ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);
                // Settings["lu"] is null when the key is absent. Setting Value on it then throws,
                // and the catch below reports the error.
                xDoc.AppSettings.Settings["lu"].Value = lu;
                xDoc.Save(ConfigurationSaveMode.Modified);
                // AppSettings is cached after the first read. Without this refresh, getUserName
                // would keep returning the old value until the application restarts.
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 得到用户密码
        /// </summary>
        /// <returns></returns>
        public static string getUserPss()
        {
            return UnprotectValue(ConfigurationManager.AppSettings["lp"]);

        }

        /// <summary>
        /// 设置用户密码
        /// </summary>
        /// <returns></returns>
        public static void setUserPss(string lp)
        {
            try
            {
                var xDoc = ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);
                // Only the protected Base64 form is written to disk, never the plain password.
                xDoc.AppSettings.Settings["lp"].Value = ProtectValue(lp);
                xDoc.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// 得到上传设置
        /// </summary>
        /// <returns></returns>
        public static string getUserUp()
        {

            return ConfigurationManager.AppSettings["jpup"];
        }

        /// <summary>
        /// 设置上传
        /// </summary>
        /// <returns></returns>
        public static void setUserUp(string jpup)
        {
            try
            {
                var xDoc = ConfigurationManager.OpenExeConfiguration(
                    ConfigurationUserLevel.None);
                xDoc.AppSettings.Settings["jpup"].Value = jpup;
                xDoc.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        //本地姓氏
        public static string getSurname()
        {
            return ConfigurationManager.AppSettings["Surname"];
        }

        private static string ProtectValue(string value)
        {
            // A null or empty value passes through unchanged, so an empty password is stored as
            // empty text.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // CurrentUser scope means only the same Windows account can decrypt the value; no
            // extra entropy is used.
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        private static string UnprotectValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return value;
            }
            catch (CryptographicException)
            {
                return value;
            }
        }
    }
}
