/*
 * Code-behind for a WPF page that only loads the content defined in its XAML in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;

namespace FamilyTree
{
    /// <summary>
    /// PageUserContract.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserContract : Page
    {
        public PageUserContract()
        {
            InitializeComponent();
        }
    }
}
