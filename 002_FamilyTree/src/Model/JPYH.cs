/*
 * A plain data holder mixing identity strings, kinship text, and four Boolean flags, with no
 * logic. Nothing links the flags to the string fields, so callers must keep them consistent
 * themselves.
 */
using System;
using System.Windows;

namespace FamilyTree.Model
{
    public class JPYH
    {




        /// <summary>
        /// An int with no range check, so any value is accepted and an unset value reads as 0.
        /// </summary>
        public int itemType { get; set; }




        public string Useruid { get; set; }






        public string sHaderImage { get; set; }




        public string sUserCord { get; set; }






        public string RelaType { get; set; }




        public string sGenealogyID { get; set; }





        public string sGenealogyName { get; set; }





        public string sFatherSID { get; set; }




        public string kinship { get; set; }





        public string kinshipAvatar { get; set; }





        public string relativesName { get; set; }






        /// <summary>
        /// 出生时间
        /// </summary>
        public string bornTime { get; set; }







        /// <summary>
        /// 卒亡时间
        /// </summary>
        public string deathTime { get; set; }






        /// <summary>
        /// Kept independently of deathTime, so it can be false while deathTime holds text.
        /// </summary>
        public Boolean isDeath { get; set; }





        public Boolean isSelfIntroduction { get; set; }





        public Boolean isHaveGenealogy { get; set; }




        /// <summary>
        /// Defaults to false, so an object that is never set reads as not male.
        /// </summary>
        public Boolean isMan { get; set; }





        /// <summary>
        /// Stored as a string, so page counts are not validated as numbers.
        /// </summary>
        public string pagesNumber { get; set; }

    }
}
