public partial class GlbLibSrv
{
    /// <summary>
    /// Shared SQL Server connection; GetDataTableForParams reads its State and returns null instead
    /// of querying when it is Closed.
    /// </summary>
    public System.Data.SqlClient.SqlConnection dbGlobal;
    public string SystemDoviz;
    private System.IO.StreamReader readIniFile;
    public System.IO.StreamWriter WriteIniFile;
    public System.IO.StreamWriter WriteIniSay;
    public string ServerName;
    public string ApiKey;
    public string DatabaseName;
    public string Sqluser;
    public string Sqlpass;
    public string ConHata;
    public string tema;
    public string xlspath;
    public int VCashID;
    public int VDepotID;
    public string WeBEvrakTuru;
    public string WeBEvrakTuruHavale;
    public string WeBEvrakTuruKK;
    public string WebSaticiId;
    public string cbindgb;
    public string cbindgb1;
    public string cbindgb2;
    public string cbindgb3;
    public string cbindgb4;
    public string cbindgb5;
    public string anakategori;
    public string Kategori;
    public string AltKategori;
    public string Marka;
    public string fiyat_kdvsiz;
    public string fiyat1_kdvsiz;
    public string fiyat2_kdvsiz;
    public string fiyat3_kdvsiz;
    public string fiyat4_kdvsiz;
    public string fiyat5_kdvsiz;
    public string fiyat_kdvsizsifir;
    public string fiyat_kdvsiz1sifir;
    public string fiyat_kdvsiz2sifir;
    public string fiyat_kdvsiz3sifir;
    public string fiyat_kdvsiz4sifir;
    public string fiyat_kdvsiz5sifir;
    public string WebLink;
    public string WebPassWord;
    public int PWorkCenterId;
    public int PWorkStationId;
    public bool Demo;
    public int NoShiftId;
    private int shift1SearchId;
    private int shift2SearchId;
    private int shift3SearchId;
    private int shift4SearchId;
    private int shift5SearchId;
    public string AppName;
    public bool inOtherForm;
    public string MirrorServer;
    public double ServerSnFarki;
    public bool MirroraGec;
    private System.Data.DataTable shiftTable;
    public int Companyid;
    public int Cperiodid;
    public int VRoot;
    public int RECEIPTYPETUBORG;
    public int RECEIPTYPEULUDAG;
    public int RECEIPTYPETAHSILAT;
    public int RECEIPTYPEIADE;
    public int RECEIPTYPENESTLE;
    private System.DateTime cachedServerTime;
    private bool isWritingLog;
    public string Deviceid;
    public string PworkstationNo;
    public System.DateTime ServerZaman;
    public bool ServerZamanAldi;
    public System.Data.DataTable pstopCauseTable;
    public string ProgramPath;
    /// <summary>
    /// Public scratch table that GetLastEvrakFisNo_ overwrites on each query, so callers holding a
    /// reference to it see it replaced after that method runs.
    /// </summary>
    public System.Data.DataTable dsTemp;
    private bool inTransaction;
    private System.Data.SqlClient.SqlTransaction activeTransaction;
    private RootList rootList;

    /// <summary>
    /// Win32 call that stops a window from redrawing until it is called again with IntPtr.Zero.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
    private static extern bool LockWindowUpdate(System.IntPtr hWnd);

    /// <summary>
    /// The five Vardiya*AraId properties only read and write their matching private shiftNSearchId
    /// field, with no checks.
    /// </summary>
    public int Vardiya1AraId
    {
        get { return shift1SearchId; }
        set { shift1SearchId = value; }
    }

    public int Vardiya2AraId
    {
        get { return shift2SearchId; }
        set { shift2SearchId = value; }
    }

    public int Vardiya3AraId
    {
        get { return shift3SearchId; }
        set { shift3SearchId = value; }
    }

    public int Vardiya4AraId
    {
        get { return shift4SearchId; }
        set { shift4SearchId = value; }
    }

    public int Vardiya5AraId
    {
        get { return shift5SearchId; }
        set { shift5SearchId = value; }
    }

