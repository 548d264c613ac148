// Stand-in support for the System.Data.SqlClient and System.Data.OleDb stand-ins (SqlClient.cs,
// OleDb.cs): there is no SQL Server, Jet or OLE DB here, so both hand their SQL to SQLite through
// Mono.Data.Sqlite. This file holds the shared connection and command bases, the rewriting of the
// Access / T-SQL forms the program builds into SQLite, and the Access functions CDate and Format.
namespace DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Mono.Data.Sqlite;

    /// <summary>
    /// A connection whose open state is one SQLite connection (Inner).
    /// </summary>
    public abstract class SqliteBackedConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private ConnectionState state = ConnectionState.Closed;

        internal SqliteConnection Inner;

        static SqliteBackedConnection()
        {
            SqliteFunction.RegisterFunction(typeof(CDateFunction));
            SqliteFunction.RegisterFunction(typeof(FormatFunction));
        }

        public override string ConnectionString
        {
            get { return this.connectionString; }
            set
            {
                if (this.state != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The ConnectionString property cannot be changed while the connection is open.");
                }
                this.connectionString = value ?? string.Empty;
            }
        }

        public override ConnectionState State
        {
            get { return this.state; }
        }

        public override string ServerVersion
        {
            get { return "SQLite " + SqliteConnection.SQLiteVersion; }
        }

        /// <summary>
        /// Opens the SQLite file this connection string names, or throws the provider's exception.
        /// </summary>
        protected abstract SqliteConnection OpenInner();

        /// <summary>
        /// Rewrites one statement for SQLite; may act on it itself and return a statement that does
        /// nothing.
        /// </summary>
        internal abstract string Translate(string sql);

        /// <summary>
        /// Called before each command; throws when the connection can no longer be used.
        /// </summary>
        internal virtual void CheckAlive()
        {
        }

        public override void Open()
        {
            if (this.state != ConnectionState.Closed)
            {
                throw new InvalidOperationException("The connection was not closed.");
            }
            if (this.connectionString.Length == 0)
            {
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            }
            this.Inner = this.OpenInner();
            this.SetState(ConnectionState.Open);
        }

        public override void Close()
        {
            if (this.Inner != null)
            {
                this.Inner.Dispose();
                this.Inner = null;
            }
            this.SetState(ConnectionState.Closed);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
            base.Dispose(disposing);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException("Transactions are not used through this connection.");
        }

        private void SetState(ConnectionState newState)
        {
            ConnectionState old = this.state;
            this.state = newState;
            if (old != newState)
            {
                this.OnStateChange(new StateChangeEventArgs(old, newState));
            }
        }

        /// <summary>
        /// Reads one keyword of the connection string, null when it is absent.
        /// </summary>
        protected string Setting(string keyword)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = this.connectionString;
            object value;
            return builder.TryGetValue(keyword, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// Opens a SQLite file; Windows backslashes in the path become this system's separator.
        /// </summary>
        internal static SqliteConnection OpenFile(string path)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = NativePath(path);
            SqliteConnection connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        internal static string NativePath(string path)
        {
            return path == ":memory:" ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }

    /// <summary>
    /// A command that runs its rewritten text on the connection's SQLite connection.
    /// </summary>
    public abstract class SqliteBackedCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqliteBackedConnection connection;

        public override string CommandText { get; set; }

        public override int CommandTimeout { get; set; } = 30;

        public override CommandType CommandType { get; set; } = CommandType.Text;

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return this.connection; }
            set { this.connection = (SqliteBackedConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.inner.Parameters; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel()
        {
            this.inner.Cancel();
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return this.inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            return this.Ready().ExecuteNonQuery();
        }

        /// <summary>
        /// Text in the stored date layout comes back as DateTime, as the date aggregates do from
        /// SQL Server and Jet.
        /// </summary>
        public override object ExecuteScalar()
        {
            return SqlDialect.FromStore(this.Ready().ExecuteScalar());
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return this.Ready().ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
            }
            base.Dispose(disposing);
        }

        private SqliteCommand Ready()
        {
            if (this.connection == null || this.connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The command requires an open and available Connection.");
            }
            this.connection.CheckAlive();
            this.inner.Connection = this.connection.Inner;
            this.inner.CommandText = this.connection.Translate(this.CommandText ?? string.Empty);
            this.inner.CommandTimeout = this.CommandTimeout;
            return this.inner;
        }
    }

    /// <summary>
    /// The rewriting of the statements the program builds, and the stored date layout.
    /// </summary>
    internal static class SqlDialect
    {
        internal const string NoOp = "SELECT 1 WHERE 0";

        /// <summary>
        /// [name] becomes "name" (with excel, "[sheet$]" becomes "sheet"), SELECT TOP n becomes
        /// LIMIT n at the end of that SELECT, + between operands that are not both numbers becomes
        /// ||, and MID( becomes substr(.
        /// </summary>
        internal static string ToSqlite(string sql, bool excel)
        {
            List<string> tokens = Tokenize(sql);
            StringBuilder sb = new StringBuilder();
            Dictionary<int, string> limits = new Dictionary<int, string>();
            int depth = 0;
            string prev = null;
            string limit;
            for (int i = 0; i < tokens.Count; i++)
            {
                string t = tokens[i];
                if (char.IsWhiteSpace(t[0]))
                {
                    sb.Append(t);
                    continue;
                }
                int n = NextSignificant(tokens, i);
                string next = n < 0 ? null : tokens[n];
                if (t == "(")
                {
                    depth++;
                }
                else if (t == ")" || t == ";")
                {
                    if (limits.TryGetValue(depth, out limit))
                    {
                        sb.Append(" LIMIT ").Append(limit).Append(' ');
                        limits.Remove(depth);
                    }
                    if (t == ")")
                    {
                        depth--;
                    }
                }
                else if (Is(t, "TOP") && Is(prev, "SELECT") && IsNumber(next))
                {
                    limits[depth] = next;
                    i = n;
                    prev = next;
                    continue;
                }
                else if (t == "+" && IsOperandEnd(prev) && IsOperandStart(next) && !(IsNumber(prev) && IsNumber(next)))
                {
                    t = "||";
                }
                else if (t[0] == '[')
                {
                    string name = Unbracket(t);
                    if (excel && name.EndsWith("$", StringComparison.Ordinal))
                    {
                        name = name.Substring(0, name.Length - 1);
                    }
                    t = "\"" + name.Replace("\"", "\"\"") + "\"";
                }
                else if (Is(t, "MID") && next == "(")
                {
                    t = "substr";
                }
                sb.Append(t);
                prev = t;
            }
            if (limits.TryGetValue(0, out limit))
            {
                sb.Append(" LIMIT ").Append(limit);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The database name of a CREATE DATABASE statement, null for any other statement.
        /// </summary>
        internal static string CreateDatabaseName(string sql)
        {
            List<string> words = new List<string>();
            foreach (string t in Tokenize(sql))
            {
                if (!char.IsWhiteSpace(t[0]))
                {
                    words.Add(t);
                    if (words.Count == 3)
                    {
                        break;
                    }
                }
            }
            if (words.Count == 3 && Is(words[0], "CREATE") && Is(words[1], "DATABASE"))
            {
                return words[2][0] == '[' ? Unbracket(words[2]) : words[2];
            }
            return null;
        }

        /// <summary>
        /// DateTime is stored as text that sorts and compares in time order.
        /// </summary>
        internal static string ToStore(DateTime value)
        {
            return value.ToString("yyyy-MM-dd HH:mm:ss.FFF", CultureInfo.InvariantCulture);
        }

        internal static object FromStore(object value)
        {
            string text = value as string;
            DateTime date;
            if (text != null && text.Length >= 19 &&
                DateTime.TryParseExact(text, new[] { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF" },
                                       CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return date;
            }
            return value;
        }

        private static List<string> Tokenize(string s)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i]))
                    {
                        i++;
                    }
                }
                else if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == close)
                        {
                            if (i + 1 < s.Length && s[i + 1] == close)
                            {
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        i++;
                    }
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '@')
                {
                    i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$' || (char.IsDigit(c) && s[i] == '.')))
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
                tokens.Add(s.Substring(start, i - start));
            }
            return tokens;
        }

        private static int NextSignificant(List<string> tokens, int i)
        {
            for (int j = i + 1; j < tokens.Count; j++)
            {
                if (!char.IsWhiteSpace(tokens[j][0]))
                {
                    return j;
                }
            }
            return -1;
        }

        private static string Unbracket(string token)
        {
            return token.Substring(1, token.Length - 2).Replace("]]", "]");
        }

        private static bool Is(string token, string word)
        {
            return token != null && string.Equals(token, word, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumber(string token)
        {
            return token != null && char.IsDigit(token[0]);
        }

        private static bool IsOperandEnd(string token)
        {
            return token == ")" || IsValue(token);
        }

        private static bool IsOperandStart(string token)
        {
            return token == "(" || IsValue(token);
        }

        private static bool IsValue(string token)
        {
            return token != null && (token[0] == '\'' || token[0] == '"' || token[0] == '[' || token[0] == '_' ||
                                     char.IsLetterOrDigit(token[0]));
        }
    }

    /// <summary>
    /// Access CDate(text): the date the text names, in the stored layout; null when it names none.
    /// </summary>
    [SqliteFunction(Name = "CDate", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal sealed class CDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            DateTime date;
            if (args[0] is string &&
                DateTime.TryParse((string)args[0], CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return SqlDialect.ToStore(date);
            }
            return null;
        }
    }

    /// <summary>
    /// Access Format(value, pattern) for numeric patterns such as '####/##/## ##:##:##': a value
    /// that reads as a number is laid out digit by digit, any other value is returned as text.
    /// </summary>
    [SqliteFunction(Name = "Format", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal sealed class FormatFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull)
            {
                return null;
            }
            string text = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(Convert.ToString(args[1], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
            return text;
        }
    }
}
