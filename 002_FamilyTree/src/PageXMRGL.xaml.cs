/*
 * Lists entries tagged with the signed-in user's surname, fetched from the server's JSON news
 * endpoint, and opens a clicked entry in the main window's frame. Page_Loaded sets the server
 * address and then calls initData, which copies each record into a GXingMingWenInfo bound to
 * listMain. Clicks reach StackPanel_MouseLeftButtonUp through each item panel, which recovers its
 * record from DataContext. Opening only happens while the main window reports itself maximized.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace FamilyTree
{
    /// <summary>
    /// Interaction logic for PageXMRGL.xaml
    /// </summary>
    public partial class PageXMRGL : Page
    {
        /// <summary>
        /// Host window from the constructor; initData reads _USER from it, so it must be set before
        /// Loaded.
        /// </summary>
        public MainWindow _parentWin;

        [DllImport("USER32.DLL", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("USER32.DLL", EntryPoint = "SetParent")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("USER32.DLL", EntryPoint = "SetWindowLong")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("USER32.DLL", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        public static int GWL_STYLE = -16;
        public static int WS_CHILD = 1073741824;
        public static int WS_BORDER = 8388608;
        public static int WS_DLGFRAME = 4194304;
        public static int WS_CAPTION = WS_BORDER | WS_DLGFRAME;

        private int _clicknum = 0;

        public PageXMRGL(MainWindow parentWin)
        {
            InitializeComponent();
            _parentWin = parentWin;
        }
        private string _connStr;
        /// <summary>
        /// Reads the address before initData because the request URL is concatenated onto it; this
        /// runs again on every Loaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();
            initData();
        }
        private void initData()
        {
            string UID = _parentWin._USER.uid.ToString().Trim();
            string userName = _parentWin._USER.Username.ToString().Trim();
            string lastName = _parentWin._USER.Surname.ToString().Trim();
            string theURL = _connStr + "/api/News/GetNewsJson?id=600&Tags=" + lastName;
            string strRe = HttpClientHelper.GetResponse(theURL);
            JObject theJo = (JObject)JsonConvert.DeserializeObject(strRe);
            // Only Result "0" replaces the list, and an empty Data array binds an empty list. A
            // missing Result or record key yields null from JObject and ToString throws.
            if (theJo["Result"].ToString().Trim().Equals("0"))
            {
                JArray theList = (JArray)theJo["Data"];
                int count = theList.Count;

                List<GXingMingWenInfo> itemList = new List<GXingMingWenInfo>();
                for (int i = 0; i < count; i++)
                {
                    GXingMingWenInfo verInfo = new GXingMingWenInfo();
                    verInfo.NewsTitle = theList[i]["NewsTitle"].ToString();
                    verInfo.sNewsTitle = theList[i]["sNewsTitle"].ToString();
                    verInfo.Content = theList[i]["Content"].ToString();
                    verInfo.PicURL = theList[i]["PicURL"].ToString();
                    verInfo.URLaddress = theList[i]["URLaddress"].ToString();
                    verInfo.Author = theList[i]["Author"].ToString();
                    itemList.Add(verInfo);
                }
                listMain.ItemsSource = itemList;
            }
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Panel MNUItem = sender as Panel;
            // The panel's DataContext is the record it was templated from; a non-Panel sender
            // makes MNUItem null and this throws.
            GXingMingWenInfo theInfo = (GXingMingWenInfo)MNUItem.DataContext;
            string theURL = theInfo.URLaddress.ToString().Trim();
            // When isMaximum is false the click does nothing. Otherwise a PageJPWDT with mode 3,
            // the URL and a fixed title is opened, and it receives the host window after Navigate.
            if (_parentWin.isMaximum == true)
            {
                PageJPWDT dtpage3 = new PageJPWDT(3, theURL, "姓氏名人");
                    _parentWin.frmMain.Navigate(dtpage3);
                    dtpage3._parentWin = _parentWin;
                    _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
            }
        }
    }
}
