/*
 * A plain record with no validation. UserUid is an int here, while JPJCXX, JPXX and JPYH keep
 * their user ids as strings.
 */
using System.Windows;

namespace FamilyTree.Model
{
    public class UserRole
    {
        public int Id { get; set; }  //编号
        public int UserUid { get; set; }  //用户ID
        public int RoleId { get; set; }   //角色Id
        public string RoleName { get; set; } //角色名
    }
}
