/*
 * Holds five string values with no logic. Generation is text here, while jp_registform_person
 * stores Generation as int?.
 */
using System.Windows;

namespace FamilyTree.Model
{
    public class UserSimpleInfo
    {
        public string SID { get; set; }
        public string Name { get; set; }
        public string FatherSID { get; set; }
        public string FatherName { get; set; }
        public string Generation { get; set; }
    }
}
