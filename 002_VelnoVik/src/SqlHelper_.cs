using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

// Bir DataTable'ın satırları için INSERT cümleleri üretir (tablo adı TableName'den).
public static class SqlHelper_
{
    public static List<string> GenerateInsert(DataTable table, string[] onlyColumns, string[] skipColumns, string tableName)
    {
        List<DataColumn> columns = table.Columns.Cast<DataColumn>()
            .Where(c => (onlyColumns == null || onlyColumns.Contains(c.ColumnName)) && (skipColumns == null || !skipColumns.Contains(c.ColumnName)))
            .ToList();
        string head = "INSERT INTO [" + (tableName ?? table.TableName) + "] (" + string.Join(", ", columns.Select(c => "[" + c.ColumnName + "]")) + ") VALUES (";
        List<string> result = new List<string>();
        foreach (DataRow row in table.Rows)
            result.Add(head + string.Join(", ", columns.Select(c => Literal(row[c]))) + ");" + Environment.NewLine);
        return result;
    }

    private static string Literal(object value)
    {
        if (value == null || value == DBNull.Value)
            return "NULL";
        if (value is bool)
            return (bool)value ? "1" : "0";
        if (value is DateTime)
            return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
        if (value is byte[])
            return "0x" + BitConverter.ToString((byte[])value).Replace("-", "");
        if (value is Guid || value is TimeSpan)
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture) + "'";
        if (value is string)
            return "N'" + ((string)value).Replace("'", "''") + "'";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
