using System;
using System.Data;
using System.Data.SqlClient;

public partial class GlbLibSrv
{
    public void KarsilikliAlanYaz(DataTable SrcDt, DataTable DestDt, DataRow Source, DataRow Dest)
    {
        for (int j = 0; j <= DestDt.Columns.Count - 1; j++)
        {
            string destalanadi = DestDt.Columns[j].ColumnName;
            string tipadi = DestDt.Columns[j].DataType.Name;

            if (tipadi == (string)GetLocalizedString(13304))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13318))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13332))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13346))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13356))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13370))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13384))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13400))
            {
                Dest[destalanadi] = 0;
            }

            if (tipadi == (string)GetLocalizedString(13418))
            {
                Dest[destalanadi] = "";
            }
        }

        for (int i = 0; i <= SrcDt.Columns.Count - 1; i++)
        {
            string srcalanadi = SrcDt.Columns[i].ColumnName;
            for (int j = 0; j <= DestDt.Columns.Count - 1; j++)
            {
                string destalanadi = DestDt.Columns[j].ColumnName;
                if (destalanadi == srcalanadi)
                {
                    Dest[srcalanadi] = Source[srcalanadi];
                }
            }
        }
    }

    public GlbLibSrv()
    {
        this.rootList = new RootList();
        AppName = "OverAll..";
        PworkstationNo = "";
        Deviceid = "DeviceID";
        this.MirrorServer = "";
        this.ProgramPath = "";
        this.SystemDoviz = "";
        this.ServerZaman = DateTime.Now;
        this.savedDateTime = DateTime.Now;
    }

    internal static string GetLocalizedString(int o)
    {
        return Lookup.IndexLookup.GetString(o);
    }

    // Tablo adlarının önüne gelen şema sahibi.
    public static string GetDbOwner()
    {
        return "dbo.";
    }

    public void DisconnectDB(SqlConnection connection)
    {
        connection.Close();
    }
}
