namespace FamilyTree
{
    /// <summary>
    /// The logged-in user that the login window hands to MainWindow; the pages read it through
    /// MainWindow._USER. The library's MemberInfo (the login answer's Data) is a different shape:
    /// its UId is a string and it has no Realname, Surname or Type.
    /// </summary>
    public class LoginUser
    {
        public int uid { get; set; }
        public string Username { get; set; }
        public string Realname { get; set; }
        public string Surname { get; set; }
        public string Mobilephone { get; set; }
        public string Type { get; set; }
    }
}
