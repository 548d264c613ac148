// Stand-in for the JRO COM library ("Microsoft Jet and Replication Objects"), which is not
// available here: CompactDatabase writes a compacted copy of the source SQLite file (the format of
// the System.Data.OleDb stand-in) to the destination file, which must not exist yet.
namespace JRO
{
    using System.Data.Common;
    using System.IO;
    using System.Runtime.InteropServices;
    using Mono.Data.Sqlite;

    public class JetEngineClass
    {
        public void CompactDatabase(string sourceConnection, string destConnection)
        {
            string source = DataSource(sourceConnection);
            string destination = DataSource(destConnection);
            if (!File.Exists(source))
            {
                throw new COMException("Could not find file '" + source + "'.");
            }
            if (File.Exists(destination))
            {
                throw new COMException("Database already exists.");
            }
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = source;
            using (SqliteConnection connection = new SqliteConnection(builder.ConnectionString))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "VACUUM INTO '" + destination.Replace("'", "''") + "'";
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The Data Source of an OLE DB connection string, with Windows backslashes turned into
        /// this system's separator.
        /// </summary>
        internal static string DataSource(string connectString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectString;
            object value;
            string path = builder.TryGetValue("Data Source", out value) ? value.ToString() : string.Empty;
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
