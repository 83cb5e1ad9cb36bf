using System.IO;
using System.Text;

namespace AncestryExporter.Util
{
    /// <summary>
    /// Reads and writes the directory (index) files that a pagoda export leaves in ./DirectoryData/,
    /// where the client's directory export lists them.
    /// </summary>
    public static class FileHelper
    {
        public const string DirectoryFolder = "./DirectoryData";

        /// <summary>
        /// The file's text, or an empty string when it is missing or cannot be read.
        /// </summary>
        public static string ReadFile(string path)
        {
            try
            {
                return File.ReadAllText(path, Encoding.UTF8);
            }
            catch (IOException)
            {
                return string.Empty;
            }
            catch (System.UnauthorizedAccessException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the directory JSON as ./DirectoryData/&lt;name&gt;.json.
        /// </summary>
        public static void SaveDirectoy(string json, string name)
        {
            Directory.CreateDirectory(DirectoryFolder);
            File.WriteAllText(Path.Combine(DirectoryFolder, name + ".json"), json, Encoding.UTF8);
        }
    }
}
