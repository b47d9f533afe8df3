/*
 * Converts a double amount into words from looked-up strings. It formats the amount, splits it
 * into an integer part and two fractional digits, and spells the integer part three digits at a
 * time with a scale word per group. It then spells the fractional digits, and each part gets its
 * own looked-up suffix.
 */
using System;
using System.Windows.Forms;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        public string yaziyaCevir(double tutar)
        {
            // The looked-up format must produce a separator with at least two digits after it, or
            // the Substring calls below throw.
            string amountText = tutar.ToString(GetLookupValue(25532)).Replace('.', ',');
            string liraDigits = amountText.Substring(0, amountText.IndexOf(','));
            string kurusDigits = amountText.Substring(amountText.IndexOf(',') + 1, 2);
            string words = "";
            string zero = GetLookupValue(688);
            string hundred = GetLookupValue(25848);
            string[] ones = { "", GetLookupValue(25540), GetLookupValue(25550), GetLookupValue(25560), GetLookupValue(25568), GetLookupValue(25580), GetLookupValue(25590), GetLookupValue(25602), GetLookupValue(25614), GetLookupValue(25628) };
            string[] tens = { "", GetLookupValue(25642), GetLookupValue(25650), GetLookupValue(25664), GetLookupValue(25676), GetLookupValue(25688), GetLookupValue(25700), GetLookupValue(25716), GetLookupValue(25732), GetLookupValue(25748) };
            string[] groupNames = { GetLookupValue(25764), GetLookupValue(25788), GetLookupValue(25806), GetLookupValue(25822), GetLookupValue(25838), "" };
            int groupCount = 6;
            // Padding to 18 digits gives six groups; for example, 1234 yields groups 001 and 234,
            // so groupNames[4] follows the first and the empty last name follows the second.
            liraDigits = liraDigits.PadLeft(groupCount * 3, '0');
            for (int index = 0; index < groupCount * 3; index += 3)
            {
                string groupWords = "";
                if (liraDigits.Substring(index, 1) != zero)
                    groupWords = groupWords + ones[Convert.ToInt32(liraDigits.Substring(index, 1))] + hundred;
                // A group equal to this looked-up phrase is reduced to the bare hundred word.
                if (groupWords == GetLookupValue(25858))
                    groupWords = hundred;
                groupWords += tens[Convert.ToInt32(liraDigits.Substring(index + 1, 1))];
                groupWords += ones[Convert.ToInt32(liraDigits.Substring(index + 2, 1))];
                if (groupWords != "")
                    groupWords += groupNames[index / 3];
                // A group matching this lookup becomes groupNames[4] alone.
                if (groupWords == GetLookupValue(25874))
                    groupWords = GetLookupValue(25838);
                words += groupWords;
            }
            if (words != "")
                words += GetLookupValue(25890);
            // The saved length shows whether fractional words were added, which decides the final
            // suffix.
            int length = words.Length;
            if (kurusDigits.Substring(0, 1) != zero)
                words += tens[Convert.ToInt32(kurusDigits.Substring(0, 1))];
            if (kurusDigits.Substring(1, 1) != zero)
                words += ones[Convert.ToInt32(kurusDigits.Substring(1, 1))];
            if (words.Length > length)
                words += GetLookupValue(25908);
            return words;
        }
    }
}
