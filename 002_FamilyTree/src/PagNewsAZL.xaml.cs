/*
 * Lists search results from the server in a paged data grid. Page_Loaded reads the server base
 * address, and initData then builds a query from the search text, the parent user's surname, the
 * category index, the page number and the page size. It fetches JSON, binds the rows to the grid
 * and sets the paging labels and the enabled state of the four paging buttons. Search, the paging
 * buttons and page-size changes all change _pageindex and then call initData again. The total-page
 * label does double duty: initData writes it, and both the button check and btnLast_Click parse it
 * back.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Windows.Input;

namespace FamilyTree
{
    /// <summary>
    /// Interaction logic for PagNewsAZL.xaml
    /// </summary>
    public partial class PagNewsAZL : Page
    {
       /// <summary>
       /// Supplies the current user through _USER; initData reads its Surname into every query.
       /// </summary>
       public MainWindow _parentWin = null;
       private bool _isNew;
       /// <summary>
       /// One-based page number sent to the server. Search, the first-page button and a page-size
       /// change set it back to 1, while the previous and next buttons move it by one.
       /// </summary>
       private int _pageindex = 1;
        private string _connStr;
        private string _Uid;
        private int _SelID;
        public PagNewsAZL(MainWindow ParentWindow)
        {
            InitializeComponent();            
            _parentWin = ParentWindow;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The base address must be set before initData runs, because it is the prefix of the
            // request URL.
            _connStr = ReadConfig.getIp();
            initData();
            double sW = SystemParameters.PrimaryScreenWidth;
            if (sW <= 1360)
            {
                
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // A new keyword changes the result set, so the old page number would no longer fit;
            // paging restarts at the first page.
            _pageindex = 1;
            initData();
        }
        private void initData()
        {
            try
            {
                int uid = _parentWin._USER.uid;
                if(_parentWin._USER.Realname=="admin")
                {
                    uid = 0;
                }
                string Surname = _parentWin._USER.Surname;
                string keyWord = txtSearch.Text.Trim();
                // Reads the page size from the text of the selected ComboBoxItem. Text that is not
                // a number throws here, and the catch below shows the message.
                int pagesize = int.Parse(((ComboBoxItem)cbPageSize.SelectedItem).Content.ToString());
                string url = "{0}/api/Xungen/GetXunGenMaterialByMNameAndSrunName?MName={1}&SurnName={2}&MCategory={3}&pageindex={4}&pagesize={5}";
                url = string.Format(url, _connStr, keyWord, Surname, cbxMCategoryS.SelectedIndex, _pageindex, pagesize);
                var json = HttpClientHelper.GetResponse(url);
                JObject json1 = (JObject)JsonConvert.DeserializeObject(json);
                // "Result" carries the total row count as text. "0" means no rows; any other value
                // means Data.ds holds the array of rows for this page.
                if (!json1["Result"].ToString().Trim().Equals("0"))
                {
                    JArray arr = (JArray)json1["Data"]["ds"];
                    gridMain.DataContext = arr;

                    int total = int.Parse(json1["Result"] + "");
                    // The decimal cast keeps the fraction so Ceiling can round up. For example, 45
                    // rows at 20 per page gives 2.25, which becomes 3 pages, where integer
                    // division would give 2.
                    decimal pageCount = Math.Ceiling(total / (decimal)pagesize);
                    tbkcurrpage.Text = _pageindex + "";
                    tbktotalpage.Text = pageCount + "";
                    txtTotal.Text = "共" + total + "条数据";
                    if (_pageindex == 1)
                    {
                        btnFirst.IsEnabled = false;
                        btnUp.IsEnabled = false;
                    }
                    else
                    {
                        btnFirst.IsEnabled = true;
                        btnUp.IsEnabled = true;
                    }
                    // The check uses >= so that both the last page and any page past it disable
                    // Next and Last. For example, page 3 of 3 disables both.
                    if (_pageindex >= int.Parse(tbktotalpage.Text))
                    {
                        btnLast.IsEnabled = false;
                        btnNext.IsEnabled = false;
                    }
                    else
                    {
                        btnLast.IsEnabled = true;
                        btnNext.IsEnabled = true;
                    }
                }
                else
                {
                    gridMain.DataContext = null;
                    // An empty result on a later page clears the grid but leaves the labels and
                    // buttons from the previous load as they were.
                    if (_pageindex == 1)
                    {
                        txtTotal.Text = "共0条数据";
                        tbkcurrpage.Text = "0";
                        tbktotalpage.Text = "0";
                        btnFirst.IsEnabled = false;
                        btnUp.IsEnabled = false;
                        btnLast.IsEnabled = false;
                        btnNext.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {

                // A network, parse, missing-key or cast failure ends here. The message is shown
                // and the labels keep their earlier values.
                MessageBox.Show(ex.Message);
            }

        }

        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            _pageindex = 1;
            initData();
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // There is no lower-bound check here. This depends on initData disabling this button
            // on page 1.
            _pageindex--;
            tbkcurrpage.Text = _pageindex + "";
            initData();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            _pageindex++;
            tbkcurrpage.Text = _pageindex + "";
            initData();
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the page count shown by the last successful load. After an empty first-page
            // result this text is "0", but that load also disables this button.
            _pageindex = int.Parse(tbktotalpage.Text);
            initData();
        }

        private void cbPageSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The first selection, made while the page is built, has no removed item. Only later
            // changes made by the user re-query and restart at page 1.
            if (e.RemovedItems.Count > 0)
            {
                _pageindex = 1;
                initData();
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnNewCorp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void gridMain_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void gridMain_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The header is the row's 1-based position within the current page, so every page
            // numbers its rows from 1.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnCloseMember_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSaveAnd_Click(object sender, RoutedEventArgs e)
        {
           
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        #region 数据列表条件筛选
        private void cbxQYName_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cbxSZName_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cbxSQName_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cbxJWName_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cbxTHName_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cbxCTName_DropDownOpened(object sender, EventArgs e)
        {
        }

        private void cbxZBName_DropDownOpened(object sender, EventArgs e)
        {
        }
        #endregion

        private void cbxShengId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void cbxShiId_DropDownClosed(object sender, EventArgs e)
        {
        }
        private void upLoad_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void upLoadFee_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }
        private void textBox1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void textBox1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void textBox1_Pasting(object sender, DataObjectPastingEventArgs e)
        {
        }

        private void cbClassId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cbxShiId_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
