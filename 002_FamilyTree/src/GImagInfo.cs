/*
 * Property bag with no behavior that holds title, file name and extension, body text, author,
 * picture URL and link strings.
 */
namespace FamilyTree
{
    public class GImagInfo
    {
        public string NewsTitle { get; set; }
        public string FileName { get; set; }
        public string FileEXName { get; set; }



        public string naviContent { get; set; }
        public string Author { get; set; }
        public string PicURL { get; set; }
        public string URLaddress { get; set; }
    }
}
