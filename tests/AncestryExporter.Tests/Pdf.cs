using Docnet.Core;
using Docnet.Core.Models;
using System.Text;

namespace AncestryExporter.Tests
{
    /// <summary>
    /// Reads a PDF as a reader does, with PDFium.
    /// </summary>
    static class Pdf
    {
        public static string[] PageTexts(string file)
        {
            using (var reader = DocLib.Instance.GetDocReader(file, new PageDimensions(1, 1)))
            {
                var texts = new string[reader.GetPageCount()];
                for (int i = 0; i < texts.Length; i++)
                {
                    using (var page = reader.GetPageReader(i)) texts[i] = page.GetText();
                }
                return texts;
            }
        }

        public static string Text(string file)
        {
            return string.Join("\n", PageTexts(file));
        }

        /// <summary>
        /// The text with the line breaks of vertical columns taken out.
        /// </summary>
        public static string Flat(string text)
        {
            var sb = new StringBuilder();
            foreach (char c in text) if (!char.IsWhiteSpace(c)) sb.Append(c);
            return sb.ToString();
        }
    }
}
