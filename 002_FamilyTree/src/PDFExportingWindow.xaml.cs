using System.Windows;

namespace FamilyTree
{
    /// <summary>
    /// PDFExportingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PDFExportingWindow : Window
    {
        public PDFExportingWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            InitializeComponent();
        }
        public string Tetl = "正在导出家谱，请稍后...";
        /// <summary>
        /// Shows the task text and fills the bar to current out of total.
        /// </summary>
        public void SetProcess(string task, int current, int total)
        {
            lbTask.Content = task;
            pbProcess.Value = current;
            pbProcess.Maximum = total;
        }

        /// <summary>
        /// Closing with × only hides the window: its page keeps it and shows it on the next export.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }


    }
}
