/*
 * Manages per-user rights within a genealogy group: a group combo filters a grid of granted
 * rights, and a popup picks a group, role, user and typed right to add a new entry. Page_Loaded
 * sets the base address, then loads the groups visible to the current user, then the roles, then
 * the rights for the selected group. That order matters because each later step reads combos
 * filled by an earlier one. Choosing a role in the popup loads that role's members into the user
 * combo, so a user can only be picked after the role. Saves and deletes are GETs whose JSON Result
 * decides whether the grid is reloaded.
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
    /// PageRightUserRight.xaml 的交互逻辑
    /// </summary>
    public partial class PageRightUserRight : Page
    {
        MainWindow _parentWin;
        string _connStr;
        public PageRightUserRight(MainWindow ParentWindow)
        {
            InitializeComponent();
            _parentWin = ParentWindow;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();
            initJPProjectData();
            initcbRole();
            initData();
        }

        private void initJPProjectData()
        {
            // The current login's uid comes from the parent window and is passed to the server to
            // scope which groups are returned.
            string sUserId = _parentWin._USER.uid.ToString().Trim();


            String url = _connStr + "/api/Genealogy/GenealogyGroupRight?p_UserID=" + sUserId;
            // This request goes through GetResponseAuthority rather than GetResponse, which every
            // other call on this page uses.
            var responseValue = HttpClientHelper.GetResponseAuthority(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
            String ret = jData["Result"].ToString().Trim();
            if (ret.Equals("1"))
            {

                // The same JArray feeds both the filter combo and the popup's combo, so both offer
                // the same groups.
                var baseData = (JArray)jData["Data"];
                cbProject.ItemsSource = baseData;
                cbProject2.ItemsSource = baseData;
            }

        }

        private void initcbRole()
        {
            string url = _connStr + "/api/RoleManage/GetRoleList";
            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
            string ret = jData["Result"].ToString().Trim();
            // For the role list, Result "1" means success; on any other value cbRole is left as it
            // was.
            if (ret.Equals("1"))
            {
                var baseData = (JArray)jData["Data"];
                cbRole.ItemsSource = baseData;
            }
        }

        private void initData()
        {
            // Any exception from the request or the parsing is swallowed, leaving the grid showing
            // whatever it had before.
            try
            {
                // With no group selected this yields an empty string, so groupId is sent empty.
                var sGroupId = cbProject.SelectedValue + "";
                string url = "{0}/api/RoleManage/GetUserRightList?groupId={1}";
                url = string.Format(url, _connStr, sGroupId);
                string responseValue = HttpClientHelper.GetResponse(url);
                JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
                // Any Result other than "0" binds Data to the grid; "0" clears it.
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
            catch (Exception)
            {
            }
        }

        private void btnNew_Click(object sender, RoutedEventArgs e)
        {
            // Each open resets the form. Setting cbRole to index -1 makes its SelectedValue null,
            // which cbRole_SelectionChanged sees as empty and ignores.
            _isNew = true;
            _Id = "";
            cbProject2.SelectedIndex = -1;
            cbRole.SelectedIndex = -1;
            cbUser.SelectedIndex = -1;
            txtRight.Text = "";
            popBaseInfo.IsOpen = true;
            gridMain.IsEnabled = false;
        }

        /// <summary>
        /// Reset together with _Id by btnNew_Click each time the popup opens.
        /// </summary>
        private bool _isNew = false;
        private string _Id = "";

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            initData();
        }

        private void btnDelete_Click(object sender, MouseButtonEventArgs e)
        {
            var img = sender as Image;

            // The sender is the delete Image inside a grid row; its DataContext is that row's
            // JSON, and its Id names the right to delete.
            JObject jItem = (JObject)JsonConvert.DeserializeObject(img.DataContext.ToString());

            MessageBoxResult result = MessageBox.Show("确定删除吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            if (result == MessageBoxResult.OK)
            {
                string url = _connStr + "/api/RoleManage/DeleteUserRight?id=" + jItem["Id"] + "";
                string responseValue = HttpClientHelper.GetResponse(url);


                JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
                string ret = jData["Result"].ToString().Trim();
                string msg = jData["Message"].ToString().Trim();
                MessageBox.Show(msg, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // The message is always shown; only Result "0" reloads the list.
                if ((jData["Result"] + "") == "0")
                {
                    initData();
                }
            }
        }





        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string groupId = cbProject2.SelectedValue + "";
                string roleid = cbRole.SelectedValue + "";
                string uid = cbUser.SelectedValue + "";
                string right = txtRight.Text.Trim();
                // SelectedValue + "" turns an unselected combo into "". So any combo left empty,
                // or a blank right, stops the save here.
                if (string.IsNullOrEmpty(groupId) || string.IsNullOrEmpty(roleid) || string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(right))
                {
                    MessageBox.Show("信息不全", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // The right text is appended to the query as typed, trimmed only at its ends.
                string url = _connStr + "/api/RoleManage/AddUserRight?groupId=" + groupId + "&roleId=" + roleid + "&uid=" + uid + "&right=" + right;
                string responseValue = HttpClientHelper.GetResponse(url);
                JObject jRes = (JObject)JsonConvert.DeserializeObject(responseValue);
                MessageBox.Show(jRes["Message"] + "", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // On Result "0" the popup closes and the grid reloads. The reload uses the filter
                // group in cbProject, not the group just saved through cbProject2.
                if ((jRes["Result"] + "") == "0")
                {
                    popBaseInfo.IsOpen = false;
                    gridMain.IsEnabled = true;
                    initData();
                }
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





        private void cbRole_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string roleid = cbRole.SelectedValue + "";
            // This is empty when the selection is cleared, for example by btnNew_Click setting
            // index -1; the user combo then keeps its old list.
            if (roleid == "")
                return;
            string url = _connStr + "/api/RoleManage/GetRoleUserList?roleId=" + roleid;
            string responseValue = HttpClientHelper.GetResponse(url);
            JObject jData = (JObject)JsonConvert.DeserializeObject(responseValue);
            String ret = jData["Result"].ToString().Trim();
            // Result "1" replaces the user combo's items with the role's members; on any other
            // value the old list stays.
            if (ret.Equals("1"))
            {
                var baseData = (JArray)jData["Data"];
                cbUser.ItemsSource = baseData;
            }
        }
    }
}
