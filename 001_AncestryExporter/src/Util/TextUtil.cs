using AncestryExporter.Configration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AncestryExporter.Util
{
    /// <summary>
    /// Text helpers of the book: Chinese numerals, and text set in vertical columns.
    /// </summary>
    public static class TextUtil
    {
        static readonly string[] Digits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
        static readonly string[] Units = { "", "十", "百", "千" };
        static readonly string[] LineBreaks = { "\r\n", "\n", "\r" };

        /// <summary>
        /// Sets a text in one vertical column: one character a line, e.g. "陈氏" becomes "陈\n氏".
        /// </summary>
        public static string ToPortaitString(string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            return string.Join("\n", text.ToCharArray());
        }

        /// <summary>
        /// Writes a number below 10000 in Chinese numerals, e.g. 10 as 十, 21 as 二十一, 105 as 一百零五.
        /// </summary>
        public static string ChangeInt(int number)
        {
            if (number < 0) return "负" + ChangeInt(-number);
            if (number == 0) return Digits[0];
            if (number >= 10000) return number.ToString();

            string text = string.Empty;
            bool zero = false;
            string digits = number.ToString();
            for (int i = 0; i < digits.Length; i++)
            {
                int digit = digits[i] - '0';
                int unit = digits.Length - 1 - i;
                if (digit == 0)
                {
                    zero = true;
                    continue;
                }
                if (zero) text += Digits[0];
                zero = false;
                text += Digits[digit] + Units[unit];
            }
            // 十一 to 十九 are written without the leading 一.
            if (number >= 10 && number < 20) text = text.Substring(1);
            return text;
        }

        /// <summary>
        /// The name of a generation: its name in the book's table, else its number in numerals.
        /// </summary>
        public static string NumberToChinese(int number, Dictionary<int, FTPeroid> peroidDict)
        {
            FTPeroid peroid;
            if (peroidDict != null && peroidDict.TryGetValue(number, out peroid)) return peroid.Name;
            return ChangeInt(number);
        }

        /// <summary>
        /// Splits a text into its paragraphs (its lines); empty lines go.
        /// </summary>
        public static string[] ToSplitedTexts(string text)
        {
            if (text == null) return new string[0];
            return text.Split(LineBreaks, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// The paragraphs of several texts, in order; empty texts and lines go.
        /// </summary>
        public static List<string> MutilStringToSplitedTexts(List<string> texts)
        {
            return texts.SelectMany(t => ToSplitedTexts(t)).Where(t => t.Trim().Length > 0).ToList();
        }
    }
}
