// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// StiReport: the layout is the report's own dictionary (variables, databases, SQL data sources), saved and
// loaded as plain JSON; Show() lists the data, Design() opens the stand-in designer.

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report.Design;
using Stimulsoft.Report.Dictionary;

namespace Stimulsoft.Report
{
    public class StiReport
    {
        public StiDictionary Dictionary { get; private set; } = new StiDictionary();

        public string ReportName { get; set; }

        /// <summary>Stored only: the stand-in reads the data each time the report is shown.</summary>
        public bool CacheAllData { get; set; }

        /// <summary>The stand-in keeps no rendering state, so there is nothing to clear.</summary>
        public void ClearAllStates()
        {
        }

        /// <summary>Registers a DataSet under a name; its tables are shown by <see cref="Show"/>.</summary>
        public StiReport RegData(string name, string alias, DataSet dataSet)
        {
            Dictionary.RegisteredData.RemoveAll(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase));
            Dictionary.RegisteredData.Add(new KeyValuePair<string, DataSet>(name, dataSet));
            return this;
        }

        /// <summary>The layout as JSON: report name, variables, databases and SQL data sources.</summary>
        public string SaveToJsonString()
        {
            var variables = new JArray();
            foreach (StiVariable v in Dictionary.Variables)
            {
                variables.Add(new JObject
                {
                    ["Name"] = v.Name,
                    ["Alias"] = v.Alias,
                    ["Type"] = (v.Type ?? typeof(string)).FullName,
                    ["Value"] = v.Value,
                    ["Description"] = v.Description,
                    ["KeysColumn"] = v.DialogInfo?.KeysColumn,
                    ["ValuesColumn"] = v.DialogInfo?.ValuesColumn,
                });
            }
            var databases = new JArray();
            foreach (StiDatabase d in Dictionary.Databases)
            {
                databases.Add(new JObject
                {
                    ["Name"] = d.Name,
                    ["ConnectionString"] = (d as StiSqlDatabase)?.ConnectionString,
                });
            }
            var sources = new JArray();
            foreach (StiDataSource s in Dictionary.DataSources)
            {
                var sql = s as StiSqlSource;
                sources.Add(new JObject
                {
                    ["Name"] = s.Name,
                    ["NameInSource"] = sql?.NameInSource,
                    ["SqlCommand"] = sql?.SqlCommand,
                });
            }
            var root = new JObject
            {
                ["ReportName"] = ReportName,
                ["Variables"] = variables,
                ["Databases"] = databases,
                ["DataSources"] = sources,
            };
            return root.ToString(Formatting.Indented);
        }

        /// <summary>Replaces the layout with the one in <paramref name="json"/> (as written by <see cref="SaveToJsonString"/>).</summary>
        public StiReport LoadFromJson(string json)
        {
            JObject root;
            try
            {
                root = JObject.Parse(json ?? "");
            }
            catch (JsonException ex)
            {
                throw new FormatException("Rapor düzeni okunamadı: " + ex.Message, ex);
            }

            var registered = Dictionary.RegisteredData;
            Dictionary = new StiDictionary();
            Dictionary.RegisteredData.AddRange(registered);
            ReportName = (string)root["ReportName"];

            foreach (JObject v in Items(root, "Variables"))
            {
                var variable = new StiVariable
                {
                    Name = (string)v["Name"],
                    Alias = (string)v["Alias"],
                    Type = TypeFromName((string)v["Type"]),
                    Value = (string)v["Value"],
                    Description = (string)v["Description"],
                };
                variable.DialogInfo.KeysColumn = (string)v["KeysColumn"];
                variable.DialogInfo.ValuesColumn = (string)v["ValuesColumn"];
                Dictionary.Variables.Add(variable);
            }
            foreach (JObject d in Items(root, "Databases"))
            {
                Dictionary.Databases.Add(new StiSqlDatabase((string)d["Name"], (string)d["ConnectionString"]));
            }
            foreach (JObject s in Items(root, "DataSources"))
            {
                Dictionary.DataSources.Add(new StiSqlSource
                {
                    Name = (string)s["Name"],
                    NameInSource = (string)s["NameInSource"],
                    SqlCommand = (string)s["SqlCommand"],
                });
            }
            return this;
        }

        /// <summary>Writes the layout (<see cref="SaveToJsonString"/>) to a file.</summary>
        public StiReport Save(string path)
        {
            File.WriteAllText(path, SaveToJsonString(), new UTF8Encoding(false));
            return this;
        }

        /// <summary>Opens the designer window (modal) on this report: OK when it was saved there, else Cancel.</summary>
        public DialogResult Design()
        {
            using (var form = new StiDesignerForm(this))
            {
                form.ShowDialog();
                return form.Saved ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        /// <summary>Shows the report's data in a window (modeless): the registered tables and the SQL data sources' results.</summary>
        public Form Show()
        {
            var form = new StiViewerForm(this);
            form.Show();
            return form;
        }

        internal static Type TypeFromName(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return typeof(string);
            name = name.Trim();
            return Type.GetType(name, false, true) ?? Type.GetType("System." + name, false, true) ?? typeof(string);
        }

        private static IEnumerable<JObject> Items(JObject root, string name)
        {
            return root[name] is JArray array ? array.OfType<JObject>() : Enumerable.Empty<JObject>();
        }
    }
}
