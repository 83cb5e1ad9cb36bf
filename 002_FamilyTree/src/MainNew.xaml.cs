/*
 * Code-behind for a WPF window whose handlers mostly just close it. Button_Click is the only
 * handler that also sets Flage to "1", which marks that button apart from the text block and index
 * button, which close without changing Flage. The public fields are state held on the window, and
 * this class reads none of them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FamilyTree
{
    /// <summary>
    /// MainNew.xaml 的交互逻辑
    /// </summary>
    public partial class MainNew : Window
    {
        public MainWindow _parentWin;
        public string GenealogyID;
        public string GenealogyName;
        public string BasicName;
        public string uid;
        public string Flage;
   

        public MainNew()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

            // This runs after Close returns, so code reading Flage from this instance afterwards
            // sees "1".
            Flage = "1";
        }

      

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Closes the window and leaves Flage at whatever value it already had.
            this.Close();

        }

        private void BntIndex_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window the same way as the text block, without setting Flage.
            this.Close();

        }

        private void BntHelp_Click(object sender, RoutedEventArgs e)
        {


        }

        private void Bnt_Customer(object sender, RoutedEventArgs e)
        {

        }

        private void Bnt_Share(object sender, RoutedEventArgs e)
        {

        }

        private void Bnt_Train(object sender, RoutedEventArgs e)
        {

        }

        private void Bnt_View(object sender, RoutedEventArgs e)
        {

        }

        private void Bnt_Personal(object sender, RoutedEventArgs e)
        {

        }

        private void Bnt_Sale(object sender, RoutedEventArgs e)
        {

        }
    }


}
