/*
 * A plain data holder for a catalog-style record: twelve string auto-properties and no behaviour,
 * so every value starts as null.
 */
using System.Windows;

namespace FamilyTree.Model
{
    class JPXX
    {


        /// <summary>
        /// This is a string, unlike the int Uid in JPJCXX and jp_genealogy_output, so comparisons
        /// between them need a conversion.
        /// </summary>
        public string Uid { get; set; }




        public string GenealogyID { get; set; }




        public string GenealogyName { get; set; }




        public string CatalogName { get; set; }




        public string CatalogType { get; set; }




        public string Information { get; set; }




        /// <summary>
        /// Text only, so the date is not checked.
        /// </summary>
        public string CreatDate { get; set; }




        public string Note1 { get; set; }




        public string Note2 { get; set; }




        public string Note3 { get; set; }




        public string Note4 { get; set; }




        public string useruid { get; set; }
    }

}
