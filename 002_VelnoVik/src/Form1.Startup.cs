/*
 * Runs the form's startup. It hides the tab headers, reads settings and connects to the database,
 * reopening a SQL Server connection dialog until a connection succeeds or the user cancels. Once
 * connected, it creates each table it needs that is missing; for three of them that already exist,
 * it adds columns from the static key tables instead. Finally it loads three data tables by name
 * and binds two grids to them. ShowConnectionDialog saves the chosen server, catalog, user and
 * password through StoreConfigValue before the load loop reads settings and tries to connect
 * again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using Configuration;
using Microsoft.Data.ConnectionUI;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each row holds two lookup keys for one column. AddTableColumns resolves both with
        /// GetLookupValue and passes them, with the table key's string, to AddColumnDefinition.
        /// With 28 rows, that makes 28 AddColumnDefinition calls whenever the table already exists.
        /// </summary>
        private static readonly int[,] installationColumns =
        {
            { 18380, 13370 }, { 18416, 13346 }, { 18438, 18470 }, { 18480, 18470 },
            { 18510, 18470 }, { 18532, 18470 }, { 18568, 18470 }, { 18604, 18470 },
            { 18640, 18672 }, { 18700, 18732 }, { 18762, 18732 }, { 18796, 18470 },
            { 18834, 18470 }, { 18866, 18470 }, { 18930, 18470 }, { 18956, 18470 },
            { 19010, 18470 }, { 19054, 18672 }, { 19102, 19134 }, { 19164, 19134 },
            { 19206, 19134 }, { 19238, 19134 }, { 19268, 19134 }, { 19298, 19134 },
            { 19326, 19134 }, { 19368, 18470 }, { 19408, 18470 }, { 19444, 18470 }
        };

        /// <summary>
        /// Ten rows, used the same way as installationColumns for the table under key 19500.
        /// </summary>
        private static readonly int[,] deviceColumns =
        {
            { 19956, 13346 }, { 19978, 20000 }, { 20020, 13346 }, { 20044, 13346 },
            { 20056, 13346 }, { 20072, 18732 }, { 20090, 13346 }, { 20104, 20122 },
            { 20152, 20122 }, { 20178, 13370 }
        };

        /// <summary>
        /// Two rows, used for the table under key 7568.
        /// </summary>
        private static readonly int[,] reportColumns =
        {
            { 20486, 20510 }, { 20524, 20510 }
        };

        /// <summary>
        /// One row, used for the table under key 20694.
        /// </summary>
        private static readonly int[,] detailColumns =
        {
            { 20934, 20956 }
        };

        private void HandleFormLoad(object sender, EventArgs e)
        {
            SetLicenseKey(GetLookupValue(16004));
            // In Fixed size mode, an item size of zero width and 1 pixel height shrinks the tab
            // headers to almost nothing, so pages can only be switched from code.
            mainTabs.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            mainTabs.ItemSize = new Size(0, 1);
            mainTabs.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            dataService.ProgramPath = (string)GetStartupPath();

            ReadSystemIni(dataService);
            // ConnectDatabase reports success as a bool. Every retry reads the settings again, so
            // values saved by the dialog can take effect on the next try.
            bool connected = ConnectDatabase(dataService);
            while (!connected)
            {
                ShowMessage(GetLookupValue(20970));
                // Any result other than OK ends the loop while connected is still false, so the
                // schema block below is skipped.
                if (ShowConnectionDialog() != DialogResult.OK)
                {
                    ExitApplication();
                    break;
                }
                ReadSystemIni(dataService);
                connected = ConnectDatabase(dataService);
            }

            if (connected)
            {
                string query;

                // The first two tables are only created when missing; columns are never added to
                // them here.
                if (!CheckTableExists(dataService, GetLookupValue(17160)))
                {
                    query = GetLookupValue(17184);
                    RunDatabaseCommand(dataService, query, null);
                }

                if (!CheckTableExists(dataService, GetLookupValue(17474)))
                {
                    query = GetLookupValue(17514);
                    RunDatabaseCommand(dataService, query, null);
                }

                // For an existing table, columns are added. For a missing one, the create command
                // from the lookup runs instead, and no columns are added in that same pass.
                if (CheckTableExists(dataService, GetLookupValue(17668)))
                {
                    AddTableColumns(17668, installationColumns);
                }
                else
                {
                    query = GetLookupValue(17700);
                    RunDatabaseCommand(dataService, query, null);
                }

                if (CheckTableExists(dataService, GetLookupValue(19500)))
                {
                    AddTableColumns(19500, deviceColumns);
                }
                else
                {
                    query = GetLookupValue(19532);
                    RunDatabaseCommand(dataService, query, null);
                }

                if (CheckTableExists(dataService, GetLookupValue(7568)))
                {
                    AddTableColumns(7568, reportColumns);
                }
                else
                {
                    query = GetLookupValue(20192);
                    RunDatabaseCommand(dataService, query, null);
                }

                // This runs after the report table is ensured and before the detail table is
                // checked.
                FillComboBox(dataService, pageComboBox, GetLookupValue(20550));

                if (CheckTableExists(dataService, GetLookupValue(20694)))
                {
                    AddTableColumns(20694, detailColumns);
                }
                else
                {
                    query = GetLookupValue(20742);
                    RunDatabaseCommand(dataService, query, null);
                }
            }

            pageTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(21074));
            reportDefinitions = (DataTable)GetDataTableByName(dataService, GetLookupValue(21146));
            detailTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(21224));

            // With AutoGenerateColumns off, the grids show only their designer-defined columns and
            // not every column of the bound table.
            mainGrid.AutoGenerateColumns = false;
            mainGrid.DataSource = pageTable;
            appPageGrid.AutoGenerateColumns = false;
            appPageGrid.DataSource = detailTable;

            InitializeCategories();
        }

        private void AddTableColumns(int tableKey, int[,] columns)
        {
            // GetLength(0) gives the row count. For example, reportColumns has 2 rows, so rows 0
            // and 1 are each sent once.
            for (int i = 0; i < columns.GetLength(0); i++)
            {
                AddColumnDefinition(dataService, GetLookupValue(tableKey), GetLookupValue(columns[i, 0]), GetLookupValue(columns[i, 1]));
            }
        }

        private DialogResult ShowConnectionDialog()
        {
            DataConnectionDialog dlg;

            dlg = new DataConnectionDialog();
            // Only the SQL Server data source is offered.
            dlg.DataSources.Add(DataSource.SqlDataSource);
            dlg.Text = GetLookupValue(21326);
            dlg.ControlBox = true;
            dlg.Icon = Icon;
            SetAcceptButtonText(dlg, GetLookupValue(21396));
            SetCancelButtonText(dlg, GetLookupValue(21410));
            SetTestConnectionButtonText(dlg, GetLookupValue(21426));
            SetChangeDataSourceButtonText(dlg, GetLookupValue(21458));
            SetAdvancedButtonText(dlg, GetLookupValue(21478));
            dlg.FormBorderStyle = FormBorderStyle.FixedDialog;
            // The dialog starts filled with the current connection string from
            // dataService.dbGlobal.
            dlg.ConnectionString = (string)GetConnectionString(dataService.dbGlobal);
            GetArrangedElementCount(GetControls(dlg));
            dlg.ShowIcon = true;

            if (DataConnectionDialog.Show(dlg) == DialogResult.OK)
            {
                XmlSettingsStore selectedCategory = new XmlSettingsStore();
                // The builder splits the returned string, so each part can be stored under its own
                // key in the 2002 section.
                SqlConnectionStringBuilder sqlConnectionSb = new SqlConnectionStringBuilder(dlg.ConnectionString);

                StoreConfigValue(selectedCategory, GetLookupValue(2002), GetLookupValue(2026), sqlConnectionSb.DataSource);
                StoreConfigValue(selectedCategory, GetLookupValue(2002), GetLookupValue(2050), sqlConnectionSb.InitialCatalog);
                StoreConfigValue(selectedCategory, GetLookupValue(2002), GetLookupValue(2070), sqlConnectionSb.UserID);
                StoreConfigValue(selectedCategory, GetLookupValue(2002), GetLookupValue(2096), sqlConnectionSb.Password);

                // The dialog is disposed on both return paths, after its connection string has
                // been read.
                dlg.Dispose();
                return DialogResult.OK;
            }

            dlg.Dispose();
            // Any result other than OK is reported to the caller as Cancel, and nothing is stored.
            return DialogResult.Cancel;
        }
    }
}
