/*
 * Shared data-access and logging helpers for the class. Table queries build a command through
 * BuildCommand, fill a fresh DataSet through a SqlDataAdapter and return its first table; on error
 * they write the message and SQL text to the log and return null. WriteLog stamps lines with the
 * database time when the shared connection dbGlobal is open, and two exact messages make it close
 * and reopen that connection. The file also has integer encodings for dates and times, schema and
 * combo-binding helpers, and counter helpers that read MAX values under updlock and write the
 * result back.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public partial class GlbLibSrv
{
    /// <summary>
    /// Appends one line, formatted as dd.MM.yyyy HH:mm:ss then the message, to log.txt under
    /// ProgramPath, creating the file if needed. While isWritingLog is set, a further call returns
    /// at once without writing. Every exception is swallowed, so logging never throws to the
    /// caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteLog(string msj)
    {
        try
        {
            if (isWritingLog)
            {
                return;
            }

            FileInfo fileInfo = new FileInfo(ProgramPath + "\\log.txt");

            if (!fileInfo.Exists)
            {
                WriteIniFile = fileInfo.CreateText();
            }
            else
            {
                WriteIniFile = fileInfo.AppendText();
            }

            isWritingLog = true;

            // A null or non-open connection falls back to the local clock; only an open dbGlobal
            // supplies the time through GetDateTime.
            if (dbGlobal == null)
            {
                WriteIniFile.WriteLine((DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + msj));
            }
            else if (dbGlobal.State == ConnectionState.Open)
            {
                WriteIniFile.WriteLine((GetDateTime().ToString("dd.MM.yyyy HH:mm:ss") + " " + msj));
            }
            else
            {
                WriteIniFile.WriteLine((DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + msj));
            }

            // The writer is closed and the flag cleared before the reconnect checks, so log calls
            // made while reconnecting can still write.
            WriteIniFile.Close();
            WriteIniFile.Dispose();

            isWritingLog = false;

            // Callers ask for a reconnect by logging exactly "ERR 6" or "ERR_RECONNECT": the line
            // is written first, then dbGlobal is closed and Connectdb runs.
            if (msj == "ERR 6")
            {
                dbGlobal.Close();
                Connectdb();
            }

            if (msj == "ERR_RECONNECT")
            {
                dbGlobal.Close();
                Connectdb();
            }
        }
        catch
        {
            // The catch clears the flag so that one failed write does not block every later log
            // call.
            WriteIniFile?.Dispose();
            if (isWritingLog)
                isWritingLog = false;
        }
    }

    /// <summary>
    /// Writes to a separate log at a fixed absolute path. The timestamp comes from
    /// DateTime.ToString() in the current culture, not WriteLog's fixed format, and there is no
    /// reentry flag. Failures are ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void WriteLogSayac(string msj)
    {
        try
        {
            FileInfo fileInfo = new FileInfo(@"c:\WELLEVAN\SayacLog.txt");

            if (fileInfo.Exists)
            {
                WriteIniSay = fileInfo.AppendText();
            }
            else
            {
                WriteIniSay = fileInfo.CreateText();
            }

            WriteIniSay.WriteLine((DateTime.Now.ToString() + " " + msj));
            WriteIniSay.Close();
            WriteIniSay.Dispose();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns the first result table of a command with no parameters. A batch that yields no
    /// result set makes Tables[0] throw; the general catch then logs it and returns null, so
    /// callers must check for null.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTableForCT(string sqlCommand, CommandType commandType)
    {
        DataSet thisDataSet = new DataSet();

        SqlCommand mySqlCommand = BuildCommand(sqlCommand, commandType, null);

        try
        {
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();

            mySqlDataAdapter.SelectCommand = mySqlCommand;
            mySqlDataAdapter.Fill(thisDataSet);

            return (thisDataSet.Tables[0]);
        }
        catch (SqlException err)
        {
            WriteLog("SQL HATA:" + err.Message + " ,SQL:" + sqlCommand);
            return null;
        }
        catch (StackOverflowException err)
        {
            WriteLog("Stack HATA:" + err.Message + " ,SQL:" + sqlCommand);
            return null;
        }
        catch (Exception err)
        {
            WriteLog("Genel HATA:" + err.Message + " ,SQL:" + sqlCommand);
            return null;
        }
    }

    /// <summary>
    /// Checks INFORMATION_SCHEMA.TABLES by name only, through a parameter, so a table of that name
    /// in any schema counts. The lookup result is disposed in the finally block once KayıtVarmi has
    /// judged it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Boolean TabloVarmi(string TableName)
    {
        Boolean res;
        ArrayList lstSqlParams = new ArrayList();
        AddParameterValue("@TableName", TableName, lstSqlParams);
        DataTable tmpTable = GetDataTableParam("SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @TableName", lstSqlParams);

        try
        {
            if (!KayıtVarmi(tmpTable))
            {
                res = false;
            }
            else
            {
                res = true;
            }
        }
        finally
        {
            if (tmpTable != null) tmpTable.Dispose();
        }

        return res;
    }

    /// <summary>
    /// Adds the column only when syscolumns has no entry with that name for the object, so calling
    /// it again is harmless. ColumnType is pasted in as raw SQL type text, for example varchar(50).
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddColumn(string TableName, string ColumnName, string ColumnType)
    {
        string qry = "if not exists (select * from syscolumns where id=object_id('" + TableName + "') and name='" + ColumnName +
                     "') alter table  " + TableName + " add  " + ColumnName + " " + ColumnType + " ";

        RunCommand(qry, null);
    }

    /// <summary>
    /// The query must return the key in column 0 and the display text in column 1. If KayıtVarmi
    /// rejects the result, the combo keeps its previous source.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ComboDoldur(ComboBox cb, string SQL)
    {
        DataTable Tbl = GetDataTableForParams(SQL, null);

        if (KayıtVarmi(Tbl))
        {
            cb.DataSource = Tbl;
            cb.DisplayMember = Tbl.Columns[1].ColumnName;
            cb.ValueMember = Tbl.Columns[0].ColumnName;
        }
    }

    /// <summary>
    /// Same flow as GetDataTableForCT, except that the SqlParams list is passed to BuildCommand.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTableForCTParam(string sqlCommand, CommandType commandType, ArrayList SqlParams)
    {
        DataSet thisDataSet = new DataSet();

        SqlCommand mySqlCommand = BuildCommand(sqlCommand, commandType, SqlParams);

        try
        {
            SqlDataAdapter mySqlDataAdapter = new SqlDataAdapter();

            mySqlDataAdapter.SelectCommand = mySqlCommand;
            mySqlDataAdapter.Fill(thisDataSet);

            return (thisDataSet.Tables[0]);
        }
        catch (SqlException err)
        {
            WriteLog("SQL HATA:" + err.Message + " ,SQL:" + sqlCommand);
            return null;
        }
        catch (StackOverflowException err)
        {
            WriteLog("Stack HATA:" + err.Message + " ,SQL:" + sqlCommand);
            return null;
        }
        catch (Exception err)
        {
            WriteLog("Genel HATA:" + err.Message + " ,SQL:" + sqlCommand);
            return null;
        }
    }

    /// <summary>
    /// Seconds since midnight of the same day, with the fraction dropped: 01:30:15.9 gives 5415.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int TimeToInt(DateTime TarihSaat)
    {
        DateTime today = new DateTime(TarihSaat.Year, TarihSaat.Month, TarihSaat.Day);
        var sec = (TarihSaat - today).TotalSeconds;
        return (int)sec;
    }

    /// <summary>
    /// Whole days from the base date in the code, plus 2; the time of day is ignored. The base day
    /// itself gives 2 and the next day gives 3. IntToDateTime reverses this and returns midnight.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int DateTimeToInt(DateTime theDate)
    {
        return (int)((theDate.Date - new DateTime(1900, 1, 1)).TotalDays + 2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DateTime IntToDateTime(int intDate)
    {
        return (new DateTime(1900, 1, 1)).AddDays(intDate - 2);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTableForTarih(string sqlCommand)
    {
        return GetDataTableForCT(sqlCommand, CommandType.Text);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTable(string sqlCommand)
    {
        return GetDataTableForCT(sqlCommand, CommandType.Text);
    }

    /// <summary>
    /// LockScreen and UnLockScreen go in pairs: the second passes IntPtr.Zero to release the lock
    /// set by the first.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LockScreen(IntPtr mhandle)
    {
        LockWindowUpdate(mhandle);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void UnLockScreen()
    {
        LockWindowUpdate(IntPtr.Zero);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public DataTable GetDataTableParam(string sqlCommand, ArrayList SqlParams)
    {
        return GetDataTableForCTParam(sqlCommand, CommandType.Text, SqlParams);
    }

    /// <summary>
    /// Unlike the table queries, this has no catch, so command and execution errors reach the
    /// caller. The result is the first column of the first row.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object GetScalarValue(string sqlString)
    {
        return CreateCommand(sqlString, null).ExecuteScalar();
    }

    /// <summary>
    /// Returns true only when dbGlobal exists and is open. As a side effect it sets MirroraGec to
    /// true when a closed connection names a non-empty DataSource other than MirrorServer, and to
    /// false otherwise. A null dbGlobal leaves the flag unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private bool IsConnectionOpen()
    {
        if (dbGlobal != null)
        {
            if (dbGlobal.State == ConnectionState.Open)
            {
                MirroraGec = false;
                return true;
            }
        }

        if (dbGlobal != null)
        {
            if (dbGlobal.DataSource != "")
            {
                if (dbGlobal.DataSource != MirrorServer)
                {
                    MirroraGec = true;
                    return false;
                }

                MirroraGec = false;
                return false;
            }

            MirroraGec = false;
            return false;
        }

        return false;
    }

    /// <summary>
    /// Closes only an open connection; the check also refreshes MirroraGec.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void CloseConnection()
    {
        if (IsConnectionOpen())
        {
            dbGlobal.Close();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void AddParameterValue(string p)
    {
        throw new Exception("AddPArameterValue Error");
    }

    /// <summary>
    /// Reads the row with PrgCode=99 under updlock and returns its Cntr column converted by
    /// StrToInt. A missing row or a null table throws inside the try, which logs the error and
    /// returns -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetTableMaxValue_(string fieldname, string tblname)
    {
        try
        {
            string SQL = "SELECT " + fieldname + " FROM " + tblname + " (updlock) WHERE PrgCode=99";

            DataTable Tbt = GetDataTable(SQL);

            try
            {
                return StrToInt(Tbt.Rows[0]["Cntr"].ToString());
            }
            finally
            {
                if (Tbt != null) Tbt.Dispose();
            }
        }
        catch (SqlException err)
        {
            WriteLog("SQL HATA:" + err.Message);
        }
        catch (Exception err)
        {
            WriteLog("Genel HATA:" + err.Message);
        }

        return -1;
    }

    /// <summary>
    /// Returns one more than the column's MAX over the whole table, read under updlock; for
    /// example, a max of 41 returns 42. Errors are logged and give -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetNextMaxValue(string tblname, string fieldname)
    {
        int maxval;
        
        try
        {
            maxval = 0;
            string SQL = "SELECT max(" + fieldname + ") MaxVal FROM " + tblname + " (updlock)";

            DataTable Tbt = GetDataTable(SQL);

            if (Tbt.Rows.Count == 0)
                maxval = -1;
            else
                maxval = StrToInt(Tbt.Rows[0]["Maxval"].ToString()) + 1;

            return maxval;
        }
        catch (SqlException err)
        {
            WriteLog("SQL HATA:" + err.Message);
        }
        catch (Exception err)
        {
            WriteLog("Genel HATA:" + err.Message);
        }

        return -1;
    }

    /// <summary>
    /// Next value within WhereString: one more than the filtered MAX, or 1 when no row matches,
    /// because MAX then yields NULL and an empty string. An empty WhereString queries the whole
    /// table without updlock. Errors return 0, not -1.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public int GetTableMaxValue(string tblname, string fieldname, string WhereString)
    {
        int maxval = 0, nmaxval = 0;
        
        try
        {
            string SQL;

            if (WhereString == "")
                SQL = "SELECT max(" + fieldname + ") MaxVal FROM " + tblname;
            else
                SQL = "SELECT max(" + fieldname + ") MaxVal FROM " + tblname + " (updlock) WHERE  " + WhereString;

            DataTable Tbt = GetDataTable(SQL);

            if (Tbt.Rows[0]["Maxval"].ToString() == "")
                maxval = 1;
            else
                maxval = StrToInt(Tbt.Rows[0]["Maxval"].ToString()) + 1;

            // Compared against the whole-table counter. For example, a filtered max of 7 gives 8;
            // a table max of 12 gives nmaxval 13, which is larger, so the result becomes 14.
            nmaxval = GetNextMaxValue(tblname, fieldname);

            // For every table except KOL_HAR, the chosen value is stored. A positive nmaxval
            // rewrites the rows equal to it; otherwise a new row is inserted holding maxval.
            if (tblname != "KOL_HAR")
            {
                if (nmaxval > maxval)
                    maxval = nmaxval + 1;

                if (nmaxval > 0)
                {
                    RunCommand("UPDATE " + tblname + " SET " + fieldname + "=" + maxval.ToString() + " WHERE " + fieldname + "=" + nmaxval.ToString(), null);
                }
                else
                {
                    ArrayList lstSqlParams = new ArrayList();
                    AddParameterValue("@MaxKolonDeger", maxval, SqlDbType.Int, 8, lstSqlParams);

                    RunCommand("INSERT INTO " + tblname + " (" + fieldname + ") VALUES (@MaxKolonDeger) ", lstSqlParams);
                }
            }

            return maxval;
        }
        catch (SqlException err)
        {
            WriteLog("SQL HATA:" + err.Message);
        }
        catch (Exception err)
        {
            WriteLog("Genel HATA:" + err.Message);
        }

        return 0;
    }
}
