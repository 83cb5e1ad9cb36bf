/*
 * A plain record of an int ID and three string values, with no validation.
 */
using System.Windows;

namespace FamilyTree.Model
{
    public class JPML
    {



        public int ID { get; set; }




        public string mlmc { get; set; }





        public string mllb { get; set; }





        public string mljs { get; set; }
    }
}
