using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Fenvivex.Library.Windows.Forms;

namespace VelnoVik
{
    public partial class Form1
    {
        // Ana pencerenin tasarımı: üç sekme (Sayfa Yetkileri, Rapor Tanımları, Ayarlar), araç çubuğu ve durum çubuğu.
        // Sayfa Yetkileri sekmesindeki mainTabs başlıksız adımlardır: 0 sayfa seçimi, 1 yetkiler (sağda sayfanın satırları), 2 diğer sayfalara kopyalama.
        private void InitializeComponent()
        {
            int tab = 0;
            T Init<T>(T control, string name, Size size) where T : Control
            {
                SetControlName(control, name);
                SetControlSize(control, size);
                SetControlTabIndex(control, tab++);
                return control;
            }
            Label Caption(Label label, string name, string text)
            {
                Init(label, name, new Size(120, 26));
                SetControlText(label, text);
                SetLabelTextAlign(label, ContentAlignment.MiddleLeft);
                SetControlDock(label, DockStyle.Fill);
                return label;
            }
            Button Command(Button button, string name, string text, EventHandler click)
            {
                Init(button, name, new Size(90, 30));
                SetControlText(button, text);
                button.AutoSize = true;
                SetButtonVisualStyleBackColor(button, true);
                SetControlMargin(button, new Padding(3));
                AddControlClickHandler(button, click);
                return button;
            }
            void Page(TabPage page, string name, string text, int index)
            {
                SetControlName(page, name);
                SetControlText(page, text);
                SetTabPageLocation(page, new Point(4, 36));
                SetControlPadding(page, new Padding(6));
                SetTabPageTabIndex(page, index);
                SetTabPageVisualStyleBackColor(page, true);
            }
            void Table(TableLayoutPanel table, string name, float[] columns, float[] rows)
            {
                // pozitif genişlik/yükseklik piksel, 0 kalan alan (yüzde 100), negatif kendiliğinden boyut
                SetControlName(table, name);
                SetControlDock(table, DockStyle.Fill);
                SetTableCellBorderStyle(table, TableLayoutPanelCellBorderStyle.None);
                SetTableGrowStyle(table, TableLayoutPanelGrowStyle.AddRows);
                SetTableColumnCount(table, columns.Length);
                foreach (float width in columns)
                    AddColumnStyle(GetTableColumnStyles(table), width > 0 ? new ColumnStyle(SizeType.Absolute, width) : width == 0 ? new ColumnStyle(SizeType.Percent, 100F) : new ColumnStyle(SizeType.AutoSize));
                SetTableRowCount(table, rows.Length);
                foreach (float height in rows)
                    AddRowStyle(GetTableRowStyles(table), height > 0 ? new RowStyle(SizeType.Absolute, height) : height == 0 ? new RowStyle(SizeType.Percent, 100F) : new RowStyle(SizeType.AutoSize));
            }
            void Cell(TableLayoutPanel table, Control control, int column, int row, int columnSpan = 1)
            {
                AddControlAtCell(GetTableControls(table), control, column, row);
                if (columnSpan > 1)
                    table.SetColumnSpan(control, columnSpan);
            }
            FlowLayoutPanel Buttons(string name, params Button[] buttons)
            {
                FlowLayoutPanel bar = Init(new FlowLayoutPanel(), name, new Size(500, 38));
                SetControlDock(bar, DockStyle.Fill);
                foreach (Button button in buttons)
                    AddControlToCollection(GetControls(bar), button);
                return bar;
            }
            DataGridView Grid(DataGridView grid, string name, params DataGridViewColumn[] columns)
            {
                Init(grid, name, new Size(500, 400));
                SetAutoGenerateColumns(grid, false);
                SetControlDock(grid, DockStyle.Fill);
                grid.AllowUserToAddRows = false;
                grid.AllowUserToDeleteRows = false;
                grid.ReadOnly = true;
                grid.MultiSelect = false;
                grid.RowHeadersVisible = false;
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                grid.BackgroundColor = GetWhiteColor();
                grid.Columns.AddRange(columns);
                return grid;
            }
            T Column<T>(T column, string name, string header, int dataColumnId, float weight) where T : DataGridViewColumn
            {
                column.Name = name;
                column.HeaderText = header;
                column.DataPropertyName = GetLookupValue(dataColumnId);
                column.FillWeight = weight;
                return column;
            }
            ToolStripMenuItem MenuItem(string text, EventHandler click)
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                SetToolStripItemText(item, text);
                item.Click += click;
                return item;
            }

