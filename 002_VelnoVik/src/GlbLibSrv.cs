/*
 * Writes cheque and promissory note records and account (cari) movement rows, each as a list of
 * column/value pairs whose column and table names come from GetLocalizedString and that
 * InsertTable then stores. CariHareketOlustur(string, int, int) loads one source row and derives a
 * total, then hands it to the DataRow overload. That overload works out the type, debit, credit,
 * account, next item number and receipt number, and passes the result to InsertAccountTransRecord.
 * The shared dsTemp field is overwritten along this path, so the source row is taken out of it
 * before the next query runs. HafizaTemizle forces a garbage collection.
 */
using System;
using System.Collections;
using System.Data;

public partial class GlbLibSrv
{
	/// <summary>
	/// Çek/senet ana tablo kaydı oluşturur
	/// </summary>
	void InsertChequeRecord(Cheque o)
	{
		// Each AddParams call pairs a column name with a value, and InsertTable turns the whole
		// list into one insert, so a new column needs only another AddParams line here.
		ArrayList items = new ArrayList();
		AddParams(items, (string)GetLocalizedString(1882), Companyid);
		AddParams(items, (string)GetLocalizedString(8868), o.CashId);
		AddParams(items, (string)GetLocalizedString(2524), o.ActId);
		AddParams(items, (string)GetLocalizedString(10012), o.CSId);
		AddParams(items, (string)GetLocalizedString(10024), o.CSNo);
		AddParams(items, (string)GetLocalizedString(1486), o.TransDate);
		AddParams(items, (string)GetLocalizedString(8588), o.RootReceiptNo);
		AddParams(items, (string)GetLocalizedString(8618), o.RootReceiptItemNo);
		AddParams(items, (string)GetLocalizedString(8656), o.Root);
		AddParams(items, (string)GetLocalizedString(8668), o.RootId);
		AddParams(items, (string)GetLocalizedString(934), o.CurrCode);
		AddParams(items, (string)GetLocalizedString(1412), o.CurrExc);
		AddParams(items, (string)GetLocalizedString(8568), o.CurrDate);
		AddParams(items, (string)GetLocalizedString(8760), o.CurrCodeTrans);
		AddParams(items, (string)GetLocalizedString(954), o.Total);
		AddParams(items, (string)GetLocalizedString(1508), o.CurrTotal);
		AddParams(items, (string)GetLocalizedString(1468), o.DueDate);
		AddParams(items, (string)GetLocalizedString(10036), o.DueDay);
		AddParams(items, (string)GetLocalizedString(10052), o.DueopsDate);
		AddParams(items, (string)GetLocalizedString(10076), o.LastPos);
		AddParams(items, (string)GetLocalizedString(10104), o.Selfendorse);
		AddParams(items, (string)GetLocalizedString(10130), o.Revrisk);
		AddParams(items, (string)GetLocalizedString(10148), o.BankName);
		AddParams(items, (string)GetLocalizedString(10168), o.BankCheckno);
		AddParams(items, (string)GetLocalizedString(10196), o.Cstype);
		// The column named by string 4100 gets the constant 2 here. CariHareketOlustur checks the
		// same column name before posting a row.
		AddParams(items, (string)GetLocalizedString(4100), 2);
		InsertTable((string)GetLocalizedString(10212), items);
	}

	/// <summary>
	/// Çek/senet hareket tablosu kaydı oluşturur
	/// </summary>
	void InsertChequeTransRecord(CSTrans o)
	{
		// Fills the movement table with the same identifying and currency fields as
		// InsertChequeRecord, plus ItemNo. The due-date, endorsement and bank fields are left out.
		ArrayList items = new ArrayList();
		AddParams(items, (string)GetLocalizedString(1882), Companyid);
		AddParams(items, (string)GetLocalizedString(8868), o.CashId);
		AddParams(items, (string)GetLocalizedString(2524), o.ActId);
		AddParams(items, (string)GetLocalizedString(10012), o.CSId);
		AddParams(items, (string)GetLocalizedString(1486), o.TransDate);
		AddParams(items, (string)GetLocalizedString(8530), o.ItemNo);
		AddParams(items, (string)GetLocalizedString(8588), o.RootReceiptNo);
		AddParams(items, (string)GetLocalizedString(8618), o.RootReceiptItemNo);
		AddParams(items, (string)GetLocalizedString(8656), o.Root);
		AddParams(items, (string)GetLocalizedString(8668), o.RootId);
		AddParams(items, (string)GetLocalizedString(934), o.CurrCode);
		AddParams(items, (string)GetLocalizedString(1412), o.CurrExc);
		AddParams(items, (string)GetLocalizedString(8568), o.CurrDate);
		AddParams(items, (string)GetLocalizedString(8760), o.CurrCodeTrans);
		AddParams(items, (string)GetLocalizedString(954), o.Total);
		AddParams(items, (string)GetLocalizedString(1508), o.CurrTotal);
		AddParams(items, (string)GetLocalizedString(10076), o.LastPos);
		InsertTable((string)GetLocalizedString(10220), items);

		items.Clear();
		AddParams(items, (string)GetLocalizedString(1882), Companyid);
		AddParams(items, (string)GetLocalizedString(8868), o.CashId);
		AddParams(items, (string)GetLocalizedString(8684), o.Total);
		AddParams(items, (string)GetLocalizedString(8698), 0);
	}

