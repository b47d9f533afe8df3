/*
 * Builds and runs parameterized UPDATE and INSERT statements from lists of SqlParameter, and turns
 * source documents into rows of the bank transaction table GLBANKAOTRANS. A posting starts at
 * BankaHareketOlustur, which loads the document row, chooses the amount and hands it to the
 * DataRow overload. That overload asks SetTransTypeDebitCredit for the transaction type and the
 * debit or credit side, numbers the item, and passes the row to InsertBankTrans, which ends in
 * InsertTable. The string overload writes the class member dsTemp rather than a local.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

public partial class GlbLibSrv
{
	public string UpdateTable(string tblname, ArrayList SqlParams, string VWhere)
	{
		try
		{
			string cmdIns = "";
			string cmdValue = "";
			string assignPart = "";
			string paramName = "";

			// Each parameter name becomes one SET item. "@NAME" gives "NAME = @NAME". A name such
			// as "QTY = QTY + @Q" is split at the first "@", so the text before it is kept and the
			// parameter is renamed to "@Q" before the command runs.
			for (int i = 0; i < SqlParams.Count; i++)
			{
				cmdValue = ((SqlParameter)SqlParams[i]).ParameterName;
				if (cmdValue.Contains(" = "))
				{
					paramName = cmdValue.Substring(cmdValue.IndexOf("@"), cmdValue.Length - cmdValue.IndexOf("@"));
					assignPart = cmdValue.Substring(0, cmdValue.IndexOf("@"));
					cmdIns += assignPart + paramName;
					((SqlParameter)SqlParams[i]).ParameterName = paramName;
				}
				else
				{
					paramName = cmdValue;
					assignPart = " = ";
					cmdIns += paramName.Replace("@", "") + assignPart + paramName;
				}
				if (i < SqlParams.Count - 1)
					cmdIns += " ,";
			}
			// Only a space after the first character counts. Such names get the GetDbOwner()
			// prefix and square brackets.
			if (tblname.ToUpper().IndexOf(" ") > 0)
			{
				cmdIns = "update " + GlbLibSrv.GetDbOwner() + "[" + tblname + "] set " + cmdIns + " where " + VWhere;
			}
			else
			{
				cmdIns = "update " + tblname + " set " + cmdIns + " where " + VWhere;
			}
			return RunCommand(cmdIns, SqlParams);
		}
		catch (SqlException ex) 
		{
			WriteLog("UpdateTable : " + ex.Message);
			throw (new Exception(ex.Message));
		}
		catch (Exception ex)
		{
			WriteLog("UpdateTable : " + ex.Message);
			throw (new Exception(ex.Message));
		}

	}

	public string InsertTable(string tblname, ArrayList SqlParams)
	{
		try
		{
			string cmdIns = "";
			string cmdValue = "";

			// Column names are the parameter names without "@", so parameters must be named after
			// columns. For "@A" and "@B" this builds "Insert into T ( A,B )  values  ( @A,@B ) ".
			// An empty list yields empty parentheses.
			for (int i = 0; i < SqlParams.Count; i++)
			{
				cmdIns += ((SqlParameter)SqlParams[i]).ParameterName.Replace("@", "");
				cmdValue += ((SqlParameter)SqlParams[i]).ParameterName;
				if (i < SqlParams.Count - 1)
				{
					cmdIns += ",";
					cmdValue += ",";
				}
			}
			cmdIns = " ( " + cmdIns + " ) ";
			cmdValue = " ( " + cmdValue + " ) ";
			cmdIns = "Insert into " + tblname + "" + cmdIns + " values " + cmdValue + "";

			return RunCommand(cmdIns, SqlParams);
		}
		catch (SqlException ex)
		{
			WriteLog("InsertTable : " + ex.Message);
			throw (new Exception(ex.Message));
		}
		catch (Exception ex)
		{
			WriteLog("InsertTable : " + ex.Message);
			throw (new Exception(ex.Message));
		}

	}

	public bool SetTransTypeDebitCredit(int VRoot, string KartName, ref int VTransType, ref double VDebit, ref double VCredit, double Total)
	{
		DataTable dsTemp;
		// The checks run in this order: a zero total returns false, then fixed roots, then a table
		// lookup. Root 304 returns true without touching the ref values.
		if (Total == 0)
			return false;
		switch (VRoot)
		{
			case 0:
				return false;
			case 304:
				return true;
			case 852:
				VTransType = 3562;
				VDebit = 0;
				VCredit = Total;
				return true;
			case 503:
			case 511:
				// For roots 503 and 511, AMOUNT credits the total and DEPTOTAL debits it. Any
				// other KartName falls through to the lookup.
				if (KartName == "AMOUNT" || KartName == "DEPTOTAL")
				{
					if (VRoot == 503)
						VTransType = 3514;
					else
						VTransType = 3533;
					if (KartName == "AMOUNT")
					{
						VDebit = 0;
						VCredit = Total;
					}
					else
					{
						VDebit = Total;
						VCredit = 0;
					}
					return true;
				}
				break;
		}
		// Reads the columns named by KartName plus "Definition_" and "Sign_" from the RootTables
		// row. Sign "A" puts the total on credit, any other value puts it on debit, and an empty
		// sign returns false.
		dsTemp = GetDataTable("Select " + KartName + "Definition_," + KartName + "Sign_ from [dbo].[RootTables] where RootId=" + VRoot);
		VTransType = FieldToInt(dsTemp.Rows[0][KartName + "Definition_"]);
		VDebit = 0;
		VCredit = 0;
		if (dsTemp.Rows[0][KartName + "Sign_"].ToString() == "A")
			VCredit = Total;
		else
			VDebit = Total;
		return dsTemp.Rows[0][KartName + "Sign_"].ToString() != "";
	}
	
	public void BankaHareketOlustur(string VTableName, int VRoot, int VRootId)
	{
		DataRow dr = null;
		double total = 0;
		// Only the first matching row is used. NetAmount replaces Amount when that column exists.
		dsTemp = GetDataTable("Select * from " + VTableName + " where " + CompanyWhere() + " and Root=" + VRoot + " and RootId=" + VRootId);
		dr = dsTemp.Rows[0];
		total=FieldToFloat(dr["Amount"]);
		if (dsTemp.Columns.IndexOf("NetAmount") > -1)
		{
			total = FieldToFloat(dr["NetAmount"]);
		}
		BankaHareketOlustur(dr, VRoot, total);
	}
	
	public void BankaHareketOlustur(DataRow dr,int VRoot,double Total)
	{
		BankTrans bankTrans = new BankTrans();
		ArrayList SqlParams;
		int VTransType = 0;
		double VDebit = 0;
		double VCredit = 0;
		
		// Nothing is posted for a zero total, a cancelled document, or a root that
		// SetTransTypeDebitCredit rejects.
		if(Total==0){return;}
		if (dr["CANCELED"].ToString() == "True") { return; }
		if(!SetTransTypeDebitCredit(VRoot,"AMOUNT",ref VTransType,ref VDebit,ref VCredit,Total))
		{
			return;
		}
		
		bankTrans.BankId = FieldToInt(dr["BANKID"]);
		bankTrans.ActId = FieldToInt(dr["ACTID"]);
		
		bankTrans.TransDate = StrToDateTime(dr["DATE_"].ToString());
		
		SqlParams = new ArrayList();
		AddParams(SqlParams, "@COMPANYID", Companyid);
		AddParams(SqlParams, "@CPERIODID", Cperiodid);
		AddParams(SqlParams, "@BANKID", bankTrans.BankId);
		AddParams(SqlParams, "@TRANSDATE", bankTrans.TransDate);
			
		// Item numbers run per period and bank: the highest existing ITEMNO plus one, or 1 when
		// there are none.
		dsTemp=GetDataTableForParams("select ISNULL(MAX(ITEMNO), 0) AS ITEMNO from GLBANKAOTRANS where CPERIODID=@CPERIODID and BANKID=@BANKID", SqlParams);
		
		bankTrans.ItemNo = FieldToInt(dsTemp.Rows[0]["ITEMNO"]) + 1;
			
		bankTrans.Root = VRoot;
		bankTrans.RootId = FieldToInt(dr["ROOTID"]);
		bankTrans.RootReceiptNo=dr["DOCODE"].ToString();
		bankTrans.RootReceiptItemNo=1;
		bankTrans.Description = dr["EXPLAIN_"].ToString();
		bankTrans.CurrCode = dr["CURRCODE"].ToString();
		bankTrans.CurrCodeTrans=bankTrans.CurrCode;
		bankTrans.CurrDate=StrToDateTime(dr["CURRDATE"].ToString());
		bankTrans.CurrExc = StrToFloat(dr["CURREXC"].ToString());

		bankTrans.TransType=VTransType;
		bankTrans.Debit = VDebit; 
		bankTrans.Credit = VCredit;

		// Currency amounts copy the local amounts, and the transaction currency equals the
		// document currency.
		bankTrans.CurrDebit=bankTrans.Debit;
		bankTrans.CurrCredit=bankTrans.Credit;
		InsertBankTrans(bankTrans);
	}
	private void InsertBankTrans(BankTrans bankTrans)
	{
		ArrayList SqlParams = new ArrayList();
		{
			// These names must match GLBANKAOTRANS columns, because InsertTable derives each
			// column from the parameter name.
			AddParams(SqlParams, "@COMPANYID", Companyid);
			AddParams(SqlParams, "@CPERIODID", Cperiodid);
			AddParams(SqlParams, "@ROOT", bankTrans.Root);
			AddParams(SqlParams, "@ROOTID", bankTrans.RootId);
			AddParams(SqlParams, "@ROOTRECEIPTNO", bankTrans.RootReceiptNo);
			AddParams(SqlParams, "@ROOTRECEIPTITEMNO", bankTrans.RootReceiptItemNo);
			AddParams(SqlParams, "@DEBIT", bankTrans.Debit);
			AddParams(SqlParams, "@CREDIT", bankTrans.Credit);
			AddParams(SqlParams, "@BANKID", bankTrans.BankId);
			AddParams(SqlParams, "@ACTID", bankTrans.ActId);
			AddParams(SqlParams, "@TRANSDATE", bankTrans.TransDate);
			AddParams(SqlParams, "@ITEMNO", bankTrans.ItemNo);
			AddParams(SqlParams, "@TRANSTYPE", bankTrans.TransType);
			AddParams(SqlParams, "@EXPLAIN", bankTrans.Description);
			AddParams(SqlParams, "@CURRCODE", bankTrans.CurrCode);
			AddParams(SqlParams, "@CURRDATE", bankTrans.CurrDate);
			AddParams(SqlParams, "@CURREXC", bankTrans.CurrExc);
			AddParams(SqlParams, "@CURRCODETRANS", bankTrans.CurrCodeTrans);
			AddParams(SqlParams, "@CURRDEBIT", bankTrans.CurrDebit);
			AddParams(SqlParams, "@CURRCREDIT", bankTrans.CurrCredit);
		}
		InsertTable("GLBANKAOTRANS", SqlParams);
	}
}
