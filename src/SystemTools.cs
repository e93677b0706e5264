/*
 * Formatting helpers. Large values get a Chinese unit suffix and about three significant
 * characters, seconds become clock strings, colors convert to and from RRGGBBAA hex, and integers
 * in tenths become percent strings.
 */
using UnityEngine;
using System;
using System.Globalization;

public class SystemTools
{
    /// <summary>
    /// Picks the range, divides by its unit and rounds to 2 places before trimming. For example,
    /// 1234567 falls in the million range, becomes 1.23 and returns "1.23百万"; 45600 gives 45.6 and
    /// returns "45.6千"; 123456 gives 123.46 and returns "123千".
    /// </summary>
    public static string ToUnitString(float readyToString)
    {
        //千:1000 百万:1,000,000 十亿:1,000,000,000 兆:1,000,000,000,000 百兆:1,000,000,000,000,000 亿兆:1,000,000,000,000,000,000
        if (readyToString >= 1000 && readyToString < 1000000)
        {
            return Show3Number(Math.Round(readyToString / (float)1000, 2)) + "千";
        }
        else if (readyToString >= 1000000 && readyToString < 1000000000)
        {
            return Show3Number(Math.Round(readyToString / (float)1000000, 2)) + "百万";
        }
        else if (readyToString >= 1000000000 && readyToString < 1000000000000)
        {
           return Show3Number(Math.Round(readyToString / (float)1000000000, 2)) + "十亿";
        }
        else if (readyToString >= 1000000000000 && readyToString < 1000000000000000)
        {
            return Show3Number(Math.Round(readyToString / (float)1000000000000, 2)) + "兆";
        }
        else if (readyToString >= 1000000000000000 && readyToString <= 1000000000000000000)
        {
            return Show3Number(Math.Round(readyToString / (float)1000000000000000, 2)) + "百兆";
        }
        else if (readyToString >= 1000000000000000000 && readyToString <= 1000000000000000000000f)
        {
            return Show3Number(Math.Round(readyToString / (float)1000000000000000000, 2)) + "亿兆";
        }
        else if(readyToString == 0)
        {
            // Zero is special-cased, while other values below 1000 keep two decimals, so 5.5
            // becomes "5.50".
            return "0.00";
        }
        else
        {
            // Values outside every range, including negatives, are only rounded and passed on
            // without a suffix.
            return Show3Number(Math.Round(readyToString, 2)) ;
        }
    }

    private static string Show3Number(double number)
    {
        // Three or more integer digits are floored with no decimals, so 123.46 becomes "123".
        if (number >= 100)
        {
            //target is xxx
            return (Math.Floor(number)).ToString();
        }
        else if (number >= 10 && number < 100)
        {
            //target is xx.xx
            number = Math.Round(number, 2);
            number += 0.0000000009999999717180685;
            // Keeps the first four characters, two digits, the point and one decimal, so 45.6
            // becomes "45.6".
            return number.ToString().Substring(0, 4);
        }
        else
        {
            //target is x.xxx
            number += 0.00000010000000116860974;
            // F9 makes the string long enough for the cut; four characters give one digit, the
            // point and two decimals, so 1.23 becomes "1.23".
            return number.ToString("F9").Substring(0, 4);
        }
    }

    /// <summary>
    /// For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds, returned as "1:02:05".
    /// Hours are not padded.
    /// </summary>
    public static string TimeString(int totalSecond)
    {
        int hour = totalSecond / 3600;
        int minute = (totalSecond - hour * 60 * 60) / 60; //计算分钟    
        int second = totalSecond - hour * 60 * 60 - minute * 60;
        string strMinute = minute < 10 ? "0" + minute.ToString() : minute.ToString();
        string strSecond = second < 10 ? "0" + second.ToString() : second.ToString();
        return string.Format("{0}:{1}:{2}", hour.ToString(), strMinute, strSecond);
    }

    public static string TimeStringNoHour(int totalSecond)
    {
        // Minutes are not wrapped into hours, so 3725 seconds returns "62:05".
        int minute = totalSecond / 60; //计算分钟    
        int second = totalSecond % 60;
        string strMinute = minute < 10 ? "0" + minute.ToString() : minute.ToString();
        string strSecond = second < 10 ? "0" + second.ToString() : second.ToString();
        return string.Format("{0}:{1}", strMinute, strSecond);
    }

    public static string ColorToHex(Color color)
    {
        // The implicit conversion scales each 0 to 1 channel to a byte, so opaque red becomes
        // "FF0000FF".
        Color32 color32 = color;
        return color32.r.ToString("X2") + color32.g.ToString("X2") + color32.b.ToString("X2") + color32.a.ToString("X2");
    }

    public static Color HexToColor(string hex)
    {
        // Expects bare hex digits, at least six of them; a leading "#", a non-hex character or a
        // shorter string makes this throw.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        // Only an exact 8-character string supplies alpha; any other length ends up fully opaque.
        if (hex.Length == 8)
        {
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            return new Color32(r, g, b, a);
        }
        return new Color32(r, g, b, 255);
    }

    /// <summary>
    /// With the default divisor the value is read in tenths, so 125 returns "12.5%" and 120 returns
    /// "12%".
    /// </summary>
    public static string PercentStr(int value, int div = 10)
    {
        int remainder = value % div;
        string result = (value / div).ToString();
        if (remainder > 0)
        {
            result += "." + remainder.ToString();
        }
        result += "%";
        return result;
    }
}
