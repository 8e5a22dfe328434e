/*
 * Turns a double into a short display string: Calcul divides it by 1000 until it is below 1000,
 * counting the divisions, and Abcreturn turns that count into a suffix and formats the scaled
 * value in front of it. The count is the only thing passed between the two, so each suffix step
 * stands for a factor of 1000.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;

public class ABCPrint {

    public ObscuredString Calcul(ObscuredDouble DD)
    {
        // Counts the divisions by 1000 and picks the suffix in Abcreturn. Because the 999.95 check
        // needs number above 0, an undivided 999.96 is left as is and the n0 format rounds it to
        // 1,000 (grouped per the current culture) with no suffix.
        ObscuredInt number = 0;

        // Divides until below 1000 and counts the steps. 1,234,567 ends as 1.234567 with number 2,
        // printed "1.2B". Values below 1000, including negatives, are never divided. A scaled part
        // that would round to 1,000.0 moves on too, so 999,960 prints "1.0B".
        while (DD >= 1000 || (number > 0 && DD >= 999.95))
        {
            DD /= 1000;
            number++;
        }

        return Abcreturn(DD, number);
    }

    public ObscuredString Abcreturn(ObscuredDouble dd, ObscuredInt num)
    {
        string abc = string.Empty;

        // Counts 1 to 26 map to the single letters A to Z and 27 to 52 to the doubled letters AA
        // to ZZ, so 28 gives BB, standing for 1000 to the 28th power.
        if (num == 0)
            abc = string.Empty;
        else if (num == 1)
            abc = "A";
        else if (num == 2)
            abc = "B";
        else if (num == 3)
            abc = "C";
        else if (num == 4)
            abc = "D";
        else if (num == 5)
            abc = "E";
        else if (num == 6)
            abc = "F";
        else if (num == 7)
            abc = "G";
        else if (num == 8)
            abc = "H";
        else if (num == 9)
            abc = "I";
        else if (num == 10)
            abc = "J";
        else if (num == 11)
            abc = "K";
        else if (num == 12)
            abc = "L";
        else if (num == 13)
            abc = "M";
        else if (num == 14)
            abc = "N";
        else if (num == 15)
            abc = "O";
        else if (num == 16)
            abc = "P";
        else if (num == 17)
            abc = "Q";
        else if (num == 18)
            abc = "R";
        else if (num == 19)
            abc = "S";
        else if (num == 20)
            abc = "T";
        else if (num == 21)
            abc = "U";
        else if (num == 22)
            abc = "V";
        else if (num == 23)
            abc = "W";
        else if (num == 24)
            abc = "X";
        else if (num == 25)
            abc = "Y";
        else if (num == 26)
            abc = "Z";
        else if (num == 27)
            abc = "AA";
        else if (num == 28)
            abc = "BB";
        else if (num == 29)
            abc = "CC";
        else if (num == 30)
            abc = "DD";
        else if (num == 31)
            abc = "EE";
        else if (num == 32)
            abc = "FF";
        else if (num == 33)
            abc = "GG";
        else if (num == 34)
            abc = "HH";
        else if (num == 35)
            abc = "II";
        else if (num == 36)
            abc = "JJ";
        else if (num == 37)
            abc = "KK";
        else if (num == 38)
            abc = "LL";
        else if (num == 39)
            abc = "MM";
        else if (num == 40)
            abc = "NN";
        else if (num == 41)
            abc = "OO";
        else if (num == 42)
            abc = "PP";
        else if (num == 43)
            abc = "QQ";
        else if (num == 44)
            abc = "RR";
        else if (num == 45)
            abc = "SS";
        else if (num == 46)
            abc = "TT";
        else if (num == 47)
            abc = "UU";
        else if (num == 48)
            abc = "VV";
        else if (num == 49)
            abc = "WW";
        else if (num == 50)
            abc = "XX";
        else if (num == 51)
            abc = "YY";
        else if (num == 52)
            abc = "ZZ";
        else
        {
            // Past ZZ the suffix falls back to a power of ten, three per division: count 53 gives
            // E+159, so 4.2 with count 53 prints as 4.2E+159.
            ObscuredInt exponent = num * 3;
            abc = CSingleton<StringManager>.Instance.Concat("E+", exponent.ToString());
        }


        // Undivided values use n0, which rounds to a whole number with group separators (999.4
        // prints 999); scaled values use n1, one decimal, so 12.345 with count 3 prints 12.3C.
        if (num == 0)
        {
            abc = CSingleton<StringManager>.Instance.Concat(dd.ToString("n0"), abc);
        }
        else
        {
            abc = CSingleton<StringManager>.Instance.Concat(dd.ToString("n1"), abc);
        }

        return abc;
    }
}
