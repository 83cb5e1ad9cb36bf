/*
 * Rendering contract: a renderer draws onto a PdfSharp XGraphics from FTTree, a current page index
 * and two page definitions. It also has a preview flag and two single-PNG exports, one of which
 * returns a string.
 */
using AncestryExporter.Bll;
using AncestryExporter.Model.Tree;
using PdfSharp.Drawing;

namespace AncestryExporter.UI.Preview
{
    public interface IRenderer
    {
        Tree FTTree { get; set; }
        void Render(XGraphics gfx);
        int CurrentPageIndex { get; set; }
        PageDefine PageDefine0 { get; set; }
        PageDefine PageDefine1 { get; set; }
        bool IsPreview { get; set; }
        void ExportSinglePNG();
        string ExportHanglinSinglePNG();
    }
}
