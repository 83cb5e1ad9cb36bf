/*
 * Holds the settings for one family-tree book export and fills them with defaults chosen by the
 * book type. Either constructor sets the flags and creates the paper, view, frame and domain
 * setting objects. It then calls DefaultSetting, which loads the shared head image and file cache
 * and applies one layout preset (five-rank, ten-rank, full-tree pagoda or hanging-line) to
 * ViewSetting. The presets get their fonts from private helpers that map a rank count to a font
 * size. DetailTreeType, ReadingOrientation, LeftOrRight and Period are not stored but recomputed
 * from BookType on every read, so reassigning BookType changes them while the presets applied at
 * construction stay as they were.
 */
using AncestryExporter.Model;
using PdfSharp.Drawing;
using System;
using BRIVIVEL.Core.Helpers;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// 配置类
    /// </summary>
    [Serializable]
    public class FTConfig
    {
        /// <summary>
        /// Read only by the two full-tree presets to pick their fonts. Both constructors set it to
        /// 10 before DefaultSetting runs, so those presets get the count-10 fonts. The fonts are
        /// assigned once there, so changing this field later does not change fonts already stored
        /// in PagodaViewSetting.
        /// </summary>
        public int FullTreeRankCount;

        /// <summary>
        /// Maps a rank count to the people-name font by exact match first, then by threshold: 5
        /// gives 24, 10 gives 16, 15 gives 24, and any value of 20 or more gives 48. Every other
        /// count, such as 7, 12 or 0, falls through to the size-16 font.
        /// </summary>
        private XFont GetContent_Pepole_Text_Font(int rankCount)
        {
            if (rankCount == 5)
            {
                return Style.GetFont(24, XFontStyle.Regular, "Content_Pepole_Text_Font_Five");
            }
            else if (rankCount == 10)
            {
                return Style.GetFont(16, XFontStyle.Regular, "Content_Pepole_Text_Font_Ten");
            }
            else if (rankCount == 15)
            {
                return Style.GetFont(24, XFontStyle.Regular, "Content_Pepole_Text_Font_Ten");
            }
            else if (rankCount >= 20)
            {
                return Style.GetFont(48, XFontStyle.Regular, "Content_Pepole_Text_Font_T20");
            }

            return Style.GetFont(16, XFontStyle.Regular, "Content_Pepole_Text_Font_Ten");
        }

        /// <summary>
        /// Like the other small font helpers below, only an exact count of 5 selects the larger
        /// font (16 here). Every other count, including 10, 15 and anything of 20 or more, gets the
        /// size-11 font.
        /// </summary>
        private XFont GetContent_Pepole_Spouse_Text_Font(int RankCout)
        {
            if (RankCout == 5)
            {
                return Style.GetFont(16, XFontStyle.Regular, "Content_Pepole_Spouse_Text_Font_Five");
            }

            return Style.GetFont(11, XFontStyle.Regular, "Content_Pepole_Spouse_Text_Font_Ten");
        }

        /// <summary>
        /// Count 5 gives size 12; any other count gives size 9.
        /// </summary>
        private XFont GetContent_Pepole_CJCJ_Text_Font(int RankCout)
        {
            if (RankCout == 5)
            {
                return Style.GetFont(12, XFontStyle.Regular, "Content_Pepole_CJCJ_Text_Font_Five");
            }

            return Style.GetFont(9, XFontStyle.Regular, "Content_Pepole_CJCJ_Text_Font_Ten");
        }

        /// <summary>
        /// Unlike the other helpers, the count-5 title font (12) is smaller than the fallback (14)
        /// used for every other count.
        /// </summary>
        private XFont GetContent_Title_Text_Font(int RankCout)
        {
            if (RankCout == 5)
            {
                return Style.GetFont(12, XFontStyle.Regular, "Content_Title_Text_Font_Five");
            }

            return Style.GetFont(14, XFontStyle.Regular, "Content_Title_Text_Font_Ten");
        }

        /// <summary>
        /// Count 5 gives size 9; all other counts give size 6.
        /// </summary>
        private XFont GetContent_People_AtPate_Font(int RankCout)
        {
            if (RankCout == 5)
            {
                return Style.GetFont(9, XFontStyle.Regular, "Content_People_AtPate_Font_Five");
            }

            return Style.GetFont(6, XFontStyle.Regular, "Content_People_AtPate_Font_Ten");
        }

        /// <summary>
        /// Bold in both branches: size 18 for count 5 and size 9 otherwise.
        /// </summary>
        private XFont GetContent_Rank_Text_Font(int RankCout)
        {
            if (RankCout == 5)
            {
                return Style.GetFont(18, XFontStyle.Bold, "Content_Rank_Text_Font_Five");
            }

            return Style.GetFont(9, XFontStyle.Bold, "Content_Rank_Text_Font_Ten");
        }

        /// <summary>
        /// 书 型
        /// </summary>
        public FTBookType BookType { get; set; }

        /// <summary>
        /// Only the constructors assign ViewSetting, PaperSetting and FrameSetting, so callers can
        /// change the objects' contents but cannot replace them. The presets in DefaultSetting
        /// write into ViewSetting's sub-settings, so those sub-settings must exist before the
        /// presets run.
        /// </summary>
        public FTViewSetting ViewSetting { get; private set; }

        public FTPaperSetting PaperSetting { get; private set; }

        public FTFrameSetting FrameSetting { get; private set; }

        public PaperCutMode PaperCutMode { get; set; }

        /// <summary>
        /// Only the second constructor sets this, from a flag where zero means draw; after the
        /// first constructor it stays false.
        /// </summary>
        public Boolean DrawBackWord { get; set; }

        /// <summary>
        /// DefaultSetting assigns a regular size-90 font here during construction; the public
        /// setter lets a caller replace it afterwards.
        /// </summary>
        public XFont BackWordFont { get; set; }

        public bool DrawPageCode { get; set; }

        public bool DrawRankInFrame { get; set; }

        /// <summary>
        /// Set only by the second constructor, from its FivePeriod argument; after the first
        /// constructor it stays false.
        /// </summary>
        public bool OnlyDrawFivePeriod { get; set; }

        /// <summary>
        /// The first constructor starts at 1; the second copies sDCNum unchanged, with no range
        /// check.
        /// </summary>
        public int PdfStartPage { get; set; }

        public bool ShowGirl { get; set; }

        /// <summary>
        /// Only the second constructor assigns this; after the first constructor it keeps the
        /// enum's default value.
        /// </summary>
        public PDFOption PDFOption { get; set; }

        public FTDomainSetting DomainSetting { get; set; }

        /// <summary>
        /// 卷 数
        /// </summary>
        public string VolNumber { get; set; }
        /// <summary>
        /// Both constructors set this to false, while VolNumber is still stored ("1" by default in
        /// the first constructor).
        /// </summary>
        public bool ShowVolNumber { get; set; }

        public bool ShowWord { get; set; }

        public bool showHeadimg { get; set; }

        /// <summary>
        /// 详解文件的种类
        /// </summary>
        public DetailTreeType DetailTreeType
        {
            // Recomputed from BookType on each read, so it follows any later change to BookType.
            get
            {
                // Book types without a case keep this Oushi default, such as FivePagodaLeft,
                // FullTreeCenter, LineChartFullTreeRight or DirectoryPage. Example:
                // HangingLineChartMergeLBDetail2Left matches its case and returns LieBiao, while
                // PagodaChartAndSushiPhotoDetailRight returns Sushi.
                DetailTreeType dType = DetailTreeType.Oushi;
                switch (BookType)
                {
                    case FTBookType.HangingLineChartMergeLiebiaoDetailLeft:
                        dType = DetailTreeType.LieBiao;
                        break;

                    case FTBookType.HangingLineChartMergeLBDetail2Left:
                        dType = DetailTreeType.LieBiao;
                        break;

                    case FTBookType.HangingLineChartMergeLBTubiaoDetailLeft:
                    case FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft:
                        dType = DetailTreeType.LieBiao;
                        break;

                    case FTBookType.OushiDetailLeft:
                        dType = DetailTreeType.Oushi;
                        break;

                    case FTBookType.OushiDetailRight:
                        dType = DetailTreeType.Oushi;
                        break;

                    case FTBookType.PagodaChartAndOushiDetailLeft:
                        dType = DetailTreeType.Oushi;
                        break;

                    case FTBookType.PagodaChartAndOushiDetailRight:
                        dType = DetailTreeType.Oushi;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRight:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailLeft:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.PagodaChartAndSushiPhotoDetailRight:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowRight:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowLeft:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailWithBranchNameAtRankRight:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailClassic2Right:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.TenPagodaLeft: dType = DetailTreeType.Oushi; break;
                    case FTBookType.TenPagodaRight: dType = DetailTreeType.Oushi; break;

                    case FTBookType.DieJiShiList:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.TenPagodaChartAndSushiDetailRight:
                        dType = DetailTreeType.Sushi;
                        break;

                    case FTBookType.FullTreeOrientation:
                        dType = DetailTreeType.Oushi;
                        break;
                }
                return dType;
            }
        }

        /// <summary>
        /// 阅读顺序
        /// </summary>
        public ReadingOrientation ReadingOrientation
        {
            get
            {
                // Right is the fallback, so unlisted types such as FullTreeRight, DieJiShiList,
                // TenPagodaChartAndSushiDetailRight and DirectoryPage read to the right.
                // FullTreeOrientation is listed and reads left, which also gives it a LeftOrRight
                // of -1.
                ReadingOrientation order = ReadingOrientation.Right;
                switch (BookType)
                {
                    case FTBookType.HangingLineChartMergeLiebiaoDetailLeft:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.HangingLineChartMergeLBTubiaoDetailLeft:
                    case FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.HangingLineChartMergeLBDetail2Left:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.OushiDetailLeft:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.OushiDetailRight:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.PagodaChartAndOushiDetailLeft:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.PagodaChartAndOushiDetailRight:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRight:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailLeft:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.PagodaChartAndSushiPhotoDetailRight:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowRight:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowLeft:
                        order = ReadingOrientation.Left;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailWithBranchNameAtRankRight:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailClassic2Right:
                        order = ReadingOrientation.Right;
                        break;

                    case FTBookType.TenPagodaLeft: order = ReadingOrientation.Left; break;
                    case FTBookType.TenPagodaRight: order = ReadingOrientation.Right; break;

                    case FTBookType.FivePagodaLeft: order = ReadingOrientation.Left; break;
                    case FTBookType.FivePagodaRight: order = ReadingOrientation.Right; break;

                    case FTBookType.FullTreeCenter: order = ReadingOrientation.Right; break;

                    case FTBookType.LineChartFullTreeLeft: order = ReadingOrientation.Left; break;
                    case FTBookType.LineChartFullTreeRight: order = ReadingOrientation.Right; break;

                    case FTBookType.FullTreeOrientation:
                        order = ReadingOrientation.Left;
                        break;
                }
                return order;
            }
        }

        /// <summary>
        /// 左读为 -1，右读为 1
        /// </summary>
        public int LeftOrRight
        {
            // Turns the orientation into a sign: only Left gives -1, and every other value gives
            // 1. A value multiplied by it flips with the reading order; for example, an offset of
            // 20 becomes -20 for OushiDetailLeft and stays 20 for OushiDetailRight.
            get
            {
                if (ReadingOrientation == ReadingOrientation.Left)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// 40代或者是8代等。只是标记
        /// </summary>
        public Period Period
        {
            get
            {
                // Five is the fallback for every unlisted type, including DieJiShiList,
                // LineChartFullTreeLeft and LineChartFullTreeRight. Ten comes only from
                // TenPagodaLeft/Right, FullTreeCenter, FullTreeRight,
                // TenPagodaChartAndSushiDetailRight and FullTreeOrientation. The value does not
                // follow the layout presets: FullTreeRight reports Ten while its sizes come from
                // the full-tree pagoda preset.
                Period per = Period.Five;
                switch (BookType)
                {
                    case FTBookType.HangingLineChartMergeLiebiaoDetailLeft:
                        per = Period.Five;
                        break;

                    case FTBookType.OushiDetailLeft:
                        per = Period.Five;
                        break;

                    case FTBookType.OushiDetailRight:
                        per = Period.Five;
                        break;

                    case FTBookType.PagodaChartAndOushiDetailLeft:
                        per = Period.Five;
                        break;

                    case FTBookType.PagodaChartAndOushiDetailRight:
                        per = Period.Five;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailRight:
                        per = Period.Five;
                        break;

                    case FTBookType.PagodaChartAndSushiDetailLeft:
                        per = Period.Five;
                        break;

                    case FTBookType.TenPagodaLeft: per = Period.Ten; break;
                    case FTBookType.TenPagodaRight: per = Period.Ten; break;

                    case FTBookType.FivePagodaLeft: per = Period.Five; break;
                    case FTBookType.FivePagodaRight: per = Period.Five; break;

                    case FTBookType.FullTreeCenter: per = Period.Ten; break;
                    case FTBookType.FullTreeRight: per = Period.Ten; break;

                    case FTBookType.TenPagodaChartAndSushiDetailRight: per = Period.Ten; break;

                    case FTBookType.FullTreeOrientation: per = Period.Ten; break;
                }
                return per;
            }
        }

        /// <summary>
        /// 订购信息。
        /// 如果为空，则表示没有订购书。
        /// </summary>
        public OrderInfo orderInfo { get; set; }

        public double BookEndDiffrence { get; set; }

        /// <summary>
        /// 通过类型设定默认配置
        /// </summary>
        /// <param name="bookType"></param>
        public FTConfig(FTBookType bookType)
        {
            // Defaults for a bare book type: page codes and ranks in frames are on, ShowGirl is
            // off, and volume "1" is stored but not shown. DrawBackWord, OnlyDrawFivePeriod and
            // PDFOption are not assigned here and keep their type defaults.
            ShowWord = true;
            BookType = bookType;
            FullTreeRankCount = 10;
            PdfStartPage = 1;
            DrawRankInFrame = true;
            ShowGirl = false;
            DrawPageCode = true;
            VolNumber = "1";
            ShowVolNumber = false;
            BookEndDiffrence = 0.1f;

            // These four full-tree book types print on single pages; every other type, including
            // DirectoryPage and all pagoda and hanging-line types, uses multi-page cutting.
            if (bookType == FTBookType.FullTreeCenter
                || bookType == FTBookType.FullTreeRight
                || bookType == FTBookType.LineChartFullTreeLeft
                || bookType == FTBookType.LineChartFullTreeRight)
            {
                PaperCutMode = PaperCutMode.SiglePage;
            }
            else
            {
                PaperCutMode = PaperCutMode.MutilPage;
            }

            // PageSize is set in the initializer before DefaultMargin is called, so the margin
            // step runs with A4 already in place.
            PaperSetting = new FTPaperSetting() { PageSize = FamilyTreePageSize.A4 };
            PaperSetting.DefaultMargin();

            ViewSetting = new FTViewSetting();
            // These detail defaults are provisional, because DefaultSetting may overwrite them per
            // book type. For example, OushiDetailLeft ends with WithNodeLine, and
            // PagodaChartAndSushiDetailClassic2Right ends with PeroidOne.
            ViewSetting.DetailViewSetting = new FTDetailViewSetting()
            {
                BiographyOrder = BiographyOrder.Peroid,
                OushiDetailType = OushiDetailType.Classic,
            };

            // DrawSpouse and DrawPageNum are fixed here and no preset changes them; the size and
            // font fields are left for DefaultSetting to fill.
            ViewSetting.PagodaViewSetting = new FTPagodaViewSetting()
            { PagodaOrder = TreeSortOrder.Period, DrawSpouse = false, DrawPageNum = true };
            ViewSetting.HanglingLineViewSetting = new FTHanglingLineViewSetting();
            ViewSetting.DirectoryViewSetting = new DirectoryViewSetting();

            FrameSetting = new FTFrameSetting();
            DomainSetting = new FTDomainSetting();

            // Must stay last. DefaultSetting writes into DetailViewSetting, PagodaViewSetting and
            // HanglingLineViewSetting, which would be null if it ran before they were created
            // above. It also reads BookType and FullTreeRankCount, which are set at the top.
            DefaultSetting();
        }

        /// <summary>
        /// Shared final step of both constructors: it sets style resources, loads the file cache,
        /// then picks one layout preset and detail type by BookType. Hanging-line types fill only
        /// HanglingLineViewSetting, while pagoda, full-tree-pagoda and FullTreeOrientation types
        /// fill PagodaViewSetting. A book type with no case here gets none of these presets.
        /// </summary>
        private void DefaultSetting()
        {
            BackWordFont = Style.GetFont(90, XFontStyle.Regular, "Content_Back_Text_Font");
            // This writes a static member of Style, so every FTConfig built replaces the head
            // image for all code using Style. Image.FromFile resolves the relative path against
            // the process's current directory and throws if the file is missing, which makes
            // construction fail.
            Style.DefaultHeadImg = System.Drawing.Image.FromFile("./Resource/headman.png");

            // Runs on every construction. The cache comes from GetInstance rather than from this
            // object, so the load does not depend on this config's settings.
            FileCache.GetInstance().LoadCaches();

            switch (BookType)
            {
                case FTBookType.HangingLineChartMergeLiebiaoDetailLeft:
                    // The hanging-line cases pair a page-window preset with a list detail style.
                    // The third case shares this preset and differs only in LBDetailType, while
                    // the second case uses the tighter five-rank window.
                    HanglingLineChartDefaultSetting();
                    ViewSetting.DetailViewSetting.LBDetailType = LBDetailType.LBBiaojishi;
                    break;

                case FTBookType.HangingLineChartMergeLBDetail2Left:
                    HanglingLineChart2DefaultSetting();
                    ViewSetting.DetailViewSetting.LBDetailType = LBDetailType.LBBiaojishi2;
                    break;

                case FTBookType.HangingLineChartMergeLBTubiaoDetailLeft:
                case FTBookType.HangingLineChartMerge_JiangxiXiaoShiLeft:
                    HanglingLineChartDefaultSetting();
                    ViewSetting.DetailViewSetting.LBDetailType = LBDetailType.LBTubiaoshi;
                    break;

                case FTBookType.OushiDetailLeft:
                    // OushiDetailLeft and OushiDetailRight replace the constructor's Classic Oushi
                    // type with WithNodeLine; the two PagodaChartAndOushi cases below keep
                    // Classic.
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.OushiDetailType = OushiDetailType.WithNodeLine;
                    break;

                case FTBookType.OushiDetailRight:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.OushiDetailType = OushiDetailType.WithNodeLine;
                    break;

                case FTBookType.PagodaChartAndOushiDetailLeft:
                    FivePeriodPagodaDefaultSetting();
                    break;

                case FTBookType.PagodaChartAndOushiDetailRight:
                    FivePeriodPagodaDefaultSetting();
                    break;

                case FTBookType.PagodaChartAndSushiDetailRight:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.Classic;
                    // Re-sets BiographyOrder to Peroid, which overrides a PeroidOne chosen by the
                    // second constructor's isBranch. That constructor restores PeroidOne after
                    // this method returns.
                    ViewSetting.DetailViewSetting.BiographyOrder = BiographyOrder.Peroid;
                    break;

                case FTBookType.PagodaChartAndSushiDetailLeft:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.Classic;
                    ViewSetting.DetailViewSetting.BiographyOrder = BiographyOrder.Peroid;
                    break;

                case FTBookType.DieJiShiList:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.ClassicRankAtPeopleRow;
                    ViewSetting.DetailViewSetting.BiographyOrder = BiographyOrder.Peroid;
                    break;

                case FTBookType.PagodaChartAndSushiDetailClassic2Right:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.Classic2;
                    // The only case here that forces PeroidOne regardless of the constructor
                    // arguments.
                    ViewSetting.DetailViewSetting.BiographyOrder = BiographyOrder.PeroidOne;
                    break;

                case FTBookType.PagodaChartAndSushiPhotoDetailRight:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.PhotoMode;
                    break;

                case FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowRight:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.ClassicRankAtPeopleRow;
                    break;

                case FTBookType.PagodaChartAndSushiDetailRankAtPeopleRowLeft:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.ClassicRankAtPeopleRow;
                    break;

                case FTBookType.PagodaChartAndSushiDetailWithBranchNameAtRankRight:
                    FivePeriodPagodaDefaultSetting();
                    ViewSetting.DetailViewSetting.SushiDetailType = SushiDetailType.ClassicWithBranchName;
                    break;

                case FTBookType.TenPagodaLeft:
                    // Ten-rank types get the half-size pagoda preset.
                    // TenPagodaChartAndSushiDetailRight sets no SushiDetailType here, so it keeps
                    // whatever FTDetailViewSetting starts with.
                    TenPeriodPagodDefaultSetting();
                    break;

                case FTBookType.TenPagodaRight:
                    TenPeriodPagodDefaultSetting();
                    break;

                case FTBookType.TenPagodaChartAndSushiDetailRight:
                    TenPeriodPagodDefaultSetting();
                    break;

                case FTBookType.FivePagodaLeft:
                    FivePeriodPagodaDefaultSetting();
                    break;

                case FTBookType.FivePagodaRight:
                    FivePeriodPagodaDefaultSetting();
                    break;

                case FTBookType.FullTreeCenter:
                    // This full-tree pagoda preset reads FullTreeRankCount for its fonts, so the
                    // value set in the constructor decides them.
                    ThirtyPeriodPagodDefaultSetting();
                    break;

                case FTBookType.LineChartFullTreeLeft:
                    // LineChartFullTree types fill only the hanging-line window (15 ranks per
                    // page) and leave the pagoda sizes unset. FullTreeOrientation below uses a
                    // different preset that does fill the pagoda sizes.
                    ThirtyHangLingSetting();
                    break;

                case FTBookType.LineChartFullTreeRight:
                    ThirtyHangLingSetting();
                    break;

                case FTBookType.FullTreeRight:
                    ThirtyPeriodPagodDefaultSetting();
                    break;

                case FTBookType.FullTreeOrientation:
                    ThirtyHangLingDefaultSetting();
                    break;

                case FTBookType.DirectoryPage:
                    // DirectoryPage borrows the five-rank pagoda preset; DirectoryViewSetting
                    // itself is not touched here.
                    FivePeriodPagodaDefaultSetting();
                    break;
            }
        }

        /// <summary>
        /// 默认的5代塔单页尺寸
        /// </summary>
        private void FivePeriodPagodaDefaultSetting()
        {
            // Five-rank pagoda preset: 30 by 80 nodes with spacing of 20, circles of 10 and 30,
            // and every font taken at count 5. For example, people text is 24 and rank text is
            // bold 18.
            ViewSetting.PagodaViewSetting.TreeNodeWidth = 30;
            ViewSetting.PagodaViewSetting.TreeNodeHeight = 80;
            ViewSetting.PagodaViewSetting.XSpace = 20;
            ViewSetting.PagodaViewSetting.YSpace = 20;
            ViewSetting.PagodaViewSetting.HeadCircleWidth = 10;
            ViewSetting.PagodaViewSetting.PageCircleWidth = 30;

            ViewSetting.PagodaViewSetting.PeopleTextFont = GetContent_Pepole_Text_Font(5);

            ViewSetting.PagodaViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(5);
            ViewSetting.PagodaViewSetting.CJCJTextFont = GetContent_Pepole_CJCJ_Text_Font(5);

            ViewSetting.PagodaViewSetting.TreeTitleTextFont = GetContent_Title_Text_Font(5);
            ViewSetting.PagodaViewSetting.AtPageFont = GetContent_People_AtPate_Font(5);
            ViewSetting.PagodaViewSetting.RankTextFont = GetContent_Rank_Text_Font(5);
        }

        private void TenPeriodPagodDefaultSetting()
        {
            // Halves the five-rank node and circle sizes (15 by 40, circles 5 and 15) but keeps
            // spacing at 20. Fonts are taken at count 10: people text 16, spouse 11 and rank bold
            // 9.
            ViewSetting.PagodaViewSetting.TreeNodeWidth = 15;
            ViewSetting.PagodaViewSetting.TreeNodeHeight = 40;
            ViewSetting.PagodaViewSetting.XSpace = 20;
            ViewSetting.PagodaViewSetting.YSpace = 20;
            ViewSetting.PagodaViewSetting.HeadCircleWidth = 5;
            ViewSetting.PagodaViewSetting.PageCircleWidth = 15;

            ViewSetting.PagodaViewSetting.PeopleTextFont = GetContent_Pepole_Text_Font(10);

            ViewSetting.PagodaViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(10);
            ViewSetting.PagodaViewSetting.CJCJTextFont = GetContent_Pepole_CJCJ_Text_Font(10);

            ViewSetting.PagodaViewSetting.TreeTitleTextFont = GetContent_Title_Text_Font(10);
            ViewSetting.PagodaViewSetting.AtPageFont = GetContent_People_AtPate_Font(10);
            ViewSetting.PagodaViewSetting.RankTextFont = GetContent_Rank_Text_Font(10);
        }

        private void ThirtyPeriodPagodDefaultSetting()
        {
            // Same node size as the five-rank preset, but with a narrower XSpace (10), a wider
            // YSpace (30) and larger circles (15 and 60). With FullTreeRankCount at its
            // constructor value of 10, the fonts match the ten-rank preset. At 20 or more, only
            // the people text jumps to 48, since the other helpers treat every count except 5
            // alike.
            ViewSetting.PagodaViewSetting.TreeNodeWidth = 30;
            ViewSetting.PagodaViewSetting.TreeNodeHeight = 80;
            ViewSetting.PagodaViewSetting.XSpace = 10;
            ViewSetting.PagodaViewSetting.YSpace = 30;

            ViewSetting.PagodaViewSetting.HeadCircleWidth = 15;
            ViewSetting.PagodaViewSetting.PageCircleWidth = 60;

            ViewSetting.PagodaViewSetting.PeopleTextFont = GetContent_Pepole_Text_Font(FullTreeRankCount);

            ViewSetting.PagodaViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(FullTreeRankCount);
            ViewSetting.PagodaViewSetting.CJCJTextFont = GetContent_Pepole_CJCJ_Text_Font(FullTreeRankCount);

            ViewSetting.PagodaViewSetting.TreeTitleTextFont = GetContent_Title_Text_Font(FullTreeRankCount);
            ViewSetting.PagodaViewSetting.AtPageFont = GetContent_People_AtPate_Font(FullTreeRankCount);
            ViewSetting.PagodaViewSetting.RankTextFont = GetContent_Rank_Text_Font(FullTreeRankCount);
        }

        private void ThirtyHangLingDefaultSetting()
        {
            // Node width and height are the full-tree pagoda values swapped (80 by 30). Spacing is
            // wide (80 and 40), both margins are fixed at 100, and the rank box is 100 by 30.
            ViewSetting.PagodaViewSetting.TreeNodeWidth = 80;
            ViewSetting.PagodaViewSetting.TreeNodeHeight = 30;
            ViewSetting.PagodaViewSetting.XSpace = 80;
            ViewSetting.PagodaViewSetting.YSpace = 40;
            // This writes the pagoda setting's own FullTreeRankCount. That is a separate value
            // from this class's field of the same name, and the font calls below read this class's
            // field.
            ViewSetting.PagodaViewSetting.FullTreeRankCount = 10;

            ViewSetting.PagodaViewSetting.HeadCircleWidth = 15;
            ViewSetting.PagodaViewSetting.PageCircleWidth = 60;

            ViewSetting.PagodaViewSetting.TopMargin = 100;
            ViewSetting.PagodaViewSetting.LeftMargin = 100;
            ViewSetting.PagodaViewSetting.RankWidth = 100;
            ViewSetting.PagodaViewSetting.RankHeighth = 30;

            ViewSetting.PagodaViewSetting.PeopleTextFont = GetContent_Pepole_Text_Font(FullTreeRankCount);

            ViewSetting.PagodaViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(FullTreeRankCount);
            ViewSetting.PagodaViewSetting.CJCJTextFont = GetContent_Pepole_CJCJ_Text_Font(FullTreeRankCount);

            ViewSetting.PagodaViewSetting.TreeTitleTextFont = GetContent_Title_Text_Font(FullTreeRankCount);
            ViewSetting.PagodaViewSetting.AtPageFont = GetContent_People_AtPate_Font(FullTreeRankCount);
            ViewSetting.PagodaViewSetting.RankTextFont = GetContent_Rank_Text_Font(FullTreeRankCount);
        }

        private void ThirtyHangLingSetting()
        {
            // In all three hanging-line presets, RankCountInPage equals BeforRankCount +
            // AfterRankCount + 1: here 2 + 12 + 1 = 15, in the default 2 + 4 + 1 = 7, and in the
            // second variant 2 + 2 + 1 = 5. When changing one of these numbers, check the other
            // two against it.
            ViewSetting.HanglingLineViewSetting.RankCountInPage = 15;
            ViewSetting.HanglingLineViewSetting.AfterRankCount = 12;
            ViewSetting.HanglingLineViewSetting.BeforRankCount = 2;
            ViewSetting.HanglingLineViewSetting.FirstCenterRank = -1;
            // The hanging-line presets always take the spouse font at count 5 (size 16), whatever
            // FullTreeRankCount holds.
            ViewSetting.HanglingLineViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(5);
        }

        private void HanglingLineChartDefaultSetting()
        {
            // Default hanging-line window, used by three of the four hanging-line book types.
            ViewSetting.HanglingLineViewSetting.RankCountInPage = 7;
            ViewSetting.HanglingLineViewSetting.AfterRankCount = 4;
            ViewSetting.HanglingLineViewSetting.BeforRankCount = 2;
            ViewSetting.HanglingLineViewSetting.FirstCenterRank = -1;
            ViewSetting.HanglingLineViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(5);
        }

        /// <summary>
        /// 世系与塔图的对应关系表@2
        /// </summary>
        private void HanglingLineChart2DefaultSetting()
        {
            // The tighter window of 5 ranks per page, used only by
            // HangingLineChartMergeLBDetail2Left.
            ViewSetting.HanglingLineViewSetting.RankCountInPage = 5;
            ViewSetting.HanglingLineViewSetting.AfterRankCount = 2;
            ViewSetting.HanglingLineViewSetting.BeforRankCount = 2;
            ViewSetting.HanglingLineViewSetting.FirstCenterRank = -1;
            ViewSetting.HanglingLineViewSetting.SpouseTextFont = GetContent_Pepole_Spouse_Text_Font(5);
        }

        /// <summary>
        /// Most integer flags here treat exactly 1 as on and anything else as off, as with sSpouse,
        /// sDrawPageNum and isBranch for the biography order. The exceptions are sDrawBackWord,
        /// which counts 0 as on, and isBranch for the pagoda order, which counts any non-zero value
        /// as on.
        /// </summary>
        public FTConfig(int sSpouse, int sDrawPageNum, int sDrawBackWord, int sDrawPageCode, int sPDFOption, int sDCNum, bool FivePeriod, int isBranch, int isA4, bool isGill, string VolNumber, FTBookType bookType)
        {
            ShowWord = true;
            BookType = bookType;
            FullTreeRankCount = 10;
            // sDCNum goes straight into PdfStartPage with no range check.
            PdfStartPage = sDCNum;
            DrawRankInFrame = true;
            ShowGirl = isGill;
            DrawPageCode = Convert.ToBoolean(sDrawPageCode);

            // This list differs from the one in the other constructor: it has FullTreeOrientation,
            // so the two can choose different cut modes for that book type.
            if (bookType == FTBookType.FullTreeCenter
                || bookType == FTBookType.FullTreeRight
                || bookType == FTBookType.LineChartFullTreeLeft
                || bookType == FTBookType.LineChartFullTreeRight
                || bookType == FTBookType.FullTreeOrientation)
            {
                PaperCutMode = PaperCutMode.SiglePage;
            }
            else
            {
                PaperCutMode = PaperCutMode.MutilPage;
            }

            // An isA4 of 0 casts to the enum's underlying value 0; any other value, for example 1,
            // 2 or -1, casts to 1.
            PaperSetting = new FTPaperSetting() { PageSize = (FamilyTreePageSize)(isA4 == 0 ? 0 : 1) };
            PaperSetting.DefaultMargin();

            ViewSetting = new FTViewSetting();
            ViewSetting.DetailViewSetting = new FTDetailViewSetting()
            {
                BiographyOrder = (isBranch == 1 ? BiographyOrder.PeroidOne : BiographyOrder.Peroid),
                OushiDetailType = OushiDetailType.Classic
            };

            // With isBranch = 2, the pagoda order becomes Peroidone while the biography order
            // above stays Peroid, because the two tests differ (non-zero versus exactly 1).
            ViewSetting.PagodaViewSetting = new FTPagodaViewSetting()
            {
                PagodaOrder = (isBranch == 0 ? TreeSortOrder.Period : TreeSortOrder.Peroidone),
                DrawSpouse = (sSpouse == 1 ? true : false),
                DrawPageNum = (sDrawPageNum == 1 ? true : false),
            };

            ViewSetting.HanglingLineViewSetting = new FTHanglingLineViewSetting();
            ViewSetting.DirectoryViewSetting = new DirectoryViewSetting();

            FrameSetting = new FTFrameSetting();

            // A zero sDrawBackWord turns the back text on; every non-zero value turns it off.
            DrawBackWord = (sDrawBackWord == 0 ? true : false);
            DrawPageCode = (sDrawPageCode == 0 ? true : false);
            OnlyDrawFivePeriod = FivePeriod;

            // 0 selects Print, 1 selects FlotPDF, and every other value, including negatives,
            // selects NormalPDF.
            switch (sPDFOption)
            {
                case 0: PDFOption = PDFOption.Print; break;
                case 1: PDFOption = PDFOption.FlotPDF; break;
                default: PDFOption = PDFOption.NormalPDF; break;
            }

            DomainSetting = new FTDomainSetting();
            // The this qualifier is needed because the VolNumber parameter hides the property of
            // the same name.
            this.VolNumber = VolNumber;
            ShowVolNumber = false;
            BookEndDiffrence = 0.1f;

            // Runs after all sub-settings exist, as in the first constructor. It also sets
            // BackWordFont and may overwrite BiographyOrder for some book types.
            DefaultSetting();
            // Re-applies PeroidOne after DefaultSetting, which resets BiographyOrder to Peroid for
            // PagodaChartAndSushiDetailRight, PagodaChartAndSushiDetailLeft and DieJiShiList.
            // Example: isBranch 1 with PagodaChartAndSushiDetailLeft ends with PeroidOne, while
            // isBranch 0 ends with Peroid.
            if (isBranch == 1)
            {
                ViewSetting.DetailViewSetting.BiographyOrder = BiographyOrder.PeroidOne;
            }
        }
    }
}