            components = new Container();
            mainToolStrip = new ToolStrip();
            exportSplitButton = new ToolStripSplitButton();
            statusBar = new StatusStrip();
            statusCodeLabel = new ToolStripStatusLabel();
            tabExtender = new TabControlExtender();
            permissionsTab = new TabPage();
            reportDefinitionsTab = new TabPage();
            settingsTab = new TabPage();
            mainSplitter = new SplitContainer();
            mainTabs = new TabControl();
            pageStepTab = new TabPage();
            permissionsStepTab = new TabPage();
            copyStepTab = new TabPage();
            homeLayout = new TableLayoutPanel();
            permissionsLayout = new TableLayoutPanel();
            reportDefinitionLayout = new TableLayoutPanel();
            pageComboBox = new ComboBox();
            categoryCombo = new ComboBox();
            logoComboBox = new ComboBox();
            folderComboBox = new ComboBox();
            displayNameTextBox = new TextBox();
            permissionList = new CheckedListBox();
            colorPanel = new Panel();
            pickColorButton = new Button();
            logoPictureBox = new PictureBox();
            VisibleCheckBox = new CheckBox();
            saveButton = new Button();
            deleteButton = new Button();
            mainGrid = new DataGridView();
            categoryColumn = new DataGridViewTextBoxColumn();
            visibleColumn = new DataGridViewCheckBoxColumn();
            pageIdColumn = new DataGridViewTextBoxColumn();
            gridContextMenu = new ContextMenuStrip(components);
            rowContextMenu = new ContextMenuStrip(components);
            noteLabel = new Label();
            filterPanel = new Panel();
            filterBox = new TextBox();
            pageListBox = new CheckedListBox();
            NameTextBox = new TextBox();
            ActiveCheckBox = new CheckBox();
            showReportButton = new Button();
            designButton = new Button();
            reportGrid = new DataGridView();
            nameColumn = new DataGridViewTextBoxColumn();
            activeColumn = new DataGridViewCheckBoxColumn();
            settingsTabs = new TabControl();
            generalTab = new TabPage();
            infoTab = new TabPage();
            appPagesTab = new TabPage();
            applyButton = new Button();
            appPageTextBox = new TextBox();
            addPageButton = new Button();
            appPageGrid = new DataGridView();
            pageNameColumn = new DataGridViewTextBoxColumn();
            deleteColumn = new DataGridViewButtonColumn();
            Timer statusTimer = new Timer(components);

            SuspendControlLayout(mainToolStrip);
            SuspendControlLayout(statusBar);
            SuspendControlLayout(tabExtender);
            SuspendControlLayout(permissionsTab);
            SuspendControlLayout(reportDefinitionsTab);
            SuspendControlLayout(settingsTab);
            BeginComponentInit(mainSplitter);
            SuspendLayoutForControl(GetSplitPanel1(mainSplitter));
            SuspendLayoutForControl(GetSplitPanel2(mainSplitter));
            SuspendLayoutForControl(mainSplitter);
            SuspendControlLayout(mainTabs);
            SuspendControlLayout(homeLayout);
            SuspendControlLayout(permissionsLayout);
            SuspendControlLayout(reportDefinitionLayout);
            SuspendControlLayout(settingsTabs);
            BeginComponentInit(logoPictureBox);
            BeginComponentInit(mainGrid);
            BeginComponentInit(reportGrid);
            BeginComponentInit(appPageGrid);
            SuspendLayout();

            // Araç çubuğu: bağlantı, veritabanı scripti, dışa aktarma / script çalıştırma, URL oluşturucu
            SetControlName(mainToolStrip, "mainToolStrip");
            SetToolStripItemText(exportSplitButton, "Tabloları Dışa Aktar");
            exportSplitButton.ButtonClick += ExportAllTables;
            exportSplitButton.DropDownItems.Add(MenuItem("Script Dosyası Çalıştır...", ImportFromFile));
            mainToolStrip.Items.AddRange(new ToolStripItem[]
            {
                MenuItem("Bağlantı Ayarları...", EditConnectionAndRestart),
                MenuItem("Veritabanı Scripti Çalıştır", RunDatabaseScript),
                exportSplitButton,
                MenuItem("URL Oluşturucu...", OpenUrlGeneratorSettings)
            });

