// Stand-in for the System.Data.SqlClient classes the program uses (SqlConnection, SqlCommand,
// SqlConnectionStringBuilder, SqlBulkCopy, SqlException): there is no SQL Server here, and Mono's
// SqlConnectionStringBuilder.NetworkLibrary throws. The "server" is the folder named by the
// environment variable LORBEREX_SQL_DIR: each catalog is the SQLite file <folder>/<catalog>.db, a
// connection without a catalog (master) is an empty in-memory database, and the server is down
// (Open and commands throw SqlException) while the folder is missing.
namespace System.Data.SqlClient
{
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using DataProviders;
    using Mono.Data.Sqlite;

    public sealed class SqlConnection : SqliteBackedConnection
    {
        internal const string FolderVariable = "LORBEREX_SQL_DIR";

        private string database = string.Empty;

        public override string Database
        {
            get { return this.database; }
        }

        public override string DataSource
        {
            // Only the keyword "Data Source" is read here, while SqlClient also accepts synonyms
            // such as "Server" and "Address" for it.
            get { return this.Setting("Data Source") ?? string.Empty; }
        }

        protected override SqliteConnection OpenInner()
        {
            CheckServer();
            string catalog = this.Setting("Initial Catalog") ?? this.Setting("Database") ?? string.Empty;
            SqliteConnection connection = OpenCatalog(catalog);
            this.database = catalog;
            return connection;
        }

        public override void ChangeDatabase(string databaseName)
        {
            if (this.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Invalid operation. The connection is closed.");
            }
            this.CheckAlive();
            SqliteConnection connection = OpenCatalog(databaseName ?? string.Empty);
            this.Inner.Dispose();
            this.Inner = connection;
            this.database = databaseName ?? string.Empty;
        }

        internal override void CheckAlive()
        {
            if (!Directory.Exists(Folder()))
            {
                this.Close();
                throw new SqlException("A transport-level error has occurred when sending the request to the server.");
            }
        }

        /// <summary>
        /// CREATE DATABASE makes the catalog file; everything else is rewritten for SQLite.
        /// </summary>
        internal override string Translate(string sql)
        {
            string name = SqlDialect.CreateDatabaseName(sql);
            if (name == null)
            {
                return SqlDialect.ToSqlite(sql, false);
            }
            string path = CatalogPath(name);
            if (File.Exists(path))
            {
                throw new SqlException("Database '" + name + "' already exists. Choose a different database name.");
            }
            SqliteConnection.CreateFile(path);
            return SqlDialect.NoOp;
        }

