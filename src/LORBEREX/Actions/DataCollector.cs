/*
 * Writes tag, alarm and group data strings to a primary database and falls back to a secondary one
 * when a primary write fails, while a one-shot retry timer re-creates and reconnects whichever
 * actors are missing or down. When an Access file takes the writes, each row also goes to a "_Tmp"
 * Access file, and two one-minute timers only set flags that the next write acts on: a size and
 * disk-space check, or closing and reopening one of the two files. With a SQL Server primary and
 * an Access secondary, a write reached while the export state is Ready starts a background thread.
 * That thread bulk copies the Access tables to the server and deletes each copied batch from the
 * Access file. Whenever the actor taking writes changes, the main form's status label is updated
 * and DbActorChanged is raised.
 */
namespace LORBEREX.Actions
{
    using PluginCore.Localization;
    using ProjectManager.Projects.JS;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Timers;
    using System.Windows.Forms;

    /// <summary>
    /// Fields are shared by the thread calling the Type/Register methods, the thread-pool threads
    /// running the timer callbacks and the bulk copy thread. Only the timer callbacks guard against
    /// overlapping with themselves; nothing locks the actors or flags against the other threads.
    /// </summary>
    public class DataCollector
    {
        #region Members
        /// <summary>
        /// First-choice store. It stays null when there is no primary setting or its first
        /// connection failed; the retry timer then creates it. CheckIfDiskOrFileFull replaces it
        /// when a full Access file is swapped for a new one.
        /// </summary>
        private DBActor primaryDbActor;
        /// <summary>
        /// Fallback store. The constructor creates it only when a primary setting also exists;
        /// otherwise the retry timer creates it later.
        /// </summary>
        private DBActor secondaryDbActor;
        /// <summary>
        /// Built once from the primary setting on the first export and kept for later exports; each
        /// export disconnects it but does not dispose it.
        /// </summary>
        private DBActor bulkCopyDbActor;     //only Bulkcopy use this object
        /// <summary>
        /// The "_Tmp" Access file made next to each main Access file and written alongside it.
        /// There is one field for it, so each successful Access InitialDbActor call replaces it,
        /// deleting the previous temp file.
        /// </summary>
        private DBActor accessTempDbActor;
        /// <summary>
        /// Actor that took the last write, or null when none did; oldDbActor keeps the previous
        /// value so TypeInData can detect a change by reference.
        /// </summary>
        private DBActor currentDbActor;
        private DBActor oldDbActor;

        private Thread bulkCopyThread;
        /// <summary>
        /// Cycles Stop -&gt; Ready (retry timer, SQL primary with Access secondary) -&gt; Running
        /// (TypeInData, just before the thread starts) -&gt; Stop (end of BulkCopyToServer or a
        /// failed start).
        /// </summary>
        private BulkCopyState dataExportState;

        /// <summary>
        /// Fires every 20 seconds after being started, once per Start; TypeInData starts it again
        /// after each failed or fallback write.
        /// </summary>
        private System.Timers.Timer retryConnectionTimer;
        private System.Timers.Timer accessSizeCheckTimer;
        private System.Timers.Timer accessFileCloseTimer;
        /// <summary>
        /// Set by the size-check timer and consumed by the next Access write, which runs
        /// CheckIfDiskOrFileFull inline and clears it.
        /// </summary>
        private bool isAccessCheckable;
        /// <summary>
        /// Set by the file-close timer and consumed by the next Access write, which disconnects and
        /// reconnects one of the two Access files.
        /// </summary>
        private bool isAccessClosable;
        /// <summary>
        /// Toggled on each granted close: true reopens the main Access file, false reopens the temp
        /// file. It starts false, so the first grant reopens the main file.
        /// </summary>
        private bool oddEvenFlag;
        /// <summary>
        /// Cleared when a primary write fails and an Access secondary takes over; ExportTableData
        /// checks it before every batch and aborts when it is false.
        /// </summary>
        private bool isBulkCopyRunable;

        /// <summary>
        /// Re-entry guards for the three timer callbacks: 0 means idle, 1 means a callback is
        /// running, so an overlapping Elapsed call does nothing.
        /// </summary>
        private int retryConnSyncPoint;
        private int accessSizeCheckSyncPoint;
        private int accessFileCloseSyncPoint;
        #endregion

        /// <summary>
        /// Raised after a full Access file is replaced by a fresh, empty one.
        /// </summary>
        public event EventHandler GroupAndTagIsNeeded;
        /// <summary>
        /// Raised when Access writing is halted because a size or disk rule could not be met.
        /// </summary>
        public event EventHandler DbActorStoped;
        /// <summary>
        /// Carries a type code (1 primary, 2 secondary, 0 none or other) and the actor's text.
        /// </summary>
        public event EventHandler<DBChangedEventArgs> DbActorChanged;

        #region Construct & Init
        /// <summary>
        /// Actors are connected here, but the timers stay stopped until TypeInData first starts
        /// them.
        /// </summary>
        public DataCollector()
        { 
            //set database state to INIT
            Globals.MainForm.CurrentDBState = DatabaseState.INIT;
            Globals.MainForm.UI_SetDatabaseState(DatabaseState.INIT);

            //initial DbActors parameters
            DatabaseProject dbProject = (DatabaseProject)Globals.CurrentProject;
            // Runs before the actors are created so Access files are made in an existing folder,
            // falling back to the project directory.
            FixedAccessDbLocation(dbProject.PrimaryDbConnSetting, dbProject.SecondaryDbConnSetting);

            if (dbProject.PrimaryDbConnSetting != null)
            {
                // A failed connection leaves the field null; the retry timer later tries again
                // without error messages.
                primaryDbActor = InitialDbActor(ref dbProject.PrimaryDbConnSetting, true);
                if (dbProject.SecondaryDbConnSetting != null)
                {
                    secondaryDbActor = InitialDbActor(ref dbProject.SecondaryDbConnSetting, true);
                }
            }
            else if (dbProject.SecondaryDbConnSetting == null)  // both of two Db connection setting are NULL
            {
                //set database state to NONE(No setting)
                Globals.MainForm.UI_SetDatabaseState(DatabaseState.NONE);
                Globals.MainForm.CurrentDBState = DatabaseState.NONE;
            }

            //construct and initial timers
            retryConnectionTimer = new System.Timers.Timer();
            retryConnectionTimer.Enabled = false;
            // One shot: it fires once per Start, and TypeInData restarts it whenever a write
            // cannot reach the primary.
            retryConnectionTimer.AutoReset = false;
            retryConnectionTimer.Interval = 20000;  //uint:ms
            retryConnectionTimer.Elapsed += new ElapsedEventHandler(retryConnectionTimer_Elapsed);

            accessSizeCheckTimer = new System.Timers.Timer();
            accessSizeCheckTimer.Enabled = false;
            // AutoReset is left at its default of true, so once started this timer fires every
            // minute until stopped.
            accessSizeCheckTimer.Interval = 60000;
            accessSizeCheckTimer.Elapsed += new ElapsedEventHandler(sizeCheckTimer_Elapsed);

            accessFileCloseTimer = new System.Timers.Timer();
            accessFileCloseTimer.Enabled = false;
            accessFileCloseTimer.Interval = 60000;
            accessFileCloseTimer.Elapsed += new ElapsedEventHandler(accessFileCloseTimer_Elapsed);
        }

