/*
 * Looks up a stop-cause name, opens the shared SQL connection and works out the current shift from
 * the VARDIYA table by comparing the current time with each row's start and end times. Connectdb
 * picks the main or mirror server and replaces the shared dbGlobal connection. GetVardiyaRef fills
 * the shiftTable field, which VardiyaDegisimZamanimi and GetYeniVardiya reuse; they call
 * GetVardiyaRef first while it is still null. Smaller helpers turn a DataTable's first row into
 * parameters, fetch an id column, find a row index and format a count of seconds as day, hour,
 * minute and second text.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

public partial class GlbLibSrv
    {

    /// <summary>
    /// These lookup texts are read through LookupString on every access; the overnight shift
    /// branches use them to build and parse DateTime strings.
    /// </summary>
    private string ShiftDatePrefix
    {
        get { return LookupString(5220); }
    }

    private string ShiftDayLimit
    {
        get { return LookupString(5246); }
    }

    private string DurationSeparator
    {
        get { return LookupString(496); }
    }

    private string SecondSuffix
    {
        get { return LookupString(6204); }
    }

    //Makine Durma Nedeninin adını getirir
    public string GetPSTOPCAUSENAME(string PSTOPCAUSENO)
    {
        try
        {
            // The value has its single quotes doubled and null becomes an empty string. The result
            // overwrites the pstopCauseTable field, and an empty string is returned when no row
            // matches or the query fails.
            pstopCauseTable = GetDataTable("Select * From PSTOPCAUSE Where CompanyID=" + Companyid + " and PSTOPCAUSENO = '" + (PSTOPCAUSENO ?? "").Replace("'", "''") + "'");


            if (pstopCauseTable.Rows.Count > 0)
                return pstopCauseTable.Rows[0]["PSTOPCAUSENAME"].ToString();
            else
                return "";
        }

        catch (SqlException ex)
        {
            WriteLog("GetPSTOPCAUSENAME  Hatasý: " + ex.Message);
        }
        catch (Exception ex)
        {
            WriteLog("GetPSTOPCAUSENAME  Hatasý: " + ex.Message);
        }
        return "";
    }
    //Veritabanı'na Bağlantıyı açar
    public bool Connectdb()
    {
        string ConStrLocal;
        try
        {
            // A new workstation number clears MirroraGec, so the next connection goes to
            // ServerName rather than MirrorServer.
            if (PworkstationNo != "")
            {
                if (Deviceid != PworkstationNo)
                    MirroraGec = false;

                Deviceid = PworkstationNo;
            }

            if (MirroraGec == false)
                ConStrLocal = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Application Name={4};Pooling=true;WorkStation ID={5}", ServerName, DatabaseName, Sqluser, Sqlpass, AppName, Deviceid);
            else
                ConStrLocal = string.Format("Data Source={0};Initial Catalog={1};User Id={2};Password={3};Application Name={4};Pooling=true;WorkStation ID={5}", MirrorServer, DatabaseName, Sqluser, Sqlpass, AppName, Deviceid);

            // ConHata is cleared here and set to the SQL error message on failure, so callers can
            // read why the last attempt returned false.
            ConHata = "";
            // The previous shared connection is closed before it is replaced, so only one dbGlobal
            // connection is held open.
            if (dbGlobal != null)
                dbGlobal.Close();
            dbGlobal = new SqlConnection(ConStrLocal);

            if (dbGlobal.State != ConnectionState.Open)
                dbGlobal.Open(); //Connection Open

            // The period id is fetched only while Cperiodid is still 0, so reconnects keep the
            // period already set.
            if (Cperiodid == 0)
                SetServerPeriodID();

            return true;

        }
        catch (SqlException ex1)
        {
            // Only SqlException is caught here; any other exception leaves the method to the
            // caller.
            if (MirroraGec)
                WriteLog("Connectdb Mirror Bað: " + ex1.Message);
            else
                WriteLog("Connectdb Bað: " + ex1.Message);

            ConHata = ex1.Message;
            return false;
        }
    }

        //Vardiya Referans Numarasını Getirir
        public int GetVardiyaRef(string vardiya,string PLineId)
        {
        try
        { 
          // Every shift for the company is loaded in ORDERINDEX order and cached in shiftTable.
          // The two shift-time methods below scan this cache.
          string VardiyaSQl =  "SELECT * from VARDIYA (NOLOCK) WHERE COMPANYID = "+ Companyid + " ORDER BY ORDERINDEX ";

            shiftTable = GetDataTable(VardiyaSQl);

            for (int i = 0; i < shiftTable.Rows.Count; i++)
            {
                // The first row whose VARDIYAREFNO equals the given shift supplies the result.
                // With no match or on error the method returns 0, so the other methods can call it
                // with an empty string just to load the table.
                if (vardiya == shiftTable.Rows[i]["VARDIYAREFNO"].ToString())

                    return StrToInt(shiftTable.Rows[i]["ORDERINDEX"].ToString());

            }

            return 0;
        }
        catch (Exception ex)
        {
            WriteLog("GetVardiyaRef HATASI: " + ex.Message);
            return 0;
        }
    }

        public bool VardiyaDegisimZamanimi(string vardiya)
    {

        try
        {
            if (shiftTable == null)
            {
                GetVardiyaRef("", "");
            }

            // Rows are checked in ORDERINDEX order and the first row whose time window holds the
            // current time decides the result. The method returns true when that shift differs
            // from the one passed in.
            for (int i = 0; i < shiftTable.Rows.Count; i++)
            {
                DateTime zamanBasla = DateTime.Parse(shiftTable.Rows[i]["STARTTIME"].ToString());
                DateTime zamanBitis = DateTime.Parse(shiftTable.Rows[i]["ENDTIME"].ToString());

                // A start time earlier than the end time means a same-day shift, and both bounds
                // are inclusive. For example, with 08:00 to 16:00, a current time of 12:00 matches
                // and 16:00 still matches.
                if (zamanBasla.TimeOfDay < zamanBitis.TimeOfDay)
                {
                    if ((GetDateTime().TimeOfDay >= zamanBasla.TimeOfDay) && (GetDateTime().TimeOfDay <= zamanBitis.TimeOfDay))
                    {
                        return (vardiya != shiftTable.Rows[i]["VARDIYAREFNO"].ToString());
                    }
                }
                else
                {
                    // An overnight shift is tested as two windows of full DateTime values: from
                    // the start to ShiftDayLimit, and from midnight of ShiftDayLimit's date to the
                    // end. The current time of day is put into DateTime form with ShiftDatePrefix
                    // so it can be compared with both.
                    DateTime zamanSimdi = DateTime.Parse(ShiftDatePrefix + GetDateTime().TimeOfDay.ToString());
                    DateTime zamanGunSonu = DateTime.Parse(ShiftDayLimit);

                    if ((zamanSimdi >= zamanBasla) && (zamanSimdi <= zamanGunSonu))
                    {
                        return (vardiya != shiftTable.Rows[i]["VARDIYAREFNO"].ToString());
                    }

                    if ((zamanSimdi >= zamanGunSonu.Date) && (zamanSimdi <= zamanBitis))
                    {
                        return (vardiya != shiftTable.Rows[i]["VARDIYAREFNO"].ToString());
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any parse or lookup error is logged and treated as no change.
            WriteLog("VardiyaDegisimZamanimi HATASI: " + ex.Message);
            return false;
        }


        return false;

    }

        //Yeni Vardiyayı Getirir
        public string GetYeniVardiya(string vardiya, string PlineId)
        {
            // The matching rules are the same as in VardiyaDegisimZamanimi, but the method returns
            // the matching row's VARDIYAREFNO, or an empty string when no window matches or an
            // error occurs.
            try
            {
                if (shiftTable == null)
                {
                    GetVardiyaRef("", "");
                }

                for (int i = 0; i < shiftTable.Rows.Count; i++)
                {
                    DateTime zamanBasla = DateTime.Parse(shiftTable.Rows[i]["STARTTIME"].ToString());
                    DateTime zamanBitis = DateTime.Parse(shiftTable.Rows[i]["ENDTIME"].ToString());

                    if (zamanBasla.TimeOfDay < zamanBitis.TimeOfDay)
                    {
                        if ((GetDateTime().TimeOfDay >= zamanBasla.TimeOfDay) && (GetDateTime().TimeOfDay <= zamanBitis.TimeOfDay))
                        {
                            return shiftTable.Rows[i]["VARDIYAREFNO"].ToString();
                        }
                    }
                    else
                    {
                        DateTime zamanSimdi = DateTime.Parse(ShiftDatePrefix + GetDateTime().TimeOfDay.ToString());
                        DateTime zamanGunSonu = DateTime.Parse(ShiftDayLimit);

                        if ((zamanSimdi >= zamanBasla) && (zamanSimdi <= zamanGunSonu))
                        {
                            return shiftTable.Rows[i]["VARDIYAREFNO"].ToString();
                        }

                        if ((zamanSimdi >= zamanGunSonu.Date) && (zamanSimdi <= zamanBitis))
                        {
                            return shiftTable.Rows[i]["VARDIYAREFNO"].ToString();
                        }
                    }
                }

                return "";
            }

            catch (Exception ex)
            {
                WriteLog("GetYeniVardiya HATASI: " + ex.Message);
                return "";
            }
        }

        public System.Collections.ArrayList DataTableToArrayList(DataTable SendData, string TblName)
        {
            // The table must have at least one row, because each column's value is read from row 0
            // only; with no rows the indexer throws.
            System.Collections.ArrayList inParams = new System.Collections.ArrayList();

            for (int indcol = 0; indcol <= SendData.Columns.Count - 1; indcol++)
            {
                AddParams(inParams, SendData.Columns[indcol].ColumnName.ToString(), SendData.Rows[0][indcol]);
            }

            return inParams;

        }

        //Tablonun Kendi ID'sini Getirir
        public int GetTblId(string tblname, string SendField, string SendFieldValue, string ResultField)
    {
        DataTable dtResult;

        // Only the lookup value has its quotes doubled, while table and column names are placed
        // into the text as given. The first row's ResultField is converted through StrToInt, and 0
        // is returned when no row is found.
        dtResult = GetDataTable("select " + ResultField + " from " + tblname + " (nolock) Where CompanyId = " + Companyid + " and " + SendField + "='" + (SendFieldValue ?? "").Replace("'", "''") + "'");

        if (dtResult.Rows.Count > 0)
        {
            return StrToInt(dtResult.Rows[0][ResultField].ToString());
        }
        return 0;
    }

    public int Locate(DataTable tmpData, string vfield, string vvalue)
    {
        int sonuc = -1;

        // The scan compares each row's field as a string with the value and returns the first
        // matching index, or -1 when none matches.
        for (int i = 0; i < tmpData.Rows.Count; i++)
        {
            if (tmpData.Rows[i][vfield].ToString() == vvalue)
            {
                sonuc = i;
                break;
            }
        }

        return sonuc;
    }

    public string GetTarihFormatliSn(string VSn)
    {
        string gun;
        int GunSn, SdkSn, SstSn, kalanSn;

        gun = "";

        if (VSn == "")
            return gun;

        // Integer division splits the seconds into parts. For example, 90061 gives 1 day, 3661
        // left gives 1 hour, 61 left gives 1 minute, and 1 second remains.
        GunSn = StrToInt((StrToInt(VSn.ToString()) / 86400).ToString());

        SdkSn = StrToInt(((StrToInt(VSn.ToString()) - GunSn * 86400) / 3600).ToString());

        SstSn = StrToInt(((StrToInt(VSn.ToString()) - GunSn * 86400 - SdkSn * 3600) / 60).ToString());

        kalanSn = StrToInt(VSn) - GunSn * 86400 - SdkSn * 3600 - SstSn * 60;

        // Parts equal to zero are left out. DurationSeparator goes before each hour, minute and
        // second part, so the text can begin with the separator when the day count is 0.
        if (GunSn > 0)
        {
            gun = GunSn.ToString() + " D ";
        }

        if (SdkSn > 0)
        {
            gun = gun + DurationSeparator + SdkSn.ToString() + " sa ";
        }

        if (SstSn > 0)
        {
            gun = gun + DurationSeparator + SstSn.ToString() + " d ";
        }

        if (kalanSn > 0)
        {
            gun = gun + DurationSeparator + kalanSn.ToString() + SecondSuffix;
        }

        return gun;

    }
}
