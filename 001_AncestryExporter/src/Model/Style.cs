/*
 * Global drawing settings shared by all layouts and renderers, plus font loading from the
 * ./Resource folder. Fonts from GetFont are cached by key in a static dictionary. Every cached
 * font uses the family loaded from the 黑体 resource file. GetFontByName builds a new font on each
 * call. The public static fields are read directly by other classes, so changing them affects
 * every later layout or draw.
 */
using Newtonsoft.Json;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using AncestryExporter.Configration;
using Newtonsoft.Json.Converters;
using PdfSharp.Drawing.Layout;
namespace AncestryExporter.Model
{
    public static class Style
    {
        /// <summary>
        /// Installs the resource font resolver only when none is set, so one set up elsewhere stays
        /// in place.
        /// </summary>
        static Style()
        {
            if (PdfSharp.Fonts.GlobalFontSettings.FontResolver == null)
            {
                PdfSharp.Fonts.GlobalFontSettings.FontResolver = new ResourceFontResolver();
            }
        }

        public static bool DrawRankInFrame = false;



        public static Image A4MarkImage { get; set; }

        public static Image DefaultHeadImg { get; set; }

        static string FamilyTextFont = "仿宋";
        static System.Drawing.FontFamily FontFamily = null;

        public static int ContentWidth = 410;

        /// <summary>
        /// Size depends on RankCout (16 when it is 5, else 10), and each size uses its own cache
        /// key, so switching RankCout changes the font returned.
        /// </summary>
        public static XFont Content_Pepole_Text_Font_4
        {
            get
            {

                if (RankCout == 5)
                {
                    return GetFont(16, XFontStyle.Regular, "Content_Pepole_Text_Font_Five_4");
                }
                else
                {
                    return GetFont(10, XFontStyle.Regular, "Content_Pepole_Text_Font_Ten_4");
                }
            }
        }
        static Dictionary<string, XFont> fonts = new Dictionary<string, XFont>();
        /// <summary>
        /// The key alone decides the cache hit, so a later call with the same key but a different
        /// size or style returns the first font. The font family is loaded on the first call and
        /// kept.
        /// </summary>
        public static XFont GetFont(int size, XFontStyle style, string key)
        {
            if (FontFamily == null)
            {
                FontFamily = GetFontFamily();
            }
            if (fonts.ContainsKey(key))
            {
                return fonts[key];
            }
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            XFont f = new XFont(FontFamily.Name, size, style, options);
            fonts.Add(key, f);
            return f;
        }

        /// <summary>
        /// Builds a new XFont each time. Names not in the mapping fall back to simfang.ttf.
        /// </summary>
        public static XFont GetFontByName(string fontName, int size, XFontStyle style)
        {
           
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
            var fontFamily = GetFontFamily(fontName);
            XFont f = new XFont(fontFamily.Name, size, style, options);
            return f;
        }
        /// <summary>
        /// Paths are relative to the working directory, so the Resource folder must sit beside it.
        /// </summary>
        static FontFamily GetFontFamily()
        {
            PrivateFontCollection collection = new PrivateFontCollection();
            string path = string.Empty;
            path = "./Resource/黑体.ttf";
            collection.AddFontFile(path);
            return collection.Families[0];
        }
        static FontFamily GetFontFamily(string fontName)
        {
            PrivateFontCollection collection = new PrivateFontCollection();
            string path = "./Resource/simfang.ttf";
            if (fontName == "宋体")
            {
                path = "./Resource/simfang.ttf";
            }
            else if (fontName == "楷体")
            {
                path = "./Resource/楷体.ttf";
            }
            else if (fontName == "隶书")
            {
                path = "./Resource/SIMLI.TTF";
            }
            else if (fontName == "黑体")
            {
                path = "./Resource/黑体.ttf";
            }
            else if (fontName == "仿宋体")
            {
                path = "./Resource/simfang.ttf";
            }
            else if (fontName == "华文楷体")
            {
                path = "./Resource/STKAITI.TTF";
            }
            else if (fontName == "华文隶书")
            {
                path = "./Resource/STLITI.TTF";
            }
            else if (fontName == "华文宋体")
            {
                path = "./Resource/STSONG.TTF";
            }
            else if (fontName == "华文仿宋")
            {
                path = "./Resource/STFANGSO.TTF";
            }
            else if (fontName == "华文细黑")
            {
                path = "./Resource/STXIHEI.TTF";
            }
            else if (fontName == "大标宋简体")
            {
                path = "./Resource/方正大标宋简体.ttf";
            }
            else if (fontName == "大标宋繁体")
            {
                path = "./Resource/FZDBSFW_0.TTF";
            }
            else if (fontName == "方正隶书简体")
            {
                path = "./Resource/FZLSJW.TTF";
            }
            else if (fontName == "方正隶书繁体")
            {
                path = "./Resource/FZLSFW.TTF";
            }
            else if (fontName == "方正姚体")
            {
                path = "./Resource/FZYTK.TTF";
            }
            else if (fontName == "方正黑体简体")
            {
                path = "./Resource/FZHTJW.TTF";
            }
            collection.AddFontFile(path);
            return collection.Families[0];
        }

        public static int RankCout = 5;

        public static bool DrawSpouse = false;

        public static bool DrawPageNum = true;

        public static bool DrawBackWord = true;

        public static bool DrawPageCode = true;

        public static PDFOption PDFOption = PDFOption.Both;

        public static int PDFStartPage = 1;

        public static bool OnlyDrawFirstFivePeriod = false;

        public static TreeSortOrder TreeSortOrder = TreeSortOrder.Period;

        /// <summary>
        /// Points per millimetre from the A4 width. A4 is 595 points wide, so 10 mm gives about
        /// 28.3 points, and the result does not depend on PageSize.
        /// </summary>
        public static double ConvertMMToPoint(double mm)
        {
            XSize size = PdfSharp.PageSizeConverter.ToSize(PageSize.A4);
            return mm * size.Width / 210;
        }

        public static PageSize PageSize = PageSize.A4;
        public static bool ShowGirl = true;
        public static OushiDetailType oushiDetailTypoe =  OushiDetailType.Classic;
        public static BiographyOrder biographyOrder = BiographyOrder.Branch;
        
        public static int TitleStrMargin = 15;
    }
}