        /// <summary>
        /// "Tables" with restrictions catalog, schema, table name, table type: the catalog must be
        /// the current one, the schema "dbo" and the type "BASE TABLE".
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            // Only the Tables collection exists in this stub, while SqlClient also serves
            // collections such as Databases and Columns. Its Tables collection also lists views,
            // which the sqlite_master query below skips.
            if (!string.Equals(collectionName, "Tables", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The requested collection (" + collectionName + ") is not defined.");
            }
            if (this.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Invalid operation. The connection is closed.");
            }
            this.CheckAlive();
            DataTable table = new DataTable("Tables");
            table.Columns.Add("TABLE_CATALOG", typeof(string));
            table.Columns.Add("TABLE_SCHEMA", typeof(string));
            table.Columns.Add("TABLE_NAME", typeof(string));
            table.Columns.Add("TABLE_TYPE", typeof(string));
            using (SqliteCommand command = this.Inner.CreateCommand())
            {
                command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' ORDER BY name";
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = { this.database, "dbo", reader.GetString(0), "BASE TABLE" };
                        if (Matches(row, restrictionValues))
                        {
                            table.Rows.Add(row);
                        }
                    }
                }
            }
            return table;
        }

        protected override DbCommand CreateDbCommand()
        {
            SqlCommand command = new SqlCommand();
            command.Connection = this;
            return command;
        }

        private static bool Matches(object[] row, string[] restrictions)
        {
            for (int i = 0; restrictions != null && i < restrictions.Length && i < row.Length; i++)
            {
                if (restrictions[i] != null && !string.Equals((string)row[i], restrictions[i], StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private static string Folder()
        {
            return Environment.GetEnvironmentVariable(FolderVariable) ?? string.Empty;
        }

        private static void CheckServer()
        {
            if (!Directory.Exists(Folder()))
            {
                throw new SqlException("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible.");
            }
        }

        private static string CatalogPath(string catalog)
        {
            return Path.Combine(Folder(), catalog + ".db");
        }

        private static SqliteConnection OpenCatalog(string catalog)
        {
            CheckServer();
            if (catalog.Length == 0 || string.Equals(catalog, "master", StringComparison.OrdinalIgnoreCase))
            {
                return OpenFile(":memory:");
            }
            if (!File.Exists(CatalogPath(catalog)))
            {
                throw new SqlException("Cannot open database \"" + catalog + "\" requested by the login. The login failed.");
            }
            return OpenFile(CatalogPath(catalog));
        }
    }

    public sealed class SqlCommand : SqliteBackedCommand
    {
    }

    public sealed class SqlException : DbException
    {
        internal SqlException(string message)
            : base(message)
        {
        }
    }

    public sealed class SqlConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string DataSource
        {
            get { return this.Get("Data Source"); }
            set { this["Data Source"] = value; }
        }

        public string UserID
        {
            get { return this.Get("User ID"); }
            set { this["User ID"] = value; }
        }

        public string Password
        {
            get { return this.Get("Password"); }
            set { this["Password"] = value; }
        }

        public string InitialCatalog
        {
            get { return this.Get("Initial Catalog"); }
            set { this["Initial Catalog"] = value; }
        }

        public bool IntegratedSecurity
        {
            // Only the exact text "True" counts here, so "true", "yes" or "SSPI" read from a
            // connection string give false, while SqlClient treats all of them as true.
            get { return this.Get("Integrated Security") == bool.TrueString; }
            set { this["Integrated Security"] = value.ToString(); }
        }

        public bool AsynchronousProcessing
        {
            get { return this.Get("Asynchronous Processing") == bool.TrueString; }
            set { this["Asynchronous Processing"] = value.ToString(); }
        }

        public int ConnectTimeout
        {
            get { return int.Parse(this.Get("Connect Timeout") ?? "15", CultureInfo.InvariantCulture); }
            set { this["Connect Timeout"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Kept in the connection string only; there is no network library here.
        /// </summary>
        public string NetworkLibrary
        {
            get { return this.Get("Network Library"); }
            set { this["Network Library"] = value; }
        }

        private string Get(string keyword)
        {
            object value;
            return this.TryGetValue(keyword, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }
    }

    /// <summary>
    /// Inserts rows by ordinal into DestinationTableName, committing every BatchSize rows.
    /// </summary>
    public sealed class SqlBulkCopy : IDisposable
    {
        private readonly SqlConnection connection;

        public SqlBulkCopy(SqlConnection connection, SqlBulkCopyOptions copyOptions, SqlTransaction externalTransaction)
        {
            // copyOptions and externalTransaction are ignored by this stub, while SqlClient's
            // SqlBulkCopy applies the options and runs the copy inside the given transaction.
            this.connection = connection;
        }

        public string DestinationTableName { get; set; }

        public int BatchSize { get; set; }

        public int BulkCopyTimeout { get; set; } = 30;

        /// <summary>
        /// This value is only stored. The stub never raises SqlRowsCopied, which SqlClient raises
        /// each time this many rows have been sent, when the value is above zero.
        /// </summary>
        public int NotifyAfter { get; set; }

        public void WriteToServer(DataRow[] rows)
        {
            if (this.connection == null || this.connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("WriteToServer requires an open and available Connection.");
            }
            if (rows.Length == 0)
            {
                return;
            }
            this.connection.CheckAlive();
            int columns = rows[0].Table.Columns.Count;
            string[] names = new string[columns];
            for (int i = 0; i < columns; i++)
            {
                names[i] = "@p" + i.ToString(CultureInfo.InvariantCulture);
            }
            using (SqliteCommand command = this.connection.Inner.CreateCommand())
            {
                command.CommandText = "INSERT INTO \"" + this.DestinationTableName.Replace("\"", "\"\"") + "\" VALUES (" + string.Join(", ", names) + ")";
                command.CommandTimeout = this.BulkCopyTimeout;
                int done = 0;
                while (done < rows.Length)
                {
                    int end = this.BatchSize > 0 ? Math.Min(rows.Length, done + this.BatchSize) : rows.Length;
                    using (SqliteTransaction transaction = this.connection.Inner.BeginTransaction())
                    {
                        command.Transaction = transaction;
                        for (; done < end; done++)
                        {
                            command.Parameters.Clear();
                            for (int i = 0; i < columns; i++)
                            {
                                object value = rows[done][i];
                                command.Parameters.AddWithValue(names[i], value is DateTime ? SqlDialect.ToStore((DateTime)value) : value);
                            }
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
