/*
 * Thin adapters that take an object, cast it to the concrete type named in the body, and perform a
 * single property read, property write or method call, returning the result as object or a value
 * type. The targets fall into groups: the user permission model (folder, button colour and rights
 * flags), WinForms controls and collections, DataTable/DataRow plumbing, GlbLibSrv helpers, string
 * and Base64 conversion, and Stimulsoft localization, dictionary and report calls. Apart from the
 * static StiLocalization settings, no method keeps state. Passing the wrong runtime type throws
 * InvalidCastException at the cast. Passing null throws NullReferenceException on member access.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Text;

using System.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


using HtmlAgilityPack;
using Stimulsoft.Base.Localization;
using Stimulsoft.Report;



namespace VelnoVik
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each UserAutModel getter and setter here unboxes or casts the argument directly, so a
        /// null user object fails at the member access rather than returning a default.
        /// </summary>
        internal static object GetUserFolder(object o)
        {
            return ((Form1.UserAutModel)o).Folder;
        }

        internal static object GetUserButtonHtmlColor(object o)
        {
            return ((Form1.UserAutModel)o).buttonhtmlcolor;
        }

        /// <summary>
        /// ColorTranslator.FromHtml accepts "#RRGGBB" or known colour names, so "#FF0000" yields
        /// red. An empty string gives Color.Empty, and an unparseable value throws.
        /// </summary>
        internal System.Drawing.Color ParseHtmlColor(object o)
        {
            return System.Drawing.ColorTranslator.FromHtml((string)o);
        }

        /// <summary>
        /// Setting BackColor triggers a repaint, and passing Color.Empty makes the control inherit
        /// its parent's colour again.
        /// </summary>
        internal static void SetControlBackColor(object o, System.Drawing.Color p)
        {
            ((System.Windows.Forms.Control)o).BackColor = p;
        }

        internal static void SetControlTag(object o, object p)
        {
            ((System.Windows.Forms.Control)o).Tag = p;
        }

        /// <summary>
        /// The bool getters return the stored flag unchanged, with no fallback, so the model's
        /// default of false means "not allowed" until a setter or loader sets it.
        /// </summary>
        internal static bool GetUserCrmAllAct(object o)
        {
            return ((Form1.UserAutModel)o).CRMAllAct;
        }

        internal static bool GetUserBuyPriceView(object o)
        {
            return ((Form1.UserAutModel)o).BuyPriceView;
        }

        internal static bool GetUserActRemView(object o)
        {
            return ((Form1.UserAutModel)o).ActRemView;
        }

        internal static bool GetUserCanDiscount(object o)
        {
            return ((Form1.UserAutModel)o).isCanDiscount;
        }

        internal static bool GetUserCanChangePrice(object o)
        {
            return ((Form1.UserAutModel)o).isAbleChangePrice;
        }

        /// <summary>
        /// Pass-through to GlbLibSrv, where the conversion rules for DBNull or odd field values
        /// live. The same applies to the int and double variants further down.
        /// </summary>
        internal bool ConvertFieldToBool(object o, object p)
        {
            return ((GlbLibSrv)o).FieldToBoolean(p);
        }

        /// <summary>
        /// Assigning Checked raises CheckedChanged only when the value actually changes, so setting
        /// the current state again runs no handlers.
        /// </summary>
        internal static void SetCheckBoxChecked(object o, bool p)
        {
            ((System.Windows.Forms.CheckBox)o).Checked = p;
        }

        /// <summary>
        /// Returns -1 when nothing is selected, so callers must check for it before using the
        /// result as an index.
        /// </summary>
        internal static int GetListSelectedIndex(object o)
        {
            return ((System.Windows.Forms.ListControl)o).SelectedIndex;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
        /// </summary>
        internal static bool IsCheckedListItemChecked(object o, int p)
        {
            return ((System.Windows.Forms.CheckedListBox)o).GetItemChecked(p);
        }

        /// <summary>
        /// The Add, Delete and Edit setters write straight to the model. Nothing here checks them
        /// against the other rights flags.
        /// </summary>
        internal static void SetUserAddAllowed(object o, bool value)
        {
            ((Form1.UserAutModel)o).Add = value;
        }

        internal static void SetUserDeleteAllowed(object o, bool value)
        {
            ((Form1.UserAutModel)o).Delete = value;
        }

        internal static void SetUserEditAllowed(object o, bool value)
        {
            ((Form1.UserAutModel)o).Edit = value;
        }
        
        /// <summary>
        /// Tag is an untyped slot, so the value comes back exactly as SetControlTag stored it, or
        /// null if nothing was set.
        /// </summary>
        internal static object GetControlTag(object o)
        {
            return ((System.Windows.Forms.Control)o).Tag;
        }

        /// <summary>
        /// The (string) cast accepts null but throws if the value is some other type, for example a
        /// Color instead of its HTML text.
        /// </summary>
        internal static void SetUserButtonHtmlColor(object o, object p)
        {
            ((Form1.UserAutModel)o).buttonhtmlcolor = (string)p;
        }

        internal static void SetUserCanDiscount(object o, bool value)
        {
            ((Form1.UserAutModel)o).isCanDiscount = value;
        }

        internal static void SetUserCanChangePrice(object o, bool value)
        {
            ((Form1.UserAutModel)o).isAbleChangePrice = value;
        }

        internal static void SetUserCrmAllAct(object o, bool value)
        {
            ((Form1.UserAutModel)o).CRMAllAct = value;
        }
        
        internal static void SetUserBuyPriceView(object o, bool value)
        {
            ((Form1.UserAutModel)o).BuyPriceView = value;
        }

        internal static void SetUserActRemView(object o, bool value)
        {
            ((Form1.UserAutModel)o).ActRemView = value;
        }

        internal static void SetUserFolder(object o, object p)
        {
            ((Form1.UserAutModel)o).Folder = (string)p;
        }

        /// <summary>
        /// Indexes the row by column name. An unknown name throws ArgumentException, and a value of
        /// the wrong type for the column throws on assignment.
        /// </summary>
        internal static void SetDataRowValue(object o, object p, object v)
        {
            ((System.Data.DataRow)o)[(string)p] = v;
        }

        /// <summary>
        /// Reads the current check state, which is the counterpart of SetCheckBoxChecked above.
        /// </summary>
        internal static bool GetCheckBoxChecked(object o)
        {
            return ((System.Windows.Forms.CheckBox)o).Checked;
        }

        /// <summary>
        /// With Formatting.Indented the JSON is multi-line. With Formatting.None it is one compact
        /// line.
        /// </summary>
        internal static object SerializeToJson(object o, Newtonsoft.Json.Formatting p)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(o, p);
        }

        /// <summary>
        /// AcceptChanges marks every row Unchanged and drops rows marked Deleted, so pending edits
        /// no longer show up as changes afterwards.
        /// </summary>
        internal static void AcceptTableChanges(object o)
        {
            ((System.Data.DataTable)o).AcceptChanges();
        }

        /// <summary>
        /// A DataRow can only be added to the table that created it with NewRow. A row from another
        /// table throws ArgumentException.
        /// </summary>
        internal static void AddDataRow(object o, object p)
        {
            ((System.Data.DataRowCollection)o).Add((System.Data.DataRow)p);
        }

        internal static void ClearArrayList(object o)
        {
            ((System.Collections.ArrayList)o).Clear();
        }

        /// <summary>
        /// Valid indexes run 0..Count-1, and Count can be read through GetDataCollectionCount.
        /// </summary>
        internal static object GetDataRowAt(object o, int p)
        {
            return ((System.Data.DataRowCollection)o)[p];
        }

        internal static object GetTableColumns(object o)
        {
            return ((System.Data.DataTable)o).Columns;
        }

        internal static object GetColumnAt(object o, int p)
        {
            return ((System.Data.DataColumnCollection)o)[p];
        }

        internal static object GetColumnName(object o)
        {
            return ((System.Data.DataColumn)o).ColumnName;
        }

        /// <summary>
        /// Pass-through to GlbLibSrv.AddParams. The ArrayList collects name/value pairs that are
        /// later handed to InsertTableRows or UpdateTableRows.
        /// </summary>
        internal static void AddQueryParams(object o, object p, object v, object w)
        {
            ((GlbLibSrv)o).AddParams((System.Collections.ArrayList)p, (string)v, w);
        }

        /// <summary>
        /// Works for DataRowCollection, DataColumnCollection and DataTableCollection, since all
        /// three derive from InternalDataCollectionBase.
        /// </summary>
        internal static int GetDataCollectionCount(object o)
        {
            return ((System.Data.InternalDataCollectionBase)o).Count;
        }

        internal static object InsertTableRows(object o, object p, object v)
        {
            return ((GlbLibSrv)o).InsertTable((string)p, (System.Collections.ArrayList)v);
        }

        /// <summary>
        /// CurrentRow is null when the grid has no current cell, for example when it is empty.
        /// </summary>
        internal static object GetGridCurrentRow(object o)
        {
            return ((System.Windows.Forms.DataGridView)o).CurrentRow;
        }

        /// <summary>
        /// RemoveAt removes the row outright instead of marking it Deleted, so the removal leaves
        /// no Deleted row state behind.
        /// </summary>
        internal static void RemoveDataRowAt(object o, int p)
        {
            ((System.Data.DataRowCollection)o).RemoveAt(p);
        }

        /// <summary>
        /// Reading Handle forces creation of the native window if it does not exist yet. That gives
        /// LockScreenHandle a valid handle to work with.
        /// </summary>
        internal IntPtr GetControlHandle(object o)
        {
            return ((System.Windows.Forms.Control)o).Handle;
        }

        /// <summary>
        /// Takes the handle from GetControlHandle. UnlockScreen is its counterpart without
        /// arguments.
        /// </summary>
        internal void LockScreenHandle(object o, IntPtr mhandle)
        {
            ((GlbLibSrv)o).LockScreen(mhandle);
        }

        /// <summary>
        /// ColumnIndex is -1 when the event comes from the row header.
        /// </summary>
        internal static int GetCellColumnIndex(object o)
        {
            return ((System.Windows.Forms.DataGridViewCellEventArgs)o).ColumnIndex;
        }

        /// <summary>
        /// RowIndex is -1 when the event comes from the column header, so a click on the header row
        /// reaches handlers with no data row behind it.
        /// </summary>
        internal static int GetCellRowIndex(object o)
        {
            return ((System.Windows.Forms.DataGridViewCellEventArgs)o).RowIndex;
        }

        /// <summary>
        /// Together with GetComboItemCount, this lets a loop walk items 0..Count-1, for example to
        /// find the entry matching a stored value.
        /// </summary>
        internal static object GetComboItemAt(object o, int p)
        {
            return ((System.Windows.Forms.ComboBox.ObjectCollection)o)[p];
        }

        /// <summary>
        /// The value is assigned as is, and the ComboBox raises its selection-change events when
        /// the selection moves.
        /// </summary>
        internal void SetComboSelectedItem(object o, object p)
        {
            ((System.Windows.Forms.ComboBox)o).SelectedItem = p;
        }

        internal static int ConvertFieldToInt(object o, object p)
        {
            return ((GlbLibSrv)o).FieldToInt(p);
        }

        internal static int GetComboItemCount(object o)
        {
            return ((System.Windows.Forms.ComboBox.ObjectCollection)o).Count;
        }

        /// <summary>
        /// Pass-through to GlbLibSrv.UnLockScreen, which takes no handle, unlike its LockScreen
        /// counterpart.
        /// </summary>
        internal void UnlockScreen(object o)
        {
            ((GlbLibSrv)o).UnLockScreen();
        }

        internal void SetSplitPanel2Collapsed(object o, bool p)
        {
            ((System.Windows.Forms.SplitContainer)o).Panel2Collapsed = p;
        }

        /// <summary>
        /// Pass-through to KayıtVarmi on the given DataTable.
        /// </summary>
        internal bool RecordExists(object o, object p)
        {
            return ((GlbLibSrv)o).KayıtVarmi((System.Data.DataTable)p);
        }

        internal void SetTabSelectedIndex(object o, int p)
        {
            ((System.Windows.Forms.TabControl)o).SelectedIndex = p;
        }

        /// <summary>
        /// ToArray returns a new string[], and array covariance lets AddListItems cast that result
        /// to object[] for AddRange.
        /// </summary>
        internal static object ToStringArray(object o)
        {
            return ((System.Collections.Generic.List<string>)o).ToArray();
        }

        /// <summary>
        /// AddRange inserts all items in one call instead of one Add per item.
        /// </summary>
        internal static void AddListItems(object o, object p)
        {
            ((System.Windows.Forms.ListBox.ObjectCollection)o).AddRange((object[])p);
        }

        internal static object GetListItemAt(object o, int p)
        {
            return ((System.Windows.Forms.ListBox.ObjectCollection)o)[p];
        }

        /// <summary>
        /// GetItemText applies the control's DisplayMember and formatting. For a plain string item,
        /// it returns the string itself.
        /// </summary>
        internal static object GetListItemText(object o, object p)
        {
            return ((System.Windows.Forms.ListControl)o).GetItemText(p);
        }

        /// <summary>
        /// A null string throws NullReferenceException. Trim returns a new string and leaves the
        /// original unchanged.
        /// </summary>
        internal static object TrimString(object o)
        {
            return ((string)o).Trim();
        }

        /// <summary>
        /// Convert.ToInt32 returns 0 for null, throws FormatException for text like "12a", and
        /// throws OverflowException beyond Int32.
        /// </summary>
        internal static int ToInt32Value(object o)
        {
            return System.Convert.ToInt32((string)o);
        }

        internal static int GetListItemCount(object o)
        {
            return ((System.Windows.Forms.ListBox.ObjectCollection)o).Count;
        }

        internal static object GetToolStripItemText(object o)
        {
            return ((System.Windows.Forms.ToolStripItem)o).Text;
        }

        /// <summary>
        /// Compares by value. Two nulls are equal, and null versus "" is not.
        /// </summary>
        internal bool AreStringsEqual(object o, object p)
        {
            return (string)o == (string)p;
        }

        internal static object GetToolStripItemOwner(object o)
        {
            return ((System.Windows.Forms.ToolStripItem)o).Owner;
        }

        /// <summary>
        /// SourceControl is the control that last opened the menu, which lets one shared menu serve
        /// several controls.
        /// </summary>
        internal static object GetContextMenuSourceControl(object o)
        {
            return ((System.Windows.Forms.ContextMenuStrip)o).SourceControl;
        }

        /// <summary>
        /// Returns only the simple member name, without the declaring type.
        /// </summary>
        internal static object GetMemberName(object o)
        {
            return ((System.Reflection.MemberInfo)o).Name;
        }

        internal static double ConvertFieldToDouble(object o, object p)
        {
            return ((GlbLibSrv)o).FieldToFloat(p);
        }

        internal static void WriteXmlValue(object o, object p, object v, object w)
        {
            ((GlbLibSrv)o).XmlDegerYaz((string)p, (string)v, (string)w);
        }

        /// <summary>
        /// Returns true for both null and "". Whitespace such as " " counts as non-empty.
        /// </summary>
        internal static bool IsNullOrEmptyString(object o)
        {
            return string.IsNullOrEmpty((string)o);
        }

        internal static object UpdateTableRows(object o, object p, object v, object w)
        {
            return ((GlbLibSrv)o).UpdateTable((string)p, (System.Collections.ArrayList)v, (string)w);
        }

        /// <summary>
        /// Encoding.UTF8 is shared, so the same instance comes back on every call.
        /// </summary>
        internal static object GetUtf8Encoding()
        {
            return System.Text.Encoding.UTF8;
        }

        /// <summary>
        /// Example: "abc" encodes to bytes 0x61 0x62 0x63, which EncodeBase64 turns into "YWJj".
        /// </summary>
        internal static object EncodeToBytes(object o, object p)
        {
            return ((System.Text.Encoding)o).GetBytes((string)p);
        }

        internal static object EncodeBase64(object o)
        {
            return System.Convert.ToBase64String((byte[])o);
        }

        /// <summary>
        /// Throws FormatException for input that is not valid Base64. DecodeBytesToString then
        /// reverses EncodeToBytes.
        /// </summary>
        internal static object DecodeBase64(object o)
        {
            return System.Convert.FromBase64String((string)o);
        }

        internal static object DecodeBytesToString(object o, object p)
        {
            return ((System.Text.Encoding)o).GetString((byte[])p);
        }

        internal static object ReplaceChar(object o, char p, char v)
        {
            return ((string)o).Replace(p, v);
        }

        /// <summary>
        /// Returns -1 when the character is absent, so passing the result straight into
        /// GetSubstring throws.
        /// </summary>
        internal static int IndexOfChar(object o, char p)
        {
            return ((string)o).IndexOf(p);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when the start plus the length run past the end of
        /// the string.
        /// </summary>
        internal static object GetSubstring(object o, int p, int v)
        {
            return ((string)o).Substring(p, v);
        }

        /// <summary>
        /// Example: "7" padded to 3 with '0' gives "007". A string already at least 3 long comes
        /// back unchanged.
        /// </summary>
        internal static object PadLeftChar(object o, int p, char v)
        {
            return ((string)o).PadLeft(p, v);
        }

        internal static int GetStringLength(object o)
        {
            return ((string)o).Length;
        }

        /// <summary>
        /// These StiLocalization setters change process-wide static settings, so each affects every
        /// report created afterwards.
        /// </summary>
        internal static void SetLocalizationFile(object o)
        {
            StiLocalization.Localization = (string)o;
        }

        internal static void SetLocalizationDirectory(object o)
        {
            StiLocalization.DirectoryLocalization = (string)o;
        }

        internal static void SetCultureName(object o)
        {
            StiLocalization.CultureName = (string)o;
        }

        /// <summary>
        /// Loads a localization file by path. An invalid path fails inside Stimulsoft.
        /// </summary>
        internal static void LoadLocalizationFile(object o)
        {
            Stimulsoft.Report.StiOptions.Localization.Load((string)o);
        }

        /// <summary>
        /// Deserializes the JSON template into the report instance that is passed in.
        /// </summary>
        internal static object LoadReportFromJson(object o, object p)
        {
            return ((Stimulsoft.Report.StiReport)o).LoadFromJson((string)p);
        }

        internal static void ClearReportStates(object o)
        {
            ((Stimulsoft.Report.StiReport)o).ClearAllStates();
        }

        /// <summary>
        /// CacheAllData makes Stimulsoft cache the registered data for the report, as the property
        /// name states.
        /// </summary>
        internal static void SetReportCacheAllData(object o, bool p)
        {
            ((Stimulsoft.Report.StiReport)o).CacheAllData = p;
        }

        internal static void SetTableName(object o, object p)
        {
            ((System.Data.DataTable)o).TableName = (string)p;
        }

        internal static object GetDataSetTables(object o)
        {
            return ((System.Data.DataSet)o).Tables;
        }

        /// <summary>
        /// Copy clones both the schema and the rows. A table already in a DataSet cannot be added
        /// to another one, so the detached copy can go to AddDataTable.
        /// </summary>
        internal static object CopyTable(object o)
        {
            return ((System.Data.DataTable)o).Copy();
        }

        /// <summary>
        /// Adding a table whose name already exists in the collection throws
        /// DuplicateNameException.
        /// </summary>
        internal static void AddDataTable(object o, object p)
        {
            ((System.Data.DataTableCollection)o).Add((System.Data.DataTable)p);
        }

        internal static object GetDataRowItem(object o, int p)
        {
            return ((System.Data.DataRow)o)[p];
        }

        /// <summary>
        /// Registers the DataSet under a name and an alias, after which SynchronizeDictionary can
        /// build data sources from it.
        /// </summary>
        internal static object RegisterReportData(object o, object p, object v, object w)
        {
            return ((Stimulsoft.Report.StiReport)o).RegData((string)p, (string)v, (System.Data.DataSet)w);
        }

        internal static object GetReportDictionary(object o)
        {
            return ((Stimulsoft.Report.StiReport)o).Dictionary;
        }

        /// <summary>
        /// Synchronize rebuilds the report dictionary's data sources from the registered data.
        /// </summary>
        internal static void SynchronizeDictionary(object o)
        {
            ((Stimulsoft.Report.Dictionary.StiDictionary)o).Synchronize();
        }

        internal static object GetDictionaryDatabases(object o)
        {
            return ((Stimulsoft.Report.Dictionary.StiDictionary)o).Databases;
        }

        /// <summary>
        /// Clears any CollectionBase, for example a database collection before AddDatabase.
        /// </summary>
        internal static void ClearCollection(object o)
        {
            ((System.Collections.CollectionBase)o).Clear();
        }

        internal static void AddDatabase(object o, object p)
        {
            ((Stimulsoft.Report.Dictionary.StiDatabaseCollection)o).Add((Stimulsoft.Report.Dictionary.StiDatabase)p);
        }

        internal static void SetVariableAlias(object o, object p)
        {
            ((Stimulsoft.Report.Dictionary.StiVariable)o).Alias = (string)p;
        }

        internal static void SetVariableName(object o, object p)
        {
            ((Stimulsoft.Report.Dictionary.StiVariable)o).Name = (string)p;
        }

        internal static void SetExpressionValue(object o, object p)
        {
            ((Stimulsoft.Report.Components.StiExpression)o).Value = (string)p;
        }

        /// <summary>
        /// Turns a RuntimeTypeHandle into a Type, which SetVariableType then stores on a
        /// StiVariable.
        /// </summary>
        internal static System.Type GetTypeByHandle(System.RuntimeTypeHandle o)
        {
            return System.Type.GetTypeFromHandle(o);
        }

        /// <summary>
        /// The type set here determines how Stimulsoft treats the variable's expression value.
        /// </summary>
        internal static void SetVariableType(object o, System.Type p)
        {
            ((Stimulsoft.Report.Dictionary.StiVariable)o).Type = p;
        }

        internal static object GetDictionaryVariables(object o)
        {
            return ((Stimulsoft.Report.Dictionary.StiDictionary)o).Variables;
        }

        internal static object AddVariable(object o, object p)
        {
            return ((Stimulsoft.Report.Dictionary.StiVariablesCollection)o).Add((Stimulsoft.Report.Dictionary.StiVariable)p);
        }

        internal static void SetReportName(object o, object p)
        {
            ((Stimulsoft.Report.StiReport)o).ReportName = (string)p;
        }

        internal static object GetControlName(object o)
        {
            return ((System.Windows.Forms.Control)o).Name;
        }

        /// <summary>
        /// Design opens the designer and returns its DialogResult when the designer closes.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowReportDesigner(object o)
        {
            return ((Stimulsoft.Report.StiReport)o).Design();
        }

        /// <summary>
        /// Show opens the report preview for the report instance.
        /// </summary>
        internal static object ShowReport(object o)
        {
            return ((Stimulsoft.Report.StiReport)o).Show();
        }

        internal static object GetDesignerReport(object o)
        {
            return ((Stimulsoft.Report.Design.StiDesignerControl)o).Report;
        }

        /// <summary>
        /// SaveAs is true when the user chose "Save As" rather than a plain save, so callers can
        /// tell the two apart.
        /// </summary>
        internal static bool GetSaveAsFlag(object o)
        {
            return ((Stimulsoft.Report.Design.StiSavingObjectEventArgs)o).SaveAs;
        }

        internal static void SetFileDialogDefaultExt(object o, object p)
        {
            ((System.Windows.Forms.FileDialog)o).DefaultExt = (string)p;
        }

        internal static object GetDesignerReportFileName(object o)
        {
            return ((Stimulsoft.Report.Design.StiDesignerControl)o).ReportFileName;
        }

        /// <summary>
        /// Example: "C:\r\Sales.mrt" gives "Sales". Both the directory and the last extension are
        /// dropped.
        /// </summary>
        internal static object GetFileStemName(object o)
        {
            return System.IO.Path.GetFileNameWithoutExtension((string)o);
        }

    }
}
