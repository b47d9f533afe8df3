/*
 * Event handlers for a settings form that move data between the database reached through
 * dataService, script files and dialogs. ExportAllTables reads three tables, turns each into
 * insert statements with SqlHelper_.GenerateInsert, and writes them to three time-stamped files
 * under the startup folder, while ImportFromFile runs a chosen file as one database command. The
 * URL generator dialog is filled from, and saved back to, XML values under one lookup section. The
 * app page handlers insert or delete a row by code, then reload detailTable into appPageGrid so
 * the grid matches the stored rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace VelnoVik
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private void ExportAllTables(object o, System.EventArgs p)
		{
			string reportInserts = "";
			string permissionInserts = "";
			string parameterInserts = "";
			DateTime d1 = System.DateTime.Now;
			// Built once, so the three files of one export share the same stamp: the current time
			// as text, with two lookup substrings removed and a lookup ending appended.
			string datestr = d1.ToString().Replace(GetLookupValue(4388), "").Replace(GetLookupValue(12960), "") + GetLookupValue(30962);
			int i;
			List<string> inserts = null;

			DataTable reportTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(31000));
			try
			{
				// The table is renamed before GenerateInsert runs, and the returned statements are
				// then concatenated in list order with nothing inserted between them.
				reportTable.TableName = GetLookupValue(7568);
				inserts = SqlHelper_.GenerateInsert(reportTable, null, null, null);
				for (i = 0; i < inserts.Count; i++)
				{
					reportInserts = reportInserts + inserts[i];
				}
				// Only the report block gets a header line framed by line breaks; the other two
				// files hold the bare statements.
				reportInserts = Environment.NewLine + GetLookupValue(31060) + Environment.NewLine + reportInserts;
			}
			finally
			{
				// Each table is disposed as soon as its statements are collected, since only the
				// built strings are needed afterwards.
				if (reportTable != null)
					reportTable.Dispose();
			}

			DataTable permissionTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(31136));
			try
			{
				permissionTable.TableName = GetLookupValue(17160);
				inserts = SqlHelper_.GenerateInsert(permissionTable, null, null, null);
				for (i = 0; i < inserts.Count; i++)
				{
					permissionInserts = permissionInserts + inserts[i];
				}
			}
			finally
			{
				if (permissionTable != null)
					permissionTable.Dispose();
			}

			DataTable parameterTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(31190));
			try
			{
				parameterTable.TableName = GetLookupValue(17668);
				inserts = SqlHelper_.GenerateInsert(parameterTable, null, null, null);
				for (i = 0; i < inserts.Count; i++)
				{
					parameterInserts = parameterInserts + inserts[i];
				}
			}
			finally
			{
				if (parameterTable != null)
					parameterTable.Dispose();
			}

			// The subfolder is created when absent, before any file is written; each path is the
			// startup path plus a lookup prefix plus datestr.
			if (!Directory.Exists(Application.StartupPath + GetLookupValue(31252)))
			{
				Directory.CreateDirectory(Application.StartupPath + GetLookupValue(31252));
			}
			WriteTextFile(Application.StartupPath + GetLookupValue(31272) + datestr, reportInserts);
			WriteTextFile(Application.StartupPath + GetLookupValue(31320) + datestr, parameterInserts);
			WriteTextFile(Application.StartupPath + GetLookupValue(31370) + datestr, permissionInserts);
			MessageBox.Show(GetLookupValue(31412) + Application.StartupPath + GetLookupValue(31454));
		}
		private void ImportFromFile(object o, System.EventArgs p)
		{
			string script;
			try
			{
				using (OpenFileDialog openfile = new OpenFileDialog())
				{
					if (openfile.ShowDialog() == DialogResult.OK)
					{
						if (!string.IsNullOrEmpty(openfile.FileName))
						{
							// The whole file is passed as a single command with no parameters, and
							// any exception from reading or running it is caught below and
							// reported with its message.
							script = (string)ReadTextFile(openfile.FileName);
							RunDatabaseCommand(dataService, script, null);
							MessageBox.Show(GetLookupValue(31520));
						}
					}
				}
			}
			catch (Exception OE)
			{
				MessageBox.Show(GetLookupValue(31558) + OE.Message);
			}
		}
		private void OpenUrlGeneratorSettings(object o, System.EventArgs p)
		{
			frmurlgenetor urlGenerator = new frmurlgenetor();
			try
			{
				urlGenerator.StartPosition = FormStartPosition.CenterScreen;
				// All three fields use the same section and keys for reading and writing back, so
				// a saved value reappears the next time the dialog opens.
				urlGenerator.edtapikey.Text = (string)GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31622));
				urlGenerator.TdsIpInput.Text = (string)GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31644));
				urlGenerator.edtcompany.Text = (string)GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31680));
				urlGenerator.SrvLib = dataService;
				// Values are stored only on OK; on cancel the stored values stay unchanged, and
				// the dialog is disposed either way.
				if (urlGenerator.ShowDialog() == DialogResult.OK)
				{
					WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31622), urlGenerator.edtapikey.Text);
					WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31644), urlGenerator.TdsIpInput.Text);
					WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31680), urlGenerator.edtcompany.Text);
				}
			}
			finally
			{
				urlGenerator.Dispose();
			}
		}
		private void HandlePlaceholderClick(object o, System.EventArgs p)
		{
		}
		private void AddAppPage(object o, System.EventArgs p)
		{
			// With empty text nothing is queried or inserted.
			if (appPageTextBox.Text.Length == 0)
				return;
			ArrayList pageParams = new ArrayList();
			AddQueryParams(dataService, pageParams, GetLookupValue(31808), appPageTextBox.Text);
			DataTable tbl = dataService.GetDataTableParam(GetLookupValue(31708), pageParams);
			try
			{
				ArrayList parameters = new ArrayList();
				AddQueryParams(dataService, parameters, GetLookupValue(31808), appPageTextBox.Text);
				// If the lookup query already returns a row for this text, the method returns
				// without inserting, so duplicates are skipped.
				if (RecordExists(dataService, tbl))
					return;
				InsertTableRows(dataService, GetLookupValue(17474), parameters);
				// The grid is rebound to a freshly read table, so it shows the new row.
				detailTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(21224));
				appPageGrid.DataSource = detailTable;
			}
			finally
			{
				if (tbl != null)
					tbl.Dispose();
			}
		}
		private void DeleteAppPage(object o, DataGridViewCellEventArgs p)
		{
			// Clicks on the header row report RowIndex -1 and are ignored.
			if (p.RowIndex < 0)
				return;
			string code = appPageGrid.Rows[p.RowIndex].Cells[GetLookupValue(31824)].Value.ToString();
			ArrayList parameters = new ArrayList();
			// The code taken from the clicked row is the only parameter of the delete command; the
			// grid is then reloaded the same way as after an insert.
			AddQueryParams(dataService, parameters, GetLookupValue(30954), code);
			RunDatabaseCommand(dataService, GetLookupValue(31844), parameters);
			detailTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(21224));
			appPageGrid.DataSource = detailTable;
		}
		private void UpdateButtonState(object o, System.EventArgs p)
		{
			// The apply button is hidden only on the third tab (index 2) and shown on every other
			// tab.
			applyButton.Visible = !(settingsTabs.SelectedIndex == 2);
		}
		private void OnFormLoadPlaceholder(object o, System.EventArgs p)
		{
		}
		private void OnSearchPlaceholder(object o, System.EventArgs p)
		{
		}
	}
}
