using System;
using System.Security.Cryptography;
using System.Text;

namespace AncestryExporter.Util
{
    /// <summary>
    /// The request signature of the genealogy server: MD5 of the UTF-8 text as lower-case hex,
    /// and the time stamp in seconds since 1970-01-01 UTC.
    /// </summary>
    public static class MD5Helper
    {
        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash) sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public static int ConvertDateTimeInt(DateTime time)
        {
            return (int)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
