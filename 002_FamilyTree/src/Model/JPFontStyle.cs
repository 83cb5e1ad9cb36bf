/*
 * Holds one set of layout and font settings as a plain data object: a name and code, page and
 * margin values, and for each chart style a group of font and color strings. Each property reads
 * and writes its own private field with no check or conversion, so whatever a caller stores comes
 * back unchanged. A field that is never set stays null, or 0 for plain int. Nothing in the class
 * ties properties together, so any link between a font string and its color is left to the code
 * that fills and reads the object.
 */
namespace FamilyTree.Model
{
	//字体信息
	public class JPFontStyle
	{
        #region Model
		/// <summary>
		/// _id backs Id; as a plain int it reads 0 until set, so a fresh instance cannot be told
		/// apart from one whose Id was set to 0.
		/// </summary>
		private int _id;
		/// <summary>
		/// _genealogyid is a string while _genealogyoutid below is an int; they are separate
		/// fields, and setting one does not change the other.
		/// </summary>
		private string _genealogyid;
        /// <summary>
        /// Backs GenealogyOutId, whose property is declared near the end of the class rather than
        /// beside the other identifier properties; as a non-nullable int an unset value reads as 0.
        /// </summary>
        private int _genealogyoutid;
		private string _stylecode;
		private string _stylename;
		/// <summary>
		/// _genealogytype, _detailtype, _ckbfz and _cbxfive are int? rather than int, so each can
		/// hold null to mean no value, unlike _id, _genealogyoutid and _pagodadrawroot, which start
		/// at 0.
		/// </summary>
		private int? _genealogytype;
		private int? _detailtype;
		/// <summary>
		/// Sort order, generation number and the page fields below are kept as strings; no parsing
		/// happens here, so a value such as "12" or "abc" is stored and returned exactly as given.
		/// </summary>
		private string _sortorder;
		private int? _ckbfz;
		private int? _cbxfive;
		private string _generationnum;
		private string _dcsid;
		private string _spouse;
		private string _drawbackword;
		private string _showgill;
		private string _drawpagenum;
		private string _pagesize;
		private string _drawpagecode;
		private string _dcnum;
		private string _ftperiodname;
		private string _ftdiagramname;
		private string _ftdetailname;
		private string _bookname;
		private string _bookjuan;
		private string _bookbranchname;
		private string _booktemp;
		private string _zfbackgroundimage;
		/// <summary>
		/// The four margin fields are strings with no unit or range attached in this class; none is
		/// given a starting value, so a caller that needs numbers must handle null before parsing.
		/// </summary>
		private string _leftmargin;
		private string _rightmargin;
		private string _topmargin;
		private string _bottommargin;
		/// <summary>
		/// _pagodadrawroot is an int, while _drawroot at the end of this list is a string; the two
		/// are independent, and writing one leaves the other as it was.
		/// </summary>
		private int _pagodadrawroot;
		/// <summary>
		/// From here the fields come in groups named by a style prefix (pagoda, hanglingline,
		/// oushi, sushi, lb) and a text part; most groups have a base font, a 1 and a 2 variant and
		/// a color, all plain strings with no format enforced here.
		/// </summary>
		private string _pagodapeopletextfont;
		private string _pagodapeopletextfont1;
		private string _pagodapeopletextfont2;
		private string _pagodapeopletextcolor;
		private string _pagodaspousetextfont;
		private string _pagodaspousetextfont1;
		private string _pagodaspousetextfont2;
		private string _pagodaspousetextcolor;
		private string _pagodacjcjtextfont;
		private string _pagodacjcjtextfont1;
		private string _pagodacjcjtextfont2;
		private string _pagodacjcjtextcolor;
		private string _pagodaatpagefont;
		private string _pagodaatpagefont1;
		private string _pagodaatpagefont2;
		private string _pagodatreetitletextfont;
		private string _pagodatreetitletextfont1;
		private string _pagodatreetitletextfont2;
		private string _pagodatreetextcolor;
		private string _pagodabranchtextfont;
		private string _pagodabranchtextfont1;
		private string _pagodabranchtextfont2;
		private string _pagodabranchtextcolor;
		private string _pagodaranktextfont;
		private string _pagodaranktextfont1;
		private string _pagodaranktextfont2;
		private string _pagodaranktextcolor;
		private string _hanglinglinepeopletextfont;
		private string _hanglinglinepeopletextfont1;
		private string _hanglinglinepeopletextfont2;
		private string _hanglinglinepeopletextcolor;
		private string _hanglinglinecjcjtextfont;
		private string _hanglinglinecjcjtextfont1;
		private string _hanglinglinecjcjtextfont2;
		private string _hanglinglinecjcjtextcolor;
		private string _hanglinglinetitletextfont;
		private string _hanglinglinetitletextfont1;
		private string _hanglinglinetitletextfont2;
		private string _hanglinglinetitletextcolor;
		private string _hanglinglinetreetitletextfont;
		private string _hanglinglinetreetitletextfont1;
		private string _hanglinglinetreetitletextfont2;
		private string _hanglinglinetreetitletextcolor;
		/// <summary>
		/// The _oushidiaopai group has three font fields and no color field; the oushi spouse,
		/// oushi rank, sushi rank, sushi diaopai, lb rank and lb tbchilddetail groups below are
		/// built the same way.
		/// </summary>
		private string _oushidiaopaitextfont;
		private string _oushidiaopaitextfont1;
		private string _oushidiaopaitextfont2;
		private string _oushipeopletextfont;
		private string _oushipeopletextfont1;
		private string _oushipeopletextfont2;
		private string _oushipeopletextcolor;
		private string _oushipeopledetailtextfont;
		private string _oushipeopledetailtextfont1;
		private string _oushipeopledetailtextfont2;
		private string _oushipeopledetailtextcolor;
		/// <summary>
		/// _oushinewpageforeachrank and _oushispouseshow, like _sushispouseshow later, are strings
		/// rather than booleans; the class restricts them to no set of values, so their meaning
		/// comes only from the code that reads them.
		/// </summary>
		private string _oushinewpageforeachrank;
		private string _oushispouseshow;
		private string _oushispousetextfont;
		private string _oushispousetextfont1;
		private string _oushispousetextfont2;
		private string _oushibranchdetailtextfont;
		private string _oushibranchdetailtextfont1;
		private string _oushibranchdetailtextfont2;
		private string _oushibranchdetailtextcolor;
		private string _oushiranktextfont;
		private string _oushiranktextfont1;
		private string _oushiranktextfont2;
		private string _sushipeopletextfont;
		private string _sushipeopletextfont1;
		private string _sushipeopletextfont2;
		private string _sushipeopletextcolor;
		private string _sushipeopledetailtextfont;
		private string _sushipeopledetailtextfont1;
		private string _sushipeopledetailtextfont2;
		private string _sushipeopledetailtextcolor;
		private string _sushititletextfont;
		private string _sushititletextfont1;
		private string _sushititletextfont2;
		private string _sushititletextcolor;
		private string _sushiranktextfont;
		private string _sushiranktextfont1;
		private string _sushiranktextfont2;
		private string _sushispouseshow;
		private string _sushidiaopaitextfont;
		private string _sushidiaopaitextfont1;
		private string _sushidiaopaitextfont2;
		private string _lbpeopletextfont;
		private string _lbpeopletextfont1;
		private string _lbpeopletextfont2;
		private string _lbpeopletextcolor;
		private string _lbperoidtextfont;
		private string _lbperoidtextfont1;
		private string _lbperoidtextfont2;
		private string _lbperoidtextcolor;
		private string _lbdetailtextfont;
		private string _lbdetailtextfont1;
		private string _lbdetailtextfont2;
		private string _lbdetailtextcolor;
		private string _lbranktextfont;
		private string _lbranktextfont1;
		private string _lbranktextfont2;
		private string _lbpeopledetailtextfont;
		private string _lbpeopledetailtextfont1;
		private string _lbpeopledetailtextfont2;
		private string _lbpeopledetailtextcolor;
		private string _lbtbchilddetailtextfont;
		private string _lbtbchilddetailtextfont1;
		private string _lbtbchilddetailtextfont2;
		/// <summary>
		/// _drawroot is the last field in this list, and its property DrawRoot is the last member
		/// of the class, after the auto-properties and PDFOption.
		/// </summary>
		private string _drawroot;
		/// <summary>
		/// Every hand-written property from here to LBTBChildDetailTextFont2 has its setter before
		/// its getter and only copies the value in or out of its field, so there is no change
		/// notification, trimming or null check.
		/// </summary>
		public int Id
		{
			set { _id = value; }
			get { return _id; }
		}
		/// <summary>
		/// GenealogyId is typed string while GenealogyOutId is int, so the two cannot be compared
		/// without a conversion.
		/// </summary>
		public string GenealogyId
		{
			set { _genealogyid = value; }
			get { return _genealogyid; }
		}
		/// <summary>
		/// StyleCode and StyleName are separate strings; nothing here keeps them in step, so
		/// changing one leaves the other unchanged.
		/// </summary>
		public string StyleCode
		{
			set { _stylecode = value; }
			get { return _stylecode; }
		}
		public string StyleName
		{
			set { _stylename = value; }
			get { return _stylename; }
		}
		/// <summary>
		/// GenealogyType returns null until it is set, so a reader must test HasValue or use ??
		/// before treating it as a number.
		/// </summary>
		public int? GenealogyType
		{
			set { _genealogytype = value; }
			get { return _genealogytype; }
		}
		public int? DetailType
		{
			set { _detailtype = value; }
			get { return _detailtype; }
		}
		public string SortOrder
		{
			set { _sortorder = value; }
			get { return _sortorder; }
		}
		/// <summary>
		/// ckbFZ and cbxFive are int? properties with lowercase leading letters, unlike the rest;
		/// code that refers to them must use this exact casing.
		/// </summary>
		public int? ckbFZ
		{
			set { _ckbfz = value; }
			get { return _ckbfz; }
		}
		public int? cbxFive
		{
			set { _cbxfive = value; }
			get { return _cbxfive; }
		}
		/// <summary>
		/// GenerationNum is a string, so comparing two values orders them as text: "10" sorts
		/// before "9" unless the reader parses them first.
		/// </summary>
		public string GenerationNum
		{
			set { _generationnum = value; }
			get { return _generationnum; }
		}
		/// <summary>
		/// DCSID and DCNum are both strings stored as given; this class attaches no format to
		/// either and no relation between them.
		/// </summary>
		public string DCSID
		{
			set { _dcsid = value; }
			get { return _dcsid; }
		}
		public string Spouse
		{
			set { _spouse = value; }
			get { return _spouse; }
		}
		public string DrawBackWord
		{
			set { _drawbackword = value; }
			get { return _drawbackword; }
		}
		public string ShowGill
		{
			set { _showgill = value; }
			get { return _showgill; }
		}
		public string DrawPageNum
		{
			set { _drawpagenum = value; }
			get { return _drawpagenum; }
		}
		/// <summary>
		/// PageSize holds whatever string is stored; nothing here checks it against a list of
		/// sizes.
		/// </summary>
		public string PageSize
		{
			set { _pagesize = value; }
			get { return _pagesize; }
		}
		public string DrawPageCode
		{
			set { _drawpagecode = value; }
			get { return _drawpagecode; }
		}
		public string DCNum
		{
			set { _dcnum = value; }
			get { return _dcnum; }
		}
		/// <summary>
		/// FTPeriodName, FTDiagramName and FTDetailName are three independent name strings, each
		/// null until set.
		/// </summary>
		public string FTPeriodName
		{
			set { _ftperiodname = value; }
			get { return _ftperiodname; }
		}
		public string FTDiagramName
		{
			set { _ftdiagramname = value; }
			get { return _ftdiagramname; }
		}
		public string FTDetailName
		{
			set { _ftdetailname = value; }
			get { return _ftdetailname; }
		}
		/// <summary>
		/// BookName, BookJuan, BookBranchName and BookTemp are plain strings with no starting
		/// value, so readers building text from them should allow for null.
		/// </summary>
		public string BookName
		{
			set { _bookname = value; }
			get { return _bookname; }
		}
		public string BookJuan
		{
			set { _bookjuan = value; }
			get { return _bookjuan; }
		}
		public string BookBranchName
		{
			set { _bookbranchname = value; }
			get { return _bookbranchname; }
		}
		public string BookTemp
		{
			set { _booktemp = value; }
			get { return _booktemp; }
		}
		/// <summary>
		/// ZFBackgroundImage is a string; the class does not check that it names an existing file
		/// or image.
		/// </summary>
		public string ZFBackgroundImage
		{
			set { _zfbackgroundimage = value; }
			get { return _zfbackgroundimage; }
		}
		/// <summary>
		/// LeftMargin and the other three margins return null on a fresh instance; for example,
		/// double.Parse(LeftMargin) on an unset object throws ArgumentNullException, so callers
		/// should test for null first.
		/// </summary>
		public string LeftMargin
		{
			set { _leftmargin = value; }
			get { return _leftmargin; }
		}
		public string RightMargin
		{
			set { _rightmargin = value; }
			get { return _rightmargin; }
		}
		public string TopMargin
		{
			set { _topmargin = value; }
			get { return _topmargin; }
		}
		public string BottomMargin
		{
			set { _bottommargin = value; }
			get { return _bottommargin; }
		}
		/// <summary>
		/// PagodaDrawRoot is int and DrawRoot is string; both exist and are set separately, so a
		/// reader should use the one its chart code expects.
		/// </summary>
		public int PagodaDrawRoot
		{
			set { _pagodadrawroot = value; }
			get { return _pagodadrawroot; }
		}
		/// <summary>
		/// Each text setting comes as TextFont, TextFont1 and TextFont2; the class stores them as
		/// three independent strings and does not derive one from another.
		/// </summary>
		public string PagodaPeopleTextFont
		{
			set { _pagodapeopletextfont = value; }
			get { return _pagodapeopletextfont; }
		}
		public string PagodaPeopleTextFont1
		{
			set { _pagodapeopletextfont1 = value; }
			get { return _pagodapeopletextfont1; }
		}
		public string PagodaPeopleTextFont2
		{
			set { _pagodapeopletextfont2 = value; }
			get { return _pagodapeopletextfont2; }
		}
		public string PagodaPeopleTextColor
		{
			set { _pagodapeopletextcolor = value; }
			get { return _pagodapeopletextcolor; }
		}
		public string PagodaSpouseTextFont
		{
			set { _pagodaspousetextfont = value; }
			get { return _pagodaspousetextfont; }
		}
		public string PagodaSpouseTextFont1
		{
			set { _pagodaspousetextfont1 = value; }
			get { return _pagodaspousetextfont1; }
		}
		public string PagodaSpouseTextFont2
		{
			set { _pagodaspousetextfont2 = value; }
			get { return _pagodaspousetextfont2; }
		}
		public string PagodaSpouseTextColor
		{
			set { _pagodaspousetextcolor = value; }
			get { return _pagodaspousetextcolor; }
		}
		public string PagodaCJCJTextFont
		{
			set { _pagodacjcjtextfont = value; }
			get { return _pagodacjcjtextfont; }
		}
		public string PagodaCJCJTextFont1
		{
			set { _pagodacjcjtextfont1 = value; }
			get { return _pagodacjcjtextfont1; }
		}
		public string PagodaCJCJTextFont2
		{
			set { _pagodacjcjtextfont2 = value; }
			get { return _pagodacjcjtextfont2; }
		}
		public string PagodaCJCJTextColor
		{
			set { _pagodacjcjtextcolor = value; }
			get { return _pagodacjcjtextcolor; }
		}
		public string PagodaAtPageFont
		{
			set { _pagodaatpagefont = value; }
			get { return _pagodaatpagefont; }
		}
		public string PagodaAtPageFont1
		{
			set { _pagodaatpagefont1 = value; }
			get { return _pagodaatpagefont1; }
		}
		public string PagodaAtPageFont2
		{
			set { _pagodaatpagefont2 = value; }
			get { return _pagodaatpagefont2; }
		}
		public string PagodaTreeTitleTextFont
		{
			set { _pagodatreetitletextfont = value; }
			get { return _pagodatreetitletextfont; }
		}
		public string PagodaTreeTitleTextFont1
		{
			set { _pagodatreetitletextfont1 = value; }
			get { return _pagodatreetitletextfont1; }
		}
		public string PagodaTreeTitleTextFont2
		{
			set { _pagodatreetitletextfont2 = value; }
			get { return _pagodatreetitletextfont2; }
		}
		/// <summary>
		/// The color for the pagoda tree title group is named PagodaTreeTextColor, without "Title",
		/// so code looking for it by name must use this spelling.
		/// </summary>
		public string PagodaTreeTextColor
		{
			set { _pagodatreetextcolor = value; }
			get { return _pagodatreetextcolor; }
		}
		public string PagodaBranchTextFont
		{
			set { _pagodabranchtextfont = value; }
			get { return _pagodabranchtextfont; }
		}
		public string PagodaBranchTextFont1
		{
			set { _pagodabranchtextfont1 = value; }
			get { return _pagodabranchtextfont1; }
		}
		public string PagodaBranchTextFont2
		{
			set { _pagodabranchtextfont2 = value; }
			get { return _pagodabranchtextfont2; }
		}
		public string PagodaBranchTextColor
		{
			set { _pagodabranchtextcolor = value; }
			get { return _pagodabranchtextcolor; }
		}
		public string PagodaRankTextFont
		{
			set { _pagodaranktextfont = value; }
			get { return _pagodaranktextfont; }
		}
		public string PagodaRankTextFont1
		{
			set { _pagodaranktextfont1 = value; }
			get { return _pagodaranktextfont1; }
		}
		public string PagodaRankTextFont2
		{
			set { _pagodaranktextfont2 = value; }
			get { return _pagodaranktextfont2; }
		}
		public string PagodaRankTextColor
		{
			set { _pagodaranktextcolor = value; }
			get { return _pagodaranktextcolor; }
		}
		/// <summary>
		/// The HanglingLine groups keep the same base, 1, 2 and color layout as the pagoda groups,
		/// and their tree title group has its own HanglingLineTreeTitleTextColor.
		/// </summary>
		public string HanglingLinePeopleTextFont
		{
			set { _hanglinglinepeopletextfont = value; }
			get { return _hanglinglinepeopletextfont; }
		}
		public string HanglingLinePeopleTextFont1
		{
			set { _hanglinglinepeopletextfont1 = value; }
			get { return _hanglinglinepeopletextfont1; }
		}
		public string HanglingLinePeopleTextFont2
		{
			set { _hanglinglinepeopletextfont2 = value; }
			get { return _hanglinglinepeopletextfont2; }
		}
		public string HanglingLinePeopleTextColor
		{
			set { _hanglinglinepeopletextcolor = value; }
			get { return _hanglinglinepeopletextcolor; }
		}
		public string HanglingLineCJCJTextFont
		{
			set { _hanglinglinecjcjtextfont = value; }
			get { return _hanglinglinecjcjtextfont; }
		}
		public string HanglingLineCJCJTextFont1
		{
			set { _hanglinglinecjcjtextfont1 = value; }
			get { return _hanglinglinecjcjtextfont1; }
		}
		public string HanglingLineCJCJTextFont2
		{
			set { _hanglinglinecjcjtextfont2 = value; }
			get { return _hanglinglinecjcjtextfont2; }
		}
		public string HanglingLineCJCJTextColor
		{
			set { _hanglinglinecjcjtextcolor = value; }
			get { return _hanglinglinecjcjtextcolor; }
		}
		public string HanglingLineTitleTextFont
		{
			set { _hanglinglinetitletextfont = value; }
			get { return _hanglinglinetitletextfont; }
		}
		public string HanglingLineTitleTextFont1
		{
			set { _hanglinglinetitletextfont1 = value; }
			get { return _hanglinglinetitletextfont1; }
		}
		public string HanglingLineTitleTextFont2
		{
			set { _hanglinglinetitletextfont2 = value; }
			get { return _hanglinglinetitletextfont2; }
		}
		public string HanglingLineTitleTextColor
		{
			set { _hanglinglinetitletextcolor = value; }
			get { return _hanglinglinetitletextcolor; }
		}
		public string HanglingLineTreeTitleTextFont
		{
			set { _hanglinglinetreetitletextfont = value; }
			get { return _hanglinglinetreetitletextfont; }
		}
		public string HanglingLineTreeTitleTextFont1
		{
			set { _hanglinglinetreetitletextfont1 = value; }
			get { return _hanglinglinetreetitletextfont1; }
		}
		public string HanglingLineTreeTitleTextFont2
		{
			set { _hanglinglinetreetitletextfont2 = value; }
			get { return _hanglinglinetreetitletextfont2; }
		}
		public string HanglingLineTreeTitleTextColor
		{
			set { _hanglinglinetreetitletextcolor = value; }
			get { return _hanglinglinetreetitletextcolor; }
		}
		public string OushiDiaoPaiTextFont
		{
			set { _oushidiaopaitextfont = value; }
			get { return _oushidiaopaitextfont; }
		}
		public string OushiDiaoPaiTextFont1
		{
			set { _oushidiaopaitextfont1 = value; }
			get { return _oushidiaopaitextfont1; }
		}
		public string OushiDiaoPaiTextFont2
		{
			set { _oushidiaopaitextfont2 = value; }
			get { return _oushidiaopaitextfont2; }
		}
		public string OushiPeopleTextFont
		{
			set { _oushipeopletextfont = value; }
			get { return _oushipeopletextfont; }
		}
		public string OushiPeopleTextFont1
		{
			set { _oushipeopletextfont1 = value; }
			get { return _oushipeopletextfont1; }
		}
		public string OushiPeopleTextFont2
		{
			set { _oushipeopletextfont2 = value; }
			get { return _oushipeopletextfont2; }
		}
		public string OushiPeopleTextColor
		{
			set { _oushipeopletextcolor = value; }
			get { return _oushipeopletextcolor; }
		}
		public string OushiPeopleDetailTextFont
		{
			set { _oushipeopledetailtextfont = value; }
			get { return _oushipeopledetailtextfont; }
		}
		public string OushiPeopleDetailTextFont1
		{
			set { _oushipeopledetailtextfont1 = value; }
			get { return _oushipeopledetailtextfont1; }
		}
		public string OushiPeopleDetailTextFont2
		{
			set { _oushipeopledetailtextfont2 = value; }
			get { return _oushipeopledetailtextfont2; }
		}
		public string OushiPeopleDetailTextColor
		{
			set { _oushipeopledetailtextcolor = value; }
			get { return _oushipeopledetailtextcolor; }
		}
		/// <summary>
		/// OushiNewPageForeachRank is a string, so a reader has to decide how to turn it into a yes
		/// or no; the class gives it no default.
		/// </summary>
		public string OushiNewPageForeachRank
		{
			set { _oushinewpageforeachrank = value; }
			get { return _oushinewpageforeachrank; }
		}
		/// <summary>
		/// OushiSpouseShow is separate from SushiSpouseShow; setting the spouse display for one
		/// style does not affect the other.
		/// </summary>
		public string OushiSpouseShow
		{
			set { _oushispouseshow = value; }
			get { return _oushispouseshow; }
		}
		public string OushiSpouseTextFont
		{
			set { _oushispousetextfont = value; }
			get { return _oushispousetextfont; }
		}
		public string OushiSpouseTextFont1
		{
			set { _oushispousetextfont1 = value; }
			get { return _oushispousetextfont1; }
		}
		public string OushiSpouseTextFont2
		{
			set { _oushispousetextfont2 = value; }
			get { return _oushispousetextfont2; }
		}
		public string OushiBranchDetailTextFont
		{
			set { _oushibranchdetailtextfont = value; }
			get { return _oushibranchdetailtextfont; }
		}
		public string OushiBranchDetailTextFont1
		{
			set { _oushibranchdetailtextfont1 = value; }
			get { return _oushibranchdetailtextfont1; }
		}
		public string OushiBranchDetailTextFont2
		{
			set { _oushibranchdetailtextfont2 = value; }
			get { return _oushibranchdetailtextfont2; }
		}
		public string OushiBranchDetailTextColor
		{
			set { _oushibranchdetailtextcolor = value; }
			get { return _oushibranchdetailtextcolor; }
		}
		public string OushiRankTextFont
		{
			set { _oushiranktextfont = value; }
			get { return _oushiranktextfont; }
		}
		public string OushiRankTextFont1
		{
			set { _oushiranktextfont1 = value; }
			get { return _oushiranktextfont1; }
		}
		public string OushiRankTextFont2
		{
			set { _oushiranktextfont2 = value; }
			get { return _oushiranktextfont2; }
		}
		/// <summary>
		/// The Sushi groups mirror the Oushi ones in shape but are separate properties, so changing
		/// an Oushi font does not change the matching Sushi font.
		/// </summary>
		public string SushiPeopleTextFont
		{
			set { _sushipeopletextfont = value; }
			get { return _sushipeopletextfont; }
		}
		public string SushiPeopleTextFont1
		{
			set { _sushipeopletextfont1 = value; }
			get { return _sushipeopletextfont1; }
		}
		public string SushiPeopleTextFont2
		{
			set { _sushipeopletextfont2 = value; }
			get { return _sushipeopletextfont2; }
		}
		public string SushiPeopleTextColor
		{
			set { _sushipeopletextcolor = value; }
			get { return _sushipeopletextcolor; }
		}
		public string SushiPeopleDetailTextFont
		{
			set { _sushipeopledetailtextfont = value; }
			get { return _sushipeopledetailtextfont; }
		}
		public string SushiPeopleDetailTextFont1
		{
			set { _sushipeopledetailtextfont1 = value; }
			get { return _sushipeopledetailtextfont1; }
		}
		public string SushiPeopleDetailTextFont2
		{
			set { _sushipeopledetailtextfont2 = value; }
			get { return _sushipeopledetailtextfont2; }
		}
		public string SushiPeopleDetailTextColor
		{
			set { _sushipeopledetailtextcolor = value; }
			get { return _sushipeopledetailtextcolor; }
		}
		public string SushiTitleTextFont
		{
			set { _sushititletextfont = value; }
			get { return _sushititletextfont; }
		}
		public string SushiTitleTextFont1
		{
			set { _sushititletextfont1 = value; }
			get { return _sushititletextfont1; }
		}
		public string SushiTitleTextFont2
		{
			set { _sushititletextfont2 = value; }
			get { return _sushititletextfont2; }
		}
		public string SushiTitleTextColor
		{
			set { _sushititletextcolor = value; }
			get { return _sushititletextcolor; }
		}
		public string SushiRankTextFont
		{
			set { _sushiranktextfont = value; }
			get { return _sushiranktextfont; }
		}
		public string SushiRankTextFont1
		{
			set { _sushiranktextfont1 = value; }
			get { return _sushiranktextfont1; }
		}
		public string SushiRankTextFont2
		{
			set { _sushiranktextfont2 = value; }
			get { return _sushiranktextfont2; }
		}
		public string SushiSpouseShow
		{
			set { _sushispouseshow = value; }
			get { return _sushispouseshow; }
		}
		public string SushiDiaoPaiTextFont
		{
			set { _sushidiaopaitextfont = value; }
			get { return _sushidiaopaitextfont; }
		}
		public string SushiDiaoPaiTextFont1
		{
			set { _sushidiaopaitextfont1 = value; }
			get { return _sushidiaopaitextfont1; }
		}
		public string SushiDiaoPaiTextFont2
		{
			set { _sushidiaopaitextfont2 = value; }
			get { return _sushidiaopaitextfont2; }
		}
		/// <summary>
		/// The LB groups follow the same four-part layout, except LBRankTextFont and
		/// LBTBChildDetailTextFont, which have no color property.
		/// </summary>
		public string LBPeopleTextFont
		{
			set { _lbpeopletextfont = value; }
			get { return _lbpeopletextfont; }
		}
		public string LBPeopleTextFont1
		{
			set { _lbpeopletextfont1 = value; }
			get { return _lbpeopletextfont1; }
		}
		public string LBPeopleTextFont2
		{
			set { _lbpeopletextfont2 = value; }
			get { return _lbpeopletextfont2; }
		}
		public string LBPeopleTextColor
		{
			set { _lbpeopletextcolor = value; }
			get { return _lbpeopletextcolor; }
		}
		/// <summary>
		/// The LBPeroid properties keep the spelling "Peroid", so a search for the usual spelling
		/// will not find LBPeroidTextFont, its 1 and 2 variants or LBPeroidTextColor.
		/// </summary>
		public string LBPeroidTextFont
		{
			set { _lbperoidtextfont = value; }
			get { return _lbperoidtextfont; }
		}
		public string LBPeroidTextFont1
		{
			set { _lbperoidtextfont1 = value; }
			get { return _lbperoidtextfont1; }
		}
		public string LBPeroidTextFont2
		{
			set { _lbperoidtextfont2 = value; }
			get { return _lbperoidtextfont2; }
		}
		public string LBPeroidTextColor
		{
			set { _lbperoidtextcolor = value; }
			get { return _lbperoidtextcolor; }
		}
		public string LBDetailTextFont
		{
			set { _lbdetailtextfont = value; }
			get { return _lbdetailtextfont; }
		}
		public string LBDetailTextFont1
		{
			set { _lbdetailtextfont1 = value; }
			get { return _lbdetailtextfont1; }
		}
		public string LBDetailTextFont2
		{
			set { _lbdetailtextfont2 = value; }
			get { return _lbdetailtextfont2; }
		}
		public string LBDetailTextColor
		{
			set { _lbdetailtextcolor = value; }
			get { return _lbdetailtextcolor; }
		}
		public string LBRankTextFont
		{
			set { _lbranktextfont = value; }
			get { return _lbranktextfont; }
		}
		public string LBRankTextFont1
		{
			set { _lbranktextfont1 = value; }
			get { return _lbranktextfont1; }
		}
		public string LBRankTextFont2
		{
			set { _lbranktextfont2 = value; }
			get { return _lbranktextfont2; }
		}
		public string LBPeopleDetailTextFont
		{
			set { _lbpeopledetailtextfont = value; }
			get { return _lbpeopledetailtextfont; }
		}
		public string LBPeopleDetailTextFont1
		{
			set { _lbpeopledetailtextfont1 = value; }
			get { return _lbpeopledetailtextfont1; }
		}
		public string LBPeopleDetailTextFont2
		{
			set { _lbpeopledetailtextfont2 = value; }
			get { return _lbpeopledetailtextfont2; }
		}
		public string LBPeopleDetailTextColor
		{
			set { _lbpeopledetailtextcolor = value; }
			get { return _lbpeopledetailtextcolor; }
		}
		/// <summary>
		/// LBTBChildDetailTextFont, Font1 and Font2 close the hand-written text properties; this
		/// group has no color property.
		/// </summary>
		public string LBTBChildDetailTextFont
		{
			set { _lbtbchilddetailtextfont = value; }
			get { return _lbtbchilddetailtextfont; }
		}
		public string LBTBChildDetailTextFont1
		{
			set { _lbtbchilddetailtextfont1 = value; }
			get { return _lbtbchilddetailtextfont1; }
		}
		public string LBTBChildDetailTextFont2
		{
			set { _lbtbchilddetailtextfont2 = value; }
			get { return _lbtbchilddetailtextfont2; }
		}


        /// <summary>
        /// _pdfoption is declared here, after the properties, and backs PDFOption; it is null until
        /// set.
        /// </summary>
        private string _pdfoption;
        /// <summary>
        /// GenealogyOutId puts its getter before its setter, but like the others it only passes
        /// _genealogyoutid in and out.
        /// </summary>
        public int GenealogyOutId
        {
            get { return _genealogyoutid; }
            set { _genealogyoutid = value; }
        }
        /// <summary>
        /// generationGenealogyId, generations and generationStartPage are auto-properties with no
        /// named field in this class and lowercase names; all three are strings and start as null.
        /// </summary>
        public string generationGenealogyId { get; set; }
        public string generations { get; set; }
        public string generationStartPage { get; set; }

        /// <summary>
        /// PDFOption is a free-form string; the class does not parse or check it.
        /// </summary>
        public string PDFOption
        {
            get { return _pdfoption; }
            set { _pdfoption = value; }
        }
        /// <summary>
        /// DrawRoot is the last member of the Model region; it reads and writes _drawroot and is
        /// separate from the int PagodaDrawRoot.
        /// </summary>
        public string DrawRoot
		{
			set { _drawroot = value; }
			get { return _drawroot; }
		}
		#endregion Model
	}
}
