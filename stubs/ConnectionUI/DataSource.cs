// Stand-in for Microsoft.Data.ConnectionUI (not the real library): only the members VelnoVik calls.
// DataSource: the kind of database a DataConnectionDialog offers; here only Microsoft SQL Server.

namespace Microsoft.Data.ConnectionUI
{
    public sealed class DataSource
    {
        private DataSource(string displayName)
        {
            DisplayName = displayName;
        }

        /// <summary>Microsoft SQL Server (System.Data.SqlClient).</summary>
        public static DataSource SqlDataSource { get; } = new DataSource("Microsoft SQL Server");

        internal string DisplayName { get; }
    }
}
