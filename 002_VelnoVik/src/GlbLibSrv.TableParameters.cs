/*
 * Builds lists of SQL parameters from table data and pads strings on the left.
 * ParamVarsayilanDegerAt reads a table's column list through a stored procedure and adds a zero or
 * empty-string parameter for each numeric or string column the list lacks. DataTableToArrayList
 * turns one DataTable row into parameters typed by column. Both append through AddParams.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

public partial class GlbLibSrv
{
    public void ParamVarsayilanDegerAt(ArrayList VarParam, string tblName)
    {
        DataTable DT;
        int n;
        int k;
        bool paramExists;
        string ParamName;

        // A null name becomes empty, and single quotes are doubled so the name stays one SQL
        // string literal. Only the result's column names and types are read, not its rows.
        DT = GetDataTable("EXEC GetTableCulumnList '" + (tblName ?? "").Replace("'", "''") + "'");

        for (k = 0; k < DT.Columns.Count; k++)
        {
            paramExists = false;
            ParamName = DT.Columns[k].ColumnName;
            for (n = 0; n <= VarParam.Count - 1; n++)
            {
                // Every list element must be a SqlParameter or the cast throws. A column counts as
                // present only on an exact, case-sensitive match with "@" plus its name.
                if (((SqlParameter)VarParam[n]).ParameterName == "@" + ParamName)
                {
                    paramExists = true;
                    break;
                }
            }

            if (paramExists)
            {
                continue;
            }

            // Columns of any type not matched here, such as Boolean or DateTime, get no default
            // parameter.
            if (DT.Columns[k].DataType.Name == "Int32" || DT.Columns[k].DataType.Name == "Int64" || DT.Columns[k].DataType.Name == "Integer" || DT.Columns[k].DataType.Name == "Int16" || DT.Columns[k].DataType.Name == "Byte")
            {
                AddParams(VarParam, ParamName, 0);
            }
            else if (DT.Columns[k].DataType.Name == "Double" || DT.Columns[k].DataType.Name == "Single")
            {
                AddParams(VarParam, ParamName, 0);
            }
            else if (DT.Columns[k].DataType.Name == "Decimal")
            {
                AddParams(VarParam, ParamName, 0);
            }
            else if (DT.Columns[k].DataType.Name == "String")
            {
                AddParams(VarParam, ParamName, "");
            }
        }
    }

    public ArrayList DataTableToArrayList(DataTable SendData, string TblName, int RowNo)
    {
        ArrayList Donus = new ArrayList();
        DateTime TryDate;

        for (int n = 0; n < SendData.Columns.Count; n++)
        {
            if (SendData.Columns[n].DataType.Name == "Int32" || SendData.Columns[n].DataType.Name == "Int64" || SendData.Columns[n].DataType.Name == "Integer" || SendData.Columns[n].DataType.Name == "Int16" || SendData.Columns[n].DataType.Name == "Byte")
            {
                // RowNo must be a valid row index. Each value is turned into text and then parsed
                // back by the matching converter.
                AddParams(Donus, SendData.Columns[n].ColumnName, StrToInt(SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString()));
            }
            else if (SendData.Columns[n].DataType.Name == "Double" || SendData.Columns[n].DataType.Name == "Single")
            {
                AddParams(Donus, SendData.Columns[n].ColumnName, StrToFloat(SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString()));
            }
            else if (SendData.Columns[n].DataType.Name == "Decimal")
            {
                AddParams(Donus, SendData.Columns[n].ColumnName, StrToDecimal(SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString()));
            }
            else if (SendData.Columns[n].DataType.Name == "String")
            {
                AddParams(Donus, SendData.Columns[n].ColumnName, SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString());
            }
            else if (SendData.Columns[n].DataType.Name == "Boolean")
            {
                AddParams(Donus, SendData.Columns[n].ColumnName, StrToBool(SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString()));
            }
            else if (SendData.Columns[n].DataType.Name == "DateTime")
            {
                TryDate = StrToDateTime(SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString());
                // A date is added only when its year is after 2000, so 2000-12-31 drops the column
                // from the result entirely.
                if (TryDate.Year > 2000)
                {
                    AddParams(Donus, SendData.Columns[n].ColumnName, StrToDateTime(SendData.Rows[RowNo][SendData.Columns[n].ColumnName].ToString()));
                }
            }
        }
        return Donus;
    }

    public string BasaKarakterEkle(string Deger, string EklenecekChar, int Adet)
    {
        int k;
        int n;

        // When the string is already at least Adet long, k is zero or negative and it comes back
        // unchanged, never cut. "7", "0", 3 gives "007". A two-character pad string is added whole
        // each pass, so it adds twice the characters.
        k = Adet - Deger.Length;
        for (n = 1; n <= k; n++)
        {
            Deger = EklenecekChar + Deger;
        }
        return Deger;
    }

    public string BasaSifirEkle(string Sayi, int Adet)
    {
        int k;
        int n;

        // Same rule with zeros: "42", 5 gives "00042", and "123456", 5 stays as it is.
        k = Adet - Sayi.Length;
        for (n = 1; n <= k; n++)
        {
            Sayi = "0" + Sayi;
        }
        return Sayi;
    }
}
