/*
 * Converts loosely typed field values and strings into doubles, ints, dates and times, returning
 * fixed defaults instead of throwing; maps a few key codes to display labels; and runs database
 * lookups that mostly filter by Companyid. Queries are built as SQL text and read through
 * GetDataTable. DcasMesajEkle writes a message header row and a linked line row that share one
 * key. Shift checking loads shift rows into the shiftTable field and tests the current time from
 * GetDateTime against each row's window, including windows that cross midnight.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Windows.Forms;

public partial class GlbLibSrv
{
    /// <summary>
    /// Returns the label for F1–F9, the four arrow keys, Enter and Escape; any other key code gives
    /// an empty string.
    /// </summary>
    public string GetTusName(int KeyValue)
    {
        string result = "";
        switch (KeyValue)
        {
            case (int)Keys.F1:
                result = "F1 Tuşu";
                break;
            case (int)Keys.F2:
                result = "F2 Tuşu";
                break;
            case (int)Keys.F3:
                result = "F3 Tuşu";
                break;
            case (int)Keys.F8:
                result = "F8 Tuşu";
                break;
            case (int)Keys.F9:
                result = "F9 Tuşu";
                break;
            case (int)Keys.F6:
                result = "F6 Tuşu";
                break;
            case (int)Keys.F7:
                result = "F7 Tuşu";
                break;
            case (int)Keys.F5:
                result = "F5 Tuşu";
                break;
            case (int)Keys.F4:
                result = "F4 Tuşu";
                break;
            case (int)Keys.Up:
                result = "Yukarı Ok Tuşu";
                break;
            case (int)Keys.Down:
                result = "Aşağı Ok Tuşu";
                break;
            case (int)Keys.Left:
                result = "Sol Ok Tuşu";
                break;
            case (int)Keys.Right:
                result = "Sağ Ok Tuşu";
                break;
            case (int)Keys.Enter:
                result = "Enter Tuşu";
                break;
            case (int)Keys.Escape:
                result = "ESC Tuşu";
                break;
        }
        return result;
    }

    public double FieldToFloat(object dt)
    {
        double result;
        try
        {
            if (dt.ToString() == "")
            {
                result = 0.0;
            }
            else
            {
                result = Convert.ToDouble(dt.ToString());
            }
        }
        catch
        {
            result = 0.0;
        }
        return result;
    }

    /// <summary>
    /// Null, empty or unparseable input gives 01.01.2000 00:00:00, the same value TarihBos returns,
    /// so callers can compare against it to detect a missing date.
    /// </summary>
    public DateTime FieldToDateTime(object dt)
    {
        DateTime result;
        try
        {
            if (dt.ToString() == "")
            {
                result = DateTime.Parse("01.01.2000 00:00:00");
            }
            else
            {
                result = DateTime.Parse(dt.ToString());
            }
        }
        catch
        {
            result = DateTime.Parse("01.01.2000 00:00:00");
        }
        return result;
    }

    public DateTime TarihBos()
    {
        return DateTime.Parse("01.01.2000 00:00:00");
    }

    /// <summary>
    /// Rounds by formatting with "F0" and reparsing, so 7.6 gives "8" and then 8; a value outside
    /// the int range makes Convert.ToInt32 throw, which is caught and gives 0.
    /// </summary>
    public int FieldToInt(object dt)
    {
        try
        {
            return Convert.ToInt32(FieldToFloat(dt).ToString("F0"));
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns a bare condition with no leading AND, so the caller must join it into its own WHERE
    /// clause.
    /// </summary>
    public string CompanyWhere()
    {
        return "CMPID= " + Companyid.ToString();
    }

    /// <summary>
    /// Returns NAME from the first matching row; when no row matches, Rows[0] throws and the method
    /// returns an empty string, as it does for any query error.
    /// </summary>
    public string GetVardiya(int vardiyaref)
    {
        try
        {
            return GetDataTable("SELECT * FROM VAR0 WHERE " + "CMPID=" + Companyid.ToString() + " AND LOGICALREF=" + vardiyaref.ToString()).Rows[0]["NAME"].ToString();
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// Returns false when the workstation is not found for this company; otherwise both rows are
    /// inserted and it returns true.
    /// </summary>
    public bool DcasMesajEkle(int PworkstationId, string Mesaj, bool PidRefresh, int pid)
    {
        try
        {
            DataTable dataTable = GetDataTable("SELECT * FROM WS0 WHERE CMPID=" + Companyid.ToString() + " AND LOGICALREF=" + PworkstationId.ToString());
            ArrayList arrayList = new ArrayList();
            if (dataTable.Rows.Count <= 0)
            {
                return false;
            }
            // One key is used as LOGICALREF for both MC00 and MC00LINE, tying the line row to its
            // header.
            int tableMaxValue = GetTableMaxValue("MC00", "LOGICALREF", "");
            arrayList.Clear();
            AddParams(arrayList, "CMPID", Companyid);
            AddParams(arrayList, "LOGICALREF", tableMaxValue);
            AddParams(arrayList, "MCREF", Mesaj);
            AddParams(arrayList, "OKEY", 0);
            AddParams(arrayList, "USERREF", 2);
            AddParams(arrayList, "WSREF", DateTime.Now);
            InsertTable("MC00", arrayList);
            arrayList.Clear();
            AddParams(arrayList, "CMPID", Companyid);
            AddParams(arrayList, "LOGICALREF", tableMaxValue);
            // BOSSID is copied from the workstation row that was looked up above.
            AddParams(arrayList, "BOSSID", StrToInt(dataTable.Rows[0]["BOSSID"].ToString()));
            AddParams(arrayList, "USERREF", 2);
            AddParams(arrayList, "OKEY", 0);
            AddParams(arrayList, "IDREF", pid);
            AddParams(arrayList, "IDREFRESH", PidRefresh);
            AddParams(arrayList, "WSREF", DateTime.Now);
            InsertTable("MC00LINE", arrayList);
            return true;
        }
        catch (Exception ex)
        {
            // After logging, a new plain Exception carrying only the message is thrown to the
            // caller.
            WriteLog("DcasMesajEkle : " + ex.Message);
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// StrToDateTime returns DateTime.MinValue on bad input, whose TimeOfDay is zero, so
    /// unparseable text also ends as 00:00:00; "08:30" gives 08:30:00.
    /// </summary>
    public TimeSpan StrToTimeSpan(string value)
    {
        try
        {
            return StrToDateTime(value).TimeOfDay;
        }
        catch (Exception)
        {
            return TimeSpan.ParseExact("00:00:00", "hh\\:mm\\:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Returns the input unchanged if it parses as a date or time, otherwise "00:00:00"; null is
    /// not caught by the empty check but Parse throws and the catch returns "00:00:00".
    /// </summary>
    public string TimeKontrol(string Saat)
    {
        try
        {
            if (Saat != "")
            {
                DateTime.Parse(Saat);
                return Saat;
            }
            return "00:00:00";
        }
        catch
        {
            return "00:00:00";
        }
    }

    /// <summary>
    /// Unlike TimeKontrol, an empty string reaches Parse, which throws, so it still ends as
    /// "00:00:00".
    /// </summary>
    public string TimeKontrol2(string Saat)
    {
        try
        {
            if (Saat != "00:00:00")
            {
                DateTime.Parse(Saat);
                return Saat;
            }
            return "00:00:00";
        }
        catch
        {
            return "00:00:00";
        }
    }

    /// <summary>
    /// Falls back to DateTime.MinValue, not the 01.01.2000 value used by FieldToDateTime.
    /// </summary>
    public DateTime StrToDateTime(string Tarih)
    {
        try
        {
            return DateTime.Parse(Tarih);
        }
        catch
        {
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Null becomes empty and single quotes are doubled before embedding, so A'1 is sent as 'A''1'.
    /// The result is left in the pstopCauseTable field; not found and any logged exception both
    /// give -999.
    /// </summary>
    public int GetPSTOPCAUSEID(string PSTOPCAUSENO)
    {
        try
        {
            pstopCauseTable = GetDataTable("SELECT * FROM PSTOPCAUSE WHERE PSTOPCAUSENO ='" + (PSTOPCAUSENO ?? "").Replace("'", "''") + "'");
            if (pstopCauseTable.Rows.Count > 0)
            {
                return StrToInt(pstopCauseTable.Rows[0]["PSTOPCAUSEID"].ToString());
            }
            return -999;
        }
        catch (SqlException ex)
        {
            WriteLog("GetPSTOPCAUSEID : " + ex.Message);
        }
        catch (Exception ex2)
        {
            WriteLog("GetPSTOPCAUSEID : " + ex2.Message);
        }
        return -999;
    }

    /// <summary>
    /// Returns true when any shift row whose window contains the current time has NAME equal to
    /// vardiya.
    /// </summary>
    public bool GetVardiyaDogrumu(string vardiya, string PLineId)
    {
        try
        {
            bool result = false;
            // Only rows with LINETYPE 2, 3 or 100 and above count as shift definitions.
            string sqlText = "SELECT * FROM VARLINE WHERE CMPID=" + Companyid.ToString() + " AND " + "(LINETYPE=2 OR LINETYPE=3 OR LINETYPE>=100)";
            shiftTable = GetDataTable(sqlText);
            for (int num = 0; num < shiftTable.Rows.Count; num++)
            {
                // Once a match is found, later rows are skipped; a row whose window fits but whose
                // name differs leaves result false and the search continues.
                if (result)
                {
                    continue;
                }
                DataRow row = shiftTable.Rows[num];
                DateTime timeFrom = DateTime.Parse(row["TIMEFROM"].ToString());
                DateTime timeTo = DateTime.Parse(row["TIMETO"].ToString());
                // Same-day window with inclusive bounds: 08:00–16:00 matches at 12:00 and at
                // exactly 16:00.
                if (timeFrom.TimeOfDay < timeTo.TimeOfDay)
                {
                    if (GetDateTime().TimeOfDay >= timeFrom.TimeOfDay && GetDateTime().TimeOfDay <= timeTo.TimeOfDay)
                    {
                        result = row["NAME"].ToString() == vardiya;
                    }
                }
                else
                {
                    // Window crossing midnight: the current time is rebuilt on 01.01.2000 and
                    // compared with the full TIMEFROM and TIMETO values, so with 22:00–06:00 on
                    // that date, 23:30 matches here and 03:00 matches in the next branch.
                    bool afterFrom = DateTime.Parse("01.01.2000 " + GetDateTime().TimeOfDay.ToString()) >= timeFrom;
                    if (afterFrom & DateTime.Parse("01.01.2000 " + GetDateTime().TimeOfDay.ToString()) <= DateTime.Parse("01.01.2000 23:59:59"))
                    {
                        result = row["NAME"].ToString() == vardiya;
                    }
                    else
                    {
                        bool afterMidnight = DateTime.Parse("01.01.2000 " + GetDateTime().TimeOfDay.ToString()) >= DateTime.Parse("01.01.2000 00:00:00");
                        if (afterMidnight & DateTime.Parse("01.01.2000 " + GetDateTime().TimeOfDay.ToString()) <= timeTo)
                        {
                            result = row["NAME"].ToString() == vardiya;
                        }
                    }
                }
            }
            return result;
        }
        catch
        {
            // Any failure, such as an unparseable TIMEFROM, makes the shift count as valid.
            return true;
        }
    }
}
