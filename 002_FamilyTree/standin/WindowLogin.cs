// Holds the place of the login window until issue 11 adds it (src/WindowLogin.xaml and its code):
// FamilyTree.csproj compiles this file only while src/WindowLogin.xaml does not exist, so that
// MainWindow's logout (new WindowLogin().Show()) compiles. It is an empty window; App.xaml's
// StartupUri="WindowLogin.xaml" has no page to load until the real window lands.
using System.Windows;

namespace FamilyTree
{
    public class WindowLogin : Window
    {
    }
}
