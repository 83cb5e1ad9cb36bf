/*
 * Turns a child's birth order and sex into the Chinese ordinal label used in the book. An only son
 * or only daughter gets a generic label instead of "eldest".
 */
using System;

namespace AncestryExporter.Model
{
    public static class FamilyLanguage
    {
        /// <summary>
        /// Only the exact string "男" counts as a boy, so any other value gives a girl's label, and
        /// sex must not be null. Index 99 and 100 are special codes that give the generic and the
        /// adopted label.
        /// </summary>
        public static string GetSonNameByOrder(int index, string sex,int childrenCount,int boyCount)
        {
            int girlCount = childrenCount - boyCount;
            bool isBoy = sex.Equals("男");
            string str = string.Empty;
            // Single-son case: with one boy, index 1 or an unlisted index gives "之子"; only 2, 99
            // and 100 change it. Since isBoy is true here, the girl options in these ternaries are
            // never taken.
            if (isBoy && boyCount <= 1)
            {
                str = isBoy ? "之子" : "之女";
                if (index == 2)
                    str = isBoy ? "次子" : "次女";
                if (index == 99)
                    str = isBoy ?  "之子": "之女";
                if (index == 100)
                    str = isBoy ? "嗣子" : "嗣女";
                return str;
            }
            // Same rule for an only daughter: girlCount is children minus boys, so 3 children with
            // 2 boys gives 1 girl and the label "之女".
            if (!isBoy && girlCount <= 1)
            {
                str = isBoy ? "之子" : "之女";
                if (index == 2)
                    str = isBoy ? "次子" : "次女";
                if (index == 99)
                    str = isBoy ? "之子" : "之女";
                if (index == 100)
                    str = isBoy ? "嗣子" : "嗣女";
                return str;
            }
            switch (index)
            {
                case 1:
                    str = isBoy ? "长子" : "长女";
                    break;
                case 2:
                    str = isBoy ? "次子" : "次女";
                    break;
                case 3:
                    str = isBoy ? "三子" : "三女";
                    break;
                case 4:
                    str = isBoy ? "四子" : "四女";
                    break;
                case 5:
                    str = isBoy ? "五子" : "五女";
                    break;
                case 6:
                    str = isBoy ? "六子" : "六女";
                    break;
                case 7:
                    str = isBoy ? "七子" : "七女";
                    break;
                case 8:
                    str = isBoy ? "八子" : "八女";
                    break;
                case 9:
                    str = isBoy ? "九子" : "九女";
                    break;
                case 10:
                    str = isBoy ? "十子" : "十女";
                    break;
                case 11:
                    str = isBoy ? "十一子" : "十一女";
                    break;
                case 12:
                    str = isBoy ? "十二子" : "十二女";
                    break;
                case 13:
                    str = isBoy ? "十三子" : "十三女";
                    break;
                case 14:
                    str = isBoy ? "十四子" : "十四女";
                    break;
                case 15:
                    str = isBoy ? "十五子" : "十五女";
                    break;
                case 99:
                    str = isBoy ? "之子" : "之女";
                    break;
                case 100:
                    str = isBoy ? "嗣子" : "嗣女";
                    break;
                // Orders above 15, apart from 99 and 100, fall back to digits plus the sex
                // character, e.g. index 16 for a boy gives "16子".
                default:
                    string gn = isBoy ? "子" : "女";
                    str = index.ToString() + gn;
                    break;
            }
            return str;
        }
    }
}