	/// <summary>
	/// Cari / Stok hareketleri oluşturulduktan sonra hareket sonucunu cari hareket 
	/// tablosuna işler
	/// </summary>
	public void CariHareketOlustur(DataRow dr, int VRoot, double Total)
	{
		// Passing 0 as VTransType keeps the transaction type that SetTransTypeDebitCredit picks,
		// because only a positive value overrides it.
		CariHareketOlustur(dr, VRoot, Total, 0);
	}

	public void CariHareketOlustur(DataRow dr, int VRoot, double Total, int VTransType)
	{
		// A row is skipped when its table has the column named by string 4100 and that column's
		// text equals string 712. A table without that column is always posted.
		if (dr.Table.Columns.IndexOf((string)GetLocalizedString(4100)) > -1
			&& dr[(string)GetLocalizedString(4100)].ToString() == (string)GetLocalizedString(712))
		{ return; }

		ActTrans VCHareket = new ActTrans();

		//Hareket İçin Doğru hareket tipi , root , borç alacak belirleniyor
		if (!SetTransTypeDebitCredit(VRoot, (string)GetLocalizedString(7918), ref VCHareket.TransType, ref VCHareket.Debit, ref VCHareket.Credit, Total))
			return;

		if (VTransType > 0) { VCHareket.TransType = VTransType; }

		// When VRoot is 852, the account id comes from a different column of the row than for
		// every other root.
		if (VRoot == 852) { VCHareket.ActId = StrToInt(dr[(string)GetLocalizedString(10238)].ToString()); }
		else { VCHareket.ActId = StrToInt(dr[(string)GetLocalizedString(2524)].ToString()); }

		VCHareket.TransDate = FieldToDateTime(dr[(string)GetLocalizedString(1486)]);

		ArrayList VParams = new ArrayList();
		AddParams(VParams, (string)GetLocalizedString(1882), Companyid);
		AddParams(VParams, (string)GetLocalizedString(8212), Cperiodid);
		AddParams(VParams, (string)GetLocalizedString(2524), VCHareket.ActId);
		AddParams(VParams, (string)GetLocalizedString(1486), VCHareket.TransDate);
		// Looks up existing movements for this company, period, account and date. This overwrites
		// the shared dsTemp, so callers must already hold any row they took from it.
		dsTemp = GetDataTableForParams((string)GetLocalizedString(10254), VParams);

		// The next item number is the value in the first returned row plus one; for example, 4
		// gives 5. If the query returns no rows, Rows[0] throws.
		VCHareket.ItemNo = StrToInt(dsTemp.Rows[0][(string)GetLocalizedString(8530)].ToString()) + 1;
		VCHareket.Description = dr[(string)GetLocalizedString(6850)].ToString();
		VCHareket.EmployeeId = StrToInt(WebSaticiId);
		VCHareket.CurrCode = SystemDoviz;
		VCHareket.CurrDate = GetDate();

		//Kur bilgisi
		VCHareket.CurrExc = 1;

		//Hareketin Depot bilgisi
		VCHareket.DepotId = 0;
		if (dr.Table.Columns.IndexOf((string)GetLocalizedString(10544)) > -1)
		{ VCHareket.DepotId = FieldToInt(dr[(string)GetLocalizedString(10544)]); }

		// Currency amounts copy the local amounts because the code code sets the exchange rate to
		// 1 and the currency to SystemDoviz.
		VCHareket.CurrDebit = VCHareket.Debit;
		VCHareket.CurrCredit = VCHareket.Credit;
		// Root is read from the row, then replaced by VRoot when VRoot is 852, so RootId and Root
		// can come from different sources.
		VCHareket.Root = FieldToInt(dr[(string)GetLocalizedString(8034)]);
		if (VRoot == 852) { VCHareket.Root = VRoot; }
		VCHareket.RootId = FieldToInt(dr[(string)GetLocalizedString(8546)]);
		VCHareket.RootReceiptItemNo = 1;

		// The receipt number falls back in order: the first column that exists, else the second,
		// else the text of the RootId column.
		if (dr.Table.Columns.IndexOf((string)GetLocalizedString(498)) > -1)
		{ VCHareket.RootReceiptNo = dr[(string)GetLocalizedString(498)].ToString(); }
		else if (dr.Table.Columns.IndexOf((string)GetLocalizedString(10562)) > -1)
		{ VCHareket.RootReceiptNo = dr[(string)GetLocalizedString(10562)].ToString(); }
		else
		{ VCHareket.RootReceiptNo = dr[(string)GetLocalizedString(8546)].ToString(); }

		InsertAccountTransRecord(VCHareket);
	}

