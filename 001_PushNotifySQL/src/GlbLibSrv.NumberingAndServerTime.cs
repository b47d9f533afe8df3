/*
 * Converts between dates, seconds-of-day and day numbers, wraps text SQL queries, tracks whether
 * the shared connection dbGlobal is open, and computes next free numbers from a table column's
 * maximum. It also estimates the database server's clock without querying it on every call.
 * SetServerSnFarki stores the server-minus-local offset in ServerSnFarki and sets ServerZamanAldi.
 * GetDateTime and GetDateTimeMs add that offset to the local clock and call SetServerSnFarki again
 * when the estimate drifts. Both of them store their result in cachedServerTime, which is shared
 * state that later calls compare against.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

// ReSharper disable All

public partial class GlbLibSrv
{
    // Saatin gün içindeki saniye değerini döner
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int TimeToInt(DateTime TarihSaat)
    {
        // Midnight of the same day; the difference is the seconds elapsed since then, so 13:05:30
        // gives 47130, and the int cast drops any fraction of a second.
        var baseDate = new DateTime(TarihSaat.Year, TarihSaat.Month, TarihSaat.Day);
        return (int) (TarihSaat - baseDate).TotalSeconds;
    }

    // Tarih formatı alıp integer convert yapma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int DateTimeToInt(DateTime theDate)
    {
        // The time of day is dropped through Date, and the day count is shifted by 2, so
        // 1900-01-01 gives 2 and 1900-01-02 gives 3.
        return (int) (theDate.Date - new DateTime(1900, 1, 1)).TotalDays + 2;
    }

    // Integer tipindeki tarih formatını DateTime formatına çevirme
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime IntToDateTime(int intDate)
    {
        // Inverse of DateTimeToInt: 2 gives 1900-01-01, so the two round-trip for dates at
        // midnight.
        return new DateTime(1900, 1, 1).AddDays(intDate - 2);
    }

    // Tarih işlemleri yapan select
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTableForTarih(string sqlCommand)
    {
        // Same call as GetDataTable; both run plain text commands through GetDataTableForCT.
        return GetDataTableForCT(sqlCommand, CommandType.Text);
    }

    // Datatable olarak liste döner
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTable(string sqlCommand)
    {
        return GetDataTableForCT(sqlCommand, CommandType.Text);
    }

    // Form ekranı kilitleme
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LockScreen(IntPtr mhandle)
    {
        // UnLockScreen releases the lock by passing IntPtr.Zero to the same call.
        LockWindowUpdate(mhandle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnLockScreen()
    {
        LockWindowUpdate(IntPtr.Zero);
    }

    // Parametreli select
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTableParam(string sqlCommand, ArrayList SqlParams)
    {
        return GetDataTableForCTParam(sqlCommand, CommandType.Text, SqlParams);
    }

    // Bir değer alma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetScalarValue(string sqlString)
    {
        // The command is built with no parameters; ExecuteScalar yields the first column of the
        // first row.
        var cCommand = CreateCommand(sqlString, null);
            return cCommand.ExecuteScalar();
    }

    // Bağlantının açık olup olmadığını kontrol etme
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsConnectionOpen()
    {
        // Returns true only for an existing, open connection. For a closed one, MirroraGec becomes
        // true only when DataSource is non-empty and differs from MirrorServer. A null connection
        // leaves MirroraGec untouched.
        if (dbGlobal != null && dbGlobal.State == ConnectionState.Open)
        {
            MirroraGec = false;
            return true;
        }

        if (dbGlobal == null)
        {
            return false;
        }

        if (dbGlobal.DataSource == "")
        {
            MirroraGec = false;
            return false;
        }

        // string.Equals compares ordinally and is case-sensitive.
        if (string.Equals(dbGlobal.DataSource, MirrorServer))
        {
            MirroraGec = false;
            return false;
        }

        MirroraGec = true;
        return false;
    }

    // Bağlantı kapatma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CloseConnection()
    {
        // Besides closing, this call refreshes MirroraGec as a side effect of IsConnectionOpen.
        if (IsConnectionOpen()) dbGlobal.Close();
    }

    // Veri tipi belirtilmeden çağrıldığında hata verir
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddParameterValue(string p)
    {
        // This one-argument overload always throws; the typed overload used in GetTableMaxValue
        // takes the value, SqlDbType, size and list.
        throw new Exception("veri tipi hatalı");
    }

    // Tablodan kolonun en büyük değerini alma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetTableMaxValue_(string tblname, string fieldname)
    {
        try
        {
            // ISNULL makes an empty table return 0 rather than null; any error is logged and gives
            // -1.
            var sqlString =
                "SELECT Isnull(Max(" + fieldname + "),0) AS MaxSay FROM " + tblname;
            var TableData = GetDataTable(sqlString);
            try
            {
                return StrToInt(TableData.Rows[0]["MaxSay"].ToString());
            }
            finally
            {
                // The table is disposed in finally, after the return value has already been
                // computed.
                TableData?.Dispose();
            }
        }
        catch (SqlException SqlError)
        {
            WriteLog("GetTableMaxValue " + SqlError.Message);
        }
        catch (Exception Error)
        {
            WriteLog("GetTableMaxValue" + Error.Message);
        }

        return -1;
    }

    // Tablodaki kolonun bir sonraki değerini alma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetNextMaxValue(string tblname, string fieldname)
    {
        try
        {
            var Maxsay = 0;
            // UPDLOCK takes update locks on the rows read, held until the surrounding transaction
            // ends.
            var TableData = GetDataTable("SELECT Max(" + fieldname + ") AS MaxSay FROM " + tblname + " WITH (UPDLOCK) "); 
            if (TableData.Rows.Count == 0)
            {
                Maxsay = -1;
            }
            else
            {
                // The next value is the maximum plus one, so a max of 41 yields 42.
                Maxsay = StrToInt(TableData.Rows[0]["MaxSay"].ToString()) + 1;
            }

            return Maxsay;
        }
        catch (SqlException SqlError)
        {
            WriteLog("GetTableMaxValue " + SqlError.Message);
        }
        catch (Exception Error)
        {
            WriteLog("GetTableMaxValue" + Error.Message);
        }

        return -1;
    }

    // Tablodan tekrar editlemeden sayı alma/ekleme
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetTableMaxValue(string tblname, string fieldname, string WhereString)
    {
        try
        {
            // Computes a number from the filtered maximum, raises it above the whole table's next
            // value when needed, then reserves it. Errors return 0, unlike the -1 of the sibling
            // methods.
            var MaxSay = 0;
            var MaxSay2 = 0;

            string sqlString;
            if (WhereString == "")
            {
                sqlString = "SELECT isnull(MAX(" + fieldname + "),0) AS Say FROM " + tblname;
            }
            else
            {
                sqlString = "SELECT isnull(MAX(" + fieldname + "),0) AS Say FROM " + tblname + " WHERE " + WhereString;
            }

            var TableData = GetDataTable(sqlString);
            // ISNULL already turns an empty match into 0, which the else branch also turns into 1.
            if (TableData.Rows[0]["Say"].ToString() == "")
            {
                MaxSay = 1;
            }
            else
            {
                MaxSay = StrToInt(TableData.Rows[0]["Say"].ToString()) + 1;
            }

            // MaxSay2 ignores WhereString, so it is the unfiltered maximum plus one.
            MaxSay2 = GetNextMaxValue(tblname, fieldname);

            // For table FUSFaturaGenel the computed value is returned without any update or
            // insert.
            if (tblname != "FUSFaturaGenel")
            {
                // Example: filtered max 5 gives MaxSay 6; whole-table max 9 gives MaxSay2 10,
                // which is greater, so MaxSay becomes 11 and rows equal to 10 are set to 11.
                if (MaxSay2 > MaxSay) MaxSay = MaxSay2 + 1;
                if (MaxSay2 > 0)
                {
                    RunCommand("Update " + tblname + " SET " + fieldname + " = " + MaxSay + " WHERE " + fieldname + "=" + MaxSay2, null);
                }
                else
                {
                    var SqlParams = new ArrayList();
                    AddParameterValue("@MAXSAY", MaxSay, SqlDbType.Int, 8, SqlParams);
                    // XLOCK with HOLDLOCK keeps an exclusive lock on the checked value until the
                    // transaction ends, so the existence test and the INSERT see the same state.
                    // Only this column is inserted.
                    RunCommand("IF (SELECT " + fieldname + " FROM " + tblname + " WITH (XLOCK, HOLDLOCK) WHERE " + fieldname + "=@MAXSAY) IS NULL BEGIN INSERT INTO " + tblname + "(" + fieldname + ") VALUES (@MAXSAY) END",
                        SqlParams);
                }
            }

            return MaxSay;
        }
        catch (SqlException SqlError)
        {
            WriteLog("GetTableMaxValue " + SqlError.Message);
        }
        catch (Exception Error)
        {
            WriteLog("GetTableMaxValue" + Error.Message);
        }

        return 0;
    }

    // Tablodan belirli kolondan verilen kriter ile numara alma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public string GetTableMaxNo(string tblname, string fieldname, string WhereString)
    {
        try
        {
            // Reads the trimmed value of the row holding the column's maximum and increments its
            // trailing number while keeping its prefix. Any failure, or no row, yields an empty
            // string.
            var MaxNo = "";
            var MaxNo2 = "0";
            var JustNo = "";
            var NewNo = "";
            string sqlString;
            if (WhereString == "")
            {
                sqlString =
                    "SELECT LTRIM(RTRIM(" +
                    fieldname + @")) AS MaxSay FROM " + tblname + " (NOLOCK) WHERE " + fieldname + " =(select max(" +
                    fieldname + ") from " + tblname + " )";
            }
            else
            {
                // With a filter, WhereString is applied both to the outer row and to the inner
                // MAX, so the maximum is taken within the filtered set.
                sqlString =
                    "SELECT LTRIM(RTRIM(" + fieldname + @")) AS MaxSay FROM " +
                    tblname + " (NOLOCK) WHERE " + WhereString;
                sqlString = sqlString + @" and " + fieldname + @"=(select max (" + fieldname + @") from " +
                            tblname +
                            " WITH(ROWLOCK) WHERE " + WhereString + ")";
            }

            var TableData = GetDataTable(sqlString);
            if (TableData.Rows.Count > 0)
            {
                MaxNo2 = TableData.Rows[0]["MaxSay"].ToString();
                var i = MaxNo2.Length;
                // Walks back from the end, collecting digits 1 to 9; a 0 is accepted only as the
                // very last character. So "A10" collects "10", and in "INV0099" the scan stops at
                // the 0 before the "99".
                for (; i > 0; i--)
                {
                    if (MaxNo2[i - 1] == '1' || MaxNo2[i - 1] == '2' ||
                        MaxNo2[i - 1] == '3' || MaxNo2[i - 1] == '4' ||
                        MaxNo2[i - 1] == '5' || MaxNo2[i - 1] == '6' ||
                        MaxNo2[i - 1] == '7' || MaxNo2[i - 1] == '8' ||
                        MaxNo2[i - 1] == '9' ||
                        (i == MaxNo2.Length && MaxNo2[i - 1] == '0'))
                    {
                        JustNo = MaxNo2[i - 1] + JustNo;
                    }
                    else
                    {
                        break;
                    }
                }

                // i is where the scan stopped, so the prefix is everything before the collected
                // digits.
                MaxNo = MaxNo2.Substring(0, i);
                // With no trailing digits NewNo stays empty, so "ABC" comes back unchanged.
                if (JustNo != "") NewNo = "" + (StrToInt(JustNo) + 1);
                // When the number gains a digit, one trailing prefix zero is dropped to keep the
                // width. "INV0099" has prefix "INV00" and number "99"; 100 is longer, so the
                // prefix becomes "INV0" and the result is "INV0100".
                if (MaxNo != "" && NewNo.Length > JustNo.Length &&
                    MaxNo[MaxNo.Length - 1] == '0')
                {
                    MaxNo = MaxNo.Substring(0, MaxNo.Length - 1);
                }

                MaxNo = MaxNo + NewNo;
            }
            else
            {
                MaxNo = "";
            }

            if (MaxNo == "")
            {
                return "";
            }

            return MaxNo;
        }
        catch (SqlException SqlError)
        {
            WriteLog("GetTableMaxNo: SqlEror= " + SqlError.Message);
        }
        catch (Exception Error)
        {
            WriteLog("GetTableMaxNo: Error= " + Error.Message);
        }

        return "";
    }

    // DateTime datatype olarak sadela saat kısmı olmadan döner
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetDate()
    {
        // Formatting to a short date and parsing it again drops the time; if parsing fails, the
        // full estimated time is returned.
        var datetime1 = GetDateTime();
        try
        {
            datetime1 = DateTime.Parse(datetime1.ToShortDateString());
        }
        catch
        {
            // ignored
        }

        return datetime1;
    }

    // Bilgisayar saatine sunucu ile arasındaki saniye farkını ekleyerek sunucu saatini döner
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetDateTime()
    {
        var ServerZaman1 = default(DateTime); // Server saati
        var ServerZaman2 = default(DateTime); // Bilgisayar saati
        DateTime CompTime;

        CompTime = DateTime.Now;
        // The estimate is the local clock plus the cached offset in seconds, which may be
        // fractional.
        ServerZaman1 = CompTime.AddSeconds(ServerSnFarki);
        ServerZaman2 = DateTime.Now;

        // Once a sync has succeeded, a date or hour mismatch between estimate and local clock
        // forces a re-sync. For example, local 10:59:50 with offset +20 estimates 11:00:10, a
        // different hour.
        if (ServerZamanAldi)
        {
            // Sunucu saati ile bilgisayar saati aynı gün ve saatte değilse fark yeniden alınıyor
            CompTime = DateTime.Now;
            if (ServerZaman1.Year != ServerZaman2.Year || ServerZaman1.Month != ServerZaman2.Month ||
                ServerZaman1.Day != ServerZaman2.Day || ServerZaman1.Hour != CompTime.Hour)
            {
                SetServerSnFarki();
                SetServerSnFarki();
                ServerZaman1 = ServerZaman2.AddSeconds(ServerSnFarki);
            }
        }

        // cachedServerTime is the previous returned value, so this also re-syncs whenever calls
        // are more than 10 seconds apart, not only on clock drift.
        if (ServerZaman1 < cachedServerTime.AddSeconds(-10))
        {
            SetServerSnFarki();
            ServerZaman1 = ServerZaman2.AddSeconds(ServerSnFarki);
        }

        if (ServerZaman1 > cachedServerTime.AddSeconds(10))
        {
            SetServerSnFarki();
            ServerZaman1 = ServerZaman2.AddSeconds(ServerSnFarki);
        }

        // Rebuilding the value from the short date and hour, minute and second drops milliseconds;
        // parsing relies on StrToDateTime accepting the current culture's date format.
        ServerZaman1 = StrToDateTime(ServerZaman1.ToShortDateString() +
                                     " " + ServerZaman1.Hour + ":" + ServerZaman1.Minute + ":" +
                                     ServerZaman1.Second);
        // Saved so the next call of either clock method can measure its drift against it.
        cachedServerTime = ServerZaman1;

        return ServerZaman1;
    }

    // Bilgisayar saatine sunucu ile arasındaki saniye farkını ekleyerek sunucu saatini milisaniyesiyle döner
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetDateTimeMs()
    {
        var ServerZaman1 = default(DateTime);
        var ServerZaman2 = default(DateTime);
        DateTime CompTime;

        // Same estimation as GetDateTime, but it logs each drift and keeps milliseconds. It shares
        // cachedServerTime, so calls to the two methods are compared against each other's results.
        CompTime = DateTime.Now;
        ServerZaman1 = CompTime.AddSeconds(ServerSnFarki);
        ServerZaman2 = DateTime.Now;

        if (ServerZamanAldi)
        {
            CompTime = DateTime.Now;
            if (ServerZaman1.Year != ServerZaman2.Year || ServerZaman1.Month != ServerZaman2.Month ||
                ServerZaman1.Day != ServerZaman2.Day || ServerZaman1.Hour != CompTime.Hour)
            {
                SetServerSnFarki();
                SetServerSnFarki();
                ServerZaman1 = ServerZaman2.AddSeconds(ServerSnFarki);
            }
        }

        if (ServerZaman1 < cachedServerTime.AddSeconds(-10))
        {
            WriteLog("Server Farkı" + cachedServerTime + " -- " + ServerZaman1);
            SetServerSnFarki();
            ServerZaman1 = ServerZaman2.AddSeconds(ServerSnFarki);
        }

        if (ServerZaman1 > cachedServerTime.AddSeconds(10))
        {
            WriteLog("Server Farkı" + cachedServerTime + " -- " + ServerZaman1);
            SetServerSnFarki();
            ServerZaman1 = ServerZaman2.AddSeconds(ServerSnFarki);
        }

        cachedServerTime = ServerZaman1;

        return ServerZaman1;
    }

    // Server zamanın datatype sini elde eder
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime GetRealSrvDate()
    {
        try
        {
            // Queries GETDATE directly; on any failure it falls back to the estimate from
            // GetDateTime.
            return DateTime.Parse(GetDataTableForTarih("SELECT GETDATE() ST").Rows[0]["ST"].ToString());
        }
        catch
        {
            return GetDateTime();
        }
    }

    // Server ile bilgisayar arasındaki saat farkını ortaya çıkarma
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetServerSnFarki()
    {
        try
        {
            // The query's round-trip delay is included in the offset taken here.
            var ZamanAl = DateTime.Parse(GetDataTableForTarih("SELECT GETDATE() ST").Rows[0]["ST"].ToString());

            // A reply whose year is 2009 or earlier clears ServerZamanAldi but keeps the previous
            // offset and ServerZaman.
            if (ZamanAl.Year > 2009)
            {
                ServerZaman = ZamanAl;
                ServerZamanAldi = true;
                // Offset is server minus local: server 12:00:30 against local 12:00:00 gives +30.
                ServerSnFarki = (ZamanAl - DateTime.Now).TotalSeconds;
            }
            else
            {
                ServerZamanAldi = false;
            }
        }
        catch
        {
            // On failure the offset is reset to 0, so estimates fall back to the local clock.
            ServerZamanAldi = false;
            ServerSnFarki = 0d;
            ServerZaman = DateTime.Now;
        }
    }
}
