using System;
using System.Data;
using System.Linq;
using Xunit;

// BaslikHesapla: invoice header totals from its lines (invoice 1 of the test data).
[Collection("sql")]
public class InvoiceTotalsTests
{
    private readonly GlbLibSrv lib;
    private DataRow header;
    private DataTable lines;

    public InvoiceTotalsTests(SqlServerFixture server)
    {
        lib = Db.Open(server);
        header = lib.GetDataTable("SELECT * FROM INVOICE WHERE ID = 1").Rows[0];
        lines = lib.GetDataTable("SELECT * FROM INVOICEITEM WHERE MASTERID = 1 ORDER BY ITEMNO");
    }

    private void AssertTotals(string columns, params double[] expected)
    {
        Assert.Equal(expected, columns.Split(' ').Select(c => Math.Round((double)header[c], 2)));
    }

    private void AssertLines(string column, params double[] expected)
    {
        Assert.Equal(expected, lines.Rows.Cast<DataRow>().Select(r => Math.Round((double)r[column], 2)));
    }

    [Fact]
    public void TotalsOfSeveralLinesWithDiscountsAndTwoVatRates()
    {
        // line  total  line discounts        after header 10 %           net    VAT
        // 1     100    10 %: 10         90   - 9    = 81  (disc. 19)     81     20 %: 16.20
        // 2     200    10 %, 5 %: 20+9  171  - 17.1 = 153.9 (disc. 46.1) 153.9  10 %: 15.39
        // 3     100    -                100  - 10   = 90  (disc. 10)     90     20 %: 18.00
        // gross 400, discounts 75.1, net 324.9, VAT 171 * 20 % + 153.9 * 10 % = 34.2 + 15.39 = 49.59, total 374.49
        lib.BaslikHesapla(ref header, ref lines);
        AssertTotals("GROSSTOTAL DISCOUNTSUM NETAMOUNT VATSUM TOTAL CURRTOTAL", 400, 75.1, 324.9, 49.59, 374.49, 374.49);
        AssertLines("NETTOTAL", 81, 153.9, 90);
        AssertLines("DISCOUNTTOTAL", 19, 46.1, 10);
        AssertLines("VATTOTAL", 16.2, 15.39, 18);
        Assert.All(lines.Rows.Cast<DataRow>(), r => Assert.Equal(new DateTime(2024, 5, 31), r["DUEDATE"]));   // the header's
    }

    [Fact]
    public void HeaderDiscountAmountIsSpreadAndPenniesSettled()
    {
        // 20 of discount before the 10 %: remaining 400 - 39 - 20 = 341, 10 % = 34.1, discounts 39 + 20 + 34.1 = 93.1.
        // each line's share: net after its own discount * 20 / 361, then 10 % of what remains:
        // 1: 90 - 4.98615 = 85.01385 - 8.501385 = 76.512465 (disc. 23.487535), VAT 15.30
        // 2: 171 - 9.473684 = 161.526316 - 16.152632 = 145.373684 (disc. 54.626316), VAT 14.54
        // 3: 100 - 5.540166 = 94.459834 - 9.445983 = 85.013850 (disc. 14.986150), VAT 17.00
        // line discounts round to 23.49 + 54.63 + 14.99 = 93.11: the first line gives back the cent (23.48).
        // VAT 20 %: (76.512465 + 85.013850) * 20 % = 32.31 against the lines' 32.30: the first line takes the cent (15.31);
        // its base rounds to 161.53 against the lines' 76.51 + 85.01: the last line takes the cent (85.02).
        // VAT 10 %: 145.373684 * 10 % = 14.54. Total 400 - 93.1 + 46.85 = 353.75.
        header["DISCOUNTAMOUNT"] = 20.0;
        lib.BaslikHesapla(ref header, ref lines);
        AssertTotals("DISCOUNTSUM NETAMOUNT VATSUM TOTAL", 93.1, 306.9, 46.85, 353.75);
        AssertLines("DISCOUNTTOTAL", 23.48, 54.63, 14.99);
        AssertLines("VATTOTAL", 15.31, 14.54, 17);
        AssertLines("NETTOTAL", 76.51, 145.37, 85.02);
    }

    [Fact]
    public void VatIncludedPriceWithholdingStopajAndForeignCurrency()
    {
        // one line of 120 with 20 % VAT included: net 100, VAT 20; withholding 5/10 of the VAT = 10;
        // stopaj 20 % of the gross = 24; total 120 - 20 (VAT inside) + 20 - 10 - 24 = 86; in USD at 2: 43
        lines.Rows[2].Delete();
        lines.Rows[1].Delete();
        lines.AcceptChanges();
        DataRow line = lines.Rows[0];
        line["TOTAL"] = 120.0;
        line["PRICE"] = 120.0;
        line["QUANTITY"] = 1.0;
        line["DISCOUNT1"] = 0.0;
        line["VATINCL"] = "T";
        header["DISCOUNT1"] = 0.0;
        header["WHTNUMER"] = 5.0;
        header["WHTDENOM"] = 10.0;
        header["STOPAJRATE"] = 20.0;
        header["CURRCODE"] = "USD";
        header["CURREXC"] = 2.0;
        lib.BaslikHesapla(ref header, ref lines);
        AssertTotals("GROSSTOTAL NETAMOUNT VATSUM WITHHOLDING STOPAJ TOTAL CURRTOTAL", 120, 120, 20, 10, 24, 86, 43);
        AssertLines("NETPRICE", 100);
        AssertLines("VATTOTAL", 20);
    }

    [Fact]
    public void ForeignCurrencyTotalOfLinesWithoutPrice()
    {
        // the lines' totals: 374.49 (the first case) at 3 = 124.83
        lines.Columns.Remove("PRICE");
        header["CURRCODE"] = "USD";
        header["CURREXC"] = 3.0;
        lib.BaslikHesapla(ref header, ref lines);
        AssertTotals("TOTAL CURRTOTAL", 374.49, 124.83);
    }

    [Fact]
    public void TotalRoundsDownBelowHalfACent()
    {
        // one line of 1.5 x 8.3297 = 12.49455, no discount, no VAT: 12.49
        lines.Rows[2].Delete();
        lines.Rows[1].Delete();
        lines.AcceptChanges();
        lines.Rows[0]["TOTAL"] = 12.49455;
        lines.Rows[0]["DISCOUNT1"] = 0.0;
        lines.Rows[0]["VAT"] = 0.0;
        header["DISCOUNT1"] = 0.0;
        lib.BaslikHesapla(ref header, ref lines);
        Assert.Equal(12.49, (double)header["TOTAL"]);
    }
}
