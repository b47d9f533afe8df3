using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

// Conversions and formatting: the documented values, and the fallback each gives on bad input.
public class ConversionTests
{
    private readonly GlbLibSrv lib = new GlbLibSrv();

    [Fact]
    public void ValuesConvertAndFormat()
    {
        Assert.Equal(42, lib.StrToInt("42"));
        Assert.Equal(3, lib.StrToInt(2.6.ToString()));   // rounded
        Assert.Equal(2.5, lib.StrToFloat(2.5.ToString()));
        Assert.Equal(new DateTime(2024, 5, 1, 8, 30, 0), lib.StrToDateTime("2024-05-01 08:30"));
        Assert.True(lib.FieldToBoolean("T"));
        Assert.Equal("08:30:00", lib.TimeKontrol("08:30:00"));
        Assert.Equal("1 D  1 sa  1 d  1 sn", lib.GetTarihFormatliSn("90061"));
        Assert.Equal("***7", lib.BasaKarakterEkle("7", "*", 4));
        Assert.Equal("0007", lib.BasaSifirEkle("7", 4));
        Assert.Equal("Cagri Sukur Ogun CSGOU", lib.TurkceToEng("Çağrı Şükür Öğün ÇŞĞÖÜ"));
        Assert.Equal(45413, lib.DateTimeToInt(new DateTime(2024, 5, 1, 13, 0, 0)));
        Assert.Equal(new DateTime(2024, 5, 1), lib.IntToDateTime(45413));
        Assert.Equal(30615, lib.TimeToInt(new DateTime(2024, 5, 1, 8, 30, 15)));
        Assert.Equal(2.5, lib.Bolme(5, 2));
    }

    [Fact]
    public void BadInputGivesTheFallbacks()
    {
        Assert.Equal(new[] { 0, 0, 0 }, new[] { lib.StrToInt("abc"), lib.StrToInt(""), lib.StrToInt(null) });
        Assert.Equal(new[] { 0.0, 0.0, 0.0 }, new[] { lib.StrToFloat("abc"), lib.StrToFloat(""), lib.FieldToFloat(DBNull.Value) });
        Assert.Equal(DateTime.MinValue, lib.StrToDateTime("31.02"));
        Assert.Equal(new DateTime(1900, 1, 1), lib.FieldToDateTime(DBNull.Value));
        Assert.Equal(TimeSpan.Zero, lib.StrToTimeSpan("xx"));
        Assert.Equal(new[] { false, false, false }, new[] { lib.FieldToBoolean("F"), lib.FieldToBoolean(""), lib.FieldToBoolean(null) });
        Assert.Equal(new[] { "00:00:00", "00:00:00" }, new[] { lib.TimeKontrol("  :  :  "), lib.TimeKontrol("25:99") });
        Assert.Equal(new[] { "", "" }, new[] { lib.GetTarihFormatliSn(""), lib.GetTarihFormatliSn("abc") });
        Assert.Equal(0.0, lib.Bolme(5, 0));
    }

    [Fact]
    public void TableRowBecomesParametersAndIsCopiedByColumnName()
    {
        DataTable table = new DataTable();
        table.Columns.Add("ID", typeof(int));
        table.Columns.Add("BIGV", typeof(long));
        table.Rows.Add(1, 5000000000L);
        Assert.Equal(new object[] { 1, 5000000000L }, lib.DataTableToArrayList(table, "T").Cast<SqlParameter>().Select(p => p.Value));
        Assert.Equal(new object[] { 1, 5000000000L }, lib.DataTableToArrayList(table, "T", 0).Cast<SqlParameter>().Select(p => p.Value));
        DataTable dest = table.Clone();
        DataRow copy = dest.NewRow();
        lib.KarsilikliAlanYaz(table, dest, table.Rows[0], copy);
        Assert.Equal(new object[] { 1, 5000000000L }, copy.ItemArray);
    }

    [Fact]
    public void EitherDecimalSeparatorIsAccepted()
    {
        Assert.Equal(new[] { 2.5, 2.5, 0.0 }, new[] { lib.StrToFloatWithDesSep("2,5"), lib.StrToFloatWithDesSep("2.5"), lib.StrToFloatWithDesSep(",") });
    }
}
