using AncestryExporter.Util;
using System.Collections.Generic;

namespace AncestryExporter.Configration
{
    /// <summary>
    /// The book's words: the generation suffix (世), the names of the chart and detail parts, the
    /// generation names and the spouse labels.
    /// </summary>
    public class FTDomainSetting
    {
        /// <summary>
        /// Generations that a table names; more are numbered by TextUtil.NumberToChinese.
        /// </summary>
        const int PeroidCount = 100;

        public string FTPeriodName { get; set; } = "世";
        public string FTDiagramName { get; set; } = "世系图";
        public string FTDetailName { get; set; } = "世系传";

        /// <summary>
        /// Generation number to its name, e.g. 4 to "四".
        /// </summary>
        public Dictionary<int, FTPeroid> PeroidDict { get; set; }

        public void LoadPeroidDict()
        {
            PeroidDict = new Dictionary<int, FTPeroid>();
            for (int i = 1; i <= PeroidCount; i++)
            {
                PeroidDict[i] = new FTPeroid { Peroid = i, Name = TextUtil.ChangeInt(i) };
            }
        }

        /// <summary>
        /// The label of a man's wife by her order (her Sort, from 1; 0 when it is missing): 元配,
        /// 继配, 三配, 四配, ...
        /// </summary>
        public string GetSpouseName(int index)
        {
            if (index <= 1) return "元配";
            if (index == 2) return "继配";
            return TextUtil.ChangeInt(index) + "配";
        }
    }
}
