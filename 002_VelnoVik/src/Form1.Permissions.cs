/*
 * Loads and saves per-page permission settings for the chosen category, with pageTable as the
 * shared in-memory store whose rows are keyed by category key and the value selected in
 * pageComboBox. OnCategoryChanged rebuilds the checked permission list, finds the matching
 * pageTable row, selects it in mainGrid and fills the list, folder, color panel, logo and
 * visibility controls from the row's JSON column. OnSaveClick reads those controls back into a
 * UserAutModel, writes it into the matching or a new row, runs a command for the page, then
 * inserts every pageTable row through dataService. Both handlers depend on the same list order,
 * where indexes 0 to 2 are fixed entries and 3 and 4 vary.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Collections;
using Collections2;
using System.Data;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        private void OnCategoryChanged(object o, EventArgs p)
        {
            try
            {
                // selectedCategory is a field, and OnSaveClick reads its key, so a save always
                // applies to the category last picked here.
                selectedCategory = GetSelectedComboItem(categoryCombo) as AppSettings;
                SetControlText(displayNameTextBox, GetKeyValueItemValue(selectedCategory));
                // The report grid is reloaded only while the tab at index 1 is active. Other tabs
                // skip straight to the permission list.
                if (GetSelectedTabIndex(tabExtender) == 1)
                {
                    // For keys 99999 and 8092 a message is shown, the combo is reset to index 0
                    // and the handler returns. Neither the report grid nor the permission list is
                    // built.
                    if (GetKeyValueItemKey(selectedCategory) == 99999 || GetKeyValueItemKey(selectedCategory) == 8092)
                    {
                        ShowMessageWithButtons(ConcatStrings(GetKeyValueItemValue(selectedCategory), GetLookupValue(23382)), GetLookupValue(23452), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        SetListSelectedIndex(categoryCombo, 0);
                        return;
                    }
                    SetAutoGenerateColumns(reportGrid, false);
                    // The query text wraps the category key between two lookup strings. The result
                    // is kept in reportDefinitions and bound with column generation off.
                    reportDefinitions = (DataTable)GetDataTableByName(dataService, ConcatThreeStrings(GetLookupValue(23466), GetKeyValueItemKey(selectedCategory).ToString(), GetLookupValue(23548)));
                    SetGridDataSource(reportGrid, reportDefinitions);
                    SetControlText(NameTextBox, "");
                    SetControlEnabled(NameTextBox, true);
                    // Key 401 gets a fixed, non-editable name. Every other key leaves the box
                    // empty and editable.
                    if (GetKeyValueItemKey(selectedCategory) == 401)
                    {
                        SetControlText(NameTextBox, GetLookupValue(23578));
                        SetControlEnabled(NameTextBox, false);
                    }
                }

                string serviceName = "";
                serviceNamesByCategory.TryGetValue(GetKeyValueItemKey(selectedCategory), out serviceName);

                // The list is rebuilt in a fixed order. Three base entries always take indexes 0
                // to 2, then the two service-name entries if they apply, then at most one
                // category-specific entry.
                ClearListItems(GetCheckedListItems(permissionList));
                AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23620));
                AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23632));
                AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23642));
                if (TextContains(serviceName, GetLookupValue(23660)))
                {
                    AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23690));
                    AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23730));
                }
                if (GetKeyValueItemKey(selectedCategory) == 99999)
                    AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23776));
                if (GetKeyValueItemKey(selectedCategory) == 301)
                    AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23832));
                if (GetKeyValueItemKey(selectedCategory) == 401)
                    AddListItem(GetCheckedListItems(permissionList), GetLookupValue(23882));

                CreateDataRow(pageTable);
                // The filter embeds the category key and the page value as integers, for example
                // key 301 and page 5. This is the same expression OnSaveClick uses, so both
                // handlers address the same row.
                DataRow[] matchingRows = (DataRow[])SelectDataRows(pageTable, ConcatStringArray(new string[]
                {
                    GetLookupValue(23922),
                    GetKeyValueItemKey(selectedCategory).ToString(),
                    GetLookupValue(23938),
                    ConvertToInt(GetSelectedValue(pageComboBox)).ToString(),
                    GetLookupValue(84)
                }));
                // With no stored row the list stays unchecked, and the folder, color, logo and
                // visibility controls keep their previous values.
                if (matchingRows.Length == 0)
                    return;

                // The row's position in pageTable is used as the mainGrid row index, so mainGrid
                // rows must follow pageTable's row order.
                int rowIndex = GetDataRowIndex(GetDataRows(pageTable), matchingRows[0]);
                SetBandSelected(GetGridRowAt(GetGridRows(mainGrid), rowIndex), true);
                SetFirstDisplayedRowIndex(mainGrid, GetBandIndex(GetSelectedGridRowAt(GetSelectedGridRows(mainGrid), 0)));

                // The JSON column is the one OnSaveClick fills from a serialized UserAutModel.
                pagePermissions = JsonConvert.DeserializeObject<UserAutModel>(GetDataRowValue(matchingRows[0], GetLookupValue(23972)).ToString());
                SetCheckedListItem(permissionList, 0, CanAddUser(pagePermissions));
                SetCheckedListItem(permissionList, 1, CanDeleteUser(pagePermissions));
                SetCheckedListItem(permissionList, 2, CanEditUser(pagePermissions));
                SetControlText(folderComboBox, GetUserFolder(pagePermissions));

                // A null or empty color falls back to a default lookup color. The Tag keeps the
                // HTML string, because OnSaveClick reads the color from the Tag, not from
                // BackColor.
                if (GetUserButtonHtmlColor(pagePermissions) != null && IsTextDifferent(GetUserButtonHtmlColor(pagePermissions), ""))
                {
                    SetControlBackColor(colorPanel, ParseHtmlColor(GetUserButtonHtmlColor(pagePermissions)));
                    SetControlTag(colorPanel, GetUserButtonHtmlColor(pagePermissions));
                }
                else
                {
                    SetControlBackColor(colorPanel, ParseHtmlColor(GetLookupValue(23982)));
                    SetControlTag(colorPanel, GetLookupValue(23982));
                }

                // The meaning of index 3 depends on the category key and matches the entry added
                // for that key above.
                if (GetKeyValueItemKey(selectedCategory) == 99999)
                    SetCheckedListItem(permissionList, 3, GetUserCrmAllAct(pagePermissions));
                if (GetKeyValueItemKey(selectedCategory) == 301)
                    SetCheckedListItem(permissionList, 3, GetUserBuyPriceView(pagePermissions));
                if (GetKeyValueItemKey(selectedCategory) == 401)
                    SetCheckedListItem(permissionList, 3, GetUserActRemView(pagePermissions));
                // These run after the category checks. When the service name matches, indexes 3
                // and 4 take the discount and price-change values, replacing any category value
                // just set at 3.
                if (TextContains(serviceName, GetLookupValue(23660)))
                {
                    SetCheckedListItem(permissionList, 3, GetUserCanDiscount(pagePermissions));
                    SetCheckedListItem(permissionList, 4, GetUserCanChangePrice(pagePermissions));
                }

                SetControlText(logoComboBox, GetDataRowValue(matchingRows[0], GetLookupValue(24004)).ToString());
                // The stored visibility value goes through dataService's conversion rather than a
                // direct cast.
                SetCheckBoxChecked(VisibleCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(matchingRows[0], GetLookupValue(24016))));
            }
            catch { }
        }
        private void OnSaveClick(object o, EventArgs p)
        {
            // A logo must be selected. Without one the save stops before any table or database
            // change.
            if (GetListSelectedIndex(logoComboBox) == -1)
            {
                ShowMessage(GetLookupValue(24036));
                return;
            }

            UserAutModel permissions = new UserAutModel();
            SetUserAddAllowed(permissions, IsCheckedListItemChecked(permissionList, 0));
            SetUserDeleteAllowed(permissions, IsCheckedListItemChecked(permissionList, 1));
            SetUserEditAllowed(permissions, IsCheckedListItemChecked(permissionList, 2));
            // The color is written only when the Tag is set, which happens only after a category
            // with a stored row has been loaded.
            if (GetControlTag(colorPanel) != null)
                SetUserButtonHtmlColor(permissions, GetControlTag(colorPanel).ToString());

            string serviceName = "";
            serviceNamesByCategory.TryGetValue(GetKeyValueItemKey(selectedCategory), out serviceName);
            // Indexes 3 and 4 are read for the service entries before the category checks, so a
            // category setter that also reads index 3 receives the same box.
            if (TextContains(serviceName, GetLookupValue(23660)))
            {
                SetUserCanDiscount(permissions, IsCheckedListItemChecked(permissionList, 3));
                SetUserCanChangePrice(permissions, IsCheckedListItemChecked(permissionList, 4));
            }
            if (GetKeyValueItemKey(selectedCategory) == 99999)
                SetUserCrmAllAct(permissions, IsCheckedListItemChecked(permissionList, 3));
            if (GetKeyValueItemKey(selectedCategory) == 301)
                SetUserBuyPriceView(permissions, IsCheckedListItemChecked(permissionList, 3));
            if (GetKeyValueItemKey(selectedCategory) == 401)
                SetUserActRemView(permissions, IsCheckedListItemChecked(permissionList, 3));
            SetUserFolder(permissions, GetControlText(folderComboBox));

            // A fresh row is the fallback. It is replaced by the existing row when one matches
            // this category and page.
            DataRow pageRow = (DataRow)CreateDataRow(pageTable);
            DataRow[] matchingRows = (DataRow[])SelectDataRows(pageTable, ConcatStringArray(new string[]
            {
                GetLookupValue(23922),
                GetKeyValueItemKey(selectedCategory).ToString(),
                GetLookupValue(23938),
                ConvertToInt(GetSelectedValue(pageComboBox)).ToString(),
                GetLookupValue(84)
            }));
            if (matchingRows.Length != 0)
                pageRow = matchingRows[0];

            SetDataRowValue(pageRow, GetLookupValue(24104), ConvertToInt(GetSelectedValue(pageComboBox)));
            SetDataRowValue(pageRow, GetLookupValue(20044), GetKeyValueItemKey(selectedCategory));
            SetDataRowValue(pageRow, GetLookupValue(24016), GetCheckBoxChecked(VisibleCheckBox));
            SetDataRowValue(pageRow, GetLookupValue(20152), GetControlText(displayNameTextBox));
            string serviceNameValue = "";
            serviceNamesByCategory.TryGetValue(GetKeyValueItemKey(selectedCategory), out serviceNameValue);
            // The service name is stored as found for the category key, whether or not the lookup
            // succeeded.
            SetDataRowValue(pageRow, GetLookupValue(24120), serviceNameValue);
            SetDataRowValue(pageRow, GetLookupValue(24004), GetControlText(logoComboBox));
            SetDataRowValue(pageRow, GetLookupValue(23972), SerializeToJson(permissions, Formatting.None));

            // A new row is appended. An edited existing row has its changes accepted so the table
            // holds no pending edits.
            if (matchingRows.Length == 0)
                AddDataRow(GetDataRows(pageTable), pageRow);
            else
                AcceptTableChanges(pageTable);

            // The command text is a lookup string followed by the page value. It runs before the
            // rows are inserted again.
            RunDatabaseCommand(dataService, ConcatStrings(GetLookupValue(24140), ConvertToInt(GetSelectedValue(pageComboBox)).ToString()), null);

            ArrayList parameters = new ArrayList();
            // Every row in pageTable is inserted, not only the row just saved. The parameter list
            // is cleared and reused for each row.
            for (int rowIndex = 0; rowIndex < GetDataCollectionCount(GetDataRows(pageTable)); rowIndex++)
            {
                ClearArrayList(parameters);
                for (int columnIndex = 0; columnIndex < GetDataCollectionCount(GetTableColumns(pageTable)); columnIndex++)
                {
                    // Columns whose value prints as empty text are skipped, so they get no
                    // parameter.
                    if (IsTextDifferent(GetDataRowValue(GetDataRowAt(GetDataRows(pageTable), rowIndex), GetColumnName(GetColumnAt(GetTableColumns(pageTable), columnIndex))).ToString(), ""))
                        AddQueryParams(dataService, parameters, GetColumnName(GetColumnAt(GetTableColumns(pageTable), columnIndex)), GetDataRowValue(GetDataRowAt(GetDataRows(pageTable), rowIndex), GetColumnName(GetColumnAt(GetTableColumns(pageTable), columnIndex))));
                }
                // One insert per row, using the parameters gathered for that row.
                InsertTableRows(dataService, GetLookupValue(17160), parameters);
            }
        }
    }
}
