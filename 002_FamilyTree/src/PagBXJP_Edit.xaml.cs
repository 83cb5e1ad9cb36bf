/*
 * Shows a WPF page for entering or editing one person's record in a genealogy, and for adding that
 * person's father, spouse, sibling or child, through JSON calls to a server. The caller sets the
 * public fields _isNew, RelaType, BasicName and objSelect before the page loads. Page_Loaded then
 * prefills the form for an add, or fills it from objSelect for an edit, and binds the person's
 * relation list to gridCard. The four relation icons switch the page into add mode with a new
 * RelaType, and the edit and delete icons in the list load or remove other people and refresh the
 * list. btnSave_Click gathers the form into a PersonnalEntity, posts it, links any portrait
 * uploaded earlier through the head ellipse, and reloads the list; objSelect, _PE, _isNew,
 * RelaType and _headimgFile carry state between these handlers.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FamilyTree
{
    /// <summary>
    /// PagBXJP_Edit.xaml 的交互逻辑
    /// </summary>
    public partial class PagBXJP_Edit : Page
    {
        /// <summary>
        /// 用于跳转前面的窗体
        /// </summary>
        public MainWindow _parentWin = null;
        /// <summary>
        /// 用于跳转前面的页面
        /// </summary>
        public PagBXJP _parentPage = null;
        /// <summary>
        /// Base server address, read from ReadConfig.getIp in Page_Loaded. Every API URL on this
        /// page is this string plus a path, so no request made before Page_Loaded has a host.
        /// </summary>
        private string _connStr = "";//服务器IP
        /// <summary>
        /// Value returned by the portrait upload in Ellipse_PreviewMouseLeftButtonDown.
        /// btnSave_Click sends it to UpdateHeadImg and downloads it only when it is non-empty.
        /// clearData, a successful link and a missing server portrait reset it to empty, so an old
        /// upload is not attached to another person.
        /// </summary>
        private string _headimgFile = "";
        /// <summary>
        /// Only stores the navigation targets. Form data comes from the parent page and the public
        /// fields in Page_Loaded, not from here.
        /// </summary>
        public PagBXJP_Edit(MainWindow ParentWindow, PagBXJP ParentPage)
        {
            InitializeComponent();
            _parentWin = ParentWindow;
            _parentPage = ParentPage;
        }
        private String GenealogyID = "";
        private String GenealogyName = "";
        /// <summary>
        /// Name shown in titles and prompts. The caller sets it for adds, and fillPersonInfo
        /// overwrites it with the loaded person's name.
        /// </summary>
        public String BasicName = "";
        private string uid = "";
        private string Userid = "";
        /// <summary>
        /// Relation code for the next save in add mode. Page_Loaded's caller and the relation icons
        /// set it, and btnSave_Click and the post-save refresh read it.
        /// </summary>
        public string RelaType = "";
        private int _start;
        private int _end;
        private int _selCount;
        private int _sum1;
        private int _pN;
        private int _start2;
        private int _end2;
        private int _selCount2;
        private int _sum2;
        private int _pN2;
        private string addName;
        /// <summary>
        /// 是否是新增的数据
        /// </summary>
        public bool _isNew = false;
        /// <summary>
        /// Runs clearData first so the form starts from defaults, then copies the genealogy ID,
        /// genealogy name and uid from the parent page before anything reads them.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            clearData();
            _connStr = ReadConfig.getIp();
            GenealogyID = _parentPage.GenealogyID;
            GenealogyName = _parentPage.GenealogyName;
            uid = _parentPage.uid;
            txtBasicName.Text = BasicName;

            // Sort offers 2 to 99 and generation offers 2 to 299.
            for (int i = 2; i < 100; i++) { txt_sort.Items.Add(i); }
            for (int i = 2; i < 300; i++) { txt_generation.Items.Add(i); }

            // The death date and burial fields start hidden because radlive is checked.
            // radlive_Click and radlive1_Click toggle them later.
            show1.Visibility = Visibility.Hidden;
            show2.Visibility = Visibility.Hidden;
            txt_deathdate.Visibility = Visibility.Hidden;
            txt_buried.Visibility = Visibility.Hidden;
            radlive.IsChecked = true;
            if (_isNew)
            {
                // Relation codes as this page uses them: "4" father, "1" spouse, "3" sibling, "2"
                // child, and "5" a person added with no selected relative. Each case highlights
                // its icon, sets the title and prefills fields from objSelect.
                switch (RelaType)
                {
                    case "4":
                        imgRela1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add2-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的父亲";
                        //为父添加数据来源的父亲的姓
                        txt_surname.Text = objSelect["surname"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        // A father is one generation above the selected person, so generation 5
                        // gives 4. int.Parse throws if Generation is not a whole number.
                        txt_generation.Text = (int.Parse(objSelect["Generation"].ToString().Trim()) - 1).ToString();
                        break;
                    case "1":
                        imgRela2.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add1-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的配偶";
                        string sex = objSelect["Sex"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        // The spouse's sex defaults to index 0 and becomes index 1 when the
                        // selected person's Sex is 男.
                        if (sex.Equals("男"))
                        {
                            txt_sex.SelectedIndex = 1;
                        }
                        txt_generation.Text = objSelect["Generation"].ToString().Trim();
                        break;
                    case "3":
                        imgRela3.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add3-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的兄妹";
                        txt_surname.Text = objSelect["surname"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        txt_generation.Text = objSelect["Generation"].ToString().Trim();
                        break;
                    case "2":
                        imgRela4.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add4-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的子女";
                        // For a child, the surname is copied only when the selected parent's Sex
                        // is 男; otherwise it stays empty from clearData. The generation goes one
                        // down, so 5 gives 6.
                        string sex1 = objSelect["Sex"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        if (sex1.Equals("男"))
                        {
                            txt_surname.Text = objSelect["surname"].ToString().Trim();
                        }
                        txt_sex.SelectedIndex = 0;
                        txt_generation.Text = (int.Parse(objSelect["Generation"].ToString().Trim()) + 1).ToString();
                        break;
                    case "5":
                        txtDataTitle.Text = "添加 " + BasicName;
                        txt_sex.SelectedIndex = 0;
                        break;
                    default:
                        break;
                }
                // RelaType "5" has no selected relative and does not read objSelect, so no
                // relation list is loaded for it.
                if (!RelaType.Equals("5"))
                {
                    initRelaData(objSelect["SID"].ToString(), "0");
                }

            }
            else
            {
                // Edit mode: objSelect is the person being edited.
                initData(objSelect);
            }
        }
        /// <summary>
        /// Fills the form and _PE from obj2, then loads the person's relations. The relation query
        /// gets "1" when the person is recorded as a spouse and "0" for every other code, so "2",
        /// "3", "4" and "5" all query with "0".
        /// </summary>
        public void initData(JObject obj2)
        {
            txtDataTitle.Text = obj2["Name"].ToString().Trim() + " 信息维护";
            fillPersonInfo(obj2);
            string RelaType = obj2["RelaType"].ToString().Trim();
            if (!RelaType.Equals("1"))
            {
                RelaType = "0";
            }
            initRelaData(obj2["SID"].ToString(), RelaType);
        }

        /// <summary>
        /// 当前选中的人员数据
        /// </summary>
        public JObject objSelect = null;
        /// <summary>
        /// Builds a PersonnalEntity from the form and posts it to the server. The checks run only
        /// after the entity is built and stop at the first failure. New and existing records differ
        /// in the request only by Uid (0 for a new record, the loaded Uid otherwise) and by the
        /// relation fields.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            int Uid = 0;
            if (!_isNew)
            {
                Uid = int.Parse(objSelect["Uid"].ToString().Trim());
            }
            // With RelaType "5" there is no selected relative, so Userid and Sid are sent empty.
            // Otherwise they come from objSelect, which is the selected relative in add mode and
            // the person itself in edit mode.
            string Userid = this.RelaType == "5" ? string.Empty : objSelect["Userid"].ToString().Trim();
            string Sid = this.RelaType == "5" ? string.Empty : objSelect["SID"].ToString().Trim();
            string surname = txt_surname.Text.Trim();
            string lastname = txt_lastname.Text.Trim();
            string Name = surname + lastname;
            string Sex = txt_sex.Text.Trim();
            string IDCardNo = txt_idcardno.Text.Trim();
            string Sort = txt_sort.Text.Trim();
            string cjcj = txt_cjcj.Text.Trim();
            string Generation = txt_generation.Text.Trim();
            // AliveFlag is "0" by default and "1" only when radlive1 is checked. fillPersonInfo
            // reads it back with the same mapping.
            string AliveFlag = "0";
            if (radlive.IsChecked == true)
            {
                AliveFlag = "0";
            }
            else if (radlive1.IsChecked == true)
            {
                AliveFlag = "1";
            }
            string Seniority = txt_seniority.Text.Trim();
            string BirthDate = txt_birthdate.Text.Trim();
            string BirthAddress = txt_birthaddress.Text.Trim();
            string DeathDate = txt_deathdate.Text.Trim();
            string Buried = txt_buried.Text.Trim();
            string Word = txt_word.Text.Trim();
            string Number = txt_number.Text.Trim();
            string BeforeName = txt_beforename.Text.Trim();
            string Nation = txt_nation.Text.Trim();
            string Telephone = txt_telephone.Text.Trim();
            string Education = txt_education.Text.Trim();
            string Occupation = txt_occupation.Text.Trim();
            string Origin = txt_origin.Text.Trim();
            string Marriage = txt_marriage.Text.Trim();
            string HomeAddress = txt_homeaddress.Text.Trim();
            // Resume, Information and the two notes keep their surrounding whitespace; the other
            // fields are trimmed.
            string Resume = txt_resume.Text;
            string Information = txt_information.Text;
            string GenealogyID = this.GenealogyID;
            string GenealogyName = this.GenealogyName;
            string Note1 = txt_note1.Text;
            string Note2 = txt_note2.Text;
            string Note3 = string.Empty;
            string Note4 = string.Empty;
            string FatherSID = string.Empty;
            string FatherName = string.Empty;
            string RelaType = string.Empty;
            // New records take their relation fields according to RelaType. For a spouse or child
            // ("1", "2"), the selected person becomes FatherSID/FatherName. For a sibling ("3"),
            // the selected person's own father is reused. For a father ("4"), the selected
            // person's SID and the new name are sent, and "5" sends empties. Any other code leaves
            // all three empty.
            if (_isNew)
            {
                if (this.RelaType == string.Empty)
                {
                    MessageBox.Show("RelaType == string.Empty");
                }
                if (this.RelaType.Trim().Equals("1"))
                {
                    FatherSID = objSelect["SID"].ToString().Trim();
                    FatherName = objSelect["Name"].ToString().Trim();
                    RelaType = this.RelaType;
                }
                else if (this.RelaType.Trim().Equals("2"))
                {
                    FatherSID = objSelect["SID"].ToString().Trim();
                    FatherName = objSelect["Name"].ToString().Trim();
                    RelaType = this.RelaType;
                }
                else if (this.RelaType.Trim().Equals("3"))
                {
                    FatherSID = objSelect["FatherSID"].ToString().Trim();
                    FatherName = objSelect["FatherName"].ToString().Trim();
                    RelaType = this.RelaType;
                }
                else if (this.RelaType.Trim().Equals("4"))
                {
                    FatherSID = Sid;
                    FatherName = Name;
                    RelaType = this.RelaType;
                }
                else if (this.RelaType.Trim().Equals("5"))
                {
                    FatherSID = string.Empty;
                    FatherName = string.Empty;
                    RelaType = this.RelaType;
                }
            }
            else
            {
                // An existing record keeps the relation fields that fillPersonInfo captured in
                // _PE, so the form never changes them.
                FatherSID = _PE.FatherSID;
                FatherName = _PE.FatherName;
                RelaType = _PE.RelaType;
            }


            PersonnalEntity addPE = new PersonnalEntity();
            addPE.Uid = Uid;
            addPE.Userid = Userid;
            addPE.Sid = Sid;
            addPE.Name = Name;
            addPE.surname = surname;
            addPE.lastname = lastname;
            addPE.Sex = Sex;
            addPE.IDCardNo = IDCardNo;
            addPE.Sort = Sort;
            addPE.cjcj = cjcj;
            addPE.Generation = Generation;
            addPE.AliveFlag = AliveFlag;
            addPE.Seniority = Seniority;
            addPE.BirthDate = BirthDate;
            addPE.BirthAddress = BirthAddress;
            addPE.DeathDate = DeathDate;
            addPE.Buried = Buried;
            addPE.Word = Word;
            addPE.Number = Number;
            addPE.BeforeName = BeforeName;
            addPE.Nation = Nation;
            addPE.Telephone = Telephone;
            addPE.Education = Education;
            addPE.Occupation = Occupation;
            addPE.Origin = Origin;
            addPE.Marriage = Marriage;
            addPE.HomeAddress = HomeAddress;
            addPE.Resume = Resume;
            addPE.Information = Information;
            addPE.GenealogyID = GenealogyID;
            addPE.GenealogyName = GenealogyName;
            addPE.Note1 = Note1;
            addPE.Note2 = Note2;
            addPE.Note3 = Note3;
            addPE.Note4 = Note4;
            addPE.FatherSID = FatherSID;
            addPE.FatherName = FatherName;
            addPE.RelaType = RelaType;

            // The checks run in this order: resume over 800 characters, empty surname, empty given
            // name, empty sex. The first failure shows its prompt, focuses the field and returns
            // without sending. A resume of 801 characters stops here even when the names are also
            // empty.
            int len = addPE.Resume.Length;
            if (len > 800)
            {
                MessageBox.Show("温馨提示：个人简介已达到【" + len + "字】，已超出800字，为导出家谱美观，建议修改精简！");
                txt_resume.Focus();
                return;
            }
            else if (surname == "")
            {
                MessageBox.Show("温馨提示：姓不能为空，请输入！");
                txt_surname.Focus();
                return;
            }
            else if (lastname == "")
            {
                MessageBox.Show("温馨提示：名不能为空，请输入！");
                txt_lastname.Focus();
                return;
            }
            else if (addPE.Sex == "" || addPE.Sex == string.Empty)
            {
                MessageBox.Show("温馨提示：性别不能为空，请选择！");
                txt_sex.Focus();
                return;
            }

            // New and existing records use the same AddPeople endpoint. The response must carry
            // Result and Message, and Data.SID when the call succeeds, or the indexers below
            // throw.
            if (!String.IsNullOrWhiteSpace(surname) && !String.IsNullOrWhiteSpace(lastname))
            {
                string url;
                if (_isNew)
                {
                    url = _connStr + "/api/Personnel/AddPeople";
                }
                else
                {
                    url = _connStr + "/api/Personnel/AddPeople";
                }

                string sJson = Newtonsoft.Json.JsonConvert.SerializeObject(addPE);
                JObject obj2 = ActionHelper.postJObject(url, sJson);
                string Result = obj2["Result"].ToString().Trim();
                string Message = obj2["Message"].ToString().Trim();
                MessageBox.Show(Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Result "10" and "0" are the codes treated as success. Any other code only shows
                // the server's message and leaves the form and lists as they are.
                if (Result == "10" || Result == "0")
                {
                    // Concatenating with "" turns a missing SID token into an empty string instead
                    // of null.
                    string newsid =obj2["Data"]["SID"] +"";
                    // A new person's portrait belongs to the SID the server gave them; addPE.Sid is
                    // the selected relative's.
                    string mySid = _isNew ? newsid : addPE.Sid;
                    //保存头像数据
                    if (!string.IsNullOrEmpty(_headimgFile))
                    {
                        // The portrait is linked on the server first and then copied into the
                        // local Head folder as name plus SID plus .jpg; for example, "Name" with
                        // SID "42" gives "Name42.jpg". An exception from either step, including
                        // Down rejecting the file name, lands in the catch, and _headimgFile stays
                        // set so a later save tries again.
                        try
                        {
                            string url_Hing = _connStr + "/api/User/UpdateHeadImg?sid=" + mySid + "&headimgurl=" + _headimgFile;
                            string sJson_Hing = HttpClientHelper.GetResponse(url_Hing);
                            string dtnow = addPE.Name + mySid + ".jpg";
                            Down(_headimgFile, dtnow);
                            _headimgFile = "";
                        }
                        catch
                        {
                            MessageBox.Show("温馨提示：头像上传保存出错，您可以推出录入界面，重新进入修改头像！");
                        }
                    }

                    // After an add, the relation list is reloaded. If the selected relative's own
                    // RelaType is "1", the list is fetched for the FatherSID just sent, with "1";
                    // otherwise it is fetched for Sid with "0". For RelaType "5", the page first
                    // navigates back through Button_Click.
                    if (_isNew)
                    {
                        string relaType = RelaType;

                        if (!this.RelaType.Equals("5"))
                        {
                            relaType = objSelect["RelaType"].ToString().Trim();
                        }
                        else
                        {
                            Button_Click(sender, e);
                        }

                        string sid = Sid.Trim();
                        if (relaType.Equals("1"))
                        {
                            sid = FatherSID;
                        }
                        else
                        {
                            relaType = "0";
                        }
                        initRelaData(sid, relaType);
                        // After a father is added, the selected person's record is fetched again
                        // through GetFormJson and replaces objSelect, so later adds and saves read
                        // the server's current copy.
                        if (this.RelaType.Equals("4"))
                        {
                            string url1 = _connStr + "/api/Personnel/GetFormJson?keyValue=" + objSelect["SID"].ToString().Trim();
                            JObject a = ActionHelper.postJObject(url1);
                            string b = a["Result"].ToString().Trim();
                            string c = a["Message"].ToString().Trim();
                            JObject obj3 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(a["Data"].ToString().Trim());
                            objSelect = obj3;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("人员姓名不能为空！");
            }
        }

        /// <summary>
        /// Downloads the image at url and writes it as a JPEG into the Head folder under the
        /// working directory. Network, decoding and write failures throw to the caller.
        /// </summary>
        public void Down(string url, string dtnow)
        {
            WebRequest request = WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
            // Both paths are made absolute before comparing. A name holding "..\" or a rooted path
            // that would leave the Head folder is refused with ArgumentException, which
            // btnSave_Click reports as a portrait error.
            string headDir = Path.GetFullPath("./Head/");
            string headPath = Path.GetFullPath(Path.Combine(headDir, dtnow));
            if (!headPath.StartsWith(headDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid head image file name.", "dtnow");
            }
            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
            image.Save(headPath, System.Drawing.Imaging.ImageFormat.Jpeg);

            MemoryStream ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            image.Dispose();
            }
        }

        /// <summary>
        /// Handles clicks on all four relation icons and tells them apart by the control's Name.
        /// rela only feeds the refusal message.
        /// </summary>
        private void imgRela1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image image1 = sender as System.Windows.Controls.Image;
            string rela = string.Empty;
            switch (image1.Name)
            {
                case "imgRela1":
                    rela = "父亲";
                    break;
                case "imgRela2":
                    rela = "配偶";
                    break;
                case "imgRela3":
                    rela = "兄妹";
                    break;
                case "imgRela4":
                    rela = "子女";
                    break;
            }

            // A person added with no relative (RelaType "5") has no record to add relatives to.
            if (objSelect == null) return;
            // A selected person recorded as a spouse ("1") gets a refusal for every relation. Any
            // other code switches the page to add mode.
            if (objSelect["RelaType"].ToString().Trim().Equals("1"))
            {
                MessageBox.Show(BasicName + " 为配偶，不能添加 " + rela, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                // All four icons go back to their plain images before the clicked one is
                // highlighted, so only the clicked icon stays highlighted.
                imgRela1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add2.png"));
                imgRela2.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add1.png"));
                imgRela3.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add3.png"));
                imgRela4.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add4.png"));
                // Setting _isNew here, and RelaType in the case below, makes the next save create
                // a new person related to objSelect. clearData also drops any pending portrait
                // upload.
                _isNew = true;
                clearData();
                switch (image1.Name)
                {
                    case "imgRela1":
                        image1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add2-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的父亲";
                        RelaType = "4";
                        txt_surname.Text = objSelect["surname"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        // Same generation arithmetic as Page_Loaded: one less for a father, one
                        // more for a child, the same for a spouse or sibling.
                        txt_generation.Text = (int.Parse(objSelect["Generation"].ToString().Trim()) - 1).ToString();
                        break;
                    case "imgRela2":
                        image1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add1-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的配偶";
                        RelaType = "1";
                        string sex = objSelect["Sex"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        if (sex.Equals("男"))
                        {
                            txt_sex.SelectedIndex = 1;
                        }
                        txt_surname.Text = string.Empty;
                        txt_generation.Text = objSelect["Generation"].ToString().Trim();
                        break;
                    case "imgRela3":
                        image1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add3-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的兄妹";
                        RelaType = "3";
                        txt_surname.Text = objSelect["surname"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        txt_generation.Text = objSelect["Generation"].ToString().Trim();
                        break;
                    case "imgRela4":
                        image1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add4-1.png"));
                        txtDataTitle.Text = "添加 " + BasicName + " 的子女";
                        RelaType = "2";
                        string sex1 = objSelect["Sex"].ToString().Trim();
                        txt_sex.SelectedIndex = 0;
                        if (sex1.Equals("男"))
                        {
                            txt_surname.Text = objSelect["surname"].ToString().Trim();
                        }
                        else
                        {
                            txt_surname.Text = string.Empty;
                        }
                        txt_sex.SelectedIndex = 0;
                        txt_generation.Text = (int.Parse(objSelect["Generation"].ToString().Trim()) + 1).ToString();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Resets only the form. _isNew, RelaType and objSelect keep their values, so a save after
        /// a reset still adds to or updates the same target.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            clearData();
        }

        /// <summary>
        /// Returns every input to its default, the relation icons to their plain images and the
        /// portrait to userFaceMan.png. It clears _headimgFile so an earlier upload is not linked
        /// on the next save.
        /// </summary>
        private void clearData()
        {
            txt_surname.Text = "";
            txt_lastname.Text = "";
            txt_sex.Text = "";
            txt_birthdate.Text = "";
            txt_cjcj.Text = "";
            txt_word.Text = "";
            txt_number.Text = "";
            txt_nation.Text = "";
            txt_idcardno.Text = "";
            txt_seniority.Text = "";
            txt_sid.Text = "";
            txt_beforename.Text = "";
            txt_education.Text = "";
            txt_occupation.Text = "";
            txt_marriage.Text = "";
            radlive.IsChecked = true;
            txt_deathdate.Text = "";
            txt_buried.Text = "";
            txt_origin.Text = "";
            txt_telephone.Text = "";
            txt_birthaddress.Text = "";
            txt_homeaddress.Text = "";
            txt_resume.Text = "";
            txt_note1.Text = "";
            txt_note2.Text = "";
            txt_information.Text = "";

            // Index 0 shows 2 in both lists once Page_Loaded has filled them.
            txt_sort.SelectedIndex = 0;
            txt_generation.SelectedIndex = 0;

            imgRela1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add2.png"));
            imgRela2.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add1.png"));
            imgRela3.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add3.png"));
            imgRela4.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add4.png"));

            System.Windows.Media.ImageBrush headImgb = new System.Windows.Media.ImageBrush();
            headImgb.ImageSource = new BitmapImage(new Uri("userFaceMan.png", UriKind.Relative));
            UserHeadImg1.Fill = headImgb;
            _headimgFile = "";
        }

        /// <summary>
        /// ScrollToVerticalOffset sets an absolute offset. A wheel step down (Delta -120) moves to
        /// offset 120 from the top, and a step up asks for -120, wherever the list was before.
        /// </summary>
        private void gridCard_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            scrList.ScrollToVerticalOffset(-e.Delta);
        }

        /// <summary>
        /// Each row's DataContext is a JSON object whose sUserCord holds the SID to load; an empty
        /// value marks a row with no record behind it. Loading switches to edit mode, replaces
        /// objSelect and refills the form, but leaves the relation list unchanged.
        /// </summary>
        private void btnEdit2_Click(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image image1 = sender as System.Windows.Controls.Image;
            JObject obj1 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(image1.DataContext.ToString());
            string sUserUrl = obj1["sUserCord"].ToString().Trim();
            if (sUserUrl.Equals(string.Empty))
            {
                MessageBox.Show("当前项不允许编辑！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                string url1 = _connStr + "/api/Personnel/GetFormJson?keyValue=" + sUserUrl;
                _isNew = false;
                JObject postObj = ActionHelper.postJObject(url1);
                string Result1 = postObj["Result"].ToString().Trim();
                string Message1 = postObj["Message"].ToString().Trim();
                JObject obj2 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(postObj["Data"].ToString().Trim());
                objSelect = obj2;
                fillPersonInfo(obj2);
                imgRela1.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add2.png"));
                imgRela2.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add1.png"));
                imgRela3.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add3.png"));
                imgRela4.Source = new BitmapImage(new Uri("pack://application:,,,/FamilyTree;component/Image/add4.png"));
            }
        }
        /// <summary>
        /// Copies every field of obj2 into both a fresh _PE and the form, so _PE keeps the values
        /// as loaded for btnSave_Click. It also sets BasicName, which later titles and prompts use.
        /// int.Parse throws if Uid is missing or is not a number.
        /// </summary>
        private void fillPersonInfo(JObject obj2)
        {
            _PE = new PersonnalEntity();
            _PE.Uid = int.Parse(obj2["Uid"].ToString().Trim());
            _PE.Userid = obj2["Userid"].ToString().Trim();
            txt_sid.Text = _PE.Sid = obj2["SID"].ToString().Trim();
            txtBasicName.Text = BasicName = _PE.Name = obj2["Name"].ToString().Trim();
            txt_surname.Text = _PE.surname = obj2["surname"].ToString().Trim();
            txt_lastname.Text = _PE.lastname = obj2["lastname"].ToString().Trim();
            txt_sex.Text = _PE.Sex = obj2["Sex"].ToString().Trim();
            txt_idcardno.Text = _PE.IDCardNo = obj2["IDCardNo"].ToString().Trim();
            txt_sort.Text = _PE.Sort = obj2["Sort"].ToString().Trim();
            txt_cjcj.Text = _PE.cjcj = obj2["cjcj"].ToString().Trim();
            txt_generation.Text = _PE.Generation = obj2["Generation"].ToString().Trim();
            _PE.AliveFlag = obj2["AliveFlag"].ToString().Trim();
            // AliveFlag "0" checks radlive and hides the death date and burial fields. Any other
            // value checks radlive1 and shows them.
            if (_PE.AliveFlag == "0")
            {
                radlive.IsChecked = true;
                show1.Visibility = Visibility.Hidden;
                show2.Visibility = Visibility.Hidden;
                txt_deathdate.Visibility = Visibility.Hidden;
                txt_buried.Visibility = Visibility.Hidden;
            }
            else
            {
                radlive1.IsChecked = true;
                show1.Visibility = Visibility.Visible;
                show2.Visibility = Visibility.Visible;
                txt_deathdate.Visibility = Visibility.Visible;
                txt_buried.Visibility = Visibility.Visible;
            }
            txt_seniority.Text = _PE.Seniority = obj2["Seniority"].ToString().Trim();
            // An empty BirthDate stays empty. Otherwise it is parsed and reduced to the date, so
            // "1990-05-03T00:00:00" becomes "1990-05-03". A value that DateTime.Parse cannot read
            // throws out of fillPersonInfo.
            _PE.BirthDate = obj2["BirthDate"].ToString().Trim() == string.Empty ? string.Empty : DateTime.Parse(obj2["BirthDate"].ToString()).ToString("yyyy-MM-dd").Trim();
            if (_PE.BirthDate == string.Empty)
            {
                txt_birthdate.Text = string.Empty;
            }
            else
            {
                txt_birthdate.Text = _PE.BirthDate;
            }
            txt_birthaddress.Text = _PE.BirthAddress = obj2["BirthAddress"].ToString().Trim();
            txt_deathdate.Text = _PE.DeathDate = obj2["DeathDate"].ToString().Trim();
            txt_buried.Text = _PE.Buried = obj2["Buried"].ToString().Trim();
            txt_word.Text = _PE.Word = obj2["Word"].ToString().Trim();
            txt_number.Text = _PE.Number = obj2["Number"].ToString().Trim();
            txt_beforename.Text = _PE.BeforeName = obj2["BeforeName"].ToString().Trim();
            txt_nation.Text = _PE.Nation = obj2["Nation"].ToString().Trim();
            txt_telephone.Text = _PE.Telephone = obj2["Telephone"].ToString().Trim();
            txt_education.Text = _PE.Education = obj2["Education"].ToString().Trim();
            txt_occupation.Text = _PE.Occupation = obj2["Occupation"].ToString().Trim();
            txt_origin.Text = _PE.Origin = obj2["Origin"].ToString().Trim();
            txt_marriage.Text = _PE.Marriage = obj2["Marriage"].ToString().Trim();
            txt_homeaddress.Text = _PE.HomeAddress = obj2["HomeAddress"].ToString().Trim();
            txt_resume.Text = _PE.Resume = obj2["Resume"].ToString();
            txt_information.Text = _PE.Information = obj2["Information"].ToString();
            _PE.GenealogyID = obj2["GenealogyID"].ToString().Trim();
            _PE.GenealogyName = obj2["GenealogyName"].ToString().Trim();
            txt_note1.Text = _PE.Note1 = obj2["Note1"].ToString();
            txt_note2.Text = _PE.Note2 = obj2["Note2"].ToString();
            _PE.Note3 = obj2["Note3"].ToString().Trim();
            _PE.Note4 = obj2["Note4"].ToString().Trim();
            // Headimg and Background are not taken from obj2; the portrait is fetched separately
            // below.
            _PE.Headimg = "";
            _PE.Background = "";
            _PE.FatherSID = obj2["FatherSID"].ToString().Trim();
            _PE.FatherName = obj2["FatherName"].ToString().Trim();
            _PE.RelaType = obj2["RelaType"].ToString().Trim();
            txtDataTitle.Text = obj2["Name"].ToString().Trim() + " 信息维护";
            //设置头像
            try
            {
                // A Result of "0" means Data is the portrait's address, which is used directly as
                // the image source. Otherwise the default image is shown and any pending upload is
                // dropped. Failures here are only reported, so the fields already filled above
                // stay filled.
                string userHeandUrl = _connStr + "/api/User/GetUserHeadImg?sid=" + _PE.Sid;
                string sJson = HttpClientHelper.GetResponse(userHeandUrl);
                JObject objs = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(sJson);
                if (objs["Result"].ToString().Trim().Equals("0"))
                {
                    string headUrl = (string)objs["Data"];
                    System.Windows.Media.ImageBrush headImgb = new System.Windows.Media.ImageBrush();
                    headImgb.ImageSource = new BitmapImage(new Uri(headUrl, UriKind.RelativeOrAbsolute));
                    UserHeadImg1.Fill = headImgb;
                }
                else
                {
                    System.Windows.Media.ImageBrush headImgb = new System.Windows.Media.ImageBrush();
                    headImgb.ImageSource = new BitmapImage(new Uri("userFaceMan.png", UriKind.Relative));
                    UserHeadImg1.Fill = headImgb;
                    _headimgFile = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Rows carry the SID in sUserCord and a display name in relativesName. After the delete
        /// attempt, confirmed or not, the relation list is reloaded for the person in _PE, with "1"
        /// for a spouse and "0" otherwise.
        /// </summary>
        private void btnDel2_Click(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image image1 = sender as System.Windows.Controls.Image;
            JObject obj1 = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(image1.DataContext.ToString());
            string sUserUrl = obj1["sUserCord"].ToString().Trim();
            string sUserRela = obj1["relativesName"].ToString().Trim();
            if (sUserUrl.Equals(string.Empty))
            {
                MessageBox.Show("当前项不允许删除！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                deletePersonBySid(sUserRela, sUserUrl);
                //重新获取人员亲属关系信息
                if (_PE != null)
                {
                    string RelaType = _PE.RelaType.Trim();
                    string sid = _PE.Sid.Trim();
                    if (RelaType.Equals("1"))
                    {
                        sUserUrl = _PE.FatherSID;
                    }
                    else
                    {
                        RelaType = "0";
                    }
                    initRelaData(sid, RelaType);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation and posts DeletePeople only on OK. The server's Message is shown
        /// whatever the Result. Any exception is shown and swallowed, so the caller always goes on
        /// to its refresh.
        /// </summary>
        private void deletePersonBySid(string info, string SID)
        {
            try
            {
                string desc = string.Empty;

                MessageBoxResult result = MessageBox.Show("您确定删除 " + info + " 的人员信息吗？" + desc, "提示", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.OK)
                {
                    string url = _connStr + "/api/Personnel/DeletePeople?SID=" + SID;
                    string sJson = HttpClientHelper.PostResponse(url, string.Empty);

                    JObject objs = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(sJson);
                    string Result = objs["Result"].ToString().Trim();
                    string Message = objs["Message"].ToString().Trim();
                    MessageBox.Show(Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Fetches the relations for sid and relaType and binds the returned array to gridCard,
        /// whose rows carry the JSON that btnEdit2_Click and btnDel2_Click read. A non-"0" Result
        /// clears the list. An exception leaves the previous list in place and shows the message.
        /// </summary>
        private void initRelaData(string sid, string relaType)
        {
            try
            {
                string url = _connStr + "/api/Personnel/GetFamilyRelation?sid=" + sid + "&RelaType=" + relaType;
                string sJson = HttpClientHelper.GetResponse(url);

                JObject objs = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(sJson);
                if (objs["Result"].ToString().Trim().Equals("0"))
                {
                    JArray arr1 = (JArray)objs["Data"];
                    int RecordCount = arr1.Count;

                    gridCard.DataContext = arr1;
                }
                else
                {
                    gridCard.DataContext = null;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Snapshot of the person as last loaded by fillPersonInfo; it is null until a record is
        /// loaded. btnSave_Click reads its relation fields for existing records, and btnDel2_Click
        /// reads its SID and RelaType for the refresh.
        /// </summary>
        public PersonnalEntity _PE = null;

        /// <summary>
        /// radlive and radlive1 drive the same four controls. Each handler shows them when radlive1
        /// ends up checked and hides them otherwise.
        /// </summary>
        private void radlive_Click(object sender, RoutedEventArgs e)
        {
            if (radlive.IsChecked.Value)
            {
                show1.Visibility = Visibility.Hidden;
                show2.Visibility = Visibility.Hidden;
                txt_deathdate.Visibility = Visibility.Hidden;
                txt_buried.Visibility = Visibility.Hidden;
            }
            else
            {
                show1.Visibility = Visibility.Visible;
                show2.Visibility = Visibility.Visible;
                txt_deathdate.Visibility = Visibility.Visible;
                txt_buried.Visibility = Visibility.Visible;
            }
        }

        private void radlive1_Click(object sender, RoutedEventArgs e)
        {
            if (!radlive1.IsChecked.Value)
            {
                show1.Visibility = Visibility.Hidden;
                show2.Visibility = Visibility.Hidden;
                txt_deathdate.Visibility = Visibility.Hidden;
                txt_buried.Visibility = Visibility.Hidden;
            }
            else
            {
                show1.Visibility = Visibility.Visible;
                show2.Visibility = Visibility.Visible;
                txt_deathdate.Visibility = Visibility.Visible;
                txt_buried.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Goes back to the previous page in the main window's frame when there is history; with
        /// none, it does nothing. btnSave_Click also calls it after adding a RelaType "5" person.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (_parentWin.frmMain.CanGoBack)
            {
                _parentWin.frmMain.GoBack();
            }
        }
        private void gridCard_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 头像维护
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ellipse_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user pick images, previews one on the head ellipse and uploads it. The
            // server's Data value is kept in _headimgFile until btnSave_Click links it to a
            // person. Picking an image does not save any of the person's own fields.
            try
            {
                Microsoft.Win32.OpenFileDialog ShortcutFile = new Microsoft.Win32.OpenFileDialog();
                int iWidth = 0;
                int iHeight = 0;
                Int64 filesize = 0;
                ShortcutFile.Filter = "图片文件(jpg,png,gif,bmp)|*.jpg;*.png;*.gif;*.bmp";
                ShortcutFile.Multiselect = true;
                if (ShortcutFile.ShowDialog() == true)
                {
                    /* 返回文件名/路径串 */
                    string CurrentShortcut = ShortcutFile.FileName.Trim();
                    // The loop measures each selected file, so iWidth, iHeight and filesize end up
                    // describing the last entry of FileNames, while the preview and the upload use
                    // FileName.
                    for (int i = 0; i < ShortcutFile.FileNames.Length; i++)
                    {
                        //这里的Width和Height是图片的实际宽度和高度
                        System.Drawing.Bitmap imges = new System.Drawing.Bitmap(ShortcutFile.FileNames[i].ToString());
                        iWidth = imges.Width;
                        iHeight = imges.Height;
                        //获取图片大小
                        System.IO.FileInfo fi = new System.IO.FileInfo(ShortcutFile.FileNames[i].ToString());
                        // Size in KB, rounded up: 1500 bytes gives 1, plus 1 for the remainder, so
                        // 2.
                        filesize = fi.Length / 1024;
                        if (fi.Length % 1024 > 0) { filesize = filesize + 1; }
                    }

                    System.Windows.Media.ImageBrush headImgb = new System.Windows.Media.ImageBrush();
                    headImgb.ImageSource = new BitmapImage(new Uri(CurrentShortcut, UriKind.RelativeOrAbsolute));
                    UserHeadImg1.Fill = headImgb;
                    try
                    {
                        int myiWidth = iWidth;
                        int myiHeight = iHeight;
                        // The warning needs width, height and size all above 501, so a 600 by 600
                        // image of 300 KB passes and is uploaded. When the warning shows, nothing
                        // is uploaded, but the preview already shows the new image and
                        // _headimgFile keeps its previous value.
                        if (myiWidth > 501 & myiHeight > 501 & filesize > 501)
                        {
                            MessageBox.Show("温馨提示：您上传的图片宽：" + iWidth.ToString() + ",图片高：" + iHeight.ToString() + ",图片大小：" + filesize.ToString() + "K" + "\n 为了显示美观建议您修改上传图片尺寸或者质量，系统要求：尺寸不能大于500*500，质量不能超过500K.");//提示
                        }
                        else
                        {
                            string url = _connStr + "/api/Upload/UploadMemorialHeadImg";

                            // postFileObject sends the file. Its Result and Message are read but
                            // only Data is kept, and a failing call lands in the inner catch with
                            // a prompt to choose the image again.
                            JObject postResult = ActionHelper.postFileObject(url,CurrentShortcut);

                            string Result = postResult["Result"].ToString().Trim();
                            string Message = postResult["Message"].ToString().Trim();
                            _headimgFile = postResult["Data"].ToString().Trim();
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("温馨提示：头像上传异常，请重新选择上传！");
                    }
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

    }
}
