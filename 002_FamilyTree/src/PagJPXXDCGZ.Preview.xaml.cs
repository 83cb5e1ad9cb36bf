/*
 * Builds the settings for a genealogy book export and opens its preview. It reads dozens of page
 * controls, loads family data through `_ancestryService` and two HTTP endpoints under `_connStr`,
 * and fills an `FTConfig` in the `config` field. That config drives `FTFactory`, which first
 * builds a `Tree` from the fetched data and then a layout manager from the tree. The layout
 * manager is handed to a `PreviewForm` that calls back into this page as its `IPayForm`. A
 * mouse-move handler sends the user back to `_parentWin` when its genealogy table has no rows, and
 * a button click opens the settings popup once a layout type has been chosen.
 */
using AncestryExporter.API.DTO;
using AncestryExporter.Configration;
using AncestryExporter.Layout;
using AncestryExporter.Model;
using AncestryExporter.Model.Tree;
using AncestryExporter.UI;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using FamilyTree.Model;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
namespace FamilyTree
{
    /// <summary>
    /// PagJPXXDCGZ.xaml 的交互逻辑
    /// </summary>
    public partial class PagJPXXDCGZ : Page, IPayForm
    {
        /// <summary>
        /// Runs the whole export pipeline in a fixed order: fetch data, optionally rename the
        /// ancestor, map `jpcode` to a book type, fill `config` from the UI, attach payment info,
        /// then build the tree, layout and preview. Because the method is `async void`, callers
        /// cannot await it or see its exceptions. Everything therefore sits inside one try/catch
        /// that reports errors itself.
        /// </summary>
        private async void BtnAsync(string genealogyID, string jpcode, int sSpouse, int sDrawPageNum, int sDrawBackWord, int sDrawPageCode, int sPDFOption, int sDCNum, bool FivePeriod, string Ancestor, int isBranch, int isA4, bool isGill, int GenerationNum, bool isFenZhi)
        {
            // The loading window appears before the first await, so it stays visible during the
            // service calls. It is closed just before the preview opens, or in the catch block.
            var loading = new loadingForm();
            try
            {
                loading.Show();
                string familySID = genealogyID;
                AncestryDetailResult ancestry;
                // A positive `GenerationNum` fetches only part of the tree, passing 0 and
                // `GenerationNum` as bounds. Zero or a negative value fetches the full detail for
                // the same SID.
                if (GenerationNum > 0)
                {
                    AncestryDetailResult ancestry0 = await _ancestryService.GetAncestryDetailPart(familySID, 0, GenerationNum);
                    ancestry = ancestry0;
                }
                else
                {
                    AncestryDetailResult ancestry1 = await _ancestryService.GetAncestryDetail(familySID, 0);
                    ancestry = ancestry1;
                }
                // The summary is looked up by the `GenealogyID` returned inside the detail result,
                // not by the SID passed in. This means a null `Data` in the response throws here
                // and ends in the catch block.
                string keyword = ancestry.Data.GenealogyID;
                AncestrySummaryResult summary = await _ancestryService.GetAncestrySummary(keyword);
                // For a branch export, the ancestor label of the summary is replaced with the
                // father's name plus a birth-order suffix taken from the `GetFather` endpoint.
                if (isFenZhi == true)
                {
                    string urlfather = _connStr + "/api/Family/GetFather?SID=" + genealogyID;
                    string responsefather = HttpClientHelper.GetResponse(urlfather);
                    JObject objfather = (JObject)JsonConvert.DeserializeObject(responsefather);
                    // A `Result` of "0" counts as success. With any other value, the ancestor text
                    // from the summary is left as it was.
                    if (objfather["Result"].ToString().Trim().Equals("0"))
                    {
                        // Concatenating with `+` turns a missing JSON field into an empty string
                        // rather than throwing. For example, a null `Sort` becomes "".
                        string fathername = objfather["Data"]["FatherName"] + " ";
                        string sort = objfather["Data"]["Sort"] + "";
                        string sunnum = objfather["Data"]["SunNum"] + "";
                        // An only son always gets "之子", whatever `Sort` says. For example,
                        // `FatherName` "A", `Sort` "2" and `SunNum` "1" give "A 之子".
                        if (sunnum == "1")
                        {
                            fathername += "之子";
                        }
                        else
                        {
                            // With several sons, `Sort` values 1 to 10 pick an ordinal suffix, and
                            // 100 picks "嗣子". The value 99 and any other value fall back to "之子".
                            // For example, `Sort` "3" with `SunNum` "4" yields "A 三子".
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
                        // Only the first summary row is changed. That row is the one later passed
                        // to `GenerateData`, so the new label reaches the tree.
                        summary.Data.ds[0].Ancestor = fathername;
                    }
                }
                // Any `jpcode` not matched below keeps this default layout instead of failing.
                FTBookType booktype = FTBookType.PagodaChartAndOushiDetailRight;
                if (jpcode == "PagodaChartAndOushiDetailRight")
                    booktype = FTBookType.PagodaChartAndOushiDetailRight;
                else if (jpcode == "PagodaChartAndOushiDetailLeft")
                    booktype = FTBookType.PagodaChartAndOushiDetailLeft;
                else if (jpcode == "PagodaChartAndSushiDetailRight")
                    booktype = FTBookType.PagodaChartAndSushiDetailRight;
                else if (jpcode == "PagodaChartAndSushiDetailLeft")
                    booktype = FTBookType.PagodaChartAndSushiDetailLeft;
                else if (jpcode == "OushiDetailRight")
                    booktype = FTBookType.OushiDetailRight;
                else if (jpcode == "OushiDetailLeft")
                    booktype = FTBookType.OushiDetailLeft;
                else if (jpcode == "TenPagodaRight")
                    booktype = FTBookType.TenPagodaRight;
                else if (jpcode == "TenPagodaLeft")
                    booktype = FTBookType.TenPagodaLeft;
                else if (jpcode == "FivePagodaRight")
                    booktype = FTBookType.FivePagodaRight;
                else if (jpcode == "FivePagodaLeft")
                    booktype = FTBookType.FivePagodaLeft;
                else if (jpcode == "FullTreeRight")
                    booktype = FTBookType.FullTreeRight;
                else if (jpcode == "FullTreeCenter")
                    booktype = FTBookType.FullTreeCenter;
                else if (jpcode == "SushiPhotoDetailRight")
                    booktype = FTBookType.SushiPhotoDetailRight;
                else if (jpcode == "SushiDetailRankAtPeopleRowRight")
                    booktype = FTBookType.SushiDetailRankAtPeopleRowRight;
                else if (jpcode == "SushiDetailWithBranchNameAtRankRight")
                    booktype = FTBookType.SushiDetailWithBranchNameAtRankRight;
                else if (jpcode == "LineChartMergeLiebiaoDetailLeft")
                    booktype = FTBookType.LineChartMergeLiebiaoDetailLeft;
                else if (jpcode == "LineChartMergeLBDetail2Left")
                    booktype = FTBookType.LineChartMergeLBDetail2Left;
                else if (jpcode == "HangingLineChartMerge_JiangxiXiaoShiLeft")
                    booktype = FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft;
                else if (jpcode == "LineChartMergeLBTubiaoDetailLeft")
                    booktype = FTBookType.LineChartMergeLBTubiaoDetailLeft;
                else if (jpcode == "PagodaChartAndSushiDetailClassic2Right")
                    booktype = FTBookType.PagodaChartAndSushiDetailClassic2Right;
                // `config` is a field, so the object built here is the one later handed to the
                // tree, the layout manager and the preview. The volume number comes from the
                // `_VolNumber` field rather than from a parameter.
                config = new FTConfig(sSpouse, sDrawPageNum, sDrawBackWord, sDrawPageCode, sPDFOption, sDCNum, FivePeriod, isBranch, isA4, isGill, this._VolNumber, booktype);
                // The three section names are trimmed text from the page and may be empty strings.
                config.DomainSetting.FTPeriodName = txtFTPeriodName.Text.Trim();
                config.DomainSetting.FTDiagramName = txtFTDiagramName.Text.Trim();
                config.DomainSetting.FTDetailName = txtFTDetailName.Text.Trim();

                // The boxes hold percentages, so "25" becomes 0.25. Non-numeric text makes
                // `float.Parse` throw `FormatException`, which the catch block shows as a message.
                config.FrameSetting.A4BookMark.BookTemp.HeightPercent = float.Parse(txtBookTemp.Text.Trim()) / 100.0f;
                config.FrameSetting.A4BookMark.BookBranchName.HeightPercent = float.Parse(txtBookBranchName.Text.Trim()) / 100.0f;
                config.FrameSetting.A4BookMark.BookJuan.HeightPercent = float.Parse(txtBookJuan.Text.Trim()) / 100.0f;
                config.FrameSetting.A4BookMark.BookName.HeightPercent = float.Parse(txtBookName.Text.Trim()) / 100.0f;

                // The same four text boxes feed the A3 middle bookmark, so the A4 and A3 bookmarks
                // always get identical height percentages.
                config.FrameSetting.A3MiddleBookMark.BookTemp.HeightPercent = float.Parse(txtBookTemp.Text.Trim()) / 100.0f;
                config.FrameSetting.A3MiddleBookMark.BookBranchName.HeightPercent = float.Parse(txtBookBranchName.Text.Trim()) / 100.0f;
                config.FrameSetting.A3MiddleBookMark.BookJuan.HeightPercent = float.Parse(txtBookJuan.Text.Trim()) / 100.0f;
                config.FrameSetting.A3MiddleBookMark.BookName.HeightPercent = float.Parse(txtBookName.Text.Trim()) / 100.0f;
                // Any selection past the first turns on the A3 background image, which is read
                // from the relative path "Image/zhongfeng4.png". If that file is missing, the
                // exception lands in the catch block.
                if (cbzhongfeng.SelectedIndex > 0)
                {
                    config.FrameSetting.A3MiddleBookMark.DrawBackgroundImage = true;
                    string imgpath = "Image/zhongfeng4.png";
                    System.IO.FileStream fs = System.IO.File.OpenRead(imgpath); //OpenRead
                    int filelength = 0;
                    filelength = (int)fs.Length; //获得文件长度 
                    Byte[] image = new Byte[filelength]; //建立一个字节数组 
                    fs.Read(image, 0, filelength); //按字节流读取
                    // The image is decoded from an in-memory copy of the bytes rather than from
                    // the file stream, so the file can be closed on the next line while the image
                    // stays usable.
                    System.Drawing.Image result = System.Drawing.Image.FromStream(new System.IO.MemoryStream(image));
                    fs.Close();
                    config.FrameSetting.A3MiddleBookMark.BackgroundImage = result;
                }
                // Each margin value is multiplied by 2.83. For example, "10" becomes 28.3 and "0"
                // stays 0.
                config.PaperSetting.LeftMargin = float.Parse(txtLeftMargin.Text.Trim()) * 2.83f;
                config.PaperSetting.RightMargin = float.Parse(txtRightMargin.Text.Trim()) * 2.83f;
                config.PaperSetting.TopMargin = float.Parse(txtTopMargin.Text.Trim()) * 2.83f;
                config.PaperSetting.BottomMargin = float.Parse(txtBottomMargin.Text.Trim()) * 2.83f;



                // The first entry of the `txtDrawRoot` list turns root drawing on, and any other
                // entry turns it off.
                config.ViewSetting.PagodaViewSetting.DrawRoot = (txtDrawRoot.SelectedIndex == 0) ? true : false;
                // This pattern repeats for every font below. `GetFont` gets the trimmed family and
                // size text plus a style, and the style is Regular only when the third box reads
                // exactly "正常". Any other text, including an empty box, gives Bold.
                config.ViewSetting.PagodaViewSetting.PeopleTextFont = this.GetFont(txtPagodaPeopleTextFont.Text.Trim(), txtPagodaPeopleTextFont1.Text.Trim(), (txtPagodaPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.PeopleTextColor = this.GetColor(txtPagodaPeopleTextColor.Text);

                config.ViewSetting.PagodaViewSetting.TreeTitleTextFont = this.GetFont(txtPagodaTreeTitleTextFont.Text.Trim(), txtPagodaTreeTitleTextFont1.Text.Trim(), (txtPagodaTreeTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.TreeTextColor = this.GetColor(txtPagodaTreeTextColor.Text);
                config.ViewSetting.PagodaViewSetting.SpouseTextFont = this.GetFont(txtPagodaSpouseTextFont.Text.Trim(), txtPagodaSpouseTextFont1.Text.Trim(), (txtPagodaSpouseTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.SpouseTextColor = this.GetColor(txtPagodaSpouseTextColor.Text);
                config.ViewSetting.PagodaViewSetting.CJCJTextFont = this.GetFont(txtPagodaCJCJTextFont.Text.Trim(), txtPagodaCJCJTextFont1.Text.Trim(), (txtPagodaCJCJTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.CJCJTextColor = this.GetColor(txtPagodaCJCJTextColor.Text);
                config.ViewSetting.PagodaViewSetting.BranchTextFont = this.GetFont(txtPagodaBranchTextFont.Text.Trim(), txtPagodaBranchTextFont1.Text.Trim(), (txtPagodaBranchTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.BranchTextColor = this.GetColor(txtPagodaBranchTextColor.Text);
                config.ViewSetting.PagodaViewSetting.AtPageFont = this.GetFont(txtPagodaAtPageFont.Text.Trim(), txtPagodaAtPageFont1.Text.Trim(), (txtPagodaAtPageFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.RankTextFont = this.GetFont(txtPagodaRankTextFont.Text.Trim(), txtPagodaRankTextFont1.Text.Trim(), (txtPagodaRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.PagodaViewSetting.RankTextColor = this.GetColor(txtPagodaRankTextColor.Text);


                // The hanging-line settings use their own set of controls, apart from the pagoda
                // ones, so the two layouts can be styled differently.
                config.ViewSetting.HanglingLineViewSetting.PeopleTextFont = this.GetFont(txtHanglingLinePeopleTextFont.Text.Trim(), txtHanglingLinePeopleTextFont1.Text.Trim(), (txtHanglingLinePeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.HanglingLineViewSetting.PeopleTextColor = this.GetColor(txtHanglingLinePeopleTextColor.Text);

                config.ViewSetting.HanglingLineViewSetting.TreeTitleTextFont = this.GetFont(txtHanglingLineTreeTitleTextFont.Text.Trim(), txtHanglingLineTreeTitleTextFont1.Text.Trim(), (txtHanglingLineTreeTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.HanglingLineViewSetting.TreeTextColor = this.GetColor(txtHanglingLineTreeTitleTextColor.Text);
                config.ViewSetting.HanglingLineViewSetting.TitleFont = this.GetFont(txtHanglingLineTitleTextFont.Text.Trim(), txtHanglingLineTitleTextFont1.Text.Trim(), (txtHanglingLineTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.HanglingLineViewSetting.TitleColor = this.GetColor(txtHanglingLineTitleTextColor.Text);
                config.ViewSetting.HanglingLineViewSetting.CJCJTextFont = this.GetFont(txtHanglingLineCJCJTextFont.Text.Trim(), txtHanglingLineCJCJTextFont1.Text.Trim(), (txtHanglingLineCJCJTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.HanglingLineViewSetting.CJCJTextColor = this.GetColor(txtHanglingLineCJCJTextColor.Text);
                config.ViewSetting.DetailViewSetting.OushiDiaoPaiTextFont = this.GetFont(txtOuShiDiaoPaiTextFont.Text.Trim(), txtOuShiDiaoPaiTextFont1.Text.Trim(), (txtOuShiDiaoPaiTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                // Selection index 0 starts a new page for each rank, and every other index does
                // not.
                if (txtOushiNewPageForeachRank.SelectedIndex == 0)
                    config.ViewSetting.DetailViewSetting.OushiNewPageForeachRank = true;
                else
                    config.ViewSetting.DetailViewSetting.OushiNewPageForeachRank = false;
                // Spouse details are the reverse of the rank switch: index 0 turns them off, and
                // every other index turns them on.
                if (txtOushiSpouse.SelectedIndex == 0)
                    config.ViewSetting.DetailViewSetting.OushiDrawSpouseDetail = false;
                else
                    config.ViewSetting.DetailViewSetting.OushiDrawSpouseDetail = true;
                config.ViewSetting.DetailViewSetting.OushiSpouseDetailTextFont = this.GetFont(txtOushiSpouseTextFont.Text.Trim(), txtOushiSpouseTextFont1.Text.Trim(), (txtOushiSpouseTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.OushiPeopleTextFont = this.GetFont(txtOushiPeopleTextFont.Text.Trim(), txtOushiPeopleTextFont1.Text.Trim(), (txtOushiPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.OushiPeopleTextColor = this.GetColor(txtOushiPeopleTextColor.Text);
                config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont = this.GetFont(txtOushiPeopleDetailTextFont.Text.Trim(), txtOushiPeopleDetailTextFont1.Text.Trim(), (txtOushiPeopleDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.OushiPeopleDetailTextColor = this.GetColor(txtOushiPeopleDetailTextColor.Text);

                // The branch font is a `System.Drawing.Font` chosen by list index rather than by
                // text. Index 1 is STZhongsong, index 2 is KaiTi, and index 0 or any other index
                // is SimHei.
                System.Drawing.Font OushiBranchFont;
                string OushiBranchFamilyname = "SimHei";
                if (txtOushiBranchDetailTextFont.SelectedIndex == 1)
                    OushiBranchFamilyname = "STZhongsong";
                else if (txtOushiBranchDetailTextFont.SelectedIndex == 2)
                    OushiBranchFamilyname = "KaiTi";
                // The size box is parsed directly, so text such as "12.5" gives a 12.5 em font.
                // Text that is not a number throws `FormatException` before any font is created.
                float OushiBranchEmsize = float.Parse(txtOushiBranchDetailTextFont1.Text.Trim());
                // Only style index 1 gives Bold. Every other index uses the two-argument
                // constructor, which gives the regular style.
                if (txtOushiBranchDetailTextFont2.SelectedIndex == 1)
                    OushiBranchFont = new System.Drawing.Font(OushiBranchFamilyname, OushiBranchEmsize, System.Drawing.FontStyle.Bold);
                else
                    OushiBranchFont = new System.Drawing.Font(OushiBranchFamilyname, OushiBranchEmsize);



                config.ViewSetting.DetailViewSetting.OushiBranchTextFont = OushiBranchFont;
                config.ViewSetting.DetailViewSetting.OushiBranchTextColor = this.GetColor(txtOushiBranchDetailTextColor.Text);
                config.ViewSetting.DetailViewSetting.OushiRankTextFont = this.GetFont(txtOushiRankTextFont.Text.Trim(), txtOushiRankTextFont1.Text.Trim(), (txtOushiRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                // This follows the same inverted rule as the Oushi spouse switch: index 0 hides
                // spouse details in the Sushi layout.
                if (txtSushiSpouse.SelectedIndex == 0)
                    config.ViewSetting.DetailViewSetting.SushiDrawSpouseDetail = false;
                else
                    config.ViewSetting.DetailViewSetting.SushiDrawSpouseDetail = true;
                config.ViewSetting.DetailViewSetting.SushiDiaoPaiTextFont = this.GetFont(txtSuShiDiaoPaiTextFont.Text.Trim(), txtSuShiDiaoPaiTextFont1.Text.Trim(), (txtSuShiDiaoPaiTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.SushiPeopleTextFont = this.GetFont(txtSushiPeopleTextFont.Text.Trim(), txtSushiPeopleTextFont1.Text.Trim(), (txtSushiPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.SushiPeopleTextColor = this.GetColor(txtSushiPeopleTextColor.Text);
                config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont = this.GetFont(txtSushiPeopleDetailTextFont.Text.Trim(), txtSushiPeopleDetailTextFont1.Text.Trim(), (txtSushiPeopleDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.SushiPeopleDetailTextColor = this.GetColor(txtSushiPeopleDetailTextColor.Text);
                config.ViewSetting.DetailViewSetting.SushiTitleTextFont = this.GetFont(txtSushiTitleTextFont.Text.Trim(), txtSushiTitleTextFont1.Text.Trim(), (txtSushiTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.SushiTitleTextColor = this.GetColor(txtSushiTitleTextColor.Text);
                config.ViewSetting.DetailViewSetting.SushiRankTextFont = this.GetFont(txtSushiRankTextFont.Text.Trim(), txtSushiRankTextFont1.Text.Trim(), (txtSushiRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                // The LB fonts and colours are filled in for every export, whichever book type was
                // picked.
                config.ViewSetting.DetailViewSetting.LBPeroidTextFont = this.GetFont(txtLBPeroidTextFont.Text.Trim(), txtLBPeroidTextFont1.Text.Trim(), (txtLBPeroidTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.LBPeroidTextColor = this.GetColor(txtLBPeroidTextColor.Text);
                config.ViewSetting.DetailViewSetting.LBPeopleTextFont = this.GetFont(txtLBPeopleTextFont.Text.Trim(), txtLBPeopleTextFont1.Text.Trim(), (txtLBPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.LBPeopleTextColor = this.GetColor(txtLBPeopleTextColor.Text);
                config.ViewSetting.DetailViewSetting.LBDetailTextFont = this.GetFont(txtLBDetailTextFont.Text.Trim(), txtLBDetailTextFont1.Text.Trim(), (txtLBDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.LBDetailTextColor = this.GetColor(txtLBDetailTextColor.Text);
                config.ViewSetting.DetailViewSetting.LBPeopleDetailTextFont = this.GetFont(txtLBPeopleDetailTextFont.Text.Trim(), txtLBPeopleDetailTextFont1.Text.Trim(), (txtLBPeopleDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.LBPeopleDetailTextColor = this.GetColor(txtLBPeopleDetailTextColor.Text);
                config.ViewSetting.DetailViewSetting.LBRankTextFont = this.GetFont(txtLBRankTextFont.Text.Trim(), txtLBRankTextFont1.Text.Trim(), (txtLBRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));
                config.ViewSetting.DetailViewSetting.LBTBChildDetailTextFont = this.GetFont(txtLBTBChildDetailTextFont.Text.Trim(), txtLBTBChildDetailTextFont1.Text.Trim(), (txtLBTBChildDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold));

                if (config == null)
                {
                    loading.Close();
                    System.Windows.MessageBox.Show("发生错误");
                }
                // `OrderInfo` tells the preview which genealogy is being exported and how much of
                // it has already been paid for.
                var orderInfo = new OrderInfo();
                var ipAddress = GetIp();
                orderInfo.childrennum = GenerationNum;
                orderInfo.ClientIp = ipAddress;
                orderInfo.FirstPersonSID = genealogyID;
                // Drops the last five characters of the SID to get the genealogy ID. For example,
                // "ABCDE12345" becomes "ABCDE". An SID shorter than five characters throws and is
                // reported by the catch block.
                orderInfo.GenealogyID = genealogyID.Substring(0, genealogyID.Length - 5);
                orderInfo.rootnum = 0;
                orderInfo.Uid = _parentWin._USER.uid;
                // `_MaleNum` is set to "10" right before it is parsed, so `PersonNum` is 10 on
                // every call.
                _MaleNum = "10";
                orderInfo.PersonNum = int.Parse(_MaleNum);
                // Asks the payment endpoint for the paid page and person counts of this genealogy.
                string url = _connStr + "/api/Payment/GetGenealogyPayedInfo?genealogyId=" + orderInfo.GenealogyID;
                string response = HttpClientHelper.GetResponse(url);
                JObject obj = (JObject)JsonConvert.DeserializeObject(response);
                // The two paid counts are copied only when `Result` is "0". Otherwise they keep
                // whatever default `OrderInfo` gives them.
                if (obj["Result"].ToString().Trim().Equals("0"))
                {
                    orderInfo.payedPageNum = obj["Data"]["payedPageNum"].ToString().Trim();
                    orderInfo.payedPersonNum = obj["Data"]["payedPersonNum"].ToString().Trim();
                }
                // The order information has to be attached before `BuildTree` and
                // `BuildLayoutManager` receive `config`.
                config.orderInfo = orderInfo;


                // The tree is built from the config and then filled with the full or partial
                // detail and the first summary row. That row may carry the rewritten ancestor
                // name.
                Tree _tree = FTFactory.BuildTree(config);
                _tree.GenerateData(ancestry, summary.Data.ds[0]);
                if (_tree != null)
                {
                    loading.Close();
                    // The layout manager is built from the same config and the filled tree, so
                    // both agree on the book type and paper settings.
                    ILayoutManager printManager = FTFactory.BuildLayoutManager(config, _tree);
                    // The preview gets the version string from `ReadConfig` and a reference back
                    // to this page as its `IPayForm`.
                    var priviewForm = new PreviewForm(printManager, ReadConfig.getVersion());
                    priviewForm.PayForm = this;
                    // `ShowDialog` is modal, so `LoadData` and `MakePdf(false, "", null)` run only
                    // after the preview window has closed.
                    priviewForm.ShowDialog();
                    priviewForm.LoadData();
                    priviewForm.MakePdf(false, "", null);
                }
            }
            catch (Exception ex)
            {
                // Every failure above ends here, including network, parse, file and layout errors.
                // The message goes to the user, and the full exception text with its stack goes to
                // the log.
                loading.Close();
                System.Windows.MessageBox.Show(ex.Message);
                FamilyTree.Model.LogUtil.WriteLog(ex.ToString());
            }
        }

        /// <summary>
        /// Fires on every mouse move over the list. If the parent's genealogy table exists but has
        /// no rows, it prompts the user to go back to entering people. A null table skips the check
        /// entirely.
        /// </summary>
        private void listMain_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_parentWin.GenealogyTalble != null)
            {
                if (_parentWin.GenealogyTalble.Rows.Count == 0)
                {
                    // Since the handler runs on each move, choosing Cancel does not stop the
                    // prompt: it appears again on the next mouse movement while the table is still
                    // empty.
                    var r = System.Windows.MessageBox.Show("温馨提示：您尚未录入家谱人员信息，请返回主页【壹-家谱人员录入】录入家谱人员信息，您是否返回主页？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    // OK shows the parent window and its three images, hides this page and turns
                    // the parent's menu buttons back on.
                    if (r == MessageBoxResult.OK)
                    {
                        _parentWin.Visibility = System.Windows.Visibility.Visible;
                        this.Visibility = System.Windows.Visibility.Hidden;
                        _parentWin.imglr.Visibility = System.Windows.Visibility.Visible;
                        _parentWin.imgpb.Visibility = System.Windows.Visibility.Visible;
                        _parentWin.image.Visibility = System.Windows.Visibility.Visible;
                        _parentWin.SetButoonMenu(true);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the settings popup only after a detail layout has been chosen. Otherwise it shows
        /// an error and changes nothing.
        /// </summary>
        private void btnGjSelTypet_Click(object sender, RoutedEventArgs e)
        {
            string jpcode = txtStyleCode.Text.ToString();
            // The check is on `txtDetailType`, while `jpcode` comes from `txtStyleCode`. An empty
            // detail type blocks the popup even if a style code is present.
            if (txtDetailType.Text == "")
            {
                System.Windows.MessageBox.Show("请先选择版式", "提示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                // Disabling `mainGrid` while the popup is open keeps the user from changing the
                // main page until the popup re-enables it.
                popSelInfo.IsOpen = true;
                mainGrid.IsEnabled = false;
                TabGeneralData.Visibility = System.Windows.Visibility.Visible;
                tabControl.Visibility = System.Windows.Visibility.Visible;
                TabShiXiTu.Visibility = System.Windows.Visibility.Visible;
                TabGeneralShiXiTu.Visibility = System.Windows.Visibility.Visible;
                tabTongYong.Visibility = System.Windows.Visibility.Visible;
                tabControl.SelectedIndex = 0;
                // The four line-chart layouts force the page-size list back to its first entry
                // each time the popup opens.
                if (jpcode == "LineChartMergeLiebiaoDetailLeft" || jpcode == "LineChartMergeLBDetail2Left" || jpcode == "LineChartMergeLBTubiaoDetailLeft" || jpcode == "HangingLineChartMerge_JiangxiXiaoShiLeft")
                {
                    txtPageSize.SelectedIndex = 0;
                }
            }
        }
    }
}
