using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// VelnoVik's own GlbLibSrv helpers on a database of their own: numbering, master data, conversions.
[Collection("sql")]
public class LibraryRuleTests
{
    readonly SqlServerFixture server;

    public LibraryRuleTests(SqlServerFixture server)
    {
        this.server = server;
    }

    // Company 1, period 7 of the test's database at that server; the log goes beside the runner, where Ui clears it.
    internal static GlbLibSrv Library(Ui ui, string server)
    {
        return new GlbLibSrv { ServerName = server, DatabaseName = ui.Database, Sqluser = "sa", Sqlpass = "x", Companyid = 1, Cperiodid = 7, ProgramPath = Application.StartupPath };
    }

    static object Call(GlbLibSrv lib, string method, params object[] args)
    {
        return typeof(GlbLibSrv).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lib, args);
    }

    [Fact]
    public void NumbersFollowTheLastOne()
    {
        Ui.Run(server, ui =>
        {
            ui.Exec("CREATE TABLE Items_Grade (CompanyId INT, GradeId INT, GradeName NVARCHAR(50))", "INSERT INTO Items_Grade VALUES (1, 1, 'A'), (1, 2, 'B')",
                "CREATE TABLE RECEIPT (CMPID INT, CPERIODID INT, RECEIPTID INT, Root INT, RECEIPTTYPE INT, REFNBR NVARCHAR(20))",
                "INSERT INTO RECEIPT VALUES (1, 7, 1, 5, 0, 'A0007'), (1, 7, 2, 5, 0, 'A0009')",
                "CREATE TABLE Kod (KodNo NVARCHAR(20))", "INSERT INTO Kod VALUES ('000041')");
            GlbLibSrv lib = Library(ui, server.ServerName);
            Assert.True(lib.Connectdb());
            Assert.Equal(3, lib.GetTableMaxValue("Items_Grade", "GradeId", ""));
            Assert.Equal(3, lib.GetNextMaxValue("Items_Grade", "GradeId"));
            Assert.Equal(2L, Convert.ToInt64(ui.Scalar("SELECT COUNT(*) FROM Items_Grade")));
            // no counter record of type 9: the root's latest receipt gives the number and takes the new one
            Assert.Equal("A0010", lib.GetLastEvrakFisNo_(5, 9));
            Assert.Equal(new object[] { "A0007", "A0010" }, ui.Query("SELECT REFNBR FROM RECEIPT ORDER BY RECEIPTID").Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal("000042", lib.GetTableMaxNo("Kod", "KodNo", ""));
            lib.dbGlobal.Close();
        });
    }

    [Fact]
    public void MasterDataIsAddedAndLookedUp()
    {
        Ui.Run(server, ui =>
        {
            ui.Exec("CREATE TABLE Items_Grade (CompanyId INT, GradeId INT, GradeName NVARCHAR(50), InsertUserId INT, InsertDate DATETIME)",
                "CREATE TABLE ItemsGradeCardF (CompanyId INT, StockId INT, GradeId INT, IsDefault INT, InsertUserId INT, InsertDate DATETIME)",
                "CREATE TABLE StockLot (CompanyId INT, LotId INT, StockId INT, LotNo NVARCHAR(20), GradeId INT, oppLotNo NVARCHAR(20), BatchNo NVARCHAR(20)," +
                " ProdNo NVARCHAR(20), prodDate NVARCHAR(20), EntryDate DATETIME, ExpireDate INT, ShortDesc NVARCHAR(50), EntryExit INT, LotRetailPrice FLOAT," +
                " LotWholeSalePrice FLOAT, LotCost FLOAT, LotMultiExchangeRate FLOAT, LotExchangeRate FLOAT, LotExchangeRate2 FLOAT, LotPurchaseTaxRate FLOAT," +
                " InsertUserId INT, InsertDate DATETIME, recStatus INT)",
                "CREATE TABLE Stock (FirmNo INT, ID INT, Code NVARCHAR(20), WhichUnitOut INT, ref_no NVARCHAR(20), kod NVARCHAR(20))",
                "INSERT INTO Stock VALUES (2, 1, 'S1', 9, 'R1', 'K2'), (1, 2, 'S1', 4, 'R1', 'K1')",
                "CREATE TABLE Account (FirmNo INT, ID INT, Code NVARCHAR(20))", "INSERT INTO Account VALUES (1, 6, 'C1')",
                "CREATE TABLE Bank (FirmNo INT, ID INT, Name NVARCHAR(20))", "INSERT INTO Bank VALUES (1, 3, 'Ziraat')",
                "CREATE TABLE Personel (FirmNo INT, ID INT, Ad_Soyad NVARCHAR(20))", "INSERT INTO Personel VALUES (1, 8, 'Ayşe')");
            GlbLibSrv lib = Library(ui, server.ServerName);
            Assert.True(lib.Connectdb());
            Assert.Equal(1, lib.GradeEkle(2, "A"));
            Assert.Equal(1, lib.StokLotEkle(2, 1, "L1", "", "", new DateTime(2024, 5, 1), "", 1));
            foreach (string table in new[] { "Items_Grade", "ItemsGradeCardF", "StockLot" })
                Assert.Equal(typeof(DateTime), ui.Scalar("SELECT InsertDate FROM " + table).GetType());

            Assert.Equal(new object[] { 2, 4, "K1", 6, 3, "8" },
                new object[] { lib.GetStockId("S1"), lib.GetUnitId(2), Call(lib, "GetCompanyParam", "R1"), lib.GetActId("C1"), lib.GetBankId("Ziraat"), lib.GetEmployeeNO("Ayşe") });
            lib.dbGlobal.Close();
        });
    }

    [Fact]
    public void ConversionsAndLoading()
    {
        Ui.Run(server, ui =>
        {
            // a server that drops each connection at once
            TcpListener dropping = new TcpListener(IPAddress.Loopback, 0);
            dropping.Start();
            dropping.BeginAcceptTcpClient(r => dropping.EndAcceptTcpClient(r).Close(), null);
            GlbLibSrv lib = Library(ui, "127.0.0.1," + ((IPEndPoint)dropping.LocalEndpoint).Port);
            Assert.Equal("cicek Carsi", lib.TurkceToEng("çiçek Çarşı"));
            Assert.Equal(2.0, (double)Call(lib, "RoundDigits", 2.46, 0));

            DataTable table = new DataTable();
            table.Columns.Add("A", typeof(int));
            table.Columns.Add("B", typeof(string));
            table.Rows.Add(7, "x");
            Assert.Equal(new object[] { 7, "x" }, lib.DataTableToArrayList(table, "T").Cast<SqlParameter>().Select(p => p.Value));

            Assert.False(lib.BuildDataSet("SELECT 1", "T", new DataSet()));
            dropping.Stop();
        });
    }
}
