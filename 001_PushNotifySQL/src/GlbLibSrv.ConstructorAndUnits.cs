using Newtonsoft.Json;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public partial class GlbLibSrv
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetHexValue(string S, int Baslangic, int AlanBoyu, int HexNumber)
	{
		string p = S.Substring(Baslangic - 1, AlanBoyu);
		string result = "";
		for (int i = 0; i < AlanBoyu; i++)
		{
			if (i > p.Length)
			{
				continue;
			}
			result += ((char)(System.Text.Encoding.ASCII.GetBytes(p)[i] - HexNumber)).ToString();
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public double StokBirimCevir(int StockId, int Birim, double Quantity)
	{
		double num = 0.0;
		string p = LookupString(15478) + this.Companyid.ToString() + LookupString(6768) + StockId.ToString() + LookupString(15586);
		DataTable dataTable = GetDataTable(p);
		for (int i = 0; i < dataTable.Rows.Count; i++)
		{
			if (i + 1 != Birim - 1)
			{
				continue;
			}
			double value = StrToFloat(dataTable.Rows[i][LookupString(15622)].ToString());
			double num2 = StrToFloat(dataTable.Rows[i][LookupString(15642)].ToString());
			if (num2 > 0.0)
			{
				num = Quantity * value / num2;
			}
		}
		return num;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void KarsilikliAlanYaz(DataTable SrcDt, DataTable DestDt, DataRow Source, DataRow Dest)
	{
		for (int i = 0; i < DestDt.Columns.Count; i++)
		{
			string text = DestDt.Columns[i].ColumnName;
			string typeName = DestDt.Columns[i].DataType.Name;
			if (typeName == LookupString(13504))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13518))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13532))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13546))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13556))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13570))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13584))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13600))
			{
				Dest[text] = 0;
			}
			if (typeName == LookupString(13618))
			{
				Dest[text] = "";
			}
		}
		for (int j = 0; j < SrcDt.Columns.Count; j++)
		{
			string text3 = SrcDt.Columns[j].ColumnName;
			for (int k = 0; k < DestDt.Columns.Count; k++)
			{
				if (DestDt.Columns[k].ColumnName == text3)
				{
					Dest[text3] = Source[text3];
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public GlbLibSrv()
	{
		this.AppName = LookupString(15668);
		this.SystemDoviz = LookupString(15660);
		this.cachedServerTime = DateTime.Now;
		this.MirrorServer = "";
		this.Deviceid = LookupString(1036);
		this.PworkstationNo = "";
		this.ServerZaman = DateTime.Now;
		this.ProgramPath = "";
		this.rootList = new GlbLibSrv.RootList();
	}
}
