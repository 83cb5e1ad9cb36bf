/*
 * Pairs a phone string with a password string. It has no methods or validation.
 */
using Newtonsoft.Json;
namespace FamilyTree.Model
{
    public class MIMA
    {
        public string RegisterPhone { get; set; }
        public string Password { get; set; }
        
    }
}
