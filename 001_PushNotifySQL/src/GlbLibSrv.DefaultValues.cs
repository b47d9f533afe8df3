/*
 * Fills in default values for rows and SQL parameter lists, using a table's column types read from
 * the database through GetDataTable. DataRowVarSayilanDegerAt and ParamVarsayilanDegerAt read the
 * schema, match each column by its .NET type name and write a zero or empty-string default.
 * DataTableToArrayList turns one row of an in-memory table into a parameter list through AddParams
 * and the string converters. AlanVarmi asks the database whether a column holds any non-empty
 * value.
 */
using System;
using System.Data;
using System.Collections;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Data.SqlClient;

public partial class GlbLibSrv
{
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void DataRowVarSayilanDegerAt(DataRow drSend, string tblname)
    {
        DataTable dt = new DataTable();
        // The WHERE 1=0 filter returns no rows but still brings back every column with its type,
        // so only the schema is used.
        dt = GetDataTable("SELECT * FROM " + tblname + " WHERE 1=0");
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            // Types are matched by exact name, so columns of an unlisted type (DateTime, Int64 and
            // others) keep whatever drSend already holds.
            if (dt.Columns[i].DataType.Name == "Int16") { drSend[dt.Columns[i].ColumnName] = 0; continue; }
            if (dt.Columns[i].DataType.Name == "Boolean") { drSend[dt.Columns[i].ColumnName] = 0; continue; }
            if (dt.Columns[i].DataType.Name == "Int32") { drSend[dt.Columns[i].ColumnName] = 0; continue; }
            if (dt.Columns[i].DataType.Name == "Double") { drSend[dt.Columns[i].ColumnName] = 0; continue; } 
            if (dt.Columns[i].DataType.Name == "Byte") { drSend[dt.Columns[i].ColumnName] = 0; continue; }
            if (dt.Columns[i].DataType.Name == "Decimal") { drSend[dt.Columns[i].ColumnName] = 0; continue; }
            if (dt.Columns[i].DataType.Name == "String") { drSend[dt.Columns[i].ColumnName] = ""; continue; }
        }
        dt = null;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool AlanVarmi(string DosyaAdi, string AlanAdi)
    {
        DataTable dt = new DataTable();
        // A row counts only if the column differs from ''. SQL treats a comparison with NULL as
        // unknown, so a column holding only NULLs or empty strings returns false.
        dt = GetDataTable("SELECT TOP 1 * FROM " + DosyaAdi + " WHERE " + AlanAdi + "<>''");
        if (dt.Rows.Count >= 1)
        {
            dt.Dispose();
            dt = null;
            return true;
        }
        else
        {
            dt.Dispose();
            dt = null;
            return false;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void ParamVarsayilanDegerAt(ArrayList VarParam, string tblName)
    {
        string alanAd="";
        bool bw=false;
        DataTable dt = new DataTable();
        dt = GetDataTable("SELECT * FROM " + tblName + " WHERE 1=0");
        for (int d = 0; d < dt.Columns.Count; d++)
        {
            bw = false;
            alanAd = dt.Columns[d].ColumnName;
            // Every parameter is scanned. The name check is ordinal and case-sensitive, and each
            // entry must be a SqlParameter or the cast throws.
            for (int i = 0; i < VarParam.Count; i++)
            {
                if (((SqlParameter)VarParam[i]).ParameterName == "@" + alanAd) { bw = true; }
            }
            // Parameters the caller already added are never overwritten. Only columns without a
            // matching "@"+name entry get a default.
            if (bw == true)
                continue;

            // Columns of unlisted types, such as DateTime or Boolean, get no parameter at all.
            if (dt.Columns[d].DataType.Name == "Int16") { AddParams(VarParam, alanAd, 0); continue; }
            if (dt.Columns[d].DataType.Name == "Int32") { AddParams(VarParam, alanAd, 0); continue; }
            if (dt.Columns[d].DataType.Name == "Int64") { AddParams(VarParam, alanAd, 0); continue; }
            if (dt.Columns[d].DataType.Name == "Byte") { AddParams(VarParam, alanAd, 0); continue; }
            if (dt.Columns[d].DataType.Name == "Double") { AddParams(VarParam, alanAd, 0); continue; }
            if (dt.Columns[d].DataType.Name == "Decimal") { AddParams(VarParam, alanAd, 0); continue; }
            if (dt.Columns[d].DataType.Name == "String") { AddParams(VarParam, alanAd, ""); continue; }
        }
        dt = null;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public ArrayList DataTableToArrayList(DataTable SendData,string TblName,int RowNo)
    {
        // One entry is added per column of row RowNo. Each value is first turned into a string and
        // then converted back by the helper for that column type. RowNo must be a valid row index.
        ArrayList AL = new ArrayList();
        DateTime dtTarih;
        for (int i = 0; i < SendData.Columns.Count; i++)
        {
            if (SendData.Columns[i].DataType.Name == "Int16") { AddParams(AL, SendData.Columns[i].ColumnName, StrToInt(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); continue; }
            if (SendData.Columns[i].DataType.Name == "DateTime")
            {
                dtTarih = StrToDateTime(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString());
                // A date is kept only when its year is above 2000. For example, a parsed value in
                // 1900 adds no parameter, so that column is left out of the list.
                if (dtTarih.Year > 2000)
                { AddParams(AL, SendData.Columns[i].ColumnName, StrToDateTime(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); }
                continue;
            }
            if (SendData.Columns[i].DataType.Name == "String") { AddParams(AL, SendData.Columns[i].ColumnName, SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString()); continue; }
            if (SendData.Columns[i].DataType.Name == "Int32") { AddParams(AL, SendData.Columns[i].ColumnName, StrToInt(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); continue; }
            // Convert.ToInt64 rounds a fractional decimal to the nearest whole number and throws
            // OverflowException outside the long range.
            if (SendData.Columns[i].DataType.Name == "Int64") { AddParams(AL, SendData.Columns[i].ColumnName, Convert.ToInt64(StrToDecimal(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString()))); continue; }
            if (SendData.Columns[i].DataType.Name == "Decimal") { AddParams(AL, SendData.Columns[i].ColumnName, StrToDecimal(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); continue; }
            if (SendData.Columns[i].DataType.Name == "Boolean") { AddParams(AL, SendData.Columns[i].ColumnName, StrToBool(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); continue; }
            if (SendData.Columns[i].DataType.Name == "Double") { AddParams(AL, SendData.Columns[i].ColumnName, StrToFloat(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); continue; }
            // Byte columns go through StrToInt, so the added value is whatever StrToInt returns
            // rather than a byte.
            if (SendData.Columns[i].DataType.Name == "Byte") { AddParams(AL, SendData.Columns[i].ColumnName, StrToInt(SendData.Rows[RowNo][SendData.Columns[i].ColumnName].ToString())); continue; }
        }
        return AL;
    }

}