        /// <summary>
        /// Returns a connected actor or null on failure, logging success always and failure only
        /// when enableErrInfo is true. Types other than MsAccess and MsSqlServer fall through the
        /// switch and return null.
        /// </summary>
        private DBActor InitialDbActor(ref DbConnSetting dbConnSetting, bool enableErrInfo)
        {
            DBActor dbActor = null;

            switch (dbConnSetting.Type)
            {
                case DatabaseType.MsAccess:
                    //at first, create an unique file to backup data for avoiding overwriting original file(named ""XX.mdb") after reinit database or restart program
                    //this file will be backup when next backup operate success it contents repeated data as previous file attempter to write. 
                    string dateStr = DateTime.Now.ToString("yyyyMMddHHmmss");
                    MsAccessDbConnSetting accessSettings = (MsAccessDbConnSetting)dbConnSetting;                

                    MSAccessDBActor mainAccessDbActor = new MSAccessDBActor();
                    MSAccessDBActor tempAccessDbActor = new MSAccessDBActor();
                    try
                    {
                        // The temp file is created first; if either creation throws a DbException,
                        // both are disconnected and accessTempDbActor keeps its previous value.
                        // Other exception types are not caught in this branch.
                        tempAccessDbActor.CreateAndConnectDB(accessSettings.Dbname + dateStr + "_Tmp", accessSettings.Location);
                        mainAccessDbActor.CreateAndConnectDB(accessSettings.Dbname + dateStr, accessSettings.Location);   
                        // The previous temp file is deleted only after both new files exist, so a
                        // failure never leaves the field pointing at a deleted file.
                        if (accessTempDbActor != null)
                        {
                            ((MSAccessDBActor)accessTempDbActor).DeleteDBFile();
                            accessTempDbActor.Dispose();
                        }
                        accessTempDbActor = tempAccessDbActor;

                        dbActor = mainAccessDbActor;
                        string info = string.Format(TextHelper.GetString("Info.DbConnSuccess"),mainAccessDbActor.ToString());
                        Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                    }
                    catch (System.Data.Common.DbException ex)
                    {
                        tempAccessDbActor.DisconnectDatabase();
                        mainAccessDbActor.DisconnectDatabase();
                        if (enableErrInfo)
                        {
                            string infoWithErrMessage = string.Format(TextHelper.GetString("Info.DbConnFailed"), mainAccessDbActor.ToString());
                            Globals.MainForm.OutputMsgList.AddMsgByTime(infoWithErrMessage + "\r\nMessage: " + ex.Message);

                        }
                    }
                    break;
                // Unlike the Access branch, this branch also catches every other exception type,
                // so a SQL failure always ends in a null return.
                case DatabaseType.MsSqlServer:
                    MsSqlDbConnSetting sqlSettings = (MsSqlDbConnSetting)dbConnSetting;
                    MSSQLDBActor sqlDbActor = new MSSQLDBActor(sqlSettings.Usrname, sqlSettings.Pwd, sqlSettings.Ip, sqlSettings.Port);
                    try
                    {
                        sqlDbActor.CreateAndConnectDB(sqlSettings.Dbname);
                        
                        dbActor = sqlDbActor;
                        string info = string.Format(TextHelper.GetString("Info.DbConnSuccess"), sqlDbActor.ToString());
                        Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                    }
                    catch (System.Data.Common.DbException ex)
                    {
                        sqlDbActor.DisconnectDatabase();
                        if (enableErrInfo)
                        {
                            string infoWithErrMessage = string.Format(TextHelper.GetString("Info.DbConnFailed"), sqlDbActor.ToString());
                            Globals.MainForm.OutputMsgList.AddMsgByTime(infoWithErrMessage + "\r\nMessage: " + ex.Message);
                        }

                    }
                    catch (System.Exception ex)
                    {
                        sqlDbActor.DisconnectDatabase();
                        if (enableErrInfo)
                        {
                            string infoWithErrMessage = string.Format(TextHelper.GetString("Info.DbConnFailed"), sqlDbActor.ToString());
                            Globals.MainForm.OutputMsgList.AddMsgByTime(infoWithErrMessage + "\r\nMessage: " + ex.Message);
                        }
                    }
                    break;
            }
            return dbActor;
        }
        #endregion

