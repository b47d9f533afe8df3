using System;
using System.Data;
using System.Linq;
using Xunit;

// VelnoVik's own postings: the rows they write. Where its statements name tables or columns that
// PushNotifySQL's schema does not have (RootTables, the documents' CMPID, GLBANKAOTRANS...), a test makes them as they are named.
[Collection("sql")]
public class PostingRuleTests
{
    readonly SqlServerFixture server;

    public PostingRuleTests(SqlServerFixture server)
    {
        this.server = server;
    }

    // VelnoVik's data helper on the test's database as company 1, period 7, after the statements given
    static GlbLibSrv Open(Ui ui, params string[] sql)
    {
        ui.Exec(sql);
        GlbLibSrv lib = LibraryRuleTests.Library(ui, ui.Server.ServerName);
        Assert.True(lib.Connectdb());
        return lib;
    }

    // the same on PushNotifySQL's tables (Ui.PushNotifySchema), whose transaction tables VelnoVik's postings also write, and the
    // sides that VelnoVik reads from RootTables: cash collection 501, expense 601, sales invoice 101 (stock)
    static GlbLibSrv OpenOnSchema(Ui ui, params string[] sql)
    {
        return Open(ui, Ui.PushNotifySchema().Concat(new[]
        {
            "CREATE TABLE RootTables (RootId INT, CashDefinition_ INT, CashSign_ NVARCHAR(1), ExprevDefinition_ INT, ExprevSign_ NVARCHAR(1)," +
            " StockDefinition_ INT, StockSign_ NVARCHAR(1))",
            "INSERT INTO RootTables VALUES (501, 3503, 'B', NULL, NULL, NULL, NULL), (601, NULL, NULL, 3601, 'B', NULL, NULL), (101, NULL, NULL, NULL, NULL, 3504, 'A')",
        }).Concat(sql).ToArray());
    }

