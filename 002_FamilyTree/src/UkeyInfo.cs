/*
 * Property bag with no behavior for a key record: two int ids, user, real name, phone, key number,
 * shop, service centre, contract, service end date, remarks, flag and six spare notes.
 */
namespace FamilyTree
{
    public class UkeyInfo
    {
        public int _id { get; set; }
        public int _uid { get; set; }
        public string _username { get; set; }
        public string _realname { get; set; }
        public string _mobilephone { get; set; }
        public string _ukeynumber { get; set; }
        public string _shopname { get; set; }
        public string _shopaddress { get; set; }
        public string _servicescenter { get; set; }
        public string _contractno { get; set; }
        /// <summary>
        /// The service end date is a string, so its format is set by whoever fills it.
        /// </summary>
        public string _servicesenddate { get; set; }
        public string _remarks { get; set; }   // 备注
        public string _sign { get; set; }  //标志位
        public string _note1 { get; set; }
        public string _note2 { get; set; }
        public string _note3 { get; set; }
        public string _note4 { get; set; }
        public string _note5 { get; set; }
        public string _note6 { get; set; }
    }
}