            // Durum çubuğu: saniyede bir yenilenen durum kodu
            SetControlName(statusBar, "statusBar");
            ToolStripStatusLabel statusCaption = new ToolStripStatusLabel();
            SetToolStripItemText(statusCaption, "Durum Kodu:");
            SetToolStripItemText(statusCodeLabel, "");
            statusBar.Items.AddRange(new ToolStripItem[] { statusCaption, statusCodeLabel });
            statusTimer.Interval = 1000;
            statusTimer.Tick += RefreshStatusCode;
            statusTimer.Enabled = true;

            // Ana sekmeler: başlıkları Header* renkleriyle kendisi çizer
            Init(tabExtender, "tabExtender", new Size(1100, 640));
            SetControlDock(tabExtender, DockStyle.Fill);
            SetTabAlignment(tabExtender, TabAlignment.Top);
            SetTabDrawMode(tabExtender, TabDrawMode.OwnerDrawFixed);
            SetTabSizeMode(tabExtender, TabSizeMode.Fixed);
            SetTabItemSize(tabExtender, new Size(170, 32));
            SetExtenderHeaderAlignment(tabExtender, ContentAlignment.MiddleCenter);
            SetExtenderHeaderBackColor(tabExtender, CreateColorFromRgb(52, 73, 94));
            SetExtenderHeaderFont(tabExtender, new Font("Segoe UI", 10F, FontStyle.Bold));
            SetExtenderHeaderForeColor(tabExtender, GetWhiteColor());
            SetExtenderSelectedHeaderBackColor(tabExtender, CreateColorFromRgb(0, 122, 204));
            AddTabSelectedIndexChangedHandler(tabExtender, new EventHandler(LoadFormData));
            Page(permissionsTab, "permissionsTab", "Sayfa Yetkileri", 0);
            Page(reportDefinitionsTab, "reportDefinitionsTab", "Rapor Tanımları", 1);
            Page(settingsTab, "settingsTab", "Ayarlar", 2);
            tabExtender.TabPages.AddRange(new TabPage[] { permissionsTab, reportDefinitionsTab, settingsTab });

            // --- Sekme 0: Sayfa Yetkileri ---
            SetControlName(mainSplitter, "mainSplitter");
            SetSplitContainerDock(mainSplitter, DockStyle.Fill);
            SetControlSize(mainSplitter, new Size(1080, 590));
            SetSplitterDistance(mainSplitter, 560);
            SetSplitPanel2Collapsed(mainSplitter, true);
            AddControlToCollection(GetControls(GetSplitPanel1(mainSplitter)), mainTabs);
            AddControlToCollection(GetControls(GetSplitPanel2(mainSplitter)), mainGrid);
            AddControlToCollection(GetControls(permissionsTab), mainSplitter);

            Init(mainTabs, "mainTabs", new Size(560, 590));
            SetControlDock(mainTabs, DockStyle.Fill);
            SetTabAppearance(mainTabs, TabAppearance.FlatButtons);
            SetTabItemSize(mainTabs, new Size(0, 1));
            SetTabSizeMode(mainTabs, TabSizeMode.Fixed);
            SetTabMultiline(mainTabs, true);
            AddTabSelectedIndexChangedHandler(mainTabs, new EventHandler(UpdateSplitterState));
            Page(pageStepTab, "pageStepTab", "Sayfa", 0);
            Page(permissionsStepTab, "permissionsStepTab", "Yetkiler", 1);
            Page(copyStepTab, "copyStepTab", "Kopyala", 2);
            mainTabs.TabPages.AddRange(new TabPage[] { pageStepTab, permissionsStepTab, copyStepTab });

