using AncestryExporter.API;
using AncestryExporter.API.DTO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FamilyTree
{
    /// <summary>
    /// 家族人员录入: lists the people of the genealogy and opens PagBXJP_Edit for one of them, or for
    /// the first person of an empty genealogy. PagBXJP_Edit reads GenealogyID, GenealogyName and uid.
    /// </summary>
    public partial class PagBXJP : Page
    {
        public MainWindow _parentWin;
        public string GenealogyID;
        public string GenealogyName;
        public string uid;
        private string _mode;
        private string _connStr;
        private IAncestryService _ancestryService = new AncestryService();

        public PagBXJP(MainWindow parentWin, string genealogyID, string genealogyName, string uid, string mode = "")
        {
            InitializeComponent();
            _parentWin = parentWin;
            GenealogyID = genealogyID;
            GenealogyName = genealogyName;
            this.uid = uid;
            _mode = mode;
            // 问道堂 ("1"), 世系浏览 ("2"), 高级人员查询 ("3") and Excel导入/导出 ("4") have no code in
            // this source.
            if (mode != "")
            {
                Content = MissingPage.MissingLine(GetType().Name);
            }
        }

        /// <summary>
        /// Runs again when PagBXJP_Edit goes back, so the list shows what was saved there.
        /// </summary>
        private async void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (_mode != "")
            {
                return;
            }
            _connStr = ReadConfig.getIp();
            txtTitle.Text = GenealogyName + " 家族人员录入";
            List<TreeNodeDto> people = new List<TreeNodeDto>();
            try
            {
                // A genealogy with nobody in it has no tree: the service answers null.
                AncestryDetailResult ancestry = await _ancestryService.GetAncestryDetail(GenealogyID, 0);
                if (ancestry != null)
                {
                    AddPeople(ancestry.Data, people);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            gridMain.ItemsSource = people;
            txtTotal.Text = "共" + people.Count + "人";
            btnAddFirst.Visibility = people.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The person, then the spouses and children in the tree's Child list, depth first.
        /// </summary>
        private static void AddPeople(TreeNodeDto node, List<TreeNodeDto> people)
        {
            people.Add(node);
            if (node.Child != null)
            {
                foreach (TreeNodeDto child in node.Child)
                {
                    AddPeople(child, people);
                }
            }
        }

        private void gridMain_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            btnOpen_Click(sender, e);
        }

        /// <summary>
        /// Opens the selected person in PagBXJP_Edit with the record the server keeps for them.
        /// </summary>
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            TreeNodeDto person = gridMain.SelectedItem as TreeNodeDto;
            if (person == null)
            {
                MessageBox.Show("请选择列表中的人员", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            string url = _connStr + "/api/Personnel/GetFormJson?keyValue=" + person.SID;
            JObject postObj = ActionHelper.postJObject(url);
            PagBXJP_Edit page = new PagBXJP_Edit(_parentWin, this);
            page._isNew = false;
            page.objSelect = (JObject)JsonConvert.DeserializeObject(postObj["Data"].ToString().Trim());
            page.BasicName = person.Name;
            _parentWin.frmMain.Navigate(page);
        }

        /// <summary>
        /// The first person of an empty genealogy: PagBXJP_Edit adds them with no relative.
        /// </summary>
        private void btnAddFirst_Click(object sender, RoutedEventArgs e)
        {
            PagBXJP_Edit page = new PagBXJP_Edit(_parentWin, this);
            page._isNew = true;
            page.RelaType = "5";
            _parentWin.frmMain.Navigate(page);
        }
    }
}
