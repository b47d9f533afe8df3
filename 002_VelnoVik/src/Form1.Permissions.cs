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
                settings = GetSelectedComboItem(categoryCombo) as AppSettings;
                SetControlText(searchTextBox, GetKeyValueItemValue(settings));
                if (GetSelectedTabIndex(tabExtender) == 1)
                {
                    if (GetKeyValueItemKey(settings) == 99999 || GetKeyValueItemKey(settings) == 8092)
                    {
                        ShowMessageWithButtons(ConcatStrings(GetKeyValueItemValue(settings), GetLookupValue(23382)), GetLookupValue(23452), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        SetListSelectedIndex(categoryCombo, 0);
                        return;
                    }
                    SetAutoGenerateColumns(DataGrid, false);
                    userTable = (DataTable)GetDataTableByName(dataService, ConcatThreeStrings(GetLookupValue(23466), GetKeyValueItemKey(settings).ToString(), GetLookupValue(23548)));
                    SetGridDataSource(DataGrid, userTable);
                    SetControlText(NameTextBox, "");
                    SetControlEnabled(NameTextBox, true);
                    if (GetKeyValueItemKey(settings) == 401)
                    {
                        SetControlText(NameTextBox, GetLookupValue(23578));
                        SetControlEnabled(NameTextBox, false);
                    }
                }

                string serviceName = "";
                serviceNamesByCategory.TryGetValue(GetKeyValueItemKey(settings), out serviceName);

                ClearListItems(GetCheckedListItems(ColumnList));
                AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23620));
                AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23632));
                AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23642));
                if (TextContains(serviceName, GetLookupValue(23660)))
                {
                    AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23690));
                    AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23730));
                }
                if (GetKeyValueItemKey(settings) == 99999)
                    AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23776));
                if (GetKeyValueItemKey(settings) == 301)
                    AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23832));
                if (GetKeyValueItemKey(settings) == 401)
                    AddListItem(GetCheckedListItems(ColumnList), GetLookupValue(23882));

                CreateDataRow(pageTable);
                DataRow[] matchingRows = (DataRow[])SelectDataRows(pageTable, ConcatStringArray(new string[]
                {
                    (string)GetLookupValue(23922),
                    GetKeyValueItemKey(settings).ToString(),
                    (string)GetLookupValue(23938),
                    ConvertToInt(GetSelectedValue(pageComboBox)).ToString(),
                    (string)GetLookupValue(84)
                }));
                if (matchingRows.Length == 0)
                    return;

                int rowIndex = GetDataRowIndex(GetDataRows(pageTable), matchingRows[0]);
                SetBandSelected(GetGridRowAt(GetGridRows(mainGrid), rowIndex), true);
                SetFirstDisplayedRowIndex(mainGrid, GetBandIndex(GetSelectedGridRowAt(GetSelectedGridRows(mainGrid), 0)));

                currentUser = JsonConvert.DeserializeObject<UserAutModel>(GetDataRowValue(matchingRows[0], GetLookupValue(23972)).ToString());
                SetCheckedListItem(ColumnList, 0, CanAddUser(currentUser));
                SetCheckedListItem(ColumnList, 1, CanDeleteUser(currentUser));
                SetCheckedListItem(ColumnList, 2, CanEditUser(currentUser));
                SetControlText(departmentComboBox, GetUserFolder(currentUser));

                if (GetUserButtonHtmlColor(currentUser) != null && IsTextDifferent(GetUserButtonHtmlColor(currentUser), ""))
                {
                    SetControlBackColor(colorPanel, ParseHtmlColor(GetUserButtonHtmlColor(currentUser)));
                    SetControlTag(colorPanel, GetUserButtonHtmlColor(currentUser));
                }
                else
                {
                    SetControlBackColor(colorPanel, ParseHtmlColor(GetLookupValue(23982)));
                    SetControlTag(colorPanel, GetLookupValue(23982));
                }

                if (GetKeyValueItemKey(settings) == 99999)
                    SetCheckedListItem(ColumnList, 3, GetUserCrmAllAct(currentUser));
                if (GetKeyValueItemKey(settings) == 301)
                    SetCheckedListItem(ColumnList, 3, GetUserBuyPriceView(currentUser));
                if (GetKeyValueItemKey(settings) == 401)
                    SetCheckedListItem(ColumnList, 3, GetUserActRemView(currentUser));
                if (TextContains(serviceName, GetLookupValue(23660)))
                {
                    SetCheckedListItem(ColumnList, 3, GetUserCanDiscount(currentUser));
                    SetCheckedListItem(ColumnList, 4, GetUserCanChangePrice(currentUser));
                }

                SetControlText(logoComboBox, GetDataRowValue(matchingRows[0], GetLookupValue(24004)).ToString());
                SetCheckBoxChecked(VisibleCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(matchingRows[0], GetLookupValue(24016))));
            }
            catch { }
        }
        private void OnSaveClick(object o, EventArgs p)
        {
            if (GetListSelectedIndex(logoComboBox) == -1)
            {
                ShowMessage(GetLookupValue(24036));
                return;
            }

            UserAutModel permissions = new UserAutModel();
            SetUserAddAllowed(permissions, IsCheckedListItemChecked(ColumnList, 0));
            SetUserDeleteAllowed(permissions, IsCheckedListItemChecked(ColumnList, 1));
            SetUserEditAllowed(permissions, IsCheckedListItemChecked(ColumnList, 2));
            if (GetControlTag(colorPanel) != null)
                SetUserButtonHtmlColor(permissions, GetControlTag(colorPanel).ToString());

            string serviceName = "";
            serviceNamesByCategory.TryGetValue(GetKeyValueItemKey(settings), out serviceName);
            if (TextContains(serviceName, GetLookupValue(23660)))
            {
                SetUserCanDiscount(permissions, IsCheckedListItemChecked(ColumnList, 3));
                SetUserCanChangePrice(permissions, IsCheckedListItemChecked(ColumnList, 4));
            }
            if (GetKeyValueItemKey(settings) == 99999)
                SetUserCrmAllAct(permissions, IsCheckedListItemChecked(ColumnList, 3));
            if (GetKeyValueItemKey(settings) == 301)
                SetUserBuyPriceView(permissions, IsCheckedListItemChecked(ColumnList, 3));
            if (GetKeyValueItemKey(settings) == 401)
                SetUserActRemView(permissions, IsCheckedListItemChecked(ColumnList, 3));
            SetUserFolder(permissions, GetControlText(departmentComboBox));

            DataRow pageRow = (DataRow)CreateDataRow(pageTable);
            DataRow[] matchingRows = (DataRow[])SelectDataRows(pageTable, ConcatStringArray(new string[]
            {
                (string)GetLookupValue(23922),
                GetKeyValueItemKey(settings).ToString(),
                (string)GetLookupValue(23938),
                ConvertToInt(GetSelectedValue(pageComboBox)).ToString(),
                (string)GetLookupValue(84)
            }));
            if (matchingRows.Length != 0)
                pageRow = matchingRows[0];

            SetDataRowValue(pageRow, GetLookupValue(24104), ConvertToInt(GetSelectedValue(pageComboBox)));
            SetDataRowValue(pageRow, GetLookupValue(20044), GetKeyValueItemKey(settings));
            SetDataRowValue(pageRow, GetLookupValue(24016), GetCheckBoxChecked(VisibleCheckBox));
            SetDataRowValue(pageRow, GetLookupValue(20152), GetControlText(searchTextBox));
            string serviceNameValue = "";
            serviceNamesByCategory.TryGetValue(GetKeyValueItemKey(settings), out serviceNameValue);
            SetDataRowValue(pageRow, GetLookupValue(24120), serviceNameValue);
            SetDataRowValue(pageRow, GetLookupValue(24004), GetControlText(logoComboBox));
            SetDataRowValue(pageRow, GetLookupValue(23972), SerializeToJson(permissions, Formatting.None));

            if (matchingRows.Length == 0)
                AddDataRow(GetDataRows(pageTable), pageRow);
            else
                AcceptTableChanges(pageTable);

            RunDatabaseCommand(dataService, ConcatStrings(GetLookupValue(24140), ConvertToInt(GetSelectedValue(pageComboBox)).ToString()), null);

            ArrayList parameters = new ArrayList();
            for (int rowIndex = 0; rowIndex < GetDataCollectionCount(GetDataRows(pageTable)); rowIndex++)
            {
                ClearArrayList(parameters);
                for (int columnIndex = 0; columnIndex < GetDataCollectionCount(GetTableColumns(pageTable)); columnIndex++)
                {
                    if (IsTextDifferent(GetDataRowValue(GetDataRowAt(GetDataRows(pageTable), rowIndex), GetColumnName(GetColumnAt(GetTableColumns(pageTable), columnIndex))).ToString(), ""))
                        AddQueryParams(dataService, parameters, GetColumnName(GetColumnAt(GetTableColumns(pageTable), columnIndex)), GetDataRowValue(GetDataRowAt(GetDataRows(pageTable), rowIndex), GetColumnName(GetColumnAt(GetTableColumns(pageTable), columnIndex))));
                }
                InsertTableRows(dataService, GetLookupValue(17160), parameters);
            }
        }
    }
}
