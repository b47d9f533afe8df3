using Microsoft.Win32;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public partial class GlbLibSrv
{

    [DllImport("user32.dll")]
    static extern bool LockWindowUpdate(IntPtr hWndLock);
    public SqlConnection dbGlobal;
    // Genel SQL Bağlantısı
    public string SystemDoviz;
    private StreamReader iniReader;
    public StreamWriter WriteIniFile = null;
    public StreamWriter WriteIniSay = null;
    // Genel Sayaç Dosyası
    public string ServerName;
    // Bağlanacağı Server
    public string DatabaseName;
    // Bağlanacağı Veri Tabanı
    public string Sqluser;
    // SQL Kullanıcı 
    public string Sqlpass;
    // SQL Şifre
    public string ConHata;
    // Bağlantı Hatası
    public string ApiKey;
    public string tema;
    public string xlspath;
    public int VCashID;
    // Kasa Id
    public int VDepotID;
    // Depo Id  
    public string WeBEvrakTuru = "Satin_Alma_Irsaliye";
    public string WeBEvrakTuruHavale = "Satin_Alma_HVL";
    public string WeBEvrakTuruKK = "Satin_Alma_KK";
    public string WebSaticiId;
    public string cbindgb;
    public string cbindgb1;
    public string cbindgb2;
    public string cbindgb3;
    public string cbindgb4;
    public string cbindgb5;
    public string strcon;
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
    public bool Demo = false;
    public int NoShiftId = -999999999;
    private int shift1SearchId = 0;

    public int Vardiya1AraId
    {
        get { return shift1SearchId; }
        set { shift1SearchId = value; }
    }

    private int shift2SearchId = 0;

    public int Vardiya2AraId
    {
        get { return shift2SearchId; }
        set { shift2SearchId = value; }
    }

    private int shift3SearchId = 0;

    public int Vardiya3AraId
    {
        get { return shift3SearchId; }
        set { shift3SearchId = value; }
    }

    private int shift4SearchId = 0;

    public int Vardiya4AraId
    {
        get { return shift4SearchId; }
        set { shift4SearchId = value; }
    }

    private int shift5SearchId = 0;

    public int Vardiya5AraId
    {
        get { return shift5SearchId; }
        set { shift5SearchId = value; }
    }

    public string GetSifre(string PassWord, string Islem)
    {
        string Sif = "";
        if (PassWord == "")
        {
            return "";
        }
        for (int SifrePos = 0, loopTo = PassWord.Length - 1; SifrePos <= loopTo; SifrePos++)
        {
            if (Islem == "T")
            {
                Sif += ((char)(PassWord[SifrePos] + 128)).ToString();
            }
            else
            {
                Sif += ((char)(PassWord[SifrePos] - 128)).ToString();
            }
        }

        return Sif;
    }

    public string AppName;
    public bool inOtherForm = false;
    public string MirrorServer = "";
    public double ServerSnFarki = 0;
    public bool MirroraGec;

    public object GetPropertyValue(object src, string propName)
    {
        try
        {
            return src.GetType().GetProperty(propName).GetValue(src, null);
        }
        catch (Exception ex)
        {
            return null;
        }
        // if you want to suppress exceptions
    }
    // Kontroller
    public string CompPeriodWhere()
    {
        return CompanyWhere() + " and CPERIODID = " + Cperiodid;
    }

    public bool KayıtVarmi(DataTable VData)
    {
        if (VData is null)
        {
            return false;
        }
        else
        {
            return VData.Rows.Count > 0;
        }
    }

    private DataTable shiftTable;
    // **************************************** ANA SQL İŞLEMLERİ *******************
    public DataTable GetDataTableForParams(string sqlCommand, ArrayList SqlParams)
    {
        using (DataSet ds = new DataSet())
        using (SqlDataAdapter dA = new SqlDataAdapter())
        using (SqlCommand sqlComm = CreateCommand(sqlCommand, SqlParams))
        {
            try
            {
                dA.SelectCommand = sqlComm;
                if (dbGlobal.State != ConnectionState.Closed)
                {
                    dA.Fill(ds);
                    return (ds.Tables[0]);
                }
                else
                {
                    return null;
                }
            }
            catch (SqlException ex)
            {
                WriteLog("GetDataTable" + sqlCommand + "PARAMETRE Hatası" + ex.Message);
                return null;
            }
            catch (InvalidOperationException ex)
            {
                WriteLog("GetDataTable" + sqlCommand + "PARAMETRE Hatası" + ex.Message);
                return null;
            }
            catch (Exception ex)
            {
                WriteLog("GetDataTable" + sqlCommand + "PARAMETRE Hatası" + ex.Message);
                return null;
            }
        }
    }

    public int Companyid;
    public int Cperiodid;
    public int VRoot;
    public int RECEIPTYPETUBORG;
    public int RECEIPTYPEULUDAG;
    public int RECEIPTYPETAHSILAT;
    public int RECEIPTYPEIADE;
    public int RECEIPTYPENESTLE;

    public string GetLastEvrakFisNo_(int Root, int VReceiptType)
    {
        string karakter = "";
        string refNbr = "";
        string refPrefix = "";
        string refDigits = "";
        bool foundByRoot = false;
        int counter;
        int yeniNo;
        dsTemp = GetDataTable("SELECT RECEIPTID,REFNBR FROM RECEIPT WITH (NOLOCK) WHERE " + CompanyWhere() + " and RECEIPTTYPE=" + VReceiptType);
        if (dsTemp != null && dsTemp.Rows.Count > 0)
        {
            refNbr = dsTemp.Rows[0]["REFNBR"].ToString();
        }

        if (refNbr == "")
        {
            dsTemp = GetDataTable("SELECT RECEIPTID,REFNBR FROM RECEIPT WITH (NOLOCK) WHERE " + CompPeriodWhere() + " and Root=" + Root + " ORDER BY RECEIPTID DESC");
            if (dsTemp != null && dsTemp.Rows.Count > 0)
            {
                refNbr = dsTemp.Rows[0]["REFNBR"].ToString();
                foundByRoot = true;
            }
        }

        // Rakamlar numara kısmına, diğer karakterler ön eke ayrılır
        for (counter = 0; counter < refNbr.Length; counter++)
        {
            karakter = refNbr.Substring(counter, 1);
            if ((karakter == "0") | (karakter == "1") | (karakter == "2") | (karakter == "3") | (karakter == "4") | (karakter == "5") | (karakter == "6") | (karakter == "7") | (karakter == "8") | (karakter == "9"))
            {
                refDigits += karakter;
            }
            else
            {
                refPrefix += karakter;
            }
        }

        refNbr = refDigits;
        yeniNo = StrToInt(refNbr) + 1;
        refNbr = yeniNo.ToString();
        while (refNbr.Length < refDigits.Length)
        {
            refNbr = "0" + refNbr;
        }

        refNbr = refPrefix + refNbr;
        if (foundByRoot)
        {
            RunCommand("UPDATE RECEIPT SET REFNBR='" + refNbr.Replace("'", "''") + "' WHERE " + CompPeriodWhere() + " and Root=" + Root + " and RECEIPTID=" + dsTemp.Rows[0]["RECEIPTID"], null);
        }
        else
        {
            RunCommand("UPDATE RECEIPT SET REFNBR='" + refNbr.Replace("'", "''") + "' WHERE " + CompanyWhere() + " and RECEIPTTYPE=" + VReceiptType, null);
        }

        return refNbr;
    }

    // **************************************  BOOLEAN DÖNÜŞÜ
    public bool FieldToBoolean(object dt)
    {
        bool result;
        try
        {
            if (dt.ToString() == "")
            {
                result = false;
            }
            else
            {
                result = dt.ToString().ToLower() == "true";
            }
        }
        catch
        {
            result = false;
        }

        return result;
    }

    private DateTime savedDateTime;
    private bool isWritingLog;
    public string Deviceid;
    public string PworkstationNo;
    public DateTime ServerZaman;
    public bool ServerZamanAldi;
    public DataTable pstopCauseTable;
    public string ProgramPath;
    public DataTable dsTemp;
    private bool inTransaction;
    private SqlTransaction activeTransaction;
    private RootList rootList;
}