            // Adım 0: sayfa seçimi
            Table(homeLayout, "homeLayout", new float[] { 120F, 360F, -1F, 0F }, new float[] { 40F, 0F });
            Init(pageComboBox, "pageComboBox", new Size(300, 25));
            SetControlDock(pageComboBox, DockStyle.Fill);
            SetComboDropDownStyle(pageComboBox, ComboBoxStyle.DropDownList);
            SetListFormattingEnabled(pageComboBox, true);
            AddComboSelectedIndexChangedHandler(pageComboBox, new EventHandler(LoadPageTable));
            Cell(homeLayout, Caption(pageLabel = new Label(), "pageLabel", "Sayfa"), 0, 0);
            Cell(homeLayout, pageComboBox, 1, 0);
            Cell(homeLayout, Command(new Button(), "nextButton", "İleri >", OpenPagePermissions), 2, 0);
            AddControlToCollection(GetControls(pageStepTab), homeLayout);

            // Adım 1: seçilen sayfanın kategori yetkileri (categoryCombo, Rapor Tanımları sekmesinde reportDefinitionLayout'e taşınır)
            Table(permissionsLayout, "permissionsLayout", new float[] { 120F, 0F, -1F }, new float[] { 36F, 32F, 150F, 32F, 36F, 36F, 104F, 30F, 42F, 0F });
            Init(categoryCombo, "categoryCombo", new Size(300, 25));
            SetControlDock(categoryCombo, DockStyle.Fill);
            SetComboDropDownStyle(categoryCombo, ComboBoxStyle.DropDownList);
            SetListFormattingEnabled(categoryCombo, true);
            AddComboSelectedIndexChangedHandler(categoryCombo, new EventHandler(OnCategoryChanged));
            Init(displayNameTextBox, "displayNameTextBox", new Size(300, 25));
            SetControlDock(displayNameTextBox, DockStyle.Fill);
            Init(permissionList, "permissionList", new Size(300, 144));
            SetControlDock(permissionList, DockStyle.Fill);
            permissionList.CheckOnClick = true;
            permissionList.ContextMenuStrip = rowContextMenu;
            Init(folderComboBox, "folderComboBox", new Size(300, 25));
            SetControlDock(folderComboBox, DockStyle.Fill);
            SetComboDropDownStyle(folderComboBox, ComboBoxStyle.DropDown);
            Init(colorPanel, "colorPanel", new Size(80, 26));
            colorPanel.BorderStyle = BorderStyle.FixedSingle;
            SetControlMargin(colorPanel, new Padding(3, 5, 3, 5));
            SetControlDock(colorPanel, DockStyle.Left);
            Init(logoComboBox, "logoComboBox", new Size(300, 25));
            SetControlDock(logoComboBox, DockStyle.Fill);
            SetComboDropDownStyle(logoComboBox, ComboBoxStyle.DropDownList);
            SetListFormattingEnabled(logoComboBox, true);
            AddComboItemRange(GetComboBoxItems(logoComboBox), new object[]
            {
                "shopping cart", "delivery truck", "money", "wallet", "credit card", "invoice", "barcode", "box",
                "warehouse", "price tag", "user", "users", "calendar", "map marker", "report", "chart",
                "settings", "printer", "camera", "message", "phone", "home", "search", "sync", "logout"
            });
            // seçilen logo önce web sitesinden indirilir, sonra seçili renkle gösterilir ("Tümünü Getir" her birini seçer)
            AddComboSelectedIndexChangedHandler(logoComboBox, new EventHandler((sender, e) => FetchLogoFromWeb()));
            AddComboSelectedIndexChangedHandler(logoComboBox, new EventHandler(RefreshLogoImage));
            Init(logoPictureBox, "logoPictureBox", new Size(96, 96));
            logoPictureBox.BorderStyle = BorderStyle.FixedSingle;
            logoPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            SetControlBackColor(logoPictureBox, GetBlackColor());
            AddControlClickHandler(logoPictureBox, new EventHandler(ToggleColorPreview));
            Init(VisibleCheckBox, "VisibleCheckBox", new Size(300, 24));
            SetControlText(VisibleCheckBox, "Sayfa uygulamada görünsün");
            Cell(permissionsLayout, Caption(categoryCaptionLabel = new Label(), "categoryCaptionLabel", "Kategori"), 0, 0);
            Cell(permissionsLayout, categoryCombo, 1, 0);
            Cell(permissionsLayout, Caption(displayNameLabel = new Label(), "displayNameLabel", "Görünen Ad"), 0, 1);
            Cell(permissionsLayout, displayNameTextBox, 1, 1);
            Cell(permissionsLayout, Caption(permissionsLabel = new Label(), "permissionsLabel", "Yetkiler"), 0, 2);
            Cell(permissionsLayout, permissionList, 1, 2);
            Cell(permissionsLayout, Caption(folderLabel = new Label(), "folderLabel", "Klasör"), 0, 3);
            Cell(permissionsLayout, folderComboBox, 1, 3);
            Cell(permissionsLayout, Caption(colorLabel = new Label(), "colorLabel", "Buton Rengi"), 0, 4);
            Cell(permissionsLayout, colorPanel, 1, 4);
            Cell(permissionsLayout, Command(pickColorButton, "pickColorButton", "Renk Seç...", PickColorAndApply), 2, 4);
            Cell(permissionsLayout, Caption(logoLabel = new Label(), "logoLabel", "Logo"), 0, 5);
            Cell(permissionsLayout, logoComboBox, 1, 5);
            Cell(permissionsLayout, Command(new Button(), "fetchAllButton", "Tümünü Getir", FetchAllLogos), 2, 5);
            Cell(permissionsLayout, logoPictureBox, 1, 6);
            Cell(permissionsLayout, VisibleCheckBox, 1, 7);
            Cell(permissionsLayout, Buttons("permissionButtons",
                Command(saveButton, "saveButton", "Kaydet", OnSaveClick),
                Command(deleteButton, "deleteButton", "Sil", DeletePageRow),
                Command(new Button(), "copyButton", "Diğer Sayfalara Kopyala...", ShowCopyStep),
                Command(new Button(), "backButton", "< Geri", SelectPreviousTab)), 0, 8, 3);
            AddControlToCollection(GetControls(permissionsStepTab), permissionsLayout);

