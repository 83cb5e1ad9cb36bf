/*
 * Assigns or removes the person in charge of each service center. The left list shows service
 * centers loaded from GetServiceHeader, and the right list shows users found by a name search.
 * Setting a header sends the first selected center's Id and the first selected user's Uid to the
 * server. After a successful set or delete, the left list is reloaded so it shows the change.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace FamilyTree
{
    /// <summary>
    /// PageServiceAdmin.xaml 的交互逻辑
    /// </summary>
    public partial class PageServiceAdmin : Page
    {
        MainWindow _parentWin;
        /// <summary>
        /// Base address for every request. It is set in Page_Loaded, before the first list load.
        /// </summary>
        String _connStr;

        public PageServiceAdmin(MainWindow ParentWindow)
        {
            InitializeComponent();
            _parentWin = ParentWindow;
        }






        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();
            initLeftListView();
        }






        private void initLeftListView()
        {
            string url = _connStr + "/api/RoleManage/GetServiceHeader";
            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
            // The + binds before ==, so a missing Result becomes "" and clears the list; for this
            // endpoint "1" means success.
            if (jData["Result"] + "" == "1")
            {
                var dd = (JArray)jData["Data"];
                listLeft.ItemsSource = dd;
            }
            else
                listLeft.ItemsSource = null;
        }


        private void btnSetHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the first selected item of each list is used, even if several are selected.
                System.Collections.IList arr = listLeft.SelectedItems;
                if (arr.Count == 0)
                {
                    MessageBox.Show("请选择要设置管理员的服务中心", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // List items are JSON tokens; their text is parsed again to read the Id field.
                JObject jData = (JObject)JsonConvert.DeserializeObject(arr[0].ToString());
                string serviceId = jData["Id"] + "";
                System.Collections.IList arr2 = listRight.SelectedItems;
                if (arr2.Count == 0)
                {
                    MessageBox.Show("请选择负责人", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                JObject jData2 = (JObject)JsonConvert.DeserializeObject(arr2[0].ToString());
                string uid = jData2["Uid"] + "";
                string url = "{0}/api/RoleManage/SetServiceHeader?serviceid={1}&headeruid={2}";
                url = string.Format(url, _connStr, serviceId, uid);
                string responseValue = HttpClientHelper.GetResponse(url);
                JObject jRes = (JObject)JsonConvert.DeserializeObject(responseValue);
                // Result "1" reloads the centers; any other value shows a failure message and
                // leaves the list untouched.
                if (jRes["Result"] + "" == "1")
                {
                    initLeftListView();
                }
                else
                {
                    MessageBox.Show("设置失败", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            catch (Exception er)
            {
                // Any exception from parsing or from the request ends up in this message box.
                MessageBox.Show("发生错误：" + er.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            string userName = txtSearch.Text.Trim();
            if (string.IsNullOrEmpty(userName))
                return;
            // sid and phone are sent empty, and the name is appended to the URL as typed.
            string url = _connStr + "/api/User/QueryUsers?sid=&name=" + userName + "&phone=";

            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);

            // For this search the success value is "0", whereas the header calls on this page
            // check for "1".
            if ((jData["Result"] + "") == "0")
            {
                var dd = (JArray)jData["Data"];
                listRight.ItemsSource = dd;
            }
            else
                listRight.ItemsSource = null;

        }

        private void btnDeleteHeader_Click(object sender, RoutedEventArgs e)
        {
            // Only the first selected center loses its header; no user has to be selected.
            System.Collections.IList arr = listLeft.SelectedItems;
            if (arr.Count == 0)
            {
                MessageBox.Show("请选择要删除管理员的服务中心", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            JObject jData = (JObject)JsonConvert.DeserializeObject(arr[0].ToString());
            string serviceId = jData["Id"] + "";
            string url = "{0}/api/RoleManage/DeleteServiceHeader?serviceid={1}";
            url = string.Format(url, _connStr, serviceId);
            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jRes = (JObject)JsonConvert.DeserializeObject(responseValue);
            // On any Result other than "1", the same failure message as the set action is shown.
            if (jRes["Result"] + "" == "1")
            {
                initLeftListView();
            }
            else
            {
                MessageBox.Show("设置失败", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }
    }
}