	/// <summary>
	/// Cari hareketleri oluşturuluyor
	/// </summary>
	void InsertAccountTransRecord(ActTrans tr)
	{
		// Writes one account movement, with both amount pairs and the currency fields, and stamps
		// it with the current time from GetDateTime.
		ArrayList items = new ArrayList();
		AddParams(items, (string)GetLocalizedString(1882), Companyid);
		AddParams(items, (string)GetLocalizedString(8212), Cperiodid);
		AddParams(items, (string)GetLocalizedString(2524), tr.ActId);
		AddParams(items, (string)GetLocalizedString(1486), tr.TransDate);
		AddParams(items, (string)GetLocalizedString(8530), tr.ItemNo);
		AddParams(items, (string)GetLocalizedString(8034), tr.TransType);
		AddParams(items, (string)GetLocalizedString(6850), tr.Description);
		AddParams(items, (string)GetLocalizedString(10586), tr.EmployeeId);
		AddParams(items, (string)GetLocalizedString(8656), tr.Root);
		AddParams(items, (string)GetLocalizedString(8668), tr.RootId);
		AddParams(items, (string)GetLocalizedString(8588), tr.RootReceiptNo);
		AddParams(items, (string)GetLocalizedString(8618), tr.RootReceiptItemNo);
		AddParams(items, (string)GetLocalizedString(8684), tr.Debit);
		AddParams(items, (string)GetLocalizedString(8698), tr.Credit);
		AddParams(items, (string)GetLocalizedString(8714), tr.CurrDebit);
		AddParams(items, (string)GetLocalizedString(8736), tr.CurrCredit);
		AddParams(items, (string)GetLocalizedString(934), tr.CurrCode);
		AddParams(items, (string)GetLocalizedString(1412), tr.CurrExc);
		AddParams(items, (string)GetLocalizedString(8568), tr.CurrDate);
		AddParams(items, (string)GetLocalizedString(4116), GetDateTime());
		InsertTable((string)GetLocalizedString(10610), items);

		items.Clear();
		AddParams(items, (string)GetLocalizedString(1882), Companyid);
		AddParams(items, (string)GetLocalizedString(2524), tr.ActId);
		AddParams(items, (string)GetLocalizedString(8684), tr.Debit);
		AddParams(items, (string)GetLocalizedString(8698), tr.Credit);
	}


	/// <summary>
	/// Tablodaki kaydı okuyup cari hareketlere işler
	/// </summary>
	public void CariHareketOlustur(string VTableName, int VRoot, int VRootId)
	{
		double Total;
		DataRow dr;
		if (VRoot == 852)
		{
			// The query is built by string concatenation of the table name, CompanyWhere() and
			// VRootId. For 852 the VRoot filter fragment is left out.
			dsTemp = GetDataTable((string)GetLocalizedString(8070) + VTableName + (string)GetLocalizedString(7710) + CompanyWhere() + (string)GetLocalizedString(8140) + VRootId.ToString());
		}
		else
		{
			// For any other root, the query also filters by the VRoot value before the VRootId
			// filter.
			dsTemp = GetDataTable((string)GetLocalizedString(8070) + VTableName + (string)GetLocalizedString(7710) + CompanyWhere() + (string)GetLocalizedString(8102) + VRoot.ToString() + (string)GetLocalizedString(8140) + VRootId.ToString());
		}

		// If the query finds no record, the method returns without posting anything.
		if (!KayıtVarmi(dsTemp)) { return; }

		// Only the first matching row is used. Keeping it in dr lets it survive the later
		// reassignment of dsTemp inside the DataRow overload.
		dr = dsTemp.Rows[0];

		//Tutar Belirleniyor
		if (VRoot == 852)
		{
			// For 852 the total is the sum of the two columns whose names are also used for the
			// Credit and Debit parameters in InsertAccountTransRecord. For example, 0 and 150 give
			// 150.
			Total = StrToFloat(dr[(string)GetLocalizedString(8698)].ToString()) + StrToFloat(dr[(string)GetLocalizedString(8684)].ToString());
		}
		else
		{
			// Every other root takes its total from a single column.
			Total = StrToFloat(dr[(string)GetLocalizedString(954)].ToString());
		}
		CariHareketOlustur(dr, VRoot, Total);
	}

	public void HafizaTemizle()
	{
		try {
			// Forces a full collection and waits for finalizers, then marks this instance as not
			// needing finalization. Any exception is swallowed.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.SuppressFinalize(this);
		}
		catch { }
	}
}
