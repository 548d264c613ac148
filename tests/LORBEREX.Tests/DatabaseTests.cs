/*
 * Writes group, tag and alarm rows through DataCollector into an Access file, a SQL Server
 * catalog, or a server primary with an Access backup, then reads the tables back to check where
 * each row ended up. Each test first writes a project file with the database settings and opens it
 * in a MainForm started by Ui. Only then does it build a DataCollector, which writes to the
 * databases that project names, so that order must hold. The server is made unreachable by
 * renaming the directory named by LORBEREX_SQL_DIR, and brought back by renaming it again. Private
 * timers of DataCollector are shortened through reflection so that size checks and file closing
 * happen within a test, and changes of state are observed through the form's message list and
 * status bar.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LORBEREX.Actions;
using LORBEREX.Controls;
using LORBEREX.Dialogs;
using Mono.Data.Sqlite;
using PluginCore.Localization;
using ProjectManager.Projects.JS;
using Xunit;

namespace LORBEREX.Tests
{
    /// <summary>
    /// Drives DataCollector from a thread other than the UI thread, as OPCActions and SMSActions do.
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// The text the status bar and the connection messages show for the server that SqlSetting
        /// configures; it has to change with that setting's address or port.
        /// </summary>
        const string SqlServer = "MS SQL Server : 127.0.0.1,1433";
        /// <summary>
        /// The base time of every row: Tag(second) stamps Start plus that many seconds, so Tag(3)
        /// is stored with Update_Time "080003".
        /// </summary>
        static readonly DateTime Start = new DateTime(2024, 3, 1, 8, 0, 0);

        /// <summary>
        /// Creates a catalog (and its tables) on the SQL Server stand-in with the program's own
        /// statements, as a database administrator would before the first recording.
        /// </summary>
        class Catalog : MSSQLDBActor
        {
            /// <summary>
            /// Connects to the server with no catalog, creates the named catalog, then reconnects
            /// into it so that Tables works inside the new catalog.
            /// </summary>
            public Catalog(string name)
                : base("sa", "pw", "127.0.0.1", "1433")
            {
                ConnectDatabase(string.Empty);
                // Set after the nameless connect and before CreateDatabase, which takes no
                // argument and so has to find the name here.
                databaseName = name;
                Assert.True(CreateDatabase());
                DisconnectDatabase();
                ConnectDatabase(name);
            }

            /// <summary>
            /// Creates every table, then drops the ones named, so a test can get a catalog that
            /// lacks some tables, as SqlSchemaCheckRefusesMissingTables does with "alarm_data".
            /// </summary>
            public void Tables(params string[] missing)
            {
                Assert.True(CreateTable());
                foreach (string name in missing) Assert.True(DropTable(name));
            }
        }

        /// <summary>
        /// A fresh directory for the server's data, set for the whole process; it must be set
        /// before a Catalog is created, and the outage tests rename it to cut the server off.
        /// </summary>
        static string SqlDir()
        {
            string dir = Ui.TempDir();
            Environment.SetEnvironmentVariable("LORBEREX_SQL_DIR", dir);
            return dir;
        }

        /// <summary>
        /// Writes db.cnf with the two settings into dir, starts the main form in OPC mode and opens
        /// the project on the UI thread; a null secondary means no backup database.
        /// </summary>
        static MainForm OpenProject(string dir, DbConnSetting primary, DbConnSetting secondary)
        {
            string path = Path.Combine(dir, "db.cnf");
            DatabaseProject project = new DatabaseProject(path);
            project.PrimaryDbConnSetting = primary;
            project.SecondaryDbConnSetting = secondary;
            new DatabaseProjectWriter(project, path).WriteProject();
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            Ui.Run(() => form.OpenProject(path));
            return form;
        }

        static MsSqlDbConnSetting SqlSetting()
        {
            // The catalog name "logdb" matches the one Catalog("logdb") creates and the one
            // SqlRows reads.
            return new MsSqlDbConnSetting("logdb") { Ip = "127.0.0.1", Port = "1433", Usrname = "sa", Pwd = "pw" };
        }

        /// <summary>
        /// The value list a model's ToSQLString gives (the models are internal to the program).
        /// </summary>
        static string Sql(string model, params object[] args)
        {
            // Looks the model type up by name in the program's assembly and builds it from args,
            // which must fit one of its constructors; a wrong name leaves type null and the next
            // line throws.
            Type type = typeof(MainForm).Assembly.GetType("LORBEREX.Model." + model);
            return (string)type.GetMethod("ToSQLString").Invoke(Activator.CreateInstance(type, args), null);
        }

        static string Group() { return Sql("GroupModel", "Group01", 0, 1, "first", Start); }

        /// <summary>
        /// A tag row of Group01 stamped Start plus second; Tag(1) is stored as Update_Time
        /// "080001", Update_Date "20240301", with MachineID "Plant.Tank.Level" and value "63.5".
        /// </summary>
        static string Tag(int second, string machine = "Plant.Tank.Level", string value = "63.5")
        {
            return Sql("TagValueModel", "Group01", "", machine, value, Start.AddSeconds(second), Start, "");
        }

        /// <summary>
        /// One row each for group_definition, tag_data and alarm_data; the alarm's value 90f is
        /// read back later as the Message "90".
        /// </summary>
        static void WriteOneOfEach(DataCollector collector)
        {
            collector.RegisterGroup(Group());
            collector.TypeTagData(Tag(1));
            collector.TypeAlarmData(Sql("AlarmValueModel", "Alarm01", "Plant.Boiler.Temperature", 90f, Start.AddSeconds(1), Start, 1));
        }

        static DataTable Rows(DBActor actor, string table)
        {
            DataTable rows = new DataTable();
            actor.ShowAllRecordsByTableName(ref rows, table);
            return rows;
        }

        internal static DataTable AccessRows(string file, string table)
        {
            // Opens its own actor on the file and disposes it in finally, so a check does not keep
            // the file open while the collector goes on writing to it.
            MSAccessDBActor actor = new MSAccessDBActor();
            actor.ConnectDatabase(file);
            try { return Rows(actor, table); }
            finally { actor.Dispose(); }
        }

        static DataTable SqlRows(string table)
        {
            MSSQLDBActor actor = new MSSQLDBActor("sa", "pw", "127.0.0.1", "1433");
            // CreateAndConnectDB throws when tables are absent, as
            // SqlSchemaCheckRefusesMissingTables shows, so this only reads a catalog that has all
            // of them.
            actor.CreateAndConnectDB("logdb");
            try { return Rows(actor, table); }
            finally { actor.Dispose(); }
        }

        /// <summary>
        /// Runs writes on a thread of their own, so that a writer caught in a loop fails the test.
        /// </summary>
        static void Writing(int seconds, ThreadStart writes)
        {
            // An exception on the writer thread would not fail the test by itself, so it is kept
            // here and checked after the join.
            Exception error = null;
            // A background thread, so a writer still looping after the timeout does not keep the
            // process alive.
            Thread writer = new Thread(() => { try { writes(); } catch (Exception e) { error = e; } }) { IsBackground = true };
            writer.Start();
            Assert.True(writer.Join(seconds * 1000), "The writer has not returned.");
            Assert.Null(error);
        }

        static string[] Messages(MainForm form)
        {
            // The text of the second column of each message list row, read on the UI thread.
            return Ui.Run(() => Ui.MessageList(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray());
        }

        static string ActiveDb(MainForm form)
        {
            // The last item of the form's first status strip, which names the database in use.
            return Ui.Run(() => form.Controls.OfType<StatusStrip>().First().Items.Cast<ToolStripItem>().Last().Text);
        }

        /// <summary>
        /// The Access size check runs once a minute; here every second.
        /// </summary>
        static void CheckEverySecond(DataCollector collector)
        {
            ((System.Timers.Timer)typeof(DataCollector).GetField("accessSizeCheckTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(collector)).Interval = 1000;
        }

        static MsAccessDbConnSetting Backup(string dir)
        {
            // An Access backup with a 100 MB limit that deletes old records when full.
            return new MsAccessDbConnSetting("backup") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1, FileFullDelRecordsEnabled = true };
        }

        /// <summary>
        /// Brings the server back, waits until the retry timer has reconnected it, then writes one
        /// row, which starts the copy of the Access backup to the server.
        /// </summary>
        static void ServerBackAndCopy(MainForm form, DataCollector collector, string sqlDir, string row)
        {
            // The directory may already be back, as in SqlPrimaryDownGoesToAccessAndIsCopiedBack,
            // so it is renamed only while it is still down.
            if (Directory.Exists(sqlDir + ".down")) Directory.Move(sqlDir + ".down", sqlDir);
            string connected = string.Format(TextHelper.GetString("Info.DbConnSuccess"), SqlServer);
            // Two success messages are awaited: the first came from the connect when the collector
            // started, the second from the retry timer's reconnection.
            Assert.True(Ui.WaitFor(() => Messages(form).Count(m => m == connected) == 2, 30000));
            // The timer marks the copy ready right after it reports the reconnection.
            Thread.Sleep(500);
            // Only a write after the reconnection starts the copy, so this row is what moves the
            // backup's rows to the server.
            collector.TypeTagData(row);
            Assert.True(Ui.WaitFor(() => Messages(form).Contains(TextHelper.GetString("Info.EndCopyToPrimary")), 30000));
        }

        [Fact]
        public void RowsInAnAccessFile()
        {
            string dir = Ui.TempDir();
            // Access as primary with no backup, in the same directory that the file lookups below
            // search.
            MainForm form = OpenProject(dir, new MsAccessDbConnSetting("logdb") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1 }, null);
            try
            {
                DataCollector collector = new DataCollector();
                WriteOneOfEach(collector);
                // The data file is the one whose name lacks "_Tmp"; a "_Tmp" file sits beside it
                // while collecting.
                string file = Directory.GetFiles(dir, "logdb*.mdb").Single(f => !f.Contains("_Tmp"));
                Assert.Equal("MS Access : " + Path.GetFileName(file), ActiveDb(form));
                collector.StopCollection();

                // After StopCollection only the data file is left: the "_Tmp" file is gone.
                Assert.Equal(new[] { file }, Directory.GetFiles(dir, "logdb*.mdb"));
                Assert.Equal("Group01", AccessRows(file, "group_definition").Rows.Cast<DataRow>().Single()["GroupName"]);
                DataRow tag = AccessRows(file, "tag_data").Rows.Cast<DataRow>().Single();
                // Date and time are stored as text in yyyyMMdd and HHmmss form, and the value goes
                // into COUNTER as written.
                Assert.Equal(new object[] { "20240301", "080001", "Plant.Tank.Level", "63.5" }, new[] { tag["Update_Date"], tag["Update_Time"], tag["MachineID"], tag["COUNTER"] });
                Assert.Equal("90", AccessRows(file, "alarm_data").Rows.Cast<DataRow>().Single()["Message"]);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void RowsInASqlServerCatalog()
        {
            // The server directory is set before the catalog is made, so the catalog is created in
            // it.
            SqlDir();
            // Disposing the Catalog right after Tables closes its connection before the collector
            // connects.
            using (Catalog catalog = new Catalog("logdb")) catalog.Tables();
            MainForm form = OpenProject(Ui.TempDir(), SqlSetting(), null);
            try
            {
                DataCollector collector = new DataCollector();
                WriteOneOfEach(collector);
                Assert.Equal(SqlServer, ActiveDb(form));
                collector.StopCollection();

                Assert.Equal("Group01", SqlRows("group_definition").Rows.Cast<DataRow>().Single()["GroupName"]);
                Assert.Equal("Plant.Tank.Level", SqlRows("tag_data").Rows.Cast<DataRow>().Single()["MachineID"]);
                Assert.Equal("Plant.Boiler.Temperature", SqlRows("alarm_data").Rows.Cast<DataRow>().Single()["MachineID"]);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void SqlPrimaryDownGoesToAccessAndIsCopiedBack()
        {
            string sqlDir = SqlDir();
            using (Catalog catalog = new Catalog("logdb")) catalog.Tables();
            string dir = Ui.TempDir();
            MainForm form = OpenProject(dir, SqlSetting(), Backup(dir));
            try
            {
                DataCollector collector = new DataCollector();
                collector.RegisterGroup(Group());
                // Row 0 goes straight to the server, so it must appear there without any copy.
                collector.TypeTagData(Tag(0));
                Assert.Equal(SqlServer, ActiveDb(form));

                Directory.Move(sqlDir, sqlDir + ".down");
                // With the server gone, this row goes to the Access backup, which creates the
                // backup file found next.
                collector.TypeTagData(Tag(1));
                string file = Directory.GetFiles(dir, "backup*.mdb").Single(f => !f.Contains("_Tmp"));
                Assert.Equal("MS Access : " + Path.GetFileName(file), ActiveDb(form));
                Directory.Move(sqlDir + ".down", sqlDir);
                // The server is reachable again, but this row still lands in the backup: the
                // collector switches back only after its retry timer reconnects, as the next
                // assert shows with 080001 and 080002 in the file.
                collector.TypeTagData(Tag(2));
                Assert.Equal(new[] { "080001", "080002" }, AccessRows(file, "tag_data").Rows.Cast<DataRow>().Select(r => r["Update_Time"]));

                // Tag(3) is written once the reconnection is reported, which starts the copy of
                // rows 1 and 2.
                ServerBackAndCopy(form, collector, sqlDir, Tag(3));
                Assert.Equal(SqlServer, ActiveDb(form));
                collector.StopCollection();

                // All four seconds reach the server: 0 directly, 1 and 2 through the copy, 3 after
                // the reconnection; the sort makes the check independent of insert order.
                Assert.Equal(new[] { "080000", "080001", "080002", "080003" },
                    SqlRows("tag_data").Rows.Cast<DataRow>().Select(r => (string)r["Update_Time"]).OrderBy(t => t));
                // The copy adds no second group_definition row.
                Assert.Single(SqlRows("group_definition").Rows);
                // Copied rows are removed from the backup, leaving its tag_data empty.
                Assert.Empty(AccessRows(file, "tag_data").Rows);
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void RowsOfABatchTheServerRefusesStayInTheBackup()
        {
            string sqlDir = SqlDir();
            using (Catalog catalog = new Catalog("logdb"))
            {
                catalog.Tables();
                // A unique key on group, machine, date and time makes the server refuse a second
                // row with the same values.
                Assert.True(catalog.ExecuteSQLDLLCommand("CREATE UNIQUE INDEX tag_key ON tag_data (GroupName, MachineID, Update_Date, Update_Time)"));
            }
            string dir = Ui.TempDir();
            MainForm form = OpenProject(dir, SqlSetting(), Backup(dir));
            try
            {
                DataCollector collector = new DataCollector();
                // T00 at second 1 reaches the server before the outage, so the copy of the
                // backup's T00 later clashes with it.
                collector.TypeTagData(Tag(1, "T00"));
                Directory.Move(sqlDir, sqlDir + ".down");
                // Twelve tags of one second; the first is a report the server already holds.
                for (int i = 0; i < 12; i++) collector.TypeTagData(Tag(1, "T" + i.ToString("00")));
                // Tag(2) keeps the default machine "Plant.Tank.Level", which is why that name
                // appears among the server rows below.
                ServerBackAndCopy(form, collector, sqlDir, Tag(2));
                collector.StopCollection();

                // The first batch of ten is refused as a whole; the second is copied and removed.
                Assert.Equal(new[] { "Plant.Tank.Level", "T00", "T10", "T11" },
                    SqlRows("tag_data").Rows.Cast<DataRow>().Select(r => (string)r["MachineID"]).OrderBy(t => t));
                // No "_Tmp" filter is needed here, since StopCollection has already removed that
                // file.
                string file = Directory.GetFiles(dir, "backup*.mdb").Single();
                // The ten refused rows stay in the backup in the order they were written.
                Assert.Equal(Enumerable.Range(0, 10).Select(i => "T" + i.ToString("00")),
                    AccessRows(file, "tag_data").Rows.Cast<DataRow>().Select(r => (string)r["MachineID"]));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void AccessFileOverItsLimitLosesItsOldestRows()
        {
            string dir = Ui.TempDir();
            // MaxMBFileSize 1 gives a limit of 1024 × 1024 bytes, the size the first loop below
            // fills to.
            MsAccessDbConnSetting setting = new MsAccessDbConnSetting("small") { Location = dir, MaxMBFileSize = 1, MinMBDiskFreeSpace = 1, FileFullDelRecordsEnabled = true };
            MainForm form = OpenProject(dir, setting, null);
            try
            {
                DataCollector collector = new DataCollector();
                CheckEverySecond(collector);
                collector.RegisterGroup(Group());
                string file = Directory.GetFiles(dir, "small*.mdb").Single(f => !f.Contains("_Tmp"));
                string tmp = Directory.GetFiles(dir, "small*_Tmp.mdb").Single();
                // A 240-character value makes each row large, so the 1 MB limit is reached
                // quickly.
                string filler = new string('x', 240);
                // Shared with the lambda, so the row after Writing continues where the writer
                // stopped and stays the newest.
                int second = 0;
                Writing(120, () =>
                {
                    while (new FileInfo(file).Length < 1024 * 1024) collector.TypeTagData(Tag(second++, value: filler));
                    // The next check finds the file full and deletes the oldest tenth of the rows until it fits.
                    while (!Messages(form).Any(m => m.StartsWith("After delete old 10% records"))) collector.TypeTagData(Tag(second++, value: filler));
                });
                // One row written after the deletion, which the asserts expect to find kept.
                collector.TypeTagData(Tag(second, value: filler));
                // The deletion brings the file below 90% of its 1 MB limit, not just under the
                // limit.
                Assert.True(new FileInfo(file).Length < 0.9 * 1024 * 1024);
                string[] kept = AccessRows(file, "tag_data").Rows.Cast<DataRow>().Select(r => (string)r["Update_Time"]).ToArray();
                Assert.DoesNotContain("080000", kept);
                // AddSeconds carries into minutes, so second 75 would be looked for as "080115".
                Assert.Contains(Start.AddSeconds(second).ToString("HHmmss"), kept);
                // The "_Tmp" file holds the same rows as the data file, so the deletion was
                // applied to both.
                Assert.Equal(kept.Length, AccessRows(tmp, "tag_data").Rows.Count);
                collector.StopCollection();
                // The "_Tmp" file exists only while collecting.
                Assert.False(File.Exists(tmp));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void FullAccessFileGoesOnInANewFileWithTheGroupsOfTheRecording()
        {
            string dir = Ui.TempDir();
            string path = OpcRecordingTests.WriteProject(dir);
            MainForm form = Ui.StartMainForm(SrcOpType.OPC);
            DataViewerForm viewer = null;
            try
            {
                // On the UI thread, the primary Access setting is changed in memory to a 1 MB
                // limit with a new file when full, before recording starts, so the recording runs
                // with these values.
                Ui.Run(() =>
                {
                    form.OpenProject(path);
                    MsAccessDbConnSetting access = (MsAccessDbConnSetting)((DatabaseProject)form.CurrentProject).PrimaryDbConnSetting;
                    access.MaxMBFileSize = 1;
                    access.FileFullNewDbFileEnabled = true;
                    form.TSMenuItemStartRecord.PerformClick();
                });
                // Data files sorted by name, without the "_Tmp" files; the first is the file
                // recording started with.
                Func<string[]> files = () => Directory.GetFiles(dir, "opclog*.mdb").Where(f => !f.Contains("_Tmp")).OrderBy(f => f).ToArray();
                // Waits until the first file holds tag rows, so recording is under way before the
                // timer is shortened.
                Assert.True(Ui.WaitFor(() => files().Length == 1 && Ui.CountRows(files()[0], "tag_data") > 0));
                // The collector used while recording sits in the form's private OPCActions; only
                // its size check is shortened.
                object actions = typeof(MainForm).GetField("opcActions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                CheckEverySecond((DataCollector)typeof(OPCActions).GetField("dbCollector", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(actions));
                // A new file is named by the second it is made in; then the file in use is filled past its limit.
                Thread.Sleep(1000);
                // Adds a blob of over 1 MB, pushing the file in use past its limit in one step.
                Fill(files()[0]);
                string next = null;
                // Waits for a second data file and for the message that it is connected.
                Assert.True(Ui.WaitFor(() => (next = files().Skip(1).FirstOrDefault()) != null &&
                    Messages(form).Contains(string.Format(TextHelper.GetString("Info.DbConnSuccess"), "MS Access : " + Path.GetFileName(next))), 30000));
                // Each group is written on its own scan, so wait for the group the viewer shows.
                Assert.True(Ui.WaitFor(() => Ui.CountRows(next, "tag_data WHERE GroupName = 'Group01'") > 0));
                Ui.Run(() => form.TSMenuItemStopRecord.PerformClick());
                // Waits until the form reports the database disconnected, so the files are free to
                // be read.
                Assert.True(Ui.WaitFor(() => form.CurrentDBState == DatabaseState.DISCONNECT));

                // The new file receives a definition row for each group of the recording, the
                // alarm group included.
                Assert.Equal(new[] { "Alarm01", "Group01", "Group02" },
                    AccessRows(next, "group_definition").Rows.Cast<DataRow>().Select(r => (string)r["GroupName"]).OrderBy(g => g));
                Ui.Run(() => form.TSMenuItemDataView.PerformClick());
                viewer = Ui.OpenForm<DataViewerForm>();
                ComboBox groups = (ComboBox)viewer.Controls.Find("groupComboBox", true).Single();
                // The viewer, opened on the new file, finds rows for Group01.
                Assert.True(Ui.Run(() =>
                {
                    viewer.OpenDatabase(next);
                    groups.SelectedItem = "Group01";
                    return viewer.Query();
                }) > 0);
            }
            finally
            {
                if (viewer != null) Ui.Run(() => viewer.Close());
                Ui.Close(form);
            }
        }

        [Fact]
        public void FullDiskDeletesAnOlderFileButNotTheFileInUse()
        {
            string dir = Ui.TempDir();
            // The name matches the "hd*.mdb" pattern of the setting, so it counts as an older file
            // of the same name.
            string older = Path.Combine(dir, "hd_2020.mdb");
            File.WriteAllText(older, "");
            // Its last write time makes it older than any file the collector creates.
            File.SetLastWriteTime(older, new DateTime(2020, 1, 1));
            // 1 << 40 MB of free space is asked for, more than any disk has, so every check finds
            // the disk full.
            MsAccessDbConnSetting setting = new MsAccessDbConnSetting("hd") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1L << 40, HDFullDelOldDbEnabled = true };
            MainForm form = OpenProject(dir, setting, null);
            try
            {
                DataCollector collector = new DataCollector();
                CheckEverySecond(collector);
                collector.RegisterGroup(Group());
                // The file in use is the new "hd" file that is neither the older one nor the
                // "_Tmp" file.
                string file = Directory.GetFiles(dir, "hd*.mdb").Single(f => f != older && !f.Contains("_Tmp"));
                string tmp = Directory.GetFiles(dir, "hd*_Tmp.mdb").Single();
                string stopped = TextHelper.GetString("Info.StopByHDUsedup");
                int second = 0;
                // Each check deletes the oldest file of the name, until only the files in use are left.
                Writing(60, () =>
                {
                    // Writing goes on until the file in use has been deleted or writing has
                    // stopped for lack of disk space; the asserts below require that it was not
                    // deleted.
                    while (File.Exists(file) && !Messages(form).Contains(stopped))
                    {
                        collector.TypeTagData(Tag(second++));
                        Thread.Sleep(100);
                    }
                });
                // The deletion of the older file is reported with its full path.
                Assert.Contains(string.Format(TextHelper.GetString("Info.DeleteOldMDB"), older), Messages(form));
                Assert.False(File.Exists(older));
                Assert.True(File.Exists(file));
                // Neither the file in use nor its "_Tmp" companion is deleted.
                Assert.True(File.Exists(tmp));
                collector.StopCollection();
            }
            finally
            {
                Ui.Close(form);
            }
        }

        static void Fill(string mdb)
        {
            // The .mdb file is a SQLite file, so it can be opened directly to grow it outside the
            // program.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + mdb))
            {
                connection.Open();
                // A zero blob of 1,100,000 bytes is more than 1024 × 1024, so a 1 MB limit is
                // passed at once; a second call on the same file would fail because the table
                // exists.
                new SqliteCommand("CREATE TABLE filler (x BLOB); INSERT INTO filler VALUES (zeroblob(1100000))", connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void FullFileWithTooFewRowsToDeleteStopsWriting()
        {
            string dir = Ui.TempDir();
            MsAccessDbConnSetting setting = new MsAccessDbConnSetting("few") { Location = dir, MaxMBFileSize = 1, MinMBDiskFreeSpace = 1, FileFullDelRecordsEnabled = true };
            MainForm form = OpenProject(dir, setting, null);
            try
            {
                DataCollector collector = new DataCollector();
                CheckEverySecond(collector);
                collector.RegisterGroup(Group());
                // The file holds only the group row plus the filler table, so it is over its limit
                // with almost no tag rows.
                Fill(Directory.GetFiles(dir, "few*.mdb").Single(f => !f.Contains("_Tmp")));
                string stopped = TextHelper.GetString("Info.MDBStopByFileSize");
                int second = 0;
                // Under ten rows there is no tenth to delete: the rule cannot be met and writing stops.
                Writing(60, () =>
                {
                    // Writing goes on until the stop message appears, or until Writing gives up
                    // after 60 seconds.
                    while (!Messages(form).Contains(stopped))
                    {
                        collector.TypeTagData(Tag(second++));
                        Thread.Sleep(100);
                    }
                });
                collector.StopCollection();
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void AccessFilesAreReopenedOncePerCloseTick()
        {
            string dir = Ui.TempDir();
            MainForm form = OpenProject(dir, new MsAccessDbConnSetting("reopen") { Location = dir, MaxMBFileSize = 100, MinMBDiskFreeSpace = 1 }, null);
            try
            {
                DataCollector collector = new DataCollector();
                System.Timers.Timer close = (System.Timers.Timer)typeof(DataCollector).GetField("accessFileCloseTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(collector);
                // One-second ticks, so the files are closed during the sleep below.
                close.Interval = 1000;
                collector.RegisterGroup(Group());
                Thread.Sleep(1500);
                // Moves the next tick an hour away, so no close falls between the writes being
                // counted.
                close.Interval = 3600000;
                int opened = 0;
                foreach (string actor in new[] { "primaryDbActor", "accessTempDbActor" })
                {
                    object dbActor = typeof(DataCollector).GetField(actor, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(collector);
                    System.Data.Common.DbConnection connection = (System.Data.Common.DbConnection)typeof(DBActor).GetField("dbConnection", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dbActor);
                    // Counts each change to Open on either connection; the counter is shared by
                    // both handlers.
                    connection.StateChange += (sender, e) => { if (e.CurrentState == ConnectionState.Open) Interlocked.Increment(ref opened); };
                }
                for (int i = 0; i < 10; i++) collector.TypeTagData(Tag(i));
                // Across both actors together, the ten writes cause a single open: later writes
                // use the connection the first one opened.
                Assert.Equal(1, opened);
                collector.StopCollection();
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void FullBackupFileGoesOnInANewFileAndTheServerComesBackAsPrimary()
        {
            string sqlDir = SqlDir();
            using (Catalog catalog = new Catalog("logdb")) catalog.Tables();
            string dir = Ui.TempDir();
            // The backup starts a new file when full, rather than deleting records.
            MsAccessDbConnSetting backup = new MsAccessDbConnSetting("backup") { Location = dir, MaxMBFileSize = 1, MinMBDiskFreeSpace = 1, FileFullNewDbFileEnabled = true };
            MainForm form = OpenProject(dir, SqlSetting(), backup);
            try
            {
                DataCollector collector = new DataCollector();
                CheckEverySecond(collector);
                // Row 0 goes to the server and connects it, so the later reconnection gives the
                // second success message ServerBackAndCopy waits for.
                collector.TypeTagData(Tag(0));
                Directory.Move(sqlDir, sqlDir + ".down");
                // The first write during the outage creates the backup file that is filled next.
                collector.TypeTagData(Tag(1));
                string full = Directory.GetFiles(dir, "backup*.mdb").Single(f => !f.Contains("_Tmp"));
                // The backup file in use is pushed over its 1 MB limit, so a size check must move
                // writing to a new file.
                Fill(full);
                string next = null;
                int second = 2;
                Writing(60, () =>
                {
                    // Writes until a second backup data file appears.
                    while ((next = Directory.GetFiles(dir, "backup*.mdb").FirstOrDefault(f => f != full && !f.Contains("_Tmp"))) == null)
                    {
                        collector.TypeTagData(Tag(second++));
                        Thread.Sleep(100);
                    }
                });

                // second is one past the last row written, so this row is new and is written after
                // the server is reconnected.
                ServerBackAndCopy(form, collector, sqlDir, Tag(second));
                Assert.Equal(SqlServer, ActiveDb(form));
                collector.StopCollection();
                // The row written after the reconnection is found on the server.
                Assert.Contains(Start.AddSeconds(second).ToString("HHmmss"), SqlRows("tag_data").Rows.Cast<DataRow>().Select(r => (string)r["Update_Time"]));
            }
            finally
            {
                Ui.Close(form);
            }
        }

        [Fact]
        public void SqlSchemaCheckRefusesMissingTables()
        {
            SqlDir();
            // Created with no tables and kept open, so tables can be added later; it is disposed
            // in finally.
            Catalog catalog = new Catalog("logdb");
            MainForm form = OpenProject(Ui.TempDir(), SqlSetting(), null);
            try
            {
                // A collector built and stopped at once is enough: its connect attempt already
                // reports the failure.
                new DataCollector().StopCollection();
                string failed = string.Format(TextHelper.GetString("Info.DbConnFailed"), SqlServer);
                // The failure text and the reason are joined by a CRLF and "Message: ".
                Assert.Contains(failed + "\r\nMessage: " + TextHelper.GetString("Info.NoTables"), Messages(form));

                // All tables but alarm_data exist now, so the check fails for a different reason
                // than before.
                catalog.Tables("alarm_data");
                MSSQLDBActor actor = new MSSQLDBActor("sa", "pw", "127.0.0.1", "1433");
                // The connect throws with the message that not all tables exist.
                Exception error = Assert.ThrowsAny<Exception>(() => actor.CreateAndConnectDB("logdb"));
                Assert.Equal(TextHelper.GetString("Info.NotAllTablesExist"), error.Message);
                actor.Dispose();
            }
            finally
            {
                catalog.Dispose();
                Ui.Close(form);
            }
        }

        [Fact]
        public void DatabaseSettingDialogStoresTheSettingsAndRefusesAnInvalidIp()
        {
            string dir = Ui.TempDir();
            // A project with no database settings, so a null primary afterwards shows that nothing
            // was stored.
            MainForm form = OpenProject(dir, null, null);
            try
            {
                // The dialog is modal, so the click is posted with BeginInvoke and Ui.Run returns
                // instead of waiting for the dialog to close.
                Ui.Run(() => form.BeginInvoke(new MethodInvoker(form.TSMenuItemDatabaseSetting.PerformClick)));
                Assert.True(Ui.WaitFor(() => Ui.OpenForm<DataBaseSettingDialog>() != null));
                DataBaseSettingDialog dialog = Ui.OpenForm<DataBaseSettingDialog>();
                Func<string, Control> find = name => dialog.Controls.Find(name, true).Single();
                Ui.Run(() =>
                {
                    DBSettingControl primary = (DBSettingControl)find("primaryDbSettingControl");
                    primary.Dbtype = DatabaseType.MsSqlServer;
                    primary.MSSqlDbName = "logdb";
                    // The last field, 300, is above 255, so the address is invalid.
                    primary.MSSqlDbIPAddress = "192.168.1.300";
                    primary.MSSqlDbPorNumber = "1433";
                    primary.MSSqlDbUsrName = "sa";
                    primary.MSSqlDbPassword = "pw";
                    DBSettingControl backup = (DBSettingControl)find("backupDbSettingControl");
                    backup.Dbtype = DatabaseType.MsAccess;
                    backup.AccessDbName = "backup";
                    backup.AccessDbLocation = dir;
                    backup.AccessDbMaxMBFilSize = 50;
                    // OK is also posted, since the message box it opens is modal too.
                    dialog.BeginInvoke(new MethodInvoker(((Button)find("btnOK")).PerformClick));
                });

                Form box = null;
                // The message box is found among the open forms by its type name.
                Assert.True(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null));
                string text = Ui.Run(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                // The message names the address in quotes.
                Assert.Equal(string.Format(TextHelper.GetString("Info.InvalidIP"), "\"192.168.1.300\""), text);
                Ui.Run(() => box.Close());
                // A refused address leaves the project's settings unchanged.
                Assert.Null(((DatabaseProject)form.CurrentProject).PrimaryDbConnSetting);

                Ui.Run(() =>
                {
                    ((DBSettingControl)find("primaryDbSettingControl")).MSSqlDbIPAddress = "192.168.1.30";
                    ((Button)find("btnOK")).PerformClick();
                });
                Assert.True(Ui.WaitFor(() => dialog.IsDisposed));
                // The project is loaded again from its file, so the values below are the ones that
                // were saved.
                DatabaseProject saved = DatabaseProject.Load(form.CurrentProject.ProjectPath);
                MsSqlDbConnSetting sql = Assert.IsType<MsSqlDbConnSetting>(saved.PrimaryDbConnSetting);
                Assert.Equal(new[] { "logdb", "192.168.1.30", "1433", "sa", "pw" }, new[] { sql.Dbname, sql.Ip, sql.Port, sql.Usrname, sql.Pwd });
                MsAccessDbConnSetting access = Assert.IsType<MsAccessDbConnSetting>(saved.SecondaryDbConnSetting);
                // MaxMBFileSize is a long, hence 50L.
                Assert.Equal(new object[] { "backup", dir, 50L }, new object[] { access.Dbname, access.Location, access.MaxMBFileSize });
                // An Access backup of a SQL Server makes room by deleting records, never by a new file.
                Assert.False(access.FileFullNewDbFileEnabled);
                Assert.True(access.FileFullDelRecordsEnabled);
            }
            finally
            {
                Ui.Close(form);
            }
        }
    }
}
