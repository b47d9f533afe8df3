public partial class GlbLibSrv
{

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string TurkceToEng(string SendText)
    {
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 105, 204, 135 }), System.Text.Encoding.UTF8.GetString(new byte[] { 105 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 73 }), System.Text.Encoding.UTF8.GetString(new byte[] { 105 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 196, 158 }), System.Text.Encoding.UTF8.GetString(new byte[] { 71 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 196, 159 }), System.Text.Encoding.UTF8.GetString(new byte[] { 103 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 195, 167 }), System.Text.Encoding.UTF8.GetString(new byte[] { 99 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 195, 135 }), System.Text.Encoding.UTF8.GetString(new byte[] { 67 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 195, 182 }), System.Text.Encoding.UTF8.GetString(new byte[] { 111 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 195, 150 }), System.Text.Encoding.UTF8.GetString(new byte[] { 79 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 195, 188 }), System.Text.Encoding.UTF8.GetString(new byte[] { 117 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 195, 156 }), System.Text.Encoding.UTF8.GetString(new byte[] { 85 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 197, 159 }), System.Text.Encoding.UTF8.GetString(new byte[] { 115 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 197, 158 }), System.Text.Encoding.UTF8.GetString(new byte[] { 83 }));
        SendText = SendText.Replace(System.Text.Encoding.UTF8.GetString(new byte[] { 196, 177 }), System.Text.Encoding.UTF8.GetString(new byte[] { 105 }));
        return SendText;
    }

    /// <summary>
    /// Fills dset with one table named tblname from the query, using the shared dbGlobal
    /// connection. It returns false without querying only when Connectdb reports failure. The
    /// finally block closes dbGlobal even when Fill throws, and the exception then reaches the
    /// caller instead of a false result.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public bool BuildDataSet(string SQL, string tblname, System.Data.DataSet dset)
    {

        if (Connectdb() == true)
        {
            using (System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(SQL, dbGlobal))
            {
                try
                {
                    da.Fill(dset, tblname);
                }
                finally
                {
                    dbGlobal.Close();
                }
            }

        }
        else
            return false;
        return true;
        
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddParams(System.Collections.ArrayList SqlParams, string ParameterName, object Value)
    {
        System.Data.SqlClient.SqlParameter param;
        param = new System.Data.SqlClient.SqlParameter();
        if (!ParameterName.Contains("@"))
            param.ParameterName = "@" + ParameterName;
        else
            param.ParameterName = ParameterName;
        param.Value = Value;
        SqlParams.Add(param);

    }

    /// <summary>
    /// Shorthand for a VarChar parameter of size 50.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddParameterValue(string ParameterName, object Value, System.Collections.ArrayList SqlParams)
    {
        AddParameterValue(ParameterName, Value, System.Data.SqlDbType.VarChar, 50, SqlParams);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddParameterValue(string ParameterName, object Value, int size, System.Collections.ArrayList SqlParams)
    {
        AddParameterValue(ParameterName, Value, System.Data.SqlDbType.VarChar, size, SqlParams);

    }


    /// <summary>
    /// Unlike AddParams, the name is used exactly as passed, with no '@' added. Adding the object
    /// to the list before setting its fields still works, because the list holds the same instance.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void AddParameterValue(string ParameterName, object Value, System.Data.SqlDbType dbType, int size, System.Collections.ArrayList SqlParams)
    {
        System.Data.SqlClient.SqlParameter param;
        param = new System.Data.SqlClient.SqlParameter();
        param.ParameterName = ParameterName;

        SqlParams.Add(param);
        param.SqlDbType = dbType;
        param.Size = size;
        param.Value = Value;
    }



    /// <summary>
    /// Starts a transaction only on an already open connection; otherwise nothing happens and
    /// inTransaction keeps its value. While the flag is set, BuildCommand enlists each command in
    /// activeTransaction.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void BeginTransaction()
    {
        if (IsConnectionOpen() == true)
        {
            activeTransaction = dbGlobal.BeginTransaction();
            inTransaction = true;
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void CommitTransaction()
    {
        // The flag is cleared before Commit, so if Commit throws, later commands are no longer
        // enlisted and RunCommand will not try a rollback.
        if (inTransaction == true)
        {
            inTransaction = false;
            activeTransaction.Commit();
        }

    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void RollBackTransaction()
    {

        // Like CommitTransaction, clears the flag first, so it runs at most once per
        // BeginTransaction even when RunCommand's error handlers call it.
        if (inTransaction == true)
        {
            inTransaction = false;
            activeTransaction.Rollback();
        }
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public System.Data.SqlClient.SqlCommand CreateCommand(string sqlString, System.Collections.ArrayList SqlParams)
    {
        return BuildCommand(sqlString, System.Data.CommandType.Text, SqlParams);
     }

    /// <summary>
    /// Opens the connection through Connectdb when needed, without checking whether that succeeded.
    /// CommandTimeout is in seconds, so a statement may run for up to 500 seconds.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private System.Data.SqlClient.SqlCommand BuildCommand(string sqlString, System.Data.CommandType commandType, System.Collections.ArrayList SqlParams)
    {
        System.Data.SqlClient.SqlCommand command = null;

        System.Collections.IEnumerator en;

        if (IsConnectionOpen() == false)
            Connectdb();

        if (command == null)
            command = new System.Data.SqlClient.SqlCommand();


        command.CommandText = sqlString;




        command.CommandType = commandType;
        
        command.Connection = dbGlobal;
        command.CommandTimeout = 500;

        // SqlClient refuses to run a command on a connection with a pending transaction unless the
        // command carries that transaction, so the flag decides enlistment here.
        if (inTransaction == true)
            command.Transaction = activeTransaction;

        command.Parameters.Clear();

        
        // Parameters are attached only when the SQL text contains '@' and a list is given. Each
        // item is cast to SqlParameter, so any other object in the list throws
        // InvalidCastException.
        if (sqlString.Contains("@") && SqlParams != null)
        {
            en = SqlParams.GetEnumerator();
            while (en.MoveNext())
            {
                System.Data.SqlClient.SqlParameter param;
                param = (System.Data.SqlClient.SqlParameter)en.Current;
                command.Parameters.Add(param);
            }
        }




        return command;
    }

    /// <summary>
    /// Returns "allok" on success. Any failure is logged with the SQL text, rolls back an open
    /// transaction, and is rethrown as a plain Exception that keeps only the message.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string RunCommand(string sqlString, System.Collections.ArrayList SqlParams)
    {
        System.Data.SqlClient.SqlCommand command = null;

        command = new System.Data.SqlClient.SqlCommand();

        command.Parameters.Clear();

        try
        {
            command = CreateCommand(sqlString, SqlParams);

            command.ExecuteNonQuery();
            // A SqlParameter can belong to only one command's collection at a time, so clearing
            // here lets the caller reuse the same list. On failure this step is skipped, and the
            // parameters stay attached.
            command.Parameters.Clear();


            return "allok";
        }
        catch (System.Data.SqlClient.SqlException se)
        {
            WriteLog("Err: " + se.Message + " Sql: " + sqlString);

            if (inTransaction == true)
                RollBackTransaction();

            throw new System.Exception(se.Message);
        }
        catch (System.Exception ex)
        {
            if (inTransaction == true)
                RollBackTransaction();

            WriteLog("Err: " + ex.Message + " Sql: " + sqlString);

            throw new System.Exception(ex.Message);
        }


    }

    /// <summary>
    /// Looks up Key in the UP column of table "tbl" in the XML file under ProgramPath and returns
    /// its FROM value. With no file, an empty table is built, so the result is empty.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string XmlDegerAl(string xmlfile, string Key)
    {
        string Value;
        System.Data.DataSet ds;
        System.Data.DataRow[] ROW;
        if (System.IO.File.Exists(ProgramPath + @"\" + xmlfile))
        {
            ds = new System.Data.DataSet();
            using (System.IO.Stream s = System.IO.File.OpenRead(ProgramPath + @"\" + xmlfile)) ds.ReadXml(s);
            ROW = ds.Tables["tbl"].Select("UP = '" + Key + "'");

        }
        else
        {
            ds = new System.Data.DataSet();
            ds.Tables.Add("tbl");
            ds.Tables[0].Columns.Add("UP", typeof(System.String));

            ds.Tables[0].Columns.Add("FROM", typeof(System.String));
            ROW = ds.Tables["tbl"].Select("UP = '" + Key + "'");


        }
        // Exactly one match is required: with zero or several rows for the key, the result is the
        // empty string. For example, a row UP=A, FROM=x gives "x" for key "A".
        if (ROW.Length == 1)
            Value = ROW[0]["FROM"].ToString();
        else
            Value = string.Empty;



        return Value;


    }


    /// <summary>
    /// Loads the same XML key/value store as XmlDegerAl, or starts an empty "tbl" table if the file
    /// is missing. It then updates or adds the key and rewrites the whole file.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void XmlDegerYaz(string xmlFile, string Key, string Value)
    {

        System.Data.DataSet ds;
        System.Data.DataRow[] ROW;
        System.Data.DataRow row;
        if (System.IO.File.Exists(ProgramPath + @"\" + xmlFile))
        {
            ds = new System.Data.DataSet();
            using (System.IO.Stream s = System.IO.File.OpenRead(ProgramPath + @"\" + xmlFile)) ds.ReadXml(s);

        }
        else
        {
            ds = new System.Data.DataSet();
            ds.Tables.Add("tbl");
            ds.Tables[0].Columns.Add("UP", typeof(System.String));
            ds.Tables[0].Columns.Add("FROM", typeof(System.String));

        }
        ROW = ds.Tables[0].Select("UP = '" + Key + "'");
        // Only a single existing match is overwritten. With no match, or with several, a new row
        // is appended, so duplicates stay in the file.
        if (ROW.Length == 1)
        {
            ROW[0]["FROM"] = Value;

        }
        else
        {
            row = ds.Tables["tbl"].NewRow();
            row["UP"] = Key;
            row["FROM"] = Value;
            ds.Tables["tbl"].Rows.Add(row);

        }

        // WriteXml writes the whole DataSet back, so a missing file is created here.
        ds.WriteXml(ProgramPath + @"\" + xmlFile);

    }

    /// <summary>
    /// Builds an UPDATE statement whose SET list comes from the parameter names and whose WHERE
    /// text is VWhere appended unchanged, then runs it through RunCommand.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public string UpdateTable(string tblname, System.Collections.ArrayList SqlParams, string VWhere)
    {


        try
        {
            string sql = "";
            string myparam = "";
            string my;
            for (int i = 0; i < SqlParams.Count; i++)
            {
                myparam = ((System.Data.SqlClient.SqlParameter)SqlParams[i]).ParameterName;
                // A name like "B] = @b" keeps its column part "B] = " and is renamed to "@b" in
                // the caller's list, so the list changes after the call. Such a name without '@'
                // makes IndexOf return -1, and Substring throws.
                if (myparam.Contains("] = "))
                {
                    my = myparam.Substring(myparam.IndexOf("@"), myparam.Length - myparam.IndexOf("@"));
                    myparam = myparam.Substring(0, myparam.IndexOf("@"));
                    sql = sql + " [" + myparam + my;

                    ((System.Data.SqlClient.SqlParameter)SqlParams[i]).ParameterName = my;
                }
                else
                {
                    // A plain name like "@A" becomes " [A] = @A". With "@A" and "B] = @b", the
                    // statement is " UPDATE T SET [A] = @A, [B] = @b WHERE " followed by VWhere.
                    my = myparam;
                    myparam = "] = ";
                    sql = sql + " [" + my.Replace("@", "") + myparam + my;
                }
                if (i < SqlParams.Count - 1)
                    sql = sql + ",";
            }
            // With an empty list the SET clause is empty, and the statement fails when run.
            sql = " UPDATE " + tblname + " SET" + sql + " WHERE " + VWhere;
            return RunCommand(sql, SqlParams);
        }
        catch (System.Data.SqlClient.SqlException sqlex)
        {
            WriteLog("Update :" + sqlex.Message);

            throw new System.Exception(sqlex.Message);
        }
        catch (System.Exception ex)
        {
            WriteLog("Update :" + ex.Message);

            throw new System.Exception(ex.Message);

        }



    }

}
