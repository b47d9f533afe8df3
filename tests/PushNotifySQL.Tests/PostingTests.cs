using System;
using System.Data;
using System.Linq;
using Xunit;

// Postings: the rows each one writes, its side (debit / credit) from ROOT's <Kart>BA, its transaction type from ROOT.
[Collection("sql")]
public class PostingTests
{
    private readonly GlbLibSrv lib;

    public PostingTests(SqlServerFixture server)
    {
        lib = Db.Open(server);
    }

    private DataRow[] Rows(string table, string where)
    {
        return lib.GetDataTable("SELECT * FROM " + table + " WHERE " + where).Rows.Cast<DataRow>().ToArray();
    }

    private DataRow Invoice(int id)
    {
        return lib.GetDataTable("SELECT * FROM INVOICE WHERE ID = " + id).Rows[0];
    }

    [Fact]
    public void AccountPostingDebitsTheCustomer()
    {
        lib.CariHareketOlustur("INVOICE", 101, 1);
        DataRow r = Rows("TBLCASHROLL", "1 = 1").Single();
        Assert.Equal(new object[] { 1, 7, 1, new DateTime(2024, 5, 1), 1, 3501, 374.49, 0.0, 101, 1, "F0001", "Mayıs satışı" },
            new[] { "CompanyId", "PeriodId", "ActId", "TransDate", "ItemNo", "TransType", "Debit", "Credit", "Root", "RootId", "RootReceiptNo", "Description" }.Select(c => r[c]));
    }

    [Fact]
    public void BankPostingTakesTheCardTotal()
    {
        lib.BankaHareketOlustur("INVOICE", 101, 1);
        DataRow r = Rows("dbo.Bank_Transaction", "1 = 1").Single();
        Assert.Equal(new object[] { 1, 1, 1, 3502, 100.0, 0.0, 101, 1, "F0001" },
            new[] { "BankID", "ActID", "ItemNo", "TransType", "Debit", "Credit", "Root", "RootId", "RootReceiptNo" }.Select(c => r[c]));
    }

    [Fact]
    public void CashPostingTakesCashLessChange()
    {
        lib.KasaHareketOlustur("INVOICE", 101, 1);
        DataRow r = Rows("dbo.Cash_Transaction", "1 = 1").Single();
        Assert.Equal(new object[] { 4, 1, 1, 3503, 274.49, 0.0, 101, 1 },
            new[] { "CASHID", "ACTID", "ITEMNO", "TRANSTYPE", "DEBIT", "CREDIT", "ROOT", "ROOTID" }.Select(c => r[c]));
    }

    [Fact]
    public void ExpensePostingDebitsTheExpenseCard()
    {
        lib.GiderHareketOlustur("EXPENSE", 601, 1);
        DataRow r = Rows("EXPREVTRANS", "1 = 1").Single();
        Assert.Equal(new object[] { 1, 1, 1, 3601, 2500.0, 0.0, 601, 1, "G0001" },
            new[] { "EXPREVID", "ACTID", "ITEMNO", "TRANSTYPE", "DEBIT", "CREDIT", "ROOT", "ROOTID", "ROOTRECEIPTNO" }.Select(c => r[c]));
    }

    [Fact]
    public void StockPostingTakesTheLineOutOfTheDepot()
    {
        for (int item = 1; item <= 3; item++)
            lib.StokHareketOlustur(101, 1, item, false);
        // stock 1 has lines 1 and 3 on the same day: its second row is item 2
        Assert.Equal(new[] { "1 1 3504 3 10 0 8.1 81", "2 1 3504 3 4 0 38.475 153.9", "1 2 3504 3 1 0 90 90" },
            Rows("STOCKTRANS", "1 = 1").Select(r => string.Join(" ", new[] { "STOCKID", "ITEMNO", "TRANSTYPE", "DEPOTID", "QEXIT", "QENTRY", "PRICE", "TOTAL" }.Select(c => r[c]))));
    }

    [Fact]
    public void AccountPostingsOfOneDayAreNumbered()
    {
        lib.CariHareketOlustur("INVOICE", 101, 1);
        lib.CariHareketOlustur("INVOICE", 101, 1);
        Assert.Equal(new object[] { 1, 2 }, Rows("TBLCASHROLL", "1 = 1").Select(r => r["ItemNo"]));
    }