            // Sayfanın kategori satırları: 2. sütun (index 1) tıklanınca sayfanın görünürlüğü değişir, satır tıklanınca kategori seçilir
            Grid(mainGrid, "mainGrid",
                Column(categoryColumn, "categoryColumn", "Kategori", 20152, 60F),
                Column(visibleColumn, "visibleColumn", "Görünür", 24016, 20F),
                Column(new DataGridViewTextBoxColumn(), "logoColumn", "Logo", 24004, 30F));
            mainGrid.ContextMenuStrip = gridContextMenu;
            mainGrid.CellClick += SaveCellEdit;
            // SetAllChecked: metni GetLookupValue(24762) olan öğe işaretler, öteki kaldırır; menünün sahibi ızgaraysa sayfa bayraklarını, değilse yetki listesini
            gridContextMenu.Items.AddRange(new ToolStripItem[]
            {
                MenuItem(GetLookupValue(24762), SetAllChecked),
                MenuItem("Tümünü Kaldır", SetAllChecked),
                new ToolStripSeparator(),
                MenuItem("Satırları Tabloya Ekle", InsertPageRows)
            });
            rowContextMenu.Items.AddRange(new ToolStripItem[]
            {
                MenuItem(GetLookupValue(24762), SetAllChecked),
                MenuItem("Tümünü Kaldır", SetAllChecked)
            });

            // Adım 2: yetkileri diğer sayfalara kopyalama (liste, süzme kutusuna göre)
            Init(noteLabel, "noteLabel", new Size(540, 32));
            SetControlDock(noteLabel, DockStyle.Top);
            SetControlFont(noteLabel, new Font("Segoe UI", 9.75F, FontStyle.Bold));
            SetLabelTextAlign(noteLabel, ContentAlignment.MiddleLeft);
            Init(filterPanel, "filterPanel", new Size(540, 32));
            SetControlDock(filterPanel, DockStyle.Top);
            Init(filterBox, "filterBox", new Size(300, 25));
            SetControlLocation(filterBox, new Point(60, 3));
            filterBox.TextChanged += FilterPageList;
            Label filterLabel = Caption(new Label(), "filterLabel", "Süz:");
            SetControlDock(filterLabel, DockStyle.None);
            SetControlLocation(filterLabel, new Point(0, 2));
            SetControlSize(filterLabel, new Size(56, 26));
            AddControlToCollection(GetControls(filterPanel), filterBox);
            AddControlToCollection(GetControls(filterPanel), filterLabel);
            Init(pageListBox, "pageListBox", new Size(540, 400));
            SetControlDock(pageListBox, DockStyle.Fill);
            pageListBox.CheckOnClick = true;
            FlowLayoutPanel copyButtons = Buttons("copyButtons",
                Command(new Button(), "applyCopyButton", "Seçili Sayfalara Kopyala", CopyPermissionsToPages),
                Command(new Button(), "copyBackButton", "< Geri", SelectPreviousTab));
            SetControlDock(copyButtons, DockStyle.Bottom);
            AddControlToCollection(GetControls(copyStepTab), pageListBox);
            AddControlToCollection(GetControls(copyStepTab), filterPanel);
            AddControlToCollection(GetControls(copyStepTab), noteLabel);
            AddControlToCollection(GetControls(copyStepTab), copyButtons);

