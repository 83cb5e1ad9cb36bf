/*
 * Two property bags with no behavior that share title, second title, author, picture URL and link
 * strings, and differ only in their body field.
 */
using Newtonsoft.Json;
using System.Data.Common;
using AncestryExporter;
using System.Security.Principal;
using System.Management;



namespace FamilyTree
{
    public class GXingMingWenInfo
    {
        public string NewsTitle { get; set; }
        public string sNewsTitle { get; set; }

        public string Content { get; set; }
        public string Author { get; set; }
        public string PicURL { get; set; }
        public string URLaddress { get; set; }
    }

    public class GCitangInfo
    {
        public string NewsTitle { get; set; }
        public string sNewsTitle { get; set; }

        /// <summary>
        /// naviContent replaces GXingMingWenInfo's Content here, so JSON or code mapping either
        /// type must use the matching name.
        /// </summary>
        public string naviContent { get; set; }
        public string Author { get; set; }
        public string PicURL { get; set; }
        public string URLaddress { get; set; }
    }





}
