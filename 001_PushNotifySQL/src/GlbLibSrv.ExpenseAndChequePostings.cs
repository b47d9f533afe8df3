/*
 * Posts accounting movements by building named parameter lists and passing them to InsertTable,
 * one insert helper each for cheques, cheque transactions, cash transactions and expense
 * transactions. GiderHareketOlustur reads a source record from the caller-named table for the
 * current Companyid, Cperiodid, root and root id. It has SetTransTypeDebitCredit pick the
 * transaction type and debit/credit split, then queries for the next item number before inserting
 * the expense row. The shared dsTemp field is overwritten by both queries, so its first result
 * does not survive the call.
 */
using System.Collections;
using System.Data;
using System.Text.RegularExpressions;

public partial class GlbLibSrv
{
    /// <summary>
    /// Forwards to the four-argument overload with 0 as the last argument, so callers without that
    /// value can omit it.
    /// </summary>
    public void CariHareketOlustur(DataRow dr, int VRoot, double Total)
    {
        CariHareketOlustur(dr, VRoot, Total, 0);
    }

    /// <summary>
    /// Company id comes from the instance field, not from the Cheque object, and the column keyed
    /// by LookupString(4448) is always written as the constant 2.
    /// </summary>
    private void InsertCheque(Cheque o)
    {
        ArrayList Params = new ArrayList();
        AddParams(Params, LookupString(2230), Companyid);
        AddParams(Params, LookupString(9100), o.CashId);
        AddParams(Params, LookupString(2872), o.ActId);
        AddParams(Params, LookupString(10244), o.CSId);
        AddParams(Params, LookupString(10256), o.CSNo);
        AddParams(Params, LookupString(1834), o.TransDate);
        AddParams(Params, LookupString(8820), o.RootReceiptNo);
        AddParams(Params, LookupString(8850), o.RootReceiptItemNo);
        AddParams(Params, LookupString(8888), o.Root);
        AddParams(Params, LookupString(8900), o.RootId);
        AddParams(Params, LookupString(1282), o.CurrCode);
        AddParams(Params, LookupString(1760), o.CurrExc);
        AddParams(Params, LookupString(8800), o.CurrDate);
        AddParams(Params, LookupString(8992), o.CurrCodeTrans);
        AddParams(Params, LookupString(1302), o.Total);
        AddParams(Params, LookupString(1856), o.CurrTotal);
        AddParams(Params, LookupString(1816), o.DueDate);
        AddParams(Params, LookupString(10268), o.DueDay);
        AddParams(Params, LookupString(10284), o.DueopsDate);
        AddParams(Params, LookupString(10308), o.LastPos);
        AddParams(Params, LookupString(10336), o.Selfendorse);
        AddParams(Params, LookupString(10362), o.Revrisk);
        AddParams(Params, LookupString(10380), o.BankName);
        AddParams(Params, LookupString(10400), o.BankCheckno);
        AddParams(Params, LookupString(10428), o.Cstype);
        AddParams(Params, LookupString(4448), 2);
        InsertTable(LookupString(10444), Params);
    }

    /// <summary>
    /// Builds a narrower set than InsertCheque: it adds ItemNo but writes no period id, due data,
    /// bank fields or fixed 4448 value.
    /// </summary>
    private void InsertChequeTransaction(CSTrans o)
    {
        ArrayList Params = new ArrayList();
        AddParams(Params, LookupString(2230), Companyid);
        AddParams(Params, LookupString(9100), o.CashId);
        AddParams(Params, LookupString(2872), o.ActId);
        AddParams(Params, LookupString(10244), o.CSId);
        AddParams(Params, LookupString(1834), o.TransDate);
        AddParams(Params, LookupString(8762), o.ItemNo);
        AddParams(Params, LookupString(8820), o.RootReceiptNo);
        AddParams(Params, LookupString(8850), o.RootReceiptItemNo);
        AddParams(Params, LookupString(8888), o.Root);
        AddParams(Params, LookupString(8900), o.RootId);
        AddParams(Params, LookupString(1282), o.CurrCode);
        AddParams(Params, LookupString(1760), o.CurrExc);
        AddParams(Params, LookupString(8800), o.CurrDate);
        AddParams(Params, LookupString(8992), o.CurrCodeTrans);
        AddParams(Params, LookupString(1302), o.Total);
        AddParams(Params, LookupString(1856), o.CurrTotal);
        AddParams(Params, LookupString(10308), o.LastPos);
        InsertTable(LookupString(10452), Params);
    }