        //This method will be call when program terminate
        public void StopCollection()
        {
            // The warning is shown through Invoke on the main form's thread; the bulk copy thread
            // is neither stopped nor awaited and, as a background thread, does not keep the
            // process alive.
            if (bulkCopyDbActor != null && dataExportState == BulkCopyState.Running)
            {
                string title = TextHelper.GetString("Title.WarningDialog");
                string info = TextHelper.GetString("Info.BackupInterruptedByClose");
                Globals.MainForm.Invoke(new MethodInvoker(() =>
                {
                    MessageBox.Show(Globals.MainForm, info, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }));
            }
            
            if (primaryDbActor != null)
            {
                primaryDbActor.DisconnectDatabase();
                primaryDbActor.Dispose();
            }

            if (secondaryDbActor != null)
            {
                secondaryDbActor.DisconnectDatabase();
                secondaryDbActor.Dispose();
            }
            // Only the temp Access file is deleted at shutdown; the main Access files stay on
            // disk.
            if (accessTempDbActor != null) 
            { 
                ((MSAccessDBActor)accessTempDbActor).DeleteDBFile();
                accessTempDbActor.Dispose();
            }

            // Timers are stopped before disposal so no callback starts after the actors are
            // released.
            if (retryConnectionTimer != null)
            {
                retryConnectionTimer.Stop();
                retryConnectionTimer.Dispose();
            }
            if (accessSizeCheckTimer != null)
            {
                accessSizeCheckTimer.Stop();
                accessSizeCheckTimer.Dispose();
            }
            if (accessFileCloseTimer != null)
            {
                accessFileCloseTimer.Stop();
                accessFileCloseTimer.Dispose();
            }

            string stopInfo = TextHelper.GetString("Info.StopCollectData");
            Globals.MainForm.OutputMsgList.AddMsgByTime(stopInfo);
        }

        #region Write Data Public Methods

        /// <summary>
        /// Each public writer only picks a table name; all routing, fallback and Access upkeep
        /// happens in TypeInData.
        /// </summary>
        public void TypeTagData(string tagdatastr)
        { 
            TypeInData(TableName.TagData, tagdatastr);
        }

        public void TypeAlarmData(string alarmdatastr)
        {
            TypeInData(TableName.AlarmData, alarmdatastr);
        }

        public void RegisterGroup(string datastr)
        {
            TypeInData(TableName.GroupDef, datastr);
        }

        public void RegisterTag(string datastr)
        {
            //tag_definition is irrelevant table, keep this method prepare for in future.
        }
        #endregion

        /// <summary>
        /// Tries three routes in turn: the connected primary; on a primary failure, the secondary,
        /// reconnecting it first if needed; and, when there is no usable primary, the connected
        /// secondary. After any route it compares the old and current actors to raise a change,
        /// then appends a debug log line.
        /// </summary>
        private void TypeInData(string tablename,string datastr)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            if (primaryDbActor != null && primaryDbActor.IsConnected)
            {
                try
                {
                    //if primaryDbActor is connected, disable retry connection timer.
                    if (retryConnectionTimer.Enabled)
                    {
                        Console.WriteLine("retryConnectionTimer");
                        retryConnectionTimer.Stop();
                    }
                    
                    //write data to primary db source
                    if (primaryDbActor is MSAccessDBActor)
                    {
                        if (!accessSizeCheckTimer.Enabled)
                        {
                            accessSizeCheckTimer.Start();
                        }
                        if (!accessFileCloseTimer.Enabled)
                        {
                            accessFileCloseTimer.Start();
                        }

                        if (isAccessCheckable)
                        {
                            DatabaseProject dbproject = (DatabaseProject)Globals.MainForm.CurrentProject;

                            // This may replace primaryDbActor with a new file's actor or
                            // disconnect it, and the steps below then use the new field value.
                            CheckIfDiskOrFileFull((MsAccessDbConnSetting)dbproject.PrimaryDbConnSetting, (MSAccessDBActor)primaryDbActor);                            
                            isAccessCheckable = false;
                        }
                        if (isAccessClosable)
                        {
                            if (oddEvenFlag)
                            {
                                primaryDbActor.DisconnectDatabase();
                                primaryDbActor.ResumeConnectDatabase();
                            }
                            else
                            {
                                accessTempDbActor.DisconnectDatabase();
                                accessTempDbActor.ResumeConnectDatabase();
                            }
                            isAccessClosable = false;
                        }                        

                        // The temp insert's result is not checked; only the main insert at the end
                        // decides whether this write counts as successful.
                        accessTempDbActor.InsertData(tablename, datastr);
                    }
                    else if (primaryDbActor is MSSQLDBActor)
                    {
                        //stop timer 
                        if (accessSizeCheckTimer.Enabled)
                        {
                            accessSizeCheckTimer.Stop();
                        }
                        if (accessFileCloseTimer.Enabled)
                        {
                            accessFileCloseTimer.Stop();
                        }

                        // An export starts only from a write on a connected SQL primary, and only
                        // after the retry timer has moved the state from Stop to Ready.
                        if (secondaryDbActor != null && secondaryDbActor is MSAccessDBActor)
                        {
                            //Enalbe data bulkcopy while previous state was stop
                            if (dataExportState == BulkCopyState.Ready)
                            {
                                //set bulkCopyDbActor state to Running before start, avoid to write new data to this access file
                                dataExportState = BulkCopyState.Running;

                                // This is cleared when a primary write fails, which makes
                                // ExportTableData abort. It is set before the thread starts.
                                isBulkCopyRunable = true;
                                
                                //data transfer between two DataActors
                                bulkCopyThread = new Thread(new ThreadStart(this.BulkCopyToServer));
                                bulkCopyThread.IsBackground = true;
                                bulkCopyThread.Priority = ThreadPriority.Normal;
                                bulkCopyThread.Name = "bulkCopy";                               
                                bulkCopyThread.Start();
                            }
                        }
                    }

                    // A false return is turned into an exception so refused and thrown inserts
                    // take the same fallback path.
                    if (!primaryDbActor.InsertData(tablename, datastr))
                    {
                        throw new Exception();
                    }
                    oldDbActor = currentDbActor;
                    currentDbActor = primaryDbActor; 
                }
                catch (Exception ex)
                {
                    string info = TextHelper.GetString("Info.PrimaryDbDisconnect");                                        
                    if (!retryConnectionTimer.Enabled)  //enable retry connection timer while exception occurred
                    {
                        // The retry timer is the only thing that reconnects the primary; the next
                        // successful primary write stops it again.
                        retryConnectionTimer.Start();
                    }
                    
                    //We dont know the primaryDBActor is whether or not disconnected, only retryConnectionTimer know it.

                    //write to secondaryDbActor when primaryDbActor abnormal and secondaryDbActor is connected.
                    if (secondaryDbActor != null && secondaryDbActor.IsConnected == false)
                    {                        
                        secondaryDbActor.ResumeConnectDatabase();

                        if (secondaryDbActor.IsConnected)
                        {
                            string connectedInfo = string.Format(TextHelper.GetString("Info.DbConnSuccess"), secondaryDbActor.ToString());
                            Globals.MainForm.OutputMsgList.AddMsgByTime(connectedInfo);
                        }
                    }

                    if (secondaryDbActor != null && secondaryDbActor.IsConnected)
                    {
                        Globals.MainForm.OutputMsgList.AddMsgByTime(info + TextHelper.GetString("Info.WriteToSecondaryDb"));

                        // Switching to an Access secondary aborts any running export at its next
                        // batch check, and this writing thread then blocks for 10 seconds before
                        // inserting.
                        if (secondaryDbActor is MSAccessDBActor)
                        {
                            if (!accessSizeCheckTimer.Enabled)
                            {
                                accessSizeCheckTimer.Start();
                            }
                            if (!accessFileCloseTimer.Enabled)
                            {
                                accessFileCloseTimer.Start();
                            }                            

                            isBulkCopyRunable = false;                            
                            Thread.Sleep(10000);
                        }

                        // Failures here are only logged. A false return sets currentDbActor to
                        // null, while a thrown exception skips both assignments and leaves the
                        // previous values in place.
                        try
                        {
                            if (!secondaryDbActor.InsertData(tablename, datastr))
                            {
                                oldDbActor = currentDbActor;
                                currentDbActor = null;
                                throw new Exception();
                            }
                                oldDbActor = currentDbActor;
                                currentDbActor = secondaryDbActor;
                        }
                        catch (Exception ex2)
                        {
                            string disconnectInfo = TextHelper.GetString("Info.SecondaryDbDisconnect");                            
                            Globals.MainForm.OutputMsgList.AddMsgByTime(disconnectInfo);
                        }
                    }

                    // With no secondary configured, the write is lost and currentDbActor becomes
                    // null, which reports no active database.
                    if (secondaryDbActor == null)
                    {
                        oldDbActor = currentDbActor;
                        currentDbActor = null;                        
                        Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                    }
                }
            }
            else
            {
                // Reached when the primary is null or disconnected. The retry timer is started for
                // it, and an Access secondary gets the same check, reopen and temp-write handling
                // as an Access primary.
                if (secondaryDbActor != null && secondaryDbActor.IsConnected)
                {                  
                    try 
                    {
                        //write data to access database
                        if (!retryConnectionTimer.Enabled)  //enable retry connection timer while exception occurred
                        {
                            retryConnectionTimer.Start();
                        }

                        //Microsoft.Jet.OLEDB.4.0 does not support multi-thread and the file size must be less then 2G
                        if (secondaryDbActor is MSAccessDBActor)
                        {
                            if (!accessSizeCheckTimer.Enabled)
                            {
                                accessSizeCheckTimer.Start();
                            }
                            if (!accessFileCloseTimer.Enabled)
                            {
                                accessFileCloseTimer.Start();
                            }
                       
                            if (isAccessCheckable)
                            {
                                DatabaseProject dbproject = (DatabaseProject)Globals.MainForm.CurrentProject;

                                // The secondary's own setting is passed, so its size limits and
                                // delete options apply rather than the primary's.
                                CheckIfDiskOrFileFull((MsAccessDbConnSetting)dbproject.SecondaryDbConnSetting, (MSAccessDBActor)secondaryDbActor);
                                isAccessCheckable = false;
                            }
                            if (isAccessClosable)
                            {
                                if (oddEvenFlag)
                                {
                                    secondaryDbActor.DisconnectDatabase();
                                    secondaryDbActor.ResumeConnectDatabase();
                                }
                                else
                                {
                                    accessTempDbActor.DisconnectDatabase();
                                    accessTempDbActor.ResumeConnectDatabase();
                                }
                                isAccessClosable = false;
                            }

                            accessTempDbActor.InsertData(tablename,datastr);
                        }

                        if (!secondaryDbActor.InsertData(tablename, datastr))
                        {
                            oldDbActor = currentDbActor;
                            currentDbActor = null;
                            throw new Exception();
                        }
                            oldDbActor = currentDbActor;
                            currentDbActor = secondaryDbActor;  
                        
                    }
                    catch (Exception ex)
                    {
                        string infostr = TextHelper.GetString("Info.SecondaryDbDisconnect");
                        Globals.MainForm.OutputMsgList.AddMsgByTime(infostr);
                    }
                }
                else
                {
                    // Nothing can be written: the data is dropped and the retry timer will try to
                    // create or reconnect both actors.
                    oldDbActor = currentDbActor;
                    currentDbActor = null;

                    if (!retryConnectionTimer.Enabled)  //enable retry connection timer while exception occurred
                    {
                        retryConnectionTimer.Start();
                    }
                }
            }

            // Reference comparison: for example, after a fallback period, a successful primary
            // write makes oldDbActor the secondary and currentDbActor the primary, which raises a
            // change with type 1.
            if (!object.ReferenceEquals(oldDbActor, currentDbActor))
            {
                DbActorIsChanged();
            }

            sw.Stop();
            sw.Reset();
            ///////////Write log after datastorage over
            string logstr = "INSERT INTO " + tablename + " VALUES ( "+datastr+" )" + "\r\n";

            // The debug log is appended only while smsdb_debug.ini exists in the application
            // folder.
            string file = Application.StartupPath + "\\smsdb_debug.ini";
            string debug_file = Application.StartupPath + "\\smsdb_debug_log.txt";
            if (File.Exists(file))
            {
                using (FileStream fs = File.Open(debug_file, FileMode.Append))
                {
                    char[] chars = logstr.ToCharArray();
                    byte[] bytes = new byte[chars.Length];
                    // Each char is cast to one byte, keeping its low 8 bits; for characters up to
                    // U+00FF this gives Latin-1 text.
                    for (int i = 0; i < chars.Length; i++) //convert char to byte
                    {
                        bytes[i] = (byte)chars[i];
                    }
                    fs.Write(bytes, 0, bytes.Length);

                    fs.Close();
                }
            }          
        }

