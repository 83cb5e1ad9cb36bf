using System.Windows.Controls.Primitives;

namespace FamilyTree
{
    /// <summary>
    /// The pop-up panel of the pages' edit and search dialogs (local:CCPopup in their XAML): a
    /// Popup, set through IsOpen, Placement, PlacementTarget and StaysOpen.
    /// </summary>
    public class CCPopup : Popup
    {
    }
}
