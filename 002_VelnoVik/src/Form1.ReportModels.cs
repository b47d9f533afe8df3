/*
 * Plain data holders nested in Form1: a report description made of variable and data-source lists,
 * a list of user ids, and a property giving read-write access to a detail table. None of these
 * types runs any logic; each only carries values set and read elsewhere.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Data.SqlClient;
using Stimulsoft.Report;
using Stimulsoft.Base;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.ServiceProcess;
using System.Linq.Expressions;
using HtmlAgilityPack;
using Stimulsoft.Report.Dictionary;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        private partial class DetailContainer
        {
            /// <summary>
            /// The getter and setter pass straight through to detailTable, so assigning a table
            /// stores that reference and does not copy its rows.
            /// </summary>
            public DataTable QDetay
            {
                get { return detailTable; }
                set { detailTable = value; }
            }
        }

        public class RaportVariables
        {
            public string Name { get; set; }
            public string Alias { get; set; }
            public string VarType { get; set; }
            public string Value { get; set; }
            public string ValueColumn { get; set; }
            public string KeyColumn { get; set; }
            public string BindingSQL { get; set; }
            public string AddOn { get; set; }
        }
        public class RaportDataSource
        {
            public string Name { get; set; }
            public string SQL { get; set; }
        }
        public class Reportvd
        {
            /// <summary>
            /// Neither list has an initializer, so both start null and must be assigned before
            /// items are added.
            /// </summary>
            public List<RaportVariables> Variables { get; set; }

            public List<RaportDataSource> dataSources { get; set; }
        }

        public class ModelUnAutUser
        {
            public List<UnAutUser> UnAutUserList { get; set; }
        }
        public class UnAutUser
        {
            public string UserId { get; set; }
        }
    }
}
