using System;
using Xunit;

// Master data: grades, lots, look-ups of ids, unit conversion, machine stop causes, messages to workstations.
[Collection("sql")]
public class MasterDataTests
{
    private readonly GlbLibSrv lib;

    public MasterDataTests(SqlServerFixture server)
    {
        lib = Db.Open(server);
    }

    [Fact]
    public void MasterDataIsAddedAndLookedUp()
    {
        Assert.Equal(1, lib.GradeEkle(1, "A Kalite"));
        Assert.Equal(1, lib.Count("GRGRADE", "STOCKID = 1 AND GRADEID = 1"));
        Assert.Equal(1, lib.StokLotEkle(1, 1, "L-001", "K-7", "P-24", new DateTime(2024, 5, 1), "İlk lot", 1));
        Assert.Equal(new object[] { "L-001", "A Kalite" }, lib.GetDataTable("SELECT LOTNO, GRADENAME FROM VYSTOKLOT WHERE LOTID = 1").Rows[0].ItemArray);
        Assert.Equal(new object[] { 2, 1, "P01", 2, 5, 1, 1, "Kalıp arızası" }, new object[] {
            lib.GetActId("C'02"), lib.GetBankId("Ziraat"), lib.GetEmployeeNO("Ayşe"), lib.GetStockId("S002"), lib.GetUnitId(1),
            lib.GetTblId("EXPREV", "EXPREVNO", "G01", "EXPREVID"), lib.GetPSTOPCAUSEID("D01"), lib.GetPSTOPCAUSENAME("D01") });
        Assert.Equal(60, lib.StokBirimCevir(1, 2, 5));      // 5 boxes of 12
        Assert.Equal(0.005, lib.StokBirimCevir(1, 3, 5));   // 1 / 1000
        Assert.True(lib.DcasMesajEkle(1, "Kalıp değişimi", true, 9));
        Assert.Equal(new object[] { 1, "Kalıp değişimi", 2 }, lib.GetDataTable("SELECT MESSAGEID, MESSAGE, STATUS FROM DCASMSG").Rows[0].ItemArray);
        Assert.Equal(new object[] { 1, 42, 9, true }, lib.GetDataTable("SELECT MESSAGEID, DEVICEID, PID, PIDREFRESH FROM DCASMSGDEV").Rows[0].ItemArray);
    }

    [Fact]
    public void GradesAndLotsAreReusedByName()
    {
        lib.GradeEkle(1, "A Kalite");
        Assert.Equal(1, lib.GradeEkle(2, "A Kalite"));
        Assert.Equal(2, lib.GradeEkle(1, "B Kalite"));
        Assert.Equal(1, lib.GradeEkle(1, "A Kalite"));
        Assert.Equal(new[] { 2, 3 }, new[] { lib.Count("GRADE"), lib.Count("GRGRADE") });
        DateTime day = new DateTime(2024, 5, 1);
        lib.StokLotEkle(1, 1, "L-001", "", "", day, "", 1);
        Assert.Equal(1, lib.StokLotEkle(1, 1, "L-001", "", "", day, "", 1));
        Assert.Equal(2, lib.StokLotEkle(1, 1, "L-002", "", "", day, "", 1));
    }

    [Fact]
    public void UnknownNamesGiveTheNotFoundValues()
    {
        Assert.Equal(new object[] { 0, 0, "", 0, 0, 0, -999, "" }, new object[] {
            lib.GetActId("X"), lib.GetBankId("X"), lib.GetEmployeeNO("X"), lib.GetStockId("X"), lib.GetUnitId(9),
            lib.GetTblId("EXPREV", "EXPREVNO", "X", "EXPREVID"), lib.GetPSTOPCAUSEID("X"), lib.GetPSTOPCAUSENAME("X") });
        Assert.False(lib.DcasMesajEkle(9, "?", false, 0));
        Assert.Equal(0, lib.Count("DCASMSG"));
    }

    [Fact]
    public void UnitConversionWithoutRowOrDivisorIsZero()
    {
        Assert.Equal(0, lib.StokBirimCevir(1, 1, 5));   // the main unit has no row
        Assert.Equal(0, lib.StokBirimCevir(2, 2, 5));   // DIVISOR 0
    }
}
