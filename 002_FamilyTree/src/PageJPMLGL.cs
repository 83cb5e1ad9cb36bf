namespace FamilyTree
{
    /// <summary>
    /// The catalogue page as MainWindow opens it (lbljpml: Action 1, lbldiaopai: Action 2): the
    /// page PageJPMLGL_New.xaml holds. Nothing on the page reads Action.
    /// </summary>
    public class PageJPMLGL : PageJPMLGL_New
    {
        public int Action;
    }
}
