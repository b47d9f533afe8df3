using System;
using System.Windows.Forms;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        public string yaziyaCevir(double tutar)
        {
            string text1 = tutar.ToString((string)GetLookupValue(25532)).Replace('.', ',');
            string text2 = text1.Substring(0, text1.IndexOf(','));
            string text3 = text1.Substring(text1.IndexOf(',') + 1, 2);
            string str1 = "";
            string zero = (string)GetLookupValue(688);
            string hundred = (string)GetLookupValue(25848);
            string[] strArray1 = { "", (string)GetLookupValue(25540), (string)GetLookupValue(25550), (string)GetLookupValue(25560), (string)GetLookupValue(25568), (string)GetLookupValue(25580), (string)GetLookupValue(25590), (string)GetLookupValue(25602), (string)GetLookupValue(25614), (string)GetLookupValue(25628) };
            string[] strArray2 = { "", (string)GetLookupValue(25642), (string)GetLookupValue(25650), (string)GetLookupValue(25664), (string)GetLookupValue(25676), (string)GetLookupValue(25688), (string)GetLookupValue(25700), (string)GetLookupValue(25716), (string)GetLookupValue(25732), (string)GetLookupValue(25748) };
            string[] strArray3 = { (string)GetLookupValue(25764), (string)GetLookupValue(25788), (string)GetLookupValue(25806), (string)GetLookupValue(25822), (string)GetLookupValue(25838), "" };
            int groupCount = 6;
            text2 = text2.PadLeft(groupCount * 3, '0');
            for (int index = 0; index < groupCount * 3; index += 3)
            {
                string str2 = "";
                if (text2.Substring(index, 1) != zero)
                    str2 = str2 + strArray1[Convert.ToInt32(text2.Substring(index, 1))] + hundred;
                if (str2 == (string)GetLookupValue(25858))
                    str2 = hundred;
                str2 += strArray2[Convert.ToInt32(text2.Substring(index + 1, 1))];
                str2 += strArray1[Convert.ToInt32(text2.Substring(index + 2, 1))];
                if (str2 != "")
                    str2 += strArray3[index / 3];
                if (str2 == (string)GetLookupValue(25874))
                    str2 = (string)GetLookupValue(25838);
                str1 += str2;
            }
            if (str1 != "")
                str1 += (string)GetLookupValue(25890);
            int length = str1.Length;
            if (text3.Substring(0, 1) != zero)
                str1 += strArray2[Convert.ToInt32(text3.Substring(0, 1))];
            if (text3.Substring(1, 1) != zero)
                str1 += strArray1[Convert.ToInt32(text3.Substring(1, 1))];
            if (str1.Length > length)
                str1 += (string)GetLookupValue(25908);
            return str1;
        }
    }
}
