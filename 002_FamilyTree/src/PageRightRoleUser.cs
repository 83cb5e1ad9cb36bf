/*
 * Lets a user attach people to a role and remove them: a role combo drives a grid of that role's
 * members, and a popup with a name search picks a person to add. Every call is a GET built on the
 * base address read in Page_Loaded. Each reply is parsed as a JSON object whose Result and Message
 * fields decide what the page does next. After a successful add or delete, the member grid is
 * reloaded through initData. While the popup is open, the main grid is disabled.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FamilyTree
{
    /// <summary>
    /// PageRightRoleUser.xaml 的交互逻辑
    /// </summary>
    public partial class PageRightRoleUser : Page
    {
        MainWindow _parentWin;
        /// <summary>
        /// Base address put in front of every request path. It is only set in Page_Loaded, so every
        /// handler relies on the page having loaded first.
        /// </summary>
        String _connStr;
        public PageRightRoleUser(MainWindow ParentWindow)
        {
            InitializeComponent();
            _parentWin = ParentWindow;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Order matters here: initcbRole must fill the combo and select a role before initData
            // reads cbRole.SelectedValue to build its query.
            _connStr = ReadConfig.getIp();
            initcbRole();
            initData();
        }

        private void initcbRole()
        {
            string url = _connStr + "/api/RoleManage/GetRoleList";
            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
            string ret = jData["Result"].ToString().Trim();
            // For the role list, a Result of "1" means the roles arrived; on any other value the
            // combo keeps whatever source it already had.
            if (ret.Equals("1"))
            {
                var baseData = (JArray)jData["Data"];
                cbRole.ItemsSource = baseData;
            }
            // The first entry is selected even when the list did not load, so initData has a role
            // to query when the page is first shown.
            cbRole.SelectedIndex = 0;
        }
        private void initData()
        {
            // Appending "" turns a null SelectedValue into an empty string, so with no role
            // selected the request goes out as roleId= with nothing after it.
            var sRoleId = cbRole.SelectedValue + "";
            string url = "{0}/api/RoleManage/GetRoleUserList?roleId={1}";
            url = string.Format(url, _connStr, sRoleId);
            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
            // Any Result other than "0" binds the Data array as the grid's DataContext; "0" clears
            // the grid.
            if ((jData["Result"] + "") != "0")
            {
                var dd = (JArray)jData["Data"];
                gridMain.DataContext = dd;
            }
            else
            {
                gridMain.DataContext = null;
            }
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // The member grid stays disabled until a save succeeds or the popup is closed by
            // Cancel or Close.
            popBaseInfo.IsOpen = true;
            gridMain.IsEnabled = false;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            initData();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string roleid = cbRole.SelectedValue + "";

                // Both an empty value and "-1" count as no role chosen.
                if (roleid == "" || roleid == "-1")
                {
                    MessageBox.Show("请选择角色", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                if (gridUser.SelectedItem != null)
                {
                    // The selected row is a JSON token from the user search; its text form is
                    // parsed again to read the Uid field.
                    var jItem = (JObject)JsonConvert.DeserializeObject(gridUser.SelectedItem.ToString());
                    String id = jItem["Uid"].ToString();
                    string url = _connStr + "/api/RoleManage/AddRoleUser?roleId=" + roleid + "&uid=" + id;
                    string responseValue = HttpClientHelper.GetResponse(url);
                    JObject jRes = (JObject)JsonConvert.DeserializeObject(responseValue);
                    // The server's Message is shown whatever the outcome. Only Result "0" closes
                    // the popup, re-enables the grid and reloads the members.
                    MessageBox.Show(jRes["Message"] + "", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    if ((jRes["Result"] + "") == "0")
                    {
                        popBaseInfo.IsOpen = false;
                        gridMain.IsEnabled = true;
                        initData();
                    }
                }
                else MessageBox.Show("请选择人员", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            popBaseInfo.IsOpen = false;
            gridMain.IsEnabled = true;
        }



        private void btnCloseMember_Click(object sender, RoutedEventArgs e)
        {
            popBaseInfo.IsOpen = false;
            gridMain.IsEnabled = true;
        }

        private void btnDelete_Click(object sender, MouseButtonEventArgs e)
        {
            // The delete icon is an Image whose DataContext is the member row it sits in; that
            // row's Id names the role-user link to delete.
            var img = sender as Image;

            JObject jItem = (JObject)JsonConvert.DeserializeObject(img.DataContext.ToString());

            MessageBoxResult result = MessageBox.Show("确定删除吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            if (result == MessageBoxResult.OK)
            {
                string url = _connStr + "/api/RoleManage/DeleteRoleUser?id=" + jItem["Id"] + "";
                string responseValue = HttpClientHelper.GetResponse(url);


                JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
                string ret = jData["Result"].ToString().Trim();
                string msg = jData["Message"].ToString().Trim();
                MessageBox.Show(msg, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Only Result "0" triggers a reload; the message box appears in both cases.
                if ((jData["Result"] + "") == "0")
                {
                    initData();
                }
            }
        }

        private void btnSearchUser_Click(object sender, RoutedEventArgs e)
        {
            string userName = txtSearch.Text.Trim();
            // A blank search returns early and leaves the previous results in gridUser.
            if (string.IsNullOrEmpty(userName))
                return;
            // Only the name filter is filled in. sid and phone are sent empty, and the name is
            // appended to the URL as typed.
            string url = _connStr + "/api/User/QueryUsers?sid=&name=" + userName + "&phone=";

            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);

            // Result "0" binds the matching users; any other value empties the list.
            if ((jData["Result"] + "") == "0")
            {
                var dd = (JArray)jData["Data"];
                gridUser.ItemsSource = dd;
            }
            else
                gridUser.ItemsSource = null;

        }
    }
}
