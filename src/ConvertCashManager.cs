/*
 * Turns a price amount into a display string for the device language. GetGlobalCash picks a
 * converter from Application.systemLanguage. The Korean path shows the amount itself as won with
 * separators. Every other converter looks the amount up in a fixed table of the same 13 price
 * points and adds a currency mark before or after the number. An amount missing from a table shows
 * as the mark with zero, and a language matched by no branch returns an empty string.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class ConvertCashManager : CSingleton<ConvertCashManager>
{
    public ObscuredString GetGlobalCash(ObscuredInt args)
    {
        // Starts empty, so a language that no branch matches returns string.Empty rather than any
        // currency.
        ObscuredString retString = string.Empty;

        var systemLanguage = Application.systemLanguage;

        // Branches are checked in order and only the first match converts.
        if (systemLanguage == SystemLanguage.Korean)
        {
            retString = ConvertToKorean(args);
        }
        else if (systemLanguage == SystemLanguage.English ||
            systemLanguage == SystemLanguage.German ||
            systemLanguage == SystemLanguage.Spanish ||
            systemLanguage == SystemLanguage.Italian ||
            systemLanguage == SystemLanguage.French ||
            systemLanguage == SystemLanguage.Portuguese ||
            systemLanguage == SystemLanguage.Russian)
        {
            // These seven languages all share the dollar table.
            retString = ConvertToDolla(args);
        }
        else if (systemLanguage == SystemLanguage.Chinese ||
            systemLanguage == SystemLanguage.ChineseSimplified ||
            systemLanguage == SystemLanguage.ChineseTraditional)
        {
            // All three Chinese language values share the yuan table.
            retString = ConvertToYenForChina(args);
        }
        else if (systemLanguage == SystemLanguage.Japanese)
        {
            retString = ConvertToYenForJapan(args);
        }
        else if (systemLanguage == SystemLanguage.Turkish)
        {
            retString = ConvertToTurki(args);
        }
        else if (systemLanguage == SystemLanguage.Vietnamese)
        {
            retString = ConverToVietnam(args);
        }
        else if (systemLanguage == SystemLanguage.Indonesian)
        {
            retString = ConverToIndonesia(args);
        }
        else if (systemLanguage == SystemLanguage.Thai)
        {
            retString = ConvertToThai(args);
        }

        return retString;
    }

    ObscuredString ConvertToKorean(ObscuredInt args)
    {
        // No lookup is done: the argument itself is shown, so 3300 becomes ￦ followed by
        // AddComma(3300).
        return StringManager.Instance.Concat("￦", StringManager.Instance.AddComma(args));
    }

    ObscuredString ConvertToDolla(ObscuredInt args)
    {
        ObscuredFloat cashUS = 0;

        // Matching is exact. An amount between table points, such as 4000, falls to default and
        // keeps 0.
        switch (args)
        {
            case 1000:
                cashUS = (float)0.99;
                break;
            case 3300:
                cashUS = (float)2.99;
                break;
            case 5500:
                cashUS = (float)4.99;
                break;
            case 6600:
                cashUS = (float)5.99;
                break;
            case 9900:
                cashUS = (float)8.99;
                break;
            case 11000:
                cashUS = (float)9.99;
                break;
            case 22000:
                cashUS = (float)19.99;
                break;
            case 29000:
                cashUS = (float)25.99;
                break;
            case 33000:
                cashUS = (float)29.99;
                break;
            case 49000:
                cashUS = (float)43.99;
                break;
            case 66000:
                cashUS = (float)58.99;
                break;
            case 99000:
                cashUS = (float)87.99;
                break;
            case 121000:
                cashUS = (float)107.99;
                break;
            default:
                break;
        }

        // Example: 5500 sets 4.99, giving "$" joined to the float's ToString. An unmatched amount
        // gives "$" followed by 0.
        return StringManager.Instance.Concat("$", cashUS.ToString());
    }

    ObscuredString ConvertToYenForChina(ObscuredInt args)
    {
        ObscuredInt cashChina = 0;

        // Whole-yuan amounts: 22000 maps to 132, and unmatched amounts keep 0.
        switch (args)
        {
            case 1000:
                cashChina = 6;
                break;
            case 3300:
                cashChina = 20;
                break;
            case 5500:
                cashChina = 33;
                break;
            case 6600:
                cashChina = 40;
                break;
            case 9900:
                cashChina = 60;
                break;
            case 11000:
                cashChina = 66;
                break;
            case 22000:
                cashChina = 132;
                break;
            case 29000:
                cashChina = 173;
                break;
            case 33000:
                cashChina = 197;
                break;
            case 49000:
                cashChina = 293;
                break;
            case 66000:
                cashChina = 394;
                break;
            case 99000:
                cashChina = 592;
                break;
            case 121000:
                cashChina = 724;
                break;

            default:
                break;
        }

        // The mark follows the number here, so 1000 gives AddComma(6) followed by 元.
        return StringManager.Instance.Concat(StringManager.Instance.AddComma(cashChina), "元");
    }

    ObscuredString ConvertToYenForJapan(ObscuredInt args)
    {
        ObscuredInt cashJapan = 0;

        // Whole-yen amounts, so AddComma can separate thousands; 121000 maps to 11900.
        switch (args)
        {
            case 1000:
                cashJapan = 100;
                break;
            case 3300:
                cashJapan = 330;
                break;
            case 5500:
                cashJapan = 540;
                break;
            case 6600:
                cashJapan = 650;
                break;
            case 9900:
                cashJapan = 980;
                break;
            case 11000:
                cashJapan = 1080;
                break;
            case 22000:
                cashJapan = 2200;
                break;
            case 29000:
                cashJapan = 2900;
                break;
            case 33000:
                cashJapan = 3300;
                break;
            case 49000:
                cashJapan = 4900;
                break;
            case 66000:
                cashJapan = 6500;
                break;
            case 99000:
                cashJapan = 9800;
                break;
            case 121000:
                cashJapan = 11900;
                break;

            default:
                break;
        }

        // The yen mark goes in front, so 1000 gives ￥ followed by AddComma(100).
        return StringManager.Instance.Concat("￥", StringManager.Instance.AddComma(cashJapan));
    }

    ObscuredString ConvertToTurki(ObscuredInt args)
    {
        ObscuredFloat cashTUR = 0;

        // Lira amounts are whole numbers stored in a float, so ToString prints them without
        // decimals. 49000 maps to 150.
        switch (args)
        {
            case 1000:
                cashTUR = (float)3;
                break;
            case 3300:
                cashTUR = (float)10;
                break;
            case 5500:
                cashTUR = (float)17;
                break;
            case 6600:
                cashTUR = (float)20;
                break;
            case 9900:
                cashTUR = (float)30;
                break;
            case 11000:
                cashTUR = (float)34;
                break;
            case 22000:
                cashTUR = (float)68;
                break;
            case 29000:
                cashTUR = (float)89;
                break;
            case 33000:
                cashTUR = (float)101;
                break;
            case 49000:
                cashTUR = (float)150;
                break;
            case 66000:
                cashTUR = (float)203;
                break;
            case 99000:
                cashTUR = (float)304;
                break;
            case 121000:
                cashTUR = (float)372;
                break;
            default:
                break;
        }

        // The TRY code is joined directly to the number, so 1000 gives TRY3 and an unmatched
        // amount gives TRY0.
        return StringManager.Instance.Concat("TRY", cashTUR.ToString());
    }

    ObscuredString ConvertToThai(ObscuredInt args)
    {
        ObscuredFloat cashTHB = 0;

        // Same shape as the lira table: 1000 maps to 30, and 121000 maps to 3550.
        switch (args)
        {
            case 1000:
                cashTHB = (float)30;
                break;
            case 3300:
                cashTHB = (float)95;
                break;
            case 5500:
                cashTHB = (float)160;
                break;
            case 6600:
                cashTHB = (float)195;
                break;
            case 9900:
                cashTHB = (float)290;
                break;
            case 11000:
                cashTHB = (float)330;
                break;
            case 22000:
                cashTHB = (float)650;
                break;
            case 29000:
                cashTHB = (float)850;
                break;
            case 33000:
                cashTHB = (float)970;
                break;
            case 49000:
                cashTHB = (float)1430;
                break;
            case 66000:
                cashTHB = (float)1930;
                break;
            case 99000:
                cashTHB = (float)2900;
                break;
            case 121000:
                cashTHB = (float)3550;
                break;
            default:
                break;
        }

        // The THB code is joined directly to the float's text, so 3300 gives THB95. These values
        // skip AddComma, so 3550 gets no separator.
        return StringManager.Instance.Concat("THB", cashTHB.ToString());
    }

    ObscuredString ConverToIndonesia(ObscuredInt args)
    {
        ObscuredInt cashIDR = 0;

        // Rupiah amounts run past a million (99000 maps to 1161000), so they stay integers and go
        // through AddComma.
        switch (args)
        {
            case 1000:
                cashIDR = 12000;
                break;
            case 3300:
                cashIDR = 39000;
                break;
            case 5500:
                cashIDR = 65000;
                break;
            case 6600:
                cashIDR = 78000;
                break;
            case 9900:
                cashIDR = 117000;
                break;
            case 11000:
                cashIDR = 130000;
                break;
            case 22000:
                cashIDR = 259000;
                break;
            case 29000:
                cashIDR = 341000;
                break;
            case 33000:
                cashIDR = 388000;
                break;
            case 49000:
                cashIDR = 575000;
                break;
            case 66000:
                cashIDR = 774000;
                break;
            case 99000:
                cashIDR = 1161000;
                break;
            case 121000:
                cashIDR = 1420000;
                break;
            default:
                break;
        }

        // Example: 1000 gives Rp followed by AddComma(12000). An unmatched amount gives Rp
        // followed by AddComma(0).
        return StringManager.Instance.Concat("Rp", StringManager.Instance.AddComma(cashIDR));
    }

    ObscuredString ConverToVietnam(ObscuredInt args)
    {
        ObscuredInt cashVND = 0;

        // Dong amounts: 6600 maps to 133000, and 121000 maps to 2435000.
        switch (args)
        {
            case 1000:
                cashVND = 20000;
                break;
            case 3300:
                cashVND = 66000;
                break;
            case 5500:
                cashVND = 110000;
                break;
            case 6600:
                cashVND = 133000;
                break;
            case 9900:
                cashVND = 199000;
                break;
            case 11000:
                cashVND = 222000;
                break;
            case 22000:
                cashVND = 443000;
                break;
            case 29000:
                cashVND = 584000;
                break;
            case 33000:
                cashVND = 665000;
                break;
            case 49000:
                cashVND = 987000;
                break;
            case 66000:
                cashVND = 1330000;
                break;
            case 99000:
                cashVND = 1992000;
                break;
            case 121000:
                cashVND = 2435000;
                break;
            default:
                break;
        }

        // The mark goes in front of the separated number, so 1000 gives ₫ followed by
        // AddComma(20000).
        return StringManager.Instance.Concat("₫", StringManager.Instance.AddComma(cashVND));
    }
}
