/*
 * Saves a report definition for the selected category through dataService, updating it if one with
 * the same name exists and inserting it otherwise, then reloads the report grid. Stores install
 * settings taken from the form's controls, and sets one checked state either on every pageTable
 * row or on the items of permissionList. Each save gathers name/value pairs with AddQueryParams
 * into an ArrayList and passes it to InsertTableRows or UpdateTableRows. Names and query text come
 * from GetLookupValue. It also has UTF-8 Base64 helpers that fall back to their input, and a map
 * from category keys to document types.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Needs a non-empty name and selectedCategory. The save runs as an update or an insert,
        /// chosen by whether a report with this category and name already exists, so repeated saves
        /// of the same name do not add duplicate rows.
        /// </summary>
        private void SaveReportDefinition(object sender, EventArgs e)
        {
            ArrayList parameters;
            DataTable existingReport;

            if (IsNullOrEmptyString(NameTextBox.Text))
            {
                // Stops before any database work when the name is missing.
                ShowMessage(GetLookupValue(24998));
                return;
            }

            // Doubling single quotes keeps an apostrophe in the name from ending the quoted
            // literal in the built text. For example, O'Neil becomes O''Neil. This lookup sits
            // outside the try, so if it throws, the finally block below is never reached.
            existingReport = (DataTable)GetDataTableByName(dataService, ConcatStringArray(new string[]
            {
                GetLookupValue(25090),
                GetKeyValueItemKey(selectedCategory).ToString(),
                GetLookupValue(25176),
                NameTextBox.Text.Replace("'", "''"),
                GetLookupValue(84)
            }));

            try
            {
                parameters = new ArrayList();

                ClearArrayList(parameters);

                // The name is passed here unchanged because it goes in as a parameter value,
                // unlike the quote-doubled copy in the built text.
                AddQueryParams(dataService, parameters, GetLookupValue(20044), GetKeyValueItemKey(selectedCategory));
                AddQueryParams(dataService, parameters, GetLookupValue(25220), ActiveCheckBox.Checked);
                AddQueryParams(dataService, parameters, GetLookupValue(20152), NameTextBox.Text);

                if (RecordExists(dataService, existingReport))
                {
                    // The condition text is built the same way as the existence check, using the
                    // category key and the escaped name, so the update targets the row that check
                    // found.
                    UpdateTableRows(dataService, GetLookupValue(7568), parameters, ConcatStringArray(new string[]
                    {
                        GetLookupValue(25236),
                        GetKeyValueItemKey(selectedCategory).ToString(),
                        GetLookupValue(25176),
                        NameTextBox.Text.Replace("'", "''"),
                        GetLookupValue(84)
                    }));
                }
                else
                {
                    InsertTableRows(dataService, GetLookupValue(7568), parameters);
                }
            }
            finally
            {
                // existingReport is released whether the save succeeds or throws, and the null
                // check guards a lookup that returned nothing.
                if (existingReport != null)
                    DisposeObject(existingReport);
            }

            // Reloads the report list for the category so the grid shows the row just saved.
            reportDefinitions = (DataTable)GetDataTableByName(dataService, ConcatThreeStrings(GetLookupValue(23466), GetKeyValueItemKey(selectedCategory).ToString(), GetLookupValue(25254)));

            SetGridDataSource(reportGrid, reportDefinitions);
        }

        /// <summary>
        /// Converts the text to UTF-8 bytes and then to Base64. If any step throws, the catch
        /// returns the original text unchanged, so callers cannot tell a failure from a result.
        /// </summary>
        public string Base64Encode(string metin)
        {
            try
            {
                var bytes = EncodeToBytes(GetUtf8Encoding(), metin);

                return (string)EncodeBase64(bytes);
            }
            catch { }

            return metin;
        }

        /// <summary>
        /// Convert.FromBase64String throws on malformed input. For example, "abc" is three
        /// characters, which is not a multiple of four, so the input is returned as it was; a null
        /// input is returned as null the same way.
        /// </summary>
        public string Base64Decode(string sifreliMetin)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(sifreliMetin);

                return (string)DecodeBytesToString(GetUtf8Encoding(), bytes);
            }
            catch { }

            return sifreliMetin;
        }

        /// <summary>
        /// Maps a category key to a document type string. Keys that share a case share a type, for
        /// example 120 maps like 102. Any key not listed, including 0, yields an empty string
        /// rather than null.
        /// </summary>
        private string GetDocumentType(int categoryKey)
        {
            string documentType = null;
            switch (categoryKey)
            {
                case 101:
                case 104:
                case 201:
                case 204:
                    documentType = GetLookupValue(25318);
                    break;
                case 102:
                case 120:
                case 202:
                case 220:
                    documentType = GetLookupValue(25282);
                    break;
                case 103:
                case 203:
                    documentType = GetLookupValue(25302);
                    break;
                case 111:
                    documentType = GetLookupValue(25508);
                    break;
                case 301:
                case 328:
                    documentType = GetLookupValue(14624);
                    break;
                case 302:
                case 303:
                    documentType = GetLookupValue(25336);
                    break;
                case 304:
                    documentType = GetLookupValue(25364);
                    break;
                case 315:
                    documentType = GetLookupValue(25442);
                    break;
                case 325:
                    documentType = GetLookupValue(25394);
                    break;
                case 401:
                    documentType = GetLookupValue(7918);
                    break;
                case 403:
                case 406:
                    documentType = GetLookupValue(25418);
                    break;
                case 605:
                case 606:
                    documentType = GetLookupValue(25462);
                    break;
                case 99998:
                    documentType = GetLookupValue(25488);
                    break;
                default:
                    documentType = "";
                    break;
            }
            return documentType;
        }

        /// <summary>
        /// Runs one command with no parameters and then inserts a single row built from the
        /// settings controls. Afterwards it writes TitleTextBox's text as an XML value and confirms
        /// with a message box.
        /// </summary>
        private void SaveInstallSettings(object sender, EventArgs e)
        {
            ArrayList parameters;
            parameters = new ArrayList();

            // This runs before any parameter is collected, with null passed where a parameter list
            // would go.
            RunDatabaseCommand(dataService, GetLookupValue(24814), null);

            AddQueryParams(dataService, parameters, GetLookupValue(24870), SummaryCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(24892), DetailsCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18438), EnabledCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18510), PrintCheckBox.Checked);

            // The code text is converted to a double by ConvertFieldToDouble before it is added,
            // while the other text boxes are stored as raw strings.
            AddQueryParams(dataService, parameters, GetLookupValue(18380), ConvertFieldToDouble(dataService, CodeTextBox.Text));
            // SelectedIndex is -1 when no item is selected, and that value is stored as is.
            AddQueryParams(dataService, parameters, GetLookupValue(18416), TypeComboBox.SelectedIndex);

            AddQueryParams(dataService, parameters, GetLookupValue(18532), ExportCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18604), HeaderCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18640), StatusComboBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(18796), ApprovedCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18834), ReviewCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18930), LockCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18956), NotifyCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(19010), HiddenCheckBox.Checked);

            AddQueryParams(dataService, parameters, GetLookupValue(19054), AmountTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19102), ContactTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19164), OwnerTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19206), DateTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19238), ReferenceTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19268), RemarksTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19298), QuantityTextBox.Text);
            AddQueryParams(dataService, parameters, GetLookupValue(19326), AddressTextBox.Text);

            AddQueryParams(dataService, parameters, GetLookupValue(19408), extraCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(19368), ReadOnlyCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(19444), RequiredCheckBox.Checked);
            AddQueryParams(dataService, parameters, GetLookupValue(18866), ArchiveCheckBox.Checked);

            // All pairs added above go into one insert, in the order they were added.
            InsertTableRows(dataService, GetLookupValue(17668), parameters);

            WriteXmlValue(dataService, GetLookupValue(2002), GetLookupValue(24918), TitleTextBox.Text);

            ShowMessageWithButtons(GetLookupValue(24950), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// The target state comes from the clicked item's text. It is true only when that text
        /// equals one lookup value, so any other item clears checks.
        /// </summary>
        private void SetAllChecked(object sender, EventArgs e)
        {
            ToolStripItem menuItem = null;
            System.Windows.Forms.Control sourceControl = null;
            bool isChecked;

            // A sender that is not a ToolStripItem leaves menuItem null, so no source control is
            // found and only permissionList is affected.
            menuItem = sender as ToolStripItem;

            isChecked = AreStringsEqual(GetToolStripItemText(menuItem), GetLookupValue(24762));

            if (menuItem != null)
            {
                ContextMenuStrip contextMenu = GetToolStripItemOwner(menuItem) as ContextMenuStrip;
                if (contextMenu != null)
                    sourceControl = (System.Windows.Forms.Control)GetContextMenuSourceControl(contextMenu);
            }

            // The grid path applies only when the control that opened the menu has a type name
            // matching the lookup value.
            if (sourceControl != null && AreStringsEqual(GetMemberName(sourceControl.GetType()), GetLookupValue(24786)))
            {
                for (int rowIndex = 0; rowIndex < GetDataCollectionCount(GetDataRows(pageTable)); rowIndex++)
                {
                    var row = GetDataRowAt(GetDataRows(pageTable), rowIndex);

                    // Each row is updated in memory first. Then a command built from the 1/0 flag
                    // and two values from the same row writes the state for that row, so one
                    // command runs per row.
                    SetDataRowValue(row, GetLookupValue(24016), isChecked);

                    RunDatabaseCommand(dataService, ConcatStringArray(new string[]
                    {
                        GetLookupValue(24296),
                        (isChecked ? 1 : 0).ToString(),
                        GetLookupValue(24364),
                        GetDataRowValue(row, GetLookupValue(24104)).ToString(),
                        GetLookupValue(24398),
                        GetDataRowValue(row, GetLookupValue(20044)).ToString()
                    }), null);
                }
                // Returning here leaves permissionList untouched when the grid path was taken.
                return;
            }

            // Otherwise, items of permissionList are set to the same state, by index, starting at
            // zero.
            for (int itemIndex = 0; itemIndex < GetListItemCount(GetCheckedListItems(permissionList)); itemIndex++)
            {
                SetCheckedListItem(permissionList, itemIndex, isChecked);
            }
        }
    }
}
