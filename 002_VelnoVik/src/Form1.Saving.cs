using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Stimulsoft.Report.Design;

namespace VelnoVik
{
    public partial class Form1
    {
        // Tasarımcının kaydı: "Farklı Kaydet" ise dosyaya, değilse düzen, değişkenler ve veri kaynakları seçili rapor satırına.
        private void OnSavingReport(object sender, StiSavingObjectEventArgs e)
        {
            object report = GetDesignerReport(sender);
            if (GetSaveAsFlag(e))
            {
                SaveFileDialog dialog = new SaveFileDialog();
                SetFileDialogDefaultExt(dialog, "mrt");
                SetDialogFileName(dialog, GetFileStemName(GetDesignerReportFileName(sender) ?? ""));
                if (ShowCommonDialog(dialog) == DialogResult.OK)
                {
                    SaveReport(report, GetDialogFileName(dialog));
                    SetDesignerReportFileName(sender, GetDialogFileName(dialog));
                }
                dialog.Dispose();
                SetSavingProcessed(e, true);
                return;
            }

            Reportvd reportvd = new Reportvd { Variables = new List<RaportVariables>(), dataSources = new List<RaportDataSource>() };
            object dictionary = GetReportDictionary(report);
            object dataSources = GetDictionaryDataSources(dictionary);
            object variables = GetDictionaryVariables(dictionary);
            for (int i = 0; i < GetCollectionCount(variables); i++)
            {
                object variable = GetVariableAt(variables, i);
                RaportVariables item = new RaportVariables();
                SetRaportVariableName(item, GetVariableName(variable));
                SetRaportVariableAlias(item, GetVariableAlias(variable));
                SetVariableTypeName(item, GetVariableType(variable).Name);
                SetVariableValue(item, GetExpressionValue(variable));
                object dialogInfo = GetVariableDialogInfo(variable);
                if (dialogInfo != null)
                {
                    SetVariableValueColumn(item, GetDialogValuesColumn(dialogInfo));
                    SetVariableKeyColumn(item, GetDialogKeysColumn(dialogInfo));
                }
                string keyColumn = (string)(GetVariableKeyColumn(item) ?? GetVariableValueColumn(item)) ?? "";
                object source = keyColumn.Contains(".") ? GetDataSourceByName(dataSources, keyColumn.Substring(0, keyColumn.IndexOf('.'))) : null;
                if (source is Stimulsoft.Report.Dictionary.StiSqlSource)
                    SetVariableBindingSql(item, GetSqlCommand(source));
                SetVariableAddOn(item, GetVariableDescription(variable));
                reportvd.Variables.Add(item);
            }
            for (int i = 0; i < GetCollectionCount(dataSources); i++)
            {
                object source = GetDataSourceAt(dataSources, i);
                RaportDataSource item = new RaportDataSource();
                SetDataSourceName(item, GetDataSourceName(source));
                if (source is Stimulsoft.Report.Dictionary.StiSqlSource)
                    SetDataSourceSql(item, GetSqlCommand(source));
                reportvd.dataSources.Add(item);
            }

            reportLayout = Base64Encode((string)ReportToJson(report));
            RunDatabaseCommand(dataService, string.Concat(new string[] {
                "UPDATE ", GetLookupValue(7568), " SET ", GetLookupValue(29752), " = '", reportLayout, "', ", GetLookupValue(20486), " = '",
                ((string)SerializeToJson(reportvd)).Replace("'", "''"), "' WHERE ", GetLookupValue(20044), " = ", GetKeyValueItemKey(selectedCategory).ToString(),
                " AND ", GetLookupValue(20152), " = '", NameTextBox.Text.Replace("'", "''"), "'" }), null);
            reportDefinitions = (DataTable)GetDataTableByName(dataService, string.Concat(GetLookupValue(23466), GetKeyValueItemKey(selectedCategory).ToString(), GetLookupValue(25254)));
            reportGrid.DataSource = reportDefinitions;
            SetSavingProcessed(e, true);
        }
    }
}
