/*
 * Code-behind for a WPF page whose only behaviour is a back button that returns the main window's
 * frame frmMain to its previous page.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Net.Http;

namespace FamilyTree
{
    /// <summary>
    /// PageJPYHGL_New.xaml 的交互逻辑
    /// </summary>
    public partial class PageJPYHGL_New : Page
    {

        /// <summary>
        /// Must be assigned by whoever creates the page before the button is clicked, since
        /// Button_Click reaches frmMain through it.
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


        public PageJPYHGL_New()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_parentWin.frmMain.CanGoBack == true)
            {
                _parentWin.frmMain.GoBack();
            }
        }
    }
}
