/*
 * Static helpers that turn Newtonsoft JSON tokens into typed values and format numbers, byte sizes
 * and times for display. The token readers return a fixed default such as 0, "", false or an empty
 * container when handed a C# null; any other token is passed to ToObject. The time helpers compare
 * millisecond timestamps with Cache.Time and either pick a localized template from Msg.Sub or
 * build a digit-padded clock string. The global using lets other code reach these helpers through
 * the name Cover.
 */
global using Cover = Script.Evtavel.Cover;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Script.Evtavel.JSON;
using UnityEngine;

namespace Script.Evtavel;

public static class Cover
{
    public static Dictionary<string, int> CoverChiSo(JObject t)
    {
        return t.ToObject<Dictionary<string, int>>();
    }
    public static Dictionary<string, int> CoverChiSo(JToken t)
    {
        return t.ToObject<Dictionary<string, int>>();
    }

    public static UsersInfoCoBanClass CoverCoBan(JToken t)
    {
        return t.ToObject<UsersInfoCoBanClass>();
    }
    
    public static UsersInfoCoBanClass CoverCoBan(JObject t)
    {
        return t.ToObject<UsersInfoCoBanClass>();
    }

    public static int CoverGiaTriChiSo(JToken t)
    {
        return t.ToObject<int>();
    }

    public static long Long(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<long>();
    }

    /// <summary>
    /// Only a C# null yields defaultValue; any present token is converted by ToObject.
    /// </summary>
    public static int Int(JToken data,int defaultValue = 0)
    {
        if (data == null)
        {
            return defaultValue;
        }

        return data.ToObject<int>();
    }

    public static byte Byte(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<byte>();
    }

    public static sbyte Sbyte(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<sbyte>();
    }

    public static ushort Ushort(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<ushort>();
    }

    public static short Short(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<short>();
    }

    /// <summary>
    /// Returns "" both for a missing token and for a token that converts to a null string.
    /// </summary>
    public static string String(JToken data)
    {
        if (data == null)
        {
            return "";
        }

        if (data.ToObject<string>() == null)
        {
            return "";
        }

        return data.ToObject<string>();
    }

    public static bool Bool(JToken data)
    {
        if (data == null)
        {
            return false;
        }

        return data.ToObject<bool>();
    }

    public static float Float(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<float>();
    }

    public static double Double(JToken data)
    {
        if (data == null)
        {
            return 0;
        }

        return data.ToObject<double>();
    }

    /// <summary>
    /// Each null call returns a new empty JArray, so callers can add to the result without touching
    /// shared state.
    /// </summary>
    public static JArray JArray(JToken data)
    {
        if (data == null)
        {
            return new JArray();
        }

        return data.ToObject<JArray>();
    }

    public static JObject JObject(JToken data)
    {
        if (data == null)
        {
            return new JObject();
        }

        return data.ToObject<JObject>();
    }

    /// <summary>
    /// Returns null for any token that is not a JSON object, whereas JObject returns an empty
    /// object for null.
    /// </summary>
    public static JObject TryJObject(JToken data)
    {
        if (data == null)
        {
            return null;
        }
        if (data.Type == JTokenType.Object)
        {
            return data.ToObject<JObject>();
        }
        return null;
    }

    /// <summary>
    /// Only string tokens are converted; a number token such as 5 gives "" instead of "5".
    /// </summary>
    public static string TryString(JToken data)
    {
        if (data == null)
        {
            return "";
        }

        if (data.Type == JTokenType.String)
        {
            return data.ToObject<string>();
        }

        return "";
    }

    /// <summary>
    /// The success flag of TryParseHtmlString is discarded, so callers get whatever color the out
    /// parameter holds and cannot tell whether parsing worked.
    /// </summary>
    public static Color Color(string htmlColor)
    {
        ColorUtility.TryParseHtmlString(htmlColor, out Color color);
        return color;
    }


    /// <summary>
    /// Thresholds are powers of 1024: 1536 gives 1536 / 1024 = 1.5, shown as "1.50 KB"; 1048576
    /// gives "1.00 MB". Separators follow the current culture.
    /// </summary>
    public static string CoverToMb(ulong value)
    {
        if (value < 1024)
        {
            return value.ToString("N0") + " Bytes";
        }

        if (value < 1048576)
        {
            return (value / 1024f).ToString("N2") + " KB";
        }

        if (value < 1073741824)
        {
            return (value / 1048576f).ToString("N2") + " MB";
        }

        return (value / 1073741824f).ToString("N2") + " GB";
    }

    /// <summary>
    /// Same thresholds as the ulong overload; any negative value falls into the "Bytes" branch.
    /// </summary>
    public static string CoverToMb(long value)
    {
        if (value < 1024)
        {
            return value.ToString("N0") + " Bytes";
        }

        if (value < 1048576)
        {
            return (value / 1024f).ToString("N2") + " KB";
        }

        if (value < 1073741824)
        {
            return (value / 1048576f).ToString("N2") + " MB";
        }

        return (value / 1073741824f).ToString("N2") + " GB";
    }

    /// <summary>
    /// A string argument is not IFormattable, so the "#,0" pattern has no effect and t comes back
    /// unchanged.
    /// </summary>
    public static string NumberFormat(string t)
    {
        return string.Format("{0:#,0}", t);
    }

    /// <summary>
    /// Groups thousands using the current culture's separator, e.g. 1234567 becomes "1,234,567"
    /// under an English culture.
    /// </summary>
    public static string NumberFormat(int t)
    {
        return string.Format("{0:#,0}", t);
    }