        /// <summary>
        /// Runs the file-size rules and then the disk-space rules in the same call, so a stop from
        /// the first check does not skip the second. Any exception from either part is reported as
        /// an error and not rethrown.
        /// </summary>
        private void CheckIfDiskOrFileFull(MsAccessDbConnSetting accessDbSetting,MSAccessDBActor accessDbActor)
        {
            // Megabyte settings become bytes; for example, MaxMBFileSize 2000 gives 2,097,152,000
            // bytes, and the full threshold below is 0.999 of that, 2,095,054,848 bytes.
            long accessMaxFileSize = accessDbSetting.MaxMBFileSize * 1024L * 1024L;
            long minDiskFreeSpace = accessDbSetting.MinMBDiskFreeSpace * 1024L * 1024L;
            bool fileFullNewDbFileEnabled = accessDbSetting.FileFullNewDbFileEnabled;
            bool fileFullDelRecordsEnabled = accessDbSetting.FileFullDelRecordsEnabled;
            bool HDFullDelOldRecordsEnabled = accessDbSetting.HDFullDelOldRecordsEnabled;
            bool HDFullDelOldDbEnabled = accessDbSetting.HDFullDelOldDbEnabled;
            try
            {
                // This changes the stored setting itself, so later checks and new files use the
                // project directory.
                if (!Directory.Exists(accessDbSetting.Location))
                {
                    accessDbSetting.Location = Globals.CurrentProject.Directory;
                }

                string dir = accessDbSetting.Location;
                string fullpath = Path.Combine(dir, accessDbActor.FileName);
                DirectoryInfo dirInfo = new DirectoryInfo(dir);
                // The root of the folder, such as a drive letter with its backslash, selects the
                // drive whose free space is measured.
                string driveName = dirInfo.Root.Name;
                FileInfo fileInfo = new FileInfo(fullpath);
                long fileSize = fileInfo.Length;
                DriveInfo driverInfo;

                //if both of these options were unchecked, take no any actions.

                //File size exceeded limit, when 99% adn over stop database action:
                //1st. delete all data & file and then create a new database file.
                //2nd. delete old data as we need.
                if (fileSize >= accessMaxFileSize * 0.999)
                {
                    bool normalProcess = false;

                    // The checked actor is dropped and the shared temp file deleted. A new main
                    // and temp pair is created, and whichever field held the checked actor takes
                    // the new one. If creation fails, that field becomes null and the retry timer
                    // recreates it.
                    if (fileFullNewDbFileEnabled)   //delete all record from primary database and then create a new one.
                    {
                        accessDbActor.DisconnectDatabase();
                        ((MSAccessDBActor)accessTempDbActor).DeleteDBFile();
                        DbConnSetting accessSetting = accessDbSetting;
                        DBActor newDbActor = InitialDbActor(ref accessSetting, true);
                        if (object.ReferenceEquals(accessDbActor, secondaryDbActor))
                        {
                            secondaryDbActor = newDbActor;
                        }
                        else
                        {
                            primaryDbActor = newDbActor;
                        }

                        GroupAndTagNeededEvent();

                        oldDbActor = currentDbActor;
                        currentDbActor = newDbActor;

                        normalProcess = true;

                        //check hard driver free space               
                        driverInfo = new DriveInfo(driveName);
                        // After a new file is started, an alarm is raised when the drive could not
                        // hold another file of the maximum size.
                        if (driverInfo.AvailableFreeSpace <= accessMaxFileSize)
                        {
                            string info = TextHelper.GetString("Info.MDBFreeSpaceNotEnough");
                            Globals.MainForm.OutputMsgList.AddAlarm(info);
                        }
                    }
                    else if (fileFullDelRecordsEnabled) //delete some data from current db file
                    {
                        normalProcess = TruncateAccessFile(accessDbActor, accessMaxFileSize, minDiskFreeSpace, fullpath);
                    }

                    // With neither file-full option enabled, or a failed truncation, both Access
                    // files are disconnected and listeners are told writing stopped.
                    if (!normalProcess)
                    {
                        string info = TextHelper.GetString("Info.MDBStopByFileSize");
                        Globals.MainForm.OutputMsgList.AddAlarm(info);

                        accessDbActor.DisconnectDatabase();
                        accessTempDbActor.DisconnectDatabase();

                        DbActorIsStoped();
                    }
                }

                //Hard drivers free space below threshold, stop database action:
                //1st. delete old database and then create a new one at next check cycle.
                //2nd. delete old data as we need.
                //here must reflash each time for get the current free size          
                driverInfo = null;
                driverInfo = new DriveInfo(driveName);
                long availableFreeSpace = driverInfo.AvailableFreeSpace;//availableFreeSpace has contain the length of current database file
                if (availableFreeSpace <= minDiskFreeSpace)
                {
                    dirInfo.Refresh();
                    bool normalProcess=false;
                    // The pattern matches every main and "_Tmp" file sharing this database name in
                    // the folder itself, not in subfolders.
                    string deletefile = accessDbSetting.Dbname + "*.mdb";
                    if (HDFullDelOldDbEnabled)
                    {
                        //select oldest file
                        FileInfo oldestfile = null;
                        FileInfo[] fileInfoArr = dirInfo.GetFiles(deletefile, SearchOption.TopDirectoryOnly);
                        // Keeps the file with the earliest creation time; on equal times the first
                        // one listed wins.
                        foreach (FileInfo fInfo in fileInfoArr)
                        {
                            if (oldestfile == null)
                            {
                                oldestfile = fInfo;                                
                            }                                
                            else
                            {
                                if (fInfo.CreationTime.CompareTo(oldestfile.CreationTime) < 0)
                                {
                                    oldestfile = fInfo;
                                }
                            }                                
                        }
                        // The oldest file is deleted unless it is the file in use or its _Tmp copy.
                        // Otherwise the code falls back to truncating when that is enabled.
                        if (!oldestfile.Name.Equals(accessDbActor.FileName) && !oldestfile.Name.Equals(((MSAccessDBActor)accessTempDbActor).FileName))
                        {
                            string info = string.Format(TextHelper.GetString("Info.DeleteOldMDB"), oldestfile.FullName);
                            Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                            File.Delete(oldestfile.FullName);

                            normalProcess = true;
                        }
                        else if (HDFullDelOldRecordsEnabled && !normalProcess)  //truncate current MDB file
                        {                            
                            normalProcess = TruncateAccessFile(accessDbActor, accessMaxFileSize, minDiskFreeSpace, fullpath);
                        }
                    }
                    else if (HDFullDelOldRecordsEnabled)  //truncate current MDB file
                    {                        
                        normalProcess = TruncateAccessFile(accessDbActor, accessMaxFileSize, minDiskFreeSpace, fullpath);
                    }

                    // Reached when no option is enabled, no old file could be deleted and
                    // truncation was not possible or failed.
                    if (!normalProcess)
                    {
                        string info = TextHelper.GetString("Info.StopByHDUsedup");
                        Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                        accessDbActor.DisconnectDatabase();
                        accessTempDbActor.DisconnectDatabase();
                        DbActorIsStoped();
                    }
                }
            }
            catch (System.Exception e)
            {
                string info = string.Format(TextHelper.GetString("Info.MDBCheckException"), e.Message);
                Globals.MainForm.OutputMsgList.AddError(info);
            }

            isAccessCheckable = false;
        }

