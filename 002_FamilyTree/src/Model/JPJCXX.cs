/*
 * A plain data holder for one genealogy record, with only auto-properties and no logic. Uid is the
 * only int; every other value, including Builddate and UpDate, is kept as an unparsed string.
 */
using System.Windows;

namespace FamilyTree.Model
{
    class JPJCXX
    {

        /// <summary>
        /// This is an int here, while JPXX declares its Uid as a string, so values can't be copied
        /// between the two types without conversion.
        /// </summary>
        public int Uid { get; set; }




        public string GenealogyID { get; set; }




        public string GenealogyName { get; set; }




        public string Surname { get; set; }




        public string Ancestor { get; set; }




        public string HallName { get; set; }




        public string Branch { get; set; }




        /// <summary>
        /// Stored as text, so no date format is enforced and an invalid date is accepted.
        /// </summary>
        public string Builddate { get; set; }




        public string UpDate { get; set; }




        public string Area { get; set; }




        public string Summary { get; set; }




        public string Note1 { get; set; }




        public string Note2 { get; set; }




        public string Note3 { get; set; }




        public string Note4 { get; set; }




        public string useruid { get; set; }




        public string GroupId { get; set; }
    }

}
