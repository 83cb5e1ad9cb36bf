/*
 * Lists the JSON files saved in ./DirectoryData and turns each selected one into a PDF. Layout and
 * font settings come from a server request and the user can edit them. On load, the page reads the
 * base address from config, fills the settings text boxes from the stored font set, and builds the
 * file list. The export button reads those boxes into one FTConfig that every selected file
 * shares. For each file it builds a tree, a layout manager and a preview form, which writes the
 * PDF and reports progress through ExportCallBack. _total and _current carry the batch position
 * into that callback, so the progress window hides only near the end of the last file.
 */
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FamilyTree
{
    /// <summary>
    /// PagJpXxDcMenu.xaml 的交互逻辑
    /// </summary>
    public partial class PagJPXXDCMenu : Page
    {
        /// <summary>
        /// Set in Page_Loaded before initFontData runs, because the font-set URL is built by
        /// prefixing this value.
        /// </summary>
        private String _connStr;
        public MainWindow _parentWin;
        private String _VolNumber;
        private String _GenealogyName;
        private String _GenealogyOutID;
        public String _GroupId;
        public String _GroupName;
        /// <summary>
        /// initFontData sets these to true and 0 when the server returns an empty Data, and
        /// otherwise to false and the stored set's Id.
        /// </summary>
        private bool _isFontNew = true;
        private int _FontId = 0;
        /// <summary>
        /// Created on the first export and reused by later exports; it is hidden rather than closed
        /// when a batch ends or fails validation.
        /// </summary>
        private PDFExportingWindow _exportingForm = null;
        /// <summary>
        /// _total is the number of selected files; _current is the 1-based position of the file
        /// being exported, which ExportCallBack reads.
        /// </summary>
        private int _total = 0;
        private int _current = 0;

        // 带参数的构造方法
        public PagJPXXDCMenu(MainWindow ParentWindow, int Action, String Uid, String GroupId, String GroupName, String VolNumber, String GenealogyName)
        {
            InitializeComponent();
            this._parentWin = ParentWindow;
            this._GroupId = GroupId;
            this._GroupName = GroupName;
            // A null or empty volume number is stored as "1".
            this._VolNumber = String.IsNullOrEmpty(VolNumber) ? "1" : VolNumber;
            this._GenealogyName = GenealogyName;
            this._GenealogyOutID = Uid;
        }

        // 窗体加载事件
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // This must come first, since initFontData needs _connStr to build its request URL.
            _connStr = ReadConfig.getIp();
            initFontData();
            initListViewData();
        }

        #region 初始化页面数据

        private void initFontData()
        {
            String uid = _parentWin._USER.uid.ToString().Trim();
            String uName = _parentWin._USER.Username.ToString().Trim();
            String url = _connStr + "/api/JPFontStyleDirectory/GetGenealogyOutFontSet?genealogyOutId=" + _GenealogyOutID;
            String res = HttpClientHelper.GetResponse(url);
            JObject jo = (JObject)JsonConvert.DeserializeObject(res);
            // Only a Result of "0" touches the text boxes; any other value leaves them as they
            // were.
            String result = jo["Result"].ToString().Trim();
            if (result.Equals("0"))
            {
                JToken list = jo["Data"];
                if (!list.HasValues)
                {
                    _isFontNew = true;
                    _FontId = 0;
                }
                else
                {
                    _isFontNew = false;
                    // Id must parse as an integer here, or Int32.Parse throws.
                    _FontId = Int32.Parse(list["Id"].ToString());
                    // Appending "" turns a missing key (a null token) into an empty string instead
                    // of failing on ToString.
                    txtPeopleFont.Text = list["PeopleFont"] + "";
                    txtPeopleFont1.Text = list["PeopleFont1"] + "";
                    txtPeopleFont2.Text = list["PeopleFont2"] + "";

                    txtRankFont.Text = list["RankFont"] + "";
                    txtRankFont1.Text = list["RankFont1"] + "";
                    txtRankFont2.Text = list["RankFont2"] + "";

                    txtDiaopaiTextFont.Text = list["DiaopaiTextFont"] + "";
                    txtDiaopaiTextFont1.Text = list["DiaopaiTextFont1"] + "";
                    txtDiaopaiTextFont2.Text = list["DiaopaiTextFont2"] + "";

                    txtPageSize.Text = list["PageSize"] + "";
                    txtDrawPageCode.Text = list["DrawPageCode"] + "";
                    txtPdfStartPage.Text = list["PdfStartPage"] + "";
                    txtPersonListRowCount.Text = list["PersonListRowCount"] + "";
                    txtPersonXSpace.Text = list["PersonXSpace"] + "";
                    txtPersonYSpace.Text = list["PersonYSpace"] + "";

                    txtDiaoPaiListRowCount.Text = list["DiaoPaiListRowCount"] + "";
                    txtDiaopaiXSpace.Text = list["DiaopaiXSpace"] + "";
                    txtDiaopaiYSpace.Text = list["DiaopaiYSpace"] + "";
                }
            }
        }

        private void initListViewData()
        {
            // A relative path, so it resolves against the process's current directory, the same
            // base used when the export rebuilds each file path.
            string folder = "./DirectoryData";
            DirectoryInfo dir = new DirectoryInfo(folder);
            List<DirectionFile> bzs = new List<DirectionFile>();

            foreach (FileInfo file in dir.GetFiles())//循环拿出文件对象
            {
                if (Path.GetExtension(file.Name) == ".json")
                {
                    // Replace removes every ".json" in the name, not only the extension.
                    String t1 = file.Name.Replace(".json", "");
                    // The id is the last 8 characters of the bare name; for example
                    // "familyABCD1234.json" gives "ABCD1234", and names of 8 characters or fewer
                    // are kept whole.
                    String t2 = t1.Length > 8 ? t1.Substring(t1.Length - 8) : t1;

                    DirectionFile b = new DirectionFile();
                    b.id = t2;
                    b.filename = file.Name;
                    bzs.Add(b);
                }
            }

            // Rows are shown in descending string order of that suffix.
            var bzs2 = bzs.OrderByDescending(r => (r.id));
            listMain.ItemsSource = bzs2;
        }

        #endregion

        #region 批量输出全部的

        private void btnExportDirection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var selItems = this.listMain.SelectedItems;
                if (selItems.Count == 0)
                {
                    MessageBox.Show("请选择左侧列表中到导出的本地家谱文件", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                //批量导出窗口显示出来
                if (_exportingForm == null)
                    _exportingForm = new PDFExportingWindow();
                _exportingForm.Show();

                int start;
                // A blank or non-numeric start page falls back to 1.
                if (!Int32.TryParse(txtPdfStartPage.Text.Trim(), out start))
                    start = 1;

                #region 统一参数

                FTConfig config = new FTConfig(FTBookType.Book_DirectoryData);
                config.PDFOption = PDFOption.Simple;
                // Only the exact text "是" turns page codes on; any other text turns them off.
                config.DrawPageCode = txtDrawPageCode.Text == "是" ? true : false;
                // Only the exact text "A4" selects A4, and anything else, including empty, selects
                // A3.
                config.PaperSetting.PageSize = txtPageSize.Text == "A4" ? FamilyTreePageSize.A4 : FamilyTreePageSize.A3;
                config.PdfStartPage = start;

                // GetFont returns null after showing a warning when the size is not an integer,
                // and the export then stops.
                config.ViewSetting.DirectoryViewSetting.PeopleFont = GetFont(txtPeopleFont.Text.Trim(), txtPeopleFont1.Text.Trim(), txtPeopleFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                config.ViewSetting.DirectoryViewSetting.RankFont = GetFont(txtRankFont.Text.Trim(), txtRankFont1.Text.Trim(), txtRankFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                config.ViewSetting.DirectoryViewSetting.DiaopaiTextFont = GetFont(txtDiaopaiTextFont.Text.Trim(), txtDiaopaiTextFont1.Text.Trim(), txtDiaopaiTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                if (config.ViewSetting.DirectoryViewSetting.PeopleFont == null || config.ViewSetting.DirectoryViewSetting.RankFont == null || config.ViewSetting.DirectoryViewSetting.DiaopaiTextFont == null)
                {
                    _exportingForm.Hide();
                    return;
                }

                // Each count and spacing falls back to a fixed default when its box is not an
                // integer: 33 and 20 rows, person spacing 5 and 5, diaopai spacing 10 and 5.
                int PersonListRowCount;
                if (!Int32.TryParse(txtPersonListRowCount.Text.Trim(), out PersonListRowCount))
                    PersonListRowCount = 33;
                config.ViewSetting.DirectoryViewSetting.PersonListRowCount = PersonListRowCount;

                int DiaoPaiListRowCount;
                if (!Int32.TryParse(txtDiaoPaiListRowCount.Text.Trim(), out DiaoPaiListRowCount))
                    DiaoPaiListRowCount = 20;
                config.ViewSetting.DirectoryViewSetting.DiaoPaiListRowCount = DiaoPaiListRowCount;

                int PersonXSpace;
                if (!Int32.TryParse(txtPersonXSpace.Text.Trim(), out PersonXSpace))
                    PersonXSpace = 5;
                config.ViewSetting.DirectoryViewSetting.PersonXSpace = PersonXSpace;

                int PersonYSpace;
                if (!Int32.TryParse(txtPersonYSpace.Text.Trim(), out PersonYSpace))
                    PersonYSpace = 5;
                config.ViewSetting.DirectoryViewSetting.PersonYSpace = PersonYSpace;

                int DiaopaiXSpace;
                if (!Int32.TryParse(txtDiaopaiXSpace.Text.Trim(), out DiaopaiXSpace))
                    DiaopaiXSpace = 10;
                config.ViewSetting.DirectoryViewSetting.DiaopaiXSpace = DiaopaiXSpace;

                int DiaopaiYSpace;
                if (!Int32.TryParse(txtDiaopaiYSpace.Text.Trim(), out DiaopaiYSpace))
                    DiaopaiYSpace = 5;
                config.ViewSetting.DirectoryViewSetting.DiaopaiYSpace = DiaopaiYSpace;

                #endregion

                // The loop shares the one config, but each file gets a fresh tree, layout manager
                // and preview form.
                _total = selItems.Count;
                for (int i = 0; i < selItems.Count; i++)
                {
                    _current = i + 1;
                    var sel = selItems[i];
                    String filename = ((DirectionFile)sel).filename;
                    String jsonFile = "./DirectoryData/" + filename;

                    var tree = FTFactory.BuildTree(config);
                    tree.GenerateDirectoryData(jsonFile);

                    ILayoutManager layoutManager = FTFactory.BuildLayoutManager(config, tree);
                    PreviewForm pvFrm = new PreviewForm(layoutManager, ReadConfig.getVersion());
                    // The output name is the JSON name with ".json" removed, prefixed with "目录_"
                    // and ending in ".pdf". For example, "abc.json" becomes "目录_abc.pdf". The file
                    // is written relative to the current directory.
                    String pdfFile = "目录_" + filename.Replace(".json", "") + ".pdf";
                    pvFrm.LoadData();
                    // The preview form calls ExportCallBack with its progress as the PDF is
                    // written.
                    pvFrm.MakePdf(false, pdfFile, new Action<int, int, int>(ExportCallBack));
                    try
                    {
                        // Opens the new PDF with the shell's default handler. If that fails, a
                        // message still reports the export as done and points to the install
                        // folder.
                        System.Diagnostics.Process.Start(pdfFile);
                    }
                    catch (Exception es) { MessageBox.Show("温馨提示：家谱人员目录文件导出成功，请到程序安装、下查找此文件！\n 如需帮助联系示例科技技术支持：400-000-0000（微信同）"); }
                }
            }
            catch (Exception ex)
            {
                // Any exception from building or writing a file stops the remaining files, while
                // PDFs already written stay on disk.
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// The message shows which file of the batch is running, and the bar uses the current and
        /// total values passed in by MakePdf.
        /// </summary>
        private void ExportCallBack(int current, int from, int total)
        {
            if (_exportingForm != null)
            {
                String msg = "正在导出第{0}个目录";
                msg = String.Format(msg, _current);
                _exportingForm.SetProcess(msg, current, total);
            }

            // The window hides only when the reported current reaches total - 1 while the last
            // selected file is running. With 3 files and a total of 10, it hides at current 9
            // during the third file.
            if ((current >= (total - 1)))
            {
                if ((_current >= _total))
                    _exportingForm.Hide();
            }
        }

        private XFont GetFont(string ziti, string zihao, XFontStyle cuxi)
        {
            try
            {
                // The second argument must parse as an int; a parse error or any exception from
                // Style.GetFontByName shows the warning and yields null.
                return AncestryExporter.Model.Style.GetFontByName(ziti, int.Parse(zihao), cuxi);
            }
            catch (Exception e)
            {
                MessageBox.Show("输入的字符串格式不正确！请查证后重新输入。", "警告", MessageBoxButton.OK, MessageBoxImage.Error);
                return null;
            }

        }

        #endregion
    }

    /// <summary>
    /// One row of the file list: id holds the sort suffix and filename holds the name inside
    /// ./DirectoryData that the export reopens.
    /// </summary>
    public class DirectionFile
    {
        public string id { get; set; }
        public string filename { get; set; }
    }
}
