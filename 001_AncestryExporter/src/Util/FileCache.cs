using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BRIVIVEL.Core.Helpers
{
    /// <summary>
    /// A disk cache of downloaded files (head images), kept in ./Cache/ and named by the hash of
    /// their address, so that a book made again does not download them again.
    /// </summary>
    public class FileCache
    {
        public const string CacheFolder = "./Cache";

        static readonly FileCache instance = new FileCache();
        readonly Dictionary<string, string> files = new Dictionary<string, string>();

        public static FileCache GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Reads the list of cached files from the cache folder.
        /// </summary>
        public void LoadCaches()
        {
            lock (files)
            {
                files.Clear();
                if (!Directory.Exists(CacheFolder)) return;
                foreach (string file in Directory.GetFiles(CacheFolder))
                {
                    files[Path.GetFileName(file)] = file;
                }
            }
        }

        /// <summary>
        /// The cached file of an address, or null.
        /// </summary>
        public string GetFile(string url)
        {
            string path;
            lock (files)
            {
                return files.TryGetValue(Key(url), out path) ? path : null;
            }
        }

        public string AddFile(string url, byte[] data)
        {
            Directory.CreateDirectory(CacheFolder);
            string path = Path.Combine(CacheFolder, Key(url));
            File.WriteAllBytes(path, data);
            lock (files)
            {
                files[Key(url)] = path;
            }
            return path;
        }

        static string Key(string url)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(url)).Select(b => b.ToString("x2")));
            }
        }
    }
}