            // --- Sekme 1: Rapor Tanımları (kategori başına) ---
            Table(reportDefinitionLayout, "reportDefinitionLayout", new float[] { 120F, 400F, -1F, 0F }, new float[] { 36F, 34F, 42F });
            SetControlDock(reportDefinitionLayout, DockStyle.Top);
            SetControlSize(reportDefinitionLayout, new Size(1080, 114));
            Init(NameTextBox, "NameTextBox", new Size(300, 25));
            SetControlDock(NameTextBox, DockStyle.Fill);
            Init(ActiveCheckBox, "ActiveCheckBox", new Size(90, 24));
            SetControlText(ActiveCheckBox, "Aktif");
            Cell(reportDefinitionLayout, Caption(new Label(), "categoryLabel", "Kategori"), 0, 0);
            Cell(reportDefinitionLayout, Caption(nameLabel = new Label(), "nameLabel", "Rapor Adı"), 0, 1);
            Cell(reportDefinitionLayout, NameTextBox, 1, 1);
            Cell(reportDefinitionLayout, ActiveCheckBox, 2, 1);
            Command(designButton, "designButton", "Tasarla", RunReportClick);
            SetControlName(designButton, GetLookupValue(29590));   // RunReportClick bu adla tasarımcıyı açar
            Cell(reportDefinitionLayout, Buttons("reportButtons",
                Command(new Button(), "reportSaveButton", "Kaydet", SaveReportDefinition),
                Command(new Button(), "reportDeleteButton", "Sil", DeleteReportDefinition),
                Command(new Button(), "unAuthUsersButton", "Yetkisiz Kullanıcılar...", ShowUnauthorizedUsers),
                Command(showReportButton, "showReportButton", "Göster", RunReportClick),
                designButton), 0, 2, 4);
            Grid(reportGrid, "reportGrid",
                Column(nameColumn, "nameColumn", "Rapor Adı", 20152, 80F),
                Column(activeColumn, "activeColumn", "Aktif", 25220, 20F));
            reportGrid.CellClick += ReportGridCellClick;
            AddControlToCollection(GetControls(reportDefinitionsTab), reportGrid);
            AddControlToCollection(GetControls(reportDefinitionsTab), reportDefinitionLayout);

            // --- Sekme 2: Ayarlar (kurulum parametreleri, başlık, uygulama sayfaları) ---
            Init(settingsTabs, "settingsTabs", new Size(1080, 540));
            SetControlDock(settingsTabs, DockStyle.Fill);
            AddTabSelectedIndexChangedHandler(settingsTabs, new EventHandler(UpdateButtonState));
            Page(generalTab, "generalTab", "Genel", 0);
            Page(infoTab, "infoTab", "Bilgiler", 1);
            Page(appPagesTab, "appPagesTab", "Liste", 2);
            settingsTabs.TabPages.AddRange(new TabPage[] { generalTab, infoTab, appPagesTab });
            FlowLayoutPanel optionButtons = Buttons("optionButtons", Command(applyButton, "applyButton", "Kaydet", SaveInstallSettings));
            SetControlDock(optionButtons, DockStyle.Bottom);
            optionButtons.FlowDirection = FlowDirection.RightToLeft;
            AddControlToCollection(GetControls(settingsTab), settingsTabs);
            AddControlToCollection(GetControls(settingsTab), optionButtons);