    public void GiderHareketOlustur(string VTableName, int VRoot, int VRootId)
    {
        double Total = 0;
        DataRow dr;
        ExprevTrans o;
        ArrayList Params;

        // The table name is concatenated into the query text, so only letters, digits and
        // underscores pass; "exp_2" is accepted, while "a;b" or null returns without posting
        // anything.
        if (VTableName == null || !Regex.IsMatch(VTableName, "^[A-Za-z0-9_]+$")) return;
        // Filters by company, period, root and root id, each turned into text with ToString before
        // concatenation.
        dsTemp = GetDataTable(string.Concat(new string[] {
                LookupString(9434), VTableName,
                LookupString(9494), VTableName,
                LookupString(9506), Companyid.ToString(),
                LookupString(9748), Cperiodid.ToString(),
                LookupString(9790), VRoot.ToString(),
                LookupString(9832), VRootId.ToString() }));
        // Only the first row is used, and an empty result makes Rows[0] throw.
        dr = dsTemp.Rows[0];
        // A record whose 4448 column equals LookupString(1060) ends the call without any posting.
        if (dr[LookupString(4448)].ToString() == LookupString(1060)) return;
        Total = FieldToFloat(dr[LookupString(1302)]);
        o = new ExprevTrans();
        // TransType, Debit and Credit are filled by reference from VRoot and Total; a false return
        // ends the call before any further query or insert.
        if (!SetTransTypeDebitCredit(VRoot, LookupString(9874),
            ref o.TransType, ref o.Debit, ref o.Credit, Total)) return;
        o.ExprevId = StrToInt(dr[LookupString(9890)].ToString());
        o.TransDate = StrToDateTime(dr[LookupString(1834)].ToString());
        o.ActId = StrToInt(dr[LookupString(2872)].ToString());

        Params = new ArrayList();
        AddParams(Params, LookupString(2230), Companyid);
        AddParams(Params, LookupString(8444), Cperiodid);
        AddParams(Params, LookupString(9890), o.ExprevId);
        AddParams(Params, LookupString(1834), o.TransDate);
        // The item-number lookup is scoped to company, period, expense id and date, and it
        // replaces dsTemp while dr still refers to the earlier row.
        dsTemp = GetDataTableForParams(LookupString(9910), Params);
        // The next item number is one more than the value read, so a result of 4 gives 5.
        o.ItemNo = StrToInt(dsTemp.Rows[0][LookupString(8762)].ToString()) + 1;

        o.Root = VRoot;
        o.RootId = VRootId;
        o.RootReceiptNo = dr[LookupString(846)].ToString();
        // Each posting made here is recorded as item 1 of its root receipt.
        o.RootReceiptItemNo = 1;
        o.Description = dr[LookupString(7192)].ToString();
        o.CurrCode = dr[LookupString(1282)].ToString();
        // The transaction currency is the same as the record currency, and the currency amounts
        // below copy Debit and Credit without applying CurrExc, so a 100 debit is also a 100
        // currency debit.
        o.CurrCodeTrans = o.CurrCode;
        o.CurrDate = StrToDateTime(dr[LookupString(8800)].ToString());
        o.CurrExc = StrToFloat(dr[LookupString(1760)].ToString());
        o.CurrDebit = o.Debit;
        o.CurrCredit = o.Credit;
        // CashId is never assigned in this method, so the insert writes whatever value ExprevTrans
        // starts with.
        InsertExpenseTransaction(o);
    }

    /// <summary>
    /// Includes BankId and the period id, and nothing in this file calls this helper.
    /// </summary>
    private void InsertCashTransaction(CashTrans o)
    {
        ArrayList Params = new ArrayList();
        AddParams(Params, LookupString(2230), Companyid);
        AddParams(Params, LookupString(8444), Cperiodid);
        AddParams(Params, LookupString(9100), o.CashId);
        AddParams(Params, LookupString(2872), o.ActId);
        AddParams(Params, LookupString(2988), o.BankId);
        AddParams(Params, LookupString(1834), o.TransDate);
        AddParams(Params, LookupString(8762), o.ItemNo);
        AddParams(Params, LookupString(8266), o.TransType);
        AddParams(Params, LookupString(7192), o.Description);
        AddParams(Params, LookupString(8820), o.RootReceiptNo);
        AddParams(Params, LookupString(8850), o.RootReceiptItemNo);
        AddParams(Params, LookupString(8888), o.Root);
        AddParams(Params, LookupString(8900), o.RootId);
        AddParams(Params, LookupString(8916), o.Debit);
        AddParams(Params, LookupString(8930), o.Credit);
        AddParams(Params, LookupString(8946), o.CurrDebit);
        AddParams(Params, LookupString(8968), o.CurrCredit);
        AddParams(Params, LookupString(1282), o.CurrCode);
        AddParams(Params, LookupString(1760), o.CurrExc);
        AddParams(Params, LookupString(8800), o.CurrDate);
        AddParams(Params, LookupString(8992), o.CurrCodeTrans);
        InsertTable(LookupString(9412), Params);
    }

    /// <summary>
    /// Mirrors InsertCashTransaction field for field but swaps BankId for ExprevId and writes to
    /// the table named by LookupString(10218).
    /// </summary>
    private void InsertExpenseTransaction(ExprevTrans o)
    {
        ArrayList Params = new ArrayList();
        AddParams(Params, LookupString(2230), Companyid);
        AddParams(Params, LookupString(8444), Cperiodid);
        AddParams(Params, LookupString(9100), o.CashId);
        AddParams(Params, LookupString(2872), o.ActId);
        AddParams(Params, LookupString(9890), o.ExprevId);
        AddParams(Params, LookupString(1834), o.TransDate);
        AddParams(Params, LookupString(8762), o.ItemNo);
        AddParams(Params, LookupString(8266), o.TransType);
        AddParams(Params, LookupString(7192), o.Description);
        AddParams(Params, LookupString(8820), o.RootReceiptNo);
        AddParams(Params, LookupString(8850), o.RootReceiptItemNo);
        AddParams(Params, LookupString(8888), o.Root);
        AddParams(Params, LookupString(8900), o.RootId);
        AddParams(Params, LookupString(8916), o.Debit);
        AddParams(Params, LookupString(8930), o.Credit);
        AddParams(Params, LookupString(8946), o.CurrDebit);
        AddParams(Params, LookupString(8968), o.CurrCredit);
        AddParams(Params, LookupString(1282), o.CurrCode);
        AddParams(Params, LookupString(1760), o.CurrExc);
        AddParams(Params, LookupString(8800), o.CurrDate);
        AddParams(Params, LookupString(8992), o.CurrCodeTrans);
        InsertTable(LookupString(10218), Params);
    }
}
