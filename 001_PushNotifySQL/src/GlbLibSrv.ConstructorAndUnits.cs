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
		string p = (string)StringResources.AkHK2nKgUT(15478) + this.Companyid.ToString() + (string)StringResources.AkHK2nKgUT(6768) + StockId.ToString() + (string)StringResources.AkHK2nKgUT(15586);
		DataTable dataTable = GetDataTable(p);
		for (int i = 0; i < dataTable.Rows.Count; i++)
		{
			if (i + 1 != Birim - 1)
			{
				continue;
			}
			double value = StrToFloat(dataTable.Rows[i][(string)StringResources.AkHK2nKgUT(15622)].ToString());
			double num2 = StrToFloat(dataTable.Rows[i][(string)StringResources.AkHK2nKgUT(15642)].ToString());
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
			if (typeName == (string)StringResources.AkHK2nKgUT(13504))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13518))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13532))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13546))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13556))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13570))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13584))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13600))
			{
				Dest[text] = 0;
			}
			if (typeName == (string)StringResources.AkHK2nKgUT(13618))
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
		this.AppName = (string)StringResources.AkHK2nKgUT(15668);
		this.SystemDoviz = (string)StringResources.AkHK2nKgUT(15660);
		this.cachedServerTime = DateTime.Now;
		this.MirrorServer = "";
		this.Deviceid = (string)StringResources.AkHK2nKgUT(1036);
		this.PworkstationNo = "";
		this.ServerZaman = DateTime.Now;
		this.ProgramPath = "";
		this.rootList = new GlbLibSrv.RootList();
	}
}
