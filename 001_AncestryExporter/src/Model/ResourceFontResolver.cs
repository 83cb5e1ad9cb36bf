using PdfSharp.Fonts;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;

namespace AncestryExporter.Model
{
    /// <summary>
    /// Gives PDFsharp the fonts of ./Resource/, the folder from which Style loads them: a family
    /// is found by the family name in a font file, or by the file's name (黑体 is 黑体.ttf);
    /// any other name takes simfang.ttf, as Style does.
    /// </summary>
    public class ResourceFontResolver : IFontResolver
    {
        const string Folder = "./Resource";
        const string DefaultFont = "./Resource/simfang.ttf";

        readonly Dictionary<string, string> files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public ResourceFontResolver()
        {
            if (!Directory.Exists(Folder)) return;
            foreach (string file in Directory.GetFiles(Folder))
            {
                string extension = Path.GetExtension(file).ToLowerInvariant();
                if (extension != ".ttf" && extension != ".otf") continue;
                files[Path.GetFileNameWithoutExtension(file)] = file;
                using (PrivateFontCollection collection = new PrivateFontCollection())
                {
                    collection.AddFontFile(file);
                    foreach (var family in collection.Families)
                    {
                        if (!files.ContainsKey(family.Name)) files[family.Name] = file;
                    }
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string file;
            if (!files.TryGetValue(familyName, out file)) file = DefaultFont;
            return new FontResolverInfo(file, isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }
    }
}
