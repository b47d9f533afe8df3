using System;
using System.Collections;
using System.Data;
using System.IO;
using Xunit;

[Collection("sql")]
public class DataAccessTests
{
    private readonly GlbLibSrv lib = new GlbLibSrv();

    public DataAccessTests(SqlServerFixture server)
    {
        lib.ServerName = server.ServerName;
        lib.DatabaseName = "dataaccess";
        lib.Sqluser = "sa";
        lib.Sqlpass = "x";
        lib.ProgramPath = Path.Combine(server.DataDir, Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(lib.ProgramPath);
        Assert.True(lib.Connectdb());
    }

    [Fact]
    public void InsertReadUpdateAndRollBack()
    {
        lib.RunCommand("CREATE TABLE T1 (ID INT, NAME NVARCHAR(50), AMOUNT FLOAT, PRICE DECIMAL(18,4), DAY DATETIME, ACTIVE BIT, BIGV BIGINT)", null);
        ArrayList row = new ArrayList();
        lib.AddParams(row, "ID", 1);
        lib.AddParams(row, "NAME", "Çağrı");
        lib.AddParams(row, "AMOUNT", 2.5);
        lib.AddParams(row, "PRICE", 3.25m);
        lib.AddParams(row, "DAY", new DateTime(2024, 5, 1, 10, 30, 0));
        lib.AddParams(row, "ACTIVE", true);
        lib.AddParams(row, "BIGV", 5000000000L);
        Assert.Equal("allok", lib.InsertTable("T1", row));

        DataTable table = lib.GetDataTable("SELECT * FROM T1");
        Assert.Equal("Çağrı", table.Rows[0]["NAME"]);
        Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), table.Rows[0]["DAY"]);

        ArrayList change = new ArrayList();
        lib.AddParams(change, "NAME", "Ayşe");
        lib.UpdateTable("T1", change, "ID = 1");
        ArrayList filter = new ArrayList();
        lib.AddParams(filter, "ID", 1);
        Assert.Equal("Ayşe", lib.GetDataTableForParams("SELECT NAME FROM T1 WHERE ID = @ID", filter).Rows[0][0]);

        lib.BeginTransaction();
        lib.RunCommand("DELETE FROM T1", null);
        lib.RollBackTransaction();
        Assert.Equal(1, lib.GetDataTable("SELECT * FROM T1").Rows.Count);
    }

    [Fact]
    public void ExistingTableIsFound()
    {
        lib.RunCommand("CREATE TABLE T3 (ID INT)", null);
        Assert.Equal(new[] { true, false }, new[] { lib.TabloVarmi("T3"), lib.TabloVarmi("NO_SUCH_TABLE") });
    }

    [Fact]
    public void BadStatementGivesNullAndIsLogged()
    {
        Assert.Null(lib.GetDataTable("SELECT * FROM NO_SUCH_TABLE"));
        Assert.Contains("NO_SUCH_TABLE", File.ReadAllText(lib.ProgramPath + "Source\\Chatlog"));
    }

    [Fact]
    public void FailedStatementRollsTheTransactionBackAndThrows()
    {
        lib.RunCommand("CREATE TABLE T2 (ID INT)", null);
        lib.BeginTransaction();
        lib.RunCommand("INSERT INTO T2 VALUES (1)", null);
        Assert.ThrowsAny<Exception>(() => lib.RunCommand("INSERT INTO NO_SUCH_TABLE VALUES (1)", null));
        lib.CommitTransaction();   // nothing left to commit
        Assert.Equal(0, lib.GetDataTable("SELECT * FROM T2").Rows.Count);
        lib.BeginTransaction();
        lib.RunCommand("INSERT INTO T2 VALUES (2)", null);
        lib.CommitTransaction();
        Assert.Equal(2, lib.GetDataTable("SELECT * FROM T2").Rows[0][0]);
    }
}
