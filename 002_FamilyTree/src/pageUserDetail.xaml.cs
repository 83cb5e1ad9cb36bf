/*
 * Code-behind for a WPF page that loads its XAML content and holds a main window reference, which
 * PageUserInfo assigns through the public field before navigating here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;

namespace FamilyTree
{
    /// <summary>
    /// PageUserDetail.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserDetail : Page
    {
        public MainWindow _parentWin;

        public MainWindow ParentWindow
        {
            get
            {
                return this._parentWin;
            }
            set
            {
                this._parentWin = value;
            }
        }

        public PageUserDetail()
        {
            InitializeComponent();
        }
    }
}