            Label titleCaption = Caption(titleLabel = new Label(), "titleLabel", "Program Başlığı");
            SetControlDock(titleCaption, DockStyle.None);
            SetControlLocation(titleCaption, new Point(16, 16));
            Init(TitleTextBox = new TextBox(), "TitleTextBox", new Size(480, 25));
            SetControlLocation(TitleTextBox, new Point(140, 16));
            AddControlToCollection(GetControls(generalTab), titleCaption);
            AddControlToCollection(GetControls(generalTab), TitleTextBox);
            var flags = new (CheckBox box, string name, string text)[]
            {
                (SummaryCheckBox = new CheckBox(), nameof(SummaryCheckBox), "Özet"),
                (DetailsCheckBox = new CheckBox(), nameof(DetailsCheckBox), "Ayrıntılar"),
                (EnabledCheckBox = new CheckBox(), nameof(EnabledCheckBox), "Etkin"),
                (PrintCheckBox = new CheckBox(), nameof(PrintCheckBox), "Yazdırma"),
                (ExportCheckBox = new CheckBox(), nameof(ExportCheckBox), "Dışa Aktarma"),
                (HeaderCheckBox = new CheckBox(), nameof(HeaderCheckBox), "Başlık"),
                (ApprovedCheckBox = new CheckBox(), nameof(ApprovedCheckBox), "Onay"),
                (ReviewCheckBox = new CheckBox(), nameof(ReviewCheckBox), "Gözden Geçirme"),
                (LockCheckBox = new CheckBox(), nameof(LockCheckBox), "Kilit"),
                (NotifyCheckBox = new CheckBox(), nameof(NotifyCheckBox), "Bildirim"),
                (HiddenCheckBox = new CheckBox(), nameof(HiddenCheckBox), "Gizli"),
                (extraCheckBox = new CheckBox(), nameof(extraCheckBox), "Ek Seçenek"),
                (ReadOnlyCheckBox = new CheckBox(), nameof(ReadOnlyCheckBox), "Salt Okunur"),
                (RequiredCheckBox = new CheckBox(), nameof(RequiredCheckBox), "Zorunlu"),
                (ArchiveCheckBox = new CheckBox(), nameof(ArchiveCheckBox), "Arşiv")
            };
            for (int i = 0; i < flags.Length; i++)
            {
                Init(flags[i].box, flags[i].name, new Size(220, 24));
                SetControlText(flags[i].box, flags[i].text);
                SetControlLocation(flags[i].box, new Point(16 + i / 5 * 240, 60 + i % 5 * 32));
                AddControlToCollection(GetControls(generalTab), flags[i].box);
            }

            Init(TypeComboBox = new ComboBox(), nameof(TypeComboBox), new Size(260, 25));
            SetComboDropDownStyle(TypeComboBox, ComboBoxStyle.DropDownList);
            AddComboItemRange(GetComboBoxItems(TypeComboBox), new object[] { "Standart", "Gelişmiş", "Özel" });
            Init(StatusComboBox = new ComboBox(), nameof(StatusComboBox), new Size(260, 25));
            SetComboDropDownStyle(StatusComboBox, ComboBoxStyle.DropDown);
            AddComboItemRange(GetComboBoxItems(StatusComboBox), new object[] { "Aktif", "Pasif" });
            var fields = new (Control box, string name, string text)[]
            {
                (CodeTextBox = new TextBox(), nameof(CodeTextBox), "Kod"),
                (TypeComboBox, nameof(TypeComboBox), "Tür"),
                (StatusComboBox, nameof(StatusComboBox), "Durum"),
                (AmountTextBox = new TextBox(), nameof(AmountTextBox), "Tutar"),
                (QuantityTextBox = new TextBox(), nameof(QuantityTextBox), "Miktar"),
                (DateTextBox = new TextBox(), nameof(DateTextBox), "Tarih"),
                (ReferenceTextBox = new TextBox(), nameof(ReferenceTextBox), "Referans"),
                (ContactTextBox = new TextBox(), nameof(ContactTextBox), "İletişim"),
                (OwnerTextBox = new TextBox(), nameof(OwnerTextBox), "Sahibi"),
                (AddressTextBox = new TextBox(), nameof(AddressTextBox), "Adres"),
                (RemarksTextBox = new TextBox(), nameof(RemarksTextBox), "Açıklama")
            };
            for (int i = 0; i < fields.Length; i++)
            {
                Point at = new Point(16 + i / 6 * 420, 16 + i % 6 * 36);
                Label label = Caption(new Label(), fields[i].name + "Label", fields[i].text);
                SetControlDock(label, DockStyle.None);
                SetControlLocation(label, at);
                Init(fields[i].box, fields[i].name, new Size(260, 25));
                SetControlLocation(fields[i].box, new Point(at.X + 124, at.Y));
                AddControlToCollection(GetControls(infoTab), label);
                AddControlToCollection(GetControls(infoTab), fields[i].box);
            }

