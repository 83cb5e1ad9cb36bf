/*
 * A plain record whose property names all begin with an underscore. Counts and flags are ints,
 * some nullable, and paths and ids are strings. There is no logic.
 */
using System.Windows;

namespace FamilyTree.Model
{
    public class jp_jsoninfo
    {
        /// <summary>
        /// A non-nullable int, so an unset id reads as 0.
        /// </summary>
        public int _id { get; set; }







        public int _genealogyoutid { get; set; }




        public string _genealogyid { get; set; }




        /// <summary>
        /// An int rather than a bool, so any value is accepted, not only 0 or 1.
        /// </summary>
        public int _isyibeiqing { get; set; }




        public string _jsonname { get; set; }




        public string _jsonpath { get; set; }




        public string _jsonuri { get; set; }





        /// <summary>
        /// Nullable, so "not set" (null) can be told apart from 0.
        /// </summary>
        public int? _updatesign { get; set; }





        /// <summary>
        /// Nullable, unlike _sort, so a missing count stays null and is not read as zero.
        /// </summary>
        public int? _personcount { get; set; }






        public string _userid { get; set; }



        /// <summary>
        /// Kept as a string even though the name suggests a number, so no numeric check happens.
        /// </summary>
        public string _rootnum { get; set; }





        public string _childrengenerationnum { get; set; }





        public string _zhongfengbranchtext { get; set; }




        /// <summary>
        /// Like _detailstartfromoddpage, this is a plain int defaulting to 0, not a bool.
        /// </summary>
        public int _branchstartfromoddpage { get; set; }





        public int _detailstartfromoddpage { get; set; }




        public int _sort { get; set; }





        public string _note1 { get; set; }




        public string _note2 { get; set; }




        public string _note3 { get; set; }




        public string _note4 { get; set; }




        public string _note5 { get; set; }




        public string _note6 { get; set; }

    }
}
