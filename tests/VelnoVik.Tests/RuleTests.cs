using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using VelnoVik;
using Xunit;

// The rules the jobs rest on, and issue 5: VelnoVik's own tables as its statements name them.
[Collection("sql")]
public class RuleTests
{
    readonly SqlServerFixture server;

    public RuleTests(SqlServerFixture server)
    {
        this.server = server;
    }

    static string S(int id)
    {
        return (string)typeof(Form1).Assembly.GetType("Lookup.IndexLookup").GetMethod("GetString", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { id });
    }

    [Fact]
    public void FieldToBooleanReadsABitColumnAsTheServerGivesIt()
    {
        Ui.Run(server, ui =>
        {
            ui.Exec("CREATE TABLE Bayrak (F BIT NULL)", "INSERT INTO Bayrak VALUES (1), (0), (NULL)");
            DataTable table = ui.Query("SELECT F FROM Bayrak");
            Assert.Equal(typeof(bool), table.Columns[0].DataType);
            GlbLibSrv lib = new GlbLibSrv();
            Assert.Equal(new[] { true, false, false }, table.Rows.Cast<DataRow>().Select(r => lib.FieldToBoolean(r[0])));
            Assert.Equal(new[] { true, true, false, false }, new object[] { "True", "true", "1", "" }.Select(lib.FieldToBoolean));
        });
    }

    [Fact]
    public void GenerateInsertWritesALiteralForEachTypeThatTheServerReadsBack()
    {
        DataTable table = new DataTable("Kayit");
        foreach (Type type in new[] { typeof(int), typeof(long), typeof(bool), typeof(DateTime), typeof(string), typeof(double), typeof(decimal), typeof(byte[]), typeof(string) })
            table.Columns.Add("C" + table.Columns.Count, type);
        table.Rows.Add(-5, 12345678901L, true, new DateTime(2024, 5, 1, 13, 45, 6, 787), "O'Brien Şube", 2.5, 1234.56m, new byte[] { 0x0A, 0xFF }, DBNull.Value);
        table.Rows.Add(0, 0L, false, new DateTime(2024, 1, 2), "", -0.125, 0m, new byte[0], "x");
        List<string> lines = SqlHelper_.GenerateInsert(table, null, null, null);
        Assert.Equal(new[]
        {
            "INSERT INTO [Kayit] ([C0], [C1], [C2], [C3], [C4], [C5], [C6], [C7], [C8]) VALUES (-5, 12345678901, 1, '2024-05-01 13:45:06.787', N'O''Brien Şube', 2.5, 1234.56, 0x0AFF, NULL);" + Environment.NewLine,
            "INSERT INTO [Kayit] ([C0], [C1], [C2], [C3], [C4], [C5], [C6], [C7], [C8]) VALUES (0, 0, 0, '2024-01-02 00:00:00.000', N'', -0.125, 0, 0x, N'x');" + Environment.NewLine,
        }, lines);

        Ui.Run(server, ui =>
        {
            ui.Exec("CREATE TABLE Kayit (C0 INT, C1 BIGINT, C2 BIT, C3 DATETIME, C4 NVARCHAR(50), C5 FLOAT, C6 DECIMAL(10,2), C7 VARBINARY(10), C8 NVARCHAR(10) NULL)");
            ui.Exec(lines.ToArray());
            DataTable back = ui.Query("SELECT * FROM Kayit ORDER BY C0");
            Assert.Equal(table.Rows[0].ItemArray, back.Rows[0].ItemArray);
            Assert.Equal(table.Rows[1].ItemArray, back.Rows[1].ItemArray);
        });

        DataTable ids = new DataTable("Kimlik");
        ids.Columns.Add("G", typeof(Guid));
        ids.Columns.Add("T", typeof(TimeSpan));
        ids.Rows.Add(new Guid("3f2504e0-4f89-11d3-9a0c-0305e82c3301"), new TimeSpan(8, 30, 0));
        Assert.Equal("INSERT INTO [Kimlik] ([G], [T]) VALUES ('3f2504e0-4f89-11d3-9a0c-0305e82c3301', '08:30:00');" + Environment.NewLine,
            SqlHelper_.GenerateInsert(ids, null, null, null).Single());
    }

    // An overnight shift (its start later than its end) holds in the evening, between its start and midnight.
    [Fact]
    public void OvernightShiftHoldsInTheEveningPart()
    {
        Ui.Run(server, ui =>
        {
            ui.Start("CREATE TABLE VARLINE (CMPID INT, LINETYPE INT, NAME NVARCHAR(20), TIMEFROM DATETIME, TIMETO DATETIME)");
            GlbLibSrv lib = ui.Field<GlbLibSrv>("dataService");
            TimeSpan from = TimeSpan.FromTicks(Math.Max(0, lib.GetDateTime().TimeOfDay.Ticks - TimeSpan.TicksPerHour));
            TimeSpan to = from < TimeSpan.FromHours(6) ? from : TimeSpan.FromHours(6);
            ui.Exec("INSERT INTO VARLINE VALUES (" + lib.Companyid + ", 2, N'Gece', '2000-01-01 " + from.ToString(@"hh\:mm\:ss") + "', '2000-01-01 " + to.ToString(@"hh\:mm\:ss") + "')");
            Assert.True(lib.GetVardiyaDogrumu("Gece", ""));
            Assert.False(lib.GetVardiyaDogrumu("Gündüz", ""));
        });
    }

