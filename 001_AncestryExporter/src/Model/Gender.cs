/*
 * Male and Female are aliases of Mail and Femail, valued 0 and 1.
 */
namespace AncestryExporter.Model
{
    public enum Gender
    {
        Mail,
        Femail,
        Male = Mail,
        Female = Femail
    }
}
