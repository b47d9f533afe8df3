using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Data.ConnectionUI;
using Newtonsoft.Json.Linq;
using PushBulletSQL;
using VelnoVik;
using Xunit;

// One test a job (PLAN.md, "The jobs", VelnoVik 1-14), through the main window as the program joins it.
[Collection("sql")]
public class JobTests
{
    readonly SqlServerFixture server;

    public JobTests(SqlServerFixture server)
    {
        this.server = server;
    }

    const string Pages = "CREATE TABLE MobilSayfalar (PageId INT IDENTITY(1,1) NOT NULL PRIMARY KEY, PageName NVARCHAR(100) NOT NULL);" +
        " INSERT INTO MobilSayfalar (PageName) VALUES (N'Satış'), (N'Stok'), (N'Cari'), (N'Stok Sayım')";

    static string[] Columns(Ui ui, string table)
    {
        return ui.Query("SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '" + table + "'")
            .Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
    }

    [Fact]
    public void Job1_StartCreatesTablesAddsMissingColumnsAndFillsThePageList()
    {
        Ui.Run(server, ui =>
        {
            new GlbLibSrv { ProgramPath = Application.StartupPath }.XmlDegerYaz("Ayarlar", "CompanyId", "5");
            ui.Start(Pages,
                "CREATE TABLE MobilRaporlar (Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, Type INT NULL, Active BIT NULL, Description NVARCHAR(200) NULL, Layout NVARCHAR(MAX) NULL)",
                "CREATE TABLE MobilParametre (Summary BIT NULL, ShowDetails BIT NULL)",
                "CREATE TABLE Company (Id INT NULL, FirmNo INT NULL)", "INSERT INTO Company VALUES (3, 4), (7, 5)");

            Assert.Equal(7, ui.Field<GlbLibSrv>("dataService").Cperiodid);

            foreach (string table in new[] { "MobilYetki", "MobilCihazlar", "MobilDetaylar" })
                Assert.NotEmpty(Columns(ui, table));
            Assert.Contains("ReportVd", Columns(ui, "MobilRaporlar"));
            Assert.Contains("UnAutUsers", Columns(ui, "MobilRaporlar"));
            Assert.Contains("CodeNumber", Columns(ui, "MobilParametre"));
            Assert.Contains("RequireFields", Columns(ui, "MobilParametre"));
            ComboBox pages = ui.Find<ComboBox>("pageComboBox");
            Assert.Equal(new[] { "Cari", "Satış", "Stok", "Stok Sayım" }, pages.Items.Cast<object>().Select(pages.GetItemText));
            Assert.Equal(28, ui.Find<ComboBox>("categoryCombo").Items.Count);
            Assert.Empty(ui.Messages);
        });
    }

    [Fact]
    public void Job1_WrongServerShowsTheMessageThenTheConnectionDialogAndConnectsWithTheChoice()
    {
        Ui.Run(server, ui =>
        {
            ui.Exec(Pages);
            Ui.WriteSettings("127.0.0.1,1", ui.Database);
            string shown = null;
            ui.OnDialog = f =>
            {
                DataConnectionDialog dialog = (DataConnectionDialog)f;
                shown = dialog.ConnectionString;
                dialog.ConnectionString = ui.ConnectionString;
                return DialogResult.OK;
            };
            ui.Form = new Form1();
            ui.Form.Show();

            Assert.Equal(new[] { "Veritabanına bağlanılamadı. Bağlantı ayarlarını kontrol edin." }, ui.Messages);
            Assert.Contains("127.0.0.1,1", shown);
            Configuration.XmlSettingsStore settings = new Configuration.XmlSettingsStore();
            Assert.Equal(server.ServerName, settings.ReadSetting("Ayarlar", "ServerName"));
            Assert.Equal(ui.Database, settings.ReadSetting("Ayarlar", "DatabaseName"));
            Assert.Equal("sa", settings.ReadSetting("Ayarlar", "Sqluser"));
            Assert.Equal(4, ui.Find<ComboBox>("pageComboBox").Items.Count);
            Assert.NotEmpty(Columns(ui, "MobilYetki"));
        });
    }

    // Step 1 of the permission screen for a page: the page chosen, "İleri >" clicked.
    static void OpenPage(Ui ui, string page)
    {
        Ui.Select(ui.Find<ComboBox>("pageComboBox"), page);
        ui.Click("nextButton");
    }

    static bool[] Checks(CheckedListBox list)
    {
        return Enumerable.Range(0, list.Items.Count).Select(list.GetItemChecked).ToArray();
    }

