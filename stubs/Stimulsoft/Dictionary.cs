// Stand-in for Stimulsoft Reports (not the real engine): only the members VelnoVik calls.
// The report's dictionary: variables, databases (connections), SQL data sources, and the data registered with RegData.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Stimulsoft.Report.Components
{
    /// <summary>An expression: here only its text.</summary>
    public class StiExpression
    {
        public string Value { get; set; }
    }
}

namespace Stimulsoft.Report.Dictionary
{
    using Stimulsoft.Report.Components;

    /// <summary>A report variable. Its value is the expression text (<see cref="StiExpression.Value"/>).</summary>
    public class StiVariable : StiExpression
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public Type Type { get; set; } = typeof(string);
        public string Description { get; set; }
        public StiDialogInfo DialogInfo { get; set; } = new StiDialogInfo();
    }

    /// <summary>How a variable is offered to the user: the columns that give its keys and shown values.</summary>
    public class StiDialogInfo
    {
        public string KeysColumn { get; set; }
        public string ValuesColumn { get; set; }
    }

    /// <summary>A data connection of the report.</summary>
    public class StiDatabase
    {
        public string Name { get; set; }
    }

    /// <summary>A SQL Server connection: a name and a connection string.</summary>
    public class StiSqlDatabase : StiDatabase
    {
        public StiSqlDatabase()
        {
        }

        public StiSqlDatabase(string name, string connectionString)
        {
            Name = name;
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }
    }

    /// <summary>A data source of the report.</summary>
    public class StiDataSource
    {
        public string Name { get; set; }
    }

    /// <summary>A data source read with a SQL command through the database named <see cref="NameInSource"/>.</summary>
    public class StiSqlSource : StiDataSource
    {
        public string NameInSource { get; set; }
        public string SqlCommand { get; set; }
    }

    public class StiVariablesCollection : CollectionBase
    {
        public StiVariable this[int index] => (StiVariable)List[index];

        /// <summary>Adds a variable; one under a name the collection already holds (case-insensitive) takes that entry's place.</summary>
        public int Add(StiVariable variable)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (string.Equals(this[i].Name, variable.Name, StringComparison.OrdinalIgnoreCase))
                {
                    List[i] = variable;
                    return i;
                }
            }
            return List.Add(variable);
        }
    }

    public class StiDataSourcesCollection : CollectionBase
    {
        public StiDataSource this[int index] => (StiDataSource)List[index];

        /// <summary>The data source of that name (case-insensitive), or null.</summary>
        public StiDataSource this[string name]
        {
            get
            {
                foreach (StiDataSource source in List)
                {
                    if (string.Equals(source.Name, name, StringComparison.OrdinalIgnoreCase))
                        return source;
                }
                return null;
            }
        }

        public int Add(StiDataSource source) => List.Add(source);
    }

    public class StiDatabaseCollection : CollectionBase
    {
        public StiDatabase this[int index] => (StiDatabase)List[index];

        public int Add(StiDatabase database) => List.Add(database);
    }

    public class StiDictionary
    {
        public StiVariablesCollection Variables { get; } = new StiVariablesCollection();
        public StiDataSourcesCollection DataSources { get; } = new StiDataSourcesCollection();
        public StiDatabaseCollection Databases { get; } = new StiDatabaseCollection();

        /// <summary>The DataSets given to StiReport.RegData, by name. Shown by StiReport.Show; never saved in the layout.</summary>
        internal List<KeyValuePair<string, DataSet>> RegisteredData { get; } = new List<KeyValuePair<string, DataSet>>();

        /// <summary>
        /// Brings the dictionary in line with the registered data. In the stand-in the registered DataSets are
        /// read directly when the report is shown, so no data sources are made from them (the dictionary's
        /// DataSources stay the SQL sources of the layout).
        /// </summary>
        public void Synchronize()
        {
        }
    }
}
