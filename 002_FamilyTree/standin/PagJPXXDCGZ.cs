// Holds the place of the export page until issue 12 adds src/PagJPXXDCGZ.xaml: while that file
// does not exist, FamilyTree.csproj leaves the page's seven files (src/PagJPXXDCGZ*.cs) out of the
// build and compiles this one, so that MainWindow's 智能排版 (new PagJPXXDCGZ(...)) compiles.
using System.Windows.Controls;

namespace FamilyTree
{
    public class PagJPXXDCGZ : Page
    {
        public PagJPXXDCGZ(MainWindow parentWin, int action, string outUid, string groupId, string groupLabel, string volNumber, string genealogyName)
        {
        }
    }
}
