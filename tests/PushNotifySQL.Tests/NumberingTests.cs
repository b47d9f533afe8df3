using Xunit;

// Numbering: the next document number (EVFINREPORTS.FISNO) and the next id of a column.
[Collection("sql")]
public class NumberingTests
{
    private readonly GlbLibSrv lib;

    public NumberingTests(SqlServerFixture server)
    {
        lib = Db.Open(server);
    }

    private object FisNo(int type)
    {
        return lib.GetScalarValue("SELECT FISNO FROM EVFINREPORTS WHERE TYPE = " + type);
    }

    [Fact]
    public void NextDocumentNumberAndNextIds()
    {
        Assert.Equal("A0042", lib.GetLastEvrakFisNo_(101, 1));
        Assert.Equal("A0042", FisNo(1));
        Assert.Equal("A0043", lib.GetLastEvrakFisNo_(101, 1));
        Assert.Equal(3, lib.GetTableMaxValue("STOCK", "STOCKID", ""));
        Assert.Equal(3, lib.GetNextMaxValue("STOCK", "STOCKID"));
    }

    [Fact]
    public void WithoutNumberTheRootsLastReportIdIsCounted()
    {
        Assert.Equal("6", lib.GetLastEvrakFisNo_(201, 3));   // type 3 has no FISNO: root 201's highest FINREPORTID is 5
        Assert.Equal("6", FisNo(3));
        Assert.Equal("7", lib.GetLastEvrakFisNo_(201, 3));
    }

    [Fact]
    public void EmptyTableStartsAtOne()
    {
        Assert.Equal(1, lib.GetNextMaxValue("GRADE", "GRADEID"));
    }

    [Fact]
    public void MissingTableGivesTheErrorValues()
    {
        Assert.Equal(0, lib.GetTableMaxValue("NO_SUCH", "ID", ""));
        Assert.Equal(-1, lib.GetNextMaxValue("NO_SUCH", "ID"));
    }
}
