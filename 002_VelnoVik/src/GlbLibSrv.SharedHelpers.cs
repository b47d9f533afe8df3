/*
 * Wraps single framework calls behind object-typed parameters: each method casts its arguments to
 * a concrete type (string, DataTable, SqlDataAdapter, StackFrame and so on), performs one member
 * access and returns the result as object or a primitive. Data-access helpers chain together, for
 * example GetTables, then GetTableAt, GetRows, GetRowAt and GetRowValue to reach one cell. An
 * argument of the wrong runtime type throws InvalidCastException at the cast, and a null cast to
 * string or a class succeeds but throws NullReferenceException when a member is used.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ListView;

public partial class GlbLibSrv
{
    internal static bool StringEquals(object o, object p)
    {
        // String == compares by value, so two nulls are equal and a null never equals "".
        return (string)o == (string)p;
    }

    internal static char GetCharAt(object o, int p)
    {
        return ((string)o)[p];
    }

    internal object ConcatStrings(object o, object p)
    {
        // string.Concat treats a null argument as empty, so ConcatStrings(null, "a") returns "a"
        // rather than throwing.
        return string.Concat((string)o, (string)p);
    }

    internal static int GetStringLength(object o)
    {
        return ((string)o).Length;
    }

    internal static object GetPropertyValue2(object o, object p, object v)
    {
        // v is the index-argument array for indexed properties and is null for ordinary ones.
        return ((PropertyInfo)o).GetValue(p, (object[])v);
    }

    internal object ConcatThreeStrings(object o, object p, object v)
    {
        return string.Concat((string)o, (string)p, (string)v);
    }

    internal static object GetRows(object o)
    {
        return ((DataTable)o).Rows;
    }

    internal static int GetCount(object o)
    {
        // InternalDataCollectionBase is the shared base of DataRowCollection, DataTableCollection
        // and DataColumnCollection, so this counts the results of GetRows, GetTables or
        // GetColumns.
        return ((InternalDataCollectionBase)o).Count;
    }

    internal static void SetSelectCommand(object o, object p)
    {
        ((SqlDataAdapter)o).SelectCommand = (SqlCommand)p;
    }

    internal static ConnectionState GetConnectionState(object o)
    {
        return ((DbConnection)o).State;
    }

    internal static int FillDataSet(object o, object p)
    {
        // Fill returns the number of rows added, and opens and closes the adapter's connection
        // itself when it is closed.
        return ((DataAdapter)o).Fill((DataSet)p);
    }

    internal static object GetTables(object o)
    {
        return ((DataSet)o).Tables;
    }

    internal static object GetTableAt(object o, int p)
    {
        return ((DataTableCollection)o)[p];
    }

    internal static object GetExceptionMessage(object o)
    {
        return ((Exception)o).Message;
    }

    internal object ConcatFourStrings(object o, object p, object v, object w)
    {
        return string.Concat((string)o, (string)p, (string)v, (string)w);
    }

    internal static void DisposeObject(object o)
    {
        ((IDisposable)o).Dispose();
    }

    internal static object GetRowAt(object o, int p)
    {
        return ((DataRowCollection)o)[p];
    }

    internal static object GetRowValue(object o, object p)
    {
        // An unknown column name throws ArgumentException, and a SQL NULL comes back as
        // DBNull.Value, not null.
        return ((DataRow)o)[(string)p];
    }

    internal static object ConcatArray(object o)
    {
        return string.Concat((string[])o);
    }

    internal static object GetSubstring(object o, int p, int v)
    {
        // Throws ArgumentOutOfRangeException when p + v exceeds the length, e.g.
        // GetSubstring("abc", 2, 2).
        return ((string)o).Substring(p, v);
    }

    internal static void SetRowValue(object o, object p, object v)
    {
        ((DataRow)o)[(string)p] = v;
    }

    internal static bool DateTimeEquals(DateTime o, DateTime p)
    {
        return o == p;
    }

    internal static TimeSpan GetDateDifference(DateTime o, DateTime p)
    {
        // Subtracts p from o, so 10:00 minus 08:30 gives 01:30, and the result is negative when o
        // is earlier.
        return o - p;
    }

    internal static object GetColumns(object o)
    {
        return ((DataTable)o).Columns;
    }

    internal static int GetColumnIndex(object o, object p)
    {
        // Returns -1 for a missing column rather than throwing, so callers can test for presence.
        return ((DataColumnCollection)o).IndexOf((string)p);
    }

    internal static double PowerOf(double o, double p)
    {
        return Math.Pow(o, p);
    }

    internal static double RoundValue(double o, int p)
    {
        // Math.Round rounds midpoints to even by default: with p = 0, 0.5 gives 0, 1.5 gives 2 and
        // 2.5 gives 2.
        return Math.Round(o, p);
    }

    internal double ParseDouble(object o)
    {
        return Convert.ToDouble((string)o);
    }

    internal static int ToInt(double o)
    {
        // Midpoints round to even (2.5 gives 2, 3.5 gives 4), and values outside the Int32 range
        // throw OverflowException.
        return Convert.ToInt32(o);
    }

    internal static int GetStringIndex(object o, object p)
    {
        return ((string)o).IndexOf((string)p);
    }

    internal static object ReadSetting(object o, object p, object v)
    {
        return ((Configuration.XmlSettingsStore)o).ReadSetting((string)p, (string)v);
    }

    internal static object GetCurrentCulture()
    {
        return CultureInfo.CurrentCulture;
    }

    internal static object GetNumberFormat(object o)
    {
        return ((CultureInfo)o).NumberFormat;
    }

    internal static object GetDecimalSeparator(object o)
    {
        return ((NumberFormatInfo)o).NumberDecimalSeparator;
    }

    internal static double AbsoluteValue(double o)
    {
        return Math.Abs(o);
    }

    internal static object GetRowItem(object o, int p)
    {
        return ((DataRow)o)[p];
    }

    internal static object ReadLine(object o)
    {
        return ((TextReader)o).ReadLine();
    }

    internal static DateTime ParseDateTime(object o)
    {
        // Parses with the current culture; a null string yields DateTime.MinValue.
        return Convert.ToDateTime((string)o);
    }

    internal static int ParseInt(object o)
    {
        // A null string yields 0; non-numeric text throws FormatException.
        return Convert.ToInt32((string)o);
    }

    internal static void ClearList(object o)
    {
        ((ArrayList)o).Clear();
    }

    internal static DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }

    internal static object GetInvariantCulture()
    {
        return CultureInfo.InvariantCulture;
    }

    internal static TimeSpan ParseTimeSpan(object o, object p, object v)
    {
        // The text must match format p exactly, otherwise FormatException is thrown.
        return TimeSpan.ParseExact((string)o, (string)p, (IFormatProvider)v);
    }

    internal static object ReplaceText(object o, object p, object v)
    {
        // Replaces every occurrence; an empty p throws ArgumentException.
        return ((string)o).Replace((string)p, (string)v);
    }

    internal static bool IsLessThan(TimeSpan o, TimeSpan p)
    {
        return o < p;
    }

    internal static bool IsGreaterOrEqual(TimeSpan o, TimeSpan p)
    {
        return o >= p;
    }

    internal static bool IsLessOrEqual(TimeSpan o, TimeSpan p)
    {
        return o <= p;
    }

    internal static bool IsAfterOrEqual(DateTime o, DateTime p)
    {
        return o >= p;
    }

    internal static bool IsBeforeOrEqual(DateTime o, DateTime p)
    {
        return o <= p;
    }

    internal static bool StringNotEquals(object o, object p)
    {
        return (string)o != (string)p;
    }

    internal static object GetColumnAt(object o, int p)
    {
        return ((DataColumnCollection)o)[p];
    }

    internal static object GetColumnName(object o)
    {
        return ((DataColumn)o).ColumnName;
    }

    internal static object FormatString(object o, object p)
    {
        // The elements of p fill the placeholders {0}, {1} and so on in order.
        return string.Format((string)o, (object[])p);
    }

    internal static void ClearConnectionPool(object o)
    {
        // Discards the pooled connections that share this connection's connection string, so later
        // opens create new physical connections.
        SqlConnection.ClearPool((SqlConnection)o);
    }

    internal static void OpenConnection(object o)
    {
        ((DbConnection)o).Open();
    }

    internal static object GetGifFormat()
    {
        return ImageFormat.Gif;
    }

    internal static void SaveImage(object o, object p, object v)
    {
        ((Image)o).Save((Stream)p, (ImageFormat)v);
    }

    internal static object ToByteArray(object o)
    {
        // ToArray copies the whole buffer regardless of the stream's current Position.
        return ((MemoryStream)o).ToArray();
    }

    internal static object TrimString(object o)
    {
        return ((string)o).Trim();
    }

    internal static void SetDestinationTableName(object o, object p)
    {
        ((SqlBulkCopy)o).DestinationTableName = (string)p;
    }

    internal static void WriteTableToServer(object o, object p)
    {
        ((SqlBulkCopy)o).WriteToServer((DataTable)p);
    }

    internal static decimal ParseDecimal(object o)
    {
        return Convert.ToDecimal((string)o);
    }

    internal static decimal ToDecimal(double o)
    {
        return Convert.ToDecimal(o);
    }

    internal static object GetStackFrames(object o)
    {
        return ((StackTrace)o).GetFrames();
    }

    internal static object GetFrameFileName(object o)
    {
        // Returns null when no debug symbols are available, and GetLineNumber and GetColumnNumber
        // then return 0.
        return ((StackFrame)o).GetFileName();
    }

    internal static object GetFrameMethod(object o)
    {
        return ((StackFrame)o).GetMethod();
    }

    internal static object GetMemberName(object o)
    {
        return ((MemberInfo)o).Name;
    }

    internal static int GetLineNumber(object o)
    {
        return ((StackFrame)o).GetFileLineNumber();
    }

    internal static int GetColumnNumber(object o)
    {
        return ((StackFrame)o).GetFileColumnNumber();
    }

    internal static bool ParseBool(object o)
    {
        // Accepts "True" or "false" in any letter case; a null string yields false.
        return Convert.ToBoolean((string)o);
    }

    internal static object BuildInsertCommand(object o)
    {
        // The builder derives the command from its adapter's SelectCommand, so SetSelectCommand
        // has to run first.
        return ((SqlCommandBuilder)o).GetInsertCommand();
    }

    internal static void SetInsertCommand(object o, object p)
    {
        ((SqlDataAdapter)o).InsertCommand = (SqlCommand)p;
    }

    internal static object BuildUpdateCommand(object o)
    {
        // Generating an update command also requires the select to return a primary key or unique
        // column.
        return ((SqlCommandBuilder)o).GetUpdateCommand();
    }
}
