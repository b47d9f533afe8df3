/*
 * Fills the settings controls from stored data according to the selected tab of tabExtender, and
 * releases the form's resources on disposal. On tab 2, a title is read from an XML value and a
 * named data table is fetched from dataService; its first row supplies each check box, text box
 * and list value, and the table is disposed afterwards. Tabs 1 and 0 share one categoryCombo,
 * which is moved into that tab's layout and reset to its first entry.
 */
using System;
using System.Windows.Forms;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        private void LoadFormData(object sender, EventArgs e)
        {
            // The check box is shown only while tab 1 is selected and hidden on every other tab,
            // including tab 2.
            SetControlVisible(ActiveCheckBox, GetSelectedTabIndex(tabExtender) == 1);

            if (GetSelectedTabIndex(tabExtender) == 2)
            {
                SetControlText(TitleTextBox, GetXmlValue(dataService, GetLookupValue(2002), GetLookupValue(24918)));

                // The table name is a key resolved through GetLookupValue, like every column name
                // below, so the stored fields are never named directly in this code.
                var Dt_Parametros = GetDataTableByName(dataService, GetLookupValue(31934));
                // The try/finally disposes the table even if a lookup or conversion below throws
                // partway through filling the controls.
                try
                {
                    // Row 0 is read only when RecordExists confirms data, so the GetDataRowAt(...,
                    // 0) calls below are not reached for an empty table.
                    if (RecordExists(dataService, Dt_Parametros))
                    {
                        // Each line fetches the row collection again and takes row 0, then
                        // converts the column value through dataService before setting the
                        // control.
                        SetCheckBoxChecked(SummaryCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(24870))));
                        SetCheckBoxChecked(ReviewCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18834))));
                        SetCheckBoxChecked(LockCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(31994))));
                        SetCheckBoxChecked(ApprovedCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18796))));
                        SetCheckBoxChecked(NotifyCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18956))));
                        SetCheckBoxChecked(ArchiveCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18866))));
                        SetCheckBoxChecked(DetailsCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(24892))));
                        SetCheckBoxChecked(EnabledCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18438))));
                        SetCheckBoxChecked(PrintCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18510))));

                        // double.ToString() formats with the current culture, so a stored value of
                        // 1.5 can appear as "1,5" on some systems.
                        SetControlText(CodeTextBox, ConvertFieldToDouble(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18380))).ToString());
                        // The stored integer is used directly as the list position, not matched
                        // against the item text.
                        SetListSelectedIndex(TypeComboBox, ConvertFieldToInt(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18416))));

                        SetCheckBoxChecked(ExportCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18532))));
                        SetCheckBoxChecked(HeaderCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18604))));
                        // Unlike TypeComboBox, this combo is set through its text, using the raw
                        // field value's string form without conversion.
                        SetControlText(StatusComboBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(18640)).ToString());
                        SetCheckBoxChecked(HiddenCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19010))));

                        SetControlText(ContactTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19102)).ToString());
                        SetControlText(OwnerTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19164)).ToString());
                        SetControlText(DateTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19206)).ToString());
                        SetControlText(ReferenceTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19238)).ToString());
                        SetControlText(RemarksTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19268)).ToString());
                        SetControlText(QuantityTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19298)).ToString());
                        SetControlText(AddressTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19326)).ToString());

                        SetCheckBoxChecked(extraCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19408))));
                        SetCheckBoxChecked(ReadOnlyCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19368))));
                        SetCheckBoxChecked(RequiredCheckBox, ConvertFieldToBool(dataService, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19444))));

                        SetControlText(AmountTextBox, GetDataRowValue(GetDataRowAt(GetDataRows(Dt_Parametros), 0), GetLookupValue(19054)).ToString());
                    }
                    else
                    {
                        // With no stored record, only the type list is reset to its first item,
                        // and the other controls keep their current values.
                        SetListSelectedIndex(TypeComboBox, 0);
                    }
                }
                finally
                {
                    // The null check keeps DisposeObject from receiving a table that was never
                    // obtained.
                    if (Dt_Parametros != null)
                    {
                        DisposeObject(Dt_Parametros);
                    }
                }
            }

            if (GetSelectedTabIndex(tabExtender) == 1)
            {
                // A control has only one parent, so reparenting moves the shared combo out of
                // whichever layout held it before.
                SetControlParent(categoryCombo, reportDefinitionLayout);
                SetListSelectedIndex(categoryCombo, 0);
            }

            if (GetSelectedTabIndex(tabExtender) == 0)
            {
                SetControlParent(categoryCombo, permissionsLayout);
                // Resetting to index 0 means an earlier choice in the combo does not carry over
                // when switching between tabs 0 and 1.
                SetListSelectedIndex(categoryCombo, 0);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The components container is released only when disposing is true, that is, on an
                // explicit Dispose call rather than finalization.
                components.Dispose();
            }
            // The base call must run in both cases so the Form can release its own window and
            // child controls.
            base.Dispose(disposing);
        }
    }
}
