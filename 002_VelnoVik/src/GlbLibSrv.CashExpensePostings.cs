/*
 * Turns a saved source record into a cash or expense ledger line and inserts it.
 * KasaHareketOlustur and GiderHareketOlustur share one flow: read the source row by table name,
 * root and root id; stop on a marker value; let SetTransTypeDebitCredit split the total into debit
 * or credit; number the line after the highest existing item number; then pass the record to
 * InsertCashTrans or InsertExprevTrans. Both use the shared dsTemp field, which is overwritten
 * twice per call. The strings from GetLocalizedString serve as SQL fragments, column names, query
 * keys and the target table name.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

public partial class GlbLibSrv
{
	/// <summary>
	/// Kasa hareketi yazar.
	/// </summary>
	/// <param name="VTableName">Kayıt Edilen Cari Hareket Tablosu Adı</param><param name="VRoot">Kök</param><param name="VRootId">Kök Id</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void KasaHareketOlustur(string VTableName, int VRoot, int VRootId)
	{
		// The query text is joined from fixed fragments, the caller's table name, CompanyWhere()
		// and the root and root id, so the row found depends on the current company filter.
		dsTemp = GetDataTable(string.Concat(new string[]
		{
			(string)GetLocalizedString(8070),
			VTableName,
			(string)GetLocalizedString(7710),
			CompanyWhere(),
			(string)GetLocalizedString(8102),
			VRoot.ToString(),
			(string)GetLocalizedString(8140),
			VRootId.ToString()
		}));
		// Only the first row is read. If the query returns no rows, the indexer throws and nothing
		// is posted.
		DataRow drTable = dsTemp.Rows[0];
		// When this column holds the compared value, the method returns without writing any cash
		// line.
		if (drTable[(string)GetLocalizedString(4100)].ToString() == (string)GetLocalizedString(712))
		{
			return;
		}
		double Total = FieldToFloat(drTable[(string)GetLocalizedString(954)]);
		// If the result has this extra column, the total becomes the difference of two columns
		// instead of the single column. For example, 150 and 30 give a total of 120.
		if (dsTemp.Columns.IndexOf((string)GetLocalizedString(8812)) > -1)
		{
			Total = FieldToFloat(drTable[(string)GetLocalizedString(8812)]) - FieldToFloat(drTable[(string)GetLocalizedString(8834)]);
		}
		CashTrans CashTransRec = new CashTrans();
		// TransType, Debit and Credit are filled by reference from the root and total. A false
		// result ends the method with no insert.
		if (!SetTransTypeDebitCredit(VRoot, (string)GetLocalizedString(7928), ref CashTransRec.TransType, ref CashTransRec.Debit, ref CashTransRec.Credit, Total))
		{
			return;
		}
		CashTransRec.CashId = StrToInt(drTable[(string)GetLocalizedString(8868)].ToString());
		CashTransRec.TransDate = StrToDateTime(drTable[(string)GetLocalizedString(1486)].ToString());
		CashTransRec.ActId = StrToInt(drTable[(string)GetLocalizedString(2524)].ToString());
		ArrayList Params = new ArrayList();
		AddParams(Params, (string)GetLocalizedString(1882), Companyid);
		AddParams(Params, (string)GetLocalizedString(8212), Cperiodid);
		AddParams(Params, (string)GetLocalizedString(8868), CashTransRec.CashId);
		AddParams(Params, (string)GetLocalizedString(1486), CashTransRec.TransDate);
		// dsTemp is replaced here, but drTable still holds the row from the first query, so the
		// later reads still see the source record.
		dsTemp = GetDataTableForParams((string)GetLocalizedString(8884), Params);
		// The next item number is one above the value stored for this company, period, cash id and
		// date. A stored 4 gives 5, so the lines for that cash and day stay in sequence.
		CashTransRec.ItemNo = StrToInt(dsTemp.Rows[0][(string)GetLocalizedString(8530)].ToString()) + 1;
		CashTransRec.Root = VRoot;
		CashTransRec.RootId = VRootId;
		CashTransRec.RootReceiptNo = drTable[(string)GetLocalizedString(498)].ToString();
		// Every posting is written as the first receipt line of its source.
		CashTransRec.RootReceiptItemNo = 1;
		CashTransRec.Description = drTable[(string)GetLocalizedString(6850)].ToString();
		CashTransRec.CurrCode = drTable[(string)GetLocalizedString(934)].ToString();
		CashTransRec.CurrCodeTrans = CashTransRec.CurrCode;
		CashTransRec.CurrDate = StrToDateTime(drTable[(string)GetLocalizedString(8568)].ToString());
		CashTransRec.CurrExc = StrToFloat(drTable[(string)GetLocalizedString(1412)].ToString());
		// The currency amounts copy the local debit and credit. CurrExc is stored beside them but
		// is not applied to these amounts.
		CashTransRec.CurrDebit = CashTransRec.Debit;
		CashTransRec.CurrCredit = CashTransRec.Credit;
		InsertCashTrans(CashTransRec);
	}

	/// <summary>
	/// Sends company, period and every field of the record as named parameters to one insert.
	/// BankId is not assigned by KasaHareketOlustur, so it carries whatever a new CashTrans starts
	/// with.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InsertCashTrans(CashTrans CashTr)
	{
		ArrayList Params = new ArrayList();
		AddParams(Params, (string)GetLocalizedString(1882), Companyid);
		AddParams(Params, (string)GetLocalizedString(8212), Cperiodid);
		AddParams(Params, (string)GetLocalizedString(8868), CashTr.CashId);
		AddParams(Params, (string)GetLocalizedString(2524), CashTr.ActId);
		AddParams(Params, (string)GetLocalizedString(2640), CashTr.BankId);
		AddParams(Params, (string)GetLocalizedString(1486), CashTr.TransDate);
		AddParams(Params, (string)GetLocalizedString(8530), CashTr.ItemNo);
		AddParams(Params, (string)GetLocalizedString(8034), CashTr.TransType);
		AddParams(Params, (string)GetLocalizedString(6850), CashTr.Description);
		AddParams(Params, (string)GetLocalizedString(8588), CashTr.RootReceiptNo);
		AddParams(Params, (string)GetLocalizedString(8618), CashTr.RootReceiptItemNo);
		AddParams(Params, (string)GetLocalizedString(8656), CashTr.Root);
		AddParams(Params, (string)GetLocalizedString(8668), CashTr.RootId);
		AddParams(Params, (string)GetLocalizedString(8684), CashTr.Debit);
		AddParams(Params, (string)GetLocalizedString(8698), CashTr.Credit);
		AddParams(Params, (string)GetLocalizedString(8714), CashTr.CurrDebit);
		AddParams(Params, (string)GetLocalizedString(8736), CashTr.CurrCredit);
		AddParams(Params, (string)GetLocalizedString(934), CashTr.CurrCode);
		AddParams(Params, (string)GetLocalizedString(1412), CashTr.CurrExc);
		AddParams(Params, (string)GetLocalizedString(8568), CashTr.CurrDate);
		AddParams(Params, (string)GetLocalizedString(8760), CashTr.CurrCodeTrans);
		InsertTable((string)GetLocalizedString(9180), Params);
	}

	/// <summary>
	/// Gider hareketi yazar.
	/// </summary>
	/// <param name="VTableName"> Kayıt Edilen Cari Hareket Tablosu Adı</param><param name="VRoot"> Kök</param><param name="VRootId"> Kök Id</param>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void GiderHareketOlustur(string VTableName, int VRoot, int VRootId)
	{
		// Unlike the cash query, the table name is used twice, and company and period are added as
		// literal ids rather than through CompanyWhere().
		dsTemp = GetDataTable(string.Concat(new string[]
		{
			(string)GetLocalizedString(9202),
			VTableName,
			(string)GetLocalizedString(9262),
			VTableName,
			(string)GetLocalizedString(9274),
			Companyid.ToString(),
			(string)GetLocalizedString(9516),
			Cperiodid.ToString(),
			(string)GetLocalizedString(9558),
			VRoot.ToString(),
			(string)GetLocalizedString(9600),
			VRootId.ToString()
		}));
		DataRow drTable = dsTemp.Rows[0];
		if (drTable[(string)GetLocalizedString(4100)].ToString() == (string)GetLocalizedString(712))
		{
			return;
		}
		// Here the total always comes from the single column; there is no two-column difference
		// branch.
		double Total = FieldToFloat(drTable[(string)GetLocalizedString(954)]);
		ExprevTrans ExprevTr = new ExprevTrans();
		if (!SetTransTypeDebitCredit(VRoot, (string)GetLocalizedString(9642), ref ExprevTr.TransType, ref ExprevTr.Debit, ref ExprevTr.Credit, Total))
		{
			return;
		}
		ExprevTr.ExprevId = StrToInt(drTable[(string)GetLocalizedString(9658)].ToString());
		ExprevTr.TransDate = StrToDateTime(drTable[(string)GetLocalizedString(1486)].ToString());
		ExprevTr.ActId = StrToInt(drTable[(string)GetLocalizedString(2524)].ToString());
		ArrayList Params = new ArrayList();
		AddParams(Params, (string)GetLocalizedString(1882), Companyid);
		AddParams(Params, (string)GetLocalizedString(8212), Cperiodid);
		AddParams(Params, (string)GetLocalizedString(9658), ExprevTr.ExprevId);
		AddParams(Params, (string)GetLocalizedString(1486), ExprevTr.TransDate);
		// The sequence is kept per expense id and date, not per cash id, using its own
		// parameterized query.
		dsTemp = GetDataTableForParams((string)GetLocalizedString(9678), Params);
		ExprevTr.ItemNo = StrToInt(dsTemp.Rows[0][(string)GetLocalizedString(8530)].ToString()) + 1;
		ExprevTr.Root = VRoot;
		ExprevTr.RootId = VRootId;
		ExprevTr.RootReceiptNo = drTable[(string)GetLocalizedString(498)].ToString();
		ExprevTr.RootReceiptItemNo = 1;
		ExprevTr.Description = drTable[(string)GetLocalizedString(6850)].ToString();
		ExprevTr.CurrCode = drTable[(string)GetLocalizedString(934)].ToString();
		ExprevTr.CurrCodeTrans = ExprevTr.CurrCode;
		ExprevTr.CurrDate = StrToDateTime(drTable[(string)GetLocalizedString(8568)].ToString());
		ExprevTr.CurrExc = StrToFloat(drTable[(string)GetLocalizedString(1412)].ToString());
		ExprevTr.CurrDebit = ExprevTr.Debit;
		ExprevTr.CurrCredit = ExprevTr.Credit;
		InsertExprevTrans(ExprevTr);
	}

	/// <summary>
	/// Matches InsertCashTrans, except that the expense id takes the place of BankId and the insert
	/// goes to a different table. CashId is still passed but is not assigned in
	/// GiderHareketOlustur.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InsertExprevTrans(ExprevTrans ExprevTr)
	{
		ArrayList Params = new ArrayList();
		AddParams(Params, (string)GetLocalizedString(1882), Companyid);
		AddParams(Params, (string)GetLocalizedString(8212), Cperiodid);
		AddParams(Params, (string)GetLocalizedString(8868), ExprevTr.CashId);
		AddParams(Params, (string)GetLocalizedString(2524), ExprevTr.ActId);
		AddParams(Params, (string)GetLocalizedString(9658), ExprevTr.ExprevId);
		AddParams(Params, (string)GetLocalizedString(1486), ExprevTr.TransDate);
		AddParams(Params, (string)GetLocalizedString(8530), ExprevTr.ItemNo);
		AddParams(Params, (string)GetLocalizedString(8034), ExprevTr.TransType);
		AddParams(Params, (string)GetLocalizedString(6850), ExprevTr.Description);
		AddParams(Params, (string)GetLocalizedString(8588), ExprevTr.RootReceiptNo);
		AddParams(Params, (string)GetLocalizedString(8618), ExprevTr.RootReceiptItemNo);
		AddParams(Params, (string)GetLocalizedString(8656), ExprevTr.Root);
		AddParams(Params, (string)GetLocalizedString(8668), ExprevTr.RootId);
		AddParams(Params, (string)GetLocalizedString(8684), ExprevTr.Debit);
		AddParams(Params, (string)GetLocalizedString(8698), ExprevTr.Credit);
		AddParams(Params, (string)GetLocalizedString(8714), ExprevTr.CurrDebit);
		AddParams(Params, (string)GetLocalizedString(8736), ExprevTr.CurrCredit);
		AddParams(Params, (string)GetLocalizedString(934), ExprevTr.CurrCode);
		AddParams(Params, (string)GetLocalizedString(1412), ExprevTr.CurrExc);
		AddParams(Params, (string)GetLocalizedString(8568), ExprevTr.CurrDate);
		AddParams(Params, (string)GetLocalizedString(8760), ExprevTr.CurrCodeTrans);
		InsertTable((string)GetLocalizedString(9986), Params);
	}
}
