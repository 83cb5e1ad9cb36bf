/*
 * Renderer for a PeopleListTree. It takes the generic tree through FTTree, where a tree of another
 * type is stored as null. Render draws nothing, ExportSinglePNG does nothing and
 * ExportHanglinSinglePNG returns an empty string. PrintingTree and FTTree are two views of the
 * same stored value.
 */
using AncestryExporter.Bll;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using Newtonsoft.Json;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace AncestryExporter.UI.Preview
{
    class PeopleListRenderer : IRenderer
    {
        public PeopleListTree PrintingTree { get; set; }
        public int CurrentPageIndex { get; set; }
        public PageDefine PageDefine0 { get; set; }
        public PageDefine PageDefine1 { get; set; }    

        public bool IsPreview { get; set; }

        /// <summary>
        /// Getting FTTree returns PrintingTree, and setting it replaces PrintingTree.
        /// </summary>
        public Model.Tree.Tree FTTree
        {
            get
            {
                return PrintingTree;
            }
            set
            {
                PrintingTree = value as PeopleListTree;
            }
        }
  
        public void ExportSinglePNG()
        {

        }

        public string ExportHanglinSinglePNG()
        {
            return string.Empty;
        }
        double CurrentPageX2 = 0.0d;
        double CurrentPageX1 = 0.0d;
    
        Bitmap cacheBitmap;
        RankRuler _lastRankRuler = null;        
        public void Render(XGraphics gfx)
        {          
 
        }
    }
}
