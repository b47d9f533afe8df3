/*
 * Wraps single framework and library calls for WinForms controls, ADO.NET data objects, the
 * Stimulsoft report designer, HtmlAgilityPack, WebClient and the connection dialog. Every wrapper
 * takes its arguments as object, casts them to the concrete type, and forwards to exactly one
 * member, so a value of the wrong type fails with InvalidCastException at the cast. Callers pass
 * values returned by one wrapper into another, for example GetControls into
 * GetArrangedElementCount or GetDialogConnectionString into SetConnectionStringBuilderValue. The
 * static designer settings are the only state these calls touch beyond the objects passed in.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Drawing;
using Microsoft.Data.ConnectionUI;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Sql;
using System.IO;
using Stimulsoft.Report;
using Stimulsoft.Report.Design;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VelnoVik
{
    public partial class Form1 : Form
    {
        internal static void InitializeApplication()
        {
            Startup.Initializer.Prepare();
        }

        internal static void AddSavingReportHandler(object handler)
        {
            // StiDesigner.SavingReport is reached through the type name, so the subscription is
            // static. It stays attached for the whole process unless removed. A delegate of any
            // other type fails the cast before subscribing.
            StiDesigner.SavingReport += (StiSavingObjectEventHandler)handler;
        }

        internal static void SetDontAskSaveReport(bool value)
        {
            // Static designer setting, so it affects every designer opened afterwards, not just
            // one instance.
            StiDesigner.DontAskSaveReport = value;
        }

        internal static object GetMainMenuService()
        {
            // Returned as object, so callers pass it back through SetShowFileReportNew and
            // SetShowFileReportOpen, which cast it to StiMainMenuService again.
            return StiMainMenuService.GetService();
        }

        internal static void SetShowFileReportNew(object service, bool value)
        {
            ((StiMainMenuService)service).ShowFileReportNew = value;
        }

        internal static void SetShowFileReportOpen(object service, bool value)
        {
            ((StiMainMenuService)service).ShowFileReportOpen = value;
        }

        internal static bool IsAlwaysTrue()
        {
            return true;
        }

        internal static bool IsAlwaysFalse()
        {
            return false;
        }

        internal static object GetStartupPath()
        {
            return Application.StartupPath;
        }

        internal string GetLookupValue(int index)
        {
            return Lookup.IndexLookup.GetString(index);
        }

        internal object ConcatStrings(object first, object second)
        {
            // string.Concat treats a null argument as empty, so a null first or second yields just
            // the other string instead of throwing.
            return string.Concat((string)first, (string)second);
        }

        internal static bool DirectoryExists(object path)
        {
            // Directory.Exists returns false, rather than throwing, for a null or invalid path or
            // one the process cannot access.
            return Directory.Exists((string)path);
        }

        internal static object CreateDirectoryPath(object path)
        {
            // Creates every missing parent directory and does nothing if the path already exists.
            // The DirectoryInfo is returned boxed as object.
            return Directory.CreateDirectory((string)path);
        }

        internal static object GetControlText(object control)
        {
            return ((Control)control).Text;
        }

        internal static object ReplaceText(object text, object oldValue, object newValue)
        {
            // A null oldValue throws ArgumentNullException. A null newValue removes every
            // occurrence of oldValue.
            return ((string)text).Replace((string)oldValue, (string)newValue);
        }

        internal static object DownloadPageText(object client, object address)
        {
            // DownloadString blocks the calling thread until the whole response arrives, so a call
            // from the UI thread freezes the form meanwhile. Network or HTTP errors surface as
            // WebException.
            return ((WebClient)client).DownloadString((string)address);
        }

        internal static void LoadHtmlDocument(object document, object html)
        {
            ((HtmlAgilityPack.HtmlDocument)document).LoadHtml((string)html);
        }

        internal static object GetDocumentNode(object document)
        {
            return ((HtmlAgilityPack.HtmlDocument)document).DocumentNode;
        }

        internal static object SelectSingleHtmlNode(object node, object xpath)
        {
            // SelectSingleNode returns null when the XPath matches nothing, so the result must be
            // null-checked before GetInnerHtml.
            return ((HtmlAgilityPack.HtmlNode)node).SelectSingleNode((string)xpath);
        }

        internal static object SelectHtmlNodes(object node, object xpath)
        {
            // HtmlAgilityPack's SelectNodes returns null, not an empty collection, when nothing
            // matches, so callers must check before enumerating.
            return ((HtmlAgilityPack.HtmlNode)node).SelectNodes((string)xpath);
        }

        internal static object GetInnerHtml(object node)
        {
            return ((HtmlAgilityPack.HtmlNode)node).InnerHtml;
        }

        internal static object SplitText(object text, object separators)
        {
            // Adjacent separators produce empty entries in the result array. For example,
            // splitting "a,,b" on ',' gives three elements.
            return ((string)text).Split((char[])separators);
        }

        internal object ConcatFourStrings(object first, object second, object third, object fourth)
        {
            return string.Concat((string)first, (string)second, (string)third, (string)fourth);
        }

        /// <summary>
        /// DownloadFile blocks until the file is written and replaces a file already at fileName.
        /// </summary>
        internal static void DownloadFileToPath(object client, object address, object fileName)
        {
            ((WebClient)client).DownloadFile((string)address, (string)fileName);
        }

        internal static bool MoveNextItem(object enumerator)
        {
            // MoveNext must be called once before the first Current read. It returns false after
            // the last item, which ends a MoveNext-driven loop.
            return ((IEnumerator)enumerator).MoveNext();
        }

        /// <summary>
        /// A null argument passes the cast but fails on the Dispose call with
        /// NullReferenceException.
        /// </summary>
        internal static void DisposeObject(object disposable)
        {
            ((IDisposable)disposable).Dispose();
        }

        internal static void LockBitmapData(object bitmap)
        {
            ((LockBitmap)bitmap).LockBits();
        }

        internal static Color GetBitmapPixel(object bitmap, int x, int y)
        {
            return ((LockBitmap)bitmap).GetPixel(x, y);
        }

        internal static bool IsTextDifferent(object first, object second)
        {
            // The string != operator compares contents ordinally, not references, and two nulls
            // compare equal, so the result is false for them.
            return (string)first != (string)second;
        }

        internal static void SetBitmapPixel(object bitmap, int x, int y, Color color)
        {
            ((LockBitmap)bitmap).SetPixel(x, y, color);
        }

        internal static int GetBitmapWidth(object bitmap)
        {
            return ((LockBitmap)bitmap).Width;
        }

        internal static int GetBitmapHeight(object bitmap)
        {
            return ((LockBitmap)bitmap).Height;
        }

        internal static void UnlockBitmapData(object bitmap)
        {
            ((LockBitmap)bitmap).UnlockBits();
        }

        internal Color GetBlackColor()
        {
            return Color.Black;
        }

        internal static Color ColorFromArgb(int alpha, int red, int green, int blue)
        {
            // Each component must be within 0 to 255, or Color.FromArgb throws ArgumentException.
            // For example, (255, 0, 0, 0) gives opaque black.
            return Color.FromArgb(alpha, red, green, blue);
        }

        internal static Color GetControlBackColor(object control)
        {
            return ((Control)control).BackColor;
        }

        internal static void ReplaceImageColor(object target, Color oldColor, Color newColor)
        {
            // The target must be a Bitmap and not merely an Image, because the cast to Bitmap
            // fails for any other Image subtype.
            ReplaceBitmapColor((Bitmap)target, oldColor, newColor);
        }

        internal static void SetPictureBoxImage(object pictureBox, object image)
        {
            ((PictureBox)pictureBox).Image = (Image)image;
        }

        internal static void SetLicenseKey(object key)
        {
            // StiLicense.Key is static, so the key applies to every report and designer created in
            // this process.
            Stimulsoft.Base.StiLicense.Key = (string)key;
        }

        internal static void SetTabAppearance(object tabControl, TabAppearance appearance)
        {
            ((TabControl)tabControl).Appearance = appearance;
        }

        internal static void SetTabItemSize(object tabControl, Size size)
        {
            ((TabControl)tabControl).ItemSize = size;
        }

        internal static void SetTabSizeMode(object tabControl, TabSizeMode sizeMode)
        {
            ((TabControl)tabControl).SizeMode = sizeMode;
        }

        internal static bool ReadSystemIni(object library)
        {
            return ((GlbLibSrv)library).GetSystemIni();
        }

        internal static bool ConnectDatabase(object library)
        {
            return ((GlbLibSrv)library).Connectdb();
        }

        internal static bool CheckTableExists(object library, object tableName)
        {
            return ((GlbLibSrv)library).TabloVarmi((string)tableName);
        }

        internal object RunDatabaseCommand(object library, object commandText, object parameters)
        {
            // The parameter list must be an ArrayList instance; a generic List or an array fails
            // the cast before the command runs.
            return ((GlbLibSrv)library).RunCommand((string)commandText, (ArrayList)parameters);
        }

        internal static void AddColumnDefinition(object library, object tableName, object columnName, object columnType)
        {
            ((GlbLibSrv)library).AddColumn((string)tableName, (string)columnName, (string)columnType);
        }

        internal static void FillComboBox(object library, object comboBox, object query)
        {
            ((GlbLibSrv)library).ComboDoldur((ComboBox)comboBox, (string)query);
        }

        internal static DialogResult ShowMessage(object text)
        {
            // Blocks until the user closes the box. A box shown with only the default OK button
            // returns OK.
            return MessageBox.Show((string)text);
        }

        internal static void ExitApplication()
        {
            // Application.Exit closes the forms and ends the message loops, then returns, so code
            // after the call in the same method still runs.
            Application.Exit();
        }

        internal object GetDataTableByName(object library, object query)
        {
            return ((GlbLibSrv)library).GetDataTable((string)query);
        }

        internal static void SetAutoGenerateColumns(object grid, bool value)
        {
            ((DataGridView)grid).AutoGenerateColumns = value;
        }

        internal void SetGridDataSource(object grid, object dataSource)
        {
            ((DataGridView)grid).DataSource = dataSource;
        }

        internal static object GetSqlDataSource()
        {
            // Returns the SQL Server data source descriptor from the ConnectionUI library.
            return Microsoft.Data.ConnectionUI.DataSource.SqlDataSource;
        }

        internal void SetControlText(object control, object text)
        {
            ((Control)control).Text = (string)text;
        }

        internal static void SetControlBox(object form, bool value)
        {
            ((Form)form).ControlBox = value;
        }

        internal static object GetFormIcon(object form)
        {
            return ((Form)form).Icon;
        }

        internal static void SetFormIcon(object form, object icon)
        {
            ((Form)form).Icon = (Icon)icon;
        }

        internal static void SetAcceptButtonText(object dialog, object text)
        {
            ((DataConnectionDialog)dialog).AcceptButtonText = (string)text;
        }

        internal static void SetCancelButtonText(object dialog, object text)
        {
            ((DataConnectionDialog)dialog).CancelButtonText = (string)text;
        }

        /// <summary>
        /// This setter and the next two assign a caption string to the dialog property named by the
        /// method.
        /// </summary>
        internal static void SetTestConnectionButtonText(object dialog, object text)
        {
            ((DataConnectionDialog)dialog).TestConnectionButton = (string)text;
        }

        internal static void SetChangeDataSourceButtonText(object dialog, object text)
        {
            ((DataConnectionDialog)dialog).ChangeDataSourceButton = (string)text;
        }

        internal static void SetAdvancedButtonText(object dialog, object text)
        {
            ((DataConnectionDialog)dialog).AdvancedButton = (string)text;
        }

        internal static void SetFormBorderStyle(object form, FormBorderStyle style)
        {
            ((Form)form).FormBorderStyle = style;
        }

        internal static object GetConnectionString(object connection)
        {
            return ((DbConnection)connection).ConnectionString;
        }

        internal static void SetDialogConnectionString(object dialog, object connectionString)
        {
            ((DataConnectionDialog)dialog).ConnectionString = (string)connectionString;
        }

        internal static object GetControls(object control)
        {
            // Control.ControlCollection derives from ArrangedElementCollection, so this result can
            // go straight into GetArrangedElementCount.
            return ((Control)control).Controls;
        }

        internal static int GetArrangedElementCount(object collection)
        {
            return ((ArrangedElementCollection)collection).Count;
        }

        internal static void SetShowIcon(object form, bool value)
        {
            ((Form)form).ShowIcon = value;
        }

        internal static DialogResult ShowConnectionDialog(object dialog)
        {
            // Shows the dialog modally and returns OK when the user accepts. Only then does
            // GetDialogConnectionString hold the chosen connection.
            return DataConnectionDialog.Show((DataConnectionDialog)dialog);
        }

        internal static object GetDialogConnectionString(object dialog)
        {
            return ((DataConnectionDialog)dialog).ConnectionString;
        }

        /// <summary>
        /// Assigning ConnectionString parses it into keys and throws ArgumentException on a
        /// malformed string. The getters below cast to SqlConnectionStringBuilder, so the builder
        /// passed here must be that subtype for them to work.
        /// </summary>
        internal static void SetConnectionStringBuilderValue(object builder, object connectionString)
        {
            ((DbConnectionStringBuilder)builder).ConnectionString = (string)connectionString;
        }

        internal static object GetBuilderDataSource(object builder)
        {
            return ((SqlConnectionStringBuilder)builder).DataSource;
        }

        internal static void StoreConfigValue(object store, object section, object key, object value)
        {
            ((Configuration.XmlSettingsStore)store).WriteSetting((string)section, (string)key, (string)value);
        }

        internal static object GetInitialCatalog(object builder)
        {
            return ((SqlConnectionStringBuilder)builder).InitialCatalog;
        }

        internal static object GetUserId(object builder)
        {
            return ((SqlConnectionStringBuilder)builder).UserID;
        }

        /// <summary>
        /// Returns the password stored in the connection string the builder parsed.
        /// </summary>
        internal static object GetPassword(object builder)
        {
            return ((SqlConnectionStringBuilder)builder).Password;
        }

        internal static object GetComboBoxItems(object comboBox)
        {
            return ((ComboBox)comboBox).Items;
        }

        internal static int AddComboBoxItem(object items, object item)
        {
            // Returns the zero-based index the item received. On a sorted combo box this is its
            // sorted position, which need not be the end of the list.
            return ((ComboBox.ObjectCollection)items).Add(item);
        }

        internal static object GetSelectedComboItem(object comboBox)
        {
            // Null when nothing is selected, so GetKeyValueItemValue or GetKeyValueItemKey on that
            // result fails.
            return ((ComboBox)comboBox).SelectedItem;
        }

        internal static object GetKeyValueItemValue(object item)
        {
            return ((Collections2.AppSettings)item).Value;
        }

        internal int GetSelectedTabIndex(object tabControl)
        {
            // -1 when the tab control has no selected tab, for example when it has no tabs.
            return ((TabControl)tabControl).SelectedIndex;
        }

        internal int GetKeyValueItemKey(object item)
        {
            return ((Collections2.AppSettings)item).Key;
        }

        internal static DialogResult ShowMessageWithButtons(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show((string)text, (string)caption, buttons, icon);
        }

        internal void SetListSelectedIndex(object listControl, int index)
        {
            ((ListControl)listControl).SelectedIndex = index;
        }

        internal object ConcatThreeStrings(object first, object second, object third)
        {
            return string.Concat((string)first, (string)second, (string)third);
        }

        internal static void SetControlEnabled(object control, bool value)
        {
            ((Control)control).Enabled = value;
        }

        internal static object GetCheckedListItems(object checkedListBox)
        {
            // CheckedListBox.ObjectCollection derives from ListBox.ObjectCollection, so this
            // result can be passed to ClearListItems and AddListItem.
            return ((CheckedListBox)checkedListBox).Items;
        }

        internal static void ClearListItems(object items)
        {
            ((ListBox.ObjectCollection)items).Clear();
        }

        internal static int AddListItem(object items, object item)
        {
            return ((ListBox.ObjectCollection)items).Add(item);
        }

        internal bool TextContains(object text, object value)
        {
            // String.Contains is ordinal and case-sensitive. A null value throws
            // ArgumentNullException.
            return ((string)text).Contains((string)value);
        }

        internal static object CreateDataRow(object table)
        {
            // NewRow only builds a row with the table's schema. It stays detached until added to
            // Rows, so GetDataRowIndex reports -1 for it before then.
            return ((DataTable)table).NewRow();
        }

        internal static object GetSelectedValue(object listControl)
        {
            // Null when no item is selected.
            return ((ListControl)listControl).SelectedValue;
        }

        internal static int ConvertToInt(object value)
        {
            // Convert.ToInt32 maps null to 0, parses strings, and rounds fractions to the nearest
            // even integer: 2.5 becomes 2 and 3.5 becomes 4. Values beyond the Int32 range throw
            // OverflowException.
            return Convert.ToInt32(value);
        }

        internal static object ConcatStringArray(object values)
        {
            // Null elements in the array are treated as empty, so they add nothing to the result.
            return string.Concat((string[])values);
        }

        internal static object SelectDataRows(object table, object filter)
        {
            // The filter uses DataColumn expression syntax, not SQL. No match gives an empty
            // DataRow array, while a malformed filter throws.
            return ((DataTable)table).Select((string)filter);
        }

        internal static object GetDataRows(object table)
        {
            return ((DataTable)table).Rows;
        }

        internal static int GetDataRowIndex(object rows, object row)
        {
            // Returns -1 when the row does not belong to this collection.
            return ((DataRowCollection)rows).IndexOf((DataRow)row);
        }

        internal static object GetGridRows(object grid)
        {
            return ((DataGridView)grid).Rows;
        }

        internal static object GetGridRowAt(object rows, int index)
        {
            // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
            return ((DataGridViewRowCollection)rows)[index];
        }

        internal static void SetBandSelected(object band, bool value)
        {
            ((DataGridViewBand)band).Selected = value;
        }

        internal static object GetSelectedGridRows(object grid)
        {
            return ((DataGridView)grid).SelectedRows;
        }

        internal static object GetSelectedGridRowAt(object rows, int index)
        {
            // This index is a position within the selected-rows collection, not the grid row
            // number. GetBandIndex on the result gives the row's index in the grid.
            return ((DataGridViewSelectedRowCollection)rows)[index];
        }

        internal static int GetBandIndex(object band)
        {
            return ((DataGridViewBand)band).Index;
        }

        /// <summary>
        /// Scrolls so the row at index is the top visible row. An index outside the row range
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        internal static void SetFirstDisplayedRowIndex(object grid, int index)
        {
            ((DataGridView)grid).FirstDisplayedScrollingRowIndex = index;
        }

        internal static object GetDataRowValue(object row, object columnName)
        {
            // An unknown column name throws ArgumentException. A database null comes back as
            // DBNull.Value, not null.
            return ((DataRow)row)[(string)columnName];
        }

        internal static bool CanAddUser(object authorization)
        {
            // This getter and the two below return one flag of the same UserAutModel object, so
            // one instance answers all three permission checks.
            return ((Form1.UserAutModel)authorization).Add;
        }

        internal static void SetCheckedListItem(object checkedListBox, int index, bool value)
        {
            ((CheckedListBox)checkedListBox).SetItemChecked(index, value);
        }

        internal static bool CanDeleteUser(object authorization)
        {
            return ((Form1.UserAutModel)authorization).Delete;
        }

        internal static bool CanEditUser(object authorization)
        {
            return ((Form1.UserAutModel)authorization).Edit;
        }
    }
}