        /// <summary>
        /// Returns false without deleting anything when the file is under 90% of its limit and free
        /// space is under half the minimum. Otherwise it deletes up to a cutoff time from both the
        /// main and temp files, repeating until both targets are met, and returns true.
        /// </summary>
        private bool TruncateAccessFile(MSAccessDBActor accessDbActor, long accessMaxFileSize, long minDiskFreeSize, string fullpath)
        {
            FileInfo fileinfo = new FileInfo(fullpath);
            DirectoryInfo dirInfo = fileinfo.Directory;
            DriveInfo driveInfo = new DriveInfo(dirInfo.Root.Name);

            long oldlength = fileinfo.Length;
            long newlength = fileinfo.Length;

            string maxdatetimeStr = string.Empty;
            // The ratio is rounded to one decimal place; for example, a 1000 MB minimum with 440
            // MB free gives 0.44, rounded to 0.4, which is below 0.5.
            double fsRatio = Math.Round((double)driveInfo.AvailableFreeSpace / (double)minDiskFreeSize, 1);
            //if defined delete rules were full filled then delete data, otherwise return false that will let program stop.
            if (oldlength < accessMaxFileSize * 0.9 && fsRatio < 0.5)
            {
                return false;
            }
            else
            {
                //delete top 10% priority data until to requirement of file size or disk space
                while (newlength >= accessMaxFileSize * 0.9 || driveInfo.AvailableFreeSpace < minDiskFreeSize * 0.9)
                {
                    maxdatetimeStr = accessDbActor.GetTopTenPercentMaxDateTime();

                    // When no cutoff time comes back, nothing is left to delete and the rules
                    // cannot be met, which lets the program stop.
                    if (!string.IsNullOrEmpty(maxdatetimeStr))
                    {
                        maxdatetimeStr = "'" + maxdatetimeStr + "'";
                        // The same quoted cutoff is applied to the temp file so both files drop
                        // the same range of records.
                        accessDbActor.TruncateFile(maxdatetimeStr);
                        ((MSAccessDBActor)accessTempDbActor).TruncateFile(maxdatetimeStr);
                    }
                    else
                    {
                        return false;
                    }

                    // FileInfo caches its length, so it must be refreshed to see the file size
                    // after deletion.
                    fileinfo.Refresh();
                    newlength = fileinfo.Length;

                    string info = "After delete old 10% records in current file, File size: " + (newlength / 1024) + " KB";
                    Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                }
                return true;
            }
        }

