using AncestryExporter.Layout;
using AncestryExporter.Model;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// Pairs a generation number with the name shown for it.
    /// </summary>
    public class FTPeroid
    {
        public int Peroid { get; set; }

        /// <summary>
        /// 某代的名字 如 “四世” “七世”
        /// </summary>
        public string Name { get; set; }
    }
}
