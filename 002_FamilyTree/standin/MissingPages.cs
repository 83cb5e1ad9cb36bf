// Pages that MainWindow, PageWelcome2 and the export page create but whose code is not in this
// source. Each has only the constructor and the members its callers use, and shows a line saying
// that it is missing in place of the page.
using System.Windows;
using System.Windows.Controls;

namespace FamilyTree
{
    /// <summary>
    /// A page whose code is not in this source: it shows its name and that note.
    /// </summary>
    public abstract class MissingPage : Page
    {
        protected MissingPage()
        {
            Title = GetType().Name;
            Background = System.Windows.Media.Brushes.White;
            Content = MissingLine(Title);
        }

        /// <summary>The line shown in place of a page, or a page's mode, whose code is missing.</summary>
        public static TextBlock MissingLine(string name)
        {
            return new TextBlock { Text = name + "：此页面的代码不在本源码中。", Margin = new Thickness(20), FontSize = 16 };
        }
    }

    public class PagJPSXGL : MissingPage
    {
        public MainWindow _parentWin;
        public PagJPSXGL(MainWindow parentWin, int action) { _parentWin = parentWin; }
    }

    public class PagJPFZGL : MissingPage
    {
        public PagJPFZGL(MainWindow parentWin, int action) { }
    }

    /// <summary>User management; PageJPYHGL_New and PageJPYHGL_Pwd are its sub-pages.</summary>
    public class PageJPYHGL : MissingPage
    {
        public MainWindow _parentWin;
        public PageJPYHGL(int action) { }
    }

    public class PagJPXXDCNew : MissingPage
    {
        public PagJPXXDCNew(MainWindow parentWin, int action) { }
    }

    public class PagJPXXDC : MissingPage
    {
        public PagJPXXDC(MainWindow parentWin, int action) { }
    }

    public class PagJPUKEY : MissingPage
    {
        public PagJPUKEY(MainWindow parentWin) { }
    }

    public class PageJPHP : MissingPage
    {
        public PageJPHP(MainWindow parentWin) { }
    }

    public class PageJPYBQ : MissingPage
    {
        public PageJPYBQ(MainWindow parentWin) { }
    }

    /// <summary>The web/detail page: (kind), (3, url, title), (1, genealogyID, user, "yitiji").</summary>
    public class PageJPWDT : MissingPage
    {
        public MainWindow _parentWin;
        public MainWindow ParentWindow { get => _parentWin; set => _parentWin = value; }
        public string _genealogyID;

        public PageJPWDT(int kind) { }
        public PageJPWDT(int kind, string url, string title) { }
        public PageJPWDT(int kind, string genealogyID, string user, string tag) { _genealogyID = genealogyID; }
    }

    public class PagJPCBGL : MissingPage
    {
        public PagJPCBGL(MainWindow parentWin) { }
    }

    public class PageVolumePage : MissingPage
    {
        public PageVolumePage(MainWindow parentWin) { }
    }

    public class PageGroupService : MissingPage
    {
        public PageGroupService(MainWindow parentWin) { }
    }

    public class PageGroupHeader : MissingPage
    {
        public PageGroupHeader(MainWindow parentWin) { }
    }

    public class PagNewsAXG : MissingPage
    {
        public PagNewsAXG(MainWindow parentWin) { }
    }

    public class GenealogyStyle2 : MissingPage
    {
        public GenealogyStyle2(MainWindow parentWin) { }
    }

    public class PageTrain : MissingPage
    {
        public PageTrain(MainWindow parentWin) { }
    }

    public class PageDAGL : MissingPage
    {
        public PageDAGL(MainWindow parentWin) { }
    }

    public class UpgradePlan : MissingPage
    {
        public MainWindow _parentWin;
        public UpgradePlan(MainWindow parentWin, int action) { _parentWin = parentWin; }
    }

    public class PagJPXXGL : MissingPage
    {
        public PagJPXXGL(MainWindow parentWin, int action) { }
    }

    /// <summary>The export preview of the full-tree-centre style; the export page calls showDaochuyulan.</summary>
    public class PagJPXXDCYL_New : MissingPage
    {
        private readonly MainWindow _parentWin;

        public PagJPXXDCYL_New(MainWindow parentWin, int action, string rankNo, string pageChange) { _parentWin = parentWin; }

        /// <summary>Shows the preview: here this page, in the main frame.</summary>
        public void showDaochuyulan(string rankNo)
        {
            _parentWin.frmMain.Navigate(this);
        }
    }
}
