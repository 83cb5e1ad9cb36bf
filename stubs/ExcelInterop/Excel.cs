// Stand-in for the Excel interop types (Microsoft.Office.Interop.Excel) that PageJPYHGLPL calls to
// export the SMS lists; Excel itself is a host program that these machines lack. Only the members
// called: one workbook of one sheet whose cells are kept in memory; SaveCopyAs writes them to the
// given path as CSV text (UTF-8), not as an .xlsx workbook.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Add(object Template) { return new Workbook(); }
    }

    public class Workbook
    {
        readonly Worksheet _sheet = new Worksheet();
        public bool Saved { get; set; }
        public Sheets Worksheets => new Sheets(_sheet);

        public void SaveCopyAs(object Filename)
        {
            var sb = new StringBuilder();
            int rows = _sheet.Values.Keys.Select(k => k.Item1).DefaultIfEmpty(0).Max();
            int cols = _sheet.Values.Keys.Select(k => k.Item2).DefaultIfEmpty(0).Max();
            for (int r = 1; r <= rows; r++)
            {
                var cells = Enumerable.Range(1, cols).Select(c =>
                    _sheet.Values.TryGetValue(System.Tuple.Create(r, c), out var v) ? "\"" + (v + "").Replace("\"", "\"\"") + "\"" : "");
                sb.AppendLine(string.Join(",", cells));
            }
            File.WriteAllText(Filename.ToString(), sb.ToString(), new UTF8Encoding(true));
        }
    }

    /// <summary>The workbook's sheets by 1-based index; the stand-in's workbook has one.</summary>
    public class Sheets
    {
        readonly Worksheet _sheet;
        internal Sheets(Worksheet sheet) { _sheet = sheet; }
        public object this[object Index] => (int)Index == 1 ? _sheet : throw new System.ArgumentOutOfRangeException(nameof(Index));
    }

    public class Worksheet
    {
        internal readonly Dictionary<System.Tuple<int, int>, object> Values = new Dictionary<System.Tuple<int, int>, object>();
        public string Name { get; set; }
        public Range Cells => new Range(this);
        public Range Columns => new Range(this);
    }

    public class Range
    {
        readonly Worksheet _sheet;
        internal Range(Worksheet sheet) { _sheet = sheet; }

        public object this[object RowIndex, object ColumnIndex]
        {
            get { _sheet.Values.TryGetValue(System.Tuple.Create((int)RowIndex, (int)ColumnIndex), out var v); return v; }
            set { _sheet.Values[System.Tuple.Create((int)RowIndex, (int)ColumnIndex)] = value; }
        }

        public Range EntireColumn => this;
        public object AutoFit() { return null; }
    }
}
