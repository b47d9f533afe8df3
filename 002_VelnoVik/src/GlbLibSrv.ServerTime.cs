/*
 * Provides database helpers for a shared partial class: the next sequential code for a table
 * column, a clock aligned to the SQL server, default values for empty DataRow fields, and a check
 * for whether a column exists. The clock methods share three pieces of state. ServerSnFarki holds
 * the server-minus-local offset in seconds, ServerZamanAldi records whether that offset was
 * obtained, and savedDateTime holds the last time returned. SetServerSnFarki refreshes the offset
 * from getdate(), and GetDateTime, GetDateTimeMs, GetDate and GetRealSrvDate build on it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Stimulsoft.Report;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using HtmlAgilityPack;


public partial class GlbLibSrv
{
    /// <summary>
    /// Reads the column maximum, splits it into a prefix and its trailing digits, and increments
    /// the digits. BasaSifirEkle receives the new number together with the original digit count.
    /// For example, "INV-0099" gives digits "0099" and prefix "INV-". If the max has no trailing
    /// digits, it comes back unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetTableMaxNo(string tblname, string fieldname, string WhereString)
    {
        DataTable tbl;
        string SqlStr = "";
        string FieldStr = "";
        string FieldStr2 = "";
        string FieldStr3 = "";
        string FieldStr4 = "";
        int i;

        try
        {
            FieldStr = "";
            FieldStr2 = "";
            FieldStr3 = "";

            if (WhereString == "")
            {
                // The HAVING clause makes the query return no rows when the column has no non-null
                // values, which leads to the "000001" default.
                SqlStr = "select max(" + fieldname + ") as " + fieldname + "  from " + tblname;
                SqlStr = SqlStr + " having(Count(" + fieldname + ") > 0)";
            }
            else
            {
                // The UNION ALL part adds a NULL row only when nothing matches. Row 0 is therefore
                // always the first query's maximum, which may be NULL.
                SqlStr = "select max(" + fieldname + ") as " + fieldname + "  from " + tblname + " where " + WhereString;
                SqlStr = SqlStr + @"
                                    union all
                                    select max(" + fieldname + " ) as " + fieldname + " from " + tblname + " with(nolock) where " + WhereString + " having(Count(" + fieldname + ") <= 0)";
            }

            tbl = GetDataTable(SqlStr);

            if (tbl.Rows.Count > 0)
            {
                FieldStr = tbl.Rows[0][fieldname].ToString();

                for (i = FieldStr.Length; i > 0; i--)
                {
                    // A '-' counts only when it is the very last character, because Length == i
                    // holds only on the first pass.
                    if (FieldStr[i - 1].ToString() == "0" ||
                        FieldStr[i - 1].ToString() == "1" ||
                        FieldStr[i - 1].ToString() == "2" ||
                        FieldStr[i - 1].ToString() == "3" ||
                        FieldStr[i - 1].ToString() == "4" ||
                        FieldStr[i - 1].ToString() == "5" ||
                        FieldStr[i - 1].ToString() == "6" ||
                        FieldStr[i - 1].ToString() == "7" ||
                        FieldStr[i - 1].ToString() == "8" ||
                        FieldStr[i - 1].ToString() == "9" ||
                        (FieldStr.Length == i && FieldStr[i - 1].ToString() == "-"))
                    {
                        FieldStr2 = FieldStr[i - 1] + FieldStr2;
                    }
                    else
                    {
                        break;
                    }
                }

                // When the loop stops, i is the count of characters before the trailing digit run,
                // so this keeps the prefix.
                FieldStr3 = FieldStr.Substring(0, i);

                if (FieldStr2 != "")
                {
                    FieldStr4 = BasaSifirEkle((StrToInt(FieldStr2) + 1).ToString(), FieldStr2.Length);
                }

                // If incrementing added a digit, for example "A-99" becoming "100", a trailing '-'
                // is dropped from the prefix, giving "A100".
                if ((FieldStr3 != "") && (FieldStr4.Length > FieldStr2.Length) && (FieldStr3[FieldStr3.Length - 1].ToString() == "-"))
                {
                    FieldStr3 = FieldStr3.Substring(0, FieldStr3.Length - 1);
                }

                FieldStr = FieldStr3 + FieldStr4;
            }
            else
                FieldStr = "";

            // This covers an empty table or a NULL maximum.
            if (FieldStr == "")
                FieldStr = "000001";

            return FieldStr;
        }
        catch (SqlException ex)
        {
            WriteLog("Module/ GlobalLibs/ GetTableMaxNo/ SqlException/ " + ex.Message);
        }
        catch (Exception ex)
        {
            WriteLog("Module/ GlobalLibs/ GetTableMaxNo/ Exception/ " + ex.Message);
        }
        // After a logged error the result is an empty string, not "000001".
        return "";
    }


    /// <summary>
    /// Returns local time shifted by the server offset, truncated to whole seconds. The offset is
    /// refreshed under two conditions: a fetched offset gives a different date or hour than local
    /// time, or the result moves more than ten seconds from the previous call. After that
    /// ten-second check the already computed value is still returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetDateTime()
    {
        DateTime mtarih = DateTime.Now.AddSeconds(ServerSnFarki);
        DateTime simdi = DateTime.Now;

        if (ServerZamanAldi)
        {
            if ((mtarih.Year != simdi.Year) || (mtarih.Month != simdi.Month) || (mtarih.Day != simdi.Day) || (mtarih.Hour != DateTime.Now.Hour))
            {
                SetServerSnFarki();
                SetServerSnFarki();
                mtarih = simdi.AddSeconds(ServerSnFarki);
            }
        }

        if (mtarih > savedDateTime.AddSeconds(10))
        {
            SetServerSnFarki();
        }
        else
        {
            if (mtarih < savedDateTime.AddSeconds(-10))
            {
                SetServerSnFarki();
            }
        }

        // Milliseconds are dropped by rebuilding the value through a string. Parsing follows the
        // current culture's short date format.
        mtarih = Convert.ToDateTime(mtarih.ToShortDateString()
                            + " " + mtarih.Hour
                            + ":" + mtarih.Minute
                            + ":" + mtarih.Second);
        savedDateTime = mtarih;
        return mtarih;
    }
    /// <summary>
    /// Works like GetDateTime but keeps milliseconds and logs every jump of more than ten seconds
    /// before storing the value.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetDateTimeMs()
    {
        DateTime mtarih = DateTime.Now.AddSeconds(ServerSnFarki);
        DateTime simdi = DateTime.Now;

        if (ServerZamanAldi)
        {
            if ((mtarih.Year != simdi.Year) || (mtarih.Month != simdi.Month) || (mtarih.Day != simdi.Day) || (mtarih.Hour != DateTime.Now.Hour))
            {
                SetServerSnFarki();
                SetServerSnFarki();
                mtarih = simdi.AddSeconds(ServerSnFarki);
            }
        }

        if (mtarih > savedDateTime.AddSeconds(10))
        {
            SetServerSnFarki();
            WriteLog("TarihAyarla» " + savedDateTime.ToString() + ">" + mtarih.ToString());
        }
        else
        {
            if (mtarih < savedDateTime.AddSeconds(-10))
            {
                SetServerSnFarki();

                WriteLog("TarihAyarla« " + savedDateTime.ToString() + ">" + mtarih.ToString());
            }
        }

        savedDateTime = mtarih;
        return mtarih;
    }
    /// <summary>
    /// Strips the time part. If the string round trip fails, the full date and time are returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetDate()
    {
        DateTime dt = GetDateTime();

        try
        {
            dt = Convert.ToDateTime(dt.ToShortDateString());
        }
        catch { }

        return dt;
    }
    /// <summary>
    /// Asks the server directly without touching the stored offset. If the query fails, it falls
    /// back to the offset-based clock.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetRealSrvDate()
    {
        try
        {
            return Convert.ToDateTime(GetDataTableForTarih("select getdate () as Tarih").Rows[0]["Tarih"]);
        }
        catch
        {
            return GetDateTime();
        }
    }

    /// <summary>
    /// Stores the server-minus-local offset and sets ServerZamanAldi only when the query succeeds
    /// with a plausible year.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetServerSnFarki()
    {
        try
        {
            DateTime SrvZaman;
            SrvZaman = Convert.ToDateTime(GetDataTableForTarih("select getdate () as Tarih").Rows[0]["Tarih"]);

            // A year of 2009 or earlier is treated as a bad reply. The flag is cleared, but the
            // previous offset and ServerZaman stay.
            if (SrvZaman.Year <= 2009)
            {
                ServerZamanAldi = false;
            }
            else
            {
                // For example, server time 12:00:05 and local time 12:00:00 give 5.0 seconds.
                ServerSnFarki = SrvZaman.Subtract(DateTime.Now).TotalSeconds;
                ServerZaman = SrvZaman;
                ServerZamanAldi = true;
            }
        }
        catch
        {
            // On failure the clock falls back to plain local time.
            ServerZamanAldi = false;
            ServerSnFarki = 0;
            ServerZaman = DateTime.Now;
        }
    }

    /// <summary>
    /// Uses the table's column types to fill every DBNull field of the given row with a default.
    /// Fields that already hold a value are left alone.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void DataRowVarSayilanDegerAt(DataRow drSend, string tblname)
    {
        DataTable dt;
        string ColName;

        // The query fetches the column schema and types. If the row lacks one of these columns,
        // the lookup below throws.
        dt = GetDataTable("Select Top 1 * from " + tblname + @" 
                            Union All
                            Select Top 1 * from " + tblname);

        for (int i = 0; i < dt.Columns.Count; i++)
        {
            ColName = dt.Columns[i].ColumnName;

            if (drSend[ColName].GetType().Name != "DBNull")
            {
                continue;
            }

            // Decimal, Single and other unlisted types keep their DBNull value.
            if ((dt.Columns[i].DataType.Name == "Int16")||
                (dt.Columns[i].DataType.Name == "Int32")||
                (dt.Columns[i].DataType.Name == "Int64")||
                (dt.Columns[i].DataType.Name == "SmallInt")||
                (dt.Columns[i].DataType.Name == "BigInt")||
                (dt.Columns[i].DataType.Name == "Byte")||
                (dt.Columns[i].DataType.Name == "Double"))
            {
                drSend[ColName] = 0;
            }
            else
            {
                if (dt.Columns[i].DataType.Name == "DateTime")
                {
                    // The string is assigned to a DateTime column, so the DataRow converts it when
                    // it is stored.
                    drSend[ColName] = "1900-01-01 00:00:00.000";
                }
                else
                {
                    if (dt.Columns[i].DataType.Name == "Boolean")
                    {
                        drSend[ColName] = false;
                    }
                    else
                    {
                        if (dt.Columns[i].DataType.Name == "Char")
                        {
                            drSend[ColName] = "";
                        }
                        else
                        {
                            if (dt.Columns[i].DataType.Name == "String")
                            {
                                drSend[ColName] = "";
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts INFORMATION_SCHEMA.COLUMNS entries matching the table and column names and returns
    /// true when the count is above zero. Null names are treated as empty, and single quotes are
    /// doubled before they are placed in the SQL text.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public bool AlanVarmi(string DosyaAdi,string AlanAdi)
    {
        DataTable tbl;

        tbl = GetDataTable(@"
                            DECLARE @AdCount int = (SELECT count(column_name) as CNT          
                                                    from INFORMATION_SCHEMA.COLUMNS 
                                                    WHERE table_name = '"+ (DosyaAdi ?? "").Replace("'", "''") +"' and COLUMN_NAME ='" + (AlanAdi ?? "").Replace("'", "''") + @"')
                            Select @AdCount as AdCount");

        // A declared variable query always yields one row, so this guard matters only if
        // GetDataTable returns an empty table.
        if (tbl.Rows.Count <= 0)
        {
            return false;
        }

        if (StrToInt(tbl.Rows[0]["AdCount"].ToString()) <= 0)
        {
            return false;
        }

        return true;
    }
}
