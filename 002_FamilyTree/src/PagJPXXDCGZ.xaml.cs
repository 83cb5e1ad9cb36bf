/*
 * Backs a WPF page where a family-tree book's export settings are loaded and an export is started.
 * When the page loads, it reads the server base address and fills the style list from the JPStyle
 * API. It then fetches the saved output set for the output id given to the constructor and copies
 * the GenealogyFontSet fields into the page's text boxes and combo boxes. Those controls then hold
 * the state that btnSel_Click reads back, together with the branch array. btnSel_Click checks the
 * chosen style and saved settings, then opens a full-tree preview or builds per-branch id and name
 * lists and starts the PDF export through ExportSID or ExportSID_DieJiShi.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Data.Odbc;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

using System.Windows.Forms;

using System.Drawing;
using System.Data.OleDb;

using System.Xml.Xsl;
using System.Web.UI;
using System.Windows.Controls.Primitives;

using System.Drawing.Imaging;
using AncestryExporter.UI;
using AncestryExporter.API;
using FTConfig = AncestryExporter.Configration.FTConfig;



namespace FamilyTree
{
    /// <summary>
    /// PagJPXXDCGZ.xaml 的交互逻辑
    /// </summary>
    public partial class PagJPXXDCGZ : System.Windows.Controls.Page, IPayForm
    {
        /// <summary>
        /// Server base address, set in Page_Loaded from ReadConfig.getIp. Every request URL on this
        /// page is this string plus an API path, so it must be set before initData runs.
        /// </summary>
        private String _connStr;
        /// <summary>
        /// Passed on to PagJPXXDCYL_New when the FullTreeCenter style opens its preview.
        /// </summary>
        public MainWindow _parentWin;
        /// <summary>
        /// Output id from the constructor's Uid. initFontStyle sends it as the uid query value and
        /// skips the request when it equals string.Empty.
        /// </summary>
        private String _GenealogyOutID;
        // the book output's id as the saved style set gives it (GenealogyOutID); null until then
        private String _GenealogyID;
        public String _GroupId;
        /// <summary>
        /// Shown in both txtPjName and txtPjName2 by initData.
        /// </summary>
        public String _GroupName;
        private String _GenealogyName;
        private String _VolNumber;
        // the answer of GetGenealogyOutSet; the export names its files by its GenealogyOutput.JuanName
        private JObject _genealogyOutSet;
        /// <summary>
        /// True, with _FontId 0, while the server has no saved font set. initFontStyle sets it to
        /// false and stores the saved set's Id once one exists.
        /// </summary>
        private bool _isFontNew = true;
        /// <summary>
        /// Id of the saved GenealogyFontSet, parsed with Int32.Parse from its Id field. It stays 0
        /// when nothing is saved.
        /// </summary>
        private int _FontId = 0;
        /// <summary>
        /// The saved StyleName as plain text; txtSelStyle shows the same name inside the bracketed
        /// label.
        /// </summary>
        private String SelStyle = "";
        /// <summary>
        /// The saved generationGenealogyId, kept as text; an empty string when the key is missing
        /// or null.
        /// </summary>
        private String cbGenealogyJuan2Value;
        /// <summary>
        /// Branches to export, taken from the answer's GenealogyBranch. It starts as an empty
        /// JArray, so the Count checks in btnSel_Click work even if initFontStyle never loaded
        /// anything.
        /// </summary>
        private JArray _genealogyBranch = new JArray();
        /// <summary>
        /// When true, btnSel_Click exports through ExportSID_DieJiShi and skips the branch-count
        /// check and the list setup.
        /// </summary>
        private bool isDieJiShi = false;
        /// <summary>
        /// Built together with _sidnames on each export click, one entry per branch in
        /// _genealogyBranch order. The UserID here and the UserName in _sidnames share an index.
        /// </summary>
        private List<string> _sids;
        private List<string> _sidnames;
        /// <summary>
        /// First PDF page number, taken from the first branch's Note4 when that parses to a
        /// positive integer, otherwise 1.
        /// </summary>
        private int _pdfstartpage = 1;
        /// <summary>
        /// Index into _sids of the branch being exported; reset to 0 at the start of every export
        /// run.
        /// </summary>
        private int exportIndex = 0;
        /// <summary>
        /// UserID of the branch being exported; set to _sids[0] before ExportSID is first called.
        /// </summary>
        private String exportingSID;
        /// <summary>
        /// Progress window, created on the first export and reused by later clicks.
        /// </summary>
        private PDFExportingWindow _exportingForm = null;
        private IAncestryService _ancestryService = new AncestryService();
        private int _generationNum;
        private int _rootnum;
        private FTConfig config;
        private String _MaleNum;

        // 带参数的构造方法
        public PagJPXXDCGZ(MainWindow ParentWindow, int Action, String Uid, String GroupId, String GroupName, String VolNumber, String GenealogyName)
        {
            // Set before the XAML loads: the watermark combo's SelectionChanged, which reads it,
            // already runs while its first item is selected.
            this._parentWin = ParentWindow;
            InitializeComponent();
            this._GenealogyOutID = Uid;
            this._GroupId = GroupId;
            this._GroupName = GroupName;
            // A null or empty volume number falls back to "1".
            this._VolNumber = String.IsNullOrEmpty(VolNumber) ? "1" : VolNumber;
            this._GenealogyName = GenealogyName;
        }

        // 窗体加载事件
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Must come before initData, because every request made there is built on _connStr.
            _connStr = ReadConfig.getIp();
            initData();
        }

        #region 版式列表
        /// <summary>
        /// Overload for the full list: an empty sign.
        /// </summary>
        private void initStyleList()
        {
            initStyleList("");
        }
        /// <summary>
        /// Fills the style list from the server's book styles (JPStyle rows); sign narrows them
        /// ("0" for the v10 edition), "" asks for all. A failed request leaves the list empty.
        /// </summary>
        private void initStyleList(string sign)
        {
            // sign is appended to the query as given; an empty sign leaves the value blank.
            string url = _connStr + "/api/JPStyle/GetStyleList?sign=" + sign;
            string rdatas = HttpClientHelper.GetResponse(url);
            if (rdatas != null)
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(rdatas);
                // Only a trimmed Result of "0" counts as success. The Data array is re-serialised
                // to text and read into JPStyle rows, which replace the list's items; any other
                // Result leaves ItemsSource as it was.
                if (json["Result"].ToString().Trim().Equals("0"))
                {
                    listMain.ItemsSource = JsonConvert.DeserializeObject<List<FamilyTree.Model.JPStyle>>(json["Data"].ToString());
                }
            }
        }
        #endregion

        #region -----------------------------导出设置标签------------------------------
        /// <summary>
        /// Loads the saved output set for _GenealogyOutID and mirrors it into the page. Branches go
        /// to both grids and to _genealogyBranch. If a font set was saved, its fields are copied
        /// one per control, txtGenInfo is composed, and SetDieJiDisplay runs last. With no saved
        /// set, the controls keep their XAML values.
        /// </summary>
        private void initFontStyle()
        {
            // Only an exact string.Empty skips the request; the grids and _genealogyBranch then
            // stay as they were.
            if (_GenealogyOutID != string.Empty)
            {
                string url = _connStr + "/api/ProjectOutput/GetGenealogyOutSet?uid=" + _GenealogyOutID;
                string strData = HttpClientHelper.GetResponse(url);
                JObject json = (JObject)JsonConvert.DeserializeObject(strData);
                // On any Result other than "0", both grids lose their DataContext.
                // _genealogyBranch, _genealogyOutSet and the font controls keep their earlier
                // values.
                if (json["Result"].ToString().Trim().Equals("0"))
                {
                    JArray genealogyBranch = (JArray)json["Data"]["GenealogyBranch"];
                    int branchCOunt = genealogyBranch.Count;
                    // Both grids bind to the same branch array, so they show the same rows.
                    gridMainShow.DataContext = genealogyBranch;
                    gridMain1.DataContext = genealogyBranch;
                    _genealogyBranch = genealogyBranch;
                    _genealogyOutSet = json;
                    var genealogyFontSetObj = json["Data"]["GenealogyFontSet"];
                    // A GenealogyFontSet with no properties means no saved set: the page is marked
                    // new with id 0 and no control is touched.
                    if (!genealogyFontSetObj.HasValues)
                    {
                        _isFontNew = true;
                        _FontId = 0;
                    }
                    else
                    {
                        _isFontNew = false;
                        _FontId = Int32.Parse(genealogyFontSetObj["Id"].ToString());

                        #region ----genealogyFontSet----
                        //zhongfeng
                        string selFrame = genealogyFontSetObj["ZFBackgroundImage"] + "";
                        // Only these four frame images change the combo. Any other value,
                        // including empty, leaves cbzhongfeng and imgzhongfeng at their defaults.
                        // For example, "zhongfeng42.png" selects index 3 and loads
                        // Image/zhongfeng42.png as a relative URI.
                        if (selFrame == "zhongfeng4.png")
                        {
                            cbzhongfeng.SelectedIndex = 1;
                            imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng4.png", UriKind.Relative));
                        }
                        if (selFrame == "zhongfeng6.png")
                        {
                            cbzhongfeng.SelectedIndex = 2;
                            imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng6.png", UriKind.Relative));
                        }
                        if (selFrame == "zhongfeng42.png")
                        {
                            cbzhongfeng.SelectedIndex = 3;
                            imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng42.png", UriKind.Relative));

                        }
                        if (selFrame == "zhongfeng62.png")
                        {
                            cbzhongfeng.SelectedIndex = 4;
                            imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng62.png", UriKind.Relative));

                        }

                        // Appending "" turns a missing key or a JSON null into an empty string
                        // instead of an exception. Most of the copies below use the same form.
                        txtBookBranchName.Text = genealogyFontSetObj["BookBranchName"] + "";
                        txtBookJuan.Text = genealogyFontSetObj["BookJuan"] + "";
                        txtBookName.Text = genealogyFontSetObj["BookName"] + "";
                        txtBookTemp.Text = genealogyFontSetObj["BookTemp"] + "";
                        txtBottomMargin.Text = genealogyFontSetObj["BottomMargin"] + "";

                        // StyleName is read with ToString() rather than + "", so the saved set
                        // must contain it; the next line only builds the bracketed label from the
                        // same value.
                        SelStyle = genealogyFontSetObj["StyleName"].ToString();
                        txtSelStyle.Text = "家谱版式：【" + genealogyFontSetObj["StyleName"] + "】";
                        txtGenealogyType.Text = genealogyFontSetObj["GenealogyType"] + "";
                        txtStyleCode.Text = genealogyFontSetObj["StyleCode"] + "";
                        txtDetailType.Text = genealogyFontSetObj["DetailType"] + "";
                        txtDrawBackWord.Text = genealogyFontSetObj["DrawBackWord"] + "";
                        txtGenerations.Text = genealogyFontSetObj["generations"] + "";
                        txtybqstartpage.Text = genealogyFontSetObj["generationStartPage"] + "";
                        txtPDFOption.Text = genealogyFontSetObj["PDFOption"] + "";
                        txtDrawPageCode.Text = genealogyFontSetObj["DrawPageCode"] + "";
                        txtDrawPageNum.Text = genealogyFontSetObj["DrawPageNum"] + "";
                        txtFTDetailName.Text = genealogyFontSetObj["FTDetailName"] + "";
                        txtFTDiagramName.Text = genealogyFontSetObj["FTDiagramName"] + "";
                        txtFTPeriodName.Text = genealogyFontSetObj["FTPeriodName"] + "";
                        _GenealogyID = genealogyFontSetObj["GenealogyOutID"] + "";
                        //hangling line
                        txtHanglingLineCJCJTextColor.Text = genealogyFontSetObj["HanglingLineCJCJTextColor"] + "";
                        txtHanglingLineCJCJTextFont.Text = genealogyFontSetObj["HanglingLineCJCJTextFont"] + "";
                        txtHanglingLineCJCJTextFont1.Text = genealogyFontSetObj["HanglingLineCJCJTextFont1"] + "";
                        txtHanglingLineCJCJTextFont2.Text = genealogyFontSetObj["HanglingLineCJCJTextFont2"] + "";

                        txtHanglingLinePeopleTextColor.Text = genealogyFontSetObj["HanglingLinePeopleTextColor"] + "";
                        txtHanglingLinePeopleTextFont.Text = genealogyFontSetObj["HanglingLinePeopleTextFont"] + "";
                        txtHanglingLinePeopleTextFont1.Text = genealogyFontSetObj["HanglingLinePeopleTextFont1"] + "";
                        txtHanglingLinePeopleTextFont2.Text = genealogyFontSetObj["HanglingLinePeopleTextFont2"] + "";

                        txtHanglingLineTitleTextColor.Text = genealogyFontSetObj["HanglingLineTitleTextColor"] + "";
                        txtHanglingLineTitleTextFont.Text = genealogyFontSetObj["HanglingLineTitleTextFont"] + "";
                        txtHanglingLineTitleTextFont1.Text = genealogyFontSetObj["HanglingLineTitleTextFont1"] + "";
                        txtHanglingLineTitleTextFont2.Text = genealogyFontSetObj["HanglingLineTitleTextFont2"] + "";

                        txtHanglingLineTreeTitleTextColor.Text = genealogyFontSetObj["HanglingLineTreeTitleTextColor"] + "";
                        txtHanglingLineTreeTitleTextFont.Text = genealogyFontSetObj["HanglingLineTreeTitleTextFont"] + "";
                        txtHanglingLineTreeTitleTextFont1.Text = genealogyFontSetObj["HanglingLineTreeTitleTextFont1"] + "";
                        txtHanglingLineTreeTitleTextFont2.Text = genealogyFontSetObj["HanglingLineTreeTitleTextFont2"] + "";

                        //liebiao
                        txtLBDetailTextColor.Text = genealogyFontSetObj["LBDetailTextColor"] + "";
                        txtLBDetailTextFont.Text = genealogyFontSetObj["LBDetailTextFont"] + "";
                        txtLBDetailTextFont1.Text = genealogyFontSetObj["LBDetailTextFont1"] + "";
                        txtLBDetailTextFont2.Text = genealogyFontSetObj["LBDetailTextFont2"] + "";

                        txtLBPeopleDetailTextColor.Text = genealogyFontSetObj["LBPeopleDetailTextColor"] + "";
                        txtLBPeopleDetailTextFont.Text = genealogyFontSetObj["LBPeopleDetailTextFont"] + "";
                        txtLBPeopleDetailTextFont1.Text = genealogyFontSetObj["LBPeopleDetailTextFont1"] + "";
                        txtLBPeopleDetailTextFont2.Text = genealogyFontSetObj["LBPeopleDetailTextFont2"] + "";

                        txtLBPeopleTextColor.Text = genealogyFontSetObj["LBPeopleTextColor"] + "";
                        txtLBPeopleTextFont.Text = genealogyFontSetObj["LBPeopleTextFont"] + "";
                        txtLBPeopleTextFont1.Text = genealogyFontSetObj["LBPeopleTextFont1"] + "";
                        txtLBPeopleTextFont2.Text = genealogyFontSetObj["LBPeopleTextFont2"] + "";

                        txtLBPeroidTextColor.Text = genealogyFontSetObj["LBPeroidTextColor"] + "";
                        txtLBPeroidTextFont.Text = genealogyFontSetObj["LBPeroidTextFont"] + "";
                        txtLBPeroidTextFont1.Text = genealogyFontSetObj["LBPeroidTextFont1"] + "";
                        txtLBPeroidTextFont2.Text = genealogyFontSetObj["LBPeroidTextFont2"] + "";

                        txtLBRankTextFont.Text = genealogyFontSetObj["LBRankTextFont"] + "";
                        txtLBRankTextFont1.Text = genealogyFontSetObj["LBRankTextFont1"] + "";
                        txtLBRankTextFont2.Text = genealogyFontSetObj["LBRankTextFont2"] + "";

                        txtLBTBChildDetailTextFont.Text = genealogyFontSetObj["LBTBChildDetailTextFont"] + "";
                        txtLBTBChildDetailTextFont1.Text = genealogyFontSetObj["LBTBChildDetailTextFont1"] + "";
                        txtLBTBChildDetailTextFont2.Text = genealogyFontSetObj["LBTBChildDetailTextFont2"] + "";

                        txtLeftMargin.Text = genealogyFontSetObj["LeftMargin"] + "";
                        //oushiDiaoPai
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["OushiDiaoPaiTextFont"] + ""))
                            txtOuShiDiaoPaiTextFont.Text = genealogyFontSetObj["OushiDiaoPaiTextFont"] + "";
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["OushiDiaoPaiTextFont1"] + ""))
                            txtOuShiDiaoPaiTextFont1.Text = genealogyFontSetObj["OushiDiaoPaiTextFont1"] + "";
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["OushiDiaoPaiTextFont2"] + ""))
                            txtOuShiDiaoPaiTextFont2.Text = genealogyFontSetObj["OushiDiaoPaiTextFont2"] + "";

                        txtOushiBranchDetailTextColor.Text = genealogyFontSetObj["OushiBranchDetailTextColor"] + "";
                        txtOushiBranchDetailTextFont.Text = genealogyFontSetObj["OushiBranchDetailTextFont"] + "";
                        txtOushiBranchDetailTextFont1.Text = genealogyFontSetObj["OushiBranchDetailTextFont1"] + "";
                        txtOushiBranchDetailTextFont2.Text = genealogyFontSetObj["OushiBranchDetailTextFont2"] + "";

                        txtOushiPeopleDetailTextColor.Text = genealogyFontSetObj["OushiPeopleDetailTextColor"] + "";
                        txtOushiPeopleDetailTextFont.Text = genealogyFontSetObj["OushiPeopleDetailTextFont"] + "";
                        txtOushiPeopleDetailTextFont1.Text = genealogyFontSetObj["OushiPeopleDetailTextFont1"] + "";
                        txtOushiPeopleDetailTextFont2.Text = genealogyFontSetObj["OushiPeopleDetailTextFont2"] + "";

                        txtOushiPeopleTextColor.Text = genealogyFontSetObj["OushiPeopleTextColor"] + "";
                        txtOushiPeopleTextFont.Text = genealogyFontSetObj["OushiPeopleTextFont"] + "";
                        txtOushiPeopleTextFont1.Text = genealogyFontSetObj["OushiPeopleTextFont1"] + "";
                        txtOushiPeopleTextFont2.Text = genealogyFontSetObj["OushiPeopleTextFont2"] + "";

                        txtOushiSpouse.Text = genealogyFontSetObj["OushiSpouseShow"] + "";
                        txtOushiSpouseTextFont.Text = genealogyFontSetObj["OushiSpouseTextFont"] + "";
                        txtOushiSpouseTextFont1.Text = genealogyFontSetObj["OushiSpouseTextFont1"] + "";
                        txtOushiSpouseTextFont2.Text = genealogyFontSetObj["OushiSpouseTextFont2"] + "";

                        txtOushiNewPageForeachRank.Text = genealogyFontSetObj["OushiNewPageForeachRank"] + "";//是否换页
                        //oushiRank
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["OushiRankTextFont"] + ""))
                            txtOushiRankTextFont.Text = genealogyFontSetObj["OushiRankTextFont"] + "";
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["OushiRankTextFont1"] + ""))
                            txtOushiRankTextFont1.Text = genealogyFontSetObj["OushiRankTextFont1"] + "";
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["OushiRankTextFont2"] + ""))
                            txtOushiRankTextFont2.Text = genealogyFontSetObj["OushiRankTextFont2"] + "";

                        txtPageSize.Text = genealogyFontSetObj["PageSize"] + "";
                        // PagodaDrawRoot must be integer text, because it becomes the combo index.
                        // Empty or non-numeric text makes int.Parse throw, and initData's catch
                        // shows the message and stops the remaining steps.
                        txtDrawRoot.SelectedIndex = int.Parse(genealogyFontSetObj["PagodaDrawRoot"] + "");
                        //pagoda
                        txtPagodaAtPageFont.Text = genealogyFontSetObj["PagodaAtPageFont"] + "";
                        txtPagodaAtPageFont1.Text = genealogyFontSetObj["PagodaAtPageFont1"] + "";
                        txtPagodaAtPageFont2.Text = genealogyFontSetObj["PagodaAtPageFont2"] + "";

                        txtPagodaBranchTextColor.Text = genealogyFontSetObj["PagodaBranchTextColor"] + "";
                        txtPagodaBranchTextFont.Text = genealogyFontSetObj["PagodaBranchTextFont"] + "";
                        txtPagodaBranchTextFont1.Text = genealogyFontSetObj["PagodaBranchTextFont1"] + "";
                        txtPagodaBranchTextFont2.Text = genealogyFontSetObj["PagodaBranchTextFont2"] + "";

                        txtPagodaCJCJTextColor.Text = genealogyFontSetObj["PagodaCJCJTextColor"] + "";
                        txtPagodaCJCJTextFont.Text = genealogyFontSetObj["PagodaCJCJTextFont"] + "";
                        txtPagodaCJCJTextFont1.Text = genealogyFontSetObj["PagodaCJCJTextFont1"] + "";
                        txtPagodaCJCJTextFont2.Text = genealogyFontSetObj["PagodaCJCJTextFont2"] + "";

                        txtPagodaPeopleTextColor.Text = genealogyFontSetObj["PagodaPeopleTextColor"] + "";
                        txtPagodaPeopleTextFont.Text = genealogyFontSetObj["PagodaPeopleTextFont"] + "";
                        // PagodaPeopleTextFont also seeds txtfanti and txtFontQJ, so these three
                        // controls start with the same text.
                        txtfanti.Text = genealogyFontSetObj["PagodaPeopleTextFont"] + "";
                        txtFontQJ.Text = genealogyFontSetObj["PagodaPeopleTextFont"] + "";
                        txtPagodaPeopleTextFont1.Text = genealogyFontSetObj["PagodaPeopleTextFont1"] + "";
                        txtPagodaPeopleTextFont2.Text = genealogyFontSetObj["PagodaPeopleTextFont2"] + "";

                        txtPagodaRankTextColor.Text = genealogyFontSetObj["PagodaRankTextColor"] + "";
                        txtPagodaRankTextFont.Text = genealogyFontSetObj["PagodaRankTextFont"] + "";
                        txtPagodaRankTextFont1.Text = genealogyFontSetObj["PagodaRankTextFont1"] + "";
                        txtPagodaRankTextFont2.Text = genealogyFontSetObj["PagodaRankTextFont2"] + "";

                        txtPagodaSpouseTextColor.Text = genealogyFontSetObj["PagodaSpouseTextColor"] + "";
                        txtPagodaSpouseTextFont.Text = genealogyFontSetObj["PagodaSpouseTextFont"] + "";
                        txtPagodaSpouseTextFont1.Text = genealogyFontSetObj["PagodaSpouseTextFont1"] + "";
                        txtPagodaSpouseTextFont2.Text = genealogyFontSetObj["PagodaSpouseTextFont2"] + "";


                        txtPagodaTreeTextColor.Text = genealogyFontSetObj["PagodaTreeTextColor"] + "";
                        txtPagodaTreeTitleTextFont.Text = genealogyFontSetObj["PagodaTreeTitleTextFont"] + "";
                        txtPagodaTreeTitleTextFont1.Text = genealogyFontSetObj["PagodaTreeTitleTextFont1"] + "";
                        txtPagodaTreeTitleTextFont2.Text = genealogyFontSetObj["PagodaTreeTitleTextFont2"] + "";


                        txtRightMargin.Text = genealogyFontSetObj["RightMargin"] + "";
                        txtShowGill.Text = genealogyFontSetObj["ShowGill"] + "";
                        txtSortOrder.Text = genealogyFontSetObj["SortOrder"] + "";
                        txtSpouse.Text = genealogyFontSetObj["Spouse"] + "";
                        txtSushiSpouse.Text = genealogyFontSetObj["SushiSpouseShow"] + "";
                        //sushiDiaoPai
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["SushiDiaoPaiTextFont"] + ""))
                            txtSuShiDiaoPaiTextFont.Text = genealogyFontSetObj["SushiDiaoPaiTextFont"] + "";
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["SushiDiaoPaiTextFont1"] + ""))
                            txtSuShiDiaoPaiTextFont1.Text = genealogyFontSetObj["SushiDiaoPaiTextFont1"] + "";
                        if (!string.IsNullOrEmpty(genealogyFontSetObj["SushiDiaoPaiTextFont2"] + ""))
                            txtSuShiDiaoPaiTextFont2.Text = genealogyFontSetObj["SushiDiaoPaiTextFont2"] + "";

                        txtSushiPeopleDetailTextColor.Text = genealogyFontSetObj["SushiPeopleDetailTextColor"] + "";
                        txtSushiPeopleDetailTextFont.Text = genealogyFontSetObj["SushiPeopleDetailTextFont"] + "";
                        txtSushiPeopleDetailTextFont1.Text = genealogyFontSetObj["SushiPeopleDetailTextFont1"] + "";
                        txtSushiPeopleDetailTextFont2.Text = genealogyFontSetObj["SushiPeopleDetailTextFont2"] + "";

                        txtSushiPeopleTextColor.Text = genealogyFontSetObj["SushiPeopleTextColor"] + "";
                        txtSushiPeopleTextFont.Text = genealogyFontSetObj["SushiPeopleTextFont"] + "";
                        txtSushiPeopleTextFont1.Text = genealogyFontSetObj["SushiPeopleTextFont1"] + "";
                        txtSushiPeopleTextFont2.Text = genealogyFontSetObj["SushiPeopleTextFont2"] + "";

                        txtSushiRankTextFont.Text = genealogyFontSetObj["SushiRankTextFont"] + "";
                        txtSushiRankTextFont1.Text = genealogyFontSetObj["SushiRankTextFont1"] + "";
                        txtSushiRankTextFont2.Text = genealogyFontSetObj["SushiRankTextFont2"] + "";

                        txtSushiTitleTextColor.Text = genealogyFontSetObj["SushiTitleTextColor"] + "";
                        txtSushiTitleTextFont.Text = genealogyFontSetObj["SushiTitleTextFont"] + "";
                        txtSushiTitleTextFont1.Text = genealogyFontSetObj["SushiTitleTextFont1"] + "";
                        txtSushiTitleTextFont2.Text = genealogyFontSetObj["SushiTitleTextFont2"] + "";

                        txtTopMargin.Text = genealogyFontSetObj["TopMargin"] + "";
                        // Kept in a field rather than shown in a control.
                        cbGenealogyJuan2Value = genealogyFontSetObj["generationGenealogyId"] + "";

                        // Called after txtGenealogyType and txtDetailType hold the saved values,
                        // since it takes their text.
                        SetFrameHeight(txtGenealogyType.Text, txtDetailType.Text);
                        // For DieJiShiList the sort order and PDF option are left out of the
                        // summary. Otherwise page size A3, sort order S and PDF option P give "A3
                        // / S / P".
                        string txtGenInfoPDFOption = txtStyleCode.Text == "DieJiShiList" ? "" : " / " + genealogyFontSetObj["SortOrder"] + " / " + genealogyFontSetObj["PDFOption"];
                        // Only the exact text "是" reads as a new page per generation; anything
                        // else, including empty, reads as no page break.
                        string txtGenInfoOushiNewPageForeachRank = (genealogyFontSetObj["OushiNewPageForeachRank"] + "") == "是" ? "世代换页" : "世代不换页";
                        // Built after txtShowGill and txtDrawRoot are set, because their current
                        // text goes into the summary. btnSel_Click refuses to export while this
                        // text still reads "家谱信息".
                        txtGenInfo.Text = "家谱样式配置信息：\n  " + genealogyFontSetObj["PageSize"] + txtGenInfoPDFOption + "\n  " + txtGenInfoOushiNewPageForeachRank
                            + "\n  " + genealogyFontSetObj["DrawPageNum"] + "\n  " + genealogyFontSetObj["DrawPageCode"] + "\n  " + txtShowGill.Text + "\n  " + txtDrawRoot.Text;
                        #endregion
                        // Runs after every field has been filled from the saved set.
                        SetDieJiDisplay();
                    }


                }
                else
                {
                    gridMainShow.DataContext = null;
                    gridMain1.DataContext = null;
                }

            }
        }

        /// <summary>
        /// Fills the page in a fixed order: project name, style list, then saved settings. Any
        /// exception, such as a failed parse, shows its message and skips the steps after it.
        /// </summary>
        private void initData()
        {
            try
            {
                //常规
                txtPjName.Text = _GroupName;
                txtPjName2.Text = _GroupName;
                // The v10 edition asks only for styles with sign "0"; every other version gets the
                // full list.
                if (ReadConfig.getVersion().Equals("v10"))
                {
                    initStyleList("0");
                }
                else
                {
                    initStyleList();
                }
                initFontStyle();
            }
            catch (Exception err)
            {
                System.Windows.MessageBox.Show(err.Message);
            }
        }

        #endregion


        #region -----------------------------版式选择------------------------------
        //开始排版
        //排版是个例，导出是大量
        private void btnSel_Click(object sender, RoutedEventArgs e)
        {
            // Checks run in order. A style must be chosen; FullTreeCenter jumps to a preview.
            // Saved settings must exist, then branches must exist unless the die-ji path is taken.
            // Any exception in the handler ends in the single message in the catch.
            try
            {

                #region 2016-12-24 江西谱
                // An empty style code means no style has been picked from the list yet.
                if (txtStyleCode.Text == "")
                {
                    System.Windows.MessageBox.Show("温馨提示：请双击左侧版式，进行家谱排版版式选择", "提示",
                         MessageBoxButton.OK,
                         MessageBoxImage.Asterisk);
                    return;
                }
                string _curStyleCode = txtStyleCode.Text.ToString();
                // FullTreeCenter never reaches the settings check or the export. It previews the
                // first branch's UserID, or an empty id when there are no branches.
                if ( _curStyleCode == "FullTreeCenter")
                {
                    
                    string _parentsid = txtGenealogyId.Text.ToString();
                    string _pagechange = string.Empty;
                    string _currankno = string.Empty;
                    if (_genealogyBranch.Count > 0)
                    {
                        _currankno = _genealogyBranch[0]["UserID"].ToString(); 
                    }
                    // Passes action 1 and an empty page-change value; the same root id goes to
                    // both the constructor and showDaochuyulan.
                    PagJPXXDCYL_New frmNew = new PagJPXXDCYL_New(_parentWin,
                       1, _currankno, _pagechange);
                    frmNew.showDaochuyulan(_currankno);
                    return;
                }
                else if (_curStyleCode == "LineChartMergeLiebiaoDetailLeft"
                    || _curStyleCode == "LineChartMergeLBDetail2Left"
                    || _curStyleCode == "LineChartMergeLBTubiaoDetailLeft"
                    || _curStyleCode == "HangingLineChartMerge_JiangxiXiaoShiLeft")
                {
                    //方案要求默认A3
                    txtPageSize.SelectedIndex = 0;
                }
                string txtGenInfoText = txtGenInfo.Text.ToString();
                // initFontStyle rewrites txtGenInfo only when a saved font set exists, so this
                // text still being "家谱信息" means no settings were saved.
                if (txtGenInfoText == "家谱信息")
                {
                    System.Windows.MessageBox.Show("温馨提示：请点击【编辑样式设置】，如果采用默认设置，请直接保存默认设置", "提示",
                         MessageBoxButton.OK,
                         MessageBoxImage.Asterisk);
                    return;
                }
                #endregion
                // The die-ji path runs without the branch-count check below.
                if (isDieJiShi)
                {
                    ExportSID_DieJiShi();
                }
                else
                {

                    // This check comes before _genealogyBranch[0] is read below, which would throw
                    // on an empty array.
                    if (_genealogyBranch.Count == 0)
                    {
                        System.Windows.MessageBox.Show("请先【导入家谱数据】，如果分支多请到【数据设置】中选择要导出的数据！", "提示",
                                 MessageBoxButton.OK,
                                 MessageBoxImage.Asterisk);
                        return;
                    }


                    #region 排版默认继续处理
                    // Closes the style popup and re-enables the main grid before the export
                    // begins.
                    popSelInfo.IsOpen = false;
                    mainGrid.IsEnabled = true;
                    //print
                    _sids = new List<string>();
                    _sidnames = new List<string>();
                    for (int i = 0; i < _genealogyBranch.Count; i++)
                    {
                        _sids.Add(_genealogyBranch[i]["UserID"].ToString());
                        _sidnames.Add(_genealogyBranch[i]["UserName"].ToString());
                    }
                    int ss = 0;
                    // For example, "5" gives start page 5. "0", a negative number, empty or
                    // non-numeric text gives 1, because TryParse leaves ss at 0 on failure.
                    Int32.TryParse(_genealogyBranch[0]["Note4"].ToString(), out ss);
                    if (ss > 0)
                        _pdfstartpage = ss;
                    else
                        _pdfstartpage = 1;
                    //chapter导出
                    exportIndex = 0;
                    exportingSID = _sids[0];

                    // Created only when missing, so repeated clicks reuse one window.
                    if (_exportingForm == null)
                        _exportingForm = new PDFExportingWindow();
                    // The window is shown before ExportSID is called.
                    _exportingForm.Show();
                    ExportSID();
                    #endregion
                }
            }
            catch (Exception err)
            {
                // Every failure in this handler, including ones raised by the preview or export
                // calls, gets this one fixed message; err.Message is not shown.
                System.Windows.MessageBox.Show("温馨提示：导出数据设置读取失败，请点击右上角【返回主页】！\n 然后再点击【智能排版】操作，如需咨询客服微信号：13000000000");
            }
        }

        #endregion
    }



}
