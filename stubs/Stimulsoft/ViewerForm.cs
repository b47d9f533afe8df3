// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// The window that StiReport.Show() opens: no rendering, only the report's data, one grid per table: the tables
// registered with RegData, then each SQL data source's result (its command run through its connection, with
// {VariableName} replaced by that variable's value), then the variables.

using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Report
{
    internal sealed class StiViewerForm : Form
    {
        internal StiViewerForm(StiReport report)
        {
            Text = "Rapor - " + (report.ReportName ?? "");
            StartPosition = FormStartPosition.CenterScreen;
            Size = new Size(900, 560);

            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (var pair in report.Dictionary.RegisteredData)
            {
                foreach (DataTable table in pair.Value.Tables)
                    tabs.TabPages.Add(TablePage(table.TableName, table));
            }
            foreach (StiDataSource source in report.Dictionary.DataSources)
            {
                if (source is StiSqlSource sql)
                    tabs.TabPages.Add(SqlPage(report, sql));
            }
            if (report.Dictionary.Variables.Count > 0)
            {
                var table = new DataTable("Değişkenler");
                table.Columns.Add("Ad");
                table.Columns.Add("Takma Ad");
                table.Columns.Add("Değer");
                foreach (StiVariable v in report.Dictionary.Variables)
                    table.Rows.Add(v.Name, v.Alias, v.Value);
                tabs.TabPages.Add(TablePage("Değişkenler", table));
            }
            if (tabs.TabPages.Count == 0)
                tabs.TabPages.Add(TextPage("Rapor", "Raporda gösterilecek veri yok."));
            Controls.Add(tabs);
        }

        private static TabPage TablePage(string title, DataTable table)
        {
            var page = new TabPage(string.IsNullOrEmpty(title) ? "Tablo" : title);
            page.Controls.Add(new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                DataSource = table,
            });
            return page;
        }

        private static TabPage TextPage(string title, string text)
        {
            var page = new TabPage(title);
            page.Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, Text = text });
            return page;
        }

        private static TabPage SqlPage(StiReport report, StiSqlSource source)
        {
            string command = source.SqlCommand ?? "";
            foreach (StiVariable v in report.Dictionary.Variables)
            {
                if (!string.IsNullOrEmpty(v.Name))
                    command = command.Replace("{" + v.Name + "}", v.Value ?? "");
            }
            var databases = report.Dictionary.Databases.Cast<StiDatabase>().OfType<StiSqlDatabase>().ToList();
            var database = databases.FirstOrDefault(d => string.Equals(d.Name, source.NameInSource, StringComparison.OrdinalIgnoreCase))
                           ?? databases.FirstOrDefault();
            if (database == null)
                return TextPage(source.Name, "Bağlantı yok: " + source.NameInSource);
            try
            {
                var table = new DataTable(source.Name);
                using (var connection = new SqlConnection(database.ConnectionString))
                using (var adapter = new SqlDataAdapter(command, connection))
                {
                    adapter.Fill(table);
                }
                return TablePage(source.Name, table);
            }
            catch (Exception ex)
            {
                return TextPage(source.Name, "Veri okunamadı: " + ex.Message + Environment.NewLine + Environment.NewLine + command);
            }
        }
    }
}
