/*
 * Converts between integers and Roman numerals, with lower-case letters worth a thousand times
 * their upper-case ones so values into the millions can be written. ArabictoRoman builds the
 * numeral greedily from the largest value down. RomantoArabic reads it back through getValue,
 * pairing each letter with a larger one that follows it. For example, 4500 becomes "MvD", and
 * "MvD" reads back as 4500.
 */
using System.Windows;


namespace CommonData
{
    public class numberConverter
    {
        /// <summary>
        /// Upper-case letters have their usual values. Lower-case m, d, c, l, x, v and i are worth
        /// a thousand times their upper-case value, so 'i' and 'M' both mean 1000.
        /// </summary>
        private static int getValue(char c)
        { //returns -1 on failure
            int res = -1;
            switch (c)
            {
                case 'm':
                    res = 1000000;
                    break;
                case 'd':
                    res = 500000;
                    break;
                case 'c':
                    res = 100000;
                    break;
                case 'l':
                    res = 50000;
                    break;
                case 'x':
                    res = 10000;
                    break;
                case 'v':
                    res = 5000;
                    break;
                case 'i':
                    res = 1000;
                    break;
                case 'M':
                    res = 1000;
                    break;
                case 'D':
                    res = 500;
                    break;
                case 'C':
                    res = 100;
                    break;
                case 'L':
                    res = 50;
                    break;
                case 'X':
                    res = 10;
                    break;
                case 'V':
                    res = 5;
                    break;
                case 'I':
                    res = 1;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Takes the largest value in the table as many times as it fits and appends its letters,
        /// then moves down from 1,000,000 to 1. For example, 1994 gives M, CM, XC and IV, making
        /// "MCMXCIV". Zero or a negative number gives an empty string.
        /// </summary>
        public static string ArabictoRoman(int Arabic)
        {
            string Roman = "";
            while ((Arabic - 1000000) >= 0)
            {
                Roman = Roman + "m";
                Arabic -= 1000000;
            }
            while ((Arabic - 900000) >= 0)
            {
                Roman = Roman + "cm";
                Arabic -= 900000;
            }
            while ((Arabic - 500000) >= 0)
            {
                Roman = Roman + "d";
                Arabic -= 500000;
            }
            while ((Arabic - 400000) >= 0)
            {
                Roman = Roman + "cd";
                Arabic -= 400000;
            }
            while ((Arabic - 100000) >= 0)
            {
                Roman = Roman + "c";
                Arabic -= 100000;
            }
            while ((Arabic - 90000) >= 0)
            {
                Roman = Roman + "xc";
                Arabic -= 90000;
            }
            while ((Arabic - 50000) >= 0)
            {
                Roman = Roman + "l";
                Arabic -= 50000;
            }
            while ((Arabic - 40000) >= 0)
            {
                Roman = Roman + "xl";
                Arabic -= 40000;
            }
            while ((Arabic - 10000) >= 0)
            {
                Roman = Roman + "x";
                Arabic -= 10000;
            }
            // 9000 and 4000 are written as upper-case M before lower-case x or v. RomantoArabic
            // reads M as 1000, so "Mx" reads back as 9000.
            while ((Arabic - 9000) >= 0)
            {
                Roman = Roman + "Mx";
                Arabic -= 9000;
            }
            while ((Arabic - 5000) >= 0)
            {
                Roman = Roman + "v";
                Arabic -= 5000;
            }
            while ((Arabic - 4000) >= 0)
            {
                Roman = Roman + "Mv";
                Arabic -= 4000;
            }
            while ((Arabic - 1000) >= 0)
            {
                Roman = Roman + "M";
                Arabic -= 1000;
            }
            while ((Arabic - 900) >= 0)
            {
                Roman = Roman + "CM";
                Arabic -= 900;
            }
            while ((Arabic - 500) >= 0)
            {
                Roman = Roman + "D";
                Arabic -= 500;
            }
            while ((Arabic - 400) >= 0)
            {
                Roman = Roman + "CD";
                Arabic -= 400;
            }
            while ((Arabic - 100) >= 0)
            {
                Roman = Roman + "C";
                Arabic -= 100;
            }
            while ((Arabic - 90) >= 0)
            {
                Roman = Roman + "XC";
                Arabic -= 90;
            }
            while ((Arabic - 50) >= 0)
            {
                Roman = Roman + "L";
                Arabic -= 50;
            }
            while ((Arabic - 40) >= 0)
            {
                Roman = Roman + "XL";
                Arabic -= 40;
            }
            while ((Arabic - 10) >= 0)
            {
                Roman = Roman + "X";
                Arabic -= 10;
            }
            while ((Arabic - 9) >= 0)
            {
                Roman = Roman + "IX";
                Arabic -= 9;
            }
            while ((Arabic - 5) >= 0)
            {
                Roman = Roman + "V";
                Arabic -= 5;
            }
            while ((Arabic - 4) >= 0)
            {
                Roman = Roman + "IV";
                Arabic -= 4;
            }
            while ((Arabic - 1) >= 0)
            {
                Roman = Roman + "I";
                Arabic -= 1;
            }
            return Roman;
        }

        /// <summary>
        /// Scans left to right. When the next letter is larger, the pair adds the difference and
        /// both letters are used up; otherwise the current letter adds its own value. "MCMXCIV"
        /// gives 1000, then 900, 90 and 4, for 1994. Letter order is not otherwise checked, so
        /// "IIII" reads as 4, and an empty string gives 0.
        /// </summary>
        public static int RomantoArabic(string Roman)
        {
            int valUno, valDue, resTot = 0;
            for (int i = 0; i < Roman.Length; i++)
            {
                valUno = getValue(Roman[i]);
                if (valUno == -1)
                {
                    // Any unknown letter makes the whole result -1 at once.
                    return -1;
                }
                char next;
                if (i + 1 < Roman.Length)
                {
                    next = Roman[i + 1];
                }
                else
                {
                    // After the last letter, '!' is used as the next letter. getValue gives it -1,
                    // which is never larger, so the last letter adds its own value.
                    next = '!';
                }
                valDue = getValue(next);
                if (valDue > valUno)
                {
                    resTot += (valDue - valUno);
                    i++;
                }
                else
                {
                    resTot += valUno;
                }
            }
            // Totals of 4,000,000 or more return -1, so "mmmm" is refused even though
            // ArabictoRoman can write it.
            if (resTot < 4000000) return resTot;
            else return -1;
        }
    }
}
