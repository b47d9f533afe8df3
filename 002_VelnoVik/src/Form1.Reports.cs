/*
 * Builds and opens a Stimulsoft report when a button is clicked. The handler checks that a report
 * name was entered, gets a document type from the selected category, sets up localization and
 * loads any saved layout. It then fills a DataSet with tables from dataService, and the document
 * type decides which tables are fetched. Most types register that DataSet with the report. One
 * type instead gets a SQL connection and five integer variables. The name of the clicking button
 * decides whether the designer or the viewer opens.
 */
using Microsoft.Data.ConnectionUI;
using Newtonsoft.Json;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
	
namespace VelnoVik
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Serves more than one button. The sender's name, not the event, decides at the end which
		/// window opens.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RunReportClick(object o, EventArgs p)
		{
			// An empty name stops the handler before any localization, layout or data work is
			// done.
			if (IsNullOrEmptyString(GetControlText(NameTextBox)))
			{
				ShowMessage(GetLookupValue(25924));
				return;
			}
			// This document type string drives every branch below, both in which tables are
			// fetched and in which data source the report gets.
			string documentType = GetDocumentType(GetKeyValueItemKey(selectedCategory));
			// The key field has a default value and is replaced for a single document type. It is
			// used both as the column read from row 0 and inside the query strings built below.
			string keyField = GetLookupValue(8546);
			if (AreStringsEqual(documentType, GetLookupValue(25394)))
			{
				keyField = GetLookupValue(26002);
			}
			// Localization is set before the StiReport is created and before any layout is loaded.
			SetLocalizationFile(GetLookupValue(26030));
			SetLocalizationDirectory(GetLookupValue(26038));
			SetCultureName(GetLookupValue(26030));
			LoadLocalizationFile(GetLookupValue(26066));
			StiReport stiReport = new StiReport();
			// A report layout is loaded only when reportLayout is not empty. The stored text is
			// Base64-decoded and then loaded as JSON. Otherwise the report starts blank.
			if (IsTextDifferent(reportLayout, ""))
			{
				LoadReportFromJson(stiReport, Base64Decode(reportLayout));
				ClearReportStates(stiReport);
				SetReportCacheAllData(stiReport, false);
			}
			DataSet dset = new DataSet();
			// The general branch runs for any non-empty type except three special ones. Those
			// three skip it, so the blocks further down can reuse table names that this branch
			// also adds without clashing inside the DataSet.
			if (IsTextDifferent(documentType, GetLookupValue(25488)) && IsTextDifferent(documentType, GetLookupValue(7918)) && IsTextDifferent(documentType, GetLookupValue(14624)) && IsTextDifferent(documentType, ""))
			{
				// Both values start from the same default. If no record is found, the later
				// queries are built with that default.
				string recordValue = GetLookupValue(688);
				string relatedValue = GetLookupValue(688);
				DataTable dataTable = (DataTable)GetDataTableByName(dataService, ConcatStringArray(new string[] { GetLookupValue(26108), documentType, GetLookupValue(26152), keyField, GetLookupValue(26176) }));
				SetTableName(dataTable, GetLookupValue(26190));
				// Only the first row of the result is read. For example, three rows still give the
				// key field value of row 0.
				if (RecordExists(dataService, dataTable))
				{
					recordValue = GetDataRowValue(GetDataRowAt(GetDataRows(dataTable), 0), keyField).ToString();
				}
				// The related value is read from row 0 only when a record exists and the type is
				// none of the four listed.
				if (RecordExists(dataService, dataTable) && IsTextDifferent(documentType, GetLookupValue(25364)) && IsTextDifferent(documentType, GetLookupValue(25394)) && IsTextDifferent(documentType, GetLookupValue(25462)) && IsTextDifferent(documentType, GetLookupValue(25442)))
				{
					relatedValue = GetDataRowValue(GetDataRowAt(GetDataRows(dataTable), 0), GetLookupValue(2524)).ToString();
				}
				// A copy goes into dset, so the table returned by dataService is never itself
				// placed in the DataSet.
				AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
				dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(26208));
				SetTableName(dataTable, GetLookupValue(26254));
				AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
				dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(26272));
				SetTableName(dataTable, GetLookupValue(26332));
				AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
				// This extra table is added for one document type only.
				if (AreStringsEqual(documentType, GetLookupValue(25318)))
				{
					dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(26354));
					SetTableName(dataTable, GetLookupValue(26578));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
				}
				// The record value read above is appended at the end of this query.
				dataTable = (DataTable)GetDataTableByName(dataService, ConcatStringArray(new string[] { GetLookupValue(26596), documentType, GetLookupValue(26752), keyField, GetLookupValue(26778), recordValue }));
				SetTableName(dataTable, GetLookupValue(26786));
				AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
				// Three types skip the related tables. Because 25462 skips them, the table named
				// from 26944 is added for that type only in the block further down.
				if (IsTextDifferent(documentType, GetLookupValue(25364)) && IsTextDifferent(documentType, GetLookupValue(25394)) && IsTextDifferent(documentType, GetLookupValue(25462)))
				{
					dataTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(26802), relatedValue));
					SetTableName(dataTable, GetLookupValue(26944));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
					dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(26956));
					SetTableName(dataTable, GetLookupValue(27074));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
					// Two more related-value queries run, except for one type.
					if (IsTextDifferent(documentType, GetLookupValue(25418)))
					{
						dataTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(27088), relatedValue));
						SetTableName(dataTable, GetLookupValue(27204));
						AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
						dataTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(27234), relatedValue));
						SetTableName(dataTable, GetLookupValue(27352));
						AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
					}
				}
				// These four tables are added for every type that reaches this point, except the
				// types listed.
				if (IsTextDifferent(documentType, GetLookupValue(25418)) && IsTextDifferent(documentType, GetLookupValue(25462)) && IsTextDifferent(documentType, GetLookupValue(7918)))
				{
					dataTable = (DataTable)GetDataTableByName(dataService, ConcatStringArray(new string[] { GetLookupValue(27382), documentType, GetLookupValue(26752), keyField, GetLookupValue(7562), recordValue, GetLookupValue(7804) }));
					SetTableName(dataTable, GetLookupValue(27500));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
					dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(27516));
					SetTableName(dataTable, GetLookupValue(27642));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
					dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(27666));
					SetTableName(dataTable, GetLookupValue(27708));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
					dataTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(27722));
					SetTableName(dataTable, GetLookupValue(27786));
					AddDataTable(GetDataSetTables(dset), CopyTable(dataTable));
				}
			}
			// This type first passes through the general branch, then gets two extra tables here.
			// The name taken from 26944 does not clash because the block at 71 excluded this type.
			if (AreStringsEqual(documentType, GetLookupValue(25462)))
			{
				DataTable extraTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(27812));
				SetTableName(extraTable, GetLookupValue(26944));
				AddDataTable(GetDataSetTables(dset), CopyTable(extraTable));
				extraTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(27938));
				SetTableName(extraTable, GetLookupValue(28050));
				AddDataTable(GetDataSetTables(dset), CopyTable(extraTable));
			}
			// This type skips the general branch, so reusing the names from 26944 and 26254 here
			// cannot produce duplicate table names in dset.
			if (AreStringsEqual(documentType, GetLookupValue(7918)))
			{
				DataTable typeTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(28064), documentType));
				SetTableName(typeTable, GetLookupValue(26944));
				AddDataTable(GetDataSetTables(dset), CopyTable(typeTable));
				typeTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(26208));
				SetTableName(typeTable, GetLookupValue(26254));
				AddDataTable(GetDataSetTables(dset), CopyTable(typeTable));
				typeTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(28184));
				SetTableName(typeTable, GetLookupValue(28704));
				AddDataTable(GetDataSetTables(dset), CopyTable(typeTable));
			}
			if (AreStringsEqual(documentType, GetLookupValue(14624)))
			{
				DataTable detailTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(28726), documentType));
				// The first column of row 0 becomes the id for the next three queries. With no
				// rows it is 0, so each of those queries ends in "0".
				int recordId = RecordExists(dataService, detailTable) ? ConvertFieldToInt(dataService, GetDataRowItem(GetDataRowAt(GetDataRows(detailTable), 0), 0)) : 0;
				SetTableName(detailTable, GetLookupValue(27500));
				AddDataTable(GetDataSetTables(dset), CopyTable(detailTable));
				detailTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(28772), recordId.ToString()));
				SetTableName(detailTable, GetLookupValue(28870));
				AddDataTable(GetDataSetTables(dset), CopyTable(detailTable));
				detailTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(28896), recordId.ToString()));
				SetTableName(detailTable, GetLookupValue(29000));
				AddDataTable(GetDataSetTables(dset), CopyTable(detailTable));
				detailTable = (DataTable)GetDataTableByName(dataService, ConcatStrings(GetLookupValue(29032), recordId.ToString()));
				SetTableName(detailTable, GetLookupValue(29130));
				AddDataTable(GetDataSetTables(dset), CopyTable(detailTable));
				detailTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(29156));
				SetTableName(detailTable, GetLookupValue(27642));
				AddDataTable(GetDataSetTables(dset), CopyTable(detailTable));
				detailTable = (DataTable)GetDataTableByName(dataService, GetLookupValue(29210));
				SetTableName(detailTable, GetLookupValue(26254));
				AddDataTable(GetDataSetTables(dset), CopyTable(detailTable));
			}
			// Every type except 25488 gets the filled DataSet registered under one name, and the
			// dictionary is then synchronized to match its tables. For 25488 none of the loading
			// blocks run, so dset stays empty and is not used.
			if (IsTextDifferent(documentType, GetLookupValue(25488)))
			{
				RegisterReportData(stiReport, GetLookupValue(29298), GetLookupValue(29298), dset);
				SynchronizeDictionary(GetReportDictionary(stiReport));
			}
			else
			{
				// Any databases that came with the loaded layout are cleared first, leaving only
				// this connection, which is built from dataService.strcon.
				ClearCollection(GetDictionaryDatabases(GetReportDictionary(stiReport)));
				AddDatabase(GetDictionaryDatabases(GetReportDictionary(stiReport)), new StiSqlDatabase(GetLookupValue(29298), dataService.strcon));
				// Five variables are added, each typed int. Each gets an alias, a name and an
				// expression taken from lookup values.
				StiVariable stiVariable = new StiVariable();
				SetVariableAlias(stiVariable, GetLookupValue(29330));
				SetVariableName(stiVariable, GetLookupValue(29352));
				SetExpressionValue(stiVariable, GetLookupValue(29378));
				SetVariableType(stiVariable, GetTypeByHandle(typeof(int).TypeHandle));
				AddVariable(GetDictionaryVariables(GetReportDictionary(stiReport)), stiVariable);
				stiVariable = new StiVariable();
				SetVariableAlias(stiVariable, GetLookupValue(29386));
				SetVariableName(stiVariable, GetLookupValue(29406));
				SetExpressionValue(stiVariable, GetLookupValue(29432));
				SetVariableType(stiVariable, GetTypeByHandle(typeof(int).TypeHandle));
				AddVariable(GetDictionaryVariables(GetReportDictionary(stiReport)), stiVariable);
				stiVariable = new StiVariable();
				SetVariableAlias(stiVariable, GetLookupValue(29440));
				SetVariableName(stiVariable, GetLookupValue(29458));
				SetExpressionValue(stiVariable, GetLookupValue(29480));
				SetVariableType(stiVariable, GetTypeByHandle(typeof(int).TypeHandle));
				AddVariable(GetDictionaryVariables(GetReportDictionary(stiReport)), stiVariable);
				stiVariable = new StiVariable();
				SetVariableAlias(stiVariable, GetLookupValue(29488));
				SetVariableName(stiVariable, GetLookupValue(29514));
				SetExpressionValue(stiVariable, GetLookupValue(694));
				SetVariableType(stiVariable, GetTypeByHandle(typeof(int).TypeHandle));
				AddVariable(GetDictionaryVariables(GetReportDictionary(stiReport)), stiVariable);
				stiVariable = new StiVariable();
				SetVariableAlias(stiVariable, GetLookupValue(29542));
				SetVariableName(stiVariable, GetLookupValue(29570));
				SetExpressionValue(stiVariable, GetLookupValue(736));
				SetVariableType(stiVariable, GetTypeByHandle(typeof(int).TypeHandle));
				AddVariable(GetDictionaryVariables(GetReportDictionary(stiReport)), stiVariable);
			}
			// The report takes its name from the text box that was checked as non-empty at the
			// start.
			SetReportName(stiReport, GetControlText(NameTextBox));
			// retryCount is form state kept outside this method and starts again from zero on each
			// run.
			retryCount = 0;
			// The sender is cast to Button and its name is compared with one lookup value. A match
			// opens the designer, and any other sender opens the viewer.
			if (AreStringsEqual(GetControlName(o as Button), GetLookupValue(29590)))
			{
				ShowReportDesigner(stiReport);
			}
			else
			{
				ShowReport(stiReport);
			}
		}
	}
}
