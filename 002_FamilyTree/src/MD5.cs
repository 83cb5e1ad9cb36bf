/*
 * Declares an empty Md5 class with no members or behavior.
 */
namespace FamilyTree
{
    public class Md5
    {
    }
}
