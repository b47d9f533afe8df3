/*
 * Reads connection and company settings from a text file into shared fields, then uses them to
 * build company-scoped SQL, post workstation messages and check shifts. It also turns loosely
 * typed field values into double, int, DateTime and TimeSpan. getsystemini has to run first,
 * because the Companyid it sets is put into the queries of CompanyWhere, GetVardiya, DcasMesajEkle
 * and GetVardiyaDogrumu. Most methods catch failures and return a default (0, "", -999,
 * DateTime.MinValue or a fixed placeholder date). DcasMesajEkle instead logs the error and throws
 * a new exception.
 */
using System; using System.Data; using System.Data.SqlClient; using System.Collections; using System.IO; public partial class GlbLibSrv {
	public bool getsystemini() {
		// The file must hold six lines in this order: server, database, user, password, company id
		// and period id. This method catches nothing, so a missing file or a short read reaches
		// the caller.
		readIniFile = new StreamReader((string)ConcatStrings(ProgramPath, LookupString(3704)));
		ServerName = (string)ReadLine(readIniFile);
		DatabaseName = (string)ReadLine(readIniFile);
		Sqluser = (string)ReadLine(readIniFile);
		Sqlpass = (string)ReadLine(readIniFile);
		Companyid = StrToInt((string)ReadLine(readIniFile));
		Cperiodid = StrToInt((string)ReadLine(readIniFile));
		return true;
	}
	// Methods
	public string GetTusName(int KeyValue) {
		string result = "";
		// Codes with no branch, such as 65, fall through every test and return the empty string.
		if ((KeyValue == 112))//F1
			result = LookupString(3728);
		else if ((KeyValue == 113))//F2
			result = LookupString(3742);
		else if ((KeyValue == 114))//F3
			result = LookupString(3756);
		else if ((KeyValue == 115))//F4
			result = LookupString(3770);
		else if ((KeyValue == 116))//F5
			result = LookupString(3784);
		else if ((KeyValue == 117))//F6
			result = LookupString(3798);
		else if ((KeyValue == 118))//F7
			result = LookupString(3812);
		else if ((KeyValue == 119))//F8
			result = LookupString(3826);
		else if ((KeyValue == 120))//F9
			result = LookupString(3840);
		else if ((KeyValue == 13)) {
			result = LookupString(3854);
		}
		else if ((KeyValue == 27)) {
			result = LookupString(3874);
		}
		else if ((KeyValue == 37))//leftarrow
			result = LookupString(3890);
		else if ((KeyValue == 38))//uparrow
			result = LookupString(3908);
		else if ((KeyValue == 39))//rightarrow
			result = LookupString(3922);
		else if ((KeyValue == 40))//downarrow
			result = LookupString(3942);
		return result;
	}


	public Double FieldToFloat(Object dt) {
		double result = 0;
		try
		{
			// A null dt throws on ToString and the catch turns it into 0. Empty text and
			// unparsable text also give 0, while "3.5" gives 3.5.
			if ((dt.ToString() == "")) { result=0; return result; }
			result = ParseDouble(dt.ToString());
		}
		catch
		{
			result = 0;
		}
		return result;
	}
	public DateTime FieldToDateTime(Object dt) {
		DateTime dtt = DateTime.Now;
		try
		{
			// Empty or unparsable input gives the same fixed placeholder date that TarihBos
			// returns, so callers can compare against it.
			if ((dt.ToString() == "")) { dtt=ParseDateTime(LookupString(3960));return dtt;}
			dtt = ParseDateTime(dt.ToString());
		}
		catch
		{
			dtt = ParseDateTime(LookupString(3960));
		}
		return dtt;
	}
	public DateTime TarihBos() {
		return ParseDateTime(LookupString(3960));
	}
	public int FieldToInt(Object dt) {
		int result = 0;

		try
		{
			// The value goes through FieldToFloat first, so null and empty become 0. The double is
			// then formatted with LookupString(3984) and parsed as an int, and any failure gives
			// 0.
			result = ParseInt((FieldToFloat(dt)).ToString(LookupString(3984)));
		}
		catch
		{
			result = 0;
		}
		return result;
	}
	public string CompanyWhere() {
		return (string)ConcatStrings(LookupString(3994), Companyid.ToString());
	}

	public string GetVardiya(int vardiyaref) {
		try
		{
			// Any exception, including one from reading row 0 of an empty result, is swallowed and
			// the method returns "".
			string Sql = (string)ConcatFourStrings(LookupString(4024), Companyid.ToString(), LookupString(4152), vardiyaref.ToString());
			return GetRowValue(GetRowAt(GetRows(GetDataTable(Sql)), 0), LookupString(4196)).ToString();
		}
		catch { }
		return "";
	}


	public bool DcasMesajEkle(int PworkstationId, string Mesaj, bool PidRefresh, int pid) {
		try
		{
			// If the workstation has no row for the company, the method returns false and inserts
			// nothing.
			DataTable dt = GetDataTable((string)ConcatFourStrings(LookupString(4210), Companyid.ToString(), LookupString(4310), PworkstationId.ToString()));
			System.Collections.ArrayList alParams = new System.Collections.ArrayList();

			if (GetCount(GetRows(dt)) > 0)
			{
				// The same id keys both inserts, which links the second row to the first.
				int id = GetTableMaxValue(LookupString(4358), LookupString(4382), "");
				ClearList(alParams);
				AddParams(alParams, LookupString(2230), Companyid);
				AddParams(alParams, LookupString(4382), id);
				AddParams(alParams, LookupString(4404), Mesaj);
				AddParams(alParams, LookupString(4422), 0);
				AddParams(alParams, LookupString(4448), 2);
				AddParams(alParams, LookupString(4464), GetCurrentTime());
				InsertTable(LookupString(4488), alParams);

				// The list is cleared so that parameters from the first insert don't carry into
				// the second one.
				ClearList(alParams);
				AddParams(alParams, LookupString(2230), Companyid);
				AddParams(alParams, LookupString(4382), id);
				// This value is copied from the workstation row found above.
				AddParams(alParams, LookupString(4506), StrToInt(GetRowValue(GetRowAt(GetRows(dt), 0), LookupString(4506)).ToString()));
				AddParams(alParams, LookupString(4448), 2);
				AddParams(alParams, LookupString(4526), 0);
				AddParams(alParams, LookupString(4542), pid);
				AddParams(alParams, LookupString(4552), PidRefresh);
				AddParams(alParams, LookupString(4464), GetCurrentTime());
				InsertTable(LookupString(4576), alParams);
				return true;
			}
			return false;
		}
		catch (Exception e)
		{
			WriteLog((string)ConcatStrings(LookupString(4600), GetExceptionMessage(e)));
			// Only the message is passed on, so the original exception type and stack are not
			// kept.
			throw new Exception((string)GetExceptionMessage(e));
		}

	}


	public TimeSpan StrToTimeSpan(string value) {
		try
		{
			// StrToDateTime catches its own errors, so unparsable text becomes DateTime.MinValue
			// and gives a TimeOfDay of 00:00:00.
			DateTime dtt = StrToDateTime(value);
			return dtt.TimeOfDay;
		}
		catch (Exception)
		{
			return ParseTimeSpan(LookupString(4646), LookupString(4666), GetInvariantCulture());
		}
	}
	public string TimeKontrol(string Saat) {
		string sResult = "";

		try
		{
			// A value other than the sentinel is returned unchanged if it parses. The sentinel
			// maps to LookupString(4710), and a parse failure maps to LookupString(4646).
			if (Saat != LookupString(4690))
			{
				ParseDateTime(Saat);
				sResult = Saat;
			}
			else {
				sResult = LookupString(4710);
			}
		}
		catch
		{
			sResult = LookupString(4646);
		}
		return sResult;
	}
	public string TimeKontrol2(string Saat) {
		string sResult = "";
		try
		{
			// The comparison uses LookupString(4646), the same value returned on failure. So a
			// failed result that is fed back in maps to LookupString(4710).
			if (Saat != LookupString(4646))
			{
				ParseDateTime(Saat);
				sResult = Saat;
			}
			else {
				sResult = LookupString(4710);
			}
		}
		catch
		{
			sResult = LookupString(4646);
		}
		return sResult;
	}
	public DateTime StrToDateTime(string Tarih) {
		try
		{
			// The text substitution runs before parsing, and any failure gives DateTime.MinValue.
			Tarih = (string)ReplaceText(Tarih, LookupString(4730), LookupString(4736));
			return ParseDateTime(Tarih);
		}
		catch
		{
			return DateTime.MinValue;
		}
	}

	public int GetPSTOPCAUSEID(string PSTOPCAUSENO) {
		try
		{
			// Doubling quotes keeps the value inside the SQL literal, so "O'N" becomes "O''N".
			// Null is treated as "".
			string safeNo = (PSTOPCAUSENO ?? "").Replace("'", "''");
			// The result is kept in the shared pstopCauseTable field.
			pstopCauseTable = GetDataTable((string)ConcatThreeStrings(LookupString(4742), safeNo, LookupString(68)));

			if (GetCount(GetRows(pstopCauseTable)) > 0) {
				return StrToInt(GetRowValue(GetRowAt(GetRows(pstopCauseTable), 0), LookupString(4862)).ToString());
			}
			// -999 means no match. It is also returned after a SQL error or any other error is
			// logged.
			return -999;
		}
		catch (SqlException e)
		{
			WriteLog((string)ConcatStrings(LookupString(4890), GetExceptionMessage(e)));
		}
		catch (Exception e)
		{
			WriteLog((string)ConcatStrings(LookupString(4934), GetExceptionMessage(e)));
		}
		return -999;
	}
	public bool GetVardiyaDogrumu(string vardiya, string PLineId) {
		try
		{
			string VardiyaSql = (string)ConcatThreeStrings(LookupString(4968), Companyid.ToString(), LookupString(5140));
			bool vardiyaUygun = false;
			shiftTable = GetDataTable(VardiyaSql);
			for (int i = 0; i < GetCount(GetRows(shiftTable)); i++)
			{
				// When a row has already matched, the remaining rows are skipped.
				if (vardiyaUygun) { continue; }
				object row = GetRowAt(GetRows(shiftTable), i);
				DateTime DateBas = ParseDateTime(GetRowValue(row, LookupString(5174)).ToString());
				TimeSpan tsbas = DateBas.TimeOfDay;
				DateTime DateBit = ParseDateTime(GetRowValue(row, LookupString(5196)).ToString());
				// A shift such as 08:00–16:00 matches when the current time of day lies within it,
				// bounds included. If start equals end, the else branch runs.
				if (tsbas < DateBit.TimeOfDay)
				{
					if (GetDateTime().TimeOfDay >= tsbas && GetDateTime().TimeOfDay <= DateBit.TimeOfDay)
						vardiyaUygun = (GetRowValue(row, LookupString(4196)).ToString() == vardiya);
				}
				else
				{
					DateTime simdi = GetDateTime();
					// For an overnight shift such as 22:00–06:00, the current time is set on a
					// fixed date. It is then checked first against start up to the
					// LookupString(5246) limit, and then against the span from that date to the
					// end. These checks compare full DateTime values, so the stored date parts of
					// the start and end fields take part.
					bool basUygun = ParseDateTime(ConcatStrings(LookupString(5220), simdi.TimeOfDay.ToString())) >= ParseDateTime(GetRowValue(row, LookupString(5174)).ToString());
					simdi = GetDateTime();
					if (basUygun & ParseDateTime(ConcatStrings(LookupString(5220), simdi.TimeOfDay.ToString())) <= ParseDateTime(LookupString(5246)))
					{
						vardiyaUygun = (GetRowValue(row, LookupString(4196)).ToString() == vardiya);
					}
					else
					{
						simdi = GetDateTime();
						basUygun = ParseDateTime(ConcatStrings(LookupString(5220), simdi.TimeOfDay.ToString())) >= ParseDateTime(LookupString(5220));
						simdi = GetDateTime();
						if (basUygun & ParseDateTime(ConcatStrings(LookupString(5220), simdi.TimeOfDay.ToString())) <= ParseDateTime(GetRowValue(row, LookupString(5196)).ToString()))
							vardiyaUygun = (GetRowValue(row, LookupString(4196)).ToString() == vardiya);
					}
				}
			}
			// The result is false when there are no rows, when no shift covers now, or when the
			// covering shift's name differs.
			return vardiyaUygun;
		}
		catch
		{
			// Any failure, such as an unparsable time field, accepts the shift.
			return true;
		}
	}
}
