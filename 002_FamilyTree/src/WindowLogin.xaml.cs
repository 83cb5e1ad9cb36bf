using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using UKey;

namespace FamilyTree
{
    /// <summary>
    /// WindowLogin.xaml 的交互逻辑
    /// </summary>
    public partial class WindowLogin : Window
    {
        public WindowLogin()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The saved user (lu) and password (lp) fill the form; a saved user means it was asked
            // to be remembered.
            txtUserName.Text = ReadConfig.getUserName();
            txtUserPWD.Password = ReadConfig.getUserPss();
            cbxRemember.IsChecked = !string.IsNullOrEmpty(ReadConfig.getUserName());
        }

        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            string phone = txtUserName.Text.Trim();
            string password = txtUserPWD.Password;
            btnLogin.IsEnabled = false;
            LoginUser user = await LoginUser.Login(phone, password, message => MessageBox.Show(message, "提示", MessageBoxButton.OK, MessageBoxImage.Information));
            btnLogin.IsEnabled = true;
            if (user == null)
            {
                return;
            }
            // Unticked, the saved user and password are cleared.
            bool remember = cbxRemember.IsChecked == true;
            ReadConfig.setUserName(remember ? phone : "");
            ReadConfig.setUserPss(remember ? password : "");

            // The rights on the USB key. Without a key they stay empty: ukeyversion null is no
            // edition (the watermark cannot be turned off), note2 null the trial SMS quota.
            string rights = UKeyReader.ReadRights();
            cs_ukeyrightinfo ukeyright = rights == null ? new cs_ukeyrightinfo() : JsonConvert.DeserializeObject<cs_ukeyrightinfo>(rights);

            MainWindow main = new MainWindow(user, ReadConfig.getVersion(), ukeyright);
            main.Show();
            this.Close();
        }

        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            // As MainWindow's close: the whole application ends, also the MainWindow a logout hid.
            Application.Current.Shutdown();
        }
    }
}
