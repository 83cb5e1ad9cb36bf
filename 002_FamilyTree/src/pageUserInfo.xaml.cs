/*
 * Hosts a five-item label menu. Each entry sends the embedded frame frmUser to a newly created
 * child page, and the password page is shown first when the page loads. Hovering a label first
 * resets all five labels to black text with a transparent border, then highlights the hovered one
 * in the accent colour (RGB 255, 49, 53). Clicking a label highlights it before navigating. The
 * main window reference must be set before the page loads, because it is passed on to the password
 * and detail pages and the back button uses it to step back in the main window's frame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Net.Http;

using System.Drawing;
using System.Windows.Input;

namespace FamilyTree
{
    /// <summary>
    /// PageUserInfo.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserInfo : Page
    {
        /// <summary>
        /// Not set by the constructor, so whoever creates the page must assign it directly or
        /// through ParentWindow before the page loads or the back button is clicked.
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

        public PageUserInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hover handler for the labels. All five are reset first so that only the label that
        /// raised the event stays highlighted. This is also the only place where highlights left by
        /// earlier clicks are cleared.
        /// </summary>
        private void lblMenu1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var lbl = sender as Label;
            lblMenu1.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
            lblMenu1.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            lblMenu2.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
            lblMenu2.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            lblMenu3.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
            lblMenu3.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            lblMenu4.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
            lblMenu4.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);
            lblMenu5.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
            lblMenu5.BorderBrush = new SolidColorBrush(System.Windows.Media.Colors.Transparent);

            lbl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
            lbl.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
        }

        private void lblMenu1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Highlights the clicked label without resetting the others, then shows a new PageUserBase
        /// instance in frmUser, created again on every click.
        /// </summary>
        private void lblMenu1_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var lbl = sender as Label;
            lbl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
            lbl.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));

            PageUserBase childPage = new PageUserBase();
            frmUser.Navigate(childPage);
        }

        private void lblMenu2_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var lbl = sender as Label;
            lbl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
            lbl.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));

            PageUserContract childPage = new PageUserContract();
            frmUser.Navigate(childPage);
        }

        private void lblMenu3_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var lbl = sender as Label;
            lbl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
            lbl.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));

            // PageUserPWD receives the main window through its constructor, while the detail page
            // gets it assigned after construction.
            PageUserPWD childPage = new PageUserPWD(this._parentWin);
            frmUser.Navigate(childPage);
        }

        private void lblMenu4_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var lbl = sender as Label;
            lbl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
            lbl.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));

            PageUserFace childPage = new PageUserFace();
            frmUser.Navigate(childPage);
        }

        /// <summary>
        /// Steps back in the main window's frame frmMain, not in frmUser. The CanGoBack check keeps
        /// GoBack from being called when that frame has no back entries, which would otherwise
        /// throw.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_parentWin.frmMain.CanGoBack == true)
            {
                _parentWin.frmMain.GoBack();
            }
        }

        private void lblMenu5_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var lbl = sender as Label;
            lbl.Foreground = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));
            lbl.BorderBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 49, 53));

            PageUserDetail childPage = new PageUserDetail();
            // Set before Navigate so the detail page holds the same main window reference as this
            // page.
            childPage._parentWin = this._parentWin;
            frmUser.Navigate(childPage);
        }

        /// <summary>
        /// Puts the password page into frmUser as its initial content. Because Loaded can fire
        /// again if the page is reloaded, each load navigates to a fresh password page.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            PageUserPWD childPage = new PageUserPWD(this._parentWin);
            frmUser.Navigate(childPage);
        }
    }
}
