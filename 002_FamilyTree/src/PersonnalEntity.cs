namespace FamilyTree
{
    /// <summary>
    /// A member of a genealogy as /api/Personnel/AddPeople takes it (PagBXJP_Edit, PageRegisteForm)
    /// and /api/Personnel/GetFormJson gives it back. Every field but Uid is text.
    /// </summary>
    public class PersonnalEntity
    {
        /// <summary>
        /// This is the only non-text field. When a JSON payload omits it, Newtonsoft leaves it at
        /// 0.
        /// </summary>
        public int Uid { get; set; }
        public string Userid { get; set; }
        public string Sid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// surname and lastname are declared in lower case. Newtonsoft writes property names as
        /// declared, so renaming either one changes the keys sent to the API.
        /// </summary>
        public string surname { get; set; }
        public string lastname { get; set; }
        public string Sex { get; set; }
        public string IDCardNo { get; set; }
        public string Sort { get; set; }
        public string cjcj { get; set; }
        public string Generation { get; set; }
        public string AliveFlag { get; set; }
        public string Seniority { get; set; }
        public string BirthDate { get; set; }
        public string BirthAddress { get; set; }
        public string DeathDate { get; set; }
        public string Buried { get; set; }
        public string Word { get; set; }
        public string Number { get; set; }
        public string BeforeName { get; set; }
        public string Nation { get; set; }
        public string Telephone { get; set; }
        public string Education { get; set; }
        public string Occupation { get; set; }
        public string Origin { get; set; }
        public string Marriage { get; set; }
        public string HomeAddress { get; set; }
        public string Resume { get; set; }
        public string Information { get; set; }
        public string GenealogyID { get; set; }
        public string GenealogyName { get; set; }
        public string Note1 { get; set; }
        public string Note2 { get; set; }
        public string Note3 { get; set; }
        public string Note4 { get; set; }
        public string FatherSID { get; set; }
        public string FatherName { get; set; }
        public string RelaType { get; set; }
        public string Headimg { get; set; }
        public string Background { get; set; }
    }
}
