/*
 * A plain data holder for a style entry, with only auto-properties and no logic. IDs, names, paths
 * and the creation time are all kept as strings.
 */
using System.Windows;

namespace FamilyTree.Model
{
    public class JPStyle
    {
        public int ID { get; set; }




        public string SdID { get; set; }





        public string SdName { get; set; }




        public string SdContent { get; set; }



        public string SDPic { get; set; }



        public string SdFileuri { get; set; }




        /// <summary>
        /// Kept as a string, so no parsing or format check happens on assignment.
        /// </summary>
        public string CreateTime { get; set; }




        /// <summary>
        /// This is a plain int with no range check, so any value can be stored, including 0, which
        /// is its default.
        /// </summary>
        public int ClanTreeType { get; set; }




        public int ClanDetailType { get; set; }



        public string Sign { get; set; }




        public string Note1 { get; set; }



        public string Note2 { get; set; }




        public string Note3 { get; set; }



        public string Note4 { get; set; }



        public string Note5 { get; set; }


        public string Note6 { get; set; }
    }
}
