/*
 * A plain record with no logic. Both ids are non-nullable ints, so an unset id reads as 0, not
 * null.
 */
using System.Windows;

namespace FamilyTree.Model
{
    public class UserService
    {
        public int Id { get; set; }  //编号
        public int UserUid { get; set; }  //用户ID
        public int ServiceDepartmentId { get; set; }   //服务部门Id
        public string ServiceName { get; set; } //服务部门名
    }
}
