/*
 * Drives one options page of a genealogy export tool: choosing a layout style, getting branch
 * data, setting fonts, importing member portraits, paying, and limiting page size for some styles.
 * Clicking a style tile fills hidden text boxes such as txtStyleCode, and the data, portrait and
 * page-size handlers then branch on those boxes. Fonts not on the built-in list are applied by
 * name at once, while listed fonts are first downloaded into the local Resource folder. Portrait
 * import reads user rows from MySQL, saves each image under ./Head and writes the saved path back
 * to personnel and relationship rows. The static Query and ExecuteSql helpers open and close their
 * own MySQL connection on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Web;
using AncestryExporter.UI;
using System.IO;
using AncestryExporter.Configration;
using System.Xaml;
using System.Windows.Markup;
using FamilyTree.Model;
using AncestryExporter.Model;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Drawing;
using System.Drawing.Imaging;
using MySql.Data.MySqlClient;
using QRCoder;

namespace FamilyTree
{
    public partial class PagJPXXDCGZ : Page, IPayForm
    {
        #region  选定版式
        /// <summary>
        /// Fetches the default branch data once per session of the grid, and only after a style has
        /// been picked by double-clicking a style tile.
        /// </summary>
        private void btnGetData_Click(object sender, RoutedEventArgs e)
        {
            // txtStyleCode is filled only by StackPanel_MouseDown, so an empty value means no
            // style tile has been clicked yet.
            if (txtStyleCode.Text == "")
            {
                MessageBox.Show("温馨提示：请双击左侧版式，进行家谱排版版式选择", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // A non-empty grid means data was already loaded, so only a hint is shown and nothing
            // is reloaded.
            if (this.gridMainShow.Items.Count!=0)
            {//判断有数据  
                MessageBox.Show("温馨提示：您已获取了默认分支数据，如需设置其他分支，请点击【家谱数据设置】！\n 您有任何不会操作，请微信联系示例技术支持：13800000000（微信同）");
            }
            else
            {
                //无数据
                SelectAncestor();
                // The steps run in a fixed order: SelectAncestor, SaveFZJson("1"), SaveFontSet,
                // initFontStyle. initFontStyle runs even when SaveFontSet returns false.
                SaveFZJson("1");
                bool f = SaveFontSet();
                initFontStyle();
                // Only SaveFontSet's result decides whether the success message appears. A false
                // result ends the handler silently.
                if (f)
                {
                    MessageBox.Show("温馨提示：获取家谱分支数据成功，可点击【导出打印电子版】！");
                }
            }
        }

        /// <summary>
        /// Handles a click on a style tile whose DataContext must be a JPStyle. Any other
        /// DataContext makes the cast throw.
        /// </summary>
        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Panel p = sender as Panel;
            JPStyle select = (JPStyle)p.DataContext;
            SelStyle = select.SdName;
            txtSelStyle.Text = "家谱版式：【" + select.SdName + "】";
            txtGenealogyType.Text = select.ClanTreeType + "";       //图形类型
            txtDetailType.Text = select.ClanDetailType + ""; //列表类型
            // The style code is the value the other handlers test, for example
            // "SushiPhotoDetailRight" in btnDownPic_Click and the chapter-style codes in
            // txtPageSize_SelectionChanged.
            txtStyleCode.Text = select.SdID;                 //版式编码
            SetFrameHeight(select.ClanTreeType + "", select.ClanDetailType + "");
            SetDieJiDisplay();
            txtSelStyle.Text = "家谱版式：【" + select.SdName + "】";
            // By this point SetFrameHeight, SetDieJiDisplay and the style code have already run or
            // been set. The empty-detail warning therefore does not undo the selection, and
            // btnGetData_Click's guard will pass.
            if (txtDetailType.Text == "")
            {//当被点击之后还是为空 说明没有获取到版式类型 提示重新获取
                MessageBox.Show("温馨提示：网络问题导致版式获取失败，请重新点击选择，选择成功左侧出现版式名称！");
                return;
            }
        }
        private void popSelInfo_Closed(object sender, EventArgs e)
        {

        }

        #endregion

        #region  字体选择
        /// <summary>
        /// Applies the chosen family font to every per-element font box. Listed names are mapped to
        /// a font file that is downloaded first, and unlisted names are applied directly.
        /// </summary>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            string full = txtFontQJ.Text.ToString();
            string FileName = string.Empty;
            // Each listed display name maps to a path under /Resource that is appended to the font
            // server address. For example, "华文宋体" becomes FontServer + "/Resource/STSONG.TTF".
            if (full == "华文隶书")
            {
                FileName = "/Resource/STLITI.TTF";
            }
            else if (full == "华文宋体")
            {
                FileName = "/Resource/STSONG.TTF";
            }
            else if (full == "华文仿宋")
            {
                FileName = "/Resource/STFANGSO.TTF";
            }
            else if (full == "华文细黑")
            {
                FileName = "/Resource/STXIHEI.TTF";
            }
            else if (full == "大标宋简体")
            {
                FileName = "/Resource/方正大标宋简体.ttf";
            }
            else if (full == "大标宋繁体")
            {
                FileName = "/Resource/FZDBSFW_0.TTF";
            }
            else if (full == "方正隶书简体")
            {
                FileName = "/Resource/FZLSJW.TTF";
            }
            else if (full == "方正隶书繁体")
            {
                FileName = "/Resource/FZLSFW.TTF";
            }
            else if (full == "方正姚体")
            {
                FileName = "/Resource/FZYTK.TTF";
            }
            else if (full == "方正黑体简体")
            {
                FileName = "/Resource/FZHTJW.TTF";
            }
            // No mapping matched, so the name is written into every font box as is, with no
            // download and no prompt.
            if (FileName == string.Empty)
            {//默认下载的字体
                txtLBTBChildDetailTextFont.Text = txtFontQJ.Text.ToString();
                txtfanti.Text = txtFontQJ.Text.ToString();
                txtPagodaPeopleTextFont.Text = txtFontQJ.Text.ToString();
                txtPagodaCJCJTextFont.Text = txtFontQJ.Text.ToString();
                txtPagodaAtPageFont.Text = txtFontQJ.Text.ToString();
                txtPagodaTreeTitleTextFont.Text = txtFontQJ.Text.ToString();
                txtPagodaBranchTextFont.Text = txtFontQJ.Text.ToString();
                txtHanglingLinePeopleTextFont.Text = txtFontQJ.Text.ToString();
                txtPagodaRankTextFont.Text = txtFontQJ.Text.ToString();
                txtHanglingLineTitleTextFont.Text = txtFontQJ.Text.ToString();
                txtHanglingLineTreeTitleTextFont.Text = txtFontQJ.Text.ToString();
                txtSuShiDiaoPaiTextFont.Text = txtFontQJ.Text.ToString();
                txtSushiPeopleTextFont.Text = txtFontQJ.Text.ToString();
                txtSushiPeopleDetailTextFont.Text = txtFontQJ.Text.ToString();
                txtSushiTitleTextFont.Text = txtFontQJ.Text.ToString();
                txtSushiRankTextFont.Text = txtFontQJ.Text.ToString();
                txtOuShiDiaoPaiTextFont.Text = txtFontQJ.Text.ToString();
                txtOushiSpouseTextFont.Text = txtFontQJ.Text.ToString();
                txtOushiPeopleDetailTextFont.Text = txtFontQJ.Text.ToString();
                txtOushiRankTextFont.Text = txtFontQJ.Text.ToString();
                txtLBPeopleTextFont.Text = txtFontQJ.Text.ToString();
                txtLBPeroidTextFont.Text = txtFontQJ.Text.ToString();
                txtLBDetailTextFont.Text = txtFontQJ.Text.ToString();
                txtLBRankTextFont.Text = txtFontQJ.Text.ToString();
                txtLBPeopleDetailTextFont.Text = txtFontQJ.Text.ToString();
                txtPagodaSpouseTextFont.Text = txtFontQJ.Text.ToString();
                txtOushiPeopleTextFont.Text = txtFontQJ.Text.ToString();
            }
            else
            {//服务器下载的字体
                // Cancel leaves every font box unchanged and creates no loading window.
                MessageBoxResult isOK = MessageBox.Show("温馨提示：需要下载【" + full + "】，是否确定下载？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
              
                if (isOK == MessageBoxResult.OK)
                {
                    loadingForm wc = new loadingForm("9");
                    wc.Show();
                    // The server address from configuration is joined directly with the mapped
                    // path, so it must not end with a slash if doubled slashes matter.
                    string jps = ReadConfig.getFontServer() + FileName;
                    // DownloadFileFromServer reports any exception as false instead of throwing.
                    // The loading window is then closed in both branches below.
                    bool n=DownloadFileFromServer(@jps);
                    // The font boxes hold the font's display name, not the file path. The same 27
                    // boxes are set as in the no-download branch.
                    if (n)
                    {
                        txtLBTBChildDetailTextFont.Text = txtFontQJ.Text.ToString();
                        txtfanti.Text = txtFontQJ.Text.ToString();
                        txtPagodaPeopleTextFont.Text = txtFontQJ.Text.ToString();
                        txtPagodaCJCJTextFont.Text = txtFontQJ.Text.ToString();
                        txtPagodaAtPageFont.Text = txtFontQJ.Text.ToString();
                        txtPagodaTreeTitleTextFont.Text = txtFontQJ.Text.ToString();
                        txtPagodaBranchTextFont.Text = txtFontQJ.Text.ToString();
                        txtHanglingLinePeopleTextFont.Text = txtFontQJ.Text.ToString();
                        txtPagodaRankTextFont.Text = txtFontQJ.Text.ToString();
                        txtHanglingLineTitleTextFont.Text = txtFontQJ.Text.ToString();
                        txtHanglingLineTreeTitleTextFont.Text = txtFontQJ.Text.ToString();
                        txtSuShiDiaoPaiTextFont.Text = txtFontQJ.Text.ToString();
                        txtSushiPeopleTextFont.Text = txtFontQJ.Text.ToString();
                        txtSushiPeopleDetailTextFont.Text = txtFontQJ.Text.ToString();
                        txtSushiTitleTextFont.Text = txtFontQJ.Text.ToString();
                        txtSushiRankTextFont.Text = txtFontQJ.Text.ToString();
                        txtOuShiDiaoPaiTextFont.Text = txtFontQJ.Text.ToString();
                        txtOushiSpouseTextFont.Text = txtFontQJ.Text.ToString();
                        txtOushiPeopleDetailTextFont.Text = txtFontQJ.Text.ToString();
                        txtOushiRankTextFont.Text = txtFontQJ.Text.ToString();
                        txtLBPeopleTextFont.Text = txtFontQJ.Text.ToString();
                        txtLBPeroidTextFont.Text = txtFontQJ.Text.ToString();
                        txtLBDetailTextFont.Text = txtFontQJ.Text.ToString();
                        txtLBRankTextFont.Text = txtFontQJ.Text.ToString();
                        txtLBPeopleDetailTextFont.Text = txtFontQJ.Text.ToString();
                        txtPagodaSpouseTextFont.Text = txtFontQJ.Text.ToString();
                        txtOushiPeopleTextFont.Text = txtFontQJ.Text.ToString();
                        MessageBox.Show("温馨提示：【" + full + "】字体下载设置成功！");
                        wc.Close();
                    }
                    else
                    {
                        MessageBox.Show("温馨提示：【" + full + "】字体下载失败请重试！若尚存在问题可联系客服微信号：13800000000");
                        wc.Close();
                    }
                   
                }
               
            }

        }
        #region

        /// <summary>
        /// Saves the remote file under BaseDirectory\Resource, using the text after the last '/' as
        /// its name. It returns false on any exception. For example, ".../Resource/FZYTK.TTF" is
        /// written to BaseDirectory\Resource\FZYTK.TTF.
        /// </summary>
        public bool DownloadFileFromServer(string servereUrl)//文件下载
        {
            try
            {
                string url = servereUrl;
                string fileName = string.Empty;
                // LastIndexOf finds the final separator, so only the last path segment becomes the
                // local file name.
                int position = url.LastIndexOf("/");
                if (position > 0)
                {
                    fileName = url.Substring(position + 1);
                }
                // The target folder sits under the application base directory, not the current
                // working directory. It is created on demand.
                string dirPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resource");
                if (!Directory.Exists(dirPath))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
                    dirInfo.Create();
                }
                string filePath = System.IO.Path.Combine(dirPath, fileName);
                DownloadFile(url, filePath);
                return true;
            }
            catch (Exception)
            {
                // Errors from directory creation, the web request or the file write all end up
                // here, so callers see only true or false.
                return false;
            }

        }


        /// <summary>
        /// Streams the response body straight to targetPath. FileMode.Create overwrites any
        /// existing file of that name.
        /// </summary>
        public void DownloadFile(string serverFilePath, string targetPath)//文件下载路径
        {
            WebRequest request = WebRequest.Create(serverFilePath);
            WebResponse response = request.GetResponse();
            var responseStream = response.GetResponseStream();
            using (Stream stream = new FileStream(targetPath, FileMode.Create))
            {
                byte[] buffer = new byte[1024];
                // Reads in 1024-byte chunks until Read returns 0, which marks the end of the
                // response stream.
                var currentCout = responseStream.Read(buffer, 0, buffer.Length);
                while (currentCout > 0)
                {
                    stream.Write(buffer, 0, currentCout);
                    currentCout = responseStream.Read(buffer, 0, buffer.Length);
                }
                responseStream.Close();
                stream.Close();
            }
        }
        #endregion
        #endregion //字体选择
        #region  照片导入
        /// <summary>
        /// Starts portrait import, which only runs for the "SushiPhotoDetailRight" style. Any other
        /// style closes the loading window and explains why.
        /// </summary>
        private void btnDownPic_Click(object sender, RoutedEventArgs e)
        {
            loadingForm wc = new loadingForm("8");
            wc.Show();

            string test = txtStyleCode.Text.ToString();
            // Rows[0] needs the parent's genealogy table to hold at least one row. This read sits
            // outside the try, so an empty table throws here.
            string Genealogyid = _parentWin.GenealogyTalble.Rows[0]["GenealogyID"].ToString();

            if (test == "SushiPhotoDetailRight")
            {//碟记式头像版本需基层导入头像后开启下载功能
                MessageBoxResult isOK = MessageBox.Show("温馨提示：导入人员头像照片需耗费一些时间，是否确定要下载导入？", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                if (isOK == MessageBoxResult.OK)
                {
                    try
                    {
                        // Exceptions from the database helpers or image downloads stop the loop at
                        // the failing user. Earlier users stay saved and updated.
                        GetjiapuuserHeadimg(Genealogyid);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("温馨提示：头像下载失败，请重试！" + ex.Message);
                    }
                }
                // The loading window is closed whether the user confirmed or cancelled.
                wc.Close();
            }
            else
            {
                wc.Close();
                MessageBox.Show("温馨提示：您选择的导出版本不是碟记式头像版本，无需下载头像！");
                return;

            }
        }

        /// <summary>
        /// Sets the UpdateSign column for one genealogy and returns true when at least one row
        /// changed. A missing GenealogyID gives false.
        /// </summary>
        public bool UpdateSign(int sign, string genealogyID)
        {
            StringBuilder strSql = new StringBuilder();
            // The integer flag is concatenated into the SQL text, while the genealogy ID is passed
            // as a parameter.
            strSql.Append("update jp_jsoninfo set UpdateSign = " + sign + " where GenealogyID = @GenealogyID");
            int rows = ExecuteSql(strSql.ToString(), new MySqlParameter("@GenealogyID", genealogyID));
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Downloads one image and saves it as JPEG under ./Head, a path relative to the current
        /// working directory. The second argument is the file name, which is cleaned again by
        /// ToHeadFileName.
        /// </summary>
        public void Down(string url, string dtnow)
        {
         
            WebRequest webreq = WebRequest.Create(url);
            using (HttpWebResponse webres = (HttpWebResponse)webreq.GetResponse())
            {
         
            using (Stream stream = webres.GetResponseStream())
            {
            // Image.FromStream decodes whatever format the server returns. Saving with
            // ImageFormat.Jpeg re-encodes it, so the .jpg name matches the content.
            System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
            image.Save("./Head/" + ToHeadFileName(dtnow), System.Drawing.Imaging.ImageFormat.Jpeg);

            MemoryStream ms = new MemoryStream();
            image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
          
            image.Dispose();
            }
            }

        }

        /// <summary>
        /// Replaces each character that is invalid in a file name with '_'. For example,
        /// "A/B:1.jpg" becomes "A_B_1.jpg". Running it twice gives the same result.
        /// </summary>
        private static string ToHeadFileName(string name)
        {
            char[] invalid = System.IO.Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Downloads the portrait of every user in the given genealogy. For each one it records the
        /// saved path in jp_personnel.Note4 and the source URL in jp_relationship.SubImg.
        /// </summary>
        public void GetjiapuuserHeadimg(string Genealogyid) //转入文件到对应文件夹
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@" select * from jp_user t  " +
                          @"  where t.Username like @Genealogyid and t.Headimg is NOT NULL");
            // The trailing '%' makes LIKE match every username that starts with the genealogy ID.
            // The existing comment shows this by appending a four-digit member number.
            DataSet ds = Query(strSql.ToString(), new MySqlParameter("@Genealogyid", Genealogyid + "%"));
            string imgname;
            if (ds.Tables[0].Rows.Count > 0)
            {//数据库中家谱编号为（xx44ljkjdisfsguf） 家谱个人编号为（xx44ljkjdisfsguf0001）
                int CountUser = ds.Tables[0].Rows.Count;
               
                for (int j = 0; j < ds.Tables[0].Rows.Count; j++)
                {
                    string headimge = ds.Tables[0].Rows[j]["Headimg"].ToString();
                    string RealName = ds.Tables[0].Rows[j]["Realname"].ToString();
                    string userName = ds.Tables[0].Rows[j]["Username"].ToString();
                    // The query excludes only NULL images, so rows with an empty Headimg string
                    // are skipped here.
                    if (headimge != "" && headimge != null && headimge != string.Empty)
                    {//有头像
                        // The file name combines real name and username. The username keeps names
                        // unique when two members share a real name.
                        imgname = ToHeadFileName(RealName + userName + ".jpg");
                        Down(headimge, imgname);
                        StringBuilder strSql_p = new StringBuilder();
                        strSql_p.Append(@" update jp_personnel t" +
                               @" set t.Note4 = @Note4" +
                                 " where t.SID = @SID ");
                        // The stored path is "./Head/" plus the same cleaned name Down used, so
                        // Note4 points at the file just written.
                        int rowsp = ExecuteSql(strSql_p.ToString(), new MySqlParameter("@Note4", "./Head/" + imgname), new MySqlParameter("@SID", userName));

                        StringBuilder strSql_r = new StringBuilder();

                        strSql_r.Append(@" update jp_relationship t" +
                             @" set t.SubImg = @SubImg" +
                               " where t.SubSID = @SubSID ");
                        // SubImg receives the remote URL rather than the local path, and it is
                        // matched on SubSID.
                        int rowsr = ExecuteSql(strSql_r.ToString(), new MySqlParameter("@SubImg", headimge), new MySqlParameter("@SubSID", userName));
                    }
                    else
                    { //不处理
                    }

                }
                // The flag is set once after the loop, and only if no exception escaped it.
                UpdateSign(1, Genealogyid);
                // The reported count is every row the query returned, including rows skipped for
                // an empty image.
                MessageBox.Show("温馨提示：已成功下载【" + ds.Tables[0].Rows.Count.ToString() + "】个用户头像！");
                
            }
            else
            {
                MessageBox.Show("温馨提示：本家谱中未上传头像，请为每个用户上传头像！");
                
            }
        }
#region 数据库查询

        /// <summary>
        /// Fills a DataSet with one table named "ds". A MySqlException is rethrown as a plain
        /// Exception that carries only its message.
        /// </summary>
        public static DataSet Query(string SQLString)
        {
            using (MySqlConnection connection = new MySqlConnection(ReadConfig.getConnStr()))
            {
                DataSet ds = new DataSet();
                
                MySqlDataAdapter command = new MySqlDataAdapter(SQLString, connection);
                try
                {
                    connection.Open();
                    command.Fill(ds, "ds");
                }
                catch (MySql.Data.MySqlClient.MySqlException ex)
                {
                    command.Dispose();
                    connection.Close();
                    throw new Exception(ex.Message);
                }
                finally
                {
                    // The finally block closes the connection after success or failure. The using
                    // block then disposes it.
                    connection.Close();
                }
                return ds;
            }
        }

        /// <summary>
        /// Works like the overload above but attaches the given parameters to the select command. A
        /// null parameter array runs the SQL without parameters.
        /// </summary>
        public static DataSet Query(string SQLString, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection connection = new MySqlConnection(ReadConfig.getConnStr()))
            {
                DataSet ds = new DataSet();

                MySqlDataAdapter command = new MySqlDataAdapter(SQLString, connection);
                if (cmdParms != null)
                {
                    command.SelectCommand.Parameters.AddRange(cmdParms);
                }
                try
                {
                    connection.Open();
                    command.Fill(ds, "ds");
                }
                catch (MySql.Data.MySqlClient.MySqlException ex)
                {
                    command.Dispose();
                    connection.Close();
                    throw new Exception(ex.Message);
                }
                finally
                {
                    connection.Close();
                }
                return ds;
            }
        }

#endregion

#region  数据库操作
        /// <summary>
        /// Runs a non-query statement on a fresh connection and returns the affected row count.
        /// MySQL errors propagate to the caller.
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            using (MySqlConnection connection = new MySqlConnection(ReadConfig.getConnStr()))
            {
                using (MySqlCommand cmd = new MySqlCommand(SQLString, connection))
                {
                    try
                    {
                        connection.Open();
                        int rows = cmd.ExecuteNonQuery();
                        return rows;
                    }
                    catch (MySql.Data.MySqlClient.MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        cmd.Dispose();
                        connection.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Parameterised form of ExecuteSql, used by UpdateSign and the portrait updates. The
        /// parameter objects are added to this command, so the same instances are not reused across
        /// calls.
        /// </summary>
        public static int ExecuteSql(string SQLString, params MySqlParameter[] cmdParms)
        {
            using (MySqlConnection connection = new MySqlConnection(ReadConfig.getConnStr()))
            {
                using (MySqlCommand cmd = new MySqlCommand(SQLString, connection))
                {
                    if (cmdParms != null)
                    {
                        cmd.Parameters.AddRange(cmdParms);
                    }
                    try
                    {
                        connection.Open();
                        int rows = cmd.ExecuteNonQuery();
                        return rows;
                    }
                    catch (MySql.Data.MySqlClient.MySqlException e)
                    {
                        throw e;
                    }
                    finally
                    {
                        cmd.Dispose();
                        connection.Close();
                    }
                }
            }
        }


#endregion
#endregion 照片导入
        #region 支付
        /// <summary>
        /// Builds a payment order from the logged-in user and their key rights, then opens the
        /// payment dialog.
        /// </summary>
        private void Pay_Click(object sender, RoutedEventArgs e)
        {

            JiaPuOrderModel ordermodel = new JiaPuOrderModel();
            string ip = GetIp();
            // childrennum and PersonNum both come from personmaxnum. Convert.ToInt32 throws if
            // that value is not numeric.
            ordermodel.childrennum = Convert.ToInt32(_parentWin._UKEYRIGHT.personmaxnum);
            ordermodel.ClientIp = ip;
            ordermodel.FirstPersonSID = _parentWin._USER.Mobilephone;
            // GenealogyID is filled from the user's Username, and FirstPersonSID from the mobile
            // phone.
            ordermodel.GenealogyID = _parentWin._USER.Username;
            ordermodel.PageNum = 500;
            ordermodel.PayCategory = 1;
            ordermodel.PersonNum = Convert.ToInt32(_parentWin._UKEYRIGHT.personmaxnum);
            ordermodel.rootnum = 8;
            ordermodel.Uid = _parentWin._USER.uid;

            bool isOk = ShowPayTELRIRA(ordermodel);
        }
        /// <summary>
        /// Shows the payment dialog modally, then asks the server whether the order was paid. It
        /// returns false only when the server's Result field is "0".
        /// </summary>
        public bool ShowPayTELRIRA(JiaPuOrderModel model)
        {
            WPFPay f1 = new WPFPay(model, 1);
            // The dialog's own result is not used. Payment status comes only from the server query
            // below.
            bool? result = f1.ShowDialog();
            // The dialog's timer may be null, which the null-conditional call allows. It is
            // stopped so it does not keep running after the dialog closes.
            f1._TEMER?.Stop();
            // The order number comes from the closed dialog. The status endpoint is built from
            // _connStr plus the API path.
            string jieguo = _connStr + "/api/Payment/GetSaoMaOrderState?orderno=" + f1.OrderNo;
            string json = HttpClientHelper.GetResponse(jieguo);
            JObject o = (JObject)JsonConvert.DeserializeObject(json);
            // A response without a "Result" property makes the indexer return null, and ToString
            // then throws. Any value other than "0" after trimming counts as paid.
            if (o["Result"].ToString().Trim().Equals("0"))
                return false;
            else
                return true;
        }
        #endregion 


        #region 默认选中约定的版式
        /// <summary>
        /// Forces A4 for the four chapter-style codes. Choosing index 1 (A3) shows a notice and
        /// switches back to index 0.
        /// </summary>
        private void txtPageSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
           
            string styleCode = txtStyleCode.Text.ToString();
            // Only these exact style codes are limited. Every other style accepts either page
            // size.
            if (styleCode == "LineChartMergeLiebiaoDetailLeft" ||//他们只有A4版面
                styleCode == "LineChartMergeLBDetail2Left" ||
                styleCode == "LineChartMergeLBTubiaoDetailLeft"||
                styleCode== "HangingLineChartMerge_VelteToLeft")
            { //判断为章回体版式
                if (txtPageSize.SelectedIndex == 1)
                {//A3版面
                    MessageBox.Show("温馨提示：您选择的导出版式是【章回体】系列，这种现代版本目前只有A4版面。");
                    // Setting SelectedIndex raises this handler again, but with index 0 the A3
                    // check fails, so it does not loop.
                    txtPageSize.SelectedIndex = 0;
                    return;
                }
            }

        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {

        }
        #endregion

    }
}
