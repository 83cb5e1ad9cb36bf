/*
 * Lets a user pick people from a paged, searchable list of one genealogy and register the checked
 * ones as household heads in the selected project through a Web API. Page_Loaded reads the API
 * base address and fills the project combo box, whose selection handler fills the genealogy combo
 * box, and then loads the first page. Paging state lives in the offset, page size, page number and
 * total count fields, and each navigation handler updates them before calling initData. Creating
 * opens a popup that lists the checked rows, read from the grid's cells, next to the heads already
 * registered for the project. Saving posts one record per checked person and asks first when a
 * name is already registered.
 */
using FamilyTree.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace FamilyTree
{    
    /// <summary>
    /// PageRegisteFormCreate.xaml 的交互逻辑
    /// </summary>
    public partial class PageRegisteFormCreate : Page
    {
        /// <summary>
        /// Parent window; initJPProjectData and CreateHuZhu read the logged-in user from its _USER
        /// field.
        /// </summary>
        private MainWindow _parentWin;
        private string _connStr;
        /// <summary>
        /// Row offset sent as start; page N starts at (N - 1) times the page size, so page 3 at 20
        /// rows per page starts at 40.
        /// </summary>
        private int _start;
        /// <summary>
        /// Sent as the end query value, but it is set to the page size rather than to a last row
        /// index.
        /// </summary>
        private int _end;
        private int _selCount;
        /// <summary>
        /// Total row count from the Result field of the last initData response; used to compute the
        /// page count.
        /// </summary>
        private int _sum1;
        /// <summary>
        /// Current page number, counted from 1.
        /// </summary>
        private int _pN;

        private List<UserSimpleInfo> _SelectedList;//已勾选的人员列表
        private List<jp_registform> _ExistList; //项目中已生成的户主人员
        private string _SurName; //查询出来的户主人员的姓

        public PageRegisteFormCreate(MainWindow ParentWindow)
        {
            InitializeComponent();
            this._parentWin = ParentWindow;
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _connStr = ReadConfig.getIp(); //读取WebApi 地址           
            this._start = 0;
            // The page size is parsed from the combo box text, so its initial text must be an
            // integer or loading throws.
            this._end = this._selCount = int.Parse(selCount.Text.ToString().Trim());
            this._pN = 1;
            // initData returns without a request while no genealogy is selected, so the genealogy
            // list must already be filled; cbProject_SelectionChanged does that through initComb.
            initJPProjectData();
            initData();
        }

        private void initJPProjectData()
        {
            string uid = this._parentWin._USER.uid.ToString().Trim();
            string httpUrl = _connStr + "/api/Genealogy/GenealogyGroupRight?p_UserID=" + uid;
            string response = HttpClientHelper.GetResponseAuthority(httpUrl);
            var status = (JObject)JsonConvert.DeserializeObject(response);
            // Only a Result of "1" binds the projects; otherwise no items are bound and selecting
            // index 0 leaves nothing selected.
            if (status["Result"].ToString().Trim().Equals("1"))
            {
                var ds = (JArray)status["Data"];
                this.cbProject.ItemsSource = ds;
            }
            cbProject.SelectedIndex = 0;
        }

        private void initComb()
        {
            if (this.cbProject.SelectedIndex == -1)
                return;
            // Concatenating with an empty string turns a null SelectedValue into an empty string,
            // which the next check catches.
            var projectId = this.cbProject.SelectedValue + "";
            if (string.IsNullOrEmpty(projectId)) return;
            string httpUrl = _connStr + "/api/Genealogy/GetGenealogyIDNamebyGroup?groupId=" + projectId;
            string response = HttpClientHelper.GetResponse(httpUrl);
            var status = (JObject)JsonConvert.DeserializeObject(response);
            // Unlike the project call, this endpoint signals data with "0"; any other value clears
            // the genealogy list.
            if (status["Result"].ToString().Equals("0"))
            {
                var ds = (JArray)status["Data"];
                int num = ((JContainer)ds).Count;
                this.cbxGen.ItemsSource = ds;
                this.cbxGen.SelectedIndex = 0;
            }
            else
            {
                this.cbxGen.ItemsSource = null;
            }
        }

        private void cbProject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            initComb();
        }
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            this._start = 0;
            this._pN = 1;
            initData();
        }
        private void initData()
        {
            string iGenealogyID = this.cbxGen.SelectedValue + "";
            if (string.IsNullOrEmpty(iGenealogyID))
                return; ;
            int start = this._start;
            int end = this._end;
            string keyword = this.txtSearch.Text.Trim();
            // Sign is sent as 0 here, and the keyword is the trimmed search box text.
            string httpUrl = _connStr + "/api/Personnel/GetFamilyRelaTypeUser?GenealogyId=" + iGenealogyID + "&start=" + start + "&end=" + end + "&Sign=" + 0 + "&keyword=" + keyword;
            string response = HttpClientHelper.GetResponse(httpUrl);
            var status = (JObject)JsonConvert.DeserializeObject(response);
            // Result carries the total row count, not a status; a total of 0 binds null to the
            // grid, so it shows no rows.
            this._sum1 = int.Parse(status["Result"].ToString().Trim());
            JArray ds = null;
            if (this._sum1 != 0)
            {
                ds = (JArray)status["Data"];
                // The surname comes from the first row of the current page and is later written
                // into every record CreateHuZhu sends. A page past the last row keeps the one
                // read before.
                if (ds.Count > 0) this._SurName =   ds[0]["surname"] + ""; //户主的姓
            }
            this.gridMain.DataContext = ds;

            // Page count is the integer quotient plus one: 45 rows at 20 per page give 45 / 20 =
            // 2, plus 1, so 3 pages.
            var sum = (this._sum1 / this._selCount) + 1;
            this.tbkCurrentsize.Text = this._pN.ToString().Trim();
            this.tbkTotal.Text = sum.ToString().Trim();
            this.txtTotal.Text = "共 " + this._sum1 + " 条数据";
        }

        //弹出人员创建界面
        private void btnCreateHuZhu_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 加载勾选人员
                InitSelectedGrid();
                // The popup opens only when at least one row is checked.
                if (_SelectedList.Count == 0)
                {
                    MessageBox.Show("请勾选户主人员", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // 加载已生成户主
                InitExistGrid();

                // Disabling the main grid keeps the page inert while the popup is open; each close
                // path re-enables it.
                popBaseInfo.IsOpen = true;
                mainGrid.IsEnabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        //初始化勾选人员的表格数据
        private void InitSelectedGrid()
        {
            _SelectedList = new List<UserSimpleInfo>();
            // Only rows whose containers exist are read; ContainerFromIndex returns null for rows
            // not generated, and those rows are skipped.
            for (int i = 0; i < gridMain.Items.Count; i++)
            {
                DataGridRow r = (DataGridRow)gridMain.ItemContainerGenerator.ContainerFromIndex(i);
                if (r == null) continue;
                FrameworkElement cell;
                // 读取当前行的第一列单元格
                cell = gridMain.Columns[0].GetCellContent(r);
                DependencyObject dob = System.Windows.Media.VisualTreeHelper.GetChild(cell, 0);
                CheckBox checkbox = dob as CheckBox;
                if (checkbox.IsChecked == true)
                {
                    // 读取当前行的第二列单元格
                    cell = gridMain.Columns[1].GetCellContent(r);
                    DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(cell, 0);
                    TextBlock tbSID = child as TextBlock;
                    string SID = tbSID.Text;
                    // 读取当前行的第三列单元格
                    cell = gridMain.Columns[2].GetCellContent(r);
                    child = System.Windows.Media.VisualTreeHelper.GetChild(cell, 0);
                    TextBlock tbName = child as TextBlock;
                    string Name = tbName.Text;
                    // 读取当前行的第四列单元格
                    cell = gridMain.Columns[3].GetCellContent(r);
                    child = System.Windows.Media.VisualTreeHelper.GetChild(cell, 0);
                    TextBlock tbGeneration = child as TextBlock;
                    string Generation = tbGeneration.Text;
                    // 读取当前行的第七列单元格
                    cell = gridMain.Columns[6].GetCellContent(r);
                    child = System.Windows.Media.VisualTreeHelper.GetChild(cell, 0);
                    TextBlock tbFatherSID = child as TextBlock;
                    string FatherSID = tbFatherSID.Text;
                    // 读取当前行的第八列单元格
                    cell = gridMain.Columns[7].GetCellContent(r);
                    child = System.Windows.Media.VisualTreeHelper.GetChild(cell, 0);
                    TextBlock tbFatherName = child as TextBlock;
                    string FatherName = tbFatherName.Text;
                    UserSimpleInfo tmp = new UserSimpleInfo();
                    tmp.SID = SID;
                    tmp.Name = Name;
                    tmp.FatherSID = FatherSID;
                    tmp.FatherName = FatherName;
                    tmp.Generation = Generation;
                    _SelectedList.Add(tmp);
                }
            }
            gridSelected.DataContext = _SelectedList;
        }

        private void InitExistGrid()
        {
            var projectId = this.cbProject.SelectedValue + "";

            // Fetches up to 2000 registered heads of the project in a single page, for the popup's
            // list and the name check in btnSave_Click.
            string httpUrl = _connStr + "/api/RegistForm/GetMainPersonList?groupId=" + projectId + "&key=&pageindex=1&pagesize=2000";
            string response = HttpClientHelper.GetResponse(httpUrl);
            var status = (JObject)JsonConvert.DeserializeObject(response);
            // Here "0" means no data, and the list is cleared.
            if (status["Result"] + "" != "0")
            {
                _ExistList = JsonConvert.DeserializeObject<List<jp_registform>>(status["Data"] + "");
                gridExist.ItemsSource = _ExistList;
            }
            else
            {
                _ExistList = null;
                this.gridExist.ItemsSource = null;
            }

        }

        //表格的全选按钮
        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // Sets the first-column checkbox of each realized row to the header checkbox's state.
            for (int i = 0; i < gridMain.Items.Count; i++)
            {
                DataGridRow r = (DataGridRow)gridMain.ItemContainerGenerator.ContainerFromIndex(i);
                if (r == null) continue;
                FrameworkElement element;
                // 读取当前行的第一列单元格
                element = gridMain.Columns[0].GetCellContent(r);
                GetVisualChild(element, cb.IsChecked == true);
            }
        }
        // 表格的单行选按钮
        public void GetVisualChild(DependencyObject parent, bool ischecked)
        {
            // Depth-first search: a child that is not a CheckBox is searched recursively, and the
            // first CheckBox met at a level is set and ends that level's loop.
            var count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                CheckBox cb = child as CheckBox;
                if (cb == null)
                {
                    GetVisualChild(child, ischecked);
                }
                else
                {
                    if (ischecked == true)
                    {
                        cb.IsChecked = true;
                    }
                    else
                    {
                        cb.IsChecked = false;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// 首页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            this._start = 0;
            this._end = this._selCount = int.Parse(selCount.Text.ToString().Trim());
            this._pN = 1;
            this.initData();
        }
        /// <summary>
        /// 上一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // The decrement is clamped at page 1, so Previous on the first page reloads page 1.
            this._pN--;
            if (this._pN < 1)
            {
                this._pN = 1;
            }
            this._selCount = int.Parse(selCount.Text.ToString().Trim());
            this._start = (this._pN - 1) * this._selCount;
            this._end = this._selCount;
            this.initData();
        }
        /// <summary>
        /// 下一页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            this._pN++;
            // The upper bound uses the page size from before selCount is re-read on the next line.
            var sum = (this._sum1 / this._selCount) + 1;
            if (this._pN > sum)
            {
                this._pN = sum;
            }
            this._selCount = int.Parse(selCount.Text.ToString().Trim());
            this._start = (this._pN - 1) * this._selCount;
            this._end = this._selCount;
            this.initData();
        }
        /// <summary>
        /// 末页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the computed last page; with 45 rows at 20 per page that is page 3,
            // starting at offset 40.
            var sum = (this._sum1 / this._selCount) + 1;
            this._pN = sum;
            
            this._selCount = int.Parse(selCount.Text.ToString().Trim());
            this._start = (this._pN - 1) * this._selCount;
            this._end = this._selCount;
            this.initData();
        }
        /// <summary>
        /// 每页显示条数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the reload while the text is empty; the new size is taken from the selected
            // item, which the code expects to be a TextBlock.
            if (this.selCount.Text != "")
            {
                string selectCount = ((TextBlock)this.selCount.SelectedItem).Text;
                this._start = 0;
                this._end = this._selCount = int.Parse(selectCount);
                this._pN = 1;
                this.initData();
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // _SelectedList is rebuilt by btnCreateHuZhu_Click before the popup opens, and
            // btnDeleteSelected_Click may have emptied it since.
            if (_SelectedList.Count == 0)
            {
                MessageBox.Show("请勾选户主人员", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Matching is by name: the same name with the same SID is skipped with a notice, the
            // same name with another SID asks before creating, and no name match creates directly.
            // For example, a checked person A with SID 7 against a registered A with SID 9
            // prompts.
            foreach (UserSimpleInfo item in _SelectedList)
            {
                jp_registform finded = null;
                if (_ExistList != null && _ExistList.Count > 0)
                    finded = _ExistList.FirstOrDefault(r => r.Name == item.Name);
                if (finded != null)
                {
                    if (finded.SID == item.SID)
                    {
                        MessageBox.Show(item.Name + "的户主信息已存在，跳过", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        continue;
                    }
                    MessageBoxResult ret = MessageBox.Show(item.Name + "的户主信息已存在，是否继续生成？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);
                    if (ret == MessageBoxResult.OK)
                    {
                        CreateHuZhu(item);
                    }
                    continue;
                }
                CreateHuZhu(item);
            }
            // The completion message appears even when some people were skipped or a post returned
            // a non-zero Result.
            MessageBox.Show("创建完毕", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            popBaseInfo.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        private void CreateHuZhu(UserSimpleInfo item)
        {
            jp_registform registform = new jp_registform();
            registform.CreateUser = _parentWin._USER.Realname;
            // GroupId is parsed from the project combo box; Surname is the one initData last read,
            // not one taken from the person.
            registform.GroupId = int.Parse(this.cbProject.SelectedValue + "");
            registform.Name = item.Name;
            registform.SID = item.SID;
            registform.Surname = _SurName;
            string httpUrl = _connStr + "/api/RegistForm/AddMainPerson";
            string parameterStr = JsonConvert.SerializeObject(registform);
            JObject result = ActionHelper.postJObject(httpUrl, parameterStr);
            string Result = result["Result"].ToString().Trim();
            string Msg = result["Message"].ToString().Trim();
            // Only a non-zero Result shows the server's message; a "0" stays silent.
            if (Result != "0")
                MessageBox.Show(Msg, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing leaves _SelectedList and _ExistList as they are; the next create click
            // rebuilds both.
            popBaseInfo.IsOpen = false;
            mainGrid.IsEnabled = true;
        }
        private void btnCloseMember_Click(object sender, RoutedEventArgs e)
        {
            // Same as cancel: hides the popup and re-enables the main grid.
            popBaseInfo.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        private void btnDeleteSelected_Click(object sender, MouseButtonEventArgs e)
        {
            Image btn = sender as Image;
            // Each row's delete image carries its UserSimpleInfo as DataContext, and the first
            // entry with that SID is removed.
            UserSimpleInfo data = btn.DataContext as UserSimpleInfo;
            string sid = data.SID;//获取绑定的SID属性值
            this._SelectedList.Remove(_SelectedList.FirstOrDefault(r => r.SID == sid));
            // A fresh list is bound because assigning the same List instance again is not a
            // property change, so the grid would keep showing the removed row.
            List<UserSimpleInfo> listUser = new List<UserSimpleInfo>();
            foreach (UserSimpleInfo a in this._SelectedList)
            {
                listUser.Add(a);
            }
            gridSelected.DataContext =listUser;
        }
    }
}