        //Access file may be not existed, fixed up it to project root.
        public static bool FixedAccessDbLocation(DbConnSetting primDbSetting, DbConnSetting sndDbSetting)
        {
            bool hasChanged = false;
            if (primDbSetting != null && primDbSetting.Type == DatabaseType.MsAccess)
            {
                MsAccessDbConnSetting accessSetting = primDbSetting as MsAccessDbConnSetting;
                if (accessSetting != null && !Directory.Exists(accessSetting.Location))
                {
                    accessSetting.Location = Globals.CurrentProject.Directory;
                    string info = TextHelper.GetString("Info.PrimaryDbLocationNotExisted");
                    Globals.MainForm.OutputMsgList.AddWarning(string.Format(info, Globals.CurrentProject.Directory));
                    hasChanged = true;
                }
            }

            if (sndDbSetting != null && sndDbSetting.Type == DatabaseType.MsAccess)
            {
                MsAccessDbConnSetting accessSetting = sndDbSetting as MsAccessDbConnSetting;
                if (accessSetting != null && !Directory.Exists(accessSetting.Location))
                {
                    accessSetting.Location = Globals.CurrentProject.Directory;
                    string info = TextHelper.GetString("Info.SecondaryDbLocationNotExisted");
                    Globals.MainForm.OutputMsgList.AddWarning(string.Format(info, Globals.CurrentProject.Directory));
                    hasChanged = true;
                }
            }
            return hasChanged;
        }

        #region Timer Event Functions
        /// <summary>
        /// Runs on a thread-pool thread and does not restart itself. It creates any missing actors
        /// without error messages, reconnects disconnected ones and, when allowed, arms a pending
        /// export.
        /// </summary>
        private void retryConnectionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            int originSyncPoint = Interlocked.CompareExchange(ref retryConnSyncPoint, 1, 0);
            if (originSyncPoint == 0)
            {
                DatabaseProject dbproject = (DatabaseProject)Globals.CurrentProject;

                //if db actor not initialized, initial first.
                if (primaryDbActor == null && dbproject.PrimaryDbConnSetting != null)
                {
                    primaryDbActor = InitialDbActor(ref dbproject.PrimaryDbConnSetting,false);
                    if(primaryDbActor!=null)
                    	Trace.WriteLine("primaryDbActor come back");
                }
                if (secondaryDbActor == null && dbproject.SecondaryDbConnSetting != null)
                {
                    secondaryDbActor = InitialDbActor(ref dbproject.SecondaryDbConnSetting,false);
                }

                //check db connection again
                if (primaryDbActor != null && !primaryDbActor.IsConnected)
                {
                    bool permitConntected = true;
                    // A pending check or reopen will disconnect and reconnect the Access file on
                    // the next write, so reconnecting it here is deferred.
                    if (primaryDbActor is MSAccessDBActor)
                    {
                        if (isAccessClosable || isAccessCheckable)
                        {
                            //check program will close and open file, can't reconnect now
                            permitConntected = false;
                        }
                    }

                    if (permitConntected)
                    {
                        primaryDbActor.ResumeConnectDatabase();

                        if (primaryDbActor.IsConnected)
                        {
                            string info = string.Format(TextHelper.GetString("Info.DbConnSuccess"), primaryDbActor.ToString());
                            Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                        }
                    }
                }
                if (secondaryDbActor != null && !secondaryDbActor.IsConnected)
                {
                    secondaryDbActor.ResumeConnectDatabase();

                    if (secondaryDbActor.IsConnected)
                    {
                        string info = string.Format(TextHelper.GetString("Info.DbConnSuccess"), secondaryDbActor.ToString());
                        Globals.MainForm.OutputMsgList.AddMsgByTime(info);
                    }
                }

                // Arming happens on every firing while the state is Stop; the export itself starts
                // only on the next write that reaches the SQL primary.
                if (primaryDbActor is MSSQLDBActor && secondaryDbActor is MSAccessDBActor && dataExportState == BulkCopyState.Stop)
                {
                    dataExportState = BulkCopyState.Ready;
                }
                // A plain write releases the guard taken by CompareExchange, letting the next
                // firing run.
                retryConnSyncPoint = 0;
            }
        }

