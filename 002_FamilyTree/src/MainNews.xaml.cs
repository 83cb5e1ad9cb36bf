/*
 * WPF page code-behind that keeps a reference to the hosting MainWindow and closes the
 * application's main window when a text block is left-clicked. Apart from storing that reference,
 * the page adds no state or data handling of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Smith.WPF.HtmlEditor;
using System.Net.Http;
using Window = System.Windows.Window;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Data;
using Page = System.Windows.Controls.Page;
using FamilyTree;
using System.Security.Policy;
using AncestryExporter;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using DataTable = System.Data.DataTable;
using TextBox = System.Windows.Controls.TextBox;
using static FamilyTree.JsonCommon;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using System.Timers;
using System.Runtime.CompilerServices;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using System.Drawing.Printing;
using System.Windows.Threading;

namespace FamilyTree
{
    /// <summary>
    /// MainNews.xaml 的交互逻辑
    /// </summary>
    public partial class MainNews : Page
    {
        #region 变量声明和赋值

        /// <summary>
        /// Public and set only by the constructor; nothing in this page reads it.
        /// </summary>
        public MainWindow _parentWin;

        #endregion } end 变量声明和赋值

        public MainNews(MainWindow ParentWindow)
        {
            _parentWin = ParentWindow;
            InitializeComponent();
        }

        // 早期使用
        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes Application.Current.MainWindow rather than _parentWin or this page, so it
            // acts on whatever window the application currently treats as main.
            Application.Current.MainWindow.Close();
        }




     
    }
}
