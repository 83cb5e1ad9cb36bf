/*
 * Configures how a genealogy book is exported. It saves a large set of font, colour and margin
 * settings, applies layout presets that fill in sizes and a preview image, and searches for branch
 * ancestors. It also creates, edits and deletes per-branch export records through the
 * ProjectOutput web API. Every server call targets _connStr plus a path, and each JSON reply
 * counts as successful only when its "Result" string trims to "0"; its "Data" array, when present,
 * is bound straight to grids. Saves and deletes bind the returned branch array to gridMain1 and
 * gridMainShow and keep it in _genealogyBranch. Editing a row puts its ID in txtBranchID, which
 * switches the next save from create to update until it is cleared.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FamilyTree {
    /// <summary>
    /// PagJPXXDCGZ
    /// </summary>
    public partial class PagJPXXDCGZ : global::System.Windows.Controls.Page, global::AncestryExporter.UI.IPayForm, global::System.Windows.Markup.IComponentConnector, global::System.Windows.Markup.IStyleConnector {
        #region 样式设置
        /// <summary>
        /// Copies every style control into a JPFontStyle, serializes it with Json.NET and posts it
        /// to Add when _isFontNew is true, otherwise to Update. It returns true only when the
        /// reply's Result is "0". Parse errors, a failed post or a reply missing its keys all end
        /// in the catch, which shows the message and returns false, so callers see one failure
        /// signal either way.
        /// </summary>
        private bool SaveFontSet()
        {
            try
            {
                FamilyTree.Model.JPFontStyle model = new FamilyTree.Model.JPFontStyle();
                model.BookBranchName = txtBookBranchName.Text;
                model.BookJuan = txtBookJuan.Text;
                model.BookName = txtBookName.Text;
                model.BookTemp = txtBookTemp.Text;
                model.BottomMargin = txtBottomMargin.Text;
                // These two identifiers are always sent as empty strings, whatever the form holds.
                model.GenealogyId = "";
                model.DCNum = "";

                // Convert.ToInt32 throws on empty or non-numeric text, so a blank DetailType box
                // makes the whole save fail through the catch.
                model.DetailType = Convert.ToInt32(txtDetailType.Text);
                model.DrawBackWord = txtDrawBackWord.Text;
                // With no selection the string "0" is sent, which is also the GenealogyID of the
                // blank placeholder entry that initGenelogyJuan puts first in this combo's list.
                model.generationGenealogyId = cbybqGenealoy.SelectedValue == null ? "0" : cbybqGenealoy.SelectedValue.ToString();
                model.generations = txtGenerations.Text;
                // Only the start-page value is trimmed; all other text boxes are stored exactly as
                // typed.
                model.generationStartPage = txtybqstartpage.Text.Trim();
                model.PDFOption = txtPDFOption.Text;
                model.DrawPageCode = txtDrawPageCode.Text;
                model.DrawPageNum = txtDrawPageNum.Text;
                model.FTDetailName = txtFTDetailName.Text;
                model.FTDiagramName = txtFTDiagramName.Text;
                model.FTPeriodName = txtFTPeriodName.Text;
                model.GenealogyType = Convert.ToInt32(txtGenealogyType.Text);
                // The default "1" is written back into the field, so it stays in effect for later
                // code that reads _GenealogyID, such as the uid query in initGenelogyJuan.
                if (_GenealogyID == null)
                {
                    _GenealogyID = "1";
                }
                // int.Parse needs _GenealogyOutID to hold a whole number; null, empty or other
                // text throws and the save returns false.
                model.GenealogyOutId = int.Parse(_GenealogyOutID);
                model.HanglingLineCJCJTextColor = txtHanglingLineCJCJTextColor.Text;
                model.HanglingLineCJCJTextFont = txtHanglingLineCJCJTextFont.Text;
                model.HanglingLineCJCJTextFont1 = txtHanglingLineCJCJTextFont1.Text;
                model.HanglingLineCJCJTextFont2 = txtHanglingLineCJCJTextFont2.Text;
                model.HanglingLinePeopleTextColor = txtHanglingLinePeopleTextColor.Text;
                model.HanglingLinePeopleTextFont = txtHanglingLinePeopleTextFont.Text;
                model.HanglingLinePeopleTextFont1 = txtHanglingLinePeopleTextFont1.Text;
                model.HanglingLinePeopleTextFont2 = txtHanglingLinePeopleTextFont2.Text;
                model.HanglingLineTitleTextColor = txtHanglingLineTitleTextColor.Text;
                model.HanglingLineTitleTextFont = txtHanglingLineTitleTextFont.Text;
                model.HanglingLineTitleTextFont1 = txtHanglingLineTitleTextFont1.Text;
                model.HanglingLineTitleTextFont2 = txtHanglingLineTitleTextFont2.Text;
                model.HanglingLineTreeTitleTextColor = txtHanglingLineTreeTitleTextColor.Text;
                model.HanglingLineTreeTitleTextFont = txtHanglingLineTreeTitleTextFont.Text;
                model.HanglingLineTreeTitleTextFont1 = txtHanglingLineTreeTitleTextFont1.Text;
                model.HanglingLineTreeTitleTextFont2 = txtHanglingLineTreeTitleTextFont2.Text;
                model.LBDetailTextColor = txtLBDetailTextColor.Text;
                model.LBDetailTextFont = txtLBDetailTextFont.Text;
                model.LBDetailTextFont1 = txtLBDetailTextFont1.Text;
                model.LBDetailTextFont2 = txtLBDetailTextFont2.Text;
                model.LBPeopleDetailTextColor = txtLBPeopleDetailTextColor.Text;
                model.LBPeopleDetailTextFont = txtLBPeopleDetailTextFont.Text;
                model.LBPeopleDetailTextFont1 = txtLBPeopleDetailTextFont1.Text;
                model.LBPeopleDetailTextFont2 = txtLBPeopleDetailTextFont2.Text;
                model.LBPeopleTextColor = txtLBPeopleTextColor.Text;
                model.LBPeopleTextFont = txtLBPeopleTextFont.Text;
                model.LBPeopleTextFont1 = txtLBPeopleTextFont1.Text;
                model.LBPeopleTextFont2 = txtLBPeopleTextFont2.Text;
                model.LBPeroidTextColor = txtLBPeroidTextColor.Text;
                model.LBPeroidTextFont = txtLBPeroidTextFont.Text;
                model.LBPeroidTextFont1 = txtLBPeroidTextFont1.Text;
                model.LBPeroidTextFont2 = txtLBPeroidTextFont2.Text;
                model.LBRankTextFont = txtLBRankTextFont.Text;
                model.LBRankTextFont1 = txtLBRankTextFont1.Text;
                model.LBRankTextFont2 = txtLBRankTextFont2.Text;
                model.LBTBChildDetailTextFont = txtLBTBChildDetailTextFont.Text;
                model.LBTBChildDetailTextFont1 = txtLBTBChildDetailTextFont1.Text;
                model.LBTBChildDetailTextFont2 = txtLBTBChildDetailTextFont2.Text;
                model.LeftMargin = txtLeftMargin.Text;
                model.OushiDiaoPaiTextFont = txtOuShiDiaoPaiTextFont.Text;
                model.OushiDiaoPaiTextFont1 = txtOuShiDiaoPaiTextFont1.Text;
                model.OushiDiaoPaiTextFont2 = txtOuShiDiaoPaiTextFont2.Text;
                model.OushiBranchDetailTextColor = txtOushiBranchDetailTextColor.Text;
                model.OushiBranchDetailTextFont = txtOushiBranchDetailTextFont.Text;
                model.OushiBranchDetailTextFont1 = txtOushiBranchDetailTextFont1.Text;
                model.OushiBranchDetailTextFont2 = txtOushiBranchDetailTextFont2.Text;
                model.OushiPeopleDetailTextColor = txtOushiPeopleDetailTextColor.Text;
                model.OushiPeopleDetailTextFont = txtOushiPeopleDetailTextFont.Text;
                model.OushiPeopleDetailTextFont1 = txtOushiPeopleDetailTextFont1.Text;
                model.OushiPeopleDetailTextFont2 = txtOushiPeopleDetailTextFont2.Text;
                model.OushiPeopleTextColor = txtOushiPeopleTextColor.Text;
                model.OushiPeopleTextFont = txtOushiPeopleTextFont.Text;
                model.OushiPeopleTextFont1 = txtOushiPeopleTextFont1.Text;
                model.OushiPeopleTextFont2 = txtOushiPeopleTextFont2.Text;
                model.OushiSpouseShow = txtOushiSpouse.Text;
                model.OushiSpouseTextFont = txtOushiSpouseTextFont.Text;
                model.OushiSpouseTextFont1 = txtOushiSpouseTextFont1.Text;
                model.OushiSpouseTextFont2 = txtOushiSpouseTextFont2.Text;
                model.OushiNewPageForeachRank = txtOushiNewPageForeachRank.Text;
                model.OushiRankTextFont = txtOushiRankTextFont.Text;
                model.OushiRankTextFont1 = txtOushiRankTextFont1.Text;
                model.OushiRankTextFont2 = txtOushiRankTextFont2.Text;
                model.PageSize = txtPageSize.Text;
                // The pagoda draw-root option is stored as the combo's selected index rather than
                // its text, so -1 is sent when nothing is selected.
                model.PagodaDrawRoot = txtDrawRoot.SelectedIndex;
                model.PagodaAtPageFont = txtPagodaAtPageFont.Text;
                model.PagodaAtPageFont1 = txtPagodaAtPageFont1.Text;
                model.PagodaAtPageFont2 = txtPagodaAtPageFont2.Text;
                model.PagodaBranchTextColor = txtPagodaBranchTextColor.Text;
                model.PagodaBranchTextFont = txtPagodaBranchTextFont.Text;
                model.PagodaBranchTextFont1 = txtPagodaBranchTextFont1.Text;
                model.PagodaBranchTextFont2 = txtPagodaBranchTextFont2.Text;
                model.PagodaCJCJTextColor = txtPagodaCJCJTextColor.Text;
                model.PagodaCJCJTextFont = txtPagodaCJCJTextFont.Text;
                model.PagodaCJCJTextFont1 = txtPagodaCJCJTextFont1.Text;
                model.PagodaCJCJTextFont2 = txtPagodaCJCJTextFont2.Text;
                model.PagodaPeopleTextColor = txtPagodaPeopleTextColor.Text;
                model.PagodaPeopleTextFont = txtPagodaPeopleTextFont.Text;
                model.PagodaPeopleTextFont1 = txtPagodaPeopleTextFont1.Text;
                model.PagodaPeopleTextFont2 = txtPagodaPeopleTextFont2.Text;
                model.PagodaRankTextColor = txtPagodaRankTextColor.Text;
                model.PagodaRankTextFont = txtPagodaRankTextFont.Text;
                model.PagodaRankTextFont1 = txtPagodaRankTextFont1.Text;
                model.PagodaRankTextFont2 = txtPagodaRankTextFont2.Text;
                model.PagodaSpouseTextColor = txtPagodaSpouseTextColor.Text;
                model.PagodaSpouseTextFont = txtPagodaSpouseTextFont.Text;
                model.PagodaSpouseTextFont1 = txtPagodaSpouseTextFont1.Text;
                model.PagodaSpouseTextFont2 = txtPagodaSpouseTextFont2.Text;
                model.PagodaTreeTextColor = txtPagodaTreeTextColor.Text;
                model.PagodaTreeTitleTextFont = txtPagodaTreeTitleTextFont.Text;
                model.PagodaTreeTitleTextFont1 = txtPagodaTreeTitleTextFont1.Text;
                model.PagodaTreeTitleTextFont2 = txtPagodaTreeTitleTextFont2.Text;
                model.RightMargin = txtRightMargin.Text;
                model.ShowGill = txtShowGill.Text;
                model.SortOrder = txtSortOrder.Text;
                model.Spouse = txtSpouse.Text;
                model.StyleCode = txtStyleCode.Text;
                // The style name comes from the SelStyle member, not from a control on this page.
                model.StyleName = SelStyle;
                model.SushiPeopleDetailTextColor = txtSushiPeopleDetailTextColor.Text;
                model.SushiPeopleDetailTextFont = txtSushiPeopleDetailTextFont.Text;
                model.SushiPeopleDetailTextFont1 = txtSushiPeopleDetailTextFont1.Text;
                model.SushiPeopleDetailTextFont2 = txtSushiPeopleDetailTextFont2.Text;
                model.SushiPeopleTextColor = txtSushiPeopleTextColor.Text;
                model.SushiPeopleTextFont = txtSushiPeopleTextFont.Text;
                model.SushiPeopleTextFont1 = txtSushiPeopleTextFont1.Text;
                model.SushiPeopleTextFont2 = txtSushiPeopleTextFont2.Text;
                model.SushiRankTextFont = txtSushiRankTextFont.Text;
                model.SushiRankTextFont1 = txtSushiRankTextFont1.Text;
                model.SushiRankTextFont2 = txtSushiRankTextFont2.Text;
                model.SushiTitleTextColor = txtSushiTitleTextColor.Text;
                model.SushiTitleTextFont = txtSushiTitleTextFont.Text;
                model.SushiTitleTextFont1 = txtSushiTitleTextFont1.Text;
                model.SushiTitleTextFont2 = txtSushiTitleTextFont2.Text;
                model.SushiSpouseShow = txtSushiSpouse.Text;
                model.SushiDiaoPaiTextFont = txtSuShiDiaoPaiTextFont.Text;
                model.SushiDiaoPaiTextFont1 = txtSuShiDiaoPaiTextFont1.Text;
                model.SushiDiaoPaiTextFont2 = txtSuShiDiaoPaiTextFont2.Text;
                model.TopMargin = txtTopMargin.Text;
                // Maps the preset combo index to the same image names cbzhongfeng_SelectionChanged
                // previews: 1 gives zhongfeng4.png, 4 gives zhongfeng62.png. Index 0 or no
                // selection leaves an empty string.
                string bgg = "";
                if (cbzhongfeng.SelectedIndex == 1) bgg = "zhongfeng4.png";
                if (cbzhongfeng.SelectedIndex == 2) bgg = "zhongfeng6.png";
                if (cbzhongfeng.SelectedIndex == 3) bgg = "zhongfeng42.png";
                if (cbzhongfeng.SelectedIndex == 4) bgg = "zhongfeng62.png";
                model.ZFBackgroundImage = bgg;
                // _FontId identifies the stored record when the Update endpoint is used.
                model.Id = _FontId;
                string postUrl;
                if (_isFontNew == true)
                    postUrl = _connStr + "/api/JPFontStyle/Add";
                else
                    postUrl = _connStr + "/api/JPFontStyle/Update";
                string postJson = Newtonsoft.Json.JsonConvert.SerializeObject(model);
                var result = ActionHelper.postJObject(postUrl, postJson);
                // Reading a missing "Result" key throws a NullReferenceException, which the catch
                // turns into a false return.
                string rstr = result["Result"].ToString().Trim();
                string msg = result["Message"].ToString().Trim();
                if (rstr == "0")
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                // The exception text is shown to the user before returning false, so the caller
                // does not need to report the failure itself.
                MessageBox.Show(ex.Message);
                return false;
            }

        }
        #endregion
        #region 中凤样式选择 修改导出设置
        /// <summary>
        /// Applies a layout preset: it sets the preview image and writes fixed values into the book
        /// name, volume and branch name boxes. It runs only when a previous item was deselected, so
        /// a change from no selection leaves those three boxes untouched.
        /// </summary>
        private void cbzhongfeng_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count > 0)
            {
                if (cbzhongfeng.SelectedIndex == 1)
                {
                    // Example: choosing index 1 shows Image/zhongfeng4.png and fills 22, 15 and
                    // 44. Index 3 fills 22, 10 and 44 with zhongfeng42.png, the file SaveFontSet
                    // later stores as ZFBackgroundImage.
                    imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng4.png", UriKind.Relative));
                    txtBookName.Text = "22";
                    txtBookJuan.Text = "15";
                    txtBookBranchName.Text = "44";
                }
                else if (cbzhongfeng.SelectedIndex == 2)
                {
                    imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng6.png", UriKind.Relative));
                    txtBookName.Text = "30";
                    txtBookJuan.Text = "15";
                    txtBookBranchName.Text = "36";
                }
                else if (cbzhongfeng.SelectedIndex == 3)
                {
                    imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng42.png", UriKind.Relative));
                    txtBookName.Text = "22";
                    txtBookJuan.Text = "10";
                    txtBookBranchName.Text = "44";
                }
                else if (cbzhongfeng.SelectedIndex == 4)
                {
                    imgzhongfeng.Source = new BitmapImage(new Uri("Image/zhongfeng62.png", UriKind.Relative));
                    txtBookName.Text = "30";
                    txtBookJuan.Text = "10";
                    txtBookBranchName.Text = "36";
                }
                else
                {
                    // Any other index clears the preview only; the three size boxes keep whatever
                    // values they had.
                    imgzhongfeng.Source = null;
                }
            }
        }
        #endregion

        #region 分支导出
        #region 查询-原始始祖
        /// <summary>
        /// Runs the branch ancestor search with the current filter fields.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            SelectAncestor();
        }
        /// <summary>
        /// Builds a GET query from the group, the selected genealogy, the show-ancestor flag, an
        /// optional generation and a name, then binds the returned Data array to gridMain. Any
        /// exception is swallowed, so a failed request leaves the grid showing its previous rows. A
        /// non-success Result empties it.
        /// </summary>
        private void SelectAncestor()
        {
            try
            {
                string groupid = _GroupId;
                // Concatenating with "" turns a null SelectedValue into an empty string instead of
                // throwing.
                string genealogyId = cbGenealoyJuans.SelectedValue + "";
                // IsChecked is a nullable bool; comparing with true maps both unchecked and
                // indeterminate to 0.
                int isShowAnc = (cbxZhixishizu.IsChecked == true ? true : false) ? 1 : 0;
                int generation = 0;
                int.TryParse(txtGenealoyNo.Text.Trim(), out generation);
                // The generation filter applies only while the checkbox is ticked. Example: text
                // "12" with the box ticked sends 12; unticked sends 0. Non-numeric text leaves
                // TryParse's 0 either way.
                generation = (cbxFenzhishidai.IsChecked == true ? true : false) ? generation : 0;     //分支始祖的辈分
                string name = txtPName.Text.Trim();
                string url1 = _connStr + "/api/ProjectOutput/GetBranchAncestor?groupid=" + groupid + "&genealogyId=" + genealogyId + "&showAncestor=" + isShowAnc + "&generation=" + generation + "&name=" + name;
                string rdatas = HttpClientHelper.GetResponse(url1);
                JObject jsons1 = (JObject)JsonConvert.DeserializeObject(rdatas);
                string strs1 = jsons1["Result"].ToString().Trim();
                if (strs1.Equals("0") == true)
                {
                    JArray js = (JArray)jsons1["Data"];
                    int cou = js.Count;
                    // The raw JArray becomes the grid's DataContext, and SaveFZJson later reads
                    // the selected row back from it.
                    gridMain.DataContext = js;
                }
                else
                {
                    // A reply whose Result is not "0" clears the result grid.
                    this.gridMain.DataContext = null;
                }
            }
            catch
            { }
        }
        //初始化谱书朝代
        private void initGenelogyJuan()
        {
            // The uid passed is _GenealogyID, which SaveFontSet may already have defaulted to "1".
            string url = _connStr + "/api/ProjectOutput/GetMyGroupGenealogys?uid=" + _GenealogyID;
            string rdatas = HttpClientHelper.GetResponse(url);
            if (rdatas != null)
            {
                JObject json = (JObject)JsonConvert.DeserializeObject(rdatas);
                List<FamilyTree.Model.GenealogyInfoClass> datas = new List<Model.GenealogyInfoClass>();
                if (json["Result"].ToString().Trim().Equals("0") == true)
                {
                    // Only a successful reply fills the list; otherwise datas stays empty and
                    // neither combo's ItemsSource is changed.
                    datas = JsonConvert.DeserializeObject<List<FamilyTree.Model.GenealogyInfoClass>>(json["Data"].ToString());
                    // A placeholder with GenealogyID "0" and an empty name is put first, so both
                    // combos offer a blank choice and every server entry moves down one index.
                    datas.Insert(0, new FamilyTree.Model.GenealogyInfoClass { GenealogyID = "0", GenealogyName = "" });
                    cbGenealoyJuans.ItemsSource = datas;
                    // Both combos share the same list instance, so they show identical entries.
                    cbybqGenealoy.ItemsSource = datas;
                }
                // Restores the saved choice by ID. Example: an ID at zero-based position 2 of the
                // server list is found at index 3 because of the placeholder. An ID not found
                // gives -1, which clears the selection.
                if (!string.IsNullOrEmpty(cbGenealogyJuan2Value))
                {
                    int re = datas.FindIndex(r => r.GenealogyID == cbGenealogyJuan2Value);
                    cbybqGenealoy.SelectedIndex = re;
                }
            }
        }
        #endregion
        #region 家谱朝代勾选
        /// <summary>
        /// Enables generation entry only while the checkbox is ticked; SelectAncestor also ignores
        /// the typed generation when it is unticked.
        /// </summary>
        private void cbxFenzhishidai_Click(object sender, RoutedEventArgs e)
        {
            bool IsCheck = cbxFenzhishidai.IsChecked.Value;
            if (IsCheck) { txtGenealoyNo.IsEnabled = true; } else { txtGenealoyNo.IsEnabled = false; }
        }
        #endregion
        #region 保存分支
        private void btnSaveJson_Click(object sender, RoutedEventArgs e)
        {
            // Flag "0" keeps whatever row the user has selected in gridMain rather than forcing
            // the first one.
            SaveFZJson("0");
        }
        /// <summary>
        /// Reads the branch settings form. If txtBranchID holds an ID, it updates that record;
        /// otherwise it creates a record for the ancestor selected in gridMain. Flag "1" first
        /// selects gridMain's first row. After a successful post, the returned branch array is
        /// bound to both branch grids and kept in _genealogyBranch. The form is reset to defaults
        /// at the end in every case, including failure or no selection.
        /// </summary>
        private void SaveFZJson(string flage)
        {
            string styleCode = txtStyleCode.Text;//BookTypeAttr
            int up = 0;
            int down = 0;
            // TryParse leaves up and down at 0 when the boxes hold empty or non-numeric text.
            int.TryParse(txtUp.Text.Trim(), out up);
            int.TryParse(txtDown.Text.Trim(), out down);
            string sortOrder1 = txtSortOrder1.Text;//SortOrderAttr
            string pDFOption1 = txtPDFOption1.Text;
            string wuShiDai = txtWuShiDai.Text;
            string startPage = txtStartPage.Text;//StartPageAttr
            // For the style code LineChartMergeLiebiaoDetailLeft the start page is forced to "2",
            // ignoring the box; the reset below applies the same rule.
            if (styleCode == "LineChartMergeLiebiaoDetailLeft")
            {
                startPage = "2";
            }
            else 
            {
                startPage = txtStartPage.Text;
            }
            string zhongFengBranchText = txtZhongFengBranchText.Text;
            // The draw-root setting is the combo index, later stored as a string in _note5 and
            // parsed back into SelectedIndex by btnEdit.
            int drawRoot = cbDrawRoot.SelectedIndex;//DrawRootAttr
            int branchStartFromOddPage = txtBranchStartFromOddPage.SelectedIndex;
            int detailStartFromOddPage = txtDetailStartFromOddPage.SelectedIndex;
            string bookEndDiffrence = txtBookEndDiffrence.Text.Trim();
            int sort = 0;
            int.TryParse(txtSort.Text.Trim(), out sort);
            int _GenealogyOIDs = 0;
            // Only an exactly empty string maps to 0; any other value must parse as an int.
            if (_GenealogyOutID != string.Empty)
            {
                _GenealogyOIDs = int.Parse(_GenealogyOutID);
            }
            //重新修改分支
            if (!string.IsNullOrEmpty(txtBranchID.Text))
            {
                FamilyTree.Model.jp_jsoninfo FtModel = new FamilyTree.Model.jp_jsoninfo();
                // int.Parse expects the numeric ID that btnEdit copied from the row.
                FtModel._id = int.Parse(txtBranchID.Text);
                FtModel._genealogyoutid = _GenealogyOIDs;
                // Generation counts up and down are sent as strings, built from the already parsed
                // integers.
                FtModel._rootnum = up + "";      //向上
                FtModel._childrengenerationnum = down + "";  //向下
                FtModel._zhongfengbranchtext = zhongFengBranchText;
                FtModel._branchstartfromoddpage = branchStartFromOddPage;
                FtModel._detailstartfromoddpage = detailStartFromOddPage;
                FtModel._sort = sort;
                FtModel._note1 = sortOrder1;   //排序方式
                FtModel._note2 = pDFOption1;   //导出效果
                FtModel._note3 = wuShiDai;     //始祖世代
                FtModel._note4 = startPage;  //起始页码
                FtModel._note5 = drawRoot + "";  //画廊
                FtModel._note6 = bookEndDiffrence;  //书尾页空格

                //保存新配置
                string postUrl2 = _connStr + "/api/ProjectOutput/UpdateBranchJson";
                string postJson2 = Newtonsoft.Json.JsonConvert.SerializeObject(FtModel);
                var result2 = ActionHelper.postJObject(postUrl2, postJson2);
                // On success, both branch grids and _genealogyBranch are refreshed from the same
                // returned array so they stay consistent.
                if (result2["Result"].ToString().Trim().Equals("0") == true)
                {
                    JArray js1 = (JArray)result2["Data"];
                    int cou = js1.Count;
                    gridMain1.DataContext = js1;
                    gridMainShow.DataContext = js1;
                    _genealogyBranch = js1;
                }
                else
                {
                    this.gridMain1.DataContext = null;
                    this.gridMainShow.DataContext = null;
                }
                // Clearing the ID returns the form to create mode, so the next save adds a new
                // branch instead of overwriting this one.
                txtBranchID.Text = "";
            }
            else
            {
                if (flage == "1")
                {
                    // Flag "1" selects the first ancestor row so a branch can be saved without the
                    // user clicking one.
                    gridMain.SelectedIndex = 0;
                }
                if (gridMain.SelectedItem != null)
                {
                    // The selected item is a JSON token from the bound array; its text is parsed
                    // again into a JObject to read fields.
                    JObject json = (JObject)JsonConvert.DeserializeObject(gridMain.SelectedItem.ToString());
                    string ss = json["SID"].ToString();
                    // The genealogy ID is SID without its last five characters, for example
                    // "4200017" gives "42". SID must have at least five characters or Substring
                    // throws.
                    string genealogyid = ss.Substring(0, ss.Length - 5);
                    FamilyTree.Model.jp_jsoninfo FtModel = new FamilyTree.Model.jp_jsoninfo();
                    FtModel._genealogyoutid = _GenealogyOIDs;
                    FtModel._genealogyid = genealogyid;
                    // A new record starts with default values: empty JSON name, path and URI,
                    // update sign 1 and person count 0, while the full SID goes into _userid.
                    FtModel._isyibeiqing = 0;
                    FtModel._jsonname = "";
                    FtModel._jsonpath = "";
                    FtModel._jsonuri = "";
                    FtModel._updatesign = 1;
                    FtModel._personcount = 0;
                    FtModel._userid = ss;
                    FtModel._rootnum = up + "";      //向上
                    FtModel._childrengenerationnum = down + "";  //向下
                    FtModel._zhongfengbranchtext = zhongFengBranchText;
                    FtModel._branchstartfromoddpage = branchStartFromOddPage;
                    FtModel._detailstartfromoddpage = detailStartFromOddPage;
                    FtModel._sort = sort;
                    FtModel._note1 = sortOrder1;   //排序方式
                    FtModel._note2 = pDFOption1;   //导出效果
                    FtModel._note3 = wuShiDai;     //始祖世代
                    FtModel._note4 = startPage;  //起始页码
                    FtModel._note5 = drawRoot + "";  //画廊
                    FtModel._note6 = bookEndDiffrence;  //书尾页空格
                    //保存新配置
                    string postUrl2 = _connStr + "/api/ProjectOutput/SaveBranchJson";
                    string postJson2 = Newtonsoft.Json.JsonConvert.SerializeObject(FtModel);
                    var result2 = ActionHelper.postJObject(postUrl2, postJson2);
                    // Same success handling as the update path: both grids and _genealogyBranch
                    // take the returned list.
                    if (result2["Result"].ToString().Trim().Equals("0") == true)
                    {
                        JArray js1 = (JArray)result2["Data"];
                        int cou = js1.Count;
                        gridMain1.DataContext = js1;
                        gridMainShow.DataContext = js1;
                        _genealogyBranch = js1;
                    }
                    else
                    {
                        this.gridMain1.DataContext = null;
                        this.gridMainShow.DataContext = null;
                    }
                }
                else
                {
                    // Shown when no ancestor row is selected; the form is still reset afterwards.
                    MessageBox.Show("温馨提示：配置分支导出，请选择左侧列表中分支始祖人员！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            //刷新化界面
            txtUp.Text = "0";
            // The reset puts every branch field back to its default after each save attempt, so
            // values from one branch are not carried into the next.
            txtDown.Text = "0";
            txtSortOrder1.SelectedIndex = 0;
            txtPDFOption1.SelectedIndex = 0;
            txtWuShiDai.SelectedIndex = 0;
            // Mirrors the forced start page above, so the form shows "2" for that style and "0"
            // otherwise.
            if (styleCode == "LineChartMergeLiebiaoDetailLeft")
            {
                txtStartPage.Text = "2";
            }
            else
            {
                txtStartPage.Text = "0";
            }
            txtZhongFengBranchText.Text = "";
            cbDrawRoot.SelectedIndex = 0;
            txtBranchStartFromOddPage.SelectedIndex = 0;
            txtDetailStartFromOddPage.SelectedIndex = 0;
            // "0.1" is the default end-page spacing, the same value btnEdit uses when a record's
            // Note6 is empty.
            txtBookEndDiffrence.Text = "0.1";
            txtSort.Text = "0";
        }
        #endregion
        #region 删除分支
        /// <summary>
        /// Deletes the branch bound to the clicked row's button after an OK/Cancel confirmation.
        /// The server message is shown whether or not the delete succeeded.
        /// </summary>
        private void btnDeleteBranch_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // The button's DataContext is the row's JSON token; its ID selects the record to
            // delete.
            JObject json = (JObject)JsonConvert.DeserializeObject(btn.DataContext.ToString());
            string id = json["ID"].ToString();

            MessageBoxResult dr = MessageBox.Show("您确定要删除该分支吗？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
            if (dr == MessageBoxResult.OK)
            {
                string deleteUrl = _connStr + "/api/ProjectOutput/DeleteJsonData?id=" + id;
                string rdatas = HttpClientHelper.GetResponse(deleteUrl);
                JObject jsons = (JObject)JsonConvert.DeserializeObject(rdatas);
                string strs = jsons["Result"].ToString().Trim();
                string retMessage = jsons["Message"].ToString().Trim();
                MessageBox.Show(retMessage, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Only a success reply rebinds the grids and _genealogyBranch to the returned
                // remaining branches; on failure the old list stays visible.
                if (strs == "0")
                {
                    JArray js = (JArray)jsons["Data"];
                    int cou = js.Count;
                    gridMainShow.DataContext = js;
                    gridMain1.DataContext = js;
                    _genealogyBranch = js;
                }
            }
        }
        #endregion
        #region 返回
        /// <summary>
        /// Returns to the parent window by hiding this page, not navigating away, showing the
        /// parent's three images again and re-enabling its menu buttons.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            _parentWin.imglr.Visibility = Visibility.Visible;
            _parentWin.imgpb.Visibility = Visibility.Visible;
            _parentWin.image.Visibility = Visibility.Visible;
            _parentWin.SetButoonMenu(true);
        }
        #endregion
        #region 返回 导出菜单
        /// <summary>
        /// Opens the export menu page in the parent's frame, passing 1, the current out-ID, group
        /// and genealogy name, and an empty genealogy ID.
        /// </summary>
        private void BntDirectory_Click(object sender, RoutedEventArgs e)
        {
            string _GenealogyId = string.Empty;
            string _GenealogyOutId = _GenealogyOutID;
            string _GroupId = this._GroupId;
            string _GroupName = this._GroupName;
            string _GenealogyName = this._GenealogyName;
            PagJPXXDCMenu oGetFunction = new PagJPXXDCMenu(_parentWin, 1, _GenealogyOutId, _GroupId, _GroupName, _GenealogyId,_GenealogyName);
            _parentWin.frmMain.Navigate(oGetFunction);
        }
        #endregion

        #region 编辑分支
        /// <summary>
        /// Loads the clicked branch row into the settings form and writes its ID into txtBranchID,
        /// so the next SaveFZJson updates this record instead of creating one.
        /// </summary>
        private void btnEdit_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            JObject json = (JObject)JsonConvert.DeserializeObject(btn.DataContext.ToString());
            txtBranchID.Text = json["ID"] + "";
            // The row keys differ in case and naming from the model fields, for example rootnum
            // and Note1, so they must match what the server returns.
            txtUp.Text = json["rootnum"] + "";
            txtDown.Text = json["childrengenerationnum"] + "";
            txtSortOrder1.Text = json["Note1"] + "";
            txtPDFOption1.Text = json["Note2"] + "";
            txtWuShiDai.Text = json["Note3"] + "";
            txtStartPage.Text = json["Note4"] + "";
            // Indexes are parsed only when present, for example Note5 "1" selects cbDrawRoot index
            // 1, the same index SaveFZJson stored. Non-numeric text makes int.Parse throw.
            if (!string.IsNullOrEmpty(json["Note5"] + "")) cbDrawRoot.SelectedIndex = int.Parse(json["Note5"] + "");
            txtZhongFengBranchText.Text = json["ZhongFengBranchText"] + "";
            if (!string.IsNullOrEmpty(json["BranchStartFromOddPage"] + "")) txtBranchStartFromOddPage.SelectedIndex = int.Parse(json["BranchStartFromOddPage"] + "");
            if (!string.IsNullOrEmpty(json["DetailStartFromOddPage"] + "")) txtDetailStartFromOddPage.SelectedIndex = int.Parse(json["DetailStartFromOddPage"] + "");
            // An empty Note6 falls back to "0.1", matching the form's reset default.
            if (!string.IsNullOrEmpty(json["Note6"] + "")) txtBookEndDiffrence.Text = json["Note6"] + ""; else txtBookEndDiffrence.Text = "0.1";
            txtSort.Text = json["Sort"] + "";
        }
        #endregion
        #region 预览分支
        /// <summary>
        /// For users whose Realname is not "admin", choosing option 1 is reverted to 0 with a
        /// notice when the parent window has no key version or its trimmed version parses to 1. For
        /// example, " 1 " reverts and "2" keeps the choice. Resetting to index 0 raises this
        /// handler again, but index 0 passes straight through.
        /// </summary>
        private void txtDrawBackWord_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_parentWin._USER.Realname.Equals("admin"))
            {
                if (txtDrawBackWord.SelectedIndex == 1)
                {
                    if (_parentWin._UKEYRIGHT.ukeyversion == null)
                    {
                        txtDrawBackWord.SelectedIndex = 0;
                        MessageBox.Show("请插入购买正式版UK，否则导出会有异常！如UK损坏或者丢失，请联系示例公司客服：000-0000-0000（微信同）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        if (int.Parse(_parentWin._UKEYRIGHT.ukeyversion.Trim()) == 1)
                        {
                            txtDrawBackWord.SelectedIndex = 0;
                            MessageBox.Show("当前版本为试用版，无法导出隐藏水印的版本！如需导出无水印版，请联系示例公司购买正式版！客服电话：000-0000-0000（微信同）", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
            }
        }
        
        //修改按钮                   
        private void btnEdit1_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            // Reads the clicked row's SID and passes it to BtnAsync with the style name
            // "FullTreeCenter" and fixed numeric, string and boolean arguments.
            Button btn = sender as Button;
            JObject json = (JObject)JsonConvert.DeserializeObject(btn.DataContext.ToString());
            string ss = json["SID"] + "";
            BtnAsync(ss, "FullTreeCenter", 0, 0, 0, 0, 0, 1, false,"",0,0, false,0, false);
        }
        #endregion
        #endregion
    }
}
