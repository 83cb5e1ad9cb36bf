/*
 * A plain record for one person on a registration form. MainId and Id are non-nullable ints,
 * Generation and the old-genealogy marker are nullable ints, and the birth and death dates stay as
 * unparsed strings.
 */
using System;
using System.Windows;

namespace FamilyTree.Model
{
    public class jp_registform_person
    {



        public int Id { get; set; }





        /// <summary>
        /// A non-nullable int, so an unset value reads as 0 and not as null.
        /// </summary>
        public int MainId { get; set; }




        public string Surname { get; set; }




        public string Name { get; set; }




        public string SID { get; set; }




        public string Relation { get; set; }




        public string AnotherName { get; set; }




        /// <summary>
        /// Nullable, so an unknown generation is null, while UserSimpleInfo holds Generation as
        /// text.
        /// </summary>
        public int? Generation { get; set; }




        /// <summary>
        /// An int? rather than a bool, so it can be null, 0, or any other value.
        /// </summary>
        public int? InOldGenealogy { get; set; }




        /// <summary>
        /// Birth and death dates are strings, unlike the DateTime? CreateTime, so partial or
        /// free-form dates are accepted unchecked.
        /// </summary>
        public string BirthDate { get; set; }




        public string Education { get; set; }




        public string Resume { get; set; }




        public string DaughterHusbandName { get; set; }




        public string DaughterHusbandResume { get; set; }




        public string DeathDate { get; set; }




        public string Buried { get; set; }




        public string Remarks { get; set; }





        /// <summary>
        /// Null until assigned, so it is not filled in when the object is constructed.
        /// </summary>
        public DateTime? CreateTime { get; set; }





        public string CreateUser { get; set; }




        public int? Sign { get; set; }




        public string Note1 { get; set; }




        public string Note2 { get; set; }




        public string Note3 { get; set; }




        public string Note4 { get; set; }
    }
}