        private void sizeCheckTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            int originSyncPoint = Interlocked.CompareExchange(ref accessSizeCheckSyncPoint, 1, 0);
            if (originSyncPoint == 0)
            {
                // No size check is requested while an export runs, because the export reads and
                // deletes rows in the Access file.
                if (dataExportState == BulkCopyState.Running)
                {
                    isAccessCheckable = false;
                }
                else
                {
                    isAccessCheckable = true;
                }

                accessSizeCheckSyncPoint = 0;
            }
        }

        private void accessFileCloseTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            int originSyncPoint = Interlocked.CompareExchange(ref accessFileCloseSyncPoint, 1, 0);
            if (originSyncPoint == 0)
            {
                // A close is refused during an export or while a size check is pending, so the two
                // file operations never come due together.
                if (dataExportState == BulkCopyState.Running || isAccessCheckable)
                {
                    isAccessClosable = false;
                }
                else
                {
                    isAccessClosable = true;
                    oddEvenFlag = !oddEvenFlag;
                }

                accessFileCloseSyncPoint = 0;
            }
        }
        #endregion

        #region Data transfer monthd
        /// <summary>
        /// Runs on the bulk copy thread. It pauses the Access timers and clears their flags, copies
        /// the group, alarm and tag tables to the server, and compacts the Access secondary if not
        /// aborted. It then returns the state to Stop and restarts both timers.
        /// </summary>
        private void BulkCopyToServer()
        {
            //create bulkCopyDbActor
            if (accessSizeCheckTimer.Enabled)
            {
                accessSizeCheckTimer.Stop();
                isAccessCheckable = false;
            }
            if (accessFileCloseTimer.Enabled)
            {
                accessFileCloseTimer.Stop();
                isAccessClosable = false;
            }

            if (bulkCopyDbActor == null)
            {
                DatabaseProject dbproject = (DatabaseProject)Globals.CurrentProject;
                if (dbproject.PrimaryDbConnSetting.Type == DatabaseType.MsSqlServer)
                {
                    // A separate server connection from primaryDbActor is used for the bulk copy,
                    // with failure messages suppressed.
                    bulkCopyDbActor = InitialDbActor(ref dbproject.PrimaryDbConnSetting, false);

                    if (bulkCopyDbActor == null)
                    {
                        //error handle
                        string info = TextHelper.GetString("Info.FailedBulkcopy");
                        Globals.MainForm.OutputMsgList.AddError(info);

                        //bulkcopy has failed, try to initial output file.
                        if (dataExportState == BulkCopyState.Running)
                        {
                            dataExportState = BulkCopyState.Stop;
                        }

                        accessSizeCheckTimer.Start();
                        accessFileCloseTimer.Start();
                        return;
                    }
                }
            }

            if (!bulkCopyDbActor.IsConnected)
            {
                bulkCopyDbActor.ResumeConnectDatabase();
            }

            string startInfo = TextHelper.GetString("Info.StartCopyToPrimary");
            Globals.MainForm.OutputMsgList.AddMsgByTime(startInfo);

            try
            {
                using (SqlBulkCopy bcp = ((MSSQLDBActor)bulkCopyDbActor).CreateSqlBulkCopy())
                {
                    // Batches of 10 rows match the 10-row slices ExportTableData sends, and the
                    // timeout is 60 seconds per operation.
                    bcp.BatchSize = 10;
                    bcp.BulkCopyTimeout = 60;
                    bcp.NotifyAfter = 10;
                    //Copy table data one by one
                    ExportTableData(TableName.GroupDef, bcp);
                    ExportTableData(TableName.AlarmData, bcp);
                    ExportTableData(TableName.TagData, bcp);
                }

                //compact database in this cycle if type is MSAccess
                if (secondaryDbActor is MSAccessDBActor && isBulkCopyRunable)
                {
                    ((MSAccessDBActor)secondaryDbActor).CompactFile();
                }
            }
            catch (System.Exception ex)
            {
                string info = TextHelper.GetString("Info.ErrorWhenBackup");
                Globals.MainForm.OutputMsgList.AddMsgByTime(info + "\r\nmessage: " + ex.Message);
            }

            // The connection is closed whether the export succeeded or failed, but the actor is
            // kept for the next export.
            bulkCopyDbActor.DisconnectDatabase();

            //data bulk has completed, enable datas recording timer and data analysis timer
            string endInfo = TextHelper.GetString("Info.EndCopyToPrimary");
            Globals.MainForm.OutputMsgList.AddMsgByTime(endInfo);
            if (dataExportState == BulkCopyState.Running)
            {
                dataExportState = BulkCopyState.Stop;
            }
            // The timers restart even with a SQL primary; the next write that reaches the SQL
            // primary stops them again.
            accessSizeCheckTimer.Start();
            accessFileCloseTimer.Start();
        }

        /// <summary>
        /// Reads every row of one table into memory, then sends it in 10-row slices. After each
        /// successful slice, the matching rows are deleted from the Access file; a failed slice is
        /// skipped and its rows stay in the Access file.
        /// </summary>
        private void ExportTableData(string tablename, SqlBulkCopy bcp)
        {
            // A separate actor built from the secondary one is used for reading and deleting
            // during the export. It is disposed at the end of the table or when the export stops.
            DBActor msAccessActor = new MSAccessDBActor((MSAccessDBActor)secondaryDbActor);

            // This count is used only for the message and the empty check; the loop works from the
            // number of rows actually loaded.
            double totalcount = msAccessActor.RecordsTotalCount(tablename);
            string countInfo = string.Format(TextHelper.GetString("Info.BulkcopyCount"), totalcount, tablename);
            Globals.MainForm.OutputMsgList.Add(countInfo);
            bcp.DestinationTableName = tablename;

            if (totalcount > 0)
            {
                List<string> repetitiveKeyColumnsName = new List<string>();
                repetitiveKeyColumnsName.Add("GroupName");
                repetitiveKeyColumnsName.Add("MachineID");
                repetitiveKeyColumnsName.Add("Update_Date");
                repetitiveKeyColumnsName.Add("Update_Time");

                DataTable dt = new DataTable(tablename);

                msAccessActor.ShowAllRecordsByTableName(ref dt, tablename);

                //Convert a DataTable to an ArrayList
                ArrayList arrList = new ArrayList(dt.Rows);
                ArrayList readoutRange = null;

                // Runs through nProcessedRow, which moves on by each slice whether or not it was
                // sent.
                int totalRecordsCount = dt.Rows.Count;
                int nProcessedRow = 0;
                int rangeRecordsCount = 10;
                bool exportSuccess = false;
                while (true)
                {
                    //In order to avoid AccessFile file has been rotated and the excess part of data will lost or delete some data that are not in backup.
                    if (!isBulkCopyRunable)
                    {
                        //Stop this process
                        msAccessActor.Dispose();
                        throw new Exception("BulkCopy server connection failed.");
                    }

                    // The last slice shrinks to what is left; for example, 25 rows give slices of
                    // 10, 10 and 5, since 20 plus 10 exceeds 25.
                    if (nProcessedRow + rangeRecordsCount > totalRecordsCount)
                    {
                        rangeRecordsCount = totalRecordsCount - nProcessedRow;
                    }
                    // The slice is turned into a DataRow array for the WriteToServer overload that
                    // takes rows.
                    readoutRange = arrList.GetRange(nProcessedRow, rangeRecordsCount);
                    try
                    {
                        bcp.WriteToServer((DataRow[])readoutRange.ToArray(typeof(DataRow)));
                        exportSuccess = true;
                    }
                    catch (System.Exception ex)
                    {
                        exportSuccess = false;
                        // The failed slice is skipped without deleting its rows, so they stay in
                        // the Access file for a later export.
                        nProcessedRow += rangeRecordsCount;

                        string info = string.Format(TextHelper.GetString("Info.FailedCopyTableData"), tablename);
                        Globals.MainForm.OutputMsgList.Add(info + "\r\nmessage: " + ex.Message);
                    }

                    if (exportSuccess)
                    {
                        //Every ten records will delete one time
                        string cmdTxt = string.Empty;
                        // Deletes the rows of the slice just sent, at most 10, moving
                        // nProcessedRow forward, and stops at the last row when the slice was
                        // shorter.
                        for (int j = nProcessedRow, end = 0; end < 10; end++, nProcessedRow++) //end
                        {
                            if (nProcessedRow == totalRecordsCount)
                            {
                                break;
                            }

                            DataRow drTmp = dt.Rows[nProcessedRow];

                            cmdTxt = "";
                            foreach (DataColumn dc in dt.Columns)
                            {
                                // Only GroupName, MachineID, Update_Date and Update_Time identify a
                                // row for deletion. Other rows sharing all four values are deleted
                                // along with it.
                                if (repetitiveKeyColumnsName.Contains(dc.ColumnName))
                                {
                                    // The " AND " separator goes before every key column but the
                                    // first one written.
                                    if (cmdTxt != "")
                                    {
                                        cmdTxt += " AND ";
                                    }
                                    // Builds text such as GroupName = 'A' AND MachineID = '7' with
                                    // single quotes doubled, in the table's column order.
                                    cmdTxt += dc.ColumnName + " = '" + Convert.ToString(drTmp[dc]).Replace("'", "''") + "'";
                                }
                            }

                            // A failed delete is only reported; the export goes on, and that row
                            // stays in the Access file.
                            if (!msAccessActor.DeleteWithWhereCondiction(tablename, cmdTxt))
                            {
                                string info = TextHelper.GetString("Info.FailedDelSrcData");
                                Globals.MainForm.OutputMsgList.Add(info);
                            }
                        }
                        exportSuccess = false;
                    }

                    // The loop ends only when the counter equals the row count; otherwise Sleep(0)
                    // yields to other threads before the next slice.
                    if (nProcessedRow == totalRecordsCount)
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(0);
                    }
                }

                dt.Dispose();
                dt = null;
            }
            msAccessActor.Dispose();
            msAccessActor = null;
        }
        #endregion
        #region Event handle Helper Methods

        /// <summary>
        /// Listeners run synchronously on the calling thread, here the write thread doing the size
        /// check.
        /// </summary>
        private void GroupAndTagNeededEvent()
        {
            if (GroupAndTagIsNeeded != null)
            {
                GroupAndTagIsNeeded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised synchronously on the thread that ran the size check, after both Access files were
        /// disconnected.
        /// </summary>
        private void DbActorIsStoped()
        {
            if (DbActorStoped != null)
            {
                DbActorStoped(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// Derives a type code and text from currentDbActor, updates the status label on the UI
        /// thread, then raises DbActorChanged on the calling thread.
        /// </summary>
        private void DbActorIsChanged()
        {
            // 1 when the current actor equals the primary, 2 when it equals the secondary, and 0
            // when there is none or it matches neither.
            int type = 0;
            string message = string.Empty;
            if (currentDbActor != null)
            {
                if (currentDbActor.Equals(primaryDbActor))
                {
                    type = 1;
                }
                else if (currentDbActor.Equals(secondaryDbActor))
                {
                    type = 2;
                }
            }
            else
            {
                type = 0;
            }

            if (currentDbActor == null)
            {
                message = TextHelper.GetString("Info.NoActiveDb");
            }
            else if (currentDbActor is MSAccessDBActor)
            {
                message = currentDbActor.ToString();
            }
            else if (currentDbActor is MSSQLDBActor)
            {
                message = currentDbActor.ToString();
            }

            // Invoke blocks the calling thread until the main form's thread has updated the label.
            Globals.MainForm.Invoke(new MethodInvoker(() =>
            {
                Globals.MainForm.UpdateActiveDBStatusLabel(message);
            }));


            DBChangedEventArgs args = new DBChangedEventArgs(type, message);

            if (DbActorChanged != null)
            {
                DbActorChanged(this, args);
            }
        }
        #endregion
    }
}
