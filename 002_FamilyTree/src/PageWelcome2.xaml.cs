/*
 * Welcome page that switches between a collapsed and an expanded layout and offers image tiles
 * that open management pages. Clicking the surname text collapses the main window's top row and
 * left column while growing this page's own top and bottom rows, and sets the window's isMaximum
 * flag. The button runs every animation in reverse and clears the flag. Tile clicks navigate the
 * main window's frame only while that flag is true. The constructor does not set _parentWin, so
 * whoever creates the page must assign it before Page_Loaded runs, because that handler reads the
 * user from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Net.Http;
using Newtonsoft;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace FamilyTree
{
    /// <summary>
    /// PageWelcome2.xaml 的交互逻辑
    /// </summary>
    public partial class PageWelcome2 : Page
    {
        /// <summary>
        /// Holds the layout rows, the back image, the navigation frame and the isMaximum flag that
        /// this page toggles.
        /// </summary>
        public MainWindow _parentWin;
        public string _surnName;
        /// <summary>
        /// Server base address read on load; getInfo builds its request URL from it.
        /// </summary>
        private string _connStr;
        private JArray temp;
        public PageWelcome2(string surnName)
        {
            InitializeComponent();
            _surnName = surnName;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();
            // All five text blocks show the same trimmed surname, taken from the logged-in user.
            txtFirstName.Text = txtFirstName05.Text = txtFirstName06.Text = txtFirstName07.Text = txtFirstName08.Text = _parentWin._USER.Surname.Trim();
        }
        private void txtFirstName_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Shows the back image aligned to the top with a 120-pixel right margin; Button_Click
            // hides it again and returns it to the bottom with 10-pixel margins.
            _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            _parentWin.imgBacktoMain.VerticalAlignment = VerticalAlignment.Top;
            _parentWin.imgBacktoMain.Margin = new Thickness(0, 0, 120, 0);
            // Setting this flag enables the tile handlers below, which navigate only while it is
            // true.
            _parentWin.isMaximum = true;
            imgFull.Visibility = Visibility.Hidden;

            #region animation
            GridLengthAnimation gla = new GridLengthAnimation()
            {
                From = new GridLength(60),
                To = new GridLength(0),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseInOut }
            };

            // These assignments replace the initializer's From, To and Duration. The main window's
            // top row therefore shrinks from 60 to 0 pixels in 0.5 seconds, still using the
            // initializer's BackEase.
            gla.From = new GridLength(60.0, System.Windows.GridUnitType.Pixel);
            gla.To = new GridLength(0, System.Windows.GridUnitType.Pixel);
            gla.Duration = TimeSpan.FromSeconds(0.5);
            _parentWin.rowTop.BeginAnimation(RowDefinition.HeightProperty, gla);

            GridLengthAnimation gla01 = new GridLengthAnimation()
            {
                From = new GridLength(200),
                To = new GridLength(0),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseInOut }
            };

            // The same pattern shrinks the main window's left column from 200 to 0 pixels in 0.5
            // seconds.
            gla01.From = new GridLength(200.0, System.Windows.GridUnitType.Pixel);
            gla01.To = new GridLength(0, System.Windows.GridUnitType.Pixel);
            gla01.Duration = TimeSpan.FromSeconds(0.5);
            _parentWin.colLeft.BeginAnimation(ColumnDefinition.WidthProperty, gla01);
            GridLengthAnimation gla02 = new GridLengthAnimation()
            {
                From = new GridLength(0),
                To = new GridLength(100),
                Duration = TimeSpan.FromSeconds(2),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            };

            // The page's own top row opens from 0 to 100 pixels. The initializer's 2 seconds is
            // replaced by 0.5, so all four animations finish together.
            gla02.From = new GridLength(0.0, System.Windows.GridUnitType.Pixel);
            gla02.To = new GridLength(100, System.Windows.GridUnitType.Pixel);
            gla02.Duration = TimeSpan.FromSeconds(0.5);
            this.rTop.BeginAnimation(RowDefinition.HeightProperty, gla02);

            GridLengthAnimation gla03 = new GridLengthAnimation()
            {
                From = new GridLength(0),
                To = new GridLength(53),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            };

            // The bottom row grows to 53 pixels, the height Button_Click animates back down from.
            gla03.From = new GridLength(0.0, System.Windows.GridUnitType.Pixel);
            gla03.To = new GridLength(53, System.Windows.GridUnitType.Pixel);
            gla03.Duration = TimeSpan.FromSeconds(0.5);
            this.rBottom.BeginAnimation(RowDefinition.HeightProperty, gla03);
            #endregion

        }

        /// <summary>
        /// Restores the collapsed layout. Each animation below runs opposite to its counterpart in
        /// txtFirstName_PreviewMouseLeftButtonDown, returning the sizes to 60, 200, 0 and 0 pixels
        /// in 0.5 seconds each.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _parentWin.imgBacktoMain.Visibility = Visibility.Hidden;
            _parentWin.imgBacktoMain.VerticalAlignment = VerticalAlignment.Bottom;
            _parentWin.imgBacktoMain.Margin = new Thickness(0, 0, 10, 10);
            // Clearing the flag stops the tiles from navigating until the layout is expanded
            // again.
            _parentWin.isMaximum = false;
            imgFull.Visibility = Visibility.Visible;

            #region animation
            GridLengthAnimation gla = new GridLengthAnimation()
            {
                From = new GridLength(0),
                To = new GridLength(60),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseInOut }
            };

            gla.From = new GridLength(0.0, System.Windows.GridUnitType.Pixel);
            gla.To = new GridLength(60.0, System.Windows.GridUnitType.Pixel);
            gla.Duration = TimeSpan.FromSeconds(0.5);
            // Because From is set explicitly, the row starts again from 0 and grows to 60 even if
            // the collapse animation is still running.
            _parentWin.rowTop.BeginAnimation(RowDefinition.HeightProperty, gla);

            GridLengthAnimation gla01 = new GridLengthAnimation()
            {
                From = new GridLength(0),
                To = new GridLength(200),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseInOut }
            };

            gla01.From = new GridLength(0, System.Windows.GridUnitType.Pixel);
            gla01.To = new GridLength(200, System.Windows.GridUnitType.Pixel);
            gla01.Duration = TimeSpan.FromSeconds(0.5);
            _parentWin.colLeft.BeginAnimation(ColumnDefinition.WidthProperty, gla01);

            GridLengthAnimation gla02 = new GridLengthAnimation()
            {
                From = new GridLength(100),
                To = new GridLength(0),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            };

            gla02.From = new GridLength(100.0, System.Windows.GridUnitType.Pixel);
            gla02.To = new GridLength(0, System.Windows.GridUnitType.Pixel);
            gla02.Duration = TimeSpan.FromSeconds(0.5);
            this.rTop.BeginAnimation(RowDefinition.HeightProperty, gla02);

            GridLengthAnimation gla03 = new GridLengthAnimation()
            {
                From = new GridLength(53),
                To = new GridLength(0),
                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase() { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            };

            gla03.From = new GridLength(53, System.Windows.GridUnitType.Pixel);
            gla03.To = new GridLength(0, System.Windows.GridUnitType.Pixel);
            gla03.Duration = TimeSpan.FromSeconds(0.5);
            this.rBottom.BeginAnimation(RowDefinition.HeightProperty, gla03);
            #endregion
        }

        private void img_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img1_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens an external site in a separate browser process, whether or not the layout is
            // expanded.
            System.Diagnostics.Process.Start("iexplore.exe", "http://www.genealogy-portal.example");
        }

        /// <summary>
        /// 获取用户的族谱信息
        /// </summary>
        private JArray getInfo()
        {
            // The user's uid and Username are trimmed and sent as query parameters to the
            // genealogy endpoint.
            string uid = _parentWin._USER.uid.ToString().Trim();
            string Username = _parentWin._USER.Username.ToString().Trim();

            string url = _connStr + "/api/Genealogy/GenealogyNull?p_UserID=" + uid + "&p_Username=" + Username;
            JArray array = new JArray();
            string result = HttpClientHelper.GetResponse(url);
            JObject json = (JObject)JsonConvert.DeserializeObject(result);
            // Data is used only when Result trims to "1"; otherwise the empty JArray created above
            // is returned, so callers can test Count without a null check.
            if (json["Result"].ToString().Trim().Equals("1"))
            {
                array = (JArray)json["Data"];
            }
            return array;

        }

        private void img4_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img4_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img4_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every tile handler follows this shape: when the layout is expanded, it navigates the
            // main frame to a new page built with the main window and keeps the back image
            // visible.
            if (_parentWin.isMaximum)
            {
                PageDAGL _page = new PageDAGL(_parentWin);
                _parentWin.frmMain.Navigate(_page);
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }

        }

        private void img2_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img2_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img2_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_parentWin.isMaximum)
            {
                PagJPXXGL _page = new PagJPXXGL(_parentWin, 1);
                string _GenealogyID = string.Empty;
                JArray array = getInfo();
                // An ID is passed only when the user has exactly one genealogy record. With zero
                // or two records, for example, _GenealogyID stays string.Empty.
                if (array.Count == 1)
                {
                    _GenealogyID = array[0]["GenealogyID"].ToString().Trim();
                }
                PageJPWDT pg = new PageJPWDT(1, _GenealogyID, _parentWin._USER.Username, "yitiji");
                _parentWin.frmMain.Navigate(pg);
                // PageJPWDT's constructor takes no window, so its ParentWindow is assigned
                // separately after the Navigate call.
                pg.ParentWindow = _parentWin;

                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }
        }

        private void img3_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img3_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img3_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same gate as the other tiles: outside the expanded layout, a click on this image
            // does nothing.
            if (_parentWin.isMaximum)
            {
                PageCTGL _page = new PageCTGL(_parentWin);
                _parentWin.frmMain.Navigate(_page);
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }
        }

        private void img5_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img5_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img5_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens PageXSQYGL only in the expanded layout.
            if (_parentWin.isMaximum)
            {
                PageXSQYGL _page = new PageXSQYGL(_parentWin);
                _parentWin.frmMain.Navigate(_page);
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }
        }

        private void img6_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img6_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img6_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens PageXMRGL only in the expanded layout.
            if (_parentWin.isMaximum)
            {
                PageXMRGL _page = new PageXMRGL(_parentWin);
                _parentWin.frmMain.Navigate(_page);
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }
        }

        private void img7_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void img7_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void img7_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens PageXSWHGL only in the expanded layout; the back image stays visible so the
            // user can return.
            if (_parentWin.isMaximum)
            {
                PageXSWHGL _page = new PageXSWHGL(_parentWin);
                _parentWin.frmMain.Navigate(_page);
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }
        }
    }
}
