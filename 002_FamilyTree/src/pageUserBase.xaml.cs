/*
 * Code-behind for a WPF page that only loads its XAML-defined content in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;

namespace FamilyTree
{
    /// <summary>
    /// PageUserBase.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserBase : Page
    {
        public PageUserBase()
        {
            InitializeComponent();
        }
    }
}