    // Jobs 4 and 6: the report of a category with no documents yet is shown (there is no first document to read).
    [Fact]
    public void ReportOfACategoryWithNoDocumentsIsShown()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Ui.PushNotifySchema());
            ui.Tab(1);
            // Ziyaretler has no document type: its report is shown without a document table
            foreach ((string category, string name) in new[] { ("Tahsilat Fişi", "Tahsilat"), ("Ziyaretler", "Ziyaret"), ("Stok Kartı", "Stok") })
            {
                Ui.Select(ui.Find<ComboBox>("categoryCombo"), category);
                ui.Find<TextBox>("NameTextBox").Text = name;
                ui.Click("reportSaveButton");
                Ui.CellClick(ui.Find<DataGridView>("reportGrid"), 0, 0);
                ui.Click("showReportButton");
                Form viewer = JobTests.Viewer();
                Assert.Equal("Rapor - " + name, viewer.Text);
                viewer.Dispose();
            }
        });
    }

    [Fact]
    public void AmountInWordsByGroupsOfThreeWithKurus()
    {
        Ui.Run(server, ui =>
        {
            using (Form1 form = new Form1())
            {
                Assert.Equal(new[] { "YÜZTL", "BİNTL", "BİRMİLYONBİNTL", "YİRMİBİRTLBEŞKURUŞ", "ELLİKURUŞ", "İKİBİNYÜZONTL" },
                    new[] { 100, 1000, 1001000, 21.05, 0.5, 2110 }.Select(form.yaziyaCevir));
            }
        });
    }

    // Issue 5: every CREATE of VelnoVik's own tables runs (the start-up on an empty database runs each), and every
    // column that a statement, an insert or an added column names is one of its table's columns.
    [Fact]
    public void OwnTablesAreCreatedWithEveryColumnTheStatementsName()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            Dictionary<string, string[]> columns = ui.Query("SELECT TABLE_NAME, COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS").Rows.Cast<DataRow>()
                .GroupBy(r => (string)r[0], r => (string)r[1]).ToDictionary(g => g.Key, g => g.ToArray());
            Func<string, int[], string[]> missing = (table, ids) => ids.Select(S).Where(c => !columns[table].Contains(c)).ToArray();
            Func<string, int[]> added = name => ((int[,])typeof(Form1).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Cast<int>().Where((v, i) => i % 2 == 0).ToArray();

            Assert.Empty(missing(S(17160), new[] { 24104, 20044, 24016, 20152, 24120, 24004, 23972 }));
            Assert.Empty(missing(S(17474), new[] { 31808, 31824, 24604, 24624 }));
            Assert.Empty(missing(S(17668), added("installationColumns").Concat(new[] { 24870, 24892, 18438, 18510, 18380, 18416, 18532, 18604, 18640, 18796,
                18834, 18930, 18956, 19010, 19054, 19102, 19164, 19206, 19238, 19268, 19298, 19326, 19408, 19368, 19444, 18866, 31994 }).ToArray()));
            Assert.Empty(missing(S(19500), added("deviceColumns").Concat(new[] { 26002 }).ToArray()));
            Assert.Empty(missing(S(7568), added("reportColumns").Concat(new[] { 20044, 25220, 20152, 29752, 30824, 30954 }).ToArray()));
            Assert.Empty(missing(S(20694), added("detailColumns")));

            // the whole statements and the ones the handlers put together, with sample values
            string[] statements =
            {
                S(20550), S(21074), S(21146), S(21224), S(24814), S(31000), S(31136), S(31190), S(31934), S(24140) + "1", S(24216) + "1",
                S(24296) + "1" + S(24364) + "1" + S(24398) + "1", S(24424) + "1" + S(24564), S(23466) + "1" + S(23548), S(23466) + "1" + S(25254),
                S(25090) + "1" + S(25176) + "x" + S(84), S(29950) + "1" + S(30028) + "x" + S(84), S(30724) + "x" + S(84),
                S(30848) + "x" + S(30926) + "1", S(31708).Replace("@PageName", "'x'"), S(31060), S(31844).Replace("@Id", "1"),
                "UPDATE " + S(7568) + " SET " + S(29752) + " = 'x' WHERE " + S(20044) + " = 1 AND " + S(20152) + " = 'x'",
            };
            foreach (string statement in statements)
                ui.Exec(statement);
        });
    }
}
