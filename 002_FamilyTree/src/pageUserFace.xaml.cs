/*
 * Code-behind for a WPF page that only loads its XAML-defined content in its constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Net.Http;

namespace FamilyTree
{
    /// <summary>
    /// PageUserFace.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserFace : Page
    {
        public PageUserFace()
        {
            InitializeComponent();
        }
    }
}
