/*
 * Lists four date picker formats with explicit values 0 to 3, so default(MyDateTimePickerFormat)
 * is Long.
 */
using System.Windows.Forms;

namespace FamilyTree
{
    public enum MyDateTimePickerFormat
    {
        Long = 0,
        Short = 1,
        Time = 2,
        Custom = 3,
    }
}