    [Fact]
    public void Job2_PagePermissionsSaveShowToggleCheckAllAndDelete()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Pages);
            OpenPage(ui, "Satış");
            ComboBox category = ui.Find<ComboBox>("categoryCombo");
            CheckedListBox rights = ui.Find<CheckedListBox>("permissionList");
            ComboBox folder = ui.Find<ComboBox>("folderComboBox");
            CheckBox visible = ui.Find<CheckBox>("VisibleCheckBox");
            Ui.Select(category, "Stok Kartı");
            Assert.Equal(new[] { "Ekle", "Sil", "Düzelt", "Alış Fiyatını Görebilir" }, rights.Items.Cast<string>());
            ui.Click("saveButton");
            Assert.Equal("Lütfen bir logo seçiniz.", ui.Messages.Single());

            rights.SetItemChecked(0, true);
            rights.SetItemChecked(2, true);
            rights.SetItemChecked(3, true);
            folder.Text = "Depo";
            Ui.Select(ui.Find<ComboBox>("logoComboBox"), "box");
            visible.Checked = true;
            ui.Click("saveButton");
            DataRow row = ui.Query("SELECT * FROM MobilYetki").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { 1, 301, "Stok Kartı", true, "Transaction/Save", "box" },
                new[] { "PageId", "Type", "Description", "Visible", "ServiceName", "Logo" }.Select(c => row[c]));
            JObject aut = JObject.Parse((string)row["Aut"]);
            Assert.Equal(new[] { true, false, true, true, false, false }, new[] { "Add", "Delete", "Edit", "BuyPriceView", "isCanDiscount", "isAbleChangePrice" }.Select(k => (bool)aut[k]));
            Assert.Equal("Depo", (string)aut["Folder"]);

            // shown again when the category is chosen again
            Ui.Select(category, "Cari Kartı");
            Assert.Equal(new bool[4], Checks(rights));
            folder.Text = "";
            visible.Checked = false;
            Ui.Select(category, "Stok Kartı");
            Assert.Equal(new[] { true, false, true, true }, Checks(rights));
            Assert.Equal("Depo", folder.Text);
            Assert.True(visible.Checked);
            Assert.Equal("box", ui.Find<ComboBox>("logoComboBox").Text);
            Assert.Equal(ColorTranslator.FromHtml("#1E88E5").ToArgb(), ui.Find<Panel>("colorPanel").BackColor.ToArgb());

            // a second category, then the page's flag toggled in the grid (column 1)
            Ui.Select(category, "Cari Kartı");
            rights.SetItemChecked(3, true);
            Ui.Select(ui.Find<ComboBox>("logoComboBox"), "user");
            ui.Click("saveButton");
            Assert.Equal(2, (int)ui.Scalar("SELECT COUNT(*) FROM MobilYetki WHERE PageId = 1"));
            DataGridView grid = ui.Find<DataGridView>("mainGrid");
            Ui.CellClick(grid, 1, 0);
            Assert.False((bool)ui.Scalar("SELECT Visible FROM MobilYetki WHERE Type = 301"));
            Assert.Equal("Stok Kartı", category.Text);
            Assert.False(visible.Checked);

            // check / uncheck all: the grid's menu sets every row's flag, the list's menu every permission
            ContextMenuStrip gridMenu = Ui.RightClick(grid);
            gridMenu.Items[0].PerformClick();
            gridMenu.Close();
            Assert.Equal(2, (int)ui.Scalar("SELECT COUNT(*) FROM MobilYetki WHERE Visible = 1"));
            ContextMenuStrip listMenu = Ui.RightClick(rights);
            listMenu.Items[0].PerformClick();
            Assert.All(Checks(rights), Assert.True);
            listMenu.Items[1].PerformClick();
            listMenu.Close();
            Assert.All(Checks(rights), Assert.False);

            // delete the current row
            grid.CurrentCell = grid.Rows[0].Cells[0];
            ui.Click("deleteButton");
            Assert.Equal(401, (int)ui.Scalar("SELECT Type FROM MobilYetki WHERE PageId = 1"));
            Assert.Equal(1, (int)ui.Scalar("SELECT COUNT(*) FROM MobilYetki"));
            Assert.Equal(1, grid.Rows.Count);
        });
    }

    [Fact]
    public void Job3_CopyPermissionsToThePagesChosenInTheFilteredList()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Pages);
            ui.Exec("INSERT INTO MobilYetki (PageId, Type, Description, Visible, ServiceName, Logo, Aut) VALUES" +
                " (1, 301, N'Stok Kartı', 1, 'Transaction/Save', 'box', '{\"Add\":true}'), (1, 401, N'Cari Kartı', 0, 'Print/LetterHead', 'user', '{\"Edit\":true}')");
            OpenPage(ui, "Satış");
            ui.Click("copyButton");
            Assert.Equal("Satış sayfasının yetkilerinin kopyalanacağı sayfaları seçin.", ui.Find<Label>("noteLabel").Text);
            CheckedListBox pages = ui.Find<CheckedListBox>("pageListBox");
            Assert.Equal(new[] { "Cari = 3", "Stok = 2", "Stok Sayım = 4" }, pages.Items.Cast<string>());
            TextBox filter = ui.Find<TextBox>("filterBox");
            filter.Text = "Stok";
            Assert.Equal(new[] { "Stok = 2", "Stok Sayım = 4" }, pages.Items.Cast<string>());
            pages.SetItemChecked(1, true);
            ui.Click("applyCopyButton");

            Assert.Equal("Yetkiler kopyalandı.", ui.Messages.Single());
            string Rows(int page) => string.Join("; ", ui.Query("SELECT Type, Visible, Logo, Aut FROM MobilYetki WHERE PageId = " + page + " ORDER BY Type")
                .Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
            Assert.Equal(Rows(1), Rows(4));
            Assert.Equal("301,True,box,{\"Add\":true}; 401,False,user,{\"Edit\":true}", Rows(4));
            Assert.Equal("", Rows(2) + Rows(3));
            filter.Text = "";
            Assert.Equal(3, pages.Items.Count);
        });
    }

    [Fact]
    public void Job4_ReportDefinitionsSaveNewAndExistingSelectAndDelete()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            ui.Tab(1);
            ComboBox category = ui.Find<ComboBox>("categoryCombo");
            TextBox name = ui.Find<TextBox>("NameTextBox");
            CheckBox active = ui.Find<CheckBox>("ActiveCheckBox");
            DataGridView grid = ui.Find<DataGridView>("reportGrid");
            Ui.Select(category, "CRM");
            Assert.Equal("CRM için rapor tanımlanamaz.", ui.Messages.Last());
            Assert.Equal(0, category.SelectedIndex);
            Ui.Select(category, "Satış Faturası");
            ui.Click("reportSaveButton");
            Assert.Equal("Lütfen rapor adını giriniz.", ui.Messages.Last());

            name.Text = "Fatura B";
            active.Checked = true;
            ui.Click("reportSaveButton");
            active.Checked = false;
            ui.Click("reportSaveButton");
            name.Text = "Fatura A";
            ui.Click("reportSaveButton");
            Assert.Equal("101,False,Fatura A; 101,False,Fatura B", string.Join("; ", ui.Query("SELECT Type, Active, Description FROM MobilRaporlar ORDER BY Description")
                .Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray))));
            Assert.Equal(new[] { "Fatura A", "Fatura B" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["nameColumn"].Value));

            ui.Exec("UPDATE MobilRaporlar SET Active = 1 WHERE Description = 'Fatura B'");
            Ui.Select(category, "Cari Kartı");
            Assert.Equal("Cari Hesap Ekstresi", name.Text);
            Assert.False(name.Enabled);
            Assert.Equal(0, grid.Rows.Count);
            Ui.Select(category, "Satış Faturası");
            Ui.CellClick(grid, 0, 1);
            Assert.Equal("Fatura B", name.Text);
            Assert.True(active.Checked);

            ui.Replies.Enqueue(DialogResult.No);
            ui.Click("reportDeleteButton");
            Assert.Equal(2, grid.Rows.Count);
            ui.Click("reportDeleteButton");
            Assert.Equal("\"Fatura B\" adlı rapor silinecek. Emin misiniz?", ui.Messages.Last());
            Assert.Equal("Fatura A", ui.Scalar("SELECT Description FROM MobilRaporlar"));
            Assert.Equal(1, grid.Rows.Count);
        });
    }

    [Fact]
    public void Job5_BarredUsersAreChosenInFrmUnAutUsersAndStoredOnTheReportRow()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Ui.PushNotifySchema().Concat(new[] {
                "INSERT INTO mom.Users (KullaniciID, KullaniciAdi) VALUES (1, N'Ali'), (2, N'Veli'), (3, N'Can Kaya')",
                "INSERT INTO mom.PDA_YetkiliKullanicilar (KullaniciID, Aktif) VALUES (1, 1), (2, 0), (3, 1)" }).ToArray());
            ui.Tab(1);
            Ui.Select(ui.Find<ComboBox>("categoryCombo"), "Satış Faturası");
            ui.Find<TextBox>("NameTextBox").Text = "Fatura";
            ui.Click("reportSaveButton");

            string[] items = null;
            bool[] checks = null;
            ui.OnDialog = f =>
            {
                CheckedListBox users = ((frmUnAutUsers)f).chkDestUserList;
                items = users.Items.Cast<string>().ToArray();
                checks = Checks(users);
                users.SetItemChecked(1, false);
                return DialogResult.OK;
            };
            ui.Click("unAuthUsersButton");
            Assert.Equal(new[] { "Ali = 1", "Can Kaya = 3" }, items);
            Assert.Equal(new[] { true, true }, checks);
            string Stored() => Encoding.UTF8.GetString(Convert.FromBase64String((string)ui.Scalar("SELECT UnAutUsers FROM MobilRaporlar")));
            Assert.Equal("{\"UnAutUserList\":[{\"UserId\":\"3\"}]}", Stored());

            ui.OnDialog = f =>
            {
                checks = Checks(((frmUnAutUsers)f).chkDestUserList);
                ((frmUnAutUsers)f).chkDestUserList.SetItemChecked(0, false);
                return DialogResult.Cancel;
            };
            ui.Click("unAuthUsersButton");
            Assert.Equal(new[] { true, false }, checks);
            Assert.Equal("{\"UnAutUserList\":[{\"UserId\":\"3\"}]}", Stored());
        });
    }

    static readonly string[] ReportData =
    {
        "INSERT INTO COMPANY (COMPANYID, COMPANYNAME, CURRCODE, CPERIODID) VALUES (1, N'Örnek A.Ş.', 'TL', 7)",
        "INSERT INTO COMPANYPARAM (COMPANYID, PARAMNO, PARAMVAL) VALUES (1, 1, 'x')",
        "INSERT INTO ACT (COMPANYID, ACTID, ACTNO, ACTNAME) VALUES (1, 1, 'C001', N'Yıldız Market')",
        "INSERT INTO EMPLOYEE (COMPANYID, EMPLOYEEID, EMPLOYEENO, EMPLOYEENAME) VALUES (1, 1, 'P01', N'Ayşe')",
        "INSERT INTO STOCK (COMPANYID, STOCKID, STOCKNO, STOCKNAME, UNITID) VALUES (1, 1, 'S001', 'Vida', 1), (1, 2, 'S002', 'Somun', 1)",
        "INSERT INTO BANK (COMPANYID, BANKID, BANKNAME) VALUES (1, 1, 'Ziraat')",
        "INSERT INTO ROOT (ROOT, ROOTNAME) VALUES (101, N'Satış faturası')",
        "INSERT INTO INVOICE (COMPANYID, CPERIODID, ROOTACTTYPE, BRNO, ACTID) VALUES (1, 7, 101, 'F1', 1), (1, 7, 101, 'F2', 1)",
        "INSERT INTO INVOICEITEM (MASTERID, ITEMNO, STOCKID, QUANTITY, VAT, VATTOTAL) VALUES (1, 1, 1, 5, 20, 10), (2, 1, 1, 2, 20, 4), (2, 2, 2, 1, 10, 1)",
    };

    internal static Form Viewer()
    {
        return Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "StiViewerForm");
    }

    static string Tables(Form viewer)
    {
        return string.Join(" ", viewer.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>()
            .Select(p => p.Text + ":" + (p.Controls.OfType<DataGridView>().Select(g => ((DataTable)g.DataSource).Rows.Count.ToString()).SingleOrDefault() ?? "-")));
    }

    [Fact]
    public void Job6_ShowAndDesignAReportWithItsDataAndStoreTheLayoutOnSave()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Ui.PushNotifySchema().Concat(ReportData).ToArray());
            ui.Tab(1);
            Ui.Select(ui.Find<ComboBox>("categoryCombo"), "Satış Faturası");
            ui.Find<TextBox>("NameTextBox").Text = "Fatura";
            ui.Click("reportSaveButton");
            DataGridView grid = ui.Find<DataGridView>("reportGrid");
            Ui.CellClick(grid, 0, 0);

            ui.Click("showReportButton");
            Form viewer = Viewer();
            Assert.Equal("Rapor - Fatura", viewer.Text);
            Assert.Equal("Belge:1 Firma:1 Parametre:1 KdvOzet:2 Baslik:1 Cari:1 Eleman:1 CariHareketler:0 Tahsilatlar:0 Detay:2 Stoklar:2 Banka:1 FisTurleri:1", Tables(viewer));
            viewer.Dispose();

            // the designer "Tasarla" opens: a variable and a data source added, then "Kaydet" (the layout, its variables
            // and data sources on the report row) and "Farklı Kaydet" (the layout to the file chosen)
            string[] data = null;
            string file = Path.Combine(server.DataDir, ui.Database + ".mrt");
            ui.OnDialog = f =>
            {
                if (Ui.CommonDialogOf(f) != null)
                    return Ui.ChooseFile(f, file);
                data = Ui.All(f).OfType<ListBox>().Single().Items.Cast<string>().ToArray();
                DataGridView[] grids = Ui.All(f).OfType<DataGridView>().ToArray();
                grids[0].Rows.Add("FisNo", "Fiş No", "System.Int32", "2", null, "Belgeler.ID", null);
                grids[1].Rows.Add("Belgeler", "Veritabani", "SELECT ID, BRNO FROM INVOICE WHERE ID = {FisNo}");
                Button[] buttons = Ui.All(f).OfType<Button>().ToArray();
                f.BeginInvoke((Action)(() =>
                {
                    buttons.Single(b => b.Text == "Kaydet").PerformClick();
                    buttons.Single(b => b.Text == "Farklı Kaydet").PerformClick();
                    f.Close();
                }));
                return DialogResult.None;
            };
            ui.Click("designButton");
            Assert.Contains("Veri: Veritabani.Detay (2 satır)", data);
            string layout = (string)ui.Scalar("SELECT Layout FROM MobilRaporlar WHERE Type = 101 AND Description = N'Fatura'");
            Assert.Equal(File.ReadAllText(file), Encoding.UTF8.GetString(Convert.FromBase64String(layout)));
            Assert.Equal("{\"Variables\":[{\"Name\":\"FisNo\",\"Alias\":\"Fiş No\",\"VarType\":\"Int32\",\"Value\":\"2\",\"ValueColumn\":\"\",\"KeyColumn\":\"Belgeler.ID\","
                + "\"BindingSQL\":\"SELECT ID, BRNO FROM INVOICE WHERE ID = {FisNo}\",\"AddOn\":\"\"}],\"dataSources\":[{\"Name\":\"Belgeler\",\"SQL\":\"SELECT ID, BRNO FROM INVOICE WHERE ID = {FisNo}\"}]}",
                (string)ui.Scalar("SELECT ReportVd FROM MobilRaporlar WHERE Type = 101 AND Description = N'Fatura'"));

            ui.Click("showReportButton");
            viewer = Viewer();
            Assert.EndsWith("Belgeler:- Değişkenler:1", Tables(viewer));
            viewer.Dispose();
        });
    }

    [Fact]
    public void Job7_SettingsTabSavesAndLoadsTheInstallParametersAndTheTitle()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            ui.Tab(2);
            Assert.Equal(0, ui.Find<ComboBox>("TypeComboBox").SelectedIndex);
            string[] boxes = { "SummaryCheckBox", "PrintCheckBox", "LockCheckBox", "extraCheckBox", "ArchiveCheckBox" };
            foreach (string box in boxes)
                ui.Find<CheckBox>(box).Checked = true;
            ui.Find<TextBox>("TitleTextBox").Text = "VelnoVik Deneme";
            ui.Find<TextBox>("CodeTextBox").Text = "12";
            ui.Find<ComboBox>("TypeComboBox").SelectedIndex = 2;
            ui.Find<ComboBox>("StatusComboBox").Text = "Pasif";
            ui.Find<TextBox>("AmountTextBox").Text = "150";
            ui.Find<TextBox>("ContactTextBox").Text = "Ali";
            ui.Click("applyButton");

            Assert.Equal("Parametreler kaydedildi.", ui.Messages.Single());
            DataRow row = ui.Query("SELECT * FROM MobilParametre").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { true, false, true, true, true, true, false, 12.0, 2, "Pasif", "150", "Ali" },
                new[] { "Summary", "ShowDetails", "CanPrint", "LockRecords", "OptionEnabled", "Archive", "Hidden", "CodeNumber", "ListType", "StatusText", "Amount", "ContactName" }.Select(c => row[c]));
            Assert.Equal("VelnoVik Deneme", Ui.XmlValue("Title"));

            ui.Tab(0);
            foreach (string box in boxes)
                ui.Find<CheckBox>(box).Checked = false;
            ui.Find<TextBox>("TitleTextBox").Text = ui.Find<TextBox>("CodeTextBox").Text = ui.Find<TextBox>("ContactTextBox").Text = "";
            ui.Tab(2);
            Assert.All(boxes, b => Assert.True(ui.Find<CheckBox>(b).Checked));
            Assert.False(ui.Find<CheckBox>("DetailsCheckBox").Checked);
            Assert.Equal(new[] { "VelnoVik Deneme", "12", "Ali", "Pasif", "150" },
                new[] { "TitleTextBox", "CodeTextBox", "ContactTextBox", "StatusComboBox", "AmountTextBox" }.Select(n => ui.Find<Control>(n).Text));
            Assert.Equal(2, ui.Find<ComboBox>("TypeComboBox").SelectedIndex);
        });
    }

    [Fact]
    public void Job8_LogosAreFetchedShownInTheChosenColourPreviewedAndFetchedAll()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Pages);
            OpenPage(ui, "Satış");
            ComboBox logo = ui.Find<ComboBox>("logoComboBox");
            PictureBox picture = ui.Find<PictureBox>("logoPictureBox");
            Panel colour = ui.Find<Panel>("colorPanel");
            string dir = Path.Combine(Application.StartupPath, "Logo");
            Ui.Select(logo, "price tag");
            Assert.True(File.Exists(Path.Combine(dir, "price tag.png")));
            Assert.Equal(colour.BackColor.ToArgb(), ((Bitmap)picture.Image).GetPixel(10, 10).ToArgb());

            ui.OnDialog = f =>
            {
                ((ColorDialog)Ui.CommonDialogOf(f)).Color = Color.FromArgb(200, 30, 40);
                return Ui.Accept(f);
            };
            ui.Click("pickColorButton");
            Assert.Equal(Color.FromArgb(200, 30, 40).ToArgb(), colour.BackColor.ToArgb());
            Assert.Equal("#C81E28", colour.Tag);
            Assert.Equal(Color.FromArgb(200, 30, 40).ToArgb(), ((Bitmap)picture.Image).GetPixel(10, 10).ToArgb());

            Assert.Equal(Color.Black.ToArgb(), picture.BackColor.ToArgb());
            System.Reflection.MethodInfo click = typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            click.Invoke(picture, new object[] { EventArgs.Empty });
            Assert.Equal(Color.White.ToArgb(), picture.BackColor.ToArgb());
            click.Invoke(picture, new object[] { EventArgs.Empty });
            Assert.Equal(Color.Black.ToArgb(), picture.BackColor.ToArgb());

            ui.Click("fetchAllButton");
            Assert.Equal(logo.Items.Cast<string>().Select(n => n + ".png").OrderBy(n => n),
                Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal("logout", logo.Text);
        });
    }

    [Fact]
    public void Job9_TablesAreExportedToInsertScriptsAndAScriptFileRuns()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            ui.Exec("INSERT INTO MobilRaporlar (Type, Active, Description, Layout) VALUES (101, 1, N'Fatura ''A''', 'e30=')",
                "INSERT INTO MobilYetki (PageId, Type, Description, Visible, ServiceName, Logo, Aut) VALUES (1, 301, N'Stok Kartı', 1, 'Transaction/Save', 'box', '{\"Add\":true}')",
                "INSERT INTO MobilParametre (Summary, CodeNumber, StatusText) VALUES (1, 2.5, N'Aktif')");
            ToolStripSplitButton export = (ToolStripSplitButton)ui.Find<ToolStrip>("mainToolStrip").Items.Cast<ToolStripItem>().Single(i => i.Text == "Tabloları Dışa Aktar");
            export.PerformButtonClick();
            string dir = Path.Combine(Application.StartupPath, "Yedek");
            Assert.Equal("Tablolar dışa aktarıldı: " + Application.StartupPath + "/Yedek", ui.Messages.Single());
            string Script(string table) => File.ReadAllText(Directory.GetFiles(dir, table + "_*.sql").Single());
            Assert.Equal("INSERT INTO [MobilYetki] ([PageId], [Type], [Description], [Visible], [ServiceName], [Logo], [Aut]) VALUES"
                + " (1, 301, N'Stok Kartı', 1, N'Transaction/Save', N'box', N'{\"Add\":true}');" + Environment.NewLine, Script("MobilYetki"));
            Assert.Equal(Environment.NewLine + "SET IDENTITY_INSERT MobilRaporlar ON" + Environment.NewLine
                + "INSERT INTO [MobilRaporlar] ([Id], [Type], [Active], [Description], [Layout], [ReportVd], [UnAutUsers]) VALUES (1, 101, 1, N'Fatura ''A''', N'e30=', NULL, NULL);"
                + Environment.NewLine, Script("MobilRaporlar"));
            Assert.StartsWith("INSERT INTO [MobilParametre] ([Summary], [ShowDetails], [CodeNumber], [ListType], ", Script("MobilParametre"));
            Assert.Contains(") VALUES (1, NULL, 2.5, NULL, ", Script("MobilParametre"));

            // the MobilYetki script run back after the row is gone
            ui.Exec("DELETE FROM MobilYetki");
            string yetki = Directory.GetFiles(dir, "MobilYetki_*.sql").Single();
            ui.OnDialog = f => Ui.ChooseFile(f, yetki);
            export.DropDownItems[0].PerformClick();
            Assert.Equal("Betik çalıştırıldı.", ui.Messages.Last());
            Assert.Equal("1,301,Stok Kartı,True,Transaction/Save,box,{\"Add\":true}", string.Join(",", ui.Query("SELECT * FROM MobilYetki").Rows[0].ItemArray));

            string wrong = Path.Combine(dir, "yanlis.sql");
            File.WriteAllText(wrong, "INSERT INTO Olmayan VALUES (1)");
            ui.OnDialog = f => Ui.ChooseFile(f, wrong);
            export.DropDownItems[0].PerformClick();
            Assert.StartsWith("Betik çalıştırılamadı: ", ui.Messages.Last());
        });
    }

    [Fact]
    public void Job10_UrlGeneratorStoresItsSettingsAndMakesTheUrls()
    {
        Ui.Run(server, ui =>
        {
            ui.Start("CREATE TABLE sys_mobileadm_svc (svc_Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY, svc_CmpHtlId NVARCHAR(20) NOT NULL, svc_ActId NVARCHAR(100) NULL, svc_ActName NVARCHAR(100) NULL)",
                "INSERT INTO sys_mobileadm_svc (svc_CmpHtlId, svc_ActId, svc_ActName) VALUES ('C1', '15', N'Bayi A'), ('C1', '17', N'Bayi C'), ('C2', '16', N'Bayi B')");
            string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
            string head = B64("https://10.0.0.5:8080/jboss-net/services/Logo") + "|" + B64("C1") + "|" + B64("KEY");
            ui.OnDialog = f =>
            {
                frmurlgenetor form = (frmurlgenetor)f;
                Assert.Equal("", form.edtapikey.Text + form.TdsIpInput.Text + form.edtcompany.Text);
                form.edtapikey.Text = "KEY";
                form.TdsIpInput.Text = "10.0.0.5";
                form.edtcompany.Text = "C1";
                return DialogResult.OK;
            };
            ui.Menu("URL Oluşturucu...");
            Assert.Equal(new[] { "KEY", "10.0.0.5", "C1" }, new[] { "ApiKey", "WebServiceIp", "CompanyCode" }.Select(Ui.XmlValue));

            string[] urls = null;
            string actId = null;
            ui.OnDialog = f =>
            {
                frmurlgenetor form = (frmurlgenetor)f;
                urls = ((DataGridView)form.Controls.Find("dtgUserlist", true).Single()).Rows.Cast<DataGridViewRow>().Select(r => r.Cells["svc_ActId"].Value.ToString()).ToArray();
                ((ComboBox)form.Controls.Find("cmbfirmalist", true).Single()).SelectedIndex = 1;
                actId = form.ActIdInput.Text;
                form.BeginInvoke((Action)(() => ((Button)form.Controls.Find("cmdsaveset", true).Single()).PerformClick()));
                return DialogResult.None;
            };
            ui.Menu("URL Oluşturucu...");
            Assert.Equal(new[] { "sysmobil://dist/" + head + "|" + B64("15"), "sysmobil://dist/" + head + "|" + B64("17") }, urls);
            Assert.Equal("17", actId);
            Assert.Equal("Init URL:\r\nsysmobil://init/" + head + "\r\n", ui.Messages.Single());
        });
    }

    [Fact]
    public void Job11_ConnectionSettingsAreStoredForTheRestart()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            ui.Menu("Bağlantı Ayarları...");
            Configuration.XmlSettingsStore settings = new Configuration.XmlSettingsStore();
            Assert.Equal(ui.Database, settings.ReadSetting("Ayarlar", "DatabaseName"));
            Assert.True(ui.Form.Visible);

            // what OK stores (the menu item then restarts the program: Application.Restart, not done under the runner)
            string shown = null;
            ui.OnDialog = f =>
            {
                shown = ((DataConnectionDialog)f).ConnectionString;
                ((DataConnectionDialog)f).ConnectionString = "Data Source=10.1.1.1,1433;Initial Catalog=Yeni;User ID=u2;Password=p2";
                return DialogResult.OK;
            };
            Assert.Equal(DialogResult.OK, ui.Call("ShowConnectionDialog"));
            Assert.Contains(ui.Database, shown);
            Assert.Equal(new[] { "10.1.1.1,1433", "Yeni", "u2", "p2" }, new[] { "ServerName", "DatabaseName", "Sqluser", "Sqlpass" }.Select(k => settings.ReadSetting("Ayarlar", k)));
        });
    }

    [Fact]
    public void Job12_TheDatabaseScriptRunsAfterTwoConfirmations()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            ui.Replies.Enqueue(DialogResult.No);
            ui.Menu("Veritabanı Scripti Çalıştır");
            Assert.Equal(new[] { "Veritabanı betiği çalıştırılacak. Devam etmek istiyor musunuz?" }, ui.Messages);
            ui.Replies.Enqueue(DialogResult.Yes);
            ui.Replies.Enqueue(DialogResult.No);
            ui.Menu("Veritabanı Scripti Çalıştır");
            Assert.Equal(0, (int)ui.Scalar("SELECT COUNT(*) FROM MobilSayfalar"));

            ui.Messages.Clear();
            ui.Menu("Veritabanı Scripti Çalıştır");
            Assert.Equal(new[] { "Veritabanı betiği çalıştırılacak. Devam etmek istiyor musunuz?",
                "Mobil uygulama tabloları oluşturulacak, sayfa listesi doldurulacak. Emin misiniz?", "Veritabanı güncellendi." }, ui.Messages);
            Assert.Equal(8, (int)ui.Scalar("SELECT COUNT(*) FROM MobilSayfalar"));
            Assert.Equal(0, (int)ui.Scalar("SELECT COUNT(*) FROM mom.Users") + (int)ui.Scalar("SELECT COUNT(*) FROM mom.PDA_YetkiliKullanicilar")
                + (int)ui.Scalar("SELECT COUNT(*) FROM sys_mobileadm_svc"));
        });
    }

    [Fact]
    public void Job13_TheDetailListAddsAnEntryAndDeletesTheOneClicked()
    {
        Ui.Run(server, ui =>
        {
            ui.Start(Pages);
            ui.Tab(2);
            ui.Find<TabControl>("settingsTabs").SelectedIndex = 2;
            Assert.False(ui.Find<Button>("applyButton").Visible);
            DataGridView grid = ui.Find<DataGridView>("appPageGrid");
            Assert.Equal(4, grid.Rows.Count);
            ui.Find<TextBox>("appPageTextBox").Text = "Ayşe'nin Notları";
            ui.Click("addPageButton");
            ui.Click("addPageButton");
            Assert.Equal(new[] { "Satış", "Stok", "Cari", "Stok Sayım", "Ayşe'nin Notları" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["pageNameColumn"].Value));
            Assert.Equal(5, (int)ui.Scalar("SELECT COUNT(*) FROM MobilSayfalar"));
            Ui.CellClick(grid, 2, 1);
            Assert.Equal(new object[] { 1, 3, 4, 5 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["PageId"].Value));
            Assert.Equal(0, (int)ui.Scalar("SELECT COUNT(*) FROM MobilSayfalar WHERE PageName = N'Stok'"));
        });
    }

    [Fact]
    public void Job14_StatusCodeAndAmountInWords()
    {
        Ui.Run(server, ui =>
        {
            ui.Start();
            ToolStripItem status = ui.Find<StatusStrip>("statusBar").Items[1];
            string Code() => Math.Round(double.Parse(DateTime.Now.ToString("ddyyyyMMHH")) / 8739.0, 0).ToString();
            string before = Code();
            Ui.Pump(() => status.Text != "");
            Assert.Contains(status.Text, new[] { before, Code() });
            Assert.Equal("BİNİKİYÜZOTUZDÖRTTLELLİALTIKURUŞ", ui.Form.yaziyaCevir(1234.56));
        });
    }
}
