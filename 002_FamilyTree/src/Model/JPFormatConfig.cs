/*
 * Declares an empty public model class with no fields, properties or methods.
 */
namespace FamilyTree.Model
{
    public class JPFormatConfig
    {
    }
}
