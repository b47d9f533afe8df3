/*
 * Supplies numeric helpers for fractions, division, rounding, discounts, tax and percentages. It
 * also turns a code or name into a row id for the current company, and loads connection and
 * default settings. RoundMoney and ApplyDiscounts both end in RoundNumber, which rounds to two
 * places through Frac and ToInt. Every lookup query, and SetServerPeriodID, filters on Companyid,
 * so GetSystemIni or getsystemini has to set Companyid first.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Globalization;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

public partial class GlbLibSrv
{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public	 double Frac(double  value)
		{
			// The cast to long truncates toward zero, so the fraction keeps the sign: 2.75 gives
			// 0.75 and -2.75 gives -0.75.
			return value-(long)value;
		}

		//&&BÖLME İŞLEMİ//
		[MethodImpl(MethodImplOptions.NoInlining)]
		public	 double Bolme(double  pay,double payda)  
		{
			// A zero divisor returns 0 instead of infinity or NaN, so Bolme(5, 0) is 0.
			if (pay == 0 || payda == 0)
			{
				return 0;
			}
			
			return pay / payda;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	 double Power(double  value1,double value2)  
		{
			return Math.Pow(value1, value2);
		}

		// ***YUVARLA İŞLEMİ***
		[MethodImpl(MethodImplOptions.NoInlining)]
		public	 double RoundTo(double  value, int digit )  
		{
			// Math.Round with no mode rounds midpoints to the even neighbour, so RoundTo(2.5, 0)
			// is 2.
			return Math.Round( value,  digit );
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double RoundMoney(double  value)	
		{
			// This passes the same mode string that RoundNumber compares against, so the
			// two-decimal branch always runs.
			return RoundNumber(value, (string)GetLocalizedString(1776));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double RoundNumber(double  value,	string mode)
		{
			double number = value;
			string text;

			// The value goes to text and back through ParseDouble. If that throws, text becomes
			// "-999", and the last step parses that text back unless the two-place branch has
			// replaced it.
			try { number = ParseDouble(number.ToString()); text = number.ToString(); }
			catch (Exception)
			{
				text = "-999";
			}

			if (mode == (string)GetLocalizedString(1776))
			{
				number *= 100.0;

				// Comparing against 0.49999 rather than 0.5 absorbs float error. For example,
				// 1.005 * 100 is 100.49999999999999, which rounds up to 101, so the result is
				// 1.01.
				if (Frac(number) >= 0.49999)
				{
					number = number - Frac(number) + 1.0;
				}
				else
				{
					number = ToInt(number);
				}

				number = number / 100.0;
				text = number.ToString();
			}

			// Text that contains the current culture's decimal separator returns the number
			// unchanged. Whole values such as "12" are parsed back from text.
			if (text.IndexOf(DecimalSeperator()) > -1)
			{
				return number;
			}

			return ParseDouble(text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	void SetServerPeriodID()
		{
			// Cperiodid and SystemDoviz keep their previous values when their query returns no
			// row.
			dsTemp=	GetDataTable("Select Id from Company where FirmNo= " +Companyid);

			if (KayıtVarmi(dsTemp))
			{
				Cperiodid=FieldToInt(dsTemp.Rows[0]["Id"]);
			}

			dsTemp=	GetDataTable("Select * from CompanyDoviz where FirmNo= " +Companyid);

			if (KayıtVarmi(dsTemp))
			{
				SystemDoviz=dsTemp.Rows[0]["ref_no"].ToString();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	bool GetSystemIni()
		{
			// String settings come through ReadSetting, and the numeric defaults come through
			// XmlDegerAl and StrToInt. The method returns true in every case.
			Configuration.XmlSettingsStore settings = new Configuration.XmlSettingsStore();

			ServerName=(string)ReadSetting(settings,"Ayarlar","ServerName");
			DatabaseName=(string)ReadSetting(settings,"Ayarlar","DatabaseName");
			Sqluser=(string)ReadSetting(settings,"Ayarlar","Sqluser");
			Sqlpass=(string)ReadSetting(settings,"Ayarlar","Sqlpass");
			ApiKey=(string)ReadSetting(settings,"Ayarlar","ApiKey");
			xlspath=(string)ReadSetting(settings,"Ayarlar","XlsPath");
			tema=(string)ReadSetting(settings,"Ayarlar","Tema");
			VCashID=StrToInt(XmlDegerAl("Ayarlar","DefKasaID"));
			VDepotID=StrToInt(XmlDegerAl("Ayarlar","DefDepoID"));
			Companyid=StrToInt(XmlDegerAl("Ayarlar","CompanyId"));
			RECEIPTYPETUBORG=StrToInt(XmlDegerAl("Ayarlar","TBORG"));
			RECEIPTYPEULUDAG=StrToInt(XmlDegerAl("Ayarlar","AKTUTAR"));
			RECEIPTYPENESTLE=StrToInt(XmlDegerAl("Ayarlar","NESTLE"));
			RECEIPTYPETAHSILAT=StrToInt(XmlDegerAl("Ayarlar","CYVADE"));
			RECEIPTYPEIADE=StrToInt(XmlDegerAl("Ayarlar","IADE"));

			// VRoot becomes rootList.SatisSiparis_103 only when the setting named by localized
			// string 2380 equals localized string 2394. Otherwise it is 101.
			if (XmlDegerAl("Ayarlar",(string)GetLocalizedString(2380))==(string)GetLocalizedString(2394))
			{
				VRoot=rootList.SatisSiparis_103;
			}
			else
			{
				VRoot=101;
			}

			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	string DecimalSeperator()	
		{
			return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double RoundDigits(double  value,	int digits)
		{
			// Scaling by 10^digits moves the target place to the units digit.
			double result = value * Power(10.0, digits);

			// Rounding the fraction to five places lets a value such as 234.4999999 count as 0.5
			// and round up, so 2.345 with 2 digits gives 2.35.
			if (RoundTo(Frac(result), 5) < 0.5)
			{
				result -= Frac(result);
			}
			else
			{
				result = result - Frac(result) + 1.0;
			}

			result /= Power(10.0, digits);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double ApplyDiscounts(double  value,	double[] rates)	
		{
			// The discounts cascade, and each rate applies to what is left after the earlier ones.
			// For 100 with rates {10, 5}, total is 10 and then 10 + 90 * 5 / 100 = 14.5. The
			// result is the discount amount, not the net price, and empty rates give 0.
			double total=0;

			for (int index=0; index < rates.Length; index++ )
			{
				total	+=(value	-total	)*rates[index	]/100.0;
			}

			total	=RoundMoney(total	);
			return total	;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	bool AreEqual(double  first,	double second)	
		{
			bool result	=false;

			try
			{
				// The tolerance is relative, 1e-7. When both values are 0, the equality check
				// returns true. When only second is 0, the ratio term is 1, so the result is
				// false.
				if (second == 0)
				{
					result = first == second || Math.Abs(1 - second / first) <= 0.0000001;
				}
				else
				{
					result = first == second || Math.Abs(1 - first / second) <= 0.0000001;
				}
			}
			catch (Exception)
			{
				result = false;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double ExcludeTax(double  value,	double  rate)	
		{
			double result;

			if (rate	>0 )
			{
				// This strips an included tax. For example, 118 at rate 18 gives 118 / 1.18 = 100.
				result	=value/((100.0+ rate	)/100.0);
			}
			else
			{
				result	=value;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double PercentOf(double  value,	double  rate	)	
		{
			double result	= 0;

			// A value or rate that is zero or negative yields 0, so PercentOf(-50, 10) is 0.
			if (value > 0 && rate	> 0)
			{
				result	=value* rate	/100.0;
			}
			else
			{
				result	=0;
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal	double PercentOfValue(object	value, double  rate)	
		{
			// A null value throws at ToString before StrToFloat runs.
			return PercentOf(StrToFloat(value.ToString()),rate);
		}

		private	static string EscapeSqlText(string value)
		{
			// Doubling single quotes lets the text sit inside a quoted SQL literal, so a'b becomes
			// a''b. Null passes through unchanged.
			return value == null ? null : value.Replace("'", "''");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	int GetActId(string VActNo)
		{
			// The lookups return the first matching row's ID, or 0 when nothing matches. The table
			// is disposed in finally even if the read throws.
			DataTable dsTemp=GetDataTable("Select * from Account where (FirmNo = " +Companyid+") and (Code ='" + EscapeSqlText(VActNo)+"')");
			int id =0		;
						
			try
			{
				if (KayıtVarmi(dsTemp))
				{
					id=FieldToInt(dsTemp.Rows[0]["ID"].ToString());
				}
			}
			finally
			{
				if(dsTemp!=null){dsTemp.Dispose();}
			}
			return id;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	int GetBankId(string VBankName)
		{
			DataTable dsTemp=GetDataTable("Select * from Bank where (FirmNo = " +Companyid+") and (Name ='" + EscapeSqlText(VBankName)+"')");
			int id =0		;
						
			try
			{
				if (KayıtVarmi(dsTemp))
				{
					id=FieldToInt(dsTemp.Rows[0]["ID"].ToString());
				}
			}
			finally
			{
				if(dsTemp!=null){dsTemp.Dispose();}
			}
			return id;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	 string GetEmployeeNO(string VEmployeName)
		{
			// This returns the ID as a string, or "" when no employee matches.
			DataTable dsTemp=GetDataTable("Select * from Personel where  (FirmNo = " +Companyid+") and ( Ad_Soyad='" + EscapeSqlText(VEmployeName)+"')");
			string employeeNo="";
						
			try
			{
				if (KayıtVarmi(dsTemp))
				{
					employeeNo=dsTemp.Rows[0]["ID"].ToString();
				}
			}
			finally
			{
				if(dsTemp!=null){dsTemp.Dispose();}
			}
			return employeeNo;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	int GetStockId(string VStokNo)
		{
			DataTable dsTemp=GetDataTable("Select * from Stock where (FirmNo = " +Companyid+ ") and (Code='" + EscapeSqlText(VStokNo) +"')");
			int id =0			;
						
			try
			{
				if (KayıtVarmi(dsTemp))
				{
					id=FieldToInt(dsTemp.Rows[0]["ID"].ToString());
				}
			}
			finally
			{
				if(dsTemp!=null){dsTemp.Dispose();}
			}
			return id;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private	string GetCompanyParam(string refNo)
		{
			// This looks up Stock by ref_no and returns its kod column, or "" when nothing
			// matches.
			DataTable dsTempCust=GetDataTable("Select * from Stock where (FirmNo = " +Companyid+") and (ref_no='" + EscapeSqlText(refNo)+"')");
			if (KayıtVarmi(dsTempCust	))
			{
				return dsTempCust.Rows[0]["kod"].ToString();
			}
			return "";
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	 int GetUnitId(int StockID)
		{
			// This returns the stock's WhichUnitOut value, or 0 when the ID has no row for this
			// company.
			DataTable dsTemp=GetDataTable("Select WhichUnitOut from Stock where (ID="+StockID.ToString()+") and (FirmNo = " + Companyid+")");
      
			if (dsTemp.Rows.Count>0)
			{
				return FieldToInt(dsTemp.Rows[0][0]);
			}
			else
			{
				return 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public	bool getsystemini()
		{
			// Six lines are read in a fixed order: server, database, user, password, company id
			// and period id. The file's layout must match that order.
			iniReader=new StreamReader(ProgramPath + (string)GetLocalizedString(3356));

			ServerName = iniReader.ReadLine();
			DatabaseName=iniReader.ReadLine();
			Sqluser = iniReader.ReadLine();
			Sqlpass=iniReader.ReadLine();
			Companyid=StrToInt(iniReader.ReadLine());
			Cperiodid=StrToInt(iniReader.ReadLine());

			return true;
		}
}
