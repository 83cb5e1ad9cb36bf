/*
 * SetConfig builds the FTConfig that drives a family-tree PDF export, reading its values from this
 * page's combo boxes and text boxes. When isDieJiShi is false, several choices (branch sort order,
 * PDF option, start page, root page and, for ten-generation layouts, the book style) come from the
 * Note1–Note5 columns of the _genealogyBranch row at exportIndex instead of the controls. The
 * style-code string is mapped to an FTBookType, the FTConfig is constructed, and its domain names,
 * bookmark heights, fonts, colours, margins and optional background image are then filled in. The
 * method writes the shared _pdfstartpage field and reads _VolNumber. Any exception is shown,
 * logged and turned into a null return, so callers must handle null.
 */
using PdfSharp.Drawing;
using AncestryExporter.Configration;
using System;
using System.Drawing;
using System.IO;
using FTConfig = AncestryExporter.Configration.FTConfig;
using MessageBox = System.Windows.MessageBox;
namespace FamilyTree
{
    /// <summary>
    /// PagJPXXDCGZ.xaml 的交互逻辑
    /// </summary>
    public partial class PagJPXXDCGZ : System.Windows.Controls.Page, AncestryExporter.UI.IPayForm
    {
                /// <summary>
        /// 获取导出设置参数
        /// </summary>
        /// <returns></returns>
        private FTConfig SetConfig()
        {
            try
            {
                int _SpouseDataIndex = txtSpouse.SelectedIndex;
                int _backwordpageindex = txtDrawBackWord.SelectedIndex;
                int _drawpagecodeindex = txtDrawPageCode.SelectedIndex;
                int _drawpagenumindex = txtDrawPageNum.SelectedIndex;
                bool _drawpageattstart = false;
                int _showgillindex = txtShowGill.SelectedIndex;
                // Gill drawing is on only for the second item (index 1); index 0, or -1 when
                // nothing is selected, leaves it off.
                bool _drawgill = _showgillindex == 1;
                //获取导出类型
                string _exporttype = txtStyleCode.Text;

                // Starts at 0 so the value is defined in both branches below; the branch path maps
                // every unrecognised Note1 text to 2.
                int _MultipleBranchOrderType = 0;
                if (isDieJiShi)
                {
                    _MultipleBranchOrderType = txtSortOrder.SelectedIndex;     //出现多支名时的排序方式
                }
                else
                {
                    var Note1 = _genealogyBranch[exportIndex]["Note1"].ToString(); _MultipleBranchOrderType = Note1 == "五世清" ? 0 : (Note1 == "一支清" ? 1 : 2);//出现多支名时的排序方式，五世清0，一支清1，其余2
                }

                int _pdfoption = 0;     //0谱引文件 1世系图,2世系传 
                if (isDieJiShi)
                {
                    _pdfoption = txtPDFOption.SelectedIndex;
                }
                else
                {
                    // Any Note2 text other than the two listed names, including an empty one,
                    // leaves the option at 0.
                    var Note2 = _genealogyBranch[exportIndex]["Note2"].ToString(); _pdfoption = Note2 == "世系图" ? 1 : (Note2 == "世系传" ? 2 : 0);
                }




                // SelectedIndex is passed on unchecked, so with no selection the constructor
                // receives -1.
                int _pagesizeindex = txtPageSize.SelectedIndex;     //获取页面大小              

                // _pdfstartpage is a field, not a local. In the branch path it is overwritten only
                // by a positive Note4 number; otherwise the value from an earlier call stays.
                if (!isDieJiShi)
                {
                    int _db= 0;
                    // TryParse leaves _db at 0 when Note4 is not an integer. For example, "12"
                    // sets the start page to 12, while "abc", "0" or "-3" leave it unchanged.
                    Int32.TryParse( _genealogyBranch[exportIndex]["Note4"].ToString(),out _db);
                    if (_db > 0)
                        _pdfstartpage = _db;    //获取起页码
                }else            
                    _pdfstartpage = Convert.ToInt32(1);    //获取起页码

                bool _drawroot = true;     //获取是否绘制根
                if (isDieJiShi)
                {
                    // The first combo item (index 0) means "draw the root"; any other index,
                    // including -1, turns it off.
                    _drawroot = txtDrawRoot.SelectedIndex == 0 ? true : false;     //获取是否绘制根
                }
                else
                {
                    // Only the exact text "1" in Note5 suppresses the root page; every other
                    // value, including empty, keeps it.
                    var Note5 = _genealogyBranch[exportIndex]["Note5"].ToString(); _drawroot = Note5 == "1" ? false : true;//绘制根页
                }
                // Stays true unless the person-marker text matches the string below exactly.
                bool _solidpeoplecircle = true;



                // This is an exact string comparison, so any other text, including an empty one,
                // leaves _solidpeoplecircle true.
                if (txtManDian.Text.ToString() == "实心圆") _solidpeoplecircle = false;

                // This default is what reaches the FTConfig when _exporttype matches none of the
                // names in the chain below.
                FTBookType theType = FTBookType.PagodaChartAndOushiDetailRight;
                if (!isDieJiShi)
                {
                    // In the branch path, Note3 can replace the style code typed in txtStyleCode
                    // with one of the two ten-generation layouts. Any other Note3 value keeps the
                    // typed code.
                    if (_genealogyBranch[exportIndex]["Note3"].ToString() == "十代图右开") _exporttype = "TenPagodaRight";
                    else if (_genealogyBranch[exportIndex]["Note3"].ToString() == "十代图左开") _exporttype = "TenPagodaLeft";
                }
                // The comparisons are exact and case-sensitive, and the first match wins. For
                // example, "FullTreeCenter" selects FullTreeCenter, while "fulltreecenter" or a
                // trailing space falls through to the default above.
                if (_exporttype == "PagodaChartAndOushiDetailRight") theType = FTBookType.PagodaChartAndOushiDetailRight ;
                else if (_exporttype == "PagodaChartAndOushiDetailLeft") theType = FTBookType.PagodaChartAndOushiDetailLeft;
                else if (_exporttype == "PagodaChartAndSushiDetailRight") theType =  FTBookType.PagodaChartAndSushiDetailRight ;
                else if (_exporttype == "PagodaChartAndSushiDetailLeft")  theType =FTBookType.PagodaChartAndSushiDetailLeft ;
                else if (_exporttype == "OushiDetailRight") theType = FTBookType.OushiDetailRight ;
                else if (_exporttype == "OushiDetailLeft")theType =  FTBookType.OushiDetailLeft ;
                else if (_exporttype == "TenPagodaRight") theType =  FTBookType.TenPagodaRight ;
                else if (_exporttype == "TenPagodaLeft") theType =  FTBookType.TenPagodaLeft ;
                else if (_exporttype == "FivePagodaRight")  theType =FTBookType.FivePagodaRight ;
                else if (_exporttype == "FivePagodaLeft")  theType = FTBookType.FivePagodaLeft ;
                else if (_exporttype == "FullTreeRight") theType =  FTBookType.FullTreeRight ;
                else if (_exporttype == "FullTreeCenter")  theType = FTBookType.FullTreeCenter ;
                else if (_exporttype == "DieJiShiList")  theType =FTBookType.DieJiShiList ;
                else if (_exporttype == "SushiPhotoDetailRight") theType = FTBookType.SushiPhotoDetailRight ;
                else if (_exporttype == "SushiDetailRankAtPeopleRowRight") theType =  FTBookType.SushiDetailRankAtPeopleRowRight ;
                else if (_exporttype == "SushiDetailRankAtPeopleRowLeft")  theType = FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowLeft ;
                else if (_exporttype == "SushiDetailWithBranchNameAtRankRight")  theType =FTBookType.SushiDetailWithBranchNameAtRankRight ;
                else if (_exporttype == "LineChartMergeLiebiaoDetailLeft") theType =  FTBookType.LineChartMergeLiebiaoDetailLeft ;
                else if (_exporttype == "LineChartMergeLBDetail2Left")  theType = FTBookType.LineChartMergeLBDetail2Left ;
                else if (_exporttype == "LineChartMergeLBTubiaoDetailLeft")  theType = FTBookType.LineChartMergeLBTubiaoDetailLeft ;
                else if (_exporttype == "HangingLineChartMerge_JiangxiXiaoShiLeft") theType =  FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft ;
                else if (_exporttype == "PagodaChartAndSushiDetailClassic2Right")  theType =FTBookType.PagodaChartAndSushiDetailClassic2Right ;

                // The argument order must match the FTConfig constructor. _drawpageattstart is
                // always false here, and _pdfstartpage carries whatever the start-page logic above
                // left in the field.
                FTConfig configration = new FTConfig(_SpouseDataIndex, _drawpagenumindex, _backwordpageindex, _drawpagecodeindex, _pdfoption, _pdfstartpage, _drawpageattstart, _MultipleBranchOrderType, _pagesizeindex, _drawgill, _VolNumber, theType);//传递数据，继续操作
                configration.DomainSetting.FTPeriodName = txtFTPeriodName.Text.Trim();
                configration.DomainSetting.FTDiagramName = txtFTDiagramName.Text.Trim();
                configration.DomainSetting.FTDetailName = txtFTDetailName.Text.Trim();

                // The text boxes hold whole percentages, so "35" becomes 0.35. float.Parse uses
                // the current culture and throws on empty or non-numeric text; the catch then
                // turns that into a null result.
                configration.FrameSetting.A4BookMark.BookTemp.HeightPercent = (float.Parse(txtBookTemp.Text.Trim())) / 100F;
                configration.FrameSetting.A4BookMark.BookBranchName.HeightPercent = (float.Parse(txtBookBranchName.Text.Trim())) / 100F;
                configration.FrameSetting.A4BookMark.BookJuan.HeightPercent = (float.Parse(txtBookJuan.Text.Trim())) / 100F;
                configration.FrameSetting.A4BookMark.BookName.HeightPercent = (float.Parse(txtBookName.Text.Trim())) / 100F;

                // The A3 middle bookmark reuses the same four text boxes, so both bookmark layouts
                // always get identical height percentages.
                configration.FrameSetting.A3MiddleBookMark.BookTemp.HeightPercent = (float.Parse(txtBookTemp.Text.Trim())) / 100F;
                configration.FrameSetting.A3MiddleBookMark.BookBranchName.HeightPercent = (float.Parse(txtBookBranchName.Text.Trim())) / 100F;
                configration.FrameSetting.A3MiddleBookMark.BookJuan.HeightPercent = (float.Parse(txtBookJuan.Text.Trim())) / 100F;
                configration.FrameSetting.A3MiddleBookMark.BookName.HeightPercent = (float.Parse(txtBookName.Text.Trim())) / 100F;


                // Only the font-name text is read from the form here; the sizes and bold style for
                // the four A3 bookmark labels are fixed in the calls below.
                string _fantistring = txtfanti.Text.Trim();
                // Sizes are passed to GetFont as strings, matching how the size text boxes are
                // passed elsewhere in this method.
                configration.FrameSetting.A3MiddleBookMark.BookName.MarkTextFont = GetFont(_fantistring, "28", XFontStyle.Bold);
                configration.FrameSetting.A3MiddleBookMark.BookJuan.MarkTextFont = GetFont(_fantistring, "24", XFontStyle.Bold);
                configration.FrameSetting.A3MiddleBookMark.BookBranchName.MarkTextFont = GetFont(_fantistring, "18", XFontStyle.Bold);
                configration.FrameSetting.A3MiddleBookMark.BookTemp.MarkTextFont = GetFont(_fantistring, "24", XFontStyle.Bold);




                bool _drawthedao = false;
                // Index 1 enables the flag; index 0 or no selection leaves it false.
                if (txtDrawJiuWu.SelectedIndex == 1)
                {
                    _drawthedao = true;
                }
                configration.ViewSetting.PagodaViewSetting.JiuWu= _drawthedao ;

                configration.ShowWord = true;

                // Index 0 means no background image. Indices 1–4 choose one of four image files,
                // and any higher index keeps the default path, which is the same file as index 1.
                if(cbzhongfeng.SelectedIndex>0)
                {
                    configration.FrameSetting.A3MiddleBookMark.DrawBackgroundImage = true;
                    // The paths are relative, so File.OpenRead resolves them against the process's
                    // current directory. A missing file throws and ends in the catch with a null
                    // result.
                    string _path = $@"Image/zhongfeng4.png";
                    if (cbzhongfeng.SelectedIndex == 1) _path = $@"Image/zhongfeng4.png";
                    if (cbzhongfeng.SelectedIndex == 2) _path = $@"Image/zhongfeng6.png";
                    if (cbzhongfeng.SelectedIndex == 3) _path = $@"Image/zhongfeng42.png";
                    if (cbzhongfeng.SelectedIndex == 4) _path = $@"Image/zhongfeng62.png";

                    // The file is copied into a byte array and decoded from a MemoryStream, so the
                    // image no longer depends on the file once fileStream is closed. The
                    // MemoryStream is left open because a GDI+ Image built from a stream needs
                    // that stream for as long as the image is used.
                    FileStream fileStream = File.OpenRead(_path);
                    int filelength = 0;
                    filelength = (int)fileStream.Length;
                    Byte[] image = new Byte[filelength];
                    fileStream.Read(image, 0, filelength);
                    System.Drawing.Image result = System.Drawing.Image.FromStream(new MemoryStream(image));
                    fileStream.Close();
                    
                    configration.FrameSetting.A3MiddleBookMark.BackgroundImage = result;
                    // When a background image is drawn, the bookmark border is switched off.
                    configration.FrameSetting.A3MiddleBookMark.DrawBorder = false;
                }
                else
                {
                    configration.FrameSetting.A3MiddleBookMark.DrawBackgroundImage = false;
                }
                // One millimetre is about 2.83 points (72 / 25.4 ≈ 2.835), so a 20 mm margin
                // becomes 56.6 points. Each margin goes through float.Parse with the same failure
                // path as the height fields.
                configration.PaperSetting.LeftMargin = float.Parse(txtLeftMargin.Text.Trim()) * 2.83F;//本软件单位为point,前台输入单位为毫米
                configration.PaperSetting.RightMargin = float.Parse(txtRightMargin.Text.Trim()) * 2.83F;
                configration.PaperSetting.TopMargin = float.Parse(txtTopMargin.Text.Trim()) * 2.83F;
                configration.PaperSetting.BottomMargin = float.Parse(txtBottomMargin.Text.Trim()) * 2.83F;

                configration.ViewSetting.PagodaViewSetting.DrawRoot = _drawroot;
                configration.ViewSetting.PagodaViewSetting.SolidPeopleCircle = _solidpeoplecircle;
                // Each GetFont call in this block reads three controls: the font name, the size
                // text, and a style text. The style is Regular only when that text is exactly
                // "正常"; any other text, including empty, gives Bold.
                configration.ViewSetting.PagodaViewSetting.PeopleTextFont = GetFont(txtPagodaPeopleTextFont.Text.Trim(),txtPagodaPeopleTextFont1.Text.Trim(),txtPagodaPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular:XFontStyle.Bold);
                // GetColor receives the raw control text without Trim, unlike the font arguments.
                configration.ViewSetting.PagodaViewSetting.PeopleTextColor = GetColor(this.txtPagodaPeopleTextColor.Text);
                configration.ViewSetting.PagodaViewSetting.TreeTitleTextFont = GetFont(txtPagodaTreeTitleTextFont.Text.Trim(), txtPagodaTreeTitleTextFont1.Text.Trim(), txtPagodaTreeTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.PagodaViewSetting.TreeTextColor = GetColor(this.txtPagodaTreeTextColor.Text);
                configration.ViewSetting.PagodaViewSetting.SpouseTextFont = GetFont(txtPagodaSpouseTextFont.Text.Trim(), txtPagodaSpouseTextFont1.Text.Trim(), txtPagodaSpouseTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.PagodaViewSetting.SpouseTextColor = GetColor(this.txtPagodaSpouseTextColor.Text);
                configration.ViewSetting.PagodaViewSetting.CJCJTextFont = GetFont(txtPagodaCJCJTextFont.Text.Trim(), txtPagodaCJCJTextFont1.Text.Trim(), txtPagodaCJCJTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.PagodaViewSetting.CJCJTextColor = GetColor(this.txtPagodaCJCJTextColor.Text);
                configration.ViewSetting.PagodaViewSetting.BranchTextFont = GetFont(txtPagodaBranchTextFont.Text.Trim(), txtPagodaBranchTextFont1.Text.Trim(), txtPagodaBranchTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.PagodaViewSetting.BranchTextColor = GetColor(this.txtPagodaBranchTextColor.Text);
                configration.ViewSetting.PagodaViewSetting.AtPageFont = GetFont(txtPagodaAtPageFont.Text.Trim(), txtPagodaAtPageFont1.Text.Trim(), txtPagodaAtPageFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.PagodaViewSetting.RankTextFont = GetFont(txtPagodaRankTextFont.Text.Trim(), txtPagodaRankTextFont1.Text.Trim(), txtPagodaRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.PagodaViewSetting.RankTextColor = GetColor(this.txtPagodaRankTextColor.Text);

                configration.ViewSetting.HanglingLineViewSetting.PeopleTextFont = GetFont(txtHanglingLinePeopleTextFont.Text.Trim(), txtHanglingLinePeopleTextFont1.Text.Trim(), txtHanglingLinePeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.HanglingLineViewSetting.PeopleTextColor = GetColor(this.txtHanglingLinePeopleTextColor.Text);
                configration.ViewSetting.HanglingLineViewSetting.TreeTitleTextFont = GetFont(txtHanglingLineTreeTitleTextFont.Text.Trim(), txtHanglingLineTreeTitleTextFont1.Text.Trim(), txtHanglingLineTreeTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                // TreeTextColor is taken from the tree-title colour box,
                // txtHanglingLineTreeTitleTextColor.
                configration.ViewSetting.HanglingLineViewSetting.TreeTextColor = GetColor(this.txtHanglingLineTreeTitleTextColor.Text);

                configration.ViewSetting.HanglingLineViewSetting.TitleFont = GetFont(txtHanglingLineTitleTextFont.Text.Trim(), txtHanglingLineTitleTextFont1.Text.Trim(), txtHanglingLineTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.HanglingLineViewSetting.TitleColor = GetColor(this.txtHanglingLineTitleTextColor.Text);

                configration.ViewSetting.HanglingLineViewSetting.CJCJTextFont = GetFont(txtHanglingLineCJCJTextFont.Text.Trim(), txtHanglingLineCJCJTextFont1.Text.Trim(), txtHanglingLineCJCJTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.HanglingLineViewSetting.CJCJTextColor = GetColor(this.txtHanglingLineCJCJTextColor.Text);


                // From here on the detail settings follow the same font/colour pattern. A few
                // booleans come from combo indices, and their meaning differs from setting to
                // setting.
                configration.ViewSetting.DetailViewSetting.OushiDiaoPaiTextFont = GetFont(txtOuShiDiaoPaiTextFont.Text.Trim(), txtOuShiDiaoPaiTextFont1.Text.Trim(), txtOuShiDiaoPaiTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                // Index 0 turns on a new page per rank; any other index, or -1, turns it off.
                if (this.txtOushiNewPageForeachRank.SelectedIndex == 0) configration.ViewSetting.DetailViewSetting.OushiNewPageForeachRank = true;
                else configration.ViewSetting.DetailViewSetting.OushiNewPageForeachRank = false;

                // Here the mapping is the other way round: index 0 hides spouse detail and any
                // other index shows it.
                if (this.txtOushiSpouse.SelectedIndex == 0) configration.ViewSetting.DetailViewSetting.OushiDrawSpouseDetail = false;
                else configration.ViewSetting.DetailViewSetting.OushiDrawSpouseDetail = true;




                configration.ViewSetting.DetailViewSetting.OushiSpouseDetailTextFont = GetFont(txtOushiSpouseTextFont.Text.Trim(), txtOushiSpouseTextFont1.Text.Trim(), txtOushiSpouseTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);



                configration.ViewSetting.DetailViewSetting.OushiPeopleTextFont = GetFont(txtOushiPeopleTextFont.Text.Trim(), txtOushiPeopleTextFont1.Text.Trim(), txtOushiPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.OushiPeopleTextColor = GetColor(this.txtOushiPeopleTextColor.Text);

                configration.ViewSetting.DetailViewSetting.OushiPeopleDetailTextFont = GetFont(txtOushiPeopleDetailTextFont.Text.Trim(), txtOushiPeopleDetailTextFont1.Text.Trim(), txtOushiPeopleDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.OushiPeopleDetailTextColor = GetColor(this.txtOushiPeopleDetailTextColor.Text);
                // Unlike the other fonts, the branch font is a System.Drawing.Font chosen by combo
                // index. Index 1 gives STZhongsong, index 2 gives KaiTi, and anything else gives
                // SimHei.
                string _fonttype = "SimHei";
                if (txtOushiBranchDetailTextFont.SelectedIndex == 1) _fonttype = "STZhongsong";
                else if (txtOushiBranchDetailTextFont.SelectedIndex == 2) _fonttype = "KaiTi";
                // The size is a float in points, the unit used by the Font(string, float)
                // constructors below; empty or non-numeric text throws and leads to a null result.
                float _fontsize = float.Parse(txtOushiBranchDetailTextFont1.Text.Trim());
                Font _newFont;
                // Bold here depends on SelectedIndex == 1, not on the "正常" text test used by
                // GetFont.
                if (txtOushiBranchDetailTextFont2.SelectedIndex == 1) _newFont = new Font(_fonttype, _fontsize, FontStyle.Bold);
                else _newFont = new Font(_fonttype, _fontsize);
                configration.ViewSetting.DetailViewSetting.OushiBranchTextFont = _newFont;
                configration.ViewSetting.DetailViewSetting.OushiBranchTextColor = GetColor(this.txtOushiBranchDetailTextColor.Text);
                configration.ViewSetting.DetailViewSetting.OushiRankTextFont = GetFont(txtOushiRankTextFont.Text.Trim(), txtOushiRankTextFont1.Text.Trim(), txtOushiRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);

                // Same mapping as the Oushi spouse setting: index 0 means spouse detail is not
                // drawn.
                if (this.txtSushiSpouse.SelectedIndex == 0) configration.ViewSetting.DetailViewSetting.SushiDrawSpouseDetail = false;
                else configration.ViewSetting.DetailViewSetting.SushiDrawSpouseDetail = true;
                configration.ViewSetting.DetailViewSetting.SushiDiaoPaiTextFont = GetFont(txtSuShiDiaoPaiTextFont.Text.Trim(), txtSuShiDiaoPaiTextFont1.Text.Trim(), txtSuShiDiaoPaiTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.SushiPeopleTextFont = GetFont(txtSushiPeopleTextFont.Text.Trim(), txtSushiPeopleTextFont1.Text.Trim(), txtSushiPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.SushiPeopleTextColor = GetColor(this.txtSushiPeopleTextColor.Text);
                configration.ViewSetting.DetailViewSetting.SushiPeopleDetailTextFont = GetFont(txtSushiPeopleDetailTextFont.Text.Trim(), txtSushiPeopleDetailTextFont1.Text.Trim(), txtSushiPeopleDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.SushiPeopleDetailTextColor = GetColor(this.txtSushiPeopleDetailTextColor.Text);
                configration.ViewSetting.DetailViewSetting.SushiTitleTextFont = GetFont(txtSushiTitleTextFont.Text.Trim(), txtSushiTitleTextFont1.Text.Trim(), txtSushiTitleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.SushiTitleTextColor = GetColor(this.txtSushiTitleTextColor.Text);
                configration.ViewSetting.DetailViewSetting.SushiRankTextFont = GetFont(txtSushiRankTextFont.Text.Trim(), txtSushiRankTextFont1.Text.Trim(), txtSushiRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                // Parsed as typed, with no unit conversion, unlike the margins.
                configration.ViewSetting.DetailViewSetting.topSpaceForDetailDescriptor = float.Parse(txtTopSpace.Text.Trim());
                // Reset to false first, so only index 1 turns it on; index 0 or no selection
                // leaves it false.
                configration.ViewSetting.DetailViewSetting.OnlyShowParentForFirstChildOnTitle = false;
                if (txtShowFatherName.SelectedIndex == 1)
                {
                    configration.ViewSetting.DetailViewSetting.OnlyShowParentForFirstChildOnTitle = true;
                }
                // The LB settings use the same three-control GetFont pattern and a GetColor on raw
                // text. The LB rank and child-detail fonts set no colour.
                configration.ViewSetting.DetailViewSetting.LBPeroidTextFont = GetFont(txtLBPeroidTextFont.Text.Trim(), txtLBPeroidTextFont1.Text.Trim(), txtLBPeroidTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.LBPeroidTextColor = GetColor(this.txtLBPeroidTextColor.Text);

                configration.ViewSetting.DetailViewSetting.LBPeopleTextFont = GetFont(txtLBPeopleTextFont.Text.Trim(), txtLBPeopleTextFont1.Text.Trim(), txtLBPeopleTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.LBPeopleTextColor = GetColor(this.txtLBPeopleTextColor.Text);


                configration.ViewSetting.DetailViewSetting.LBDetailTextFont = GetFont(txtLBDetailTextFont.Text.Trim(), txtLBDetailTextFont1.Text.Trim(), txtLBDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.LBDetailTextColor = GetColor(this.txtLBDetailTextColor.Text);


                configration.ViewSetting.DetailViewSetting.LBPeopleDetailTextFont = GetFont(txtLBPeopleDetailTextFont.Text.Trim(), txtLBPeopleDetailTextFont1.Text.Trim(), txtLBPeopleDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.LBPeopleDetailTextColor = GetColor(this.txtLBPeopleDetailTextColor.Text);
                configration.ViewSetting.DetailViewSetting.LBRankTextFont = GetFont(txtLBRankTextFont.Text.Trim(), txtLBRankTextFont1.Text.Trim(), txtLBRankTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                configration.ViewSetting.DetailViewSetting.LBTBChildDetailTextFont = GetFont(txtLBTBChildDetailTextFont.Text.Trim(), txtLBTBChildDetailTextFont1.Text.Trim(), txtLBTBChildDetailTextFont2.Text.Trim().Equals("正常") ? XFontStyle.Regular : XFontStyle.Bold);
                if(configration==null)
                {
                    MessageBox.Show("提示：导出版式样式参数获取失败，配置好参数后保存重新导出！");
                }
                // On success the fully populated FTConfig is returned to the caller, which drives
                // the export.
                return configration;
            }
            catch (Exception e)
            {
                // Every failure in this method, such as a parse error, a missing image file or an
                // invalid Note column, ends here. The user sees only the message, the full
                // exception text goes to the log, and the caller receives null.
                MessageBox.Show(e.Message);
                Model.LogUtil.WriteLog(e.ToString());
                return null;
            }
            
        }

    }
}
