/*
 * A WPF page for creating a family-tree catalog entry: it has text fields, a type combo box and an
 * HTML editor, and it sizes them to the host window. The parameterless constructor wires the
 * Loaded, Unloaded and DocumentReady handlers and builds a timer that refreshes a word-count label
 * while the page is loaded. The constructor taking a JPML only stores it and builds the UI, so
 * neither the timer nor those handlers are set up on that path. Navigation back and resizing both
 * go through the MainWindow held in _parentWin.
 */
using System.Windows;
using System.Windows.Controls;
using Smith.WPF.HtmlEditor;
using System.Windows.Threading;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using FamilyTree.Model;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Management;

namespace FamilyTree
{
    /// <summary>
    /// PageJPMLGL_New.xaml 的交互逻辑
    /// </summary>
    public partial class PageJPMLGL_New : Page
    {

        /// <summary>
        /// Created in InitTimer, started in MainWindow_Loaded and stopped in MainWindow_Unloaded,
        /// so it only ticks while the page is shown.
        /// </summary>
        private DispatcherTimer wordCountTimer;

        public MainWindow _parentWin;
        public MainWindow ParentWindow { get => _parentWin; set => _parentWin = value; }

        private JPML jpml;

        public PageJPMLGL_New()
        {
            InitializeComponent();
            InitEvents();
            InitTimer();
        }

        /// <summary>
        /// Despite their names, the MainWindow_ handlers are attached to this page's own Loaded and
        /// Unloaded events.
        /// </summary>
        private void InitEvents()
        {
            this.Loaded += MainWindow_Loaded;
            this.Unloaded += MainWindow_Unloaded;

            Editor.DocumentReady += Editor_DocumentReady;
        }
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid takes the window size minus fixed margins. For example, a 1223-wide window
            // gives a grid width of 1000, text fields of about 377.4 (1000 / 2.65) and an editor
            // of about 833.3 (1000 / 1.2).
            mainGrid.Width = Window.GetWindow(this).Width - 223;
            mainGrid.Height = Window.GetWindow(this).Height - 85;

            txtJpmc.Width = mainGrid.Width / 2.65;
            txtWztp.Width = mainGrid.Width / 2.65;
            txtMlmc.Width = mainGrid.Width / 2.65;
            cbxMllx.Width = mainGrid.Width / 2.65;

            Editor.Width = mainGrid.Width / 1.2;

            wordCountTimer.Start();
        }
        private void MainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            wordCountTimer.Stop();
        }


        private void InitTimer()
        {
            wordCountTimer = new DispatcherTimer();
            wordCountTimer.Interval = TimeSpan.FromMilliseconds(10000); // 每隔 10秒 检测当前编辑器的字数
            wordCountTimer.Tick += wordCountTimer_Tick;
        }

        /// <summary>
        /// The count is read only on each tick, so the label can lag behind typing by up to 10
        /// seconds.
        /// </summary>
        private void wordCountTimer_Tick(object sender, EventArgs e)
        {
            WordCountText.Content = "当前文本字数" + Editor.WordCount;

        }

        /// <summary>
        /// Each time the editor reports ready, its content is overwritten with the default
        /// description HTML.
        /// </summary>
        private void Editor_DocumentReady(object sender, RoutedEventArgs e)
        {
            Editor.ContentHtml = "<p>家谱目录描述</p>";
        }


        private void GetTextButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Editor.ContentText);
        }

        private void GetHtmlButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(Editor.ContentHtml);
        }


        /// <summary>
        /// Does not call InitEvents or InitTimer, so wordCountTimer stays null and the word-count
        /// label is never updated on this path.
        /// </summary>
        public PageJPMLGL_New(JPML jpml)
        {
            this.jpml = jpml;
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // _parentWin must be assigned before this runs. The CanGoBack check keeps GoBack from
            // being called on an empty back stack.
            if (_parentWin.frmMain.CanGoBack)
            {
                _parentWin.frmMain.GoBack();

            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // With a null jpml, the catalog name and type fields keep their XAML defaults.
            if (jpml != null)
            {
                txtMlmc.Text = jpml.mlmc;
                cbxMllx.Text = jpml.mllb;
            }
        }

        private void Page_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both branches size the grid the same way. When the window is maximized, the fields
            // use the divisor 2.65, which makes them wider than the 2.8 used otherwise: for a grid
            // width of 1000 that is about 377.4 versus 357.1.
            if (_parentWin.WindowState == WindowState.Maximized)
            {
                mainGrid.Width = Window.GetWindow(this).Width - 223;
                mainGrid.Height = Window.GetWindow(this).Height - 85;
                txtJpmc.Width = mainGrid.Width / 2.65;
                txtWztp.Width = mainGrid.Width / 2.65;
                txtMlmc.Width = mainGrid.Width / 2.65;
                cbxMllx.Width = mainGrid.Width / 2.65;

                Editor.Width = mainGrid.Width / 1.2;
            }
            else
            {
                mainGrid.Width = Window.GetWindow(this).Width - 223;
                mainGrid.Height = Window.GetWindow(this).Height - 85;
                txtJpmc.Width = mainGrid.Width / 2.8;
                txtWztp.Width = mainGrid.Width / 2.8;
                txtMlmc.Width = mainGrid.Width / 2.8;
                cbxMllx.Width = mainGrid.Width / 2.8;
                Editor.Width = mainGrid.Width / 1.2;
            }
        }


    }
}
