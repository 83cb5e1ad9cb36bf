/*
 * Lists the user's genealogy groups from the server and lets the user change one group's state.
 * Page_Loaded reads the server base address into _connStr before initData binds the returned Data
 * array to gridMain. Clicking a row's edit image or double-clicking a row stores that row's Gid in
 * _Gid, preselects cbState from Note1, opens the popup and locks the grid. Save sends _Gid and the
 * chosen index, then reloads the list on success. Cancel and close only hide the popup and unlock
 * the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace FamilyTree
{
    /// <summary>
    /// PageGroupState.xaml 的交互逻辑
    /// </summary>
    public partial class PageGroupState : Page
    {
        /// 父窗口
        private MainWindow _parentWin = null;
        /// <summary>
        /// Set when a row is opened for editing and read by save; while empty, save refuses to
        /// send.
        /// </summary>
        private String _Gid = "";
        private string _connStr;
        public PageGroupState(MainWindow ParentWindow)
        {
            InitializeComponent();

            this._parentWin = ParentWindow;
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Must run before initData, because every request URL starts with this value.
            _connStr = ReadConfig.getIp();
            initData();
        }
        private void initData()
        {
            var p_UserID = _parentWin._USER.uid.ToString().Trim();
            var p_UserName = _parentWin._USER.Username.ToString().Trim();
            // An empty search box sends "key=" with no value.
            string key = txtSearch.Text.Trim();
            string _url = _connStr + "/api/Genealogy/GenealogyGroupRight?p_UserID=" + p_UserID + "&key=" + key;
            var result = HttpClientHelper.GetResponseAuthority(_url);
            JObject _back = (JObject)JsonConvert.DeserializeObject(result);
            // The grid is only rebound when Result is "1"; any other result leaves the previous
            // rows shown.
            if (_back["Result"].ToString().Trim().Equals("1"))
            {
                JArray jArray = (JArray)_back["Data"];
                var jArrayCount = jArray.Count;
                gridMain.ItemsSource = jArray;
            }
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            initData();
        }
        private void btnEdit_Click(object sender, MouseButtonEventArgs e)
        {
            Image img = sender as Image;
            // Each row is a JObject, so its JSON text is parsed again to read fields.
            JObject _back = (JObject)JsonConvert.DeserializeObject(img.DataContext.ToString());
            _Gid = _back["Gid"] + "";
            var _Note1 = _back["Note1"] + "";
            int _state = 0;
            // If Note1 is missing or not a number, _state stays 0 and the first option is
            // selected; a Note1 of "2" selects index 2.
            int.TryParse(_Note1, out _state);
            cbState.SelectedIndex = _state;
            popBaseInfo.IsOpen = true;
            gridMain.IsEnabled = false;
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var state = cbState.SelectedIndex;
                // SelectedIndex is -1 when no option is chosen.
                if (state == -1)
                {
                    MessageBox.Show("请选择状态", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                if (string.IsNullOrEmpty(_Gid))
                {
                    MessageBox.Show("数据错误", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The combo index is sent as the state value, the same mapping used when Note1
                // preselected it.
                string _url = _connStr + "/api/Genealogy/SetGenealogyState?gid=" + _Gid + "&state=" + state + "";

                string result = HttpClientHelper.GetResponse(_url);

                JObject _back = (JObject)JsonConvert.DeserializeObject(result);

                MessageBox.Show(_back["Message"] + "", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // This call treats "0" as success; on any other result the popup stays open so the
                // user can retry.
                if (_back["Result"] + "" == "0")
                {
                    popBaseInfo.IsOpen = false;
                    gridMain.IsEnabled = true;
                    initData();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            popBaseInfo.IsOpen = false;
            // Re-enabled here because opening the editor disabled the grid.
            gridMain.IsEnabled = true;
        }

        private void btnCloseMember_Click(object sender, RoutedEventArgs e)
        {
            popBaseInfo.IsOpen = false;
            gridMain.IsEnabled = true;
        }

        private void gridMain_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid img = sender as DataGrid;
            // Double-clicking a header or empty area leaves CurrentItem null.
            if (img == null || img.CurrentItem == null)
            {
                return;
            }
            JObject _back = (JObject)JsonConvert.DeserializeObject(img.CurrentItem.ToString());
            _Gid = _back["Gid"] + "";
            var _Note1 = _back["Note1"] + "";
            int _state = 0;
            int.TryParse(_Note1, out _state);
            cbState.SelectedIndex = _state;
            popBaseInfo.IsOpen = true;
            gridMain.IsEnabled = false;
        }
    }
}
