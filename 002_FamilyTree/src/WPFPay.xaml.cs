/*
 * Shows a scan-to-pay QR code for an order and polls the server until that order is reported paid.
 * The constructor used decides Flage. On Loaded, Flage "0" takes the price-tier path and any other
 * value takes the caller-priced path. Both paths post a JiaPuOrderModelIn built from the passed
 * model. On Result "0" they draw the returned codeurl as a QR image, keep orderno in OrderNo and
 * start a one-second DispatcherTimer. Tm_Tick then queries that order's state and closes the
 * window once it reports Result "0".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Newtonsoft.Json;
using FamilyTree.Model;
using QRCoder;
using System.Drawing;
using System.IO;
using Newtonsoft.Json.Linq;
using AncestryExporter.Model;


namespace FamilyTree
{
    /// <summary>
    /// WPFPay.xaml 的交互逻辑
    /// </summary>
    public partial class WPFPay : Window
    {
        /// <summary>
        /// Filled from the order reply before the timer starts; Tm_Tick builds its state query from
        /// it. Being public, other code can read it after the window closes.
        /// </summary>
        public string OrderNo="";
        AncestryExporter.Model.JiaPuOrderModel _model;
        string Sname = string.Empty;
        /// <summary>
        /// Used only on the caller-priced path; the tier path computes its own amount.
        /// </summary>
        double s_Money = 1;
        int p_num;
        /// <summary>
        /// "0" selects showInfo, anything else selects showInfoBook. In Tm_Tick, "0" and "1" pick
        /// different success messages; other values show no message but still close the window.
        /// </summary>
        string Flage = "0";
        /// <summary>
        /// This constructor leaves Flage at "0", so loading takes the tier path with num.
        /// </summary>
        public WPFPay(JiaPuOrderModel model,int num)
        {
            InitializeComponent();
            _model = model;p_num = num;
        }

        /// <summary>
        /// If p_flag is "0", loading calls showInfo with p_num still 0. That falls into the else
        /// branch and charges 0.
        /// </summary>
        public WPFPay(JiaPuOrderModel model, string p_name, double p_Money,string p_flag)
        {
            InitializeComponent();
            _model = model;
            Sname = p_name;
            s_Money = p_Money;
            Flage = p_flag;
        }

        /// <summary>
        /// Runs on Loaded, so the order request and QR drawing happen once the window is shown.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (Flage == "0")
            {
                showInfo(_model, p_num);
            }
            else
            {
                showInfoBook(_model, Sname, s_Money);
            }
        }
        public DispatcherTimer _TEMER;    //定时器
        private void showInfo(AncestryExporter.Model.JiaPuOrderModel model,int num)
        {
            double money = 1.0;//金额
            string LU = "个人正式版";
            // Tier 1 is 380, 2 is 580, 3 is 1280 and 4 is 2280. Any other num is charged as the
            // amount itself, e.g. num 50 charges 50 with the default label.
            if (num == 1)
            {
                money = 380;
                LU = "个人正式版";
            }
            else if(num==2)
            {
                money = 580;
                LU = "个人专业版";
            }
            else if (num == 3)
            {
                money = 1280;
                LU = "家庭正式版";
            }
            else if (num == 4)
            {
                money = 2280;
                LU = "家庭专业版";
            }
            else
            {
                money = num;
            }
            lblTitle.Text = "您购买的是【" + LU + "】,需支付【" + money + "】元";
            string _path = ReadConfig.getIp();
            string jsonpath = _path + "/api/Payment/JiaPuOrder";

            FamilyTree.Model.JiaPuOrderModelIn jiaPuOrder = new FamilyTree.Model.JiaPuOrderModelIn();
            jiaPuOrder.childrennum=model.childrennum;
            jiaPuOrder.ClientIp = model.ClientIp;
            jiaPuOrder.FirstPersonSID = model.FirstPersonSID;
            jiaPuOrder.GenealogyID = model.GenealogyID;
            jiaPuOrder.IncreasedPageNum = Convert.ToInt32(model.PageNum);
            jiaPuOrder.IncreasedPersonNum = model.PersonNum;
            // Converts yuan to cents, e.g. 1280 becomes 128000.
            jiaPuOrder.MoneySum = Convert.ToInt32(money*100);//单位是分
            jiaPuOrder.PayCategory = model.PayCategory;
            jiaPuOrder.PayMethod = 1;//如果是扫码支付，这里给1
            jiaPuOrder.rootnum = model.rootnum;
            jiaPuOrder.Uid = model.Uid;

            string jsondata = JsonConvert.SerializeObject(jiaPuOrder);

            // The reply is read for Result, Message, Data.codeurl and Data.orderno.
            JObject p_data = ActionHelper.postJObject(jsonpath, jsondata);

            string _result = p_data["Result"].ToString().Trim();
            string _message = p_data["Message"].ToString().Trim();
            // Only Result "0" counts as success. Otherwise no QR is drawn and no timer starts, so
            // the window shows just the title.
            if (_result == "0")
            {
                string codeurl = p_data["Data"]["codeurl"].ToString().Trim();

                // Must be set before the timer starts, because every tick queries by this number.
                OrderNo = p_data["Data"]["orderno"].ToString().Trim();

                string str = codeurl;
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(str, QRCodeGenerator.ECCLevel.Q);
                QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeData);
                //以下设置二维码大小、前景色颜色、背景色颜色
                System.Drawing.Bitmap bitmap = qrCode.GetGraphic(5, System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6, false);
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                // ms is closed right after, so the image decodes from a new stream over the copied
                // bytes.
                byte[] bytes = ms.GetBuffer();
                ms.Close();
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(bytes);
                bitmapImage.EndInit();

                imgQRCode.Source = bitmapImage;

                // A new timer is created per successful order. It ticks on the UI thread, so
                // Tm_Tick can show dialogs and close the window directly.
                _TEMER = new DispatcherTimer();
                _TEMER.Tick += new EventHandler(Tm_Tick);
                _TEMER.Interval = new TimeSpan(0, 0, 1);
                _TEMER.Start();

                
            }
            else
            {
              
            }
        }

        /// <summary>
        /// Same request and QR flow as showInfo, but the label and amount come from the caller,
        /// e.g. p_Money 9.9 sends MoneySum 990.
        /// </summary>
        private void showInfoBook(AncestryExporter.Model.JiaPuOrderModel model, string p_name, double p_Money)
        {
            double money = p_Money;//金额
            string LU = p_name;

            lblTitle.Text = "您购买的是【" + LU + "】,需支付【" + money + "】元";
            string _path = ReadConfig.getIp();
            string jsonpath = _path + "/api/Payment/JiaPuOrder";

            FamilyTree.Model.JiaPuOrderModelIn jiaPuOrder = new FamilyTree.Model.JiaPuOrderModelIn();
            jiaPuOrder.childrennum = model.childrennum;
            jiaPuOrder.ClientIp = model.ClientIp;
            jiaPuOrder.FirstPersonSID = model.FirstPersonSID;
            jiaPuOrder.GenealogyID = model.GenealogyID;
            jiaPuOrder.IncreasedPageNum = Convert.ToInt32(model.PageNum);
            jiaPuOrder.IncreasedPersonNum = model.PersonNum;
            jiaPuOrder.MoneySum = Convert.ToInt32(money * 100);//单位是分
            jiaPuOrder.PayCategory = model.PayCategory;
            jiaPuOrder.PayMethod = 1;//如果是扫码支付，这里给1
            jiaPuOrder.rootnum = model.rootnum;
            jiaPuOrder.Uid = model.Uid;

            string jsondata = JsonConvert.SerializeObject(jiaPuOrder);

            JObject p_data = ActionHelper.postJObject(jsonpath, jsondata);

            string _result = p_data["Result"].ToString().Trim();
            string _message = p_data["Message"].ToString().Trim();
            if (_result == "0")
            {
                string codeurl = p_data["Data"]["codeurl"].ToString().Trim();
                OrderNo = p_data["Data"]["orderno"].ToString().Trim();
                string str = codeurl;
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(str, QRCodeGenerator.ECCLevel.Q);
                QRCoder.QRCode qrCode = new QRCoder.QRCode(qrCodeData);
                //以下设置二维码大小、前景色颜色、背景色颜色
                System.Drawing.Bitmap bitmap = qrCode.GetGraphic(5, System.Drawing.Color.Black, System.Drawing.Color.White, null, 15, 6, false);
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                byte[] bytes = ms.GetBuffer();
                ms.Close();
                System.Windows.Media.Imaging.BitmapImage bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(bytes);
                bitmapImage.EndInit();

                imgQRCode.Source = bitmapImage;

                _TEMER = new DispatcherTimer();
                _TEMER.Tick += new EventHandler(Tm_Tick);
                _TEMER.Interval = new TimeSpan(0, 0, 1);
                _TEMER.Start();


            }
            else
            {

            }
        }

        //定时器相应事件
        private void Tm_Tick(object sender, EventArgs e)
        {
            // Any exception, such as a failed request or a missing key, stops polling for good and
            // leaves the window open.
            try
            {
                string result = "0";
                string _path = ReadConfig.getIp();
                string jsonpath = _path + "/api/Payment/GetSaoMaOrderState?orderno=" + OrderNo;
                string resValue = HttpClientHelper.GetResponse(jsonpath);
                JObject data = (JObject)JsonConvert.DeserializeObject(resValue);
                // Any Result other than "0" leaves the timer running, so the state is asked again
                // one second later.
                if (data["Result"].ToString().Trim().Equals("0"))
                {
                    // Stopped before the modal message box, so no further ticks run while the
                    // dialog is open.
                    _TEMER.Stop();
                    // Whichever button is pressed, the window closes afterwards.
                    MessageBoxResult wtvalue = MessageBoxResult.OK;

                    if (Flage == "0")
                    {
                        wtvalue = MessageBox.Show("温馨提示：感谢您的支持，修谱王正式版付款成功！", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    }
                    else if (Flage == "1")
                    {
                        wtvalue = MessageBox.Show("温馨提示：感谢您的支持，老族谱电子书付款成功，请直接下载！", "提示", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    }
                    _TEMER.Interval = new TimeSpan(0, 0, 5);
                    _TEMER.Stop();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                _TEMER.Stop();
            }
        }

        /// <summary>
        /// _TEMER is null when the order request did not succeed, hence the check. Stopping it
        /// keeps ticks from running after the window is closed.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
            if (_TEMER != null)
            {
                _TEMER.Stop();
            }
        }
    }
}
