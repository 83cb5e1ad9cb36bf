/*
 * Runs a WPF page that lists registration-form records for the selected group and shows one
 * record's family members in a popup. It can also link a record to an existing person SID through
 * a paged search popup, and import the members into the genealogy backend. Each server call is a
 * synchronous HTTP request built from _connStr, and the Result code that means success differs by
 * endpoint. _HuZhuId and _HuZhuSID are set when a record is opened or matched, and later handlers
 * read them. The import resolves each member's father SID through a dictionary keyed by
 * five-character relation codes, which is filled in row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FamilyTree.Model;
using System.Net.Http;
using System.Data;
using System.Windows.Threading;

namespace FamilyTree
{
    /// <summary>
    /// PageRegisteForm.xaml 的交互逻辑
    /// </summary>
    public partial class PageRegisteForm : Page
    {
        /// <summary>
        /// Owner window; initJPProjectData reads the logged-in user's uid from its _USER.
        /// </summary>
        MainWindow _parentWin;
        /// <summary>
        /// Server base address, set in Page_Loaded; every URL in this page is built on it, so it
        /// must be set before any request.
        /// </summary>
        string _connStr = "";
        //定义分页数据变量
        private int  _start;
        /// <summary>
        /// Paging state for gridPerson. _end holds the page size rather than an end index, and it
        /// is sent to the server as "end" next to the start offset.
        /// </summary>
        private int  _end;
        private int  _selCount;
        /// <summary>
        /// Total match count, taken from the Result field of GetGenealogyGroupUser; the page count
        /// is derived from it.
        /// </summary>
        private int  _sum1;
        /// <summary>
        /// Current page number of gridPerson, starting at 1.
        /// </summary>
        private int  _pN;

        /// <summary>
        /// Registration record Id and SID of the record last opened or matched; the save, match and
        /// export calls read these.
        /// </summary>
        string _HuZhuId = "";
        string _HuZhuSID = "";
        /// <summary>
        /// Filled by GetHuZhuInfo; btnSave_Click refuses to import while the generation is 0 or
        /// less or the surname is empty.
        /// </summary>
        int _HuZhuGeneration;
        string _SurName = "";

        public PageRegisteForm(MainWindow ParentWindow)
        {
            InitializeComponent();
            _parentWin = ParentWindow;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The address must be loaded first, because both init calls below build URLs from it.
            _connStr = ReadConfig.getIp();
            //初始化变量
            _start = 0;
            // Page size comes from the selCount text, so a non-numeric text throws here.
            _end =_selCount= int.Parse(selCount.Text.ToString().Trim());
            _pN = 1;

            // Fills cbProject and selects index 0, so initData has a SelectedValue to work with.
            initJPProjectData();    //初始化项目

            initData();
        }

        private void initJPProjectData()
        {
            string userid = _parentWin._USER.uid.ToString().Trim();
            // The endpoint returns the groups this user may access.
            string HttpUrl = _connStr + "/api/Genealogy/GenealogyGroupRight?p_UserID=" + userid;
            string getresult = HttpClientHelper.GetResponseAuthority(HttpUrl);
            JObject getresultobj = (JObject)JsonConvert.DeserializeObject(getresult);
            // This endpoint signals success with Result "1"; cbProject keeps no items otherwise,
            // yet index 0 is still requested.
            if (((object)getresultobj["Result"]).ToString().Trim().Equals("1"))
            {
                JArray jsonVals = (JArray)getresultobj["Data"];
                cbProject.ItemsSource = jsonVals;
            }
            cbProject.SelectedIndex = 0;
        }

        private void initComb()
        {
            // With no group selected, cbxGen2 keeps its previous items.
            if (cbProject.SelectedIndex == -1) return;
            string groupId = cbProject.SelectedValue + "";
            if (string.IsNullOrEmpty(groupId)) return;

            string HttpUrl = _connStr + "/api/Genealogy/GetGenealogyIDNamebyGroup?groupId=" + groupId;
            string result = HttpClientHelper.GetResponse(HttpUrl);
            JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
            // Success is Result "0" here, unlike the group list call.
            if (((object)resultObj["Result"]).ToString().Equals("0"))
            {
                JArray jsonVals = (JArray)resultObj["Data"];

                // An "all" entry with GenealogyID 0 is placed first, so SelectedIndex 0 always
                // selects it when the list loads.
                JObject dataheader = new JObject { { "GenealogyID", 0 }, { "GenealogyName", "--全部--" } };
                jsonVals.AddFirst(dataheader);
                cbxGen2.ItemsSource = jsonVals;
                cbxGen2.SelectedIndex = 0;
            }
            else
            {
                // On any other Result the combo box is left empty, and initPersonGrid then sends
                // an empty genealogyId.
                cbxGen2.ItemsSource = null;
            }
        }

        /// <summary>
        /// Reloads the genealogy combo box and the main record list for the selected group. An
        /// exception leaves gridMain's DataContext unchanged.
        /// </summary>
        private void initData()
        {
            try
            {
                string groupId = cbProject.SelectedValue + "";
                if (string.IsNullOrEmpty(groupId)) return;

                initComb();

                // The key is empty and the page size is fixed at 2000, so all records up to 2000
                // come back in a single request.
                string HttpUrl = "{0}/api/RegistForm/GetMainPersonList?groupid={1}&key=&pageindex=1&pagesize=2000";
                HttpUrl = String.Format(HttpUrl, _connStr, groupId);
                string result = HttpClientHelper.GetResponse(HttpUrl);
                JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
                int res = int.Parse(resultObj["Result"].ToString());
                // A positive Result counts as success for this endpoint; 0 or a negative value
                // clears the grid.
                if (res > 0)
                {
                    JArray dataObj = (JArray)resultObj["Data"];
                    gridMain.DataContext = dataObj;
                }
                else
                {
                    gridMain.DataContext = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads the members of one registration record into gridSub. A failure sets the
        /// DataContext to null.
        /// </summary>
        private void initSubData(string mainid)
        {
            try
            {
                string HttpUrl = "{0}/api/RegistForm/GetRelationPersonList?mainId={1}";
                HttpUrl = String.Format(HttpUrl, _connStr, mainid);
                string result = HttpClientHelper.GetResponse(HttpUrl);
                JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
                int res = int.Parse(resultObj["Result"].ToString());
                if (res == 0)
                {
                    // The rows are stored as a typed list because btnSave_Click casts
                    // gridSub.DataContext back to List<jp_registform_person>.
                    List<jp_registform_person> subList = JsonConvert.DeserializeObject<List<jp_registform_person>>(resultObj["Data"] + "");
                    gridSub.DataContext = subList;
                }
                else
                {
                    gridSub.DataContext = null;
                }
            }
            catch (Exception)
            {
                gridSub.DataContext = null;
            }
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            initData();
        }

        private void gridMain_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DataGrid dg = sender as DataGrid;
            if (dg == null || dg.CurrentItem == null) return;

            // CurrentItem is a JToken from the bound JArray; its JSON text is parsed again to read
            // Id and SID.
            JObject detailObj = (JObject)JsonConvert.DeserializeObject(dg.CurrentItem.ToString());
            string datailId = detailObj["Id"]+"";
            // These fields remember which record the popup shows, so btnSave_Click and
            // UpdateHuZhuExported act on that record.
            _HuZhuId = datailId;
            _HuZhuSID = detailObj["SID"]+"";

            popBaseInfo.IsOpen = true;
            // The main grid stays disabled until one of the popup's close or cancel buttons
            // re-enables it.
            mainGrid.IsEnabled = false;

            initSubData(datailId);
        }

        private void gridMain_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row headers show 1-based positions, for example 1 for the row at index 0.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        /// <summary>
        /// Does the same as a double-click, but starts from the Image in a row, whose DataContext
        /// is that row's JObject.
        /// </summary>
        private void btnEdit_Click(object sender, MouseButtonEventArgs e)
        {
            Image btnImage = sender as Image;

            JObject detailObj = (JObject)JsonConvert.DeserializeObject(btnImage.DataContext.ToString());
            string datailId = detailObj["Id"] + "";
            _HuZhuId = datailId;
            _HuZhuSID = detailObj["SID"] + "";

            popBaseInfo.IsOpen = true;
            mainGrid.IsEnabled = false;

            initSubData(datailId);
        }

        private void btnCloseMember_Click(object sender, RoutedEventArgs e)
        {
            popBaseInfo.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        /// <summary>
        /// Fetches the generation and surname of the person whose SID is _HuZhuSID. Both fields are
        /// reset first, so a failed lookup leaves 0 and "", which btnSave_Click rejects.
        /// </summary>
        private void GetHuZhuInfo()
        {
            _HuZhuGeneration = 0;
            _SurName = "";
            string HttpUrl = _connStr + "/api/Personnel/GetPerson?sid=" + _HuZhuSID;
            string result = HttpClientHelper.GetResponse(HttpUrl);
            JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
            if (resultObj["Result"] + "" == "0")
            {
                int genNum = 0;
                // TryParse keeps genNum at 0 when Generation is missing or not numeric.
                int.TryParse(resultObj["Data"]["Generation"] + "", out genNum);

                _HuZhuGeneration = genNum;
                _SurName = resultObj["Data"]["surname"] + "";
            }
        }

        /// <summary>
        /// Imports the opened record's members into the genealogy, one row at a time in grid order.
        /// Each member's father SID comes from relationIdSet, keyed by an earlier row's relation
        /// code. Rows added before a failure stay added.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // _HuZhuSID is only set once the record has been matched through btnMatch_Click
                // and reloaded.
                if (_HuZhuSID == "")
                {
                    MessageBox.Show("户主SID不能为空，请先匹配老族谱人员", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                GetHuZhuInfo();

                if (_HuZhuGeneration <= 0 || _SurName == "")
                {
                    MessageBox.Show("未查到户主信息，导入失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                // Drops the last five characters of _HuZhuSID; for a 12-character SID, g2 is the
                // first 7. An SID shorter than five characters makes Substring throw, which the
                // outer catch reports.
                string g2 = _HuZhuSID.Substring(0, _HuZhuSID.Length - 5); //前期大宗族的一代族号

                if (string.IsNullOrEmpty(g2)) return;

                //获取当前户的家庭成员
                List<jp_registform_person> datagrid = (List<jp_registform_person>)gridSub.DataContext;
                // If initSubData failed, the cast gives null and Count throws into the outer
                // catch.
                if (datagrid.Count == 0) return;
                //先找到户主的节点
                bool hashuzhu = false;
                // Index of the first row with relation "41100". The main loop only reads rows
                // after it, so members must be listed after that row.
                int startpoint = 0;   //从此点开始读取后面的节点内容

                //计算节点id组合字典
                Dictionary<string, string> relationIdSet;
                List<jp_registform_person> needAddMaShenList;

                // Only the first "41100" row is used; any later one is skipped inside the main
                // loop.
                for (int i = 0; i < datagrid.Count; i++)
                {
                    if (datagrid[i].Relation == "41100")
                    {
                        hashuzhu = true;
                        startpoint = i;
                        break;
                    }
                }

                if (!hashuzhu)
                {
                    MessageBox.Show("户主不在家庭成员中，不能导入", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }

                relationIdSet = new Dictionary<string, string>();
                // Selects rows whose relation starts with "311", other than "31100", that are not
                // in the old genealogy and have no SID. For example, "31110" qualifies and "31100"
                // does not.
                needAddMaShenList = datagrid.Where(x => x.Relation.StartsWith("311") && x.Relation != "31100" && x.InOldGenealogy == 0 && string.IsNullOrEmpty(x.SID)).ToList();
                // These rows are added under the father of _HuZhuSID before the main loop, so
                // later rows that look up their keys can find them.
                if (needAddMaShenList.Count > 0)
                {
                    string sid = "";
                    string HttpUrl = _connStr + "/api/Family/GetFatherbySubSID?SID=" + _HuZhuSID;
                    string result = HttpClientHelper.GetResponse(HttpUrl);
                    JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
                    // This endpoint reports success with Result "1"; the first entry's FatherSID
                    // is used.
                    if (resultObj["Result"] + "" == "1") sid = resultObj["Data"][0]["FatherSID"] + "";
                    if (string.IsNullOrEmpty(sid))
                    {
                        MessageBox.Show("未查到户主父亲，导入母亲失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }
                    // The father's SID is stored under "31100", so rows that derive that key can
                    // find their father.
                    relationIdSet.Add("31100", sid);

                    foreach (jp_registform_person mashen in needAddMaShenList)
                    {
                        PersonnalEntity person = GetPersonEntity(mashen);
                        person.GenealogyID = g2;  //族别
                        person.GenealogyName = "";
                        person.FatherSID = sid;  //上级族号 父亲
                        person.FatherName = "";
                        person.RelaType = "1"; //父系
                        if (string.IsNullOrEmpty(person.Generation))
                            person.Generation = (_HuZhuGeneration - 1 < 0 ? "0" : _HuZhuGeneration - 1 + "");

                        // DoAddPerson already showed the server's message on failure, so the
                        // import just stops.
                        string mashenID = DoAddPerson(person, mashen.Id);
                        if (string.IsNullOrEmpty(mashenID)) return;

                        // Dictionary.Add throws on a repeated relation code, which ends the import
                        // through the outer catch.
                        relationIdSet.Add(mashen.Relation, mashenID);
                    }
                }

                //开始执行插入操作
                //先插入户主
                relationIdSet.Add("41100", _HuZhuSID);

                // Processes rows in order, so a row's father key must already have been added by
                // an earlier row or step.
                for (int i = startpoint + 1; i < datagrid.Count; i++)
                {
                    //开始循环导入
                    string relation = datagrid[i].Relation;
                    string inOldGenealogy = datagrid[i].InOldGenealogy + "";
                    //对于有SID的人员，不会做Insert
                    //四种SID来源
                    //1.老族谱匹配带入(InOldGenealogy=1)
                    //2.新族谱扫描(InOldGenealogy=0,没有父节点--这种情况不会出现,继承了马身的情况在前面已经处理)
                    //3.访问者带入界面已有族号(InOldGenealogy=0)
                    //4.新族谱已经录入，带入族号(InOldGenealogy=0)
                    string fatherSid = "";
                    string relatype = "";

                    if (relation == "41100")
                    {
                        //户主已经在前面插入
                        continue;
                    }

                    // A non-zero fourth digit takes the father's key from the same code with that
                    // digit set to 0. For example, "41210" becomes "41200", with relatype "1".
                    if (relation.Substring(3, 1) != "0")
                    {
                        //配偶的父亲是
                        string fatherRe = relation.Substring(0, 3) + "0" + relation.Substring(4, 1);
                        // A missing key leaves fatherSid empty, and the check after the branches
                        // stops the import.
                        try
                        {
                            fatherSid = relationIdSet[fatherRe];
                        }
                        catch
                        {
                        }
                        relatype = "1";
                    }
                    else
                    {
                        // Relation codes starting with "6" choose their father by the fifth digit.
                        if (relation.StartsWith("6"))
                        {
                            //需要判断此女应该认哪个父亲，来往老族谱上面贺
                            if (relation.Substring(4, 1) == "0" || relation.Substring(4, 1) == "1")
                            {
                                //取本人父亲
                                string fatherRe = "51100";
                                // With a fifth digit of 0 or 1, for example "61101", the father
                                // key is "51100".
                                try
                                {
                                    fatherSid = relationIdSet[fatherRe];
                                }
                                catch
                                {
                                }
                                relatype = "2";
                            }
                            else
                            {
                                // Otherwise the fifth digit picks the father row; "61102" becomes
                                // "51200".
                                string fatherRe = "51" + relation.Substring(4, 1) + "00";
                                try
                                {
                                    fatherSid = relationIdSet[fatherRe];
                                }
                                catch
                                {
                                }
                                relatype = "2";
                            }
                        }
                        else
                        {
                            //后代的父亲是上面一代的父亲
                            int upGen = int.Parse(relation.Substring(0, 1)) - 1;
                            // Other rows hang under the first-digit-minus-one row ending in
                            // "1100"; for example, "51200" looks up "41100".
                            string fatherRe = upGen + "1100";
                            try
                            {
                                fatherSid = relationIdSet[fatherRe];
                            }
                            catch
                            {
                            }
                            relatype = "2";
                        }

                    }
                    PersonnalEntity person = GetPersonEntity(datagrid[i]);
                    person.GenealogyID = g2;  //族别
                    person.GenealogyName = "";
                    person.FatherSID = fatherSid;  //上级族号 父亲
                    person.FatherName = "";
                    person.RelaType = relatype; //父系
                    // The default generation is the first digit minus 4 plus _HuZhuGeneration,
                    // clamped at 0. For example, "51200" with generation 20 gives 21, and "31110"
                    // gives 19.
                    if (string.IsNullOrEmpty(person.Generation))
                    {
                        int gen = int.Parse(relation.Substring(0, 1)) - 4 + _HuZhuGeneration;
                        person.Generation = (gen < 0 ? "0" : gen + "");
                    }
                    // The check comes before any insert, so the row that lacks a father is not
                    // added.
                    if (string.IsNullOrEmpty(fatherSid))
                    {
                        MessageBox.Show("用户" + person.Name + "未找到父节点，导入失败", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }


                    // A row that already has an SID is not sent to the server; its SID is recorded
                    // so later rows can use it as a father.
                    if (!string.IsNullOrEmpty(datagrid[i].SID))
                    {
                        //已经有SID，不需要再做插入
                        relationIdSet.Add(relation, datagrid[i].SID);
                    }
                    else
                    {
                        //判断是否已经在老族谱，
                        if (inOldGenealogy == "1")
                        {
                            //新旧关联人员在该节点上人不会有出入，名字相同的话即认为是已经存在的人员，不做插入，直接带入SID
                            string HttpUrl = _connStr + "/api/Family/GetChildbyName?fatherSID=" + fatherSid + "&subName=" + person.Name;
                            // The name is added to the URL as it stands.
                            string result = HttpClientHelper.GetResponse(HttpUrl);
                            JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
                            // Result "0" means a child with that name exists under fatherSid; that
                            // child's SubSID is reused and no insert is made.
                            if (resultObj["Result"] + "" == "0")
                            {
                                string sid = resultObj["Data"][0]["SubSID"] + "";
                                relationIdSet.Add(relation, sid);
                                continue;
                            }
                        }

                        // Reached for rows with no SID whose old-genealogy lookup was skipped or
                        // found nothing.
                        string subid = DoAddPerson(person, datagrid[i].Id);
                        // If DoAddPerson fails it returns "", and the import stops here.
                        if (string.IsNullOrEmpty(subid)) return;
                        relationIdSet.Add(relation, subid);
                    }
                }

                //标记户主已导出
                UpdateHuZhuExported(_HuZhuId);

                // Reached only after every row has been handled without an early return.
                MessageBox.Show("导入完毕", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                // Reports exceptions thrown anywhere in the import, including bad substrings,
                // failed casts and repeated dictionary keys; rows already inserted stay inserted.
                MessageBox.Show("导入发生错误：" + ex.Message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Marks the registration record as exported on the server; the reply is parsed but not
        /// checked.
        /// </summary>
        private void UpdateHuZhuExported(string registFormId)
        {
            string HttpUrl = _connStr + "/api/RegistForm/SetHuZhuExported?id=" + registFormId;
            string result = HttpClientHelper.GetResponse(HttpUrl);
            JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
        }


        /// <summary>
        /// Posts a new person and, on success, records the returned SID on the registration row. It
        /// returns that SID, or "" after showing the server message.
        /// </summary>
        private string DoAddPerson(PersonnalEntity person, int registFormPersonId)
        {
            string HttpUrl = _connStr + "/api/Personnel/AddPeople";
            string data = JsonConvert.SerializeObject(person);
            JObject resultObj = ActionHelper.postJObject(HttpUrl, data);

            string result = ((object)resultObj["Result"]).ToString().Trim();
            string message = ((object)resultObj["Message"]).ToString().Trim();
            // Data.SID is read before the result check, so a reply without a Data object throws
            // even when the add failed.
            string subid = resultObj["Data"]["SID"] + "";
            // Only Result "10" counts as success for this endpoint.
            if (result != "10")
            {
                MessageBox.Show(message, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return "";
            }
            else
            {
                //修改RelationPersonSID
                string HttpUrl2 = _connStr + "/api/RegistForm/SetRelationPersonSID?id=" + registFormPersonId + "&sid=" + subid;
                string result2 = HttpClientHelper.GetResponse(HttpUrl2);
                JObject resultObj2 = (JObject)JsonConvert.DeserializeObject(result2);
                return subid;
            }
        }

        /// <summary>
        /// 把页面的临时人员信息根据世系和性别信息，转化为族谱后台人员数据结构
        /// </summary>
        /// <param name="familyPerson">登记表中的家庭成员</param>
        /// <returns>族谱后台需要的person信息</returns>
        private PersonnalEntity GetPersonEntity(jp_registform_person familyPerson)
        {
            string name = familyPerson.Name;
            string _SurName = familyPerson.Surname;
            // TrimStart removes every leading copy of the surname's first character, not just one.
            // For surname "A" and name "AAB", lastname becomes "B"; with no surname, the full name
            // is kept.
            string lastname = string.IsNullOrEmpty(_SurName) ? name : name.TrimStart(_SurName.ToCharArray()[0]);

            // Generation is copied as text; btnSave_Click fills in a value only when this string
            // is empty.
            string gen = familyPerson.Generation + "";
            string deathDate = familyPerson.DeathDate;
            string buried = familyPerson.Buried;
            string birthDate = familyPerson.BirthDate;
            string anotherName = familyPerson.AnotherName;
            string education = familyPerson.Education;
            string resume = familyPerson.Resume;

            string relation = familyPerson.Relation;
            string sex = "男";
            // Sex is set from the relation code: a second digit of 2 or a non-zero fourth digit
            // gives 女. For example, "41210" gives 女, while "51100" keeps 男.
            if (relation.Substring(1, 1) == "2" || relation.Substring(3, 1) != "0") sex = "女";

            // Sort is the third digit, or the fourth digit when that one is non-zero; "51200"
            // gives "2" and "41210" gives "1".
            string rankName = relation.Substring(2, 1);
            if (relation.Substring(3, 1) != "0") rankName = relation.Substring(3, 1);

            string alive = "0";
            // AliveFlag becomes "1" when a death date or burial place is present, and "0"
            // otherwise.
            if (!string.IsNullOrEmpty(deathDate) || !string.IsNullOrEmpty(buried))
                alive = "1";

            //创建用于后台插入的person模型
            PersonnalEntity person = new PersonnalEntity();
            person.Name = name;
            person.surname = _SurName;
            person.lastname = lastname;
            person.Sex = sex;
            person.Sort = rankName;
            person.Generation = gen;
            person.AliveFlag = alive;
            person.BirthDate = birthDate;
            person.DeathDate = deathDate;
            person.Buried = buried;
            person.BeforeName = anotherName;
            person.Education = education;
            person.Resume = resume;
            return person;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            popBaseInfo.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        /// <summary>
        /// Opens the match popup for the row's record and prefills the search box with that
        /// record's Name. It keeps the paging position from the last search.
        /// </summary>
        private void btnMatchPersonSID_Click(object sender, MouseButtonEventArgs e)
        {
            Image btnImage = sender as Image;

            JObject detailObj = (JObject)JsonConvert.DeserializeObject(btnImage.DataContext.ToString());
            // Only the Id is taken here; _HuZhuSID changes after the match is saved and the list
            // is reloaded.
            _HuZhuId = detailObj["Id"] + "";
            txtSearchPerson.Text = detailObj["Name"] + "";

            popMatchPerson.IsOpen = true;
            mainGrid.IsEnabled = false;

            initPersonGrid();
        }

        /// <summary>
        /// Loads one page of candidate persons for the selected group, genealogy and keyword, then
        /// updates the page labels.
        /// </summary>
        private void initPersonGrid()
        {
            string groupId = cbProject.SelectedValue + "";
            // With the "all" entry selected this sends genealogyId 0.
            string genealogyId = cbxGen2.SelectedValue + "";
            if (string.IsNullOrEmpty(groupId)) return;
          
            int start = _start;
            int end = _end;
            string keyword = txtSearchPerson.Text.Trim();

            // The keyword is added to the URL as it stands.
            string HttpUrl = _connStr + "/api/Personnel/GetGenealogyGroupUser?groupId=" + groupId + "&genealogyId=" + genealogyId + "&relaType=&keyword=" + keyword + "&start=" + start + "&end=" + end;
            string result = HttpClientHelper.GetResponse(HttpUrl);
            JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);

            // Result holds the total match count, not a status code; 0 leaves the grid with an
            // empty array.
            _sum1 = int.Parse(((object)resultObj["Result"]).ToString().Trim());
            JArray dataObj = new JArray();
            if (_sum1 != 0)
            {
                dataObj = (JArray)resultObj["Data"];
            }
            gridPerson.DataContext = dataObj;

            // Integer division plus one; for example, 45 matches at 20 per page gives 3 pages.
            int ssum1 =_sum1 / _selCount + 1;
            tbkCurrentsize.Text = _pN.ToString().Trim();        //当前选择页码
            tbkTotal.Text = ssum1.ToString().Trim();          //导航总页码
            txtTotal.Text = "共 " + _sum1 + " 条数据";        //导航状态栏总查询记录
        }

        private void btnMatch_Click(object sender, RoutedEventArgs e)
        {
            if (gridPerson.SelectedItem != null)
            {
                JObject detailObj = (JObject)JsonConvert.DeserializeObject(gridPerson.SelectedItem + "");
                // The chosen person's SID is saved as the record's SID on the server.
                string sid = ((object)detailObj["SID"]).ToString();

                //设置本节点的SID
                string HttpUrl = _connStr + "/api/RegistForm/SetHuZhuSID?id=" + _HuZhuId + "&sid=" + sid;
                string result = HttpClientHelper.GetResponse(HttpUrl);
                JObject resultObj = (JObject)JsonConvert.DeserializeObject(result);
                if (resultObj["Result"] + "" == "0")
                {
                    popMatchPerson.IsOpen = false;
                    mainGrid.IsEnabled = true;

                    // The list is reloaded so the record shows its new SID, which btnSave_Click
                    // needs.
                    initData();
                }
                else
                {
                    MessageBox.Show("匹配发生错误！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请选择匹配的人员！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        private void btnCancelMatch_Click(object sender, RoutedEventArgs e)
        {
            popMatchPerson.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        private void btnCloseMatch_Click(object sender, RoutedEventArgs e)
        {
            popMatchPerson.IsOpen = false;
            mainGrid.IsEnabled = true;
        }

        private void btnSearchPerson_Click(object sender, RoutedEventArgs e)
        {
            initPersonGrid();
        }

        #region 导航按键触发
        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
            // Returns to page 1 and re-reads the page size from selCount.
            _start = 0;
            _end = _selCount = int.Parse(selCount.Text.ToString().Trim());
            _pN = 1;

            initPersonGrid();
        }
        
        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            // Steps back one page, but not below page 1.
            _pN = _pN - 1;
            if (_pN < 1)
            {
                _pN = 1;
            }
            _selCount = int.Parse(selCount.Text.ToString().Trim());
            // The offset is the number of rows skipped; page 3 at 20 per page gives start 40 and
            // end 20.
            _start = (_pN - 1) * _selCount;
            _end = _selCount;

            initPersonGrid();
        }
        
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            _pN = _pN + 1;
            // The page count uses the previous _selCount, before the size is re-read below.
            int ssum1 = _sum1 / _selCount + 1;
            if (_pN > ssum1)
            {
                _pN = ssum1;
            }
            _selCount = int.Parse(selCount.Text.ToString().Trim());
            _start = (_pN - 1) * _selCount;
            _end = _selCount;

            initPersonGrid();
        }
        
        private void btnEnd_Click(object sender, RoutedEventArgs e)
        {
            // Jumps to the last page by the same count as initPersonGrid; 45 matches at 20 per
            // page gives page 3, start 40.
            int ssum1 = _sum1 / _selCount + 1;
            _pN = ssum1;
            _selCount = int.Parse(selCount.Text.ToString().Trim());
            _start = (_pN - 1) * _selCount;
            _end = _selCount;

            initPersonGrid();
        }

        private void selCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty selCount text skips the reload.
            if (selCount.Text != "")
            {
                // The new size is read from the newly selected TextBlock, not from selCount.Text,
                // and paging restarts at page 1.
                string sele = ((TextBlock)selCount.SelectedItem).Text;
                _start = 0;
                _end = _selCount = int.Parse(sele);
                _pN = 1;

                initPersonGrid();
            }
        }
        #endregion
    }
}
