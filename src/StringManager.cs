using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Text helpers: localized strings (NGUI Localization, Resources/Localization.csv), joining,
/// comparing, formatting and number text.
/// </summary>
public class StringManager : CSingleton<StringManager>
{
    /// <summary>The text of key in the current language; a missing key comes back as itself.</summary>
    public string GetString(string key)
    {
        return Localization.Get(key);
    }

    public string Concat(params string[] args)
    {
        return string.Concat(args);
    }

    public bool Compare(string a, string b)
    {
        return string.Equals(a, b);
    }

    public string Format(string format, params object[] args)
    {
        return string.Format(format, args);
    }

    /// <summary>1234567 gives "1,234,567".</summary>
    public string AddComma(int value)
    {
        return value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>1234.5 gives "1,234.5"; at most two decimals.</summary>
    public string AddComma(float value)
    {
        return value.ToString("#,0.##", CultureInfo.InvariantCulture);
    }

    /// <summary>The number in text such as "1200" or "1,200"; 0 when it holds none.</summary>
    public int StringToInteger(string text)
    {
        int value;
        return int.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    /// <summary>value padded with zeros to width digits: SetZero(7, 2) gives "07".</summary>
    public string SetZero(int value, int width)
    {
        return value.ToString().PadLeft(width, '0');
    }

    /// <summary>A table cell as a resource id: trimmed, empty for none.</summary>
    public string Parse(string text)
    {
        return text == null ? string.Empty : text.Trim();
    }
}
