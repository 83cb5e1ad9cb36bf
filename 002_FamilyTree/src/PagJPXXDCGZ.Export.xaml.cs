/*
 * Turns the per-branch settings in _genealogyBranch and data fetched from the server into PDF
 * files, by building a tree with FTFactory.BuildTree, laying it out with BuildLayoutManager and
 * rendering it through PreviewForm.MakePdf. Branch export is a chain: ExportSID renders the branch
 * at exportIndex, and ExportCallBack, on the last page, moves _pdfstartpage and exportIndex
 * forward and calls ExportSID again until every entry in _sids is done. ExportSID_DieJiShi renders
 * one separate PDF for chosen generations of a group. The other members reset the style fields to
 * defaults, turn their text into fonts and colours, open and close the settings popup, check a
 * payment order, drag the window and look up a local IPv4 address.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using AncestryExporter;
using FamilyTree.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using System.Net.Http;
using System.Net.Http.Headers;
using AncestryExporter.Layout;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;
using Control = System.Windows.Controls.Control;
using TextBox = System.Windows.Controls.TextBox;
using AncestryExporter.UI;
using System.Drawing;
using AncestryExporter.API;
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Model.Tree;
using Button = System.Windows.Controls.Button;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;

namespace FamilyTree
{
    /// <summary>
    /// PagJPXXDCGZ.xaml 的交互逻辑
    /// </summary>
    public partial class PagJPXXDCGZ : System.Windows.Controls.Page, AncestryExporter.UI.IPayForm
    {
        /// <summary>
        /// Exports the branch at exportIndex; fields such as exportIndex, _sids, _sidnames and
        /// _genealogyBranch must already be filled, and ExportCallBack calls this again for each
        /// later branch.
        /// </summary>
        private async void ExportSID()
        {
            try
            {
                // In the DieJiShi style (set by SetDieJiDisplay) an empty ID is passed, so the
                // service is not tied to one branch SID.
                string genealogyID = isDieJiShi ? "" : _sids[exportIndex];
                // A null config stops the export with no further message.
                FTConfig config = SetConfig();
                if (config == null) return;

                // The row value is appended to "" so a null cell becomes "" and reads as false;
                // only the exact text "1" turns the option on.
                bool branchnewpage = _genealogyBranch[exportIndex]["BranchStartFromOddPage"] + "" == "1" ? true : false;
                config.PaperSetting.IsStartFromOddPage = branchnewpage;

                bool detailnewpage = _genealogyBranch[exportIndex]["DetailStartFromOddPage"] + "" == "1" ? true : false;
                config.PaperSetting.IsDetailStartFromOddPage = detailnewpage;
                // Note6 holds the book-end difference; an empty cell gives 0.1.
                string wucha = _genealogyBranch[exportIndex]["Note6"]+"";
                if (string.IsNullOrEmpty(wucha))
                    config.BookEndDiffrence = 0.1f;
                else
                {
                    double diffrence = 0.1f;
                    // TryParse overwrites its out value, so text that is not a number sets 0
                    // rather than the 0.1 set just above; "0.25" gives 0.25.
                    Double.TryParse(wucha, out diffrence);
                    config.BookEndDiffrence = diffrence;
                }


                string tempnum = _genealogyBranch[exportIndex]["childrengenerationnum"].ToString();
                _generationNum= 0;
                // A value that is missing or not a number leaves _generationNum at 0, which takes
                // the full-detail branch below.
                int.TryParse(tempnum,out _generationNum);

                string tempnum2 = _genealogyBranch[exportIndex]["rootnum"].ToString();
                _rootnum = 0;
                int.TryParse(tempnum2, out _rootnum);

                AncestryDetailResult ancestry ;

                // A positive generation count fetches only that many generations below _rootnum,
                // e.g. 5 means five generations; otherwise the whole descendancy from _rootnum is
                // fetched.
                if (_generationNum > 0)
                {
                     ancestry = await _ancestryService.GetAncestryDetailPart(genealogyID, _rootnum, _generationNum);
                }
                else
                {
                     ancestry = await _ancestryService.GetAncestryDetail(genealogyID, _rootnum);
                }

                string keyword = ancestry.Data.GenealogyID;//获取到某个子孙的家谱
                // The summary is read for the whole genealogy (_GenealogyID), not for the branch,
                // and its first row is changed below before it is used.
                var summary = await _ancestryService.GetGenealogyOutAncestrySummary(_GenealogyID);
                //以下取分支的备注信息
                string zhongfengbranchtext = _genealogyBranch[exportIndex]["ZhongFengBranchText"].ToString();
                // The volume name from the output settings becomes part of the file name.
                string jNumber = _genealogyOutSet["Data"]["GenealogyOutput"]["JuanName"].ToString();
                if (!string.IsNullOrEmpty(zhongfengbranchtext))
                {
                    // A non-empty branch note replaces the Branch text of the summary's first row.
                    summary.Data.ds[0].Branch = zhongfengbranchtext;
                }
                // Index 0 of txtDrawRoot (the default that btnSel2_Click sets) makes the ancestor
                // line name the root's father and his son's rank.
                if (txtDrawRoot.SelectedIndex == 0)
                {
                    //还需要把父亲的数据给引用过来
                    string urlfather = _connStr + "/api/Family/GetFather?SID=" + genealogyID;
                    string responsefather = HttpClientHelper.GetResponse(urlfather);
                    JObject objfather = (JObject)JsonConvert.DeserializeObject(responsefather);
                    // Result "0" marks a successful reply; any other result leaves the Ancestor
                    // text as the summary had it.
                    if (objfather["Result"].ToString().Trim().Equals("0"))
                    {
                        string fathersid = objfather["Data"]["FatherSID"]+"";
                        // A space is appended here so the relation word that follows is set apart
                        // from the name.
                        string fathername = objfather["Data"]["FatherName"]+" ";
                        string sort = objfather["Data"]["Sort"]+"";
                        string sunnum = objfather["Data"]["SunNum"]+"";
                        if (!string.IsNullOrEmpty(fathername) && !string.IsNullOrEmpty(fathersid))
                        {
                            //如果只有一个
                            if (sunnum == "1")
                            {
                                if (sort == "100")
                                    fathername += "嗣子";
                                else
                                    fathername += "之子";
                            }
                            else
                            {
                                if (sort == "1")
                                    fathername += "长子";
                                else if (sort == "2")
                                    fathername += "次子";
                                else if (sort == "3")
                                    fathername += "三子";
                                else if (sort == "4")
                                    fathername += "四子";
                                else if (sort == "5")
                                    fathername += "五子";
                                else if (sort == "6")
                                    fathername += "六子";
                                else if (sort == "7")
                                    fathername += "七子";
                                else if (sort == "8")
                                    fathername += "八子";
                                else if (sort == "9")
                                    fathername += "九子";
                                else if (sort == "10")
                                    fathername += "十子";
                                else if (sort == "99")
                                    fathername += "之子";
                                else if (sort == "100")
                                    fathername += "嗣子";
                                else
                                    fathername += "之子";
                            }
                            summary.Data.ds[0].Ancestor = fathername;
                        }
                    }
                }
                // The tree type comes from config; GenerateData fills it with the fetched persons
                // and the edited summary row.
                var _tree = AncestryExporter.Model.FTFactory.BuildTree(config);
                if (summary != null)
                {
                    _tree.GenerateData(ancestry, summary.Data.ds[0]);


                    if (_tree!=null)
                    {
                        var printManager = AncestryExporter.Model.FTFactory.BuildLayoutManager(config, _tree);
                        PreviewForm priviewForm = new PreviewForm(printManager, ReadConfig.getVersion());
                        
                        // The two-digit sequence number is 1-based: exportIndex 0 gives "01" and
                        // 11 gives "12".
                        int tempsortnum = exportIndex + 1;
                        string sortnum = tempsortnum.ToString().PadLeft(2, '0');
                        string NowTime = DateTime.Today.ToString("yyyyMMdd");
                        // The name joins style, genealogy name, volume, branch name, Note2 with
                        // every "+" removed, today's date as yyyyMMdd and the sequence number; the
                        // relative path puts the file in the working directory.
                        string filename = "【" + SelStyle + "】" + _GenealogyName + "_" + jNumber + "_" + _sidnames[exportIndex] + "_" + _genealogyBranch[exportIndex]["Note2"].ToString().Replace("+", "") + NowTime + sortnum + ".pdf";
                        // LoadData has to run before MakePdf so the layout has pages to render;
                        // ExportCallBack gets progress reports and starts the next branch.
                        priviewForm.LoadData();
                        priviewForm.MakePdf(false, filename, ExportCallBack);
                        //导出成功后弹出打开文件分支
                        try
                        {
                            // Process.Start on a file path opens it with the shell's default
                            // program for .pdf; if that fails, the user is told where to look for
                            // the file.
                            Process.Start(filename);
                        }
                        catch (Exception ex)
                        { MessageBox.Show("温馨提示：文件导出成功，请到程序安装、下查找文件！\n 如需帮助联系示例公司技术支持：000-0000-0000（微信同）"); }
                    }
                }
                else
                {
                    MessageBox.Show("温馨提示：家谱数据录入信息发生【001】号异常，请联系示例公司客服：000-0000-0000（微信同）");
                }

            }
            catch (Exception ex)
            {
                string strerr = ex.Message.ToString();
                // An error message that contains "Head" is taken to come from drawing a portrait,
                // and the user is sent to download portraits in the style settings.
                if (strerr.IndexOf("Head")>0)
                {
                    MessageBox.Show("温馨提示：导出带头像版本电子版时，绘制头像失败。\n错误信息：头像【" + ex.Message  + "】需要下载到本地。\n操作说明：请到【样式设置】中下载人员头像！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                // After an error the progress form is hidden, and because ExportCallBack is not
                // reached, no further branches are exported.
                _exportingForm?.Hide();
            }
            
        }
        /// <summary>
        /// Exports one PDF of the chosen generations for the group picked in the generation-list
        /// settings, with a loading window shown until the PDF is created or an error occurs.
        /// </summary>
        private async void ExportSID_DieJiShi()
        {
            AncestryExporter.UI.loadingForm loadingwindow = new loadingForm();
            try
            {
                loadingwindow.Show();
                FTConfig config = SetConfig();
                if (config == null) return;
                // Without a start page the PDF begins at page 1; text such as "3" sets
                // PdfStartPage to 3, while text that is not a number sets it to 0 through
                // TryParse.
                int ybqpdfstartpage = 1;
                if(!String.IsNullOrEmpty(txtybqstartpage.Text.Trim())){
                    int.TryParse(txtybqstartpage.Text.Trim(),out ybqpdfstartpage);
                    config.PdfStartPage = ybqpdfstartpage;
                }

                string gGId = cbybqGenealoy.SelectedValue + "";
                // A selected value of "0" counts as no genealogy chosen.
                gGId = gGId == "0" ? "" : gGId;
                // Trailing commas are removed, so "1,2,3," is sent as "1,2,3".
                string generations = txtGenerations.Text.Trim().TrimEnd(',');
                // The index of the show-daughters combo box is sent as its text, e.g. "0" or "1".
                string showgirl = txtShowGill.SelectedIndex + "";
                // With no genealogy chosen, the settings popup is reopened on the generation-list
                // tab and the main grid stays disabled until btnCloseMember_Click enables it.
                if(gGId == ""){
                    System.Windows.MessageBox.Show("温馨提示：导出家谱选项为空，请一辈清数据设置中选择所需要导出家谱。");
                    _exportingForm?.Hide();
                    loadingwindow.Close();
                    popSelInfo.IsOpen = true;
                    mainGrid.IsEnabled = false;
                    TabGeneralData.Visibility = Visibility.Visible;
                    TabShiXiTu.Visibility = Visibility.Collapsed;
                    TabYiBeiQingData.Visibility = Visibility.Visible;
                    tabTongYong.Visibility = Visibility.Collapsed;
                    if (txtStyleCode.Text == "DieJiShiList")
                        tabControl.SelectedIndex = 1;
                    return;
                }
                // An empty generation list takes the same path back to the settings popup.
                if (generations == "")
                {
                    System.Windows.MessageBox.Show("温馨提示：一辈清导出世代未设置，请到一辈清数据设置按要求设置。");
                    _exportingForm?.Hide();
                    loadingwindow.Close();
                    popSelInfo.IsOpen = true;
                    mainGrid.IsEnabled = false;
                    TabGeneralData.Visibility = Visibility.Visible;
                    TabShiXiTu.Visibility = Visibility.Collapsed;
                    TabYiBeiQingData.Visibility = Visibility.Visible;
                    tabTongYong.Visibility = Visibility.Collapsed;
                    if (txtStyleCode.Text == "DieJiShiList")
                        tabControl.SelectedIndex = 1;
                    return;
                }
                // int.Parse throws if _GenealogyID is not a number; the outer catch shows that
                // message.
                var ancestry = await _ancestryService.GetGroupGenerationPersons(int.Parse(_GenealogyID), _GroupId, generations, gGId, showgirl);
                var summary = await _ancestryService.GetGenealogyOutAncestrySummary(_GenealogyID);
                var _tree = AncestryExporter.Model.FTFactory.BuildTree(config);
                _tree.GenerateData(ancestry, summary.Data.ds[0]);
                if (_tree != null)
                {
                    var printManager = AncestryExporter.Model.FTFactory.BuildLayoutManager(config, _tree);
                    PreviewForm priviewForm = new PreviewForm(printManager, ReadConfig.getVersion());
                    // The genealogy ID and the generation list both go into the file name, e.g.
                    // name_vol_一辈清_12_1,2,3.pdf.
                    string temp =  gGId == "" ? "本项目_" : gGId + "_";
                    string filename = _GenealogyName + "_" + _VolNumber + "_一辈清_" + temp + generations + ".pdf";
                    // The loading window closes before rendering, and progress is reported to
                    // ExportCallBack_DieJiShi.
                    loadingwindow.Close();
                    priviewForm.LoadData();
                    priviewForm.MakePdf(false, filename, ExportCallBack_DieJiShi);
                    //并自动打开文件
                    try
                    {
                        Process.Start(filename);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("温馨提示：文件导出成功，请到程序安装目录下查找文件！\n 如需帮助联系示例公司技术支持：000-0000-0000（微信同）");
                        loadingwindow.Close();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                loadingwindow.Close();
                _exportingForm?.Hide();
            }
        }
        /// <summary>
        /// MakePdf reports progress here as the current page, the first page (from) and the page
        /// total; on the last page the chain moves on to the next branch.
        /// </summary>
        private void ExportCallBack(int current,int from, int total)
        {
            System.Diagnostics.Debug.WriteLine(string.Format("export process:current ={0},total={1}",current,total));
            if (_exportingForm != null)
            {
                // Records which SID is being exported so the progress text can show its number
                // next to its 1-based position.
                exportingSID = _sids[exportIndex];
                string msg = "正在导出第{0}个分支，编号{1}";
                msg = string.Format(msg, exportIndex + 1, exportingSID);
                _exportingForm.SetProcess(msg,current, total);
            }
            // current runs from 0, so total - 1 is the last page: with from 0 and total 40, page
            // 39 ends the branch and _pdfstartpage grows by 40.
            if (current >= total - 1)
            {
                _pdfstartpage += (total-from);
                exportIndex++;
                // Past the last SID the progress form is hidden; otherwise ExportSID runs for the
                // next branch.
                if (exportIndex > _sids.Count - 1)
                {
                    _exportingForm.Hide();
                }
                else
                {
                    ExportSID();
                }
            }
        }
        /// <summary>
        /// Progress callback for the generation-list export; unlike ExportCallBack it neither
        /// advances exportIndex nor starts another export, so that export ends after one MakePdf.
        /// </summary>
        private void ExportCallBack_DieJiShi(int current,int from, int total)
        {
        }

        /// <summary>
        /// Puts every style field back to its default value: the chart and detail titles, the
        /// margins, and the font, size, weight and colour of each text kind in the pagoda,
        /// hanging-line, Ou, Su and list layouts. The size fields hold numeric text because GetFont
        /// parses them as integers, and colour fields hold names that GetColor knows.
        /// </summary>
        private void btnSel2_Click(object sender, RoutedEventArgs e)
        {
            txtFTPeriodName.Text = "世";
            txtFTDiagramName.Text = "世系图";
            txtFTDetailName.Text = "世系传";
            txtBookTemp.Text = "10";
            txtBookBranchName.Text = "50";
            txtBookJuan.Text = "15";
            txtBookName.Text = "15";
            txtLeftMargin.Text = "18";
            txtRightMargin.Text = "25";
            txtTopMargin.Text = "21";
            txtBottomMargin.Text = "21";
            // Index 0 turns on the father-and-rank ancestor line that ExportSID draws.
            txtDrawRoot.SelectedIndex = 0;
            txtPagodaPeopleTextFont.Text = "黑体";
            txtPagodaPeopleTextFont1.Text = "24";
            txtPagodaPeopleTextFont2.Text = "正常";
            txtPagodaPeopleTextColor.Text = "黑色";
            txtPagodaSpouseTextFont.Text = "黑体";
            txtPagodaSpouseTextFont1.Text = "12";
            txtPagodaSpouseTextFont2.Text = "正常";
            txtPagodaSpouseTextColor.Text = "黑色";
            txtPagodaCJCJTextFont.Text = "黑体";
            txtPagodaCJCJTextFont1.Text = "12";
            txtPagodaCJCJTextFont2.Text = "正常";
            txtPagodaCJCJTextColor.Text = "黑色";
            txtPagodaAtPageFont.Text = "黑体";
            txtPagodaAtPageFont1.Text = "12";
            txtPagodaAtPageFont2.Text = "正常";
            txtPagodaTreeTitleTextFont.Text = "黑体";
            txtPagodaTreeTitleTextFont1.Text = "12";
            txtPagodaTreeTitleTextFont2.Text = "正常";
            txtPagodaBranchTextFont.Text = "黑体";
            txtPagodaBranchTextFont1.Text = "24";
            txtPagodaBranchTextFont2.Text = "加粗";
            txtPagodaBranchTextColor.Text = "黑色";
            txtPagodaRankTextFont.Text = "黑体";
            txtPagodaRankTextFont1.Text = "12";
            txtPagodaRankTextFont2.Text = "正常";
            txtPagodaRankTextColor.Text = "黑色";
            txtHanglingLinePeopleTextFont.Text = "黑体";
            txtHanglingLinePeopleTextFont1.Text = "16";
            txtHanglingLinePeopleTextFont2.Text = "正常";
            txtHanglingLinePeopleTextColor.Text = "黑色";
            txtHanglingLineCJCJTextFont.Text = "黑体";
            txtHanglingLineCJCJTextFont1.Text = "12";
            txtHanglingLineCJCJTextFont2.Text = "正常";
            txtHanglingLineCJCJTextColor.Text = "黑色";
            txtHanglingLineTitleTextFont.Text = "黑体";
            txtHanglingLineTitleTextFont1.Text = "18";
            txtHanglingLineTitleTextFont2.Text = "加粗";
            txtHanglingLineTitleTextColor.Text = "黑色";
            txtHanglingLineTreeTitleTextFont.Text = "黑体";
            txtHanglingLineTreeTitleTextFont1.Text = "12";
            txtHanglingLineTreeTitleTextFont2.Text = "正常";
            txtHanglingLineTreeTitleTextColor.Text = "黑色";
            txtOuShiDiaoPaiTextFont.Text = "黑体";
            txtOuShiDiaoPaiTextFont1.Text = "24";
            txtOuShiDiaoPaiTextFont2.Text = "正常";
            txtOushiPeopleTextFont.Text = "黑体";
            txtOushiPeopleTextFont1.Text = "24";
            txtOushiPeopleTextFont2.Text = "正常";
            txtOushiPeopleTextColor.Text = "黑色";
            txtOushiPeopleDetailTextFont.Text = "黑体";
            txtOushiPeopleDetailTextFont1.Text = "14";
            txtOushiPeopleDetailTextFont2.Text = "正常";
            txtOushiPeopleDetailTextColor.Text = "黑色";
            txtOushiBranchDetailTextFont.Text = "黑体";
            txtOushiBranchDetailTextFont1.Text = "24";
            txtOushiBranchDetailTextFont2.Text = "正常";
            txtOushiBranchDetailTextColor.Text = "黑色";
            txtOushiSpouse.Text = "隐藏配偶信息";
            txtOushiSpouseTextFont.Text = "黑体";
            txtOushiSpouseTextFont1.Text = "18";
            txtOushiSpouseTextFont2.Text = "正常";
            txtOushiNewPageForeachRank.Text = "是";
            txtOushiRankTextFont.Text = "黑体";
            txtOushiRankTextFont1.Text = "16";
            txtOushiRankTextFont2.Text = "加粗";
            txtSushiSpouse.Text = "隐藏配偶信息";
            txtSuShiDiaoPaiTextFont.Text = "黑体";
            txtSuShiDiaoPaiTextFont1.Text = "24";
            txtSuShiDiaoPaiTextFont2.Text = "正常";
            txtSushiPeopleTextFont.Text = "黑体";
            txtSushiPeopleTextFont1.Text = "24";
            txtSushiPeopleTextFont2.Text = "正常";
            txtSushiPeopleTextColor.Text = "黑色";
            txtSushiPeopleDetailTextFont.Text = "黑体";
            txtSushiPeopleDetailTextFont1.Text = "18";
            txtSushiPeopleDetailTextFont2.Text = "正常";
            txtSushiPeopleDetailTextColor.Text = "黑色";
            txtSushiTitleTextFont.Text = "黑体";
            txtSushiTitleTextFont1.Text = "14";
            txtSushiTitleTextFont2.Text = "正常";
            txtSushiTitleTextColor.Text = "黑色";
            txtSushiRankTextFont.Text = "黑体";
            txtSushiRankTextFont1.Text = "18";
            txtSushiRankTextFont2.Text = "加粗";
            txtLBPeopleTextFont.Text = "黑体";
            txtLBPeopleTextFont1.Text = "16";
            txtLBPeopleTextFont2.Text = "正常";
            txtLBPeopleTextColor.Text = "黑色";
            txtLBPeroidTextFont.Text = "黑体";
            txtLBPeroidTextFont1.Text = "14";
            txtLBPeroidTextFont2.Text = "正常";
            txtLBPeroidTextColor.Text = "黑色";
            txtLBDetailTextFont.Text = "黑体";
            txtLBDetailTextFont1.Text = "14";
            txtLBDetailTextFont2.Text = "正常";
            txtLBDetailTextColor.Text = "黑色";
            txtLBRankTextFont.Text = "黑体";
            txtLBRankTextFont1.Text = "14";
            txtLBRankTextFont2.Text = "正常";
            txtLBPeopleDetailTextFont.Text = "黑体";
            txtLBPeopleDetailTextFont1.Text = "14";
            txtLBPeopleDetailTextFont2.Text = "正常";
            txtLBPeopleDetailTextColor.Text = "黑色";
            txtLBTBChildDetailTextFont.Text = "黑体";
            txtLBTBChildDetailTextFont1.Text = "14";
            txtLBTBChildDetailTextFont2.Text = "正常";
        }
        /// <summary>
        /// Builds a font from a font name, size text and style. The size must parse as an integer
        /// ("24" gives 24); text such as "二十" throws, shows a warning and returns null, so callers
        /// have to handle a null font.
        /// </summary>
        private XFont GetFont(string ziti,string zihao,XFontStyle cuxi)
        {
            try
            {
                return AncestryExporter.Model.Style.GetFontByName(ziti,Int32.Parse(zihao),cuxi);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("输入的字符串格式不正确！请查证后重新输入。\r" + ex.Message, "警告", MessageBoxButton.OK, MessageBoxImage.Hand);
                return null;
            }
        }

        /// <summary>
        /// Shows the payment dialog as a modal window, then asks the server for the state of its
        /// order number and returns true only when the reply's Result is "0"; the dialog's own
        /// return value is not used for the decision.
        /// </summary>
        public bool ShowPay(AncestryExporter.Model.JiaPuOrderModel model)
        {
            var payForm = new WPFPay(model, 10);
            var r = payForm.ShowDialog();

            //检查付款是否成功
            string urlorder = _connStr + "/api/Payment/GetSaoMaOrderState?orderno=" + payForm.OrderNo;
            string responseorder = HttpClientHelper.GetResponse(urlorder);

            JObject obj = (JObject)JsonConvert.DeserializeObject(responseorder);
            // Result "0" is paid, as WPFPay's own poll reads it.
            if (!obj["Result"].ToString().Trim().Equals("0"))
            {
                //打款不成功
                return false;
            }
            return true;
        }

       


        /// <summary>
        /// Maps the five colour names used in the style fields to System.Drawing colours; any other
        /// name, including empty text, gives black.
        /// </summary>
        private System.Drawing.Color GetColor(string name)
        {
            if (name == "黑色")
                return System.Drawing.Color.Black;
            else if (name == "红色")
                return System.Drawing.Color.Red;
            else if (name == "蓝色")
                return System.Drawing.Color.Blue;
            else if (name == "绿色")
                return System.Drawing.Color.Green;
            else if (name == "黄色")
                return System.Drawing.Color.Yellow;
            else
                return System.Drawing.Color.Black;
        }

        /// <summary>
        /// Lets the page be dragged from any point: the window under the cursor is told the button
        /// went down on its caption, so the system runs its normal window-move loop.
        /// </summary>
        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            POINT p;
            //获取当前鼠标坐标(相对于整个屏幕)
            GetCursorPos(out p);
            //根据当前鼠标坐标返回窗口句柄
            IntPtr windowPointer = WindowFromPoint(p);
            //释放鼠标捕获
            ReleaseCapture();
            //向选中窗口发送非客户区鼠标按下消息，实现窗口拖动
            SendMessage(windowPointer, WM_NCLBUTTONDOWN, new IntPtr(HTCAPTION), IntPtr.Zero);
        }

        /// <summary>
        /// Closes the settings popup and enables the main grid again, which btnGjSel_Click and the
        /// empty-field checks in ExportSID_DieJiShi disable while the popup is open.
        /// </summary>
        private void btnCloseMember_Click(object sender, RoutedEventArgs e)
        {
            popSelInfo.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Fetches the output list the server allows for the user and project, reads its Data array
        /// and turns it into a DataTable with JsonCommon.OutPrinToDataTable; if Data is not an
        /// array, the cast throws.
        /// </summary>
        private DataTable GetGenealogyPrintZN(string p_uid,string p_GroupId)
        {
            string textgroupid = string.Empty;
            textgroupid = _parentWin.GenealogyTalble.Rows[0]["GroupId"].ToString();
            // Both values go into the query string as they are, without encoding.
            string url = _connStr + "/api/ProjectOutput/ProjectGroupOutputListRight?useruid=" + p_uid + "&projectid=" + p_GroupId + "";
            string response = HttpClientHelper.GetResponseAuthority(url);
            JObject obj = (JObject)JsonConvert.DeserializeObject(response);
            JArray l_jarr = (JArray)obj["Data"];
            string events = l_jarr.ToString();
            DataTable ldatatable = new DataTable();
            ldatatable = new DataTable();
            ldatatable = JsonCommon.OutPrinToDataTable(events);
            return ldatatable;
        }
        

        /// <summary>
        /// Both branches make the same three tabs visible; only isDieJiShi differs, and that flag
        /// makes ExportSID pass an empty genealogy ID. The volume list is reloaded afterwards in
        /// either case.
        /// </summary>
        private void SetDieJiDisplay()
        {
            if (txtStyleCode.Text == "DieJiShiList")
            {
                TabGeneralData.Visibility = System.Windows.Visibility.Visible;
                TabYiBeiQingData.Visibility = System.Windows.Visibility.Visible;
                TabShiXiTu.Visibility = System.Windows.Visibility.Visible;
                isDieJiShi = true;
            }
            else
            {
                TabGeneralData.Visibility = System.Windows.Visibility.Visible;
                TabYiBeiQingData.Visibility = System.Windows.Visibility.Visible;
                TabShiXiTu.Visibility = System.Windows.Visibility.Visible;
                isDieJiShi = false;
            }
            initGenelogyJuan();
        }
        /// <summary>
        /// Shows one panel of each group by giving it a height of 450 and the others 0: tree type
        /// "1" shows the pagoda panel and "2" the hanging-line panel, and detail type "1", "2" or
        /// "3" shows the Ou, Su or list panel. Any other value leaves that group's heights as they
        /// were.
        /// </summary>
        private void SetFrameHeight(string clanTreeType,string clanDetailType)
        {
            if (clanTreeType == "1")
            {
                panelPagoda.Height = 450;
                panelHanglingLine.Height = 0;
            }
            else if (clanTreeType == "2")
            {
                panelPagoda.Height = 0;
                panelHanglingLine.Height = 450;
            }
            if (clanDetailType == "1")
            {
                panelOuShi.Height = 450;
                panelSuShi.Height = 0;
                panelLieBiao.Height = 0;
            }
            else if (clanDetailType == "2")
            {
                panelOuShi.Height = 0;
                panelSuShi.Height = 450;
                panelLieBiao.Height = 0;
            }else if (clanDetailType == "3")
            {
                panelOuShi.Height = 0;
                panelSuShi.Height = 0;
                panelLieBiao.Height = 450;
            }
        }

        /// <summary>
        /// The clicked TextBlock's tooltip holds the address, which is started in the named browser
        /// executable; a TextBlock without a tooltip throws here.
        /// </summary>
        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            TextBlock b = sender as TextBlock;
            string url = b.ToolTip.ToString().Trim();
            Process.Start("iexplore.exe", url);
        }
        /// <summary>
        /// Returns the first IPv4 address of the local host name, or "" if there is none or if the
        /// lookup throws.
        /// </summary>
        string GetIp()
        {
            try
            {
                string HostName = Dns.GetHostName(); //得到主机名
                IPHostEntry IpEntry = Dns.GetHostEntry(HostName);
                for (int i = 0; i < IpEntry.AddressList.Length; i++)
                {
                    //从IP地址列表中筛选出IPv4类型的IP地址
                    //AddressFamily.InterNetwork表示此IP为IPv4,
                    //AddressFamily.InterNetworkV6表示此地址为IPv6类型
                    if (IpEntry.AddressList[i].AddressFamily == AddressFamily.InterNetwork)
                    {
                        return IpEntry.AddressList[i].ToString();
                    }
                }
                return "";
            }
            catch (Exception ex)
            { return ""; }
        }

        /// <summary>
        /// Opens the branch settings popup, but only after a layout has been chosen.
        /// </summary>
        private void btnGjSel_Click(object sender, RoutedEventArgs e)
        {
            if(txtDetailType.Text=="")
            {
                System.Windows.MessageBox.Show("请先选择版式","提示",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                return;
            }
            popSelInfo.IsOpen = true;
            mainGrid.IsEnabled = false;
            TabGeneralData.Visibility = System.Windows.Visibility.Visible;
            TabShiXiTu.Visibility = System.Windows.Visibility.Collapsed;
            TabGeneralShiXiTu.Visibility = System.Windows.Visibility.Collapsed;
            TabYiBeiQingData.Visibility = System.Windows.Visibility.Visible;
            tabTongYong.Visibility = System.Windows.Visibility.Collapsed;
            // The DieJiShiList and PagodaChartAndSushiDetailClassic2Right styles open on tab 1;
            // every other style opens on tab 2.
            if (txtStyleCode.Text == "DieJiShiList")
                tabControl.SelectedIndex = 1;
            else if (txtStyleCode.Text == "PagodaChartAndSushiDetailClassic2Right")
                tabControl.SelectedIndex = 1;
            else
                tabControl.SelectedIndex = 2;

            // The row count is taken before SelectAncestor fills the grid, so an empty grid means
            // no branch settings were saved yet.
            int itemCount = gridMainShow.Items.Count;
            SelectAncestor();
            if (itemCount == 0)
            {
                // With no saved branches, the default branch settings and the font settings are
                // saved at once, and the user is told only if the font save succeeded.
                SaveFZJson("1");
                bool flag = SaveFontSet();
                if(flag)
                {
                    System.Windows.MessageBox.Show("温馨提示：保存默认分支数据设置成功，是否需要修改？", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
        }

        /// <summary>
        /// Saves the style fields and reports success or failure from SaveFontSet's result.
        /// </summary>
        private void btnSaveSet_Click(object sender, RoutedEventArgs e)
        {
            bool flag = SaveFontSet();
            if(flag)
            {
                System.Windows.MessageBox.Show("保存成功", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                System.Windows.MessageBox.Show("保存失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }

}
