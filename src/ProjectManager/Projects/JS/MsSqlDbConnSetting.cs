using LORBEREX.Actions;
using PluginCore.Utilities;

namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// A SQL Server database: catalog name, server address and login.
    /// </summary>
    public class MsSqlDbConnSetting : DbConnSetting
    {
        /// <summary>
        /// DES key and IV (8 ASCII characters each) for the login stored in the project file.
        /// </summary>
        private const string SqlPwKey = "DbLgSqPw";
        private const string SqlPwIV = "DbLgSqIv";

        public MsSqlDbConnSetting(string dbname)
        {
            this.Dbname = dbname;
        }

        public override DatabaseType Type
        {
            get { return DatabaseType.MsSqlServer; }
        }

        public string Dbname { get; set; }
        public string Ip { get; set; }
        public string Port { get; set; }
        public string Usrname { get; set; }
        public string Pwd { get; set; }

        /// <summary>
        /// Encrypts a user name or password for the project file (hex text).
        /// </summary>
        public string EncryptDesMethod_SqlPW(string plain)
        {
            return DataEncryptor.EncryptDES(plain, SqlPwKey, SqlPwIV);
        }

        /// <summary>
        /// Reverses EncryptDesMethod_SqlPW; text that is not its output comes back unchanged.
        /// </summary>
        internal string DecryptDesMethod_SqlPW(string hex)
        {
            return DataEncryptor.DecryptDES(hex, SqlPwKey, SqlPwIV);
        }
    }
}
