/*
 * Lets a user choose a genealogy group and a genealogy, list its members who have phone numbers,
 * tick members, send them invitation SMS through a web API, and view or export the sent and unsent
 * SMS history. Loading the page reads the server base address and fills the group box. Selecting a
 * group fills the genealogy box through initComb, and the first genealogy's members are then
 * listed. Each request is a URL built from _connStr, and each reply is a JSON object whose Result
 * field marks success and whose Data array is bound straight to a combo box or grid. The
 * sent-history list is also the count that the SMS quota is checked against.
 */
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Configuration;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FamilyTree
{
    /// <summary>
    /// PageJPYHGLPL.xaml 的交互逻辑
    /// </summary>
    public partial class PageJPYHGLPL : Page
    {
        /// <summary>
        /// Must be assigned before the page loads: initJPProjectData reads the logged-in user from
        /// it, and btnSendSMS_Click reads the SMS quota from its _UKEYRIGHT.
        /// </summary>
        public MainWindow _parentWin;

        public MainWindow ParentWindow
        {
            set { this._parentWin = value; }
            get { return this._parentWin; }
        }

        bool _isNew;
        /// <summary>
        /// Base address of the web API, read in Page_Loaded; every URL in this page starts with it.
        /// </summary>
        String _connStr;
        public PageJPYHGLPL()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Order matters: setting cbProject.SelectedIndex inside initJPProjectData raises
        /// cbProject_SelectionChanged, which runs initComb and fills cbxGen, so by the count check
        /// cbxGen already holds the first group's genealogies.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp();
            initJPProjectData();
            // If the first group has no genealogy, nothing is listed and the grid stays empty.
            if (cbxGen.Items.Count > 0)
            {
                cbxGen.SelectedIndex = 0;
                string genid = cbxGen.SelectedValue.ToString().Trim();
                showUser();
            }
        }
        /// <summary>
        /// Fills cbxGen with the genealogies of the selected group and selects the first one; a
        /// failed reply clears the box, which leaves no SelectedValue for the later lookups.
        /// </summary>
        private void initComb()
        {
            if (cbProject.SelectedIndex == -1)
            {
                return;
            }
            else
            {
                // Concatenating with an empty string turns a null SelectedValue into an empty
                // string, so one check covers both cases.
                string selectgroupid = cbProject.SelectedValue + "";
                if (string.IsNullOrEmpty(selectgroupid))
                {
                    return;
                }

                string apiurlcat = _connStr + "/api/Genealogy/GetGenealogyIDNamebyGroup?groupId=" + selectgroupid;
                string jsoncat = HttpClientHelper.GetResponse(apiurlcat);
                JObject jdcat = (JObject)JsonConvert.DeserializeObject(jsoncat);
                // Here a Result of 0 means success.
                if (jdcat["Result"].ToString().Equals("0"))
                {
                    JArray jarr = jdcat["Data"] as JArray;
                    int arrrowsC = jarr.Count;
                    cbxGen.ItemsSource = jarr;
                    cbxGen.SelectedIndex = 0;
                    return;
                }
                else
                {
                    cbxGen.ItemsSource = null;
                }
            }
        }
        /// <summary>
        /// Loads the groups the current user has rights to. Unlike the other replies in this page,
        /// success here is a Result of 1; any other value leaves cbProject's items as they were
        /// before SelectedIndex is set.
        /// </summary>
        private void initJPProjectData()
        {
            string userid = this._parentWin._USER.uid.ToString().Trim();
            string apiurlcat = _connStr + "/api/Genealogy/GenealogyGroupRight?p_UserID=" + userid;
            string jsoncat = HttpClientHelper.GetResponseAuthority(apiurlcat);
            JObject jdcat = (JObject)JsonConvert.DeserializeObject(jsoncat);
            if (jdcat["Result"].ToString().Trim().Equals("1"))
            {
                JArray jarr = jdcat["Data"] as JArray;
                cbProject.ItemsSource = jarr;
            }
            cbProject.SelectedIndex = 0;
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            showUser();
        }
        /// <summary>
        /// Lists the users with phones in the selected genealogy, filtered by the search box. The
        /// keyword is trimmed and URL-escaped, so spaces or an ampersand in it stay part of one
        /// query value. A failed reply clears the grid and shows a count of zero.
        /// </summary>
        private void showUser()
        {
            string selectgenid = cbxGen.SelectedValue + "";
            if (string.IsNullOrEmpty(selectgenid))
            {
                MessageBox.Show("请选择家谱！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                string apiurlcat = _connStr + "/api/Personnel/GetGenealogyPhoneUser?GenealogyId=" + selectgenid + "&keyword=" + Uri.EscapeDataString(txtSearch.Text.Trim());
                string jsoncat = HttpClientHelper.GetResponse(apiurlcat);
                JObject jdcat = (JObject)JsonConvert.DeserializeObject(jsoncat);
                if (jdcat["Result"].ToString().Trim().Equals("0"))
                {
                    JArray jarr = jdcat["Data"] as JArray;
                    gridMain.DataContext = jarr;
                    txtTotal.Text = "共" + jarr.Count + "条数据";
                }
                else
                {
                    gridMain.DataContext = null;
                    txtTotal.Text = "共0条数据";
                }
            }
        }
        /// <summary>
        /// Only rows whose containers exist are changed: when the grid virtualizes,
        /// ContainerFromIndex returns null for rows not yet generated, and those rows are skipped.
        /// </summary>
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            var Ck = sender as CheckBox;
            for (int i = 0; i < gridMain.Items.Count; i++)
            {
                DataGridRow gridRow = (DataGridRow)gridMain.ItemContainerGenerator.ContainerFromIndex(i);
                if (gridRow == null) continue;
                FrameworkElement element = gridMain.Columns[0].GetCellContent(gridRow);
                GetVisualChild(element, Ck.IsChecked == true);
            }
        }
        /// <summary>
        /// Depth-first walk of the visual tree under parent. Children that are not CheckBoxes are
        /// searched recursively. The first CheckBox among a parent's direct children is set, and
        /// the break stops its later siblings from being visited, so each level changes at most one
        /// box.
        /// </summary>
        public void GetVisualChild(DependencyObject parent, bool ischecked)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                CheckBox checkbox = child as CheckBox;
                if (checkbox == null)
                {
                    GetVisualChild(child, ischecked);
                }
                else
                {
                    if (ischecked)
                    {
                        checkbox.IsChecked = true;
                    }
                    else
                    {
                        checkbox.IsChecked = false;
                    }
                    break;
                }
            }
        }
        private void btnSendSMS_Click(object sender, RoutedEventArgs e)
        {
            // Any exception in this handler ends it with a message. This includes a note2 value
            // that Convert.ToInt32 cannot parse.
            try
            {
                #region 获取被邀请用户的UID
                string uids = "";
                // Gathers the Tag of each ticked box in column 0 into a comma-separated list; for
                // example, tags 5 and 8 give "5,8,", and TrimEnd then makes it "5,8".
                for (int i = 0; i < gridMain.Items.Count; i++)
                {
                    DataGridRow gridRow = (DataGridRow)gridMain.ItemContainerGenerator.ContainerFromIndex(i);
                    if (gridRow == null) continue;

                    FrameworkElement element = gridMain.Columns[0].GetCellContent(gridRow);
                    // Expects the CheckBox to be the first visual child of the cell content. Rows
                    // not yet generated are skipped as in CheckAll_Click, so only rows that have
                    // been realized can be sent.
                    DependencyObject dObject = VisualTreeHelper.GetChild(element, 0);
                    CheckBox ck = dObject as CheckBox;

                    if (ck.IsChecked == true)
                    {
                        uids += ck.Tag + ",";
                    }
                }

                uids = uids.TrimEnd(',');
                if (uids == "")
                {
                    MessageBox.Show("请选择要邀请的用户！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                #endregion

                #region 获取已发送数量做判断
                // The sent history of this genealogy is fetched to count how many invitations have
                // already gone out; it is also bound to gridPop along the way.
                string genid = cbxGen.SelectedValue.ToString().Trim();
                string apiurlall = _connStr + "/api/SMS/GetHistoryList?status=1&genealogyid=" + genid;
                string jsonall = HttpClientHelper.GetResponse(apiurlall);
                JObject jdcatall = (JObject)JsonConvert.DeserializeObject(jsonall);
                int count = 0;
                if (jdcatall["Result"].ToString().Trim().Equals("0"))
                {
                    JArray jarr = jdcatall["Data"] as JArray;
                    gridPop.DataContext = jarr;
                    count = jarr.Count;
                }
                else
                {
                    // A failed history request sets the count to 3, so with the default quota of 3
                    // the check 3 < 3 fails and nothing is sent.
                    count = 3;
                    MessageBox.Show("温馨提示：试用版可以尝试测试3条短信！");
                }
                string gsmscountstr = _parentWin._UKEYRIGHT.note2;
                if (gsmscountstr == string.Empty || gsmscountstr == null)
                {
                    // An empty or missing note2 (no key) falls back to a quota of 3.
                    gsmscountstr = "3";//默认值3
                }
                // Worked case: an empty note2 gives a quota of 3. With 2 records in the sent
                // history, 2 < 3 and the send goes ahead, while a third record would block it. The
                // check uses only the records already sent, not how many users are ticked now.
                int gsmscount = Convert.ToInt32(gsmscountstr);
                if (count < gsmscount)
                {
                    string templeteCode = ConfigurationManager.AppSettings["SMSTemplateCode"];
                    string apiurl = _connStr + "/api/Personnel/UpdatePhoneAndSendSMS?personnelUids=" + uids + "&SMSTempletCode=" + templeteCode;
                    string json = HttpClientHelper.GetResponse(apiurl);
                    JObject jd = (JObject)JsonConvert.DeserializeObject(json);
                    // Only success is reported; any other Result ends the handler without a
                    // message.
                    if (jd["Result"].ToString().Trim().Equals("0"))
                    {
                        MessageBox.Show("用户邀请短信发送成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                else
                {
                    MessageBox.Show("温馨提示：您发送邀请短信已有【" + count + "】，已达到您购买版本的发送短信上限。如需增加条数请联系客服");
                }
                #endregion
            }
            catch (Exception ex)
            {
                MessageBox.Show("发送异常！原因：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Opens the popup with the status=1 history and disables mainGrid until btnClosePop_Click
        /// re-enables it; btnFailSMS_Click does the same with status=0.
        /// </summary>
        private void btnSuccessSMS_Click(object sender, RoutedEventArgs e)
        {
            if (cbxGen.SelectedValue == null)
            {
                MessageBox.Show("请选择家谱！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            txtPopTitle.Text = "已发送列表";
            popList.IsOpen = true;
            mainGrid.IsEnabled = false;
            string genid = cbxGen.SelectedValue.ToString().Trim();
            string apiurlcat = _connStr + "/api/SMS/GetHistoryList?status=1&genealogyid=" + genid;
            string jsoncat = HttpClientHelper.GetResponse(apiurlcat);
            JObject jdcat = (JObject)JsonConvert.DeserializeObject(jsoncat);
            if (jdcat["Result"].ToString().Trim().Equals("0"))
            {
                JArray jarr = jdcat["Data"] as JArray;
                gridPop.DataContext = jarr;
                txtPopTotal.Text = "共" + jarr.Count + "条数据";
            }
            else
            {
                gridPop.DataContext = null;
                txtPopTotal.Text = "共0条数据";
            }
        }
        private void btnFailSMS_Click(object sender, RoutedEventArgs e)
        {
            if (cbxGen.SelectedValue == null)
            {
                MessageBox.Show("请选择家谱！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            txtPopTitle.Text = "未发送列表";
            popList.IsOpen = true;
            mainGrid.IsEnabled = false;
            string genid = cbxGen.SelectedValue.ToString().Trim();
            string apiurlcat = _connStr + "/api/SMS/GetHistoryList?status=0&genealogyid=" + genid;
            string jsoncat = HttpClientHelper.GetResponse(apiurlcat);
            JObject jdcat = (JObject)JsonConvert.DeserializeObject(jsoncat);
            if (jdcat["Result"].ToString().Trim().Equals("0"))
            {
                JArray jarr = jdcat["Data"] as JArray;
                gridPop.DataContext = jarr;
                txtPopTotal.Text = "共" + jarr.Count + "条数据";
            }
            else
            {
                gridPop.DataContext = null;
                txtPopTotal.Text = "共0条数据";
            }
        }
        /// <summary>
        /// Re-enables mainGrid, which both history buttons disable when they open the popup.
        /// </summary>
        private void btnClosePop_Click(object sender, RoutedEventArgs e)
        {
            popList.IsOpen = false;
            mainGrid.IsEnabled = true;
        }
        private void gridPop_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row is headed 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void cbProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initComb();
        }

        private void btnExcel_Click(object sender, RoutedEventArgs e)
        {
            ExportExcel(true);
        }

        private void btnExcel2_Click(object sender, RoutedEventArgs e)
        {
            ExportExcel(false);
        }

        /// <summary>
        /// type true 发送成功， false 未发送
        /// </summary>
        private void ExportExcel(bool issuccess)
        {
            // Asks for a file path, then drives Excel through COM to write the chosen history, one
            // row per record under a header row, and saves a copy. Any failure, including having
            // no genealogy selected, ends in the outer catch with a message.
            try
            {
                string genid = cbxGen.SelectedValue.ToString().Trim();
                string apiurlcat = _connStr + "/api/SMS/GetHistoryList?status=1&genealogyid=" + genid;
                if (!issuccess)
                    apiurlcat = _connStr + "/api/SMS/GetHistoryList?status=0&genealogyid=" + genid;
                JArray bdata = null;
                string jsoncat = HttpClientHelper.GetResponse(apiurlcat);
                JObject jdcat = (JObject)JsonConvert.DeserializeObject(jsoncat);
                // Concatenation turns a missing Result into an empty string, so a reply without
                // Result counts as a failure instead of throwing.
                if (jdcat["Result"] + "" == "0")
                    bdata = jdcat["Data"] as JArray;

                if (bdata == null || bdata.Count == 0)
                {
                    MessageBox.Show("没有数据！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                string filename = "";
                string path = "";
                System.Windows.Forms.SaveFileDialog save = new System.Windows.Forms.SaveFileDialog();
                save.DefaultExt = "xlsx";
                save.Filter = "Excel 文件|*.xlsx";
                save.FileName = filename;
                save.ShowDialog();
                path = save.FileName;
                // A path without a drive colon, as left by a cancelled dialog, ends the export.
                if (path.IndexOf(":") < 0) return; //被点了取消 
                Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
                if (xlApp == null)
                {
                    MessageBox.Show("无法创建Excel对象，您可能未安装Excel", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
                Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
                Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];//取得sheet1 
                worksheet.Name = issuccess ? "已发送列表" : "未发送列表";
                //写入标题 
                worksheet.Cells[1, 1] = "序号";
                worksheet.Cells[1, 2] = "姓名";
                worksheet.Cells[1, 3] = "SID";
                worksheet.Cells[1, 4] = "手机号";
                worksheet.Cells[1, 5] = "发送结果";
                worksheet.Cells[1, 6] = "发送时间";
                // Data starts in row 2, below the header; record index 0 goes to row 2 with serial
                // 1.
                for (int index = 0; index < bdata.Count; index++)
                {
                    string name = bdata[index]["Name"].ToString().Trim();
                    string sid = bdata[index]["SID"].ToString().Trim();
                    string phone = bdata[index]["MobilePhone"].ToString().Trim();
                    string mess = bdata[index]["ReturnMessge"].ToString().Trim();
                    string time = bdata[index]["CreateTime"].ToString().Trim();
                    worksheet.Cells[index + 2, 1] = (index + 1).ToString();
                    worksheet.Cells[index + 2, 2] = name;
                    worksheet.Cells[index + 2, 3] = sid;
                    worksheet.Cells[index + 2, 4] = phone;
                    worksheet.Cells[index + 2, 5] = mess;
                    worksheet.Cells[index + 2, 6] = time;
                    // Lets the window process pending messages during a long export so it stays
                    // responsive.
                    System.Windows.Forms.Application.DoEvents();
                }
                worksheet.Columns.EntireColumn.AutoFit();//列宽自适应 
                MessageBox.Show(filename + "文件保存成功", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                if (path != "")
                {
                    try
                    {
                        // Marking the workbook as saved and writing it with SaveCopyAs leaves the
                        // open workbook unchanged, so Quit does not ask to save it.
                        workbook.Saved = true;
                        workbook.SaveCopyAs(path);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("导出文件可能正在被打断!" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                // Quit closes the Excel application, and the forced collection lets the COM
                // wrappers held by this method be freed.
                xlApp.Quit();
                GC.Collect();//强行销毁 
            }
            catch (Exception ex)
            {
                MessageBox.Show("导出异常！原因：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

    }
}
