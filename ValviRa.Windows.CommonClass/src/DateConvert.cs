/*
 * Writes a numeric date separated by '-' or '/' as a Chinese date, converting the year digit by
 * digit and the month and day in tens-and-units form.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace ValviRa.Windows.CommonClass
{
    public class DateConvert
    {
        /// <summary>
        /// Each index equals the digit it stands for, and index 10 holds the character for ten.
        /// </summary>
        char[] strChinese ={'〇','一','二','三','四','五','六','七','八','九','十'};

        public String Baodate2Chinese(String strDate)
        {

            StringBuilder sb = new StringBuilder();

            //查找匹配yyyy/mm/dd 格式，或者用-分割的日期      
            Regex Zdate = new Regex(@"(\d{2}|\d{4})(/|-)(\d{1,2})(/|-)(\d{1,2})");       
            // The pattern may match anywhere inside the string; with no match at all an
            // ArgumentException is thrown.
            if (Zdate.Match(strDate).Length > 0)
            {
                String[] strsplit = null;
                // When the string has both separators, '-' is used for the split.
                if (strDate.Contains("-")) strsplit = strDate.Split('-');
                else if (strDate.Contains("/")) strsplit = strDate.Split('/');

                // Every character of the year part must be a digit, otherwise int.Parse throws
                // FormatException.
                for (int n = 0; n < strsplit[0].Length; n++)
                {
                    //进行逐字分割
                    sb.Append(strChinese[int.Parse(strsplit[0][n].ToString())]);
                }

                sb.Append("年");

                int Month = int.Parse(strsplit[1]);
                int Monthshi = Month / 10;
                int Monthge = Month % 10;

                // Example: month 12 gives tens 1 and units 2, so only "十" then "二" are added; day
                // 25 gives "二", "十", "五".
                if (Monthshi > 1)
                {
                    sb.Append(strChinese[Monthshi]);
                }
                if (Monthshi > 0)//确定十位
                {
                    sb.Append(strChinese[10]);//+"十"
                }
                if (Monthge != 0)//确定个位
                {
                    sb.Append(strChinese[Monthge]);//+"个位"
                }
                sb.Append("月");
                // A day or month of 0 adds nothing between its neighbouring characters, and a
                // value of 10 adds only "十".
                int day = int.Parse(strsplit[2]);
                int dayshi = day / 10;
                int dayge = day % 10;
                if (dayshi > 1)
                {
                    sb.Append(strChinese[dayshi]);
                }
                if (dayshi > 0)//确定十位
                {
                    sb.Append(strChinese[10]);//+"十"
                }
                if (dayge != 0)//确定个位
                {
                    sb.Append(strChinese[dayge]);//+"个位"
                }
                sb.Append("日");
            }
            else
            {
                throw new ArgumentException();
            }

            return sb.ToString();
        }
    }
}
