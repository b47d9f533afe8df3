/*
 * Looks up the current work shift, runs small table lookups and helpers, and opens the shared SQL
 * Server connection. The shift methods read the shared shiftTable, fill it through GetVardiyaRef
 * when it is null, and take the first row whose StartTime–EndTime window holds the time from
 * GetDateTime. Connectdb builds a connection string for MirrorServer or ServerName depending on
 * MirroraGec, opens dbGlobal and calls SetServerPeriodID while Cperiodid is 0. The other helpers
 * fetch single values, find a row index, turn a first row into a parameter list and format a count
 * of seconds as text.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

public partial class GlbLibSrv
{
    /// <summary>
    /// Returns true when the shift covering the current time has a ShiftName different from
    /// vardiya, and false when it is the same shift or when no row's window holds the current time.
    /// </summary>
    public bool VardiyaDegisimZamanimi(string vardiya)
    {
        int i;
        DateTime baslangic, bitis, zaman1;
        bool varmi;

        // Any exception, such as a StartTime that will not parse, reports true.
        try
        {
            // GetVardiyaRef with empty arguments is called only to fill shiftTable; its return
            // value is ignored.
            if (shiftTable == null)
            {
                GetVardiyaRef("", "");
            }

            for (i = 0; i < shiftTable.Rows.Count; i++)
            {
                baslangic = Convert.ToDateTime(shiftTable.Rows[i]["StartTime"].ToString());
                bitis = Convert.ToDateTime(shiftTable.Rows[i]["EndTime"].ToString());

                // Window within one day: times of day are compared inclusively, so with
                // 08:00–16:00 a time of 12:00 matches and 16:00 still matches.
                if (baslangic.TimeOfDay < bitis.TimeOfDay)
                {
                    zaman1 = GetDateTime();
                    if (zaman1.TimeOfDay >= baslangic.TimeOfDay && zaman1.TimeOfDay <= bitis.TimeOfDay)
                    {
                        varmi = shiftTable.Rows[i]["ShiftName"].ToString() != vardiya;
                        return varmi;
                    }
                }
                else
                {
                    // Window whose start is not before its end: the current time is rebuilt as a
                    // full DateTime from the text of GetLocalizedString(4872) followed by the time
                    // of day, and is compared with the parsed start and end values including their
                    // date parts.
                    zaman1 = Convert.ToDateTime(GetLocalizedString(4872) + GetDateTime().TimeOfDay.ToString());
                    // The second condition also accepts times from the value of
                    // GetLocalizedString(4898) up to the end of the window.
                    if ((zaman1 >= baslangic && zaman1 <= bitis)
                        || (zaman1 >= Convert.ToDateTime(GetLocalizedString(4898)) && zaman1 <= bitis))
                    {
                        varmi = shiftTable.Rows[i]["ShiftName"].ToString() != vardiya;
                        return varmi;
                    }
                }
            }

            varmi = false;
        }
        catch
        { varmi = true; }
        return varmi;
    }

    /// <summary>
    /// Uses the same window matching as VardiyaDegisimZamanimi but returns the matching ShiftName,
    /// or an empty string when no row matches or an exception occurs.
    /// </summary>
    public string GetYeniVardiya(string vardiya, string PlineId)
    {
        int i;
        string YeniVardiya;
        DateTime baslangic, bitis, zaman1;
        try
        {
            if (shiftTable == null)
            {
                GetVardiyaRef("", "");
            }

            for (i = 0; i < shiftTable.Rows.Count; i++)
            {
                baslangic = Convert.ToDateTime(shiftTable.Rows[i]["StartTime"].ToString());
                bitis = Convert.ToDateTime(shiftTable.Rows[i]["EndTime"].ToString());

                if (baslangic.TimeOfDay < bitis.TimeOfDay)
                {
                    zaman1 = GetDateTime();
                    if (zaman1.TimeOfDay >= baslangic.TimeOfDay && zaman1.TimeOfDay <= bitis.TimeOfDay)
                    {
                        YeniVardiya = shiftTable.Rows[i]["ShiftName"].ToString();
                        return YeniVardiya;
                    }
                }
                else
                {
                    zaman1 = Convert.ToDateTime(GetLocalizedString(4872) + GetDateTime().TimeOfDay.ToString());
                    if ((zaman1 >= baslangic && zaman1 <= bitis)
                        || (zaman1 >= Convert.ToDateTime(GetLocalizedString(4898)) && zaman1 <= bitis))
                    {
                        YeniVardiya = shiftTable.Rows[i]["ShiftName"].ToString();
                        return YeniVardiya;
                    }
                }
            }

            YeniVardiya = "";
        }
        catch
        { YeniVardiya = ""; }
        return YeniVardiya;
    }

    /// <summary>
    /// Pairs each column name with the value in the first row through AddParams; a table with no
    /// rows throws on Rows[0].
    /// </summary>
    public ArrayList DataTableToArrayList(DataTable SendData, string TblName)
    {
        ArrayList param = null;
        int i;

        param = new ArrayList();

        for (i = 0; i < SendData.Columns.Count; i++)
        {
            AddParams(param, SendData.Columns[i].ColumnName, SendData.Rows[0][i]);
        }

        return param;
    }

    /// <summary>
    /// The SendFieldValue quotes are doubled, while the table and field names go into the SQL text
    /// as given; returns the first row's ResultField through StrToInt, or 0 when no row is found.
    /// </summary>
    public int GetTblId(string tblname, string SendField, string SendFieldValue, string ResultField)
    {
        DataTable dsTmp;
        dsTmp = GetDataTable("SELECT " + ResultField + " FROM " + tblname + " WHERE FirmNo = " + Companyid.ToString() + " AND " + SendField + " = '" + (SendFieldValue ?? "").Replace("'", "''") + "'");

        if (dsTmp.Rows.Count > 0)
        { return StrToInt(dsTmp.Rows[0][ResultField].ToString()); }
        else
        { return 0; }
    }

    /// <summary>
    /// Reloads shiftTable on every call, then returns the ShiftRef of the first row whose ShiftName
    /// equals vardiya exactly; 0 when none matches or the query fails, which is logged.
    /// </summary>
    public int GetVardiyaRef(string vardiya, string PLineId)
    {
        int i, shiftRef;
        try
        {
            string strsql;

            // The query text is made of two localized strings around the company number.
            strsql = GetLocalizedString(4620) + Companyid.ToString() + GetLocalizedString(4792);

            shiftTable = GetDataTable(strsql);

            shiftRef = 0;
            for (i = 0; i < shiftTable.Rows.Count; i++)
            {
                if (vardiya == shiftTable.Rows[i]["ShiftName"].ToString())
                {
                    shiftRef = StrToInt(shiftTable.Rows[i]["ShiftRef"].ToString());
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            WriteLog("GetVardiyaRef" + "------------" + ex.Message);
            shiftRef = 0;
        }
        return shiftRef;
    }

    /// <summary>
    /// Joins the company table LG_&lt;Companyid&gt;_PSTOPCAUSE to LG_PSTOPCAUSE and keeps the
    /// result in pstopCauseTable; returns the name from the first row, or an empty string when
    /// nothing matches or an error is logged.
    /// </summary>
    public string GetPSTOPCAUSENAME(string PSTOPCAUSENO)
    {
        try
        {
            pstopCauseTable = GetDataTable("SELECT " +
"T1.CONTRref,T1.PSTOPCAUSENO,T2.PSTOPCAUSENAME " +
"FROM LG_" + Companyid.ToString() + "_PSTOPCAUSE T1 " +
"LEFT OUTER JOIN LG_PSTOPCAUSE T2 ON T1.PSTOPCAUSENO = T2.PSTOPCAUSENO " +
"WHERE T1.PSTOPCAUSENO='" + (PSTOPCAUSENO ?? "").Replace("'", "''") + "'");

            if (pstopCauseTable.Rows.Count > 0)
            {
                return pstopCauseTable.Rows[0]["PSTOPCAUSENAME"].ToString();
            }
            else
            {
                return "";
            }
        }
        catch (SqlException sql)
        {
            WriteLog("GetPstopCause" + "-----------------" + sql.Message);
        }
        catch (Exception ex)
        {
            WriteLog("GetPstopCause" + "-----------------" + ex.Message);
        }
        return "";
    }

    public bool Connectdb()
    {
        try
        {
            // When a workstation number is set and differs from Deviceid, MirroraGec goes back to
            // false, so a changed device connects to ServerName first.
            if (PworkstationNo != "")
            {
                if (Deviceid != PworkstationNo)
                {
                    MirroraGec = false;
                }
                Deviceid = PworkstationNo;
            }

            // The two connection strings differ only in Data Source.
            if (MirroraGec)
            {
                strcon = "Packet Size=4096;" +
                         "Data Source=" + MirrorServer + "; " +
                         "Initial Catalog='" + DatabaseName + "'; " +
                         "User ID='" + Sqluser + "'; " +
                         "Password='" + Sqlpass + "' ;" +
                         "Connect Timeout=15; " +
                         "Application Name=" + AppName + "; " +
                         "Workstation ID=" + Deviceid + "";
            }
            else
            {
                strcon = "Packet Size=4096;" +
                         "Data Source=" + ServerName + "; " +
                         "Initial Catalog='" + DatabaseName + "'; " +
                         "User ID='" + Sqluser + "'; " +
                         "Password='" + Sqlpass + "' ;" +
                         "Connect Timeout=15; " +
                         "Application Name=" + AppName + "; " +
                         "Workstation ID=" + Deviceid + "";
            }

            ConHata = "";
            dbGlobal = new SqlConnection(strcon);
            // Clears the pool for this connection string before opening, so the open makes a fresh
            // physical connection.
            SqlConnection.ClearPool(dbGlobal);

            if (dbGlobal.State != ConnectionState.Open)
            {
                dbGlobal.Open();
            }
            // SetServerPeriodID runs only once the connection is open and only while Cperiodid is
            // 0.
            if (Cperiodid == 0)
            {
                SetServerPeriodID();
            }
            return true;
        }
        catch (SqlException sql)
        {
            if (MirroraGec)
            {
                WriteLog("MirroraGec True,DB AcilamadıSql Exception" + sql.Message.ToString());
            }
            else
            {
                WriteLog("MirroraGec False ,Db Baglantısı Kurulamadı1" + sql.Message.ToString());
            }
            // ConHata holds the message for callers; only SqlException is caught here, so other
            // exceptions reach the caller.
            ConHata = sql.Message.ToString();
            return false;
        }
    }

    /// <summary>
    /// Returns the index of the first row whose vfield text equals vvalue exactly, or -1 when none
    /// does or the table is empty.
    /// </summary>
    public int Locate(DataTable tmpData, string vfield, string vvalue)
    {
        int i = default, r;
        r = -1;
        for (i = 0; i < tmpData.Rows.Count; i++)
        {
            if (tmpData.Rows[i][vfield].ToString() == vvalue)
            {
                r = i;
                break;
            }
        }
        return r;
    }

    /// <summary>
    /// Splits a number of seconds into days (86400), hours, minutes and seconds, leaving out parts
    /// that are zero; an empty string or 0 gives an empty result.
    /// </summary>
    public string GetTarihFormatliSn(string VSn)
    {
        string str;
        int zm, sa, dk, sn;

        str = "";

        if (VSn == "")
        {
            return str;
        }

        // Integer division drops the remainder; for 90061 this gives zm 1 and leaves 3661, which
        // gives sa 1, dk 1 and sn 1.
        zm = StrToInt((StrToInt(VSn.ToString()) / 86400).ToString());

        sa = StrToInt(((StrToInt(VSn.ToString()) - zm * 86400) / 3600).ToString());

        dk = StrToInt(((StrToInt(VSn.ToString()) - zm * 86400 - sa * 3600) / 60).ToString());

        sn = StrToInt(VSn) - zm * 86400 - sa * 3600 - dk * 60;

        if (zm > 0)
        {
            str = zm.ToString() + " zm ";
        }

        // GetLocalizedString(5836) goes before every hour, minute and second part, even when it is
        // the first part written.
        if (sa > 0)
        {
            str = str + GetLocalizedString(5836) + sa.ToString() + " sa ";
        }

        if (dk > 0)
        {
            str = str + GetLocalizedString(5836) + dk.ToString() + " dk ";
        }

        if (sn > 0)
        {
            str = str + GetLocalizedString(5836) + sn.ToString() + " sn ";
        }

        return str;
    }
}
