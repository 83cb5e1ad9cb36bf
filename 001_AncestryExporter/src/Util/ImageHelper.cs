/*
 * Returns the picture at an address. The first call downloads its bytes into the file cache, and
 * later calls read the cached file.
 */
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace BRIVIVEL.Core.Helpers
{
    /// <summary>
    /// Loads a picture from its address, through the file cache.
    /// </summary>
    public static class ImageHelper
    {
        public static async Task<Image> ReadUrlImageToStreamAsync(string url)
        {
            string path = FileCache.GetInstance().GetFile(url);
            if (path == null)
            {
                using (WebClient client = new WebClient())
                {
                    // If the download fails, the exception leaves the method before AddFile, so
                    // nothing is cached.
                    byte[] data = await client.DownloadDataTaskAsync(url);
                    path = FileCache.GetInstance().AddFile(url, data);
                }
            }
            // The file is read fully into memory first, so the returned image does not hold the
            // cache file open.
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }
    }
}
