/*
 * Adds helper members to a partial class: decoding a substring by shifting each character's code
 * down, converting a stock quantity by a unit's ratio read from a database query, copying matching
 * columns between data rows, and setting defaults in the constructor. The conversion relies on the
 * instance's Companyid and the shared GetDataTable, StrToFloat and LookupString helpers.
 */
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
		// Baslangic is 1-based; the call throws if the range runs past the end of S.
		string p = S.Substring(Baslangic - 1, AlanBoyu);
		string result = "";
		for (int i = 0; i < AlanBoyu; i++)
		{
			if (i > p.Length)
			{
				continue;
			}
			// Each character's ASCII code is reduced by HexNumber, so 'D' (68) with HexNumber 3
			// gives 'A' (65).
			result += ((char)(System.Text.Encoding.ASCII.GetBytes(p)[i] - HexNumber)).ToString();
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public double StokBirimCevir(int StockId, int Birim, double Quantity)
	{
		double result = 0.0;
		string sql = LookupString(15478) + this.Companyid.ToString() + LookupString(6768) + StockId.ToString() + LookupString(15586);
		DataTable dataTable = GetDataTable(sql);
		for (int i = 0; i < dataTable.Rows.Count; i++)
		{
			// Only the row at index Birim - 2 is used, so Birim 3 picks the second row; any other
			// Birim leaves the result at 0.
			if (i + 1 != Birim - 1)
			{
				continue;
			}
			double dividend = StrToFloat(dataTable.Rows[i][LookupString(15622)].ToString());
			double divisor = StrToFloat(dataTable.Rows[i][LookupString(15642)].ToString());
			if (divisor > 0.0)
			{
				// For example, Quantity 10 with ratio 12 over 1 gives 120; a divisor of 0 or less
				// leaves the result at 0.
				result = Quantity * dividend / divisor;
			}
		}
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void KarsilikliAlanYaz(DataTable SrcDt, DataTable DestDt, DataRow Source, DataRow Dest)
	{
		// Destination columns are reset by type first, so columns with no source counterpart don't
		// keep stale values.
		for (int i = 0; i < DestDt.Columns.Count; i++)
		{
			string columnName = DestDt.Columns[i].ColumnName;
			string typeName = DestDt.Columns[i].DataType.Name;
			if (typeName == LookupString(13504))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13518))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13532))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13546))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13556))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13570))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13584))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13600))
			{
				Dest[columnName] = 0;
			}
			if (typeName == LookupString(13618))
			{
				Dest[columnName] = "";
			}
		}
		// Only columns with the same name in both tables are copied; these overwrite the resets.
		for (int j = 0; j < SrcDt.Columns.Count; j++)
		{
			string srcColumnName = SrcDt.Columns[j].ColumnName;
			for (int k = 0; k < DestDt.Columns.Count; k++)
			{
				if (DestDt.Columns[k].ColumnName == srcColumnName)
				{
					Dest[srcColumnName] = Source[srcColumnName];
				}
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public GlbLibSrv()
	{
		this.AppName = LookupString(15668);
		this.SystemDoviz = LookupString(15660);
		// Both time fields start from the local clock when the object is created.
		this.cachedServerTime = DateTime.Now;
		this.MirrorServer = "";
		this.Deviceid = LookupString(1036);
		this.PworkstationNo = "";
		this.ServerZaman = DateTime.Now;
		this.ProgramPath = "";
		this.rootList = new GlbLibSrv.RootList();
	}
}
