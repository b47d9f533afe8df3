/*
 * Thin helpers on Form1 that each take loosely typed object arguments, cast them to one concrete
 * WinForms, Stimulsoft, Json.NET or app type, and do a single property access, call or event
 * subscription. The groups follow the data they touch: file and color dialogs, saving and
 * serializing a report, copying report variables and data sources into Form1.RaportVariables and
 * Form1.RaportDataSource records, file and grid access, and building tab, split and table layouts.
 * No helper keeps state, so results depend only on the arguments. A wrong runtime type throws
 * InvalidCastException at the cast, and a null target throws NullReferenceException at the member
 * access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Stimulsoft.Report;
using System.Data.SqlClient;
using Microsoft.Win32;
using Newtonsoft.Json;
using PushBulletSQL;
using Microsoft.Data.ConnectionUI;
using System.Runtime.CompilerServices;



namespace VelnoVik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Setting FileName before the dialog is shown pre-fills the name box; a null param_1 casts
        /// to a null string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDialogFileName(object param_0, object param_1)
        {
            ((System.Windows.Forms.FileDialog)param_0).FileName = (string)param_1;
        }
        /// <summary>
        /// Works for any CommonDialog, so both file and color dialogs go through here; the caller
        /// must check the result, typically OK or Cancel, before reading the chosen file name or
        /// color.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowCommonDialog(object param_0)
        {
            return ((System.Windows.Forms.CommonDialog)param_0).ShowDialog();
        }
        /// <summary>
        /// FileDialog.FileName is an empty string, not null, when nothing was set or chosen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDialogFileName(object param_0)
        {
            return ((System.Windows.Forms.FileDialog)param_0).FileName;
        }
        /// <summary>
        /// The path is cast to string and passed straight to the report's Save; whatever Save
        /// returns is handed back as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SaveReport(object param_0, object param_1)
        {
            return ((Stimulsoft.Report.StiReport)param_0).Save((string)param_1);
        }
        /// <summary>
        /// Stores the path on the designer control so it knows which file the open report belongs
        /// to.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDesignerReportFileName(object param_0, object param_1)
        {
            ((Stimulsoft.Report.Design.StiDesignerControl)param_0).ReportFileName = (string)param_1;
        }
        /// <summary>
        /// Sets Processed on the designer's saving-event arguments, which tells the designer the
        /// event handler took care of the save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSavingProcessed(object param_0, bool param_1)
        {
            ((Stimulsoft.Report.Design.StiSavingObjectEventArgs)param_0).Processed = param_1;
        }
        /// <summary>
        /// Produces the report's JSON text, which the caller can store or compare without writing a
        /// file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReportToJson(object param_0)
        {
            return ((Stimulsoft.Report.StiReport)param_0).SaveToJsonString();
        }
        /// <summary>
        /// Indexed by position, so the caller walks 0 to Count-1; an index outside that range
        /// throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableAt(object param_0, int param_1)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariablesCollection)param_0)[param_1];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableName(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariable)param_0).Name;
        }
        /// <summary>
        /// The name read from the report variable by GetVariableName is copied onto the app's
        /// record here, one property per helper pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRaportVariableName(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).Name = (string)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableAlias(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariable)param_0).Alias;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetRaportVariableAlias(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).Alias = (string)param_1;
        }
        /// <summary>
        /// Returns a System.Type, while SetVariableTypeName below takes a string, so the type has
        /// to be turned into text between the two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Type GetVariableType(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariable)param_0).Type;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariableTypeName(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).VarType = (string)param_1;
        }
        /// <summary>
        /// Reads the expression's text value; used when a variable's value is held as an expression
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExpressionValue(object param_0)
        {
            return ((Stimulsoft.Report.Components.StiExpression)param_0).Value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariableValue(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).Value = (string)param_1;
        }
        /// <summary>
        /// DialogInfo carries the variable's list settings; its KeysColumn and ValuesColumn are
        /// read by the two helpers below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableDialogInfo(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariable)param_0).DialogInfo;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDialogValuesColumn(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiDialogInfo)param_0).ValuesColumn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariableValueColumn(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).ValueColumn = (string)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDialogKeysColumn(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiDialogInfo)param_0).KeysColumn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariableKeyColumn(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).KeyColumn = (string)param_1;
        }
        /// <summary>
        /// Only setter in the variable group with no matching reader here; the SQL text has to come
        /// from the data source via GetSqlCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariableBindingSql(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).BindingSQL = (string)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableDescription(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariable)param_0).Description;
        }
        /// <summary>
        /// Takes the report variable's Description, obtained through GetVariableDescription, and
        /// stores it in AddOn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetVariableAddOn(object param_0, object param_1)
        {
            ((Form1.RaportVariables)param_0).AddOn = (string)param_1;
        }
        /// <summary>
        /// Reads back the key column stored on the record, so it can be used to look up the
        /// matching data source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableKeyColumn(object param_0)
        {
            return ((Form1.RaportVariables)param_0).KeyColumn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableValueColumn(object param_0)
        {
            return ((Form1.RaportVariables)param_0).ValueColumn;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDictionaryDataSources(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiDictionary)param_0).DataSources;
        }
        /// <summary>
        /// Looks a data source up by its name; GetSqlCommand then needs the result to be an SQL
        /// source, or its cast throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSourceByName(object param_0, object param_1)
        {
            return ((Stimulsoft.Report.Dictionary.StiDataSourcesCollection)param_0)[(string)param_1];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSqlCommand(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiSqlSource)param_0).SqlCommand;
        }
        /// <summary>
        /// Accepts any CollectionBase, so the same count helper serves every collection type that
        /// derives from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCollectionCount(object param_0)
        {
            return ((System.Collections.CollectionBase)param_0).Count;
        }
        /// <summary>
        /// Positional counterpart of GetDataSourceByName, used with GetCollectionCount to walk
        /// every data source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSourceAt(object param_0, int param_1)
        {
            return ((Stimulsoft.Report.Dictionary.StiDataSourcesCollection)param_0)[param_1];
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDataSourceName(object param_0)
        {
            return ((Stimulsoft.Report.Dictionary.StiDataSource)param_0).Name;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataSourceName(object param_0, object param_1)
        {
            ((Form1.RaportDataSource)param_0).Name = (string)param_1;
        }
        /// <summary>
        /// With SetDataSourceName this fills one RaportDataSource record from the source's Name and
        /// SqlCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetDataSourceSql(object param_0, object param_1)
        {
            ((Form1.RaportDataSource)param_0).SQL = (string)param_1;
        }
        /// <summary>
        /// Uses Json.NET's default settings; a null argument serializes to the text null, and
        /// public properties of the record classes become JSON fields.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SerializeToJson(object param_0)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(param_0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Drawing.Color GetDialogColor(object param_0)
        {
            return ((System.Windows.Forms.ColorDialog)param_0).Color;
        }
        /// <summary>
        /// Named colors give their name and others give #RRGGBB, e.g. Color.White gives White while
        /// FromArgb(255, 0, 0) gives #FF0000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ColorToHtml(Color param_0)
        {
            return System.Drawing.ColorTranslator.ToHtml(param_0);
        }
        /// <summary>
        /// Color equality compares the ARGB value and the named-color state, so Color.White ==
        /// Color.FromArgb(255, 255, 255) is false even though the pixels match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool AreColorsEqual(Color param_0, Color param_1)
        {
            return param_0 == param_1;
        }
        /// <summary>
        /// Stops the ListBox from repainting while items are added; EndListUpdate must follow or
        /// the list stays frozen.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BeginListUpdate(object param_0)
        {
            ((System.Windows.Forms.ListBox)param_0).BeginUpdate();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EndListUpdate(object param_0)
        {
            ((System.Windows.Forms.ListBox)param_0).EndUpdate();
        }
        /// <summary>
        /// Application.Restart closes the running application and starts a new instance, so code
        /// after this call should not rely on the form still existing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RestartApplication()
        {
            System.Windows.Forms.Application.Restart();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object GetNewLine()
        {
            return System.Environment.NewLine;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object GetResourceValue()
        {
            return VelnoVik.Properties.Resources.GetResourceString();
        }
        /// <summary>
        /// Local time, not UTC.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.DateTime GetCurrentDateTime()
        {
            return System.DateTime.Now;
        }
        /// <summary>
        /// Parses with the current culture, so 1,5 and 1.5 read differently depending on locale; a
        /// null string gives 0 and text that is not a number throws FormatException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double ParseDouble(object param_0)
        {
            return System.Convert.ToDouble((string)param_0);
        }
        /// <summary>
        /// Math.Round uses round-half-to-even by default, e.g. 0.125 to 2 digits gives 0.12, not
        /// 0.13.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal double RoundDouble(double param_0, int param_1)
        {
            return System.Math.Round(param_0, param_1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetToolStripItemText(object param_0, object param_1)
        {
            ((System.Windows.Forms.ToolStripItem)param_0).Text = (string)param_1;
        }
        /// <summary>
        /// Calls the form's loader on the given frmUnAutUsers instance; it belongs before
        /// ShowFormDialog so the form opens already filled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadUnAuthorizedUsers(object param_0)
        {
            ((frmUnAutUsers)param_0).KullaniciYukle();
        }
        /// <summary>
        /// Shows the form modally and blocks until it closes; a form shown this way is not disposed
        /// on close, hence DisposeForm.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DialogResult ShowFormDialog(object param_0)
        {
            return ((System.Windows.Forms.Form)param_0).ShowDialog();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void SetUnAuthUserId(object param_0, object param_1)
        {
            ((Form1.UnAutUser)param_0).UserId = (string)param_1;
        }
        /// <summary>
        /// Only a List&lt;string&gt; passes the cast; lists of any other element type throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetListCount(object param_0)
        {
            return ((List<string>)param_0).Count;
        }
        /// <summary>
        /// Creates the file or overwrites it completely; param_0 is the path and param_1 the text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteTextFile(object param_0, object param_1)
        {
            File.WriteAllText((string)param_0, (string)param_1);
        }
        /// <summary>
        /// Throws FileNotFoundException when the path does not exist, so callers are expected to
        /// catch and read the message with GetExceptionMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadTextFile(object param_0)
        {
            return File.ReadAllText((string)param_0);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetExceptionMessage(object param_0)
        {
            return ((System.Exception)param_0).Message;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetFormStartPosition(object param_0, FormStartPosition param_1)
        {
            ((System.Windows.Forms.Form)param_0).StartPosition = param_1;
        }
        /// <summary>
        /// Forwards both strings unchanged to XmlDegerAl on the given GlbLibSrv and returns its
        /// result as object.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetXmlValue(object param_0, object param_1, object param_2)
        {
            return ((GlbLibSrv)param_0).XmlDegerAl((string)param_1, (string)param_2);
        }
        /// <summary>
        /// With GetCellByColumnName and GetCellValue this reads one grid value by column name, e.g.
        /// row.Cells[name].Value; an unknown column name throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowCells(object param_0)
        {
            return ((System.Windows.Forms.DataGridViewRow)param_0).Cells;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCellByColumnName(object param_0, object param_1)
        {
            return ((System.Windows.Forms.DataGridViewCellCollection)param_0)[(string)param_1];
        }
        /// <summary>
        /// Cell values are boxed and may be null or DBNull, so callers must check before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetCellValue(object param_0)
        {
            return ((System.Windows.Forms.DataGridViewCell)param_0).Value;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlVisible(object param_0, bool param_1)
        {
            ((System.Windows.Forms.Control)param_0).Visible = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlParent(object param_0, object param_1)
        {
            ((System.Windows.Forms.Control)param_0).Parent = (Control)param_1;
        }
        /// <summary>
        /// Disposes only when param_1 is true; false leaves the form untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void DisposeForm(object param_0, bool param_1)
        {
            if (param_1) ((System.Windows.Forms.Form)param_0).Dispose();
        }
        /// <summary>
        /// WinForms expects a matching ResumeLayout on the same control after the layout properties
        /// are set, otherwise layout stays suspended.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendControlLayout(object param_0)
        {
            ((System.Windows.Forms.Control)param_0).SuspendLayout();
        }
        /// <summary>
        /// BeginInit defers a component's initialization until the matching EndInit call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void BeginComponentInit(object param_0)
        {
            ((System.ComponentModel.ISupportInitialize)param_0).BeginInit();
        }
        /// <summary>
        /// Panel1 and Panel2 are the split container's child panels; controls are added to their
        /// Controls collections, not to the container itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSplitPanel1(object param_0)
        {
            return ((System.Windows.Forms.SplitContainer)param_0).Panel1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSplitPanel2(object param_0)
        {
            return ((System.Windows.Forms.SplitContainer)param_0).Panel2;
        }
        /// <summary>
        /// Same call as SuspendControlLayout.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SuspendLayoutForControl(object param_0)
        {
            ((System.Windows.Forms.Control)param_0).SuspendLayout();
        }
        /// <summary>
        /// With Left or Right alignment WinForms forces Multiline to true on the TabControl.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabAlignment(object param_0, TabAlignment param_1)
        {
            ((System.Windows.Forms.TabControl)param_0).Alignment = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControlToCollection(object param_0, object param_1)
        {
            ((System.Windows.Forms.Control.ControlCollection)param_0).Add((Control)param_1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlDock(object param_0, DockStyle param_1)
        {
            ((System.Windows.Forms.Control)param_0).Dock = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabDrawMode(object param_0, TabDrawMode param_1)
        {
            ((System.Windows.Forms.TabControl)param_0).DrawMode = param_1;
        }
        /// <summary>
        /// Header settings go on the TabControlExtender, not on the TabControl itself.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExtenderHeaderAlignment(object param_0, ContentAlignment param_1)
        {
            ((Fenvivex.Library.Windows.Forms.TabControlExtender)param_0).HeaderAlignment = param_1;
        }
        /// <summary>
        /// Alpha is always 255; each component must be 0 to 255 or FromArgb throws
        /// ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color CreateColorFromRgb(int param_0, int param_1, int param_2)
        {
            return System.Drawing.Color.FromArgb(param_0, param_1, param_2);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExtenderHeaderBackColor(object param_0, Color param_1)
        {
            ((Fenvivex.Library.Windows.Forms.TabControlExtender)param_0).HeaderBackColor = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExtenderHeaderFont(object param_0, object param_1)
        {
            ((Fenvivex.Library.Windows.Forms.TabControlExtender)param_0).HeaderFont = (System.Drawing.Font)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetWhiteColor()
        {
            return System.Drawing.Color.White;
        }
        /// <summary>
        /// Pairs with GetWhiteColor for a white header text color.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExtenderHeaderForeColor(object param_0, Color param_1)
        {
            ((Fenvivex.Library.Windows.Forms.TabControlExtender)param_0).HeaderForeColor = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetExtenderSelectedHeaderBackColor(object param_0, Color param_1)
        {
            ((Fenvivex.Library.Windows.Forms.TabControlExtender)param_0).HeaderSelectedBackColor = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlLocation(object param_0, System.Drawing.Point param_1)
        {
            ((System.Windows.Forms.Control)param_0).Location = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlMargin(object param_0, Padding param_1)
        {
            ((System.Windows.Forms.Control)param_0).Margin = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabMultiline(object param_0, bool param_1)
        {
            ((System.Windows.Forms.TabControl)param_0).Multiline = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object param_0, object param_1)
        {
            ((System.Windows.Forms.Control)param_0).Name = (string)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlSize(object param_0, System.Drawing.Size param_1)
        {
            ((System.Windows.Forms.Control)param_0).Size = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlTabIndex(object param_0, int param_1)
        {
            ((System.Windows.Forms.Control)param_0).TabIndex = param_1;
        }
        /// <summary>
        /// Subscribes with +=, so calling it twice for the same handler makes the handler run twice
        /// per change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddTabSelectedIndexChangedHandler(object param_0, object param_1)
        {
            ((System.Windows.Forms.TabControl)param_0).SelectedIndexChanged += (EventHandler)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabPageLocation(object param_0, System.Drawing.Point param_1)
        {
            ((System.Windows.Forms.TabPage)param_0).Location = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlPadding(object param_0, Padding param_1)
        {
            ((System.Windows.Forms.Control)param_0).Padding = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabPageTabIndex(object param_0, int param_1)
        {
            ((System.Windows.Forms.TabPage)param_0).TabIndex = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabPageVisualStyleBackColor(object param_0, bool param_1)
        {
            ((System.Windows.Forms.TabPage)param_0).UseVisualStyleBackColor = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSplitContainerDock(object param_0, DockStyle param_1)
        {
            ((System.Windows.Forms.SplitContainer)param_0).Dock = param_1;
        }
        /// <summary>
        /// The distance must fit within the container size and panel minimum sizes or the setter
        /// throws, so it is set after Dock gives the container its size.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetSplitterDistance(object param_0, int param_1)
        {
            ((System.Windows.Forms.SplitContainer)param_0).SplitterDistance = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTableCellBorderStyle(object param_0, TableLayoutPanelCellBorderStyle param_1)
        {
            ((System.Windows.Forms.TableLayoutPanel)param_0).CellBorderStyle = param_1;
        }
        /// <summary>
        /// ColumnCount only sets how many columns exist; widths come from the styles added with
        /// AddColumnStyle, one per column in order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTableColumnCount(object param_0, int param_1)
        {
            ((System.Windows.Forms.TableLayoutPanel)param_0).ColumnCount = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableColumnStyles(object param_0)
        {
            return ((System.Windows.Forms.TableLayoutPanel)param_0).ColumnStyles;
        }
        /// <summary>
        /// Returns the index of the new style, e.g. 0 for the first column added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddColumnStyle(object param_0, object param_1)
        {
            return ((System.Windows.Forms.TableLayoutColumnStyleCollection)param_0).Add((System.Windows.Forms.ColumnStyle)param_1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableControls(object param_0)
        {
            return ((System.Windows.Forms.TableLayoutPanel)param_0).Controls;
        }
        /// <summary>
        /// Argument order is control, column, row, e.g. AddControlAtCell(panel.Controls, button, 1,
        /// 0) puts the button in column 1 of row 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControlAtCell(object param_0, object param_1, int param_2, int param_3)
        {
            ((System.Windows.Forms.TableLayoutControlCollection)param_0).Add((Control)param_1, param_2, param_3);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTableRowCount(object param_0, int param_1)
        {
            ((System.Windows.Forms.TableLayoutPanel)param_0).RowCount = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableRowStyles(object param_0)
        {
            return ((System.Windows.Forms.TableLayoutPanel)param_0).RowStyles;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int AddRowStyle(object param_0, object param_1)
        {
            return ((System.Windows.Forms.TableLayoutRowStyleCollection)param_0).Add((System.Windows.Forms.RowStyle)param_1);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetComboDropDownStyle(object param_0, ComboBoxStyle param_1)
        {
            ((System.Windows.Forms.ComboBox)param_0).DropDownStyle = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetListFormattingEnabled(object param_0, bool param_1)
        {
            ((System.Windows.Forms.ListControl)param_0).FormattingEnabled = param_1;
        }
        /// <summary>
        /// Casts to object[]; a string[] also passes because arrays of reference types convert to
        /// object[].
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddComboItemRange(object param_0, object param_1)
        {
            ((System.Windows.Forms.ComboBox.ObjectCollection)param_0).AddRange((object[])param_1);
        }
        /// <summary>
        /// Like the tab handler above, each call adds another subscription.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddComboSelectedIndexChangedHandler(object param_0, object param_1)
        {
            ((System.Windows.Forms.ComboBox)param_0).SelectedIndexChanged += (EventHandler)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlFont(object param_0, object param_1)
        {
            ((System.Windows.Forms.Control)param_0).Font = (System.Drawing.Font)param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLabelTextAlign(object param_0, ContentAlignment param_1)
        {
            ((System.Windows.Forms.Label)param_0).TextAlign = param_1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetButtonVisualStyleBackColor(object param_0, bool param_1)
        {
            ((System.Windows.Forms.ButtonBase)param_0).UseVisualStyleBackColor = param_1;
        }
        /// <summary>
        /// Click also fires for keyboard activation of buttons, so one handler covers both.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AddControlClickHandler(object param_0, object param_1)
        {
            ((System.Windows.Forms.Control)param_0).Click += (EventHandler)param_1;
        }
        /// <summary>
        /// GrowStyle decides what happens when more controls are added than the table's cells: add
        /// rows, add columns, or throw.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTableGrowStyle(object param_0, TableLayoutPanelGrowStyle param_1)
        {
            ((System.Windows.Forms.TableLayoutPanel)param_0).GrowStyle = param_1;
        }
    }
}