    [Fact]
    public void BankPostingsOfOneDayAreNumbered()
    {
        lib.BankaHareketOlustur("INVOICE", 101, 1);
        lib.BankaHareketOlustur("INVOICE", 101, 1);
        Assert.Equal(new object[] { 1, 2 }, Rows("dbo.Bank_Transaction", "1 = 1").Select(r => r["ItemNo"]));
    }

    [Fact]
    public void FractionalExchangeRateIsKept()
    {
        lib.RunCommand("UPDATE INVOICE SET CURREXC = 32.45 WHERE ID = 1", null);
        lib.RunCommand("UPDATE EXPENSE SET CURREXC = 32.45 WHERE ID = 1", null);
        lib.BankaHareketOlustur("INVOICE", 101, 1);
        lib.KasaHareketOlustur("INVOICE", 101, 1);
        lib.GiderHareketOlustur("EXPENSE", 601, 1);
        Assert.Equal(new object[] { 32.45, 32.45, 32.45 },
            new[] { "dbo.Bank_Transaction", "dbo.Cash_Transaction", "EXPREVTRANS" }.Select(t => Rows(t, "1 = 1").Single()["CURREXC"]));
    }

    [Fact]
    public void CustomerAccountDocumentCreditsItsAccountWithoutRoot()
    {
        lib.CariHareketOlustur("PAYMENT", 852, 1);
        DataRow r = Rows("TBLCASHROLL", "1 = 1").Single();
        Assert.Equal(new object[] { 2, 3562, 0.0, 150.0, 852 }, new[] { "ActId", "TransType", "Debit", "Credit", "Root" }.Select(c => r[c]));
    }

    [Fact]
    public void CollectionDebitsCashAndCreditsBankWithoutRoot()
    {
        lib.KasaHareketOlustur("PAYMENT", 503, 2);
        lib.BankaHareketOlustur("PAYMENT", 503, 2);
        Assert.Equal(new object[] { 3514, 80.0, 0.0 }, new[] { "TRANSTYPE", "DEBIT", "CREDIT" }.Select(c => Rows("dbo.Cash_Transaction", "1 = 1").Single()[c]));
        Assert.Equal(new object[] { 3514, 0.0, 80.0 }, new[] { "TransType", "Debit", "Credit" }.Select(c => Rows("dbo.Bank_Transaction", "1 = 1").Single()[c]));
    }

    [Fact]
    public void NothingIsPostedForCancelledDocumentsOrdersNoSideOrNoAmount()
    {
        lib.CariHareketOlustur("INVOICE", 101, 2);
        lib.BankaHareketOlustur("INVOICE", 101, 2);
        lib.KasaHareketOlustur("INVOICE", 101, 2);
        lib.StokHareketOlustur(101, 2, 1, false);
        lib.StokHareketOlustur(103, 4, 1, false);
        lib.CariHareketOlustur(Invoice(1), 102, 50);   // ROOT 102 has no TypeBA
        lib.CariHareketOlustur(Invoice(1), 101, 0);
        lib.BankaHareketOlustur(Invoice(1), 101, 0);
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { "TBLCASHROLL", "dbo.Bank_Transaction", "dbo.Cash_Transaction", "STOCKTRANS" }.Select(t => lib.Count(t)));
        Assert.ThrowsAny<Exception>(() => lib.CariHareketOlustur(Invoice(1), 999, 50));   // no ROOT row
    }

    [Fact]
    public void EntryDocumentPostsOneRowPerLot()
    {
        lib.StokHareketOlustur(201, 3, 1, false);   // ROOT 201 NOTTRANSFER 'T': an entry, whatever the caller says
        Assert.Equal(new[] { "1 1 6 0 72 72", "2 2 4 0 48 48" },
            Rows("STOCKTRANS", "1 = 1").Select(r => string.Join(" ", new[] { "STOCKLOTSID", "ITEMNO", "QENTRY", "QEXIT", "TOTAL", "CURRTOTAL" }.Select(c => r[c]))));
    }

    [Fact]
    public void TransferEntersOneDepotAndLeavesTheOther()
    {
        lib.StokHareketOlustur(304, 1, 1, true);
        lib.StokHareketOlustur(304, 1, 1, false);
        Assert.Equal(new[] { "2 3549 7 0 5 35", "3 3550 0 7 5 35" },
            Rows("STOCKTRANS", "1 = 1").Select(r => string.Join(" ", new[] { "DEPOTID", "TRANSTYPE", "QENTRY", "QEXIT", "PRICE", "TOTAL" }.Select(c => r[c]))));
    }
}
