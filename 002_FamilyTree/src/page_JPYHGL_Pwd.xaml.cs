/*
 * Code-behind for a WPF page with a back button that returns the main window's frame frmMain to
 * its previous page, plus an empty Loaded handler.
 */
using System.Web;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace FamilyTree
{
    /// <summary>
    /// PageJPYHGL_Pwd.xaml 的交互逻辑
    /// </summary>
    public partial class PageJPYHGL_Pwd : Page
    {
        /// <summary>
        /// Must be set by the creator before the back button is clicked, because Button_Click reads
        /// frmMain through this reference.
        /// </summary>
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


        public PageJPYHGL_Pwd()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // CanGoBack guards the call because GoBack throws when frmMain has no back entries.
            if (_parentWin.frmMain.CanGoBack == true)
            {
                _parentWin.frmMain.GoBack();
            }
        }
    }
}
