/*
 * Handles the form's events for report definitions, the logo and color preview, page-list
 * filtering, database maintenance and per-report user exclusions. Most handlers share the
 * dataService connection, the reportDefinitions table and the text in NameTextBox, and send SQL
 * built from looked-up fragments through RunDatabaseCommand or GetDataTableByName. A grid click
 * fills NameTextBox, ActiveCheckBox and reportLayout, and the delete and unauthorized-user
 * handlers then act on whatever name NameTextBox holds. The excluded-user list is stored as JSON
 * passed through Base64Encode and Base64Decode, and is edited through a checklist dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using PushBulletSQL;

namespace VelnoVik
{
	public partial class Form1 : global::System.Windows.Forms.Form
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ReportGridCellClick(object sender, global::System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// The screen stays locked while the row is read. reportLayout is cleared first so that
			// a click on the header row, where RowIndex is -1, leaves no layout from the previous
			// selection.
			this.LockScreenHandle(this.dataService, this.Handle);
			this.reportLayout = "";
			if (e.RowIndex > -1)
			{
				// The grid's row index is used directly as the row index into reportDefinitions,
				// the table bound as the grid's DataSource.
				this.NameTextBox.Text = this.reportDefinitions.Rows[e.RowIndex][this.GetLookupValue(20152)].ToString();
				this.ActiveCheckBox.Checked = this.ConvertFieldToBool(this.dataService, this.reportDefinitions.Rows[e.RowIndex][this.GetLookupValue(25220)]);
				this.reportLayout = this.reportDefinitions.Rows[e.RowIndex][this.GetLookupValue(29752)].ToString();
			}
			this.UnlockScreen(this.dataService);
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void DeleteReportDefinition(object sender, global::System.EventArgs e)
		{
			// The confirmation text wraps the current name, and only a Yes answer deletes.
			if (global::System.Windows.Forms.MessageBox.Show(string.Concat(this.GetLookupValue(29872), this.NameTextBox.Text, this.GetLookupValue(15690)), this.GetLookupValue(29938), global::System.Windows.Forms.MessageBoxButtons.YesNo, global::System.Windows.Forms.MessageBoxIcon.Question) == global::System.Windows.Forms.DialogResult.Yes)
			{
				// Single quotes in the name are doubled so the value stays inside its SQL string
				// literal. The command is scoped by the key of selectedCategory as well as by the
				// name.
				this.RunDatabaseCommand(this.dataService, string.Concat(new string[]
				{
					this.GetLookupValue(29950),
					this.GetKeyValueItemKey(this.selectedCategory).ToString(),
					this.GetLookupValue(30028),
					this.NameTextBox.Text.Replace("'", "''"),
					this.GetLookupValue(84)
				}), null);
				// The table is reloaded for the same category and rebound, so the grid drops the
				// deleted row.
				this.reportDefinitions = (DataTable)this.GetDataTableByName(this.dataService, string.Concat(this.GetLookupValue(23466), this.GetKeyValueItemKey(this.selectedCategory).ToString(), this.GetLookupValue(25254)));
				this.reportGrid.DataSource = this.reportDefinitions;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnEmptyHandler(object sender, global::System.EventArgs e)
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void FetchAllLogos(object sender, global::System.EventArgs e)
		{
			// Each change of index raises SelectedIndexChanged, so any attached handler runs once
			// per logo. With three items, indices 0, 1 and 2 are selected in turn and the last one
			// stays selected. An empty list does nothing.
			for (int i = 0; i < this.logoComboBox.Items.Count; i++)
			{
				this.logoComboBox.SelectedIndex = i;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnPaintBlank(object sender, global::System.Windows.Forms.PaintEventArgs e)
		{
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void PickColorAndApply(object sender, global::System.EventArgs e)
		{
			global::System.Windows.Forms.ColorDialog colorDialog = new global::System.Windows.Forms.ColorDialog();
			if (colorDialog.ShowDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				this.colorPanel.BackColor = colorDialog.Color;
				// Tag keeps the chosen color as an HTML color string so other code can read it as
				// text.
				this.colorPanel.Tag = ColorTranslator.ToHtml(colorDialog.Color);
				// The logo combo box is passed as sender so the logo is redrawn with the new
				// color.
				this.RefreshLogoImage(this.logoComboBox, e);
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ToggleColorPreview(object sender, global::System.EventArgs e)
		{
			// Toggles between the looked-up color and GetBlackColor. Any color other than the
			// looked-up one switches to it, and the looked-up color switches to black.
			if (!this.AreColorsEqual(this.logoPictureBox.BackColor, this.ParseHtmlColor(this.GetLookupValue(30068))))
			{
				this.logoPictureBox.BackColor = this.ParseHtmlColor(this.GetLookupValue(30068));
			}
			else
			{
				this.logoPictureBox.BackColor = this.GetBlackColor();
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void FilterPageList(object sender, global::System.EventArgs e)
		{
			// filterListBox holds the full list and pageListBox shows the filtered view.
			// Cast<string> throws if any item is not a string.
			List<string> list = Enumerable.ToList<string>(Enumerable.Cast<string>(this.filterListBox.Items));
			// BeginUpdate and EndUpdate suppress repainting while the items are replaced.
			this.pageListBox.BeginUpdate();
			this.pageListBox.Items.Clear();
			// An empty filter copies every item back in its original order.
			if (string.IsNullOrEmpty(this.filterBox.Text))
			{
				this.pageListBox.Items.Clear();
				object[] array = Enumerable.ToList<string>(Enumerable.Cast<string>(this.filterListBox.Items)).ToArray();
				this.pageListBox.Items.AddRange(array);
			}
			else
			{
				foreach (string key in list)
				{
					// An item is kept when TextContains(item, filter text) is true, and its order
					// is preserved.
					if (this.TextContains(key, this.filterBox.Text))
					{
						this.pageListBox.Items.Add(key);
					}
				}
			}
			this.pageListBox.EndUpdate();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void EditConnectionAndRestart(object sender, global::System.EventArgs e)
		{
			// The application restarts only on OK, so it starts again with the settings just
			// entered.
			if (this.ShowConnectionDialog() == global::System.Windows.Forms.DialogResult.OK)
			{
				this.RestartApplication();
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RunDatabaseScript(object sender, global::System.EventArgs e)
		{
			string text = "";
			// The script is three looked-up lines, each followed by GetNewLine, with
			// GetResourceValue appended at the end.
			text = (string)this.ConcatStrings(this.GetLookupValue(30086), this.GetNewLine());
			text = (string)this.ConcatThreeStrings(text, this.GetLookupValue(30142), this.GetNewLine());
			text = (string)this.ConcatThreeStrings(text, this.GetLookupValue(30200), this.GetNewLine());
			text = (string)this.ConcatStrings(text, this.GetResourceValue());
			// Both Yes/No prompts must be answered Yes. A No to either one returns before the
			// database is touched.
			if (global::System.Windows.Forms.MessageBox.Show(this.GetLookupValue(30250), this.GetLookupValue(30372), global::System.Windows.Forms.MessageBoxButtons.YesNo, global::System.Windows.Forms.MessageBoxIcon.Question) != global::System.Windows.Forms.DialogResult.Yes)
			{
				return;
			}
			if (global::System.Windows.Forms.MessageBox.Show(this.GetLookupValue(30420), this.GetLookupValue(30372), global::System.Windows.Forms.MessageBoxButtons.YesNo, global::System.Windows.Forms.MessageBoxIcon.Question) != global::System.Windows.Forms.DialogResult.Yes)
			{
				return;
			}
			// Success means RunDatabaseCommand's returned string equals a looked-up value. Any
			// other result shows the message with the error icon.
			if (this.AreStringsEqual(this.RunDatabaseCommand(this.dataService, text, null), this.GetLookupValue(7472)))
			{
				global::System.Windows.Forms.MessageBox.Show(this.GetLookupValue(30564), this.GetLookupValue(23452), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk);
			}
			else
			{
				global::System.Windows.Forms.MessageBox.Show(this.GetLookupValue(30618), this.GetLookupValue(23452), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand);
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void RefreshStatusCode(object sender, global::System.EventArgs e)
		{
			// Four parts are each formatted with their own looked-up format string. DateTime.Now
			// is read separately for each part, so a time boundary crossed between reads can mix
			// parts from two moments.
			DateTime dateTime = DateTime.Now;
			string text = dateTime.ToString(this.GetLookupValue(30688));
			dateTime = DateTime.Now;
			string text2 = dateTime.ToString(this.GetLookupValue(30696));
			dateTime = DateTime.Now;
			string text3 = dateTime.ToString(this.GetLookupValue(30708));
			dateTime = DateTime.Now;
			// The joined parts are parsed as a number, divided by 8739 and rounded to zero
			// decimals. For example, "87390" gives 10.
			double num = this.ParseDouble(this.ConcatFourStrings(text, text2, text3, dateTime.ToString(this.GetLookupValue(30716)))) / 8739.0;
			this.statusCodeLabel.Text = this.RoundDouble(num, 0).ToString();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ShowUnauthorizedUsers(object sender, global::System.EventArgs e)
		{
			// Reads the stored row for the report named in NameTextBox, with quotes doubled as in
			// the delete command.
			global::System.Data.DataTable reportRows = (global::System.Data.DataTable)this.GetDataTableByName(this.dataService, this.ConcatThreeStrings(this.GetLookupValue(30724), this.NameTextBox.Text.Replace("'", "''"), this.GetLookupValue(84)));
			try
			{
				if (this.RecordExists(this.dataService, reportRows))
				{
					// The stored value is decoded with Base64Decode and then deserialized. An
					// empty result leaves modelUnAutUser null.
					string storedUsers = reportRows.Rows[0][this.GetLookupValue(30824)].ToString();
					Form1.ModelUnAutUser modelUnAutUser = JsonConvert.DeserializeObject<Form1.ModelUnAutUser>(this.Base64Decode(storedUsers));
					frmUnAutUsers frmUnAutUsers = new frmUnAutUsers();
					try
					{
						frmUnAutUsers.SrvLib = this.dataService;
						this.LoadUnAuthorizedUsers(frmUnAutUsers);
						// A checked item means the user is allowed. Users found in the stored list
						// are unchecked and all others are checked. When nothing is stored (a null
						// model), every user is checked.
						for (int num = 0; num < frmUnAutUsers.chkDestUserList.Items.Count; num++)
						{
							if (modelUnAutUser == null)
							{
								frmUnAutUsers.chkDestUserList.SetItemChecked(num, true);
							}
							else
							{
								Form1.UserIdFilter filter = new Form1.UserIdFilter();
								// Items must contain '='. The user id is the trimmed segment after
								// the first '=', so "Ann = 42" yields "42".
								string[] array = frmUnAutUsers.chkDestUserList.Items[num].ToString().Split(new char[]
								{
									'='
								});
								filter.userId = array[1].Trim();
								// filter.Matches is the predicate that compares each stored entry
								// against this item's id.
								if (modelUnAutUser.UnAutUserList.Find(new Predicate<Form1.UnAutUser>(filter.Matches)) != null)
								{
									frmUnAutUsers.chkDestUserList.SetItemChecked(num, false);
								}
								else
								{
									frmUnAutUsers.chkDestUserList.SetItemChecked(num, true);
								}
							}
						}
						// Cancel returns without saving, and the finally blocks still dispose the
						// dialog and the table.
						if (frmUnAutUsers.ShowDialog() != global::System.Windows.Forms.DialogResult.OK)
						{
							return;
						}
						// The list is rebuilt from scratch and holds only unchecked users. With
						// three items and only the second unchecked, it gets one entry.
						modelUnAutUser = new Form1.ModelUnAutUser();
						modelUnAutUser.UnAutUserList = new List<Form1.UnAutUser>();
						for (int num2 = 0; num2 < frmUnAutUsers.chkDestUserList.Items.Count; num2++)
						{
							Form1.UnAutUser item = new Form1.UnAutUser();
							if (!frmUnAutUsers.chkDestUserList.GetItemChecked(num2))
							{
								this.SetUnAuthUserId(item, frmUnAutUsers.chkDestUserList.Items[num2].ToString().Split(new char[]
								{
									'='
								})[1].Trim());
								modelUnAutUser.UnAutUserList.Add(item);
							}
						}
						string unAutUsersJson = JsonConvert.SerializeObject(modelUnAutUser, Formatting.None);
						// The JSON is passed through Base64Encode and written back, keyed by a
						// column of the first row read above.
						this.RunDatabaseCommand(this.dataService, this.ConcatFourStrings(this.GetLookupValue(30848), this.Base64Encode(unAutUsersJson), this.GetLookupValue(30926), reportRows.Rows[0][this.GetLookupValue(30954)].ToString()), null);
					}
					finally
					{
						if (frmUnAutUsers != null)
						{
							frmUnAutUsers.Dispose();
						}
					}
				}
			}
			finally
			{
				// The table is disposed on every exit path, including the early return after
				// Cancel.
				if (reportRows != null)
				{
					reportRows.Dispose();
				}
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void OnUnusedHandler(object sender, global::System.EventArgs e)
		{
		}
	}
}
