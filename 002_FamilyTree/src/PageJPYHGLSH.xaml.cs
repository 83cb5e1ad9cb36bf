/*
 * Drives a page for reviewing pending personnel changes: on load it reads the server base address,
 * fills the project combo box with the groups the current user manages, and through that combo's
 * selection event fills the genealogy combo box before querying the pending list. Each response is
 * parsed as a JSON object whose Result field decides success and whose Data array is bound
 * straight to a control. The approve and reject buttons send a decision by record id, show the
 * server's message and reload the list when Result is "0". _parentWin must be assigned before the
 * page loads, because loading reads the user id from it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FamilyTree
{
    /// <summary>
    /// PageJPYHGLSH.xaml 的交互逻辑
    /// </summary>
    public partial class PageJPYHGLSH : Page
    {
        /// <summary>
        /// Owning window; supplies the logged-in user id and the images shown again when the page
        /// is closed.
        /// </summary>
        public MainWindow _parentWin;

        /// <summary>
        /// Base server address, set in Page_Loaded before any request; every URL built on this page
        /// starts with it.
        /// </summary>
        private string _connStr;

        public PageJPYHGLSH()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();

            //加载本人家谱管理的项目号；
            initJPProjectData();

            // cbxGen only has items if selecting the first project in initJPProjectData raised
            // cbProject_SelectionChanged and initComb got genealogies back; otherwise the list
            // query is skipped.
            if (cbxGen.Items.Count > 0)
            {
                cbxGen.SelectedIndex = 0;

                initData();
            }
        }

        /// <summary>
        /// 初始化本人家谱管理的项目号
        /// </summary>
        private void initJPProjectData()
        {
            string p_userId = _parentWin._USER.uid.ToString().Trim();
            string url = _connStr + "/api/Genealogy/GenealogyGroupRight?p_UserID=" + p_userId;
            string result = HttpClientHelper.GetResponseAuthority(url);

            // 转换为 JObject  
            var jo = JsonConvert.DeserializeObject(result) as JObject;
            // This endpoint reports success as Result "1", while the other requests on this page
            // treat "0" as success.
            string res = jo["Result"].ToString().Trim();
            if (res.Equals("1")) //如果成功；
            {
                JArray ja = jo["Data"] as JArray;
                cbProject.ItemsSource = ja;
            }

            // When projects were bound, selecting the first one raises cbProject_SelectionChanged,
            // which loads the genealogy combo box.
            cbProject.SelectedIndex = 0;
        }

        /// <summary>
        /// 初始化家谱
        /// </summary>
        private void initComb()
        {
            if (cbProject.SelectedIndex == -1)
            { return; }
            // Concatenating with an empty string turns a null SelectedValue into an empty string,
            // which the next check rejects.
            String projectid = cbProject.SelectedValue + "";
            if (string.IsNullOrEmpty(projectid)) return;

            string url = _connStr + "/api/Genealogy/GetGenealogyIDNamebyGroup?groupId=" + projectid;
            string result = HttpClientHelper.GetResponse(url);
            // 转换为 JObject  
            var jo = JsonConvert.DeserializeObject(result) as JObject;
            string res = jo["Result"].ToString();
            if (res.Equals("0"))
            {
                JArray jo_arr = jo["Data"] as JArray;
                int _count = jo_arr.Count;
                cbxGen.ItemsSource = jo_arr;
                // The first genealogy is selected automatically, so a later list query has an id
                // without a user choice.
                cbxGen.SelectedIndex = 0;
            }
            else
            {
                cbxGen.ItemsSource = null;
            }

        }

        /// <summary>
        /// 查询临时信息
        /// </summary>
        private void initData()
        {
            string genealogyId = cbxGen.SelectedValue + "";
            if (string.IsNullOrEmpty(genealogyId))
            {
                MessageBox.Show("请选择家谱！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // An unselected filter defaults to its first entry, so the query always carries both
            // values.
            if (txtIsNew.SelectedIndex == -1 ) txtIsNew.SelectedIndex = 0;
            if (txtAuditState.SelectedIndex == -1) txtAuditState.SelectedIndex = 0;
            // The combo box indexes themselves are sent as the isnew and auditstate codes, so the
            // item order in the markup fixes their meaning; for example, selecting the second
            // entry of txtIsNew sends isnew=1.
            int isNew = txtIsNew.SelectedIndex;
            int auditState = txtAuditState.SelectedIndex;


            string url = "{0}/api/PersonnelTemp/GetList?genealogyId={1}&isnew={2}&auditstate={3}";
            url = string.Format(url, _connStr, genealogyId, isNew, auditState);
            string result = HttpClientHelper.GetResponse(url);

            // 转换为 JObject  
            var jo = JsonConvert.DeserializeObject(result) as JObject;
            if (jo["Result"].ToString().Trim().Equals("0"))  //如果成功；
            {
                JArray ja = jo["Data"] as JArray;
                gridMain.DataContext = ja;

                // The count shown is the number of rows in Data, for example "共3条数据" for three
                // rows.
                txtTotal.Text = "共" + ja.Count + "条数据";
            }
            else
            {
                gridMain.DataContext = null;
                txtTotal.Text = "共0条数据";
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            initData();
        }

        private void cbProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initComb();
        }

        private void btnAuditYes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult msgresult = MessageBox.Show("确定审核通过吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning); ;
                if (msgresult == MessageBoxResult.OK)
                {
                    Button btn = sender as Button;
                    // The button's DataContext is converted to text and parsed again as JSON to
                    // read the record's Id and IsNew fields.
                    JObject jo = JsonConvert.DeserializeObject(btn.DataContext.ToString()) as JObject;
                    string Id = jo["Id"] + "";
                    string IsNew = jo["IsNew"] + "";
                    string url = "{0}/api/PersonnelTemp/{1}?id={2}";
                    // IsNew "1" marks a pending new person and goes to AuditInsertPass; any other
                    // value, including a missing field, goes to AuditUpdatePass.
                    if (IsNew == "1")            //新增人员
                        url = string.Format(url, _connStr, "AuditInsertPass", Id);
                    else                                 //修改人员
                        url = string.Format(url, _connStr, "AuditUpdatePass", Id);

                    string result = HttpClientHelper.GetResponse(url);
                    JObject result_Json = JsonConvert.DeserializeObject(result) as JObject;
                    string res = result_Json["Result"] + "";
                    string msg = result_Json["Message"] + "";

                    MessageBox.Show(msg, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // The server's message is shown either way, but only a Result of "0" reloads
                    // the list.
                    if (res == "0") initData();
                }
            }
            catch
            { }
        }

        private void btnAuditNo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MessageBoxResult msgresult = MessageBox.Show("确定审核不通过吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning); ;
                if (msgresult == MessageBoxResult.OK)
                {
                    Button btn = sender as Button;
                    // Rejection takes the record id from the button's Tag instead of parsing the
                    // row.
                    string temp_auditID = btn.Tag + "";
                    string url = "{0}/api/PersonnelTemp/AuditNoPass?id={1}";
                    url = string.Format(url, _connStr, temp_auditID);
                    string result = HttpClientHelper.GetResponse(url);
                    JObject result_Json = JsonConvert.DeserializeObject(result) as JObject;
                    string res = result_Json["Result"]+"";
                    string msg = result_Json["Message"]+"";
                    MessageBox.Show(msg, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    if (res == "0") initData();
                }
            }
            catch
            { }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing hides the page and makes the parent window's three images visible again.
            Visibility = Visibility.Hidden;
            _parentWin.imglr.Visibility = Visibility.Visible;
            _parentWin.imgpb.Visibility = Visibility.Visible;
            _parentWin.image.Visibility = Visibility.Visible;
        }
    }
}
