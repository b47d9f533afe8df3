// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// The designer window that StiReport.Design() opens: the report's variables and SQL data sources in editable
// grids, its connections and registered data in a list, and Kaydet / Farklı Kaydet buttons.
// Saving raises StiDesigner.SavingReport with a StiDesignerControl.

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Report.Design
{
    internal sealed class StiDesignerForm : Form
    {
        private readonly StiDesignerControl designer;
        private readonly DataGridView variablesGrid = NewGrid();
        private readonly DataGridView sourcesGrid = NewGrid();
        private readonly ListBox dataList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        internal bool Saved { get; private set; }

        internal StiDesignerForm(StiReport report)
        {
            designer = new StiDesignerControl(report);

            Text = "Rapor Tasarımcısı";
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(900, 560);
            MinimumSize = new Size(600, 400);

            AddColumn(variablesGrid, "Name", "Ad", 110);
            AddColumn(variablesGrid, "Alias", "Takma Ad", 110);
            AddColumn(variablesGrid, "Type", "Tür", 110);
            AddColumn(variablesGrid, "Value", "Değer", 110);
            AddColumn(variablesGrid, "Description", "Açıklama", 140);
            AddColumn(variablesGrid, "KeysColumn", "Anahtar Sütunu", 110);
            AddColumn(variablesGrid, "ValuesColumn", "Değer Sütunu", 110);
            AddColumn(sourcesGrid, "Name", "Ad", 140);
            AddColumn(sourcesGrid, "NameInSource", "Bağlantı", 120);
            var sql = AddColumn(sourcesGrid, "SqlCommand", "SQL Komutu", 500);
            sql.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            sql.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            sourcesGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            var tabs = new TabControl { Dock = DockStyle.Fill };
            tabs.TabPages.Add(NewPage("Değişkenler", variablesGrid));
            tabs.TabPages.Add(NewPage("Veri Kaynakları", sourcesGrid));
            tabs.TabPages.Add(NewPage("Bağlantılar ve Veriler", dataList));

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, Padding = new Padding(4) };
            buttons.Controls.Add(NewButton("Kaydet", (s, e) => SaveReport(false)));
            buttons.Controls.Add(NewButton("Farklı Kaydet", (s, e) => SaveReport(true)));

            Controls.Add(tabs);
            Controls.Add(buttons);

            FillFromReport();
        }

        private StiReport Report => designer.Report;

        private static DataGridView NewGrid()
        {
            return new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                AutoGenerateColumns = false,
                RowHeadersWidth = 24,
            };
        }

        private static DataGridViewTextBoxColumn AddColumn(DataGridView grid, string name, string header, int width)
        {
            var column = new DataGridViewTextBoxColumn { Name = name, HeaderText = header, Width = width };
            grid.Columns.Add(column);
            return column;
        }

        private static TabPage NewPage(string text, Control content)
        {
            var page = new TabPage(text);
            page.Controls.Add(content);
            return page;
        }

        private static Button NewButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private void FillFromReport()
        {
            Text = "Rapor Tasarımcısı - " + (Report.ReportName ?? "") +
                   (string.IsNullOrEmpty(designer.ReportFileName) ? "" : " (" + designer.ReportFileName + ")");

            variablesGrid.Rows.Clear();
            foreach (StiVariable v in Report.Dictionary.Variables)
            {
                int i = variablesGrid.Rows.Add(v.Name, v.Alias, (v.Type ?? typeof(string)).FullName, v.Value,
                    v.Description, v.DialogInfo?.KeysColumn, v.DialogInfo?.ValuesColumn);
                variablesGrid.Rows[i].Tag = v;
            }

            sourcesGrid.Rows.Clear();
            foreach (StiDataSource s in Report.Dictionary.DataSources)
            {
                var sql = s as StiSqlSource;
                int i = sourcesGrid.Rows.Add(s.Name, sql?.NameInSource, sql?.SqlCommand);
                sourcesGrid.Rows[i].Tag = s;
            }

            dataList.Items.Clear();
            foreach (StiDatabase d in Report.Dictionary.Databases)
                dataList.Items.Add("Bağlantı: " + d.Name);
            foreach (var pair in Report.Dictionary.RegisteredData)
            {
                foreach (DataTable table in pair.Value.Tables)
                    dataList.Items.Add("Veri: " + pair.Key + "." + table.TableName + " (" + table.Rows.Count + " satır)");
            }
        }

        /// <summary>Writes the grids back into the report's dictionary (rows without a name are left out).</summary>
        private void CommitToReport()
        {
            variablesGrid.EndEdit();
            sourcesGrid.EndEdit();

            var variables = Report.Dictionary.Variables;
            variables.Clear();
            foreach (DataGridViewRow row in variablesGrid.Rows)
            {
                if (row.IsNewRow || string.IsNullOrWhiteSpace(Cell(row, "Name")))
                    continue;
                var v = row.Tag as StiVariable ?? new StiVariable();
                v.Name = Cell(row, "Name").Trim();
                v.Alias = Cell(row, "Alias");
                v.Type = StiReport.TypeFromName(Cell(row, "Type"));
                v.Value = Cell(row, "Value");
                v.Description = Cell(row, "Description");
                if (v.DialogInfo == null)
                    v.DialogInfo = new StiDialogInfo();
                v.DialogInfo.KeysColumn = Cell(row, "KeysColumn");
                v.DialogInfo.ValuesColumn = Cell(row, "ValuesColumn");
                row.Tag = v;
                variables.Add(v);
            }

            var sources = Report.Dictionary.DataSources;
            sources.Clear();
            foreach (DataGridViewRow row in sourcesGrid.Rows)
            {
                if (row.IsNewRow || string.IsNullOrWhiteSpace(Cell(row, "Name")))
                    continue;
                var s = row.Tag as StiDataSource ?? new StiSqlSource();
                s.Name = Cell(row, "Name").Trim();
                if (s is StiSqlSource sql)
                {
                    sql.NameInSource = Cell(row, "NameInSource");
                    sql.SqlCommand = Cell(row, "SqlCommand");
                }
                row.Tag = s;
                sources.Add(s);
            }
        }

        private static string Cell(DataGridViewRow row, string column)
        {
            return row.Cells[column].Value?.ToString() ?? "";
        }

        /// <summary>Raises SavingReport.</summary>
        private void SaveReport(bool saveAs)
        {
            CommitToReport();
            try
            {
                var args = new StiSavingObjectEventArgs(saveAs);
                StiDesigner.RaiseSavingReport(designer, args);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Rapor kaydedilemedi: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Saved = true;
            FillFromReport();
        }
    }
}