    public static string NumberFormat(long t)
    {
        return string.Format("{0:#,0}", t);
    }

    public static float ToFloat(object t)
    {
        if (t == null)
        {
            return 0;
        }

        return Convert.ToSingle(t);
    }

    /// <summary>
    /// DeepClone copies all nested tokens, so editing the result leaves t unchanged.
    /// </summary>
    public static JObject Clone(JObject t)
    {
        return (JObject)t.DeepClone();
    }


    /// <summary>
    /// Integer division drops the remainder before formatting, so "0.#" never shows a decimal: 1500
    /// gives 1500 / 1000 = 1, shown as "1K". Negative values are returned unabbreviated.
    /// </summary>
    public static string FormatShortNumber(int n)
    {
        if (n < 1000)
            return n.ToString();
        else if (n < 1000000)
            return (n / 1000).ToString("0.#") + "K";
        else if (n < 1000000000)
            return (n / 1000000).ToString("0.#") + "M";
        else
            return (n / 1000000000).ToString("0.#") + "B";
    }

    public static string FormatShortNumber(long n)
    {
        if (n < 1000)
            return n.ToString();
        else if (n < 1000000)
            return (n / 1000).ToString("0.#") + "K";
        else if (n < 1000000000)
            return (n / 1000000).ToString("0.#") + "M";
        else
            return (n / 1000000000).ToString("0.#") + "B";
    }

    /// <summary>
    /// Floating-point division keeps decimals: 1500 gives "1.50K", 25300 gives "25.3K" and 2500000
    /// gives "2.500M". Values below 10 in the chosen unit get extra decimal places.
    /// </summary>
    public static string FormatShortNumber2(long n)
    {
        if (n < 1000)
            return n.ToString();
        else if (n < 1000000)
        {
            double k = n / 1000.0;
            return (k < 10 ? k.ToString("0.00") : k.ToString("0.#")) + "K";
        }
        else if (n < 1000000000)
        {
            double m = n / 1000000.0;
            return (m < 10 ? m.ToString("0.000") : m.ToString("0.#")) + "M";
        }
        else
        {
            double b = n / 1000000000.0;
            return (b < 10 ? b.ToString("0.000") : b.ToString("0.#")) + "B";
        }
    }

    public static string RandomAz(sbyte length)
    {
        string data = "";
        string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
        for (int i = 0; i < length; i++)
        {
            // UnityEngine.Random.Range with int bounds excludes the maximum, so the index stays
            // within 0 to 51; a length of zero or less returns "".
            data += chars[UnityEngine.Random.Range(0, chars.Length)];
        }

        return data;
    }

    public static string CoverTime(long time)
    {
        // Both values are in milliseconds. Example: a time 150000 ms before Cache.Time gives f =
        // 150, so "time_m" is used with "%" replaced by 2. Future times give a negative f and fall
        // into "time_s".
        long f = (Cache.Time - time) / 1000;
        if (f < 60)
        {
            return Msg.Sub("time_s");
        }

        if (f < 3600)
        {
            return Msg.Sub("time_m").Replace("%", (f / 60).ToString());
        }

        if (f < 86400)
        {
            return Msg.Sub("time_h").Replace("%", (f / 3600).ToString());
        }

        return Msg.Sub("time_d").Replace("%", (f / 86400).ToString());
    }
    
    public static string CoverTimeADay(long time)
    {
        // Three days ahead gives f = 259200, shown as "03d". Anything up to one day ahead,
        // including times already past, gives "1d".
        long f = (time - Cache.Time) / 1000;
        if (f > 86400)
        {
            return string.Format("{0:00}d", f / 86400);
        }

        return  "1d";
    }



    public static string CoverTimeDay(long time)
    {
        // Remaining seconds until time. Example: f = 90000 gives 1 day and 90000 / 3600 % 24 = 1
        // hour, so "01d 01h"; f = 3725 gives "01:02:05".
        long f = (time - Cache.Time) / 1000;
        if (f > 86400)
        {
            return string.Format( "{0:00}d {1:00}h", (f / 86400), (f / 3600 % 24));
        }
        if (f < 0)
        {
            return "00:00:00";  // Định dạng HH:mm:ss
        }
        if (f < 60)
        {
            return string.Format("00:00:{0:00}", f);  // Định dạng HH:mm:ss
        }

        if (f < 3600)
        {
            return string.Format("00:{0:00}:{1:00}", (f / 60), (f % 60));  // Định dạng HH:mm:ss
        }

        return string.Format("{0:00}:{1:00}:{2:00}", (f / 3600), (((f / 60) % 60)), (f % 60));  // Định dạng HH:mm:ss
    }

    public static string FormatTime(long timestemp)
    {
        System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // The timestamp counts milliseconds from the Unix epoch in UTC and is then shown in the
        // device's local time zone.
        time = time.AddMilliseconds(timestemp);
        time = time.ToLocalTime();
        
        return time.ToString("HH:mm:ss dd/MM/yyyy");
    }

    public static string CoverTimeHave(long time)
    {
        // With no day branch, hours can exceed 24: f = 90000 gives "25:00:00".
        long f = (time - Cache.Time) / 1000;
        if (f < 0)
        {
            return "00:00:00";  // Định dạng HH:mm:ss
        }
        return string.Format("{0:00}:{1:00}:{2:00}", (f / 3600), (((f / 60) % 60)), (f % 60));  // Định dạng HH:mm:ss
    }

}
