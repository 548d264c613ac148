/*
 * Connects to Microsoft SQL Server through the DBActor base class and checks the target database's
 * schema. Both ConnectDatabase overloads build a SqlConnectionStringBuilder, store it in
 * dbConnectionStringBuilder, and only then call the base ConnectDatabase. CreateAndConnectDB first
 * logs in with no catalog, then points the connection at the named database and validates it.
 * Validation requires three tables (alarm_data, group_definition, tag_data) and can compare a
 * table's column metadata with reference XML files. ReBuildSchema drops and recreates the tables
 * after a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Resources;
using System.Xml;

using PluginCore.Localization;

namespace LORBEREX.Actions
{
    public class MSSQLDBActor : DBActor
    {
        public MSSQLDBActor()
        {
            dbtype = DatabaseType.MsSqlServer;
            provider = ".NET Framework Data Provider for SQL Server";
            datasource = "127.0.0.1,1433";
            usrname = "sa";
            password = "<password>";
            databaseName = "sms_db";

            dbConnection = new SqlConnection();
            dbCommand = new SqlCommand();
        }

        public MSSQLDBActor(string usrname, string password, string ip, string port)
            : base(usrname, password)
        {
            dbtype = DatabaseType.MsSqlServer;
            provider = ".NET Framework Data Provider for SQL Server";
            datasource = ip + "," + port;

            dbConnection = new SqlConnection();
            dbCommand = new SqlCommand();
        }
        public override void CreateAndConnectDB(string dbname)
        {
            // Clearing the name first makes ConnectDatabase build an empty InitialCatalog, so the
            // login uses the server's default database and can succeed before dbname exists.
            databaseName = string.Empty;
            ConnectDatabase();

            databaseName = dbname;
            (dbConnectionStringBuilder as SqlConnectionStringBuilder).InitialCatalog = databaseName;
            // The cast above relies on ConnectDatabase having stored a SqlConnectionStringBuilder.
            // A closed connection only gets the new catalog in its connection string for the next
            // Open. An open one switches database in place and is then checked by CheckDBSchema,
            // which throws on a mismatch.
            if (dbConnection.State == ConnectionState.Closed)
            {
                dbConnection.ConnectionString = dbConnectionStringBuilder.ConnectionString;
            }
            if (dbConnection.State == ConnectionState.Open)
            {
                dbConnection.ChangeDatabase(databaseName);
                CheckDBSchema();
            }
        }
        protected override bool CreateDatabase()
        {
            string cpath = Environment.CurrentDirectory;
            string fileBase = cpath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + databaseName;
            // Example: databaseName "sms_db" with current directory C:\app gives files
            // C:\app\sms_dbData.mdf and C:\app\sms_dbLog.ldf, with logical names [sms_db_Data] and
            // [sms_db_Log]. Names go through QuoteIdentifier, and file paths go through
            // QuoteLiteral inside single quotes.
            string strCommand = "CREATE DATABASE " + QuoteIdentifier(databaseName) + " ON PRIMARY (NAME = " + QuoteIdentifier(databaseName + "_Data") + ", FILENAME = '" + QuoteLiteral(fileBase + "Data.mdf") + "', SIZE = 10MB, MAXSIZE = UNLIMITED, FILEGROWTH = 10%) " + "LOG ON (NAME = " + QuoteIdentifier(databaseName + "_Log") + ", FILENAME = '" + QuoteLiteral(fileBase + "Log.ldf") + "', SIZE = 5MB, MAXSIZE = UNLIMITED, FILEGROWTH = 10%)";
            if (!(Directory.Exists(cpath)))
            {
                Directory.CreateDirectory(cpath);
            }
            return ExecuteSQLDLLCommand(strCommand);
        }
        private static string QuoteIdentifier(string name)
        {
            // Brackets the name and doubles any closing bracket, so "a]b" becomes "[a]]b]"; null
            // gives "[]".
            return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
        }
        private static string QuoteLiteral(string value)
        {
            // Only doubles single quotes; the caller supplies the surrounding quotes.
            return (value ?? string.Empty).Replace("'", "''");
        }
        protected override void ConnectDatabase()
        {
            // SQL login settings with a 15-second connect timeout and the TCP/IP network library
            // (dbmssocn), which matches the "ip,port" data source.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.UserID = usrname;
            builder.Password = password;
            builder.DataSource = datasource;
            builder.IntegratedSecurity = false;
            builder.AsynchronousProcessing = true;
            builder.ConnectTimeout = 15;
            builder.InitialCatalog = databaseName;
            builder.NetworkLibrary = "dbmssocn";
            dbConnectionStringBuilder = builder;

            base.ConnectDatabase();
        }
        /// <summary>
        /// Uses the same builder settings as the parameterless override but sets databaseName
        /// first; edits to one builder should be mirrored in the other.
        /// </summary>
        public void ConnectDatabase(string dbname)
        {
            databaseName = dbname;

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.UserID = usrname;
            builder.Password = password;
            builder.DataSource = datasource;
            builder.IntegratedSecurity = false;
            builder.AsynchronousProcessing = true;
            builder.ConnectTimeout = 15;
            builder.InitialCatalog = databaseName;
            builder.NetworkLibrary = "dbmssocn";
            dbConnectionStringBuilder = builder;

            base.ConnectDatabase();
        }
        public override void ResumeConnectDatabase()
        {
            // Open needs a Closed connection, so any other non-open state is closed first.
            // ChangeDatabase is repeated because the connection string can still carry an empty
            // catalog after CreateAndConnectDB. On failure the connection is left closed and
            // nothing is thrown, so callers must check State.
            if (dbConnection.State != ConnectionState.Open)
            {
                try
                {
                    if (dbConnection.State != ConnectionState.Closed)
                        dbConnection.Close();
                    dbConnection.Open();
                    dbCommand.Connection = dbConnection;
                    dbConnection.ChangeDatabase(databaseName);
                }
                catch (Exception)
                {
                    dbConnection.Close();
                }
            }
        }
        public override string ToString()
        {
            return "MS SQL Server : " + datasource;
        }
        public SqlBulkCopy CreateSqlBulkCopy()
        {
            // Wraps the actor's current connection with default options and no external
            // transaction.
            return new SqlBulkCopy(dbConnection as SqlConnection, SqlBulkCopyOptions.Default, null);
        }
        public void CheckDBSchema()
        {
            // Maps CheckTableSchema codes to localized messages and throws for any nonzero code;
            // codes outside 1 to 3 throw with an empty message.
            int result = CheckTableSchema();
            string errorMsg = string.Empty;
            switch (result)
            {
                case 1:
                    errorMsg = TextHelper.GetString("Info.NoTables");
                    break;
                case 2:
                    errorMsg = TextHelper.GetString("Info.NotAllTablesExist");
                    break;
                case 3:
                    errorMsg = TextHelper.GetString("Info.ShemaNotMatch");
                    break;
                default:
                    break;
            }
            if (result != 0)
            {
                throw new Exception(errorMsg);
            }
        }
        public void ReBuildSchema(bool doDrop, bool doCreat)
        {
            string promptMessage = string.Empty;
            string caption = string.Empty;
            DialogResult result;
            // Answering No returns before anything is deleted, dropped or created. Table data is
            // deleted before the tables are dropped.
            if (doDrop)
            {
                promptMessage = TextHelper.GetString("Info.DeleteSchema");
                caption = TextHelper.GetString("Title.WarningDialog");
                result = MessageBox.Show((IWin32Window)null, promptMessage, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.No)
                {
                    return;
                }
                DeleteAllTableData();
                DropAllTable();
            }
            if (doCreat)
            {
                CreateTable();
            }
            // Shown on every path that is not cancelled, whichever flags were set.
            promptMessage = string.Format(TextHelper.GetString("Info.RebuiledSchema"), "group_definition", "tag_data", "alarm_data");
            caption = TextHelper.GetString("Title.InfoDialog");
            MessageBox.Show((IWin32Window)null, promptMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        /// <summary>
        /// return
        /// 0 if ok,
        /// 1 if no tables,
        /// 2 if not all required tables exist.
        /// </summary>
        public int CheckTableSchema()
        {
            List<string> tableNameList = new List<string>();
            tableNameList.Add("alarm_data");
            tableNameList.Add("group_definition");
            tableNameList.Add("tag_data");

            // Restrictions are catalog, schema, table name (null for any) and table type, so only
            // dbo base tables in this database are listed and views do not count.
            string[] restrictions = { databaseName, "dbo", null, "BASE TABLE" };
            using (DataTable schemaTable = dbConnection.GetSchema("Tables", restrictions))
            {
                if (schemaTable.Rows.Count == 0)
                {
                    return 1;
                }
                foreach (DataColumn column in schemaTable.Columns)
                {
                    if (string.Equals(column.ColumnName, "TABLE_NAME"))
                    {
                        int count = 0;

                        // Only required names are counted, so extra tables are ignored. For
                        // example, alarm_data, tag_data and one unrelated table give a count of 2,
                        // which is below 3, so 2 is returned.
                        foreach (DataRow row in schemaTable.Rows)
                        {
                            if (tableNameList.Contains((string)row[column.ColumnName]))
                            {
                                count++;
                            }
                        }
                        if (count < tableNameList.Count)
                        {
                            return 2;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                return 0;
            }
        }
        private void GenerateSchemaConfiguration(string tablename)
        {
            using (DataTable configTable = new DataTable())
            {
                string[] restrictions = { databaseName, "dbo", tablename };
                using (DataTable schemaTable = dbConnection.GetSchema("Columns", restrictions))
                {
                    // Writes the column metadata with an inline schema so ReadXmlSchema can
                    // restore the column types. CheckColumnSchema reads its reference copies from
                    // Schema\Original instead.
                    string path = Application.StartupPath + @"\Schema\" + tablename + @"_schema.xml";
                    schemaTable.WriteXml(path, XmlWriteMode.WriteSchema);
                }
            }
        }
        private bool CheckColumnSchema(string tablename)
        {
            using (DataTable configTable = new DataTable())
            {
                string path = Application.StartupPath + @"\Schema\Original\" + tablename + @"_schema.xml";
                if (!File.Exists(path))
                    throw new Exception("Schema configuration file [" + tablename + "_schema.xml] doesn't exist.");
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so the file cannot pull in external
                // content.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                // Schema and rows use two separate readers because each read consumes its reader.
                // Loading the schema first gives the rows their stored column types.
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    configTable.ReadXmlSchema(reader);
                }
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    configTable.ReadXml(reader);
                }
                configTable.DefaultView.Sort = "ORDINAL_POSITION";

                string[] restrictions = { databaseName, "dbo", tablename };
                using (DataTable schemaTable = dbConnection.GetSchema("Columns", restrictions))
                {
                    schemaTable.DefaultView.Sort = "ORDINAL_POSITION";
                    // Index 2 skips TABLE_CATALOG and TABLE_SCHEMA, the first two columns of the
                    // Columns collection, so a reference file taken from a differently named
                    // database can still match.
                    if (!CheckDataTablesEquals(2, configTable, schemaTable))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private bool CheckDataTablesEquals(int startColIndex, DataTable tableA, DataTable tableB)
        {
            if (tableA.Rows.Count != tableB.Rows.Count)
            {
                return false;
            }
            else
            {
                bool isEqual = true;
                int rowCount = tableA.Rows.Count;
                int colCount = tableA.Columns.Count;
                for (int i = 0; i < rowCount; i++)
                {
                    // Cells are compared with object.Equals on boxed values, so equal numbers of
                    // different types, such as int 5 and long 5, count as different. tableB must
                    // have at least as many columns as tableA.
                    for (int j = startColIndex; j < colCount; j++)
                    {
                        // Rows are compared in the order of the DefaultView sort set by the caller.
                        if (!object.Equals(tableA.DefaultView[i][j], tableB.DefaultView[i][j]))
                        {
                            isEqual = false;
                            return false;
                        }
                    }
                }
                return true;
            }
        }
    }
}