    public bool TabloVarmi(string TableName)
    {
        // Single quotes in the name are doubled before it is placed in the literal. The match is
        // on TABLE_NAME alone, so a table of that name in any schema counts.
        System.Data.DataTable VTempData = GetDataTable(@"SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = '" + (TableName ?? "").Replace("'", "''") + "'");
        try
        {
            if ((KayıtVarmi(VTempData)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        finally
        {
            // The lookup table is disposed whatever the result, including when the check throws.
            if ((VTempData != null))
            {
                VTempData.Dispose();
            }
        }
    }

    public string GetSifre(string PassWord, string Islem)
    {
        string sifre = default(string);
        int i = default(int);
        // An empty password returns at once. A null PassWord is not caught here and fails on the
        // Length read.
        if (PassWord == "")
        {
            return "";
        }
        else
        {
            sifre = "";
            for (i = 0; i <= PassWord.Length - 1; i++)
            {
                // Islem "100" shifts each character code up by 128 and any other value shifts it
                // down, so the two calls undo each other: 'A' (65) becomes char 193, and 193 goes
                // back to 65.
                if (Islem == "100")
                {
                    sifre = sifre + (char)(PassWord[i] + 128);
                }
                else
                {
                    sifre = sifre + (char)(PassWord[i] - 128);
                }
            }
            return sifre;
        }
    }

    public object GetPropertyValue(object src, string propName)
    {
        try
        {
            // Any failure returns null instead of throwing: a null src, a property that does not
            // exist (GetProperty returns null), or a getter that throws.
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }
        catch
        {
            return null;
        }
    }

    public string CompPeriodWhere()
    {
        // Builds on CompanyWhere and appends the current period, so the result can follow another
        // WHERE condition joined with AND.
        return CompanyWhere() + " AND PERIODID = " + Cperiodid;
    }

    public bool KayıtVarmi(System.Data.DataTable VData)
    {
        if (VData == null)
        {
            return false;
        }
        return VData.Rows.Count > 0;
    }

    public System.Data.DataTable GetDataTableForParams(string sqlCommand, System.Collections.ArrayList SqlParams)
    {
        System.Data.DataSet VDataSet = new System.Data.DataSet();
        try
        {
            System.Data.SqlClient.SqlDataAdapter VDataAdapter = new System.Data.SqlClient.SqlDataAdapter();
            try
            {
                // CreateCommand builds the command from the SQL text and the optional parameter
                // list; ComboDoldur passes null for the list.
                System.Data.SqlClient.SqlCommand selectCommand = CreateCommand(sqlCommand, SqlParams);
                try
                {
                    VDataAdapter.SelectCommand = selectCommand;
                    if ((dbGlobal.State != System.Data.ConnectionState.Closed))
                    {
                        // Only the first result set is returned. Any later SELECTs in the batch
                        // are filled but not handed back.
                        VDataAdapter.Fill(VDataSet);
                        return VDataSet.Tables[0];
                    }
                    return null;
                }
                catch (System.Data.SqlClient.SqlException sqlex)
                {
                    WriteLog("GLBLIB-84:" + sqlCommand + ":-->" + sqlex.Message);
                    return null;
                }
                catch (System.InvalidOperationException ex)
                {
                    WriteLog("GLBLIB-87:" + sqlCommand + ":-->" + ex.Message);
                    return null;
                }
                catch (System.Exception ex)
                {
                    WriteLog("GLBLIB-924:" + sqlCommand + ":-->" + ex.Message);
                    return null;
                }
                finally
                {
                    if ((selectCommand != null))
                    {
                        selectCommand.Dispose();
                    }
                }
            }
            finally
            {
                if ((VDataAdapter != null))
                {
                    VDataAdapter.Dispose();
                }
            }
        }
        finally
        {
            if ((VDataSet != null))
            {
                VDataSet.Dispose();
            }
        }
    }

    public void AddColumn(string TableName, string ColumnName, string ColumnType)
    {
        // COL_LENGTH returns NULL when the column is missing, so running this more than once adds
        // the column only the first time.
        string vSql = "IF COL_LENGTH('" + TableName + "', '" + ColumnName + "') IS NULL ALTER TABLE " + TableName + " ADD " + ColumnName + " " + ColumnType + " NOT NULL";
        RunCommand(vSql, null);
    }

    public void ComboDoldur(System.Windows.Forms.ComboBox cb, string SQL)
    {
        System.Data.DataTable dsData = GetDataTableForParams(SQL, null);
        if (KayıtVarmi(dsData))
        {
            // Value comes from the first column and display text from the second, so the query
            // must return at least two columns. With no rows or a failed query, the combo is left
            // as it was.
            cb.DataSource = dsData;
            cb.DisplayMember = dsData.Columns[1].ColumnName;
            cb.ValueMember = dsData.Columns[0].ColumnName;
        }
    }

    public string GetLastEvrakFisNo_(int Root, int VReceiptType)
    {
        string result = "";
        string harfler = "";
        string rakamlar = "";
        bool maxNoAlindi = false;
        int i = default(int);
        int maxnumber = default(int);
        // Reads the stored number for this company and receipt type first. The period-wide
        // MAX(FINREPORTID) fallback below runs only when that value is empty.
        dsTemp = GetDataTable(@"SELECT FISNO FROM EVFINREPORTS WHERE " + CompanyWhere() + " AND TYPE = " + VReceiptType);
        if (dsTemp != null && (dsTemp.Rows.Count > 0))
        {
            result = dsTemp.Rows[0]["FISNO"].ToString();
        }
        if (result == "")
        {
            dsTemp = GetDataTable(@"SELECT MAX(FINREPORTID) AS FINREPORTID FROM EVFINREPORTS WHERE " + CompPeriodWhere() + " AND ROOT = '" + Root + "'");
            // An aggregate query returns one row even when no rows match, so this path usually
            // sets maxNoAlindi. A NULL MAX turns into an empty string through ToString.
            if (dsTemp.Rows.Count > 0)
            {
                result = dsTemp.Rows[0]["FINREPORTID"].ToString();
                maxNoAlindi = true;
            }
        }
        i = 0;
        // All non-digits collect into the prefix and all digits into the number, whatever their
        // position: "AB0099" gives harfler "AB" and rakamlar "0099".
        while (i < result.Length)
        {
            string karakter = result.Substring(i, 1);
            if (karakter == "0" || karakter == "1" || karakter == "2" || karakter == "3" || karakter == "4" || karakter == "5" || karakter == "6" || karakter == "7" || karakter == "8" || karakter == "9")
            {
                rakamlar = rakamlar + karakter;
            }
            else
            {
                harfler = harfler + karakter;
            }
            i += 1;
        }
        // Increments and left-pads with zeros to the old digit count to keep the width. With
        // "0099" read as 99, this gives "100", then "0100", and the result is "AB0100". A number
        // that grows past the width keeps its extra digits.
        maxnumber = StrToInt(rakamlar) + 1;
        result = maxnumber.ToString();
        while (result.Length < rakamlar.Length)
        {
            result = "0" + result;
        }
        result = harfler + result;
        // The new number is written back to the same rows it came from: by company, period and
        // root on the fallback path, or by company and type otherwise.
        if (maxNoAlindi)
        {
            RunCommand(@"UPDATE EVFINREPORTS SET FISNO = '" + result.Replace("'", "''") + "' WHERE " + CompPeriodWhere() + " AND ROOT = '" + Root + "'", null);
        }
        else
        {
            RunCommand(@"UPDATE EVFINREPORTS SET FISNO = '" + result.Replace("'", "''") + "' WHERE " + CompanyWhere() + " AND TYPE = " + VReceiptType, null);
        }
        return result;
    }

    public bool FieldToBoolean(object dt)
    {
        bool functionReturnValue = default(bool);
        try
        {
            // A null argument throws on ToString and is caught as false. Only the exact string "T"
            // gives true, so "t", "True" or "1" are all false.
            if ((dt.ToString() == ""))
            {
                functionReturnValue = false;
            }
            else
            {
                functionReturnValue = (dt.ToString() == "T");
            }
        }
        catch
        {
            functionReturnValue = false;
        }
        return functionReturnValue;
    }
}