    static string[] Rows(Ui ui, string sql)
    {
        return ui.Query(sql).Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)).ToArray();
    }

    [Fact]
    public void BankPostingsFromADocumentTableAreNumberedPerBank()
    {
        Ui.Run(server, ui =>
        {
            GlbLibSrv lib = Open(ui,
                "CREATE TABLE BANKFIS (CMPID INT, Root INT, RootId INT, Amount FLOAT, NetAmount FLOAT, CANCELED BIT, BANKID INT, ACTID INT, DATE_ DATETIME," +
                " DOCODE NVARCHAR(30), EXPLAIN_ NVARCHAR(250), CURRCODE NVARCHAR(10), CURRDATE DATETIME, CURREXC FLOAT)",
                "INSERT INTO BANKFIS VALUES (1, 503, 1, 100, 90, 0, 1, 1, '2024-05-05', 'B0001', 'Tahsilat', 'USD', '2024-05-05', 32.75)," +
                " (1, 503, 2, 50, 50, 0, 1, 1, '2024-05-06', 'B0002', 'Tahsilat', 'USD', '2024-05-06', 32.75)",
                "CREATE TABLE GLBANKAOTRANS (COMPANYID INT, CPERIODID INT, ROOT INT, ROOTID INT, ROOTRECEIPTNO NVARCHAR(30), ROOTRECEIPTITEMNO INT, DEBIT FLOAT," +
                " CREDIT FLOAT, BANKID INT, ACTID INT, TRANSDATE DATETIME, ITEMNO INT, TRANSTYPE INT, EXPLAIN NVARCHAR(250), CURRCODE NVARCHAR(10)," +
                " CURRDATE DATETIME, CURREXC FLOAT, CURRCODETRANS NVARCHAR(10), CURRDEBIT FLOAT, CURRCREDIT FLOAT)");
            // the bank's first posting, then its next: the net amount and the rate of each document
            lib.BankaHareketOlustur("BANKFIS", 503, 1);
            lib.BankaHareketOlustur("BANKFIS", 503, 2);
            Assert.Equal(new[] { "B0001 1 0 90 32.75", "B0002 2 0 50 32.75" }, Rows(ui, "SELECT ROOTRECEIPTNO, ITEMNO, DEBIT, CREDIT, CURREXC FROM GLBANKAOTRANS ORDER BY ROOTID"));
        });
    }

    [Fact]
    public void CashAndExpensePostingsKeepAFractionalRate()
    {
        Ui.Run(server, ui =>
        {
            GlbLibSrv lib = OpenOnSchema(ui,
                "CREATE TABLE KASAFIS (ID INT, CMPID INT, ROOTACTTYPE INT, STATUS INT, TOTAL FLOAT, CASHID INT, TRANSDATE DATETIME, ACTID INT, BRNO NVARCHAR(30)," +
                " DESCRIPTION NVARCHAR(250), CURRCODE NVARCHAR(10), CURRDATE DATETIME, CURREXC FLOAT)",
                "INSERT INTO KASAFIS VALUES (1, 1, 501, 2, 200, 4, '2024-05-05', 1, 'K0001', 'Tahsilat', 'USD', '2024-05-05', 32.75)",
                "INSERT INTO EXPREV VALUES (1, 1, 'G01', 'Kira')",
                "INSERT INTO EXPENSE (COMPANYID, CPERIODID, ROOTACTTYPE, BRNO, TRANSDATE, ACTID, EXPREVID, CASHID, DESCRIPTION, CURRCODE, CURREXC, CURRDATE, TOTAL)" +
                " VALUES (1, 7, 601, 'G0001', '2024-05-06', 1, 1, 4, 'Kira', 'USD', 32.75, '2024-05-06', 2500)");
            lib.KasaHareketOlustur("KASAFIS", 501, 1);
            lib.GiderHareketOlustur("EXPENSE", 601, 1);
            Assert.Equal(new[] { "200 32.75" }, Rows(ui, "SELECT DEBIT, CURREXC FROM dbo.Cash_Transaction"));
            Assert.Equal(new[] { "2500 32.75" }, Rows(ui, "SELECT DEBIT, CURREXC FROM EXPREVTRANS"));
        });
    }

    [Fact]
    public void StockPostingOfALineSplitIntoLots()
    {
        Ui.Run(server, ui =>
        {
            GlbLibSrv lib = OpenOnSchema(ui,
                "ALTER TABLE STOCKTRANS ADD INSERTDATE DATETIME NULL",
                "ALTER TABLE STOCKLOTS ADD CMPID INT NULL",
                "INSERT INTO ROOT (ROOT, ROOTNAME, DETAILTABLE, NOTTRANSFER) VALUES (101, 'Satış faturası', 'INVOICEITEM', 'F')",
                "INSERT INTO INVOICE (COMPANYID, CPERIODID, ROOTACTTYPE, STATUS, BRNO, TRANSDATE, ACTID, EMPLOYEEID, DEPOTID, DESCRIPTION)" +
                " VALUES (1, 7, 101, 2, 'F0001', '2024-05-01', 1, 1, 3, 'Satış')",
                "INSERT INTO INVOICEITEM (MASTERID, ITEMNO, STOCKID, QUANTITY, PRICE, NETPRICE) VALUES (1, 1, 2, 10, 12, 12)",
                "INSERT INTO STOCKLOTS (COMPANYID, CMPID, ROOT, ROOTID, STOCKID, LOTID, QUANTITY) VALUES (1, 1, 101, 1, 2, 1, 6), (1, 1, 101, 1, 2, 2, 4)");
            lib.StokHareketOlustur(101, 1, 1, false);
            // each lot's row with its own total
            Assert.Equal(new[] { "1 6 72 72", "2 4 48 48" }, Rows(ui, "SELECT STOCKLOTSID, QEXIT, TOTAL, CURRTOTAL FROM STOCKTRANS ORDER BY ITEMNO"));
        });
    }
}
