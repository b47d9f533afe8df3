/*
 * Form1 event handlers edit and copy a page's rows, which are kept in pageTable and shown in
 * mainGrid. LoadPageTable and OpenPagePermissions load pageTable for the id chosen in
 * pageComboBox, but only after MarkDataLoaded has set dataLoaded. DeletePageRow, InsertPageRows
 * and CopyPermissionsToPages use the same loop, which sends each row to InsertTableRows as
 * name/value parameters. SaveCellEdit flips the flag in column 1 and syncs categoryCombo to the
 * clicked row. The tab handlers move between step 0, the permission list (1) and the copy step
 * (2).
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace VelnoVik
{
	public partial class Form1 : Form
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void DeletePageRow(object o, EventArgs p)
		{
			// Returns early if there are no rows or no current grid row (band index -1).
			if (GetDataRows(this.pageTable) == null)
			{
				return;
			}
			if (GetDataCollectionCount(GetDataRows(this.pageTable)) <= 0)
			{
				return;
			}
			if (GetBandIndex(GetGridCurrentRow(this.mainGrid)) == -1)
			{
				return;
			}
			// Uses the grid's current row index as the pageTable row index, so mainGrid must be
			// bound to pageTable, as LoadPageTable and OpenPagePermissions arrange.
			RemoveDataRowAt(GetDataRows(this.pageTable), GetBandIndex(GetGridCurrentRow(this.mainGrid)));
			// Runs a command made from lookup text plus the selected page id, then writes every
			// row still in pageTable back one by one.
			RunDatabaseCommand(this.dataService, ConcatStrings(GetLookupValue(24140), ConvertToInt(GetSelectedValue(this.pageComboBox)).ToString()), null);
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < GetDataCollectionCount(GetDataRows(this.pageTable)); i++)
			{
				// The parameter list is reused, so it is cleared for each row; otherwise row 2's
				// insert would also carry row 1's values.
				ClearArrayList(arrayList);
				for (int j = 0; j < GetDataCollectionCount(GetTableColumns(this.pageTable)); j++)
				{
					// Columns whose text is empty are left out of the parameters.
					// DBNull.ToString() returns "", so null fields are skipped too.
					if (IsTextDifferent(GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), i), GetColumnName(GetColumnAt(GetTableColumns(this.pageTable), j))).ToString(), ""))
					{
						AddQueryParams(this.dataService, arrayList, GetColumnName(GetColumnAt(GetTableColumns(this.pageTable), j)), GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), i), GetColumnName(GetColumnAt(GetTableColumns(this.pageTable), j))));
					}
				}
				InsertTableRows(this.dataService, GetLookupValue(17160), arrayList);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void MarkDataLoaded(object o, EventArgs p)
		{
			// Until this runs, LoadPageTable only rebinds the current pageTable and
			// OpenPagePermissions does nothing.
			this.dataLoaded = true;
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void InsertPageRows(object o, EventArgs p)
		{
			ArrayList arrayList = new ArrayList();
			// Writes every pageTable row with the same per-row parameter building as
			// DeletePageRow, but runs no command first.
			for (int i = 0; i < GetDataCollectionCount(GetDataRows(this.pageTable)); i++)
			{
				ClearArrayList(arrayList);
				for (int j = 0; j < GetDataCollectionCount(GetTableColumns(this.pageTable)); j++)
				{
					if (IsTextDifferent(GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), i), GetColumnName(GetColumnAt(GetTableColumns(this.pageTable), j))).ToString(), ""))
					{
						AddQueryParams(this.dataService, arrayList, GetColumnName(GetColumnAt(GetTableColumns(this.pageTable), j)), GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), i), GetColumnName(GetColumnAt(GetTableColumns(this.pageTable), j))));
					}
				}
				InsertTableRows(this.dataService, GetLookupValue(17160), arrayList);
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadPageTable(object o, EventArgs p)
		{
			if (this.dataLoaded)
			{
				// Reloads only after MarkDataLoaded; otherwise the existing pageTable, which may
				// still be null, is bound again.
				this.pageTable = (DataTable)GetDataTableByName(this.dataService, ConcatStrings(GetLookupValue(24216), ConvertToInt(GetSelectedValue(this.pageComboBox)).ToString()));
			}
			this.SetGridDataSource(this.mainGrid, this.pageTable);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void HandleResultsCell(object o, DataGridViewCellEventArgs p)
		{
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void SaveCellEdit(object o, DataGridViewCellEventArgs p)
		{
			// The screen lock is released after the try/catch, so UnlockScreen runs whether or not
			// a step below throws.
			this.LockScreenHandle(this.dataService, this.GetControlHandle(this));
			try
			{
				if (GetCellColumnIndex(p) == 1)
				{
					// Clicking column 1 negates the stored flag. The new value goes into the row
					// and into the command as 1 or 0, together with two other fields of the same
					// row.
					bool flag = !ConvertFieldToBool(this.dataService, GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), GetCellRowIndex(p)), GetLookupValue(24016)));
					SetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), GetCellRowIndex(p)), GetLookupValue(24016), flag);
					RunDatabaseCommand(this.dataService, ConcatStringArray(new string[]
					{
						GetLookupValue(24296),
						(flag ? 1 : 0).ToString(),
						GetLookupValue(24364),
						GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), GetCellRowIndex(p)), GetLookupValue(24104)).ToString(),
						GetLookupValue(24398),
						GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), GetCellRowIndex(p)), GetLookupValue(20044)).ToString()
					}), null);
				}
				if (GetCellRowIndex(p) > -1)
				{
					// Selects each combo item in turn and compares the key of selectedCategory
					// with the row's category field. On the first match it fixes the index and
					// raises OnCategoryChanged.
					for (int i = 0; i < GetComboItemCount(GetComboBoxItems(this.categoryCombo)); i++)
					{
						this.SetComboSelectedItem(this.categoryCombo, GetComboItemAt(GetComboBoxItems(this.categoryCombo), i));
						int key = GetKeyValueItemKey(this.selectedCategory);
						if (ConvertFieldToInt(this.dataService, GetDataRowValue(GetDataRowAt(GetDataRows(this.pageTable), GetCellRowIndex(p)), GetLookupValue(20044))) == key)
						{
							this.SetListSelectedIndex(this.categoryCombo, i);
							this.OnCategoryChanged(this.categoryCombo, p);
							break;
						}
					}
				}
			}
			catch
			{
			}
			UnlockScreen(this.dataService);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void UpdateSplitterState(object o, EventArgs p)
		{
			// Panel 2 is shown only while tab index 1 is selected.
			this.SetSplitPanel2Collapsed(this.mainSplitter, !(this.GetSelectedTabIndex(this.mainTabs) == 1));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenPagePermissions(object o, EventArgs p)
		{
			if (!this.dataLoaded)
			{
				return;
			}
			this.pageTable = (DataTable)GetDataTableByName(this.dataService, ConcatStrings(GetLookupValue(24216), ConvertToInt(GetSelectedValue(this.pageComboBox)).ToString()));
			this.SetGridDataSource(this.mainGrid, this.pageTable);
			// The second query puts the page id between two lookup strings. Each of its rows
			// becomes one list entry: two field values joined by a lookup separator.
			using (DataTable dataTable = (DataTable)GetDataTableByName(this.dataService, ConcatThreeStrings(GetLookupValue(24424), ConvertToInt(GetSelectedValue(this.pageComboBox)).ToString(), GetLookupValue(24564))))
			{
				// If this query finds nothing, pageListBox keeps its previous entries, and those
				// are what get copied to filterListBox below.
				if (RecordExists(this.dataService, dataTable))
				{
					ClearListItems(GetCheckedListItems(this.pageListBox));
					for (int i = 0; i < GetDataCollectionCount(GetDataRows(dataTable)); i++)
					{
						AddListItem(GetCheckedListItems(this.pageListBox), ConcatThreeStrings(GetDataRowValue(GetDataRowAt(GetDataRows(dataTable), i), GetLookupValue(24604)).ToString(), GetLookupValue(226), GetDataRowValue(GetDataRowAt(GetDataRows(dataTable), i), GetLookupValue(24624)).ToString()));
					}
				}
			}
			this.SetTabSelectedIndex(this.mainTabs, 1);
			ClearListItems(GetCheckedListItems(this.filterListBox));
			// Cast<string> requires every pageListBox item to be a string, which holds for entries
			// added above.
			AddListItems(GetCheckedListItems(this.filterListBox), ToStringArray(((IEnumerable)GetCheckedListItems(this.pageListBox)).Cast<string>().ToList()));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowCopyStep(object o, EventArgs p)
		{
			this.SetTabSelectedIndex(this.mainTabs, 2);
			// The note shows the current page name followed by lookup text.
			this.SetControlText(this.noteLabel, ConcatStrings(GetControlText(this.pageComboBox), GetLookupValue(24640)));
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void SelectPreviousTab(object o, EventArgs p)
		{
			this.SetTabSelectedIndex(this.mainTabs, this.GetSelectedTabIndex(this.mainTabs) - 1);
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
		private void CopyPermissionsToPages(object o, EventArgs p)
		{
			for (int i = 0; i < GetListItemCount(GetCheckedListItems(this.pageListBox)); i++)
			{
				if (IsCheckedListItemChecked(this.pageListBox, i))
				{
					// Each checked target works on its own copy, so pageTable itself is never
					// changed.
					DataTable dataTable = this.pageTable.Copy();
					// Takes the trimmed text after the first '='. For example, "Home = 12" splits
					// into "Home " and " 12", which gives "12". An item with no '=' has no index 1
					// and throws.
					string value = (string)TrimString(((object[])SplitText(GetListItemText(this.pageListBox, GetListItemAt(GetCheckedListItems(this.pageListBox), i)), new char[]
					{
						'='
					}))[1]);
					for (int j = 0; j < GetDataCollectionCount(GetDataRows(dataTable)); j++)
					{
						// Points every copied row at the target id before it is written.
						SetDataRowValue(GetDataRowAt(GetDataRows(dataTable), j), GetLookupValue(24104), value);
					}
					// The same command as in DeletePageRow, but for the target id. ToInt32Value
					// needs the text after '=' to be numeric.
					RunDatabaseCommand(this.dataService, ConcatStrings(GetLookupValue(24140), ToInt32Value(value).ToString()), null);
					ArrayList arrayList = new ArrayList();
					for (int k = 0; k < GetDataCollectionCount(GetDataRows(dataTable)); k++)
					{
						ClearArrayList(arrayList);
						for (int m = 0; m < GetDataCollectionCount(GetTableColumns(dataTable)); m++)
						{
							if (IsTextDifferent(GetDataRowValue(GetDataRowAt(GetDataRows(dataTable), k), GetColumnName(GetColumnAt(GetTableColumns(dataTable), m))).ToString(), ""))
							{
								AddQueryParams(this.dataService, arrayList, GetColumnName(GetColumnAt(GetTableColumns(dataTable), m)), GetDataRowValue(GetDataRowAt(GetDataRows(dataTable), k), GetColumnName(GetColumnAt(GetTableColumns(dataTable), m))));
							}
						}
						InsertTableRows(this.dataService, GetLookupValue(17160), arrayList);
					}
				}
			}
			// The message is shown once, after all checked pages are done, even when none were
			// checked.
			ShowMessage(GetLookupValue(24724));
		}
	}
}
