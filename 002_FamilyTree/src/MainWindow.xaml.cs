/*
 * Acts as the main shell window of the genealogy client: a left menu of collapsible sections, a
 * bottom menu strip and the frame frmMain, into which the click handlers navigate freshly built
 * pages, usually passing this window so each page can reach back into it. The logged-in user in
 * _USER and, when supplied, the key rights in _UKEYRIGHT drive the labels, the admin and
 * key-version checks that gate several menu items, and the user id and name sent to the server.
 * GenealogyDataTable fetches the user's genealogy list over HTTP, stores it in GenealogyTalble and
 * returns it. Handlers that need a genealogy read row 0 of that result, and OutPrintOpen and
 * OutPrinZN read the stored field, so the fetch must run before them. A constructor runs first,
 * then Window_Loaded applies the configured version's layout and checks the server for a newer
 * release.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.Diagnostics;
using System.Data;
using FamilyTree.Model;

namespace FamilyTree
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
       
        /// <summary>
        /// The logged-in user, set by every constructor; its uid, Username, Realname, Surname, Type
        /// and Mobilephone are read throughout the handlers, so it must be non-null once the window
        /// is in use.
        /// </summary>
        public LoginUser _USER;
        /// <summary>
        /// Key rights record, assigned only by the three-argument constructor; GetUserType and the
        /// key-version gates for non-admin users dereference it, so those paths depend on the
        /// window having been built with that constructor.
        /// </summary>
        public cs_ukeyrightinfo _UKEYRIGHT;
        public PagBXJP pagebxjp;
        /// <summary>
        /// Last genealogy list fetched by GenealogyDataTable, replaced by a new table on each call
        /// and left empty when the server returned nothing; OutPrintOpen and OutPrinZN index row 0
        /// of it directly, so it only reflects the server after a fresh fetch.
        /// </summary>
        public DataTable GenealogyTalble;
        /// <summary>
        /// Version string read from the configuration in Window_Loaded; the constructor parameter
        /// of the same name only feeds the title text and does not set this field.
        /// </summary>
        public String Version;
        public string _surnName;
        private String _connStr;
        private JArray temp;

        //最大化标志
        public bool isMaximum = false;
        /// <summary>
        /// Minimal constructor: builds the XAML tree, applies the full-screen helper to this window
        /// and stores the user, without setting _UKEYRIGHT or contacting the server.
        /// </summary>
        public MainWindow(LoginUser loginUser)
        {
            InitializeComponent();

            FullScreenManager.RepairWpfWindowFullScreenBehavior(this);

            this._USER = loginUser;
            
        }

        /// <summary>
        /// Constructor that shows the passed version with a recommended-resolution note, then,
        /// before the window is displayed, asks the server for a newer release and fetches the
        /// genealogy list, prompting the user to create a genealogy when that list has no rows.
        /// </summary>
        public MainWindow(LoginUser loginUser,String Version)
        {
            // InitializeComponent comes first so that txtVersion and the other named elements
            // exist before the lines below touch them.
            InitializeComponent();
            FullScreenManager.RepairWpfWindowFullScreenBehavior(this);
            this._USER = loginUser;
            this.txtVersion.Text = Version + "软件推荐分辨率：1920*1080";

            // Blocks on an HTTP request and may show the update dialog; Window_Loaded calls the
            // same check again, so with this constructor the server is asked twice per window.
            GetHostNewVersion();

            // GenealogyDataTable performs its own blocking request and may show its own notice; a
            // null response yields an empty table, which also leads to the create-genealogy prompt
            // here.
            if (this.GenealogyDataTable().Rows.Count == 0)
            {
                System.Windows.MessageBox.Show("温馨提示：您尚未创建家谱，点击【壹 家谱人员录入】创建家谱！");
            }
            else
            {
            }

            
        }

        /// <summary>
        /// Constructor for sessions with key rights: stores both records and builds the title from
        /// the key's note1, two spaces and the version, e.g. note1 "A" and version "v2" give "A
        /// v2". Unlike the two-argument form it makes no server calls at construction.
        /// </summary>
        public MainWindow(LoginUser loginUser, String Version, cs_ukeyrightinfo ukeyright)
        {
            InitializeComponent();
            FullScreenManager.RepairWpfWindowFullScreenBehavior(this);
            this._USER = loginUser;
            this.txtVersion.Text = ukeyright.note1 +"  "+ Version;
            this._UKEYRIGHT = ukeyright;
        }
        /// <summary>
        /// Runs once the window has loaded: reads the configured version into the Version field,
        /// fills the user label, shapes the layout according to that version and finally checks for
        /// a newer release.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
              // From here on the Version field holds the configuration value, which the exact
              // "V4.0.01" comparison further down tests.
              Version = ReadConfig.getVersion();//获取版本
            this.imgIcon1.Visibility = Visibility.Visible; 
            if (this._USER.Realname == "admin")
            {
            }

            this.txtLoginUser.Text = this._USER.Realname;

            string Surname = _USER.Surname;
            


            // The back-to-main image starts hidden; Bnt_Ancestral under configuration version v2
            // is the handler in this window that makes it visible again.
            this.imgBacktoMain.Visibility= Visibility.Hidden;


            // Configuration version v2 starts in the welcome page: the three bottom images are
            // hidden, a welcome page is navigated to, and Yitiji then applies the full-area layout
            // with its entrance animation.
            if (ReadConfig.getVersion().Equals("v2"))
            {
                this.imgpb.Visibility = Visibility.Hidden;
                this.imglr.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;

                PageWelcome2 page2 = new PageWelcome2(Surname);
                page2._parentWin = this;
                frmMain.Navigate(page2);
                // Yitiji navigates again to a new welcome page of its own, which replaces page2 as
                // the frame's navigation target.
                Yitiji();
            }
            if (ReadConfig.getVersion().Equals("v3"))
            {
            }

            // The left menu is first sized from the primary screen rather than the window, e.g. a
            // screen 1080 pixels high gives 1080 - 65 = 1015; Window_SizeChanged later recomputes
            // it from the window height.
            int height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            leftScroll.Height = height - 65;

            // Version v4 shows the top image as well; imgIcon1 has already been made visible at
            // the start of this method, so setting it again changes nothing.
            if (ReadConfig.getVersion().Equals("v4"))
            {
                this.imgTopImg.Visibility = Visibility.Visible;
                this.imgIcon1.Visibility = Visibility.Visible;
            }







            // The comparison is exact and case-sensitive: only "V4.0.01" shows the bottom menu
            // with a 110-pixel row, while every other value, including the v2, v3 and v4 forms
            // tested above, collapses it and zeroes the row, the same two states SetButoonMenu
            // produces.
            if (Version == "V4.0.01")//V4.0.01
            {
                this.DiBuMeunGrid.Visibility = Visibility.Visible;
                GridLength gh = new GridLength(110);
                DiBuMeun.Height = gh;
            }
            else
            {
                this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
                GridLength gh = new GridLength(0);
                DiBuMeun.Height = gh;
            }


            // Release check run after the layout is in place, so the update prompt appears over an
            // already arranged window.
            GetHostNewVersion();
        }

        /// <summary>
        /// Compares the phone number bound to the key with the logged-in user's phone and warns
        /// when they differ, unless the key's note1 is the trial-edition label. It reads
        /// _UKEYRIGHT, so it needs the three-argument constructor.
        /// </summary>
        public void GetUserType()
        {
            String Type = this._USER.Type.ToString();
            String Mobilephone = _UKEYRIGHT.linkpersonphone;
            String LoginMobilephone = _USER.Mobilephone.ToString();
            String Note1 = _UKEYRIGHT.note1;
            // The comparisons are exact string tests, so a phone number that differs only by
            // spacing or formatting still triggers the mismatch warning.
            if (Note1 != "试用版")
            {
                if (LoginMobilephone != Mobilephone)
                {
                    System.Windows.MessageBox.Show("温馨提示：您的UK与您账号不匹配，请联系修谱王客服帮您核实处理,客服微信：13900000000");
                }
            }
            if (Type == "5" || Type == "6")
            {
            }

        }
        //按钮行为
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // Shuts the whole application down rather than closing this window, so any hidden
            // windows, such as a main window hidden by logout, end as well.
            System.Windows.Application.Current.Shutdown();
        }

        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left mouse button to be down, which this left-button-down
            // event guarantees; pressing anywhere on the grid starts moving the window.
            DragMove();
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                mainGrid.Margin = new Thickness(0, 0, 0, 0);
            }
            else
            {
                mainGrid.Margin = new Thickness(0, 0, 0, 0);

            }

            // Keeps the left menu 65 pixels shorter than the window after every resize, e.g. a
            // window height of 900 gives 835, replacing the screen-based height set in
            // Window_Loaded.
            leftScroll.Height = this.Height - 65;
        }

        /// <summary>
        /// Toggles between maximized and normal; the resulting size change runs Window_SizeChanged,
        /// which re-sizes the left menu.
        /// </summary>
        private void ButtonMax_Click(object sender, RoutedEventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
            }
            else
            {
                this.WindowState = WindowState.Maximized;
            }
        }

        private void ButtonMin_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;

        }

        private void popUserGrid_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Opens the user popup; the logout confirmation and the edit-user image both close it
        /// again before they act.
        /// </summary>
        private void btnShowUserOption_Click(object sender, RoutedEventArgs e)
        {
            this.popUser.IsOpen = true;
        }

        /// <summary>
        /// Only OK on the confirmation closes the popup, opens a new login window and hides this
        /// one. Hiding keeps this window and its state in memory, whereas ButtonClose_Click ends
        /// the application.
        /// </summary>
        private void btnLogout_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = System.Windows.MessageBox.Show("确定要退出当前的用户吗？", "提示", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                this.popUser.IsOpen = false;
                WindowLogin login = new WindowLogin();
                login.Show();//登录窗口重新显示
                this.Hide();//隐藏当前窗口
            }
        }

        /// <summary>
        /// Closes the user popup before navigating so it does not stay open over the user-info page
        /// loaded into frmMain.
        /// </summary>
        private void imgEditUser_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.popUser.IsOpen = false;

            PageUserInfo pageuserinfo = new PageUserInfo();
            pageuserinfo._parentWin = this;
            frmMain.Navigate(pageuserinfo);
        }

        private void btnShowUserOption_Click(object sender, MouseButtonEventArgs e)
        {

        }
        #region 菜单事件
        //系统
        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // The system menu image replays the same welcome-page layout and entrance animation
            // that the v2 start path in Window_Loaded uses.
            Yitiji();


        }

        /// <summary>
        /// Shows the welcome page in a full-area layout: navigates to a new welcome page for the
        /// user's surname, hides the back image, sets isMaximum, hides the page's own full-screen
        /// image, collapses the shell's top row and left column, then animates the page's top and
        /// bottom rows open.
        /// </summary>
        private void Yitiji()
        {
            PageWelcome2 page = new PageWelcome2(_USER.Surname);
            frmMain.Navigate(page);
            page._parentWin = this;
            this.imgBacktoMain.Visibility = Visibility.Collapsed;
            isMaximum = true;
            page.imgFull.Visibility = Visibility.Hidden;
            // Setting the shell's top row and left column to zero width and height gives their
            // space to the rest of the layout while the welcome page is shown.
            this.rowTop.Height = new GridLength(0);
            this.colLeft.Width = new GridLength(0);

            // Grows the page's top row from 0 to 100 pixels; BackEase in EaseOut mode with
            // amplitude 0.3 overshoots slightly past the target near the end before settling on
            // 100.
            GridLengthAnimation animation = new GridLengthAnimation()
            {
                From = new GridLength(0, GridUnitType.Pixel), //起始宽度  
                To = new GridLength(100, GridUnitType.Pixel), //目标宽度  动画效果：缓动效果【快慢】

                Duration = TimeSpan.FromSeconds(2),//持续时间 两秒    
                EasingFunction = new BackEase { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            };

            // These assignments override the initializer values, so the effective run is 0 to 100
            // pixels over 0.5 seconds instead of the 2 seconds set above; the easing function is
            // kept.
            animation.From = new GridLength(0, GridUnitType.Pixel); //起始宽度  
            animation.To = new GridLength(100, GridUnitType.Pixel); //目标宽度  

            animation.Duration = TimeSpan.FromSeconds(0.5);

            // A WPF animation holds its final value by default (FillBehavior HoldEnd), so the row
            // stays at 100 pixels and later local assignments to its height do not show while the
            // animation holds.
            page.rTop.BeginAnimation(RowDefinition.HeightProperty, animation);

            // Same pattern for the page's bottom row, growing 0 to 53 pixels; the following lines
            // again replace the 1-second duration with 0.5 seconds.
            GridLengthAnimation animation2 = new GridLengthAnimation()
            {
                From = new GridLength(0, GridUnitType.Pixel), //起始宽度  
                To = new GridLength(53, GridUnitType.Pixel), //目标宽度  动画效果：缓动效果【快慢】

                Duration = TimeSpan.FromSeconds(1),
                EasingFunction = new BackEase { Amplitude = 0.3, EasingMode = EasingMode.EaseOut }
            };

            animation2.From = new GridLength(0, GridUnitType.Pixel); //起始宽度  
            animation2.To = new GridLength(53, GridUnitType.Pixel); //目标宽度  

            animation2.Duration = TimeSpan.FromSeconds(0.5);

            //rBottom
            page.rBottom.BeginAnimation(RowDefinition.HeightProperty, animation2);
        }


        //壹_家谱修订
        private void StackPanel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Toggles the office section: a visible submenu is collapsed with the plain tabHeader
            // style and the up.png arrow, a hidden one is shown with tabHeaderSelected and
            // up-1.png. The icon and the red text colour (255, 49, 53) are the same in both
            // branches.
            if (subOffice.Visibility == Visibility.Visible)
            {
                subOffice.Visibility = Visibility.Collapsed;
                // FindResource throws when the key is missing from the resources in scope, and the
                // as cast yields null if the resource is not a Style.
                stackOffice.Style = FindResource("tabHeader") as Style;
                imgOffice.Source = new BitmapImage(new Uri("Image/menu1-1.png", UriKind.Relative));
                txtOffice.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
                imgOffice2.Source = new BitmapImage(new Uri("Image/up.png", UriKind.Relative));
            }
            else
            {
                subOffice.Visibility = Visibility.Visible;
                stackOffice.Style = FindResource("tabHeaderSelected") as Style;
                imgOffice.Source = new BitmapImage(new Uri("Image/menu1-1.png", UriKind.Relative));
                txtOffice.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
                imgOffice2.Source = new BitmapImage(new Uri("Image/up-1.png", UriKind.Relative));
            }
        }
        /// <summary>
        /// Hovering only swaps the arrow to up-1.png; the icon and colour are set to the values
        /// they already carry.
        /// </summary>
        private void stackOffice_MouseEnter(object sender, MouseEventArgs e)
        {
            imgOffice.Source = new BitmapImage(new Uri("Image/menu1-1.png", UriKind.Relative));
            txtOffice.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
            imgOffice2.Source = new BitmapImage(new Uri("Image/up-1.png", UriKind.Relative));
        }
        /// <summary>
        /// Leaving always sets the arrow back to up.png, whichever state the section is in, so an
        /// expanded section shows up.png after the pointer moves away.
        /// </summary>
        private void stackOffice_MouseLeave(object sender, MouseEventArgs e)
        {
            imgOffice.Source = new BitmapImage(new Uri("Image/menu1-1.png", UriKind.Relative));
            txtOffice.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
            imgOffice2.Source = new BitmapImage(new Uri("Image/up.png", UriKind.Relative));
        }
        #region 家谱设计
        //家谱设计
        private void lbljpxx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens PagJPSXGL in mode 2 and hides the three bottom images and the bottom menu;
            // lblJpsx opens the same page in the same mode but does not hide the images.
            PagJPSXGL pagejpsxgl = new PagJPSXGL(this, 2);
            frmMain.Navigate(pagejpsxgl);
            pagejpsxgl._parentWin = this;
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            SetButoonMenu(false);
        }

        private void lbljpxx_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljpxx_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lbljpml_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PageJPMLGL is shared with lbldiaopai: this entry sets Action 1 and also hides the
            // bottom images, while lbldiaopai sets Action 2 and leaves the images; both set
            // _parentWin before navigating and collapse the bottom menu.
            PageJPMLGL page = new PageJPMLGL();
            page._parentWin = this;
            page.Action = 1;
            frmMain.Navigate(page);
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            SetButoonMenu(false);
            

        }

        private void lbljpml_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljpml_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblJpsx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PagJPSXGL pagejpsxgl = new PagJPSXGL(this, 2);
            frmMain.Navigate(pagejpsxgl);
            SetButoonMenu(false);

        }

        private void lblJpsx_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblJpsx_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblxpxm_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens PagJPFZGL in mode 2 with the same hide-images and collapse-menu steps as the
            // other genealogy design entries.
            PagJPFZGL pagejpfzgl = new PagJPFZGL(this, 2);
            frmMain.Navigate(pagejpfzgl);
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);

        }

        private void lblxpxm_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblxpxm_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lbldiaopai_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPMLGL page = new PageJPMLGL();
            page._parentWin = this;
            page.Action = 2;
            frmMain.Navigate(page);
            SetButoonMenu(false);

        }

        private void lbldiaopai_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbldiaopai_MouseLeave(object sender, MouseEventArgs e)
        {

        }



        #endregion
        //vip菜单
        //用户菜单
        private void stackUser_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        private void stackUser_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void stackUser_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //权限
        private void lblyq_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The permission entries open the same PageJPYHGL with codes 1 to 4: this one 1, lblsk
            // 2, lblcz 3 and lblmm 4. They hide the bottom images but leave the bottom menu;
            // lblFsxd reuses code 1 and collapses the menu too.
            PageJPYHGL page = new PageJPYHGL(1);
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }

        private void lblyq_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblyq_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblsk_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPYHGL page = new PageJPYHGL(2);
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }

        private void lblsk_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblsk_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblcz_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPYHGL page = new PageJPYHGL(3);
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }

        private void lblcz_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblcz_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblmm_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPYHGL page = new PageJPYHGL(4);
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }
        private void lblmm_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblmm_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblplyq_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PageJPYHGLPL takes no code; _parentWin is its only link back to this window.
            PageJPYHGLPL page = new PageJPYHGLPL();
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }

        private void lblplyq_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblplyq_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblsh_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The same PageJPYHGLSH page is also reached from lblXSh_MouseDown, which additionally
            // collapses the bottom menu.
            PageJPYHGLSH page = new PageJPYHGLSH();
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }

        private void lblsh_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblsh_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        /// <summary>
        /// Same toggle as the office section, applied to the subDc submenu with the menu2-1.png
        /// icon; the enter and leave handlers below swap its arrow in the same way.
        /// </summary>
        private void stackAdmin_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (subDc.Visibility == Visibility.Visible)  
            {
                subDc.Visibility = Visibility.Collapsed;
                stackAdmin.Style = FindResource("tabHeader") as Style;
                imgAdmin.Source = new BitmapImage(new Uri("Image/menu2-1.png", UriKind.Relative));
                txtAdmin.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
                imgAdmin2.Source = new BitmapImage(new Uri("Image/up.png", UriKind.Relative));
            }
            else
            {
                subDc.Visibility = Visibility.Visible;
                stackAdmin.Style = FindResource("tabHeaderSelected") as Style;
                imgAdmin.Source = new BitmapImage(new Uri("Image/menu2-1.png", UriKind.Relative));
                txtAdmin.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
                imgAdmin2.Source = new BitmapImage(new Uri("Image/up-1.png", UriKind.Relative));
            }
        }
        private void stackAdmin_MouseEnter(object sender, MouseEventArgs e)
        {
            imgAdmin.Source = new BitmapImage(new Uri("Image/menu2-1.png", UriKind.Relative));
            txtAdmin.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
            imgAdmin2.Source = new BitmapImage(new Uri("Image/up-1.png", UriKind.Relative));
        }
        private void stackAdmin_MouseLeave(object sender, MouseEventArgs e)
        {
            imgAdmin.Source = new BitmapImage(new Uri("Image/menu2-1.png", UriKind.Relative));
            txtAdmin.Foreground = new SolidColorBrush(Color.FromRgb(255, 49, 53));
            imgAdmin2.Source = new BitmapImage(new Uri("Image/up.png", UriKind.Relative));
        }
        //问道堂
        private void lblwdt_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Takes the genealogy id and name from row 0 of a fresh server list, or keeps empty
            // strings when the list is empty, and opens PagBXJP either way. The mode string
            // differs per entry: "1" here, "2" for lbljpyl, "3" for lblgjrycx and "4" for lblExel.
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                // Only the first row is used, e.g. a user with two genealogies gets the id and
                // name of whichever the server listed first.
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();

                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            else
            {
                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            // The bottom images are hidden in both branches above, so the row count only decides
            // which id and name reach the page.
            frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid, "1"));

            SetButoonMenu(false);
        }

        private void lblwdt_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblwdt_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lbljpyl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();
                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            else
            {
                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            // Mode "2" is the only difference from the lblwdt entry.
            frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid,"2"));
            SetButoonMenu(false);

        }

        private void lbljpyl_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljpyl_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblxjpz_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // PagJPXXDCNew here and PagJPXXDC under lbljpdc are separate pages, both opened in
            // mode 1 with the same hide-images and collapse-menu steps.
            PagJPXXDCNew page = new PagJPXXDCNew(this, 1);
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);

        }

        private void lblxjpz_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblxjpz_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblgjrycx_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();

                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            else
            {
                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            // Mode "3" of PagBXJP; collapsing the bottom menu is idempotent, so repeated calls
            // leave the same state.
            frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid,"3"));
            SetButoonMenu(false);
            SetButoonMenu(false);
        }

        #region excel导入/导出


        private void lblExel_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();

                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            else
            {

                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            // Mode "4" opens the same PagBXJP page for the Excel import and export entry.
            frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid,"4"));
            SetButoonMenu(false);
        }

        #endregion

        private void lblgjrycx_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblgjrycx_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lbljpdc_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PagJPXXDC page = new PagJPXXDC(this,1);
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);

        }

        private void lbljpdc_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljpdc_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblUkey_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PagJPUKEY is also opened by Bnt_Statistics with identical steps.
            PagJPUKEY page = new PagJPUKEY(this);

            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);
        }

        private void lblUkey_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblUkey_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lbljphp_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PageJPHP collapses the bottom menu but does not hide the bottom images.
            PageJPHP page = new PageJPHP(this);
            frmMain.Navigate(page);
            SetButoonMenu(false);

        }

        private void lbljphp_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljphp_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblGenerationNo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PageJPYBQ opens without changing the bottom images or the bottom menu.
            PageJPYBQ page = new PageJPYBQ(this);
            frmMain.Navigate(page);
        }

        private void lblGenerationNo_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblGenerationNo_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //管理员菜单
        private void stackSys_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void stackSys_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void stackSys_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblxtrz_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PageJPWDT takes a numeric code plus a ParentWindow link; the codes used in this
            // window are 100, 2, 4, 6, 8, 9 and 10, with 10 reached from both lblfwqjk5 and
            // Bnt_Sale.
            PageJPWDT page = new PageJPWDT(100);
            page.ParentWindow = this;
            frmMain.Navigate(page);
        }

        private void lblxtrz_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblxtrz_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblfwqjk_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPWDT page = new PageJPWDT(2);
            page.ParentWindow = this;
            frmMain.Navigate(page);
        }

        private void lblfwqjk_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblfwqjk_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblProJect_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PagJPCBGL receives this window and leaves the bottom images and menu unchanged.
            PagJPCBGL page = new PagJPCBGL(this);
            frmMain.Navigate(page);
        }

        private void lblProJect_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblProJect_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //家户收纪录
        private void stackJPShouJi_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }
        private void stackJPShouJi_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        private void stackJPShouJi_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        private void lblSubHuZhu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PageRegisteFormCreate and, below, PageRegisteForm both receive this window and
            // change nothing else in the shell.
            PageRegisteFormCreate page = new PageRegisteFormCreate(this);
            frmMain.Navigate(page);
        }

        private void lblSubHuZhu_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblSubHuZhu_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblshouji_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageRegisteForm page = new PageRegisteForm(this);
            frmMain.Navigate(page);
        }

        private void lblshouji_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblshouji_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Hides the images and collapses the bottom menu before navigating to PageVolumePage; the
        /// SetButoonMenu call afterwards yields the same collapsed state.
        /// </summary>
        private void lbllaojiapu_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;


            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
            PageVolumePage page = new PageVolumePage(this);
            frmMain.Navigate(page);
            SetButoonMenu(false);
        }

        private void lbllaojiapu_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbllaojiapu_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //用户管理菜单
        private void stackRole_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void stackRole_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void stackRole_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblxmzt_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Gate for users who are not Username "admin": they need a key version of at least 4,
            // e.g. "3" gets the upgrade notice and the method returns, while " 4 " is trimmed to 4
            // and passes through to the page.
            if (_USER.Username.Equals("admin"))
            {
            }
            else
            {
                // This reads _UKEYRIGHT, so non-admin users need the three-argument constructor,
                // and Int32.Parse throws FormatException when the trimmed version is not a whole
                // number.
                if (Int32.Parse(_UKEYRIGHT.ukeyversion.Trim()) < 4)
                {
                    System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            PageGroupState page = new PageGroupState(this);
            frmMain.Navigate(page);
        }

        private void lblxmzt_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblxmzt_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //项目设置
        private void lblxmsz_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Unlike the key-version gates, this checks Realname instead of Username and has no
            // key-version path: only a Realname of exactly "admin" reaches PageGroupService;
            // everyone else gets the upgrade notice.
            if (_USER.Realname.Equals("admin"))
            {
            }
            else
            {
                System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            PageGroupService page = new PageGroupService(this);
            frmMain.Navigate(page);
        }

        private void lblxmsz_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblxmsz_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //项目负责人
        private void lblxmfzr_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // Same Realname-only gate as the project settings entry, leading to PageGroupHeader.
            if (_USER.Realname.Equals("admin"))
            {
            }
            else
            {
                System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            PageGroupHeader page = new PageGroupHeader(this);
            frmMain.Navigate(page);
        }

        private void lblxmfzr_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblxmfzr_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //系统管理员
        private void lblserviceadmin_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same Realname-only gate, leading to PageServiceAdmin.
            if (_USER.Realname.Equals("admin"))
            {
            }
            else
            {
                System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            PageServiceAdmin page = new PageServiceAdmin(this);
            frmMain.Navigate(page);
        }

        private void lblserviceadmin_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblserviceadmin_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //版主设置
        private void lblroleuser_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same Username-or-key-version gate as lblxmzt: Username "admin" or a key version of 4
            // or more reaches PageRightRoleUser.
            if (_USER.Username.Equals("admin"))
            {
            }
            else
            {
                
                if(Int32.Parse(_UKEYRIGHT.ukeyversion.Trim())<4)
                {
                    System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            
            PageRightRoleUser page = new PageRightRoleUser(this);
            frmMain.Navigate(page);
        }

        private void lblroleuser_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblroleuser_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        //操作授权
        private void lbluserright_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same gate, leading to PageRightUserRight.
            if (_USER.Username.Equals("admin"))
            {
            }
            else
            {
              if(Int32.Parse(_UKEYRIGHT.ukeyversion.Trim())<4)
                {
                    System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            PageRightUserRight page = new PageRightUserRight(this);
            frmMain.Navigate(page);
        }

        private void lbluserright_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbluserright_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        #region 扩展功能
        #region 档案管理
        private void stackDangAn_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void stackDangAn_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void stackDangAn_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lbljzxxk_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same Username-or-key-version gate, leading to PagNewsAXG.
            if (_USER.Username.Equals("admin"))
            {
            }
            else
            {
                if (Int32.Parse(_UKEYRIGHT.ukeyversion.Trim()) < 4)
                {
                    System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
                PagNewsAXG page = new PagNewsAXG(this);
            frmMain.Navigate(page);

        }

        private void lbljzxxk_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljzxxk_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lbljzzlk_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same gate, leading to PagNewsAZL.
            if (_USER.Username.Equals("admin"))
            {
            }
            else
            {
                if (Int32.Parse(_UKEYRIGHT.ukeyversion.Trim()) < 4)
                {
                    System.Windows.MessageBox.Show("当前版本不具有该功能！如需使用，请联系示例科技购买升级版！电话：13900000000（微信同号）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }
            PagNewsAZL page = new PagNewsAZL(this);
            frmMain.Navigate(page);
        }

        private void lbljzzlk_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lbljzzlk_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        #endregion

        #region 家委会
        private void lbljiaweihui_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        #endregion
        #endregion
        #endregion
        #region 底部菜单    
        private void butLR_Click(object sender, RoutedEventArgs e)
        {

        }

        private void butLR_Click_1(object sender, RoutedEventArgs e)
        {

        }

        private void butLR_Copy_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Opens PagBXJP with the four-argument constructor and no mode string, using row 0 of a
        /// fresh genealogy list or empty strings, after hiding the images and collapsing the bottom
        /// menu; lblrylr_MouseDown follows the same steps.
        /// </summary>
        private void imglr_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();

                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            else
            {
                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }

            DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;

            frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid));
            SetButoonMenu(false);
        }

        /// <summary>
        /// The bottom typesetting image and lblZnpb both run OutPrintOpen and then collapse the
        /// bottom menu, whichever branch OutPrintOpen took.
        /// </summary>
        private void imgpb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OutPrintOpen();
            SetButoonMenu(false);
        }

        /// <summary>
        /// GenealogyStyle2 hides the images but leaves the bottom menu as it is.
        /// </summary>
        private void image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GenealogyStyle2 genstyle2 = new GenealogyStyle2(this);
            frmMain.Navigate(genstyle2);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
        }
        #endregion
        /// <summary>
        /// Builds a GET URL from the configured server address, the trimmed uid and Username and
        /// four empty filters (jpname, jpcode, projectid, jpaddress), converts the response's Data
        /// array with JsonCommon.ToDataTable, stores the table in GenealogyTalble and returns it. A
        /// null response gives a new empty table without any message.
        /// </summary>
        private DataTable GenealogyDataTable()
        {
            string Uid = _USER.uid.ToString().Trim();
            string Username = _USER.Username.ToString().Trim();
            string ip = ReadConfig.getIp();
            String url = ip + "/api/Genealogy/GenealogyALLQueryRight?p_UserID=" + Uid + "&p_Username=" + Username + "&jpname=" + string.Empty + "&jpcode=" + string.Empty + "&projectid=" + string.Empty + "&jpaddress=" + string.Empty;
            String json = HttpClientHelper.GetResponseAuthority(url);
            if (json == null)
            {
                GenealogyTalble = new System.Data.DataTable();
                return GenealogyTalble;
            }
            // The body must be a JSON object whose Data member is an array; anything else makes
            // these casts or the Count below fail.
            JObject obj = (JObject)JsonConvert.DeserializeObject(json);
            JArray jsonArray = (JArray)obj["Data"];
            int rowNumber = jsonArray.Count;
            string infoString = jsonArray.ToString();
            GenealogyTalble = new System.Data.DataTable();
            GenealogyTalble = JsonCommon.ToDataTable(infoString);
            int count = GenealogyTalble.Rows.Count;
            // The notice appears only when the server sent entries but the conversion produced no
            // rows, e.g. Data with 2 entries and 0 converted rows; an empty Data array returns an
            // empty table silently.
            if (rowNumber!=0)
            {

                if (count == 0)
                {
                    System.Windows.MessageBox.Show("温馨提示：家谱项目未创建，请按照以下操作手工创建项目：\n 第一步：请进入【修谱项目管理】里新建项目。\n 第二步：进入【家谱基础信息】点击家谱下方第一个图标，进入家谱基础信息修改，选择家谱项目为新建项目，保存即可。");
                }
            }
            return GenealogyTalble;
        }
        private void lblZnpb_MouseEnter(object sender, MouseEventArgs e)
        {

        }
        private void lblZnpb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OutPrintOpen();
            SetButoonMenu(false);
        }
        /// <summary>
        /// Opens smart typesetting for the user's first genealogy: refreshes GenealogyTalble, reads
        /// row 0's id, name, volume name and GroupId, and requests the output configurations of
        /// that project. A configuration opens PagJPXXDCGZ; an empty list makes OutPrinZN post a
        /// default one and repeats the lookup once; a null response shows guidance about the
        /// missing setup step.
        /// </summary>
        private void OutPrintOpen()
        {
            // Called for its side effect on GenealogyTalble, which the lines below read instead of
            // the return value.
            GenealogyDataTable();
            String code = string.Empty;
            String faminame = string.Empty;
            String ProjectId = string.Empty;
            if (GenealogyTalble.Rows.Count > 0)
            {
                code = string.Empty;
                faminame = string.Empty;
                string useruid = _USER.uid.ToString();
                code = GenealogyTalble.Rows[0]["GenealogyID"].ToString();
                faminame = GenealogyTalble.Rows[0]["GenealogyName"].ToString();
                String faminame2 = GenealogyTalble.Rows[0]["GenealogyNameJuan"].ToString();
                ProjectId = GenealogyTalble.Rows[0]["GroupId"].ToString();
                // The surname passed on is the user's surname with a fixed suffix, not the
                // genealogy name read from the table.
                string surname = _USER.Surname.ToString() + "氏项目";
                string UserUid = _USER.uid.ToString();
                String ip = ReadConfig.getIp();
                String url = ip + "/api/ProjectOutput/ProjectGroupOutputListRight?useruid=" + UserUid + "&projectid=" + ProjectId;
                String json = HttpClientHelper.GetResponseAuthority(url);
                // Only a null response leads to the guidance messages in the else branch; a valid
                // response with no configurations takes the create-and-retry path instead.
                if (json != null)
                {
                    JObject obj = (JObject)JsonConvert.DeserializeObject(json);
                    JArray jsonArray = (JArray)obj["Data"];
                    String infoString = jsonArray.ToString();
                    System.Data.DataTable Dt = new System.Data.DataTable();
                    Dt = new System.Data.DataTable();
                    Dt = JsonCommon.OutPrinToDataTable(infoString);
                    // Only the first configuration is used; its Uid and the project id identify
                    // what PagJPXXDCGZ opens.
                    if (Dt.Rows.Count > 0)
                    {
                        string Uid2 = Dt.Rows[0]["Uid"].ToString();
                        this.imglr.Visibility = Visibility.Hidden;
                        this.imgpb.Visibility = Visibility.Hidden;
                        this.image.Visibility = Visibility.Hidden;
                        PagJPXXDCGZ page = new PagJPXXDCGZ(this, 1, Uid2, ProjectId, surname, faminame2, faminame);
                        frmMain.Navigate(page);
                    }
                    else
                    {
                        // No configuration exists yet: OutPrinZN posts a default for the project
                        // in GenealogyTalble row 0, the list is fetched again, and the
                        // configuration request is repeated with the refreshed GroupId. If the
                        // second request returns null or no rows, the method ends without a
                        // message.
                        OutPrinZN();
                        GenealogyDataTable();
                        // Row 0 is read again without a row-count check, so this relies on the
                        // refreshed list still containing at least one row.
                        string Category = GenealogyTalble.Rows[0]["GenealogyNameJuan"].ToString();
                        string ProjectId2 = GenealogyTalble.Rows[0]["GroupId"].ToString();
                        surname = _USER.Surname.ToString() + "氏项目";
                        faminame = GenealogyTalble.Rows[0]["GenealogyName"].ToString();
                        string useruid2 = _USER.uid.ToString();
                        url = ip + "/api/ProjectOutput/ProjectGroupOutputListRight?useruid=" + UserUid + "&projectid=" + ProjectId2;
                        string json2 = HttpClientHelper.GetResponseAuthority(url);
                        if (json2 == null)
                        {
                            return;
                        }
                        JObject obj2 = (JObject)JsonConvert.DeserializeObject(json2);
                        JArray jsonArray2 = (JArray)obj2["Data"];
                        String infoString2 = jsonArray2.ToString();
                        System.Data.DataTable Dt2 = new System.Data.DataTable();
                        Dt2 = new System.Data.DataTable();
                        Dt2 = JsonCommon.OutPrinToDataTable(infoString2);
                        if (Dt2.Rows.Count > 0)
                        {
                            string Uid2 = Dt2.Rows[0]["Uid"].ToString();
                          
                            // Here the volume name comes from the refreshed table's
                            // GenealogyNameJuan, the same column faminame2 holds in the first
                            // branch.
                            PagJPXXDCGZ page = new PagJPXXDCGZ(this, 1, Uid2, ProjectId2, surname, Category, faminame);
                            frmMain.Navigate(page);
                            this.imglr.Visibility = Visibility.Hidden;
                            this.imgpb.Visibility = Visibility.Hidden;
                            this.image.Visibility = Visibility.Hidden;
                        }
                    }
                }
                else
                {
                    // Guidance when the configuration request returned nothing: a genealogy id
                    // without a project asks the user to choose a project in the basic
                    // information, an id with a project points to the export configuration, and no
                    // id describes the create-genealogy, create-project, configure-export
                    // sequence.
                    if (code != string.Empty)
                    {
                        if (ProjectId == string.Empty)
                        {
                            System.Windows.MessageBox.Show("温馨提示：您创建的家谱编号：【" + code+ faminame+ "】未创建项目，请点击【家谱基础信息】中点击【修改】选择对应的家谱项目！ 如果不会操作，请联系示例科技客服：13900000000，或者加软件上方技术支持微信，协助您来解决！");
                        }
                        else
                        {
                            System.Windows.MessageBox.Show("【温馨提醒：】 如果使用老版本软件注册的用户，第一次使用新软件，使用智能排版前，请先在【导出家谱配置】里配置导出排版！如果不会操作，请联系示例科技客服：13900000000，或者加软件上方微信！");
                        }

                    }
                    else
                    {
                        System.Windows.MessageBox.Show("【温馨提示：】智能排版的流程是：创建家谱-创建项目-导出项目配置，请检查是否按照流程正确操作，如果不会操作，请联系示例科技客服：13900000000，或者加软件上方微信！\n\r 【老版本用户提醒：】 如果使用老版本软件注册的用户，第一次使用新软件，使用智能排版前，请先在【导出家谱配置】里配置导出排版！");
                    }
                }
            }
            else
            {
               // Reached when the refreshed genealogy list has no rows.
               System.Windows.MessageBox.Show("温馨提示：您尚未录入家族人员信息，请点击【家族人员录入】进行家族人员录入");
            }

        }
        /// <summary>
        /// Posts a default output configuration as JSON to the AddGenealogyOutput endpoint: Uid 0,
        /// the GroupId from GenealogyTalble row 0, a genealogy name and surname built from the
        /// user's surname, the first-volume label, Sign 1, the current time as build date and empty
        /// strings elsewhere. It needs GenealogyTalble fetched beforehand and prompts to create a
        /// genealogy when that table is empty.
        /// </summary>
        public void OutPrinZN()
        {
            string ip = ReadConfig.getIp();
            System.Data.DataTable dt = new System.Data.DataTable();
            if (GenealogyTalble.Rows.Count > 0)
            {
                // The local named faminame holds the GroupId of row 0, which becomes the
                // configuration's GroupId.
                String faminame = GenealogyTalble.Rows[0]["GroupId"].ToString();
                if (dt.Rows.Count == 0)
                {
                    jp_genealogy_output output = new jp_genealogy_output();

                    output.Uid = 0;
                    output.GroupId = faminame;
                    output.GenealogyName = _USER.Surname.ToString() + "氏家谱";
                    output.JuanName = "卷一";
                    output.Surname = _USER.Surname.ToString();
                    output.Ancestor = string.Empty;
                    output.HallName = string.Empty;
                    output.Branch = string.Empty;
                    // DateTime.Now.ToString() formats with the current culture, so the stored
                    // build-date text depends on the machine's regional settings.
                    output.Builddate = DateTime.Now.ToString();
                    output.UpDate = string.Empty;
                    output.Area = string.Empty;
                    output.Summary = string.Empty;
                    output.useruid = string.Empty;
                    output.Note2 = string.Empty;
                    output.SpouseAlias = string.Empty;
                    output.Sign = 1;

                    string url = string.Empty;
                    url = ip + "/api/ProjectOutput/AddGenealogyOutput";
                    string genealogy = JsonConvert.SerializeObject(output);
                    // The response must contain Result and Message members; the Json.NET indexer
                    // returns null for a missing key and the ToString call on it would then throw.
                    JObject obj = ActionHelper.postJObject(url, genealogy);
                    string Result = obj["Result"].ToString().Trim();
                    string Message = obj["Message"].ToString().Trim();
                }
            }
            else
            {
                System.Windows.MessageBox.Show("温馨提示：您尚未创建家谱，请点击【创建家谱】");
            }
        }
        private void lblZnpb_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblZnpb_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void lblFsxd_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same PageJPYHGL code 1 as lblyq, with the bottom menu collapsed as well.
            PageJPYHGL page = new PageJPYHGL(1);
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);
        }

        private void lblFsxd_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblFsxd_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblXSh_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblXSh_MouseDown(object sender, MouseButtonEventArgs e)
        {
            PageJPYHGLSH page = new PageJPYHGLSH();
            page._parentWin = this;
            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);
        }

        private void lblXSh_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblXSh_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void lblrylr_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblrylr_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();

                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }
            else
            {
                this.imglr.Visibility = Visibility.Hidden;
                this.imgpb.Visibility = Visibility.Hidden;
                this.image.Visibility = Visibility.Hidden;
            }

            frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid));
            SetButoonMenu(false);

        }

        private void lblrylr_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblrylr_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {


        }

        private void lblfwqjk1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Reads the first genealogy id, or keeps an empty string when the list is empty, and
            // hands it to the code-4 PageJPWDT through _genealogyID before navigating.
            DataTable dt = new DataTable();
            dt = this.GenealogyDataTable();
            string Genealogy = string.Empty;
            string surname = string.Empty;
            string uid = _USER.uid.ToString();
            if (dt.Rows.Count > 0)
            {
                Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                surname = dt.Rows[0]["GenealogyName"].ToString();
            }
            PageJPWDT page = new PageJPWDT(4);
            page.ParentWindow = this;
            page._genealogyID = Genealogy;
            frmMain.Navigate(page);
            SetButoonMenu(false);

        }

        private void lblfwqjk4_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPWDT page = new PageJPWDT(6);
            page.ParentWindow = this;
            frmMain.Navigate(page);
        }

        private void lblfwqjk1_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblfwqjk1_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblfwqjk2_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPWDT page = new PageJPWDT(8);
            page.ParentWindow = this;
            frmMain.Navigate(page);
        }

        private void lblfwqjk5_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPWDT page = new PageJPWDT(10);
            page.ParentWindow = this;
            frmMain.Navigate(page);
        }

        /// <summary>
        /// Shows MainNew as a modal dialog; ShowDialog returns only after the dialog closes, and
        /// its Flage then decides whether anything further happens.
        /// </summary>
        private void labMainNew_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainNew page = new MainNew();
            page.ShowDialog();
            // Only a Flage of exactly "1" refreshes the genealogy list and opens PagBXJP for its
            // first row; any other close leaves the shell unchanged.
            if (page.Flage == "1")
            {
                DataTable dt = new DataTable();
                dt = this.GenealogyDataTable();
                string Genealogy = string.Empty;
                string surname = string.Empty;
                string uid = _USER.uid.ToString();
                if (dt.Rows.Count > 0)
                {
                    Genealogy = dt.Rows[0]["GenealogyID"].ToString();
                    surname = dt.Rows[0]["GenealogyName"].ToString();

                    this.imglr.Visibility = Visibility.Hidden;
                    this.imgpb.Visibility = Visibility.Hidden;
                    this.image.Visibility = Visibility.Hidden;
                }
                else
                {

                    this.imglr.Visibility = Visibility.Hidden;
                    this.imgpb.Visibility = Visibility.Hidden;
                    this.image.Visibility = Visibility.Hidden;
                }
                frmMain.Navigate(new PagBXJP(this, Genealogy, surname, uid));
            }
        }

        private void lblfwqjk2_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblfwqjk2_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void lblfwqjk3_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageJPWDT page = new PageJPWDT(9);
            page.ParentWindow = this;
            frmMain.Navigate(page);
        }

        private void lblfwqjk3_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void lblfwqjk3_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Public switch for the bottom menu, callable from pages that hold this window: true makes
        /// the grid visible with a 110-pixel row, false collapses it and sets the row height to 0,
        /// so the row does not keep empty space for the hidden grid.
        /// </summary>
        public void SetButoonMenu(bool sing)
        {
            if (sing)
            {
                this.DiBuMeunGrid.Visibility = Visibility.Visible;
                GridLength gh = new GridLength(110);
                DiBuMeun.Height = gh;
            }
            else
            {
                this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
                GridLength gh = new GridLength(0);
                DiBuMeun.Height = gh;
            }
        }


        private void BntHelp_Click(object sender, RoutedEventArgs e)
        {

            // Opens the help page through Process.Start; the customer, share and help buttons
            // differ only in the address they open.
            System.Diagnostics.Process.Start("http://www.genealogy-help.example/html/2017317/n34978285.html");
        }
        private void Bnt_Customer(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://training-docs.example/");
        }

        private void Bnt_Share(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.genealogy-help.example/html/fhjm/index.html");

        }
        /// <summary>
        /// Opens PageTrain after hiding the images, the back image and the bottom menu;
        /// Bnt_Context, Bnt_Word, Bnt_Edit, Bnt_Contribution and Bnt_Personal follow the same steps
        /// with their own pages.
        /// </summary>
        private void Bnt_Train(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            PageTrain page = new PageTrain(this);
            frmMain.Navigate(page);

            this.imgBacktoMain.Visibility = Visibility.Collapsed;

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }



        private void Bnt_View(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            if (isMaximum)
            {
            }
            // PageDAGL opens after hiding the images, with the bottom menu collapsed; the back
            // image keeps whatever visibility it had.
            PageDAGL page2 = new PageDAGL(this);
            frmMain.Navigate(page2);
            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }

        private void Bnt_Ancestral(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            // Same PageCTGL as the next four buttons, but under configuration version v2 the back
            // image is made visible instead of collapsed.
            PageCTGL page = new PageCTGL(this);
            frmMain.Navigate(page);
            if (ReadConfig.getVersion().Equals("v2"))
            {

                imgBacktoMain.Visibility = Visibility.Visible;
            }

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }

        private void Bnt_Context(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            // Bnt_Context, Bnt_Word, Bnt_Edit and Bnt_Contribution each open a new PageCTGL with
            // identical shell changes; only the clicked button differs.
            PageCTGL page = new PageCTGL(this);
            frmMain.Navigate(page);

            this.imgBacktoMain.Visibility = Visibility.Collapsed;

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }

        private void Bnt_Word(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            PageCTGL page = new PageCTGL(this);
            frmMain.Navigate(page);

            this.imgBacktoMain.Visibility = Visibility.Collapsed;

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }

        private void Bnt_Edit(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            PageCTGL page = new PageCTGL(this);
            frmMain.Navigate(page);

            this.imgBacktoMain.Visibility = Visibility.Collapsed;

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }

        private void Bnt_Contribution(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            PageCTGL page = new PageCTGL(this);
            frmMain.Navigate(page);

            this.imgBacktoMain.Visibility = Visibility.Collapsed;

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }
        private void Bnt_Statistics(object sender, RoutedEventArgs e)
        {
            // Same PagJPUKEY steps as lblUkey.
            PagJPUKEY page = new PagJPUKEY(this);

            frmMain.Navigate(page);

            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;
            SetButoonMenu(false);
        }

        private void Bnt_Personal(object sender, RoutedEventArgs e)
        {
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;

            // PageXSWHGL, with the same shell changes as Bnt_Train.
            PageXSWHGL page = new PageXSWHGL(this);
            frmMain.Navigate(page);

            this.imgBacktoMain.Visibility = Visibility.Collapsed;

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }

        private void Bnt_Sale(object sender, RoutedEventArgs e)
        {
            // Opens PageJPWDT code 10, as lblfwqjk5 does, and collapses the bottom menu, which
            // lblfwqjk5 leaves unchanged.
            PageJPWDT page = new PageJPWDT(10);
            page.ParentWindow = this;
            frmMain.Navigate(page);

            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;

        }
        #region 代码生成
        private void Bntga_Click(object sender, RoutedEventArgs e)
        {
            // UpgradePlan in mode 1, with the images hidden and the bottom menu collapsed; this
            // window is passed to the constructor and also assigned to _parentWin after
            // navigation.
            UpgradePlan plan = new UpgradePlan(this,1);
            frmMain.Navigate(plan);
            plan._parentWin = this;
            this.imglr.Visibility = Visibility.Hidden;
            this.imgpb.Visibility = Visibility.Hidden;
            this.image.Visibility = Visibility.Hidden;


            this.DiBuMeunGrid.Visibility = Visibility.Collapsed;
            GridLength gh = new GridLength(0);
            DiBuMeun.Height = gh;
        }
        /// <summary>
        /// Queries the GenealogyNull endpoint with the trimmed uid and Username, using _connStr as
        /// the address prefix rather than the configured server address.
        /// </summary>
        private JArray getInfo()
        {
            string Uid = _USER.uid.ToString().Trim();
            string Username = _USER.Username.ToString().Trim();
            String url = _connStr + @"/api/Genealogy/GenealogyNull?p_UserID=" + Uid + "&p_Username=" + Username;
            JArray jsonArray = new JArray();
            String json = HttpClientHelper.GetResponse(url);
            JObject obj = (JObject)JsonConvert.DeserializeObject(json);
            // Returns the Data array only when Result is "1"; any other result gives a new empty
            // array.
            if (obj["Result"].ToString().Trim().Equals("1"))
            {
                jsonArray = (JArray)obj["Data"];
            }
            return jsonArray;
        }
        #endregion
        #region 接口
        /// <summary>
        /// Asks the server for the latest release and compares its _version with the configured
        /// version; when they differ it shows the update prompt with the server's change notes, and
        /// on OK opens the download address. A Result other than "1" ends the method without a
        /// message.
        /// </summary>
        public void GetHostNewVersion()
        {
            String ip = ReadConfig.getIp();
            String thisVersion = ReadConfig.getVersion();
            String url = ip + "/api/Host/GetVserionInfo?versionType=XPW";
            String json = HttpClientHelper.GetResponse(url);
            JObject obj = (JObject)JsonConvert.DeserializeObject(json);
            if (obj["Result"].ToString().Trim().Equals("1"))
            {

                string versin = obj["Data"]["_version"].ToString().Trim();
                string versiondownurl = obj["Data"]["_versiondownurl"].ToString().Trim();
                string creatdate = obj["Data"]["_creatdate"].ToString().Trim();
                string upcontent = obj["Data"]["_upcontent"].ToString().Trim();
                // Any inequality prompts, older or newer: server "V4.0.02" against local "V4.0.01"
                // prompts, equal strings do not. Only the server value is trimmed before
                // comparing.
                if (thisVersion != versin)
                {
                    var result = System.Windows.MessageBox.Show("温馨提示：修谱王发布最新版本，您可以免费下载安装最新版本！\n" + upcontent + "\n"+ "升级说明：下载升级安装包后，安装前需要关闭修谱王软件，否则无法正常安装！", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                    if (result == MessageBoxResult.OK)
                    {
                        Uri downUri;
                        // TryCreate with UriKind.Absolute rejects relative addresses and the
                        // scheme test admits only http and https, so a file path or other scheme
                        // in the server data is never passed to Process.Start.
                        if (Uri.TryCreate(versiondownurl, UriKind.Absolute, out downUri)
                            && (downUri.Scheme == Uri.UriSchemeHttp || downUri.Scheme == Uri.UriSchemeHttps))
                        {
                            System.Diagnostics.Process.Start(downUri.AbsoluteUri);
                        }
                    }
                }
            }
            
        }
    }
    #endregion
}
