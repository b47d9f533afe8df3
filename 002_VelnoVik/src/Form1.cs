/*
 * Part of a Windows Forms window that fetches a logo image from the web, saves it under the
 * application's startup folder, then loads it into a picture box after recoloring its fully
 * transparent pixels to a panel's background color. FetchLogoFromWeb and RefreshLogoImage build
 * the same file path from the startup path, two lookup values and the logo combo box text, so the
 * file one writes is the file the other reads. Both methods swallow every exception, so a failed
 * download or a missing file leaves the current image unchanged. The constructor also wires a
 * report designer save handler and sets its menu options.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using HtmlAgilityPack;
using System.Data;
using Collections2;
using Fenvivex.Library.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using VelnoVik.Properties;

using Microsoft.Data.ConnectionUI;
using Stimulsoft.Report.Design;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        private CheckedListBox filterListBox = new CheckedListBox();
        private GlbLibSrv dataService = new GlbLibSrv();
        private UserAutModel pagePermissions;
        private bool dataLoaded;
        private string reportLayout = "";
        private DataTable pageTable;
        private DataTable reportDefinitions;
        private DataTable detailTable = new DataTable();
        private Dictionary<int, string> serviceNamesByCategory = new Dictionary<int, string>();
        private AppSettings selectedCategory;
        private int retryCount;
        private IContainer components;
        private TabControlExtender tabExtender;
        private TabPage permissionsTab;
        private TabPage reportDefinitionsTab;
        private StatusStrip statusBar;
        private SplitContainer mainSplitter;
        private CheckedListBox permissionList;
        private TabControl mainTabs;
        private TabPage pageStepTab;
        private TableLayoutPanel homeLayout;
        private ComboBox pageComboBox;
        private Label pageLabel;
        private TabPage permissionsStepTab;
        private TableLayoutPanel permissionsLayout;
        private Label categoryCaptionLabel;
        private DataGridView mainGrid;
        private Button exportButton;
        private Label logoLabel;
        private Button refreshButton;
        private Label displayNameLabel;
        /// <summary>
        /// Its Text is used both in the download query and as the local file name, so changing it
        /// between a fetch and a refresh points the refresh at a different file.
        /// </summary>
        private ComboBox logoComboBox;
        private Label statusLabel;
        private ComboBox categoryCombo;
        private TextBox displayNameTextBox;
        private CheckBox extraCheckBox;
        private TabPage copyStepTab;
        private Button addPageButton;
        private Button designButton;
        private Button deleteButton;
        private Button saveButton;
        private Label detailLabel;
        private Button closeButton;
        private CheckedListBox pageListBox;
        private Label noteLabel;
        private Panel topPanel;
        private Panel middlePanel;
        private Panel bottomPanel;
        private ContextMenuStrip rowContextMenu;
        private ToolStripMenuItem rowCopyItem;
        private Panel filterPanel;
        private ComboBox folderComboBox;
        private TabPage settingsTab;
        private CheckBox DetailsCheckBox;
        private CheckBox SummaryCheckBox;
        private Button applyButton;
        private TableLayoutPanel reportDefinitionLayout;
        private Panel logoPanel;
        private TextBox NameTextBox;
        private Button browseButton;
        private DataGridView reportGrid;
        private Button clearButton;
        private Button testButton;
        private Label serverLabel;
        private Label timeoutLabel;
        private CheckBox ActiveCheckBox;
        private Panel previewPanel;
        /// <summary>
        /// The displayed image belongs to this window: RefreshLogoImage disposes the previous image
        /// each time it installs a new one.
        /// </summary>
        private PictureBox logoPictureBox;
        private Panel headerPanel;
        /// <summary>
        /// Its background color replaces the fully transparent pixels of a loaded logo.
        /// </summary>
        private Panel colorPanel;
        private Label colorLabel;
        private TextBox CodeTextBox;
        private Panel footerPanel;
        private Button pickColorButton;
        private TextBox filterBox;
        private Label folderLabel;
        private Label permissionsLabel;
        private ComboBox TypeComboBox;
        private ToolStripSplitButton exportSplitButton;
        private DataGridViewTextBoxColumn nameColumn;
        private DataGridViewCheckBoxColumn activeColumn;
        private Button showReportButton;
        private ToolStripStatusLabel statusCodeLabel;
        private ToolStrip mainToolStrip;
        private ContextMenuStrip gridContextMenu;
        private ToolStripMenuItem copyMenuItem;
        private DataGridViewTextBoxColumn pageIdColumn;
        private DataGridViewTextBoxColumn categoryColumn;
        private DataGridViewCheckBoxColumn visibleColumn;
        private CheckBox PrintCheckBox;
        private Label titleLabel;
        private TextBox TitleTextBox;
        private Button searchButton;
        private Button resetButton;
        private Label codeLabel;
        private TextBox codeTextBox;
        private Label nameLabel;
        private TextBox nameTextBox;
        private ToolStripMenuItem editMenuItem;
        private CheckBox ExportCheckBox;
        private ToolStripMenuItem deleteMenuItem;
        private CheckBox HeaderCheckBox;
        private Label priorityLabel;
        private ComboBox StatusComboBox;
        private CheckBox ApprovedCheckBox;
        private CheckBox ReviewCheckBox;
        private CheckBox ArchiveCheckBox;
        private CheckBox LockCheckBox;
        private CheckBox NotifyCheckBox;
        private TabControl settingsTabs;
        private TabPage generalTab;
        private TabPage infoTab;
        private TabPage appPagesTab;
        private DataGridView appPageGrid;
        private DataGridViewTextBoxColumn timeColumn;
        private DataGridViewTextBoxColumn pageNameColumn;
        private DataGridViewButtonColumn deleteColumn;
        private Button exportLogButton;
        private TextBox appPageTextBox;
        private CheckBox HiddenCheckBox;
        private Label appPageLabel;
        private TextBox AmountTextBox;
        private TabPage aboutTab;
        private TextBox DateTextBox;
        private Label versionLabel;
        private TextBox OwnerTextBox;
        private Label authorLabel;
        private TextBox RemarksTextBox;
        private Label copyrightLabel;
        private TextBox ReferenceTextBox;
        private Label websiteLabel;
        private TextBox QuantityTextBox;
        private Label emailLabel;
        private TextBox ContactTextBox;
        private Label licenseLabel;
        private TextBox AddressTextBox;
        private Label supportLabel;
        private CheckBox EnabledCheckBox;
        private CheckBox VisibleCheckBox;
        private CheckBox ReadOnlyCheckBox;
        private CheckBox RequiredCheckBox;

        /// <summary>
        /// After InitializeComponent creates the controls, it registers OnSavingReport for report
        /// saves, passes false to SetDontAskSaveReport, and uses one main menu service object to
        /// pass false for the new-report item and true for the open-report item.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            AddSavingReportHandler(new StiSavingObjectEventHandler(OnSavingReport));
            SetDontAskSaveReport(false);
            object mainMenuService = GetMainMenuService();
            SetShowFileReportNew(mainMenuService, false);
            SetShowFileReportOpen(mainMenuService, true);
        }

        /// <summary>
        /// Changes the bitmap in place by visiting every pixel row by row and overwriting each
        /// pixel that matches CurColor with NewColor. Pixels are matched by their Color.Name
        /// string, not by comparing ARGB values.
        /// </summary>
        private static void ReplaceBitmapColor(Bitmap Bmp, Color CurColor, Color NewColor)
        {
            LockBitmap Obj = null;
            int x, y;
            Color CCol;

            Obj = new LockBitmap(Bmp);
            // Pixels are read and written only between LockBits and UnlockBits, so UnlockBits must
            // run before the bitmap is used elsewhere.
            Obj.LockBits();
            // Here x counts rows up to Height - 1 and y counts columns up to Width - 1, so
            // GetPixel and SetPixel take (y, x) as column then row. A 3 by 2 image is visited as
            // (0,0), (1,0), (2,0), (0,1), (1,1), (2,1).
            for (x = 0; x <= (Obj.Height - 1); x++) {
                for (y = 0; y <= (Obj.Width - 1); y++) {
                    CCol = Obj.GetPixel(y, x);
                    if (CCol.Name == CurColor.Name) {
                        Obj.SetPixel(y, x, NewColor);
                    }
                }
            }
            // Writes the edited pixels back to Bmp. If an earlier step throws, this line is
            // skipped.
            Obj.UnlockBits();
        }

        /// <summary>
        /// Downloads an HTML page, finds the nodes selected by the configured paths, takes an
        /// address from the first matching inner node and saves that file as the logo. It returns
        /// after the first download, so any later matches are ignored.
        /// </summary>
        private void FetchLogoFromWeb()
        {
            // The target folder is created first so that DownloadFile has somewhere to write.
            string bannerDirectory = GetStartupPath() + GetLookupValue(15792);
            if (!Directory.Exists(bannerDirectory)) {
                Directory.CreateDirectory(bannerDirectory);
            }
            WebClient client = null;
            try {
                client = new WebClient();
                // The page address is a fixed prefix plus the combo box text, with one substring
                // of that text replaced by another.
                string html = client.DownloadString(GetLookupValue(15806)
                    + logoComboBox.Text.Replace(GetLookupValue(15872), GetLookupValue(4382)));

                HtmlAgilityPack.HtmlDocument document = new HtmlAgilityPack.HtmlDocument();
                document.LoadHtml(html);

                // Any exception, including one caused by a selection that finds nothing, is caught
                // by the empty catch below and the method simply ends.
                IEnumerable<HtmlNode> documentNodes = document.DocumentNode
                    .SelectSingleNode(GetLookupValue(15878))
                    .SelectNodes(GetLookupValue(15940));
                foreach (var documentNode in documentNodes) {
                    foreach (var node in documentNode.SelectNodes(GetLookupValue(15952))) {
                        // Only the part between the first and second '=' is used. For example,
                        // "a=b=c" gives "b". Inner HTML with no '=' makes url[1] throw, which the
                        // catch also absorbs.
                        var url = node.InnerHtml.Split('=');
                        // Two substrings are removed from the extracted value before it is used as
                        // the download address, and the destination is the same path
                        // RefreshLogoImage reads.
                        client.DownloadFile(url[1].Replace(GetLookupValue(15964), "").Replace(GetLookupValue(15970), "")
                            , GetStartupPath() + GetLookupValue(15976) + logoComboBox.Text + GetLookupValue(15992));
                        // Leaving here still runs the finally block, which disposes the client.
                        return;
                    }
                }
            } catch { } finally {
                // The null check covers the case where the WebClient constructor itself failed.
                if (client != null)
                    client.Dispose();
            }
        }

        /// <summary>
        /// An event handler that reloads the logo file, recolors it and swaps it into the picture
        /// box. If the file is missing or cannot be read, the previous image stays.
        /// </summary>
        private void RefreshLogoImage(object sender, EventArgs e)
        {
            Bitmap logo = null;
            try {
                logo = new Bitmap(GetStartupPath() + GetLookupValue(15976) + logoComboBox.Text + GetLookupValue(15992));
                // Color.FromArgb(0, 0, 0, 0) is fully transparent black, so those pixels are
                // painted with the panel's current background color.
                ReplaceBitmapColor(logo, Color.FromArgb(0, 0, 0, 0), GetControlBackColor(colorPanel));
                // The old image is kept until the new one is assigned, so the picture box never
                // shows a disposed image.
                Image oldLogo = logoPictureBox.Image;
                logoPictureBox.Image = logo;
                if (oldLogo != null)
                    oldLogo.Dispose();
            } catch {
            }
        }
    }
}
