// Stand-in for the System.Data.OleDb classes the program uses (OleDbConnection, OleDbCommand,
// OleDbConnectionStringBuilder, OleDbType, OleDbException): Mono does not implement OLE DB and
// there is no Jet here. The Access (.mdb) or Excel (.xls) file named by "Data Source" is one
// SQLite file at that path. An Access file must exist to open; an Excel workbook is made on open,
// and its sheets are tables ("[Sheet$]" names the sheet "Sheet").
namespace System.Data.OleDb
{
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using DataProviders;
    using Mono.Data.Sqlite;

    public sealed class OleDbConnection : SqliteBackedConnection
    {
        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        public override string Database
        {
            get { return string.Empty; }
        }

        public override string DataSource
        {
            get { return this.Setting("Data Source") ?? string.Empty; }
        }

        public override void ChangeDatabase(string value)
        {
            throw new NotSupportedException("The provider does not support changing the database.");
        }

        protected override SqliteConnection OpenInner()
        {
            string path = NativePath(this.DataSource);
            if (path.Length == 0 || (!this.IsExcel() && !File.Exists(path)))
            {
                throw new OleDbException("Could not find file '" + path + "'.");
            }
            try
            {
                return OpenFile(path);
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message);
            }
        }

        internal override string Translate(string sql)
        {
            return SqlDialect.ToSqlite(sql, this.IsExcel());
        }

        protected override DbCommand CreateDbCommand()
        {
            OleDbCommand command = new OleDbCommand();
            command.Connection = this;
            return command;
        }

        private bool IsExcel()
        {
            string extended = this.Setting("Extended Properties") ?? string.Empty;
            return extended.IndexOf("Excel", StringComparison.OrdinalIgnoreCase) >= 0 ||
                   string.Equals(Path.GetExtension(this.DataSource), ".xls", StringComparison.OrdinalIgnoreCase);
        }
    }

    public sealed class OleDbCommand : SqliteBackedCommand
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            this.CommandText = cmdText;
            this.Connection = connection;
        }
    }

    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message)
            : base(message)
        {
        }
    }

    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Provider
        {
            get { return this.Get("Provider"); }
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            get { return this.Get("Data Source"); }
            set { this["Data Source"] = value; }
        }

        private string Get(string keyword)
        {
            object value;
            return this.TryGetValue(keyword, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }
    }

    /// <summary>
    /// The column types the Excel export names (values as in OLE DB).
    /// </summary>
    public enum OleDbType
    {
        Integer = 3,
        Double = 5,
        VarChar = 200,
    }
}
