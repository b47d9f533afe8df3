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
			string insv = "";
			string insvclient = "";
			string insvpoints = "";
			DateTime d1 = System.DateTime.Now;
			string datestr = d1.ToString().Replace(GetLookupValue(4388), "").Replace(GetLookupValue(12960), "") + GetLookupValue(30962);
			int i;
			List<string> columnNames = null;

			DataTable tbl2 = (DataTable)GetDataTableByName(dataService, GetLookupValue(31000));
			try
			{
				tbl2.TableName = GetLookupValue(7568);
				columnNames = SqlHelper_.GenerateInsert(tbl2, null, null, null);
				for (i = 0; i < columnNames.Count; i++)
				{
					insv = insv + columnNames[i];
				}
				insv = Environment.NewLine + GetLookupValue(31060) + Environment.NewLine + insv;
			}
			finally
			{
				if (tbl2 != null)
					tbl2.Dispose();
			}

			DataTable tbl = (DataTable)GetDataTableByName(dataService, GetLookupValue(31136));
			try
			{
				tbl.TableName = GetLookupValue(17160);
				columnNames = SqlHelper_.GenerateInsert(tbl, null, null, null);
				for (i = 0; i < columnNames.Count; i++)
				{
					insvclient = insvclient + columnNames[i];
				}
			}
			finally
			{
				if (tbl != null)
					tbl.Dispose();
			}

			DataTable tbl2point = (DataTable)GetDataTableByName(dataService, GetLookupValue(31190));
			try
			{
				tbl2point.TableName = GetLookupValue(17668);
				columnNames = SqlHelper_.GenerateInsert(tbl2point, null, null, null);
				for (i = 0; i < columnNames.Count; i++)
				{
					insvpoints = insvpoints + columnNames[i];
				}
			}
			finally
			{
				if (tbl2point != null)
					tbl2point.Dispose();
			}

			if (!Directory.Exists(Application.StartupPath + GetLookupValue(31252)))
			{
				Directory.CreateDirectory(Application.StartupPath + GetLookupValue(31252));
			}
			WriteTextFile(Application.StartupPath + GetLookupValue(31272) + datestr, insv);
			WriteTextFile(Application.StartupPath + GetLookupValue(31320) + datestr, insvpoints);
			WriteTextFile(Application.StartupPath + GetLookupValue(31370) + datestr, insvclient);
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
			frmurlgenetor frmVerification = new frmurlgenetor();
			try
			{
				frmVerification.StartPosition = FormStartPosition.CenterScreen;
				frmVerification.edtapikey.Text = (string)GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31622));
				frmVerification.TdsIpInput.Text = (string)GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31644));
				frmVerification.edtcompany.Text = (string)GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31680));
				frmVerification.SrvLib = dataService;
				if (frmVerification.ShowDialog() == DialogResult.OK)
				{
					WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31622), frmVerification.edtapikey.Text);
					WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31644), frmVerification.TdsIpInput.Text);
					WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(31680), frmVerification.edtcompany.Text);
				}
			}
			finally
			{
				frmVerification.Dispose();
			}
		}
		private void HandlePlaceholderClick(object o, System.EventArgs p)
		{
		}
		private void AddAppPage(object o, System.EventArgs p)
		{
			if (appPageTextBox.Text.Length == 0)
				return;
			ArrayList pageParams = new ArrayList();
			AddQueryParams(dataService, pageParams, GetLookupValue(31808), appPageTextBox.Text);
			DataTable tbl = dataService.GetDataTableParam(GetLookupValue(31708), pageParams);
			try
			{
				ArrayList parameters = new ArrayList();
				AddQueryParams(dataService, parameters, GetLookupValue(31808), appPageTextBox.Text);
				if (RecordExists(dataService, tbl))
					return;
				InsertTableRows(dataService, GetLookupValue(17474), parameters);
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
			if (p.RowIndex < 0)
				return;
			string code = appPageGrid.Rows[p.RowIndex].Cells[GetLookupValue(31824)].Value.ToString();
			ArrayList parameters = new ArrayList();
			AddQueryParams(dataService, parameters, GetLookupValue(30954), code);
			RunDatabaseCommand(dataService, GetLookupValue(31844), parameters);
			detailTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(21224));
			appPageGrid.DataSource = detailTable;
		}
		private void UpdateButtonState(object o, System.EventArgs p)
		{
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
