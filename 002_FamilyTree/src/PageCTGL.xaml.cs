/*
 * Fetches entries tagged with the signed-in user's surname from a JSON news endpoint on the
 * configured server and shows them in listMain. A clicked entry opens in a PageJPWDT inside the
 * main window's frame. Page_Loaded reads the server address before calling initData, which builds
 * its URL from it. Each record becomes a GCitangInfo, and the item panels lead clicks back here
 * through their DataContext.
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
    /// Interaction logic for PageCTGL.xaml
    /// </summary>
    public partial class PageCTGL : Page
    {
        /// <summary>
        /// Host window from the constructor. initData reads its _USER and the handlers drive its
        /// frame and controls, so it must be set before the page loads.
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

        public PageCTGL(MainWindow parentWin)
        {
            InitializeComponent();
            _parentWin = parentWin;
        }
        private string _connStr;
        /// <summary>
        /// Loaded can fire each time the page is shown, so the address is reread and the list
        /// fetched again.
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
            string cPhone = _parentWin._USER.Mobilephone.ToString().Trim();
            string tgOrgId = "342426";
            string theURL = string.Empty;
            if (cPhone.Equals("13800000000") == true)
                theURL = _connStr + "/api/News/GetNewsJson?id=400&Tags=" + lastName+"&metadesc="+ tgOrgId;
            else
                theURL = _connStr + "/api/News/GetNewsJson?id=400&Tags=" + lastName;
            string strRe = HttpClientHelper.GetResponse(theURL);
            JObject theJo = (JObject)JsonConvert.DeserializeObject(strRe);
            // Only Result "0" rebinds the list; any other code leaves listMain as it was. A
            // missing Result key throws, because JObject returns null for absent keys.
            if (theJo["Result"].ToString().Trim().Equals("0"))
            {
                JArray theList = (JArray)theJo["Data"];
                int count = theList.Count;

                List<GCitangInfo> itemList = new List<GCitangInfo>();
                for (int i = 0; i < count; i++)
                {
                    GCitangInfo verInfo = new GCitangInfo();
                    // Every record needs all six keys; an absent one yields null and ToString
                    // throws.
                    verInfo.NewsTitle = theList[i]["NewsTitle"].ToString();
                    verInfo.sNewsTitle = theList[i]["sNewsTitle"].ToString();
                    verInfo.naviContent = theList[i]["naviContent"].ToString();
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
            // DataContext is the GCitangInfo this panel was templated from in itemList; a sender
            // that isn't a Panel makes MNUItem null and this read throws.
            GCitangInfo theInfo = (GCitangInfo)MNUItem.DataContext;
            string theURL = theInfo.URLaddress.ToString().Trim();
            // Both branches do the same steps: hide btnBack, navigate to a PageJPWDT with mode 3,
            // the URL and a fixed title, then hand it the host window.
            if (ReadConfig.getVersion().Equals("v2") == true)
            {
                btnBack.Visibility = Visibility.Hidden;
                PageJPWDT dtpage3 = new PageJPWDT(3, theURL, "宗族祠堂");
                _parentWin.frmMain.Navigate(dtpage3);
                dtpage3._parentWin = _parentWin;
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
                btnBack.Visibility = Visibility.Hidden;

            }
            else
            {
                btnBack.Visibility = Visibility.Hidden;
                PageJPWDT theview = new PageJPWDT(3, theURL, "宗族祠堂");
                _parentWin.frmMain.Navigate(theview);
                theview._parentWin = _parentWin;
                _parentWin.imgBacktoMain.Visibility = Visibility.Visible;
                btnBack.Visibility = Visibility.Hidden;
            }


        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Under "v2" nothing happens; otherwise the page hides and the main window's images
            // and bottom menu return.
            if (ReadConfig.getVersion().Equals("v2") == true)
            {
            }
            else
            {
                this.Visibility = Visibility.Hidden;
                _parentWin.Visibility = Visibility.Visible;
                _parentWin.imglr.Visibility = Visibility.Visible;
                _parentWin.imgpb.Visibility = Visibility.Visible;
                _parentWin.image.Visibility = Visibility.Visible;
                _parentWin.DiBuMeunGrid.Visibility = Visibility.Visible;
                // An absolute height of 110 device-independent pixels for the bottom menu row.
                GridLength gridLength3 = new GridLength(110);
                _parentWin.DiBuMeun.Height = gridLength3;
            }
        }
    }
}