            // Uygulama sayfaları (MobilSayfalar): sayfa eklenir, "Sil"e (satıra) tıklanınca silinir
            Init(topPanel = new Panel(), "topPanel", new Size(1060, 36));
            SetControlDock(topPanel, DockStyle.Top);
            Init(appPageTextBox, "appPageTextBox", new Size(320, 25));
            SetControlLocation(appPageTextBox, new Point(70, 4));
            Command(addPageButton, "addPageButton", "Ekle", AddAppPage);
            SetControlLocation(addPageButton, new Point(396, 1));
            Label entryLabel = Caption(appPageLabel = new Label(), "appPageLabel", "Kayıt");
            SetControlDock(entryLabel, DockStyle.None);
            SetControlLocation(entryLabel, new Point(0, 3));
            SetControlSize(entryLabel, new Size(64, 26));
            AddControlToCollection(GetControls(topPanel), appPageTextBox);
            AddControlToCollection(GetControls(topPanel), addPageButton);
            AddControlToCollection(GetControls(topPanel), entryLabel);
            Grid(appPageGrid, "appPageGrid",
                Column(pageIdColumn, GetLookupValue(31824), "No", 31824, 10F),   // DeleteAppPage silinecek kaydı bu adla okur
                Column(pageNameColumn, "pageNameColumn", "Kayıt", 31808, 75F),
                deleteColumn);
            deleteColumn.Name = "deleteColumn";
            deleteColumn.HeaderText = "Sil";
            deleteColumn.Text = "Sil";
            deleteColumn.UseColumnTextForButtonValue = true;
            deleteColumn.FillWeight = 15F;
            appPageGrid.CellClick += DeleteAppPage;
            AddControlToCollection(GetControls(appPagesTab), appPageGrid);
            AddControlToCollection(GetControls(appPagesTab), topPanel);

            // Form
            SetControlName(this, "Form1");
            SetControlText(this, "VelnoVik - Mobil Uygulama Yönetimi");
            SetControlFont(this, new Font("Segoe UI", 9F));
            ClientSize = new Size(1100, 720);
            MinimumSize = new Size(900, 600);
            SetFormStartPosition(this, FormStartPosition.CenterScreen);
            AddControlToCollection(GetControls(this), tabExtender);
            AddControlToCollection(GetControls(this), mainToolStrip);
            AddControlToCollection(GetControls(this), statusBar);
            Load += HandleFormLoad;
            Shown += MarkDataLoaded;

            ((ISupportInitialize)appPageGrid).EndInit();
            ((ISupportInitialize)reportGrid).EndInit();
            ((ISupportInitialize)mainGrid).EndInit();
            ((ISupportInitialize)logoPictureBox).EndInit();
            settingsTabs.ResumeLayout(false);
            reportDefinitionLayout.ResumeLayout(false);
            permissionsLayout.ResumeLayout(false);
            homeLayout.ResumeLayout(false);
            mainTabs.ResumeLayout(false);
            mainSplitter.Panel1.ResumeLayout(false);
            mainSplitter.Panel2.ResumeLayout(false);
            ((ISupportInitialize)mainSplitter).EndInit();
            mainSplitter.ResumeLayout(false);
            settingsTab.ResumeLayout(false);
            reportDefinitionsTab.ResumeLayout(false);
            permissionsTab.ResumeLayout(false);
            tabExtender.ResumeLayout(false);
            statusBar.ResumeLayout(false);
            statusBar.PerformLayout();
            mainToolStrip.ResumeLayout(false);
            mainToolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
