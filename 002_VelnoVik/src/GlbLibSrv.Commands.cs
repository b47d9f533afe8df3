/*
 * Wraps a shared SQL Server connection (dbGlobal) and its optional transaction state for the rest
 * of the class. Parameters are gathered into an ArrayList by AddParams or AddParameterValue,
 * CreateCommand turns the SQL text and that list into a command bound to dbGlobal and the active
 * transaction, and RunCommand executes it. BeginTransaction only works while the connection is
 * already open, and commands built after it join the transaction until it is committed or rolled
 * back. Key/value settings are also read from and written to an XML file under ProgramPath.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;

public partial class GlbLibSrv
{
    /// <summary>
    /// The builder derives the update, insert and delete commands from the select text, so the
    /// select should read from a single table that has a primary key.
    /// </summary>
    public System.Data.SqlClient.SqlDataAdapter CreateDataAdaptor(SqlDataAdapter daSource, string Selsql)
    {
        SqlCommand myCommand;
        SqlCommandBuilder bldr;

        myCommand = CreateCommand(Selsql, null);
        daSource.SelectCommand = myCommand;
        bldr = new SqlCommandBuilder(daSource);

        daSource.UpdateCommand = bldr.GetUpdateCommand();
        daSource.InsertCommand = bldr.GetInsertCommand();
        daSource.DeleteCommand = bldr.GetDeleteCommand();
        return daSource;
    }

    /// <summary>
    /// Each Turkish-specific letter is replaced by its nearest ASCII letter, for example "Şişli"
    /// becomes "Sisli", and all other characters are left as they are.
    /// </summary>
    public string TurkceToEng(string SendText)
    {
        SendText = SendText.Replace("ı", "i");
        SendText = SendText.Replace("ü", "u");
        SendText = SendText.Replace("ğ", "g");
        SendText = SendText.Replace("ö", "o");
        SendText = SendText.Replace("ş", "s");
        SendText = SendText.Replace("ç", "c");
        SendText = SendText.Replace("İ", "I");
        SendText = SendText.Replace("Ö", "O");
        SendText = SendText.Replace("Ç", "C");
        SendText = SendText.Replace("Ü", "U");
        SendText = SendText.Replace("Ş", "S");
        SendText = SendText.Replace("Ğ", "G");

        return SendText;
    }

    /// <summary>
    /// Returns false without touching dset when Connectdb fails. The finally block closes the
    /// connection even when Fill throws, and the exception still reaches the caller.
    /// </summary>
    public bool BuildDataSet(string SQL, string tblname, DataSet dset)
    {
        if ((Connectdb() == false))
        {
            return false;
        }

        using (SqlDataAdapter da = new SqlDataAdapter(SQL, dbGlobal))
        {
            try
            {
                da.Fill(dset, tblname);
            }
            finally
            {
                DisconnectDB(dbGlobal);
            }
        }
        return true;
    }

    public void AddParams(ArrayList SqlParams, string ParameterName, object Value)
    {
        SqlParameter myParam;

        myParam = new SqlParameter();

        if ((ParameterName.Substring(0, 1) == "@"))
        {
            myParam.ParameterName = ParameterName;
        }
        else
        {
            myParam.ParameterName = "@" + ParameterName;
        }

        myParam.Value = Value;
        SqlParams.Add(myParam);
    }

    /// <summary>
    /// Defaults to VarChar with a size of 50.
    /// </summary>
    public void AddParameterValue(string ParameterName, object Value, ArrayList SqlParams)
    {
        AddParameterValue(ParameterName, Value, SqlDbType.VarChar, 50, SqlParams);
    }

    public void AddParameterValue(string ParameterName, object Value, int size, ArrayList SqlParams)
    {
        AddParameterValue(ParameterName, Value, SqlDbType.VarChar, size, SqlParams);
    }

    /// <summary>
    /// dbType only decides whether Size is set and is not assigned to the parameter, so the SQL
    /// type is inferred from Value.
    /// </summary>
    public void AddParameterValue(string ParameterName, object Value, SqlDbType dbType, int size, ArrayList SqlParams)
    {
        SqlParameter myParam;

        myParam = new SqlParameter();

        if ((ParameterName.Substring(0, 1) == "@"))
        {
            myParam.ParameterName = ParameterName;
        }
        else
        {
            myParam.ParameterName = "@" + ParameterName;
        }

        myParam.Value = Value;

        if ((dbType == SqlDbType.VarChar))
        {
            myParam.Size = size;
        }

        SqlParams.Add(myParam);
    }

    /// <summary>
    /// When the connection is closed nothing happens and inTransaction stays false, so later
    /// commands run outside any transaction.
    /// </summary>
    public void BeginTransaction()
    {
        if ((IsConnectionOpen()))
        {
            activeTransaction = dbGlobal.BeginTransaction();
            inTransaction = true;
        }
    }

    public void CommitTransaction()
    {
        // The flag is cleared before Commit, so it is already false if Commit throws.
        if ((inTransaction))
        {
            inTransaction = false;
            activeTransaction.Commit();
        }
    }

    public void RollBackTransaction()
    {
        if ((inTransaction))
        {
            inTransaction = false;
            activeTransaction.Rollback();
        }
    }

    public SqlCommand CreateCommand(string sqlString, ArrayList SqlParams)
    {
        return BuildCommand(sqlString, CommandType.Text, SqlParams);
    }

    /// <summary>
    /// Opens the connection when it is closed. CommandTimeout is in seconds, so each command may
    /// run for up to 500 seconds.
    /// </summary>
    private SqlCommand BuildCommand(string sqlString, CommandType cmdType, ArrayList SqlParams)
    {
        SqlCommand myCommand;

        if ((IsConnectionOpen() == false))
        {
            Connectdb();
        }

        myCommand = new SqlCommand();
        myCommand.Connection = dbGlobal;

        // Commands built while a transaction is active are enlisted in it, as SqlClient requires
        // on a connection with a pending transaction.
        if ((inTransaction))
        {
            myCommand.Transaction = activeTransaction;
        }

        myCommand.CommandType = cmdType;
        myCommand.CommandTimeout = 500;
        myCommand.CommandText = sqlString;

        if ((SqlParams != null))
        {
            foreach (SqlParameter p in SqlParams)
            {
                myCommand.Parameters.Add(p);
            }
        }

        return myCommand;
    }

    public string RunCommand(string sqlString, ArrayList SqlParams)
    {
        // Creating the command first gives the catch blocks an object to inspect even when
        // CreateCommand throws.
        SqlCommand myCommand = new SqlCommand();
        myCommand.Parameters.Clear();

        try
        {
            myCommand = CreateCommand(sqlString, SqlParams);
            myCommand.ExecuteNonQuery();
            myCommand.Parameters.Clear();
            // The string "OK" is the only value returned; every failure ends in an exception
            // instead.
            return "OK";
        }
        catch (SqlException sEX)
        {
            WriteLog("[RunCommand Exception] " + sEX.Message + " Query > " + sqlString);

            // The transaction is rolled back only when this command was enlisted in it. The
            // rethrown Exception carries just the message, so the SqlException type and its error
            // details are dropped.
            if ((myCommand.Transaction != null))
            {
                RollBackTransaction();
            }

            throw new Exception(sEX.Message);
        }
        catch (Exception myEx)
        {
            if ((myCommand.Transaction != null))
            {
                RollBackTransaction();
            }

            WriteLog("[RunCommand Exception] " + myEx.Message + " Query > " + sqlString);
            throw new Exception(myEx.Message);
        }
    }

    /// <summary>
    /// Reads the first table of ProgramPath\xmlfile and filters it on the Key column. Exactly one
    /// matching row yields its Value; no file, no match or several matches all give "".
    /// </summary>
    public string XmlDegerAl(string xmlfile, string Key)
    {
        string Deger;
        DataSet dset;
        DataRow[] rows;
        if ((File.Exists(ProgramPath + @"\" + xmlfile)))
        {
            dset = new DataSet();
            using (Stream s = File.OpenRead(ProgramPath + @"\" + xmlfile)) dset.ReadXml(s);
            rows = dset.Tables[0].Select("Key='" + Key + "'");

            if ((rows.Length == 1))
            {
                Deger = (rows[0])["Value"].ToString();
            }
            else
            {
                Deger = "";
            }
        }
        else
        {
            Deger = "";
        }

        return Deger;
    }

    /// <summary>
    /// Updates the single matching row or appends a new one. When the file is missing, a table with
    /// key and Value columns is created instead, and the whole DataSet is written back over the
    /// file.
    /// </summary>
    public void XmlDegerYaz(string xmlFile, string Key, string Value)
    {
        DataSet dset;
        DataRow[] rows;
        DataRow row;

        dset = new DataSet();

        if ((File.Exists(ProgramPath + @"\" + xmlFile)))
        {
            using (Stream s = File.OpenRead(ProgramPath + @"\" + xmlFile)) dset.ReadXml(s);
            rows = dset.Tables[0].Select("Key='" + Key + "'");

            if ((rows.Length == 1))
            {
                rows[0]["Value"] = Value;
            }
            else
            {
                row = dset.Tables[0].NewRow();
                // Column lookup by name is case-insensitive when only one column matches, so "key"
                // here and "Key" in the filter refer to the same column.
                row["key"] = Key;
                row["Value"] = Value;
                dset.Tables[0].Rows.Add(row);
            }
        }
        else
        {
            dset.Tables.Add();
            dset.Tables[0].Columns.Add("key", typeof(string));
            dset.Tables[0].Columns.Add("Value", typeof(string));
            row = dset.Tables[0].NewRow();
            row["key"] = Key;
            row["Value"] = Value;
            dset.Tables[0].Rows.Add(row);
        }

        dset.WriteXml((ProgramPath + @"\" + xmlFile));
    }

}
