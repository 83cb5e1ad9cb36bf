/*
 * Carries a registered phone number together with new and old password strings.
 */
namespace FamilyTree
{
    public class PasswordUp
    {
        public string RegisterPhone { get; set; }
        public string Password { get; set; }

        public string PasswordOld { get; set; }

    }
}
