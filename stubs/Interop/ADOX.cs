// Stand-in for the ADOX COM library ("Microsoft ADO Ext. for DDL and Security"), which is not
// available here: Create makes the database file named by the connection string's Data Source,
// an empty SQLite file, the format the System.Data.OleDb stand-in reads as an Access database.
namespace ADOX
{
    using System.IO;
    using System.Runtime.InteropServices;
    using Mono.Data.Sqlite;

    public class CatalogClass
    {
        /// <summary>
        /// Fails like Jet when the file already exists. Returns null: there is no ADO connection
        /// object here.
        /// </summary>
        public object Create(string connectString)
        {
            string path = JRO.JetEngineClass.DataSource(connectString);
            if (File.Exists(path))
            {
                throw new COMException("Database already exists.");
            }
            SqliteConnection.CreateFile(path);
            return null;
        }
    }
}
