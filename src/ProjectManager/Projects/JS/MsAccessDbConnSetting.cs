using LORBEREX.Actions;

namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// An Access database file: name and folder, and the rules for a full file or disk.
    /// </summary>
    public class MsAccessDbConnSetting : DbConnSetting
    {
        public MsAccessDbConnSetting(string dbname)
        {
            this.Dbname = dbname;
        }

        public override DatabaseType Type
        {
            get { return DatabaseType.MsAccess; }
        }

        public string Dbname { get; set; }
        public string Location { get; set; }
        public long MaxMBFileSize { get; set; }
        public long MinMBDiskFreeSpace { get; set; }
        public bool FileFullNewDbFileEnabled { get; set; }
        public bool FileFullDelRecordsEnabled { get; set; }
        public bool HDFullDelOldRecordsEnabled { get; set; }
        public bool HDFullDelOldDbEnabled { get; set; }
    }
}
