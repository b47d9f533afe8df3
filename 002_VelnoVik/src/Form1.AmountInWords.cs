using System;
using System.Windows.Forms;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        public string yaziyaCevir(double tutar)
        {
            string text1 = tutar.ToString(GetLookupValue(25532)).Replace('.', ',');
            string text2 = text1.Substring(0, text1.IndexOf(','));
            string text3 = text1.Substring(text1.IndexOf(',') + 1, 2);
            string str1 = "";
            string zero = GetLookupValue(688);
            string hundred = GetLookupValue(25848);
            string[] strArray1 = { "", GetLookupValue(25540), GetLookupValue(25550), GetLookupValue(25560), GetLookupValue(25568), GetLookupValue(25580), GetLookupValue(25590), GetLookupValue(25602), GetLookupValue(25614), GetLookupValue(25628) };
            string[] strArray2 = { "", GetLookupValue(25642), GetLookupValue(25650), GetLookupValue(25664), GetLookupValue(25676), GetLookupValue(25688), GetLookupValue(25700), GetLookupValue(25716), GetLookupValue(25732), GetLookupValue(25748) };
            string[] strArray3 = { GetLookupValue(25764), GetLookupValue(25788), GetLookupValue(25806), GetLookupValue(25822), GetLookupValue(25838), "" };
            int groupCount = 6;
            text2 = text2.PadLeft(groupCount * 3, '0');
            for (int index = 0; index < groupCount * 3; index += 3)
            {
                string str2 = "";
                if (text2.Substring(index, 1) != zero)
                    str2 = str2 + strArray1[Convert.ToInt32(text2.Substring(index, 1))] + hundred;
                if (str2 == GetLookupValue(25858))
                    str2 = hundred;
                str2 += strArray2[Convert.ToInt32(text2.Substring(index + 1, 1))];
                str2 += strArray1[Convert.ToInt32(text2.Substring(index + 2, 1))];
                if (str2 != "")
                    str2 += strArray3[index / 3];
                if (str2 == GetLookupValue(25874))
                    str2 = GetLookupValue(25838);
                str1 += str2;
            }
            if (str1 != "")
                str1 += GetLookupValue(25890);
            int length = str1.Length;
            if (text3.Substring(0, 1) != zero)
                str1 += strArray2[Convert.ToInt32(text3.Substring(0, 1))];
            if (text3.Substring(1, 1) != zero)
                str1 += strArray1[Convert.ToInt32(text3.Substring(1, 1))];
            if (str1.Length > length)
                str1 += GetLookupValue(25908);
            return str1;
        }
    }
}
