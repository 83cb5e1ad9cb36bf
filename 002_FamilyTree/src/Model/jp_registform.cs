using System;
using System.Windows;

namespace FamilyTree.Model
{
    /// <summary>
    /// A plain record for a registration form entry. Ids and the export state are non-nullable
    /// ints, Sign and CreateTime are nullable, and the person and contact details are strings.
    /// </summary>
    public class jp_registform
    {

        public int Id { get; set; }




        /// <summary>
        /// A non-nullable int, so a new object reads as 0.
        /// </summary>
        public int ExportState { get; set; }



        /// <summary>
        /// An int here, while JPJCXX keeps GroupId as a string.
        /// </summary>
        public int GroupId { get; set; }




        public string SID { get; set; }




        public string Surname { get; set; }




        public string Name { get; set; }




        public string OldGenealogyVolume { get; set; }




        public string OldGenealogyPage { get; set; }




        public string HomeAddress { get; set; }




        public string Telephone { get; set; }




        /// <summary>
        /// Nullable, so "not set" differs from 0.
        /// </summary>
        public int? Sign { get; set; }




        public string CreateUser { get; set; }




        /// <summary>
        /// A nullable DateTime, while CreateUser is plain text, so the two values are not validated
        /// together.
        /// </summary>
        public DateTime? CreateTime { get; set; }



        public string Note1 { get; set; }




        public string Note2 { get; set; }



        public string Note3 { get; set; }




        public string Note4 { get; set; }
    }
}
