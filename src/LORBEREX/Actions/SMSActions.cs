/*
 * Receives SMS reports and alarms from a GSM modem, checks and parses them, shows them in the main
 * form and passes them to a database collector. SMSActions runs this as three worker threads
 * joined by two NoticeQueues. The reader polls the modem and enqueues TagValueModel (CRPT) or
 * AlarmValueModel (ALARM) items. The intermediate thread updates the SMS tree and forwards each
 * item to the write queue, and the writer hands SQL strings to DataCollector. Each queue's
 * QueueNotEmpty event sets an AutoResetEvent that wakes the next thread, and shutdown runs reader,
 * then intermediate, then writer. SMSClient prepares the COM port, opens and closes the modem and
 * shows its status.
 */
using System;
using System.Threading;
using System.Collections.Specialized;
using System.Configuration;

namespace LORBEREX.Actions
{
    using GSMNet;
    using System.Globalization;
    using System.Text;
    using System.Timers;
    using System.Windows.Forms;
    using PluginCore.Utilities;

    /// <summary>
    /// Owns the modem session, the start procedure and the three worker threads. Start must be
    /// called first; Stop or UnlockMQThreads end the run by setting isStopExec and waking the
    /// waiting threads.
    /// </summary>
    public class SMSActions
    {
        /// <summary>
        /// Set to true once Process_Start gets past the connection step, and reset nowhere in this
        /// class; timerEnbale reports it.
        /// </summary>
        private bool timerEnabled = false;

        /// <summary>
        /// Created only in Process_Start when the runtime state is not STOP; the writer thread uses
        /// it without a null check.
        /// </summary>
        DataCollector dbCollector = null;

        /// <summary>
        /// The start time of the run, truncated to whole seconds. Register and every TagValueModel
        /// and AlarmValueModel built in Parse_SMS_Message carry it.
        /// </summary>
        DateTime _startDate;
        public DateTime StartDate { get { return _startDate; } }

        /// <summary>
        /// Created with the instance. Every parsed CRPT report is shown in ReportIO, and only some
        /// in the CrptIO dialog (see prevMsg).
        /// </summary>
        LORBEREX.Controls.ReportIOControl ReportIO = new LORBEREX.Controls.ReportIOControl();
        LORBEREX.Dialogs.CrptDialog CrptIO = new LORBEREX.Dialogs.CrptDialog();

        ProjectManager.Projects.JS.DatabaseProject dProject = null;
        SMSClient smsClient;


        /// <summary>
        /// AutoResetEvents: a Set releases one waiting thread and then resets. A Set that comes
        /// while no thread waits stays signalled, so a notice raised just before WaitOne is not
        /// lost.
        /// </summary>
        EventWaitHandle Event_InterProcessTag = null;
        EventWaitHandle Event_WriteTag = null;
        public Model.NoticeQueue Queue_InterProcess_TagData; // 紀錄從 SMS 讀到的 tag 結果
        public Model.NoticeQueue Queue_Write_TagValueModel;  // 紀錄要寫入 DB 的 tag 結果

        Thread Thread_StartProcess = null;
        Thread Thread_SMSReadTags = null;
        Thread Thread_InterProcess = null;
        Thread Thread_DBWriteTags = null;

        /// <summary>
        /// Starts as true. The reader loops while it is false, and the other two threads exit only
        /// when it is true and their queue is empty.
        /// </summary>
        bool isStopExec = true;
        public bool IsStopExec { get { return isStopExec; } set { isStopExec = value; } }

        /// <summary>
        /// Start runs only while this is INIT. Process_Start sets it to START on entry and to STOP
        /// when it finishes; Stop puts it back to INIT.
        /// </summary>
        ExecState execState_StartProc = ExecState.INIT;
        public ExecState ExecState_StartProc { get { return execState_StartProc; } }

        ExecState execState_ReadProc = ExecState.INIT;
        public ExecState ExecState_ReadProc { get { return execState_ReadProc; } }


        ExecState execState_InterProc = ExecState.INIT;
        public ExecState ExecState_InterProc { get { return execState_InterProc; } }

        ExecState execState_WriteProc = ExecState.INIT;
        public ExecState ExecState_WriteProc { get { return execState_WriteProc; } }

        GSMNet.Encode_Msg sendMsg = null;

        PluginCore.Utilities.CRCTool smsCRC16 = null;

        /// <summary>
        /// Holds "description;station" of the last CRPT report. Parse_SMS_Message uses it to decide
        /// whether the CrptIO dialog is shown.
        /// </summary>
        private string prevMsg = null;

        /// <summary>
        /// Set by the KeyProtector tolerance events. While true, the intermediate thread drops
        /// items and the writer leaves them queued.
        /// </summary>
        bool isHaltByKeypro = false;

        /// <summary>
        /// Builds the CRC16 tool used by Check_SmsCRC16, the two events and the two queues, and
        /// ties each queue's QueueNotEmpty event to its wake-up event. No thread is started here.
        /// </summary>
        public SMSActions(SMSClient smsClient)
        {
            this.smsClient = smsClient;

            sendMsg = new Encode_Msg();
            smsCRC16 = new PluginCore.Utilities.CRCTool();
            smsCRC16.Init(PluginCore.Utilities.CRCTool.CRCCode.CRC16);

            this.Thread_StartProcess = null;

            this.Thread_SMSReadTags = null;
            this.Thread_InterProcess = null;
            this.Thread_DBWriteTags = null;

            isStopExec = true;

            this.execState_StartProc = ExecState.INIT;

            this.execState_ReadProc = ExecState.INIT;
            this.execState_InterProc = ExecState.INIT;
            this.execState_WriteProc = ExecState.INIT;

            Event_InterProcessTag = new AutoResetEvent(false);
            Event_WriteTag = new AutoResetEvent(false);

            Queue_InterProcess_TagData = new Model.NoticeQueue();
            Queue_InterProcess_TagData.QueueNotEmpty += new EventHandler(Queue_InterProcess_TagData_QueueNotEmpty);

            Queue_Write_TagValueModel = new Model.NoticeQueue();
            Queue_Write_TagValueModel.QueueNotEmpty += new EventHandler(Queue_Write_TagValueModel_QueueNotEmpty);

            // These are static events, so the handlers stay subscribed, and keep this instance
            // reachable, for as long as KeyProtector holds them.
            PluginCore.Utilities.KeyProtector.BeyondTolerance += new EventHandler(KeyProtector_BeyondTolerance);
            PluginCore.Utilities.KeyProtector.ReBelowTolerance += new EventHandler(KeyProtector_ReBelowTolerance);
        }

        /// <summary>
        /// Wakes the intermediate thread when the reader enqueues an item into an empty queue.
        /// </summary>
        private void Queue_InterProcess_TagData_QueueNotEmpty(object sender, EventArgs e)
        {
            Event_InterProcessTag.Set();
        }


        private void Queue_Write_TagValueModel_QueueNotEmpty(object sender, EventArgs e)
        {
            Event_WriteTag.Set();
        }


        /// <summary>
        /// Clears both queues, so items already read but not yet written are discarded, not just
        /// paused.
        /// </summary>
        private void KeyProtector_BeyondTolerance(object sender, EventArgs e)
        {
            isHaltByKeypro = true;
            Queue_InterProcess_TagData.Clear();
            Queue_Write_TagValueModel.Clear();
        }

        private void KeyProtector_ReBelowTolerance(object sender, EventArgs e)
        {
            isHaltByKeypro = false;
        }

        /// <summary>
        /// Returns without doing anything if there is no client, if the current project is not a
        /// DatabaseProject, or if a start is already running or finished without a Stop. Otherwise
        /// it runs Process_Start on a new thread, so the caller is not blocked by connecting to the
        /// modem.
        /// </summary>
        public void Start()
        {
            dProject = Globals.CurrentProject as ProjectManager.Projects.JS.DatabaseProject;
            
            if (smsClient == null || dProject == null)
            {
                return;
            }

            if (this.execState_StartProc != ExecState.INIT)
            {
                return;
            }

            this.Thread_StartProcess = new Thread(Process_Start);
            this.Thread_StartProcess.Start();
        }

        /// <summary>
        /// Does not wait for the threads. It only sets the stop flag and wakes both waiting
        /// threads, and each thread then exits once its queue is empty. Resetting the start state
        /// to INIT lets Start run again.
        /// </summary>
        public void Stop()
        {
            isStopExec = true;

            Event_InterProcessTag.Set();
            Event_WriteTag.Set();

            this.Thread_StartProcess = null;

            this.execState_StartProc = ExecState.INIT;
        }

        /// <summary>
        /// Registers the two groups in the database: at start, and again in each new Access file.
        /// </summary>
        void Register()
        {
            // Both groups carry _startDate, so Process_Start sets the start date before the first
            // call. The GroupAndTagIsNeeded handler later re-registers with the same date.
            Model.GroupModel groupModel = new Model.GroupModel("CRPT", 0, 0, "Periodic Report Group", _startDate);
            dbCollector.RegisterGroup(groupModel.ToSQLString());
            groupModel = new Model.GroupModel("ALARM", 1, 0, "Alarm Event Group", _startDate);
            dbCollector.RegisterGroup(groupModel.ToSQLString());
        }

        /// <summary>
        /// Runs on its own thread. It connects the modem and, unless the runtime state is STOP,
        /// creates the collector and registers the groups. It then either disconnects again
        /// (runtime STOP) or starts the reader, intermediate and writer threads.
        /// </summary>
        void Process_Start()
        {
            this.execState_StartProc = ExecState.START;

            dProject = Globals.CurrentProject as ProjectManager.Projects.JS.DatabaseProject;

            // UI controls are changed through Invoke, because this method does not run on the UI
            // thread.
            Globals.MainForm.Invoke((MethodInvoker)delegate()
            {
                Globals.MainForm.TSMenuItemStopRecord.Enabled = false;
            });

            Globals.MainForm.UI_SetSrcOpState(SrcOpState.CONNECT);

            this.smsClient.SetComSetting(dProject);
            bool ConnectMsgShow = true;
            // The short-circuit means Connect is not attempted when the key check fails. In that
            // case only the key error is logged and the ERROR source state is skipped.
            if (!PluginCore.Utilities.KeyProtector.CheckResult || !smsClient.Connect())
            {
                if (!PluginCore.Utilities.KeyProtector.CheckResult)
                {
                    string Msg = PluginCore.Localization.TextHelper.GetString("Info.KeyproNotExist");
                    Globals.MainForm.OutputMsgList.AddError(Msg);
                    ConnectMsgShow = false;
                }

                // Left as STOP, not INIT, so Start refuses to run again until Stop resets it.
                this.execState_StartProc = ExecState.STOP;

                if(ConnectMsgShow)
                {
                Globals.MainForm.UI_SetSrcOpState(SrcOpState.ERROR); 
                }

                // Runs the form's stop-record handler on the UI thread to wind the run back after
                // a failed start.
                Globals.MainForm.Invoke((MethodInvoker)delegate()
                {
                    Globals.MainForm.TSMenuItemStopRecord_Click(null, null);
                });
                return;
            }

            Globals.MainForm.UI_SetSrcOpState(SrcOpState.SETUP);
            Globals.MainForm.UI_SetSrcOpState(SrcOpState.NOP);


            // When the runtime state is STOP, no collector is created and no groups are
            // registered; the STOP branch below then disconnects.
            if (Globals.MainForm.RTExecState != ExecState.STOP)
            {
            Globals.MainForm.UI_SetDatabaseState(DatabaseState.CONNECT);

            this.dbCollector = new DataCollector();
            // The collector raises this when it needs the groups again, for example in a new
            // Access file (see Register).
            this.dbCollector.GroupAndTagIsNeeded += (sender, e) => Register();

            DateTime now = DateTime.Now;
            // Drops the milliseconds, so a clock reading of ...:30.742 becomes ...:30.000 as the
            // start date.
            now = now.AddMilliseconds(-now.Millisecond);
            _startDate = now;

            Globals.MainForm.UI_SetDatabaseState(DatabaseState.WRITE);
            Register();
            }
            timerEnabled = true;

            if (Globals.MainForm.RTExecState == ExecState.START)
            {
                Globals.MainForm.Invoke((MethodInvoker)delegate()
                {
                    Globals.MainForm.TSMenuItemStopRecord.Enabled = true;
                });
            }

            // The runtime was stopped while connecting, so the modem is closed and the start state
            // returns to INIT without starting any worker thread.
            if (Globals.MainForm.RTExecState == ExecState.STOP)
            {
                this.execState_StartProc = ExecState.STOP;
                Globals.MainForm.UI_SetSrcOpState(SrcOpState.DISCONNECT);
                Globals.MainForm.Invoke((MethodInvoker)delegate()
                {
                    smsClient.Disconnect();
                });
                isStopExec = true;
                this.execState_StartProc = ExecState.INIT;
            }
            else
            {
                isStopExec = false;
                // Both queues are reset and isStopExec is cleared before the threads start, so
                // none of them sees the stop condition on its first pass.
                Queue_InterProcess_TagData.Reset();
                Queue_Write_TagValueModel.Reset();

                this.Thread_SMSReadTags = new Thread(Process_MQ_readTagData);
                this.Thread_SMSReadTags.Start();

                this.Thread_InterProcess = new Thread(Process_Intermediate_TagData);
                this.Thread_InterProcess.Start();

                this.Thread_DBWriteTags = new Thread(Process_DB_writeTagData);                
                this.Thread_DBWriteTags.Start();
                // STOP here means the start procedure has finished; the worker threads keep
                // running.
                this.execState_StartProc = ExecState.STOP;
            }
        }

        /// <summary>
        /// Reader thread. It polls the modem for new messages and parses each one into the
        /// intermediate queue. When it stops it closes the modem and wakes the intermediate thread,
        /// so that thread can see the read state STOP and exit.
        /// </summary>
        void Process_MQ_readTagData()
        {
            GSMNet.Encode_Msg receivedMsg = new GSMNet.Encode_Msg();

            // A failed key check sets the stop flag, so the polling loop below never runs. The
            // single first read still happens.
            if (!PluginCore.Utilities.KeyProtector.CheckResult)
            {
                isStopExec = true;
            }

            this.execState_ReadProc = ExecState.START;

            if (Globals.MainForm.CurrentSrcOpState != SrcOpState.READ)
            {
                Globals.MainForm.UI_SetSrcOpState(SrcOpState.READ);
            }

            // must do one time first
            if (GSM.GM_SMS_GetNewMsg(ref receivedMsg) != 0)
            {
                Parse_SMS_Message(receivedMsg);
            }

            // Polls every 100 ms, and treats a nonzero result from GM_SMS_GetNewMsg as a received
            // message. Exceptions are swallowed, so a failing read does not end the loop.
            while (!isStopExec)
            {
                try
                {
                    if (GSM.GM_SMS_GetNewMsg(ref receivedMsg) != 0)
                    {
                        Parse_SMS_Message(receivedMsg);
                    }
                    Thread.Sleep(100);
                }
                catch
                {
                }
            } // while
            // The read state must be STOP before the event is set below, or the intermediate
            // thread would wait again instead of leaving.
            this.execState_ReadProc = ExecState.STOP;

            smsClient.Disconnect();

            string strMsg = PluginCore.Localization.TextHelper.GetString("Info.SMSReadThreadFinish");
            Globals.MainForm.OutputMsgList.AddState(strMsg);

            Event_InterProcessTag.Set();

            Globals.MainForm.UI_SetSrcOpState(SrcOpState.DISCONNECT);
        }

        /// <summary>
        /// Strips and checks the trailing check code, filters by sender, then picks a message
        /// layout by its prefix and field timestamps. Any format error, such as a failed ParseExact
        /// or an out-of-range Substring, is caught by the outer catch, and the message is dropped
        /// without notice.
        /// </summary>
        void Parse_SMS_Message(GSMNet.Encode_Msg decSMS)
        {

            CultureInfo provider = CultureInfo.CurrentCulture;

            string msg = decSMS.msg;

            System.Console.WriteLine("============================================");
            System.Console.WriteLine(msg);
            System.Console.WriteLine("============================================");

            string msgShow = string.Empty;
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            string checkCode = string.Empty;
            // A valid message ends with a four-character trailer of two check characters in () or
            // []. For "...;12.5(A3)", checkCode is "A3", and the CRC is computed on the text
            // before "(". Messages without this trailer are ignored.
            if ((msg.Length > 3)
                && ((msg[msg.Length - 4] == '(' && msg[msg.Length - 1] == ')')
                || (msg[msg.Length - 4] == '[' && msg[msg.Length - 1] == ']')))
            {
                checkCode = msg.Substring(msg.Length - 3, 2);
                msg = msg.Substring(0, msg.Length - 4);
            }
            else
            {
                return;
            }

            try
            {
                // The CRC check runs on the trimmed message before the sender check. A message
                // must pass both before anything is parsed or queued.
                if (!Check_SmsCRC16(msg, checkCode))
                {
                    return;
                }
                if (!Check_SmsPhoneNo(decSMS.phoneNumber))
                {
                    return;
                }

                // CRPT layouts, split on ';': "CRPT;type;station;yyyyMMdd;HHmmss;value" when the
                // text contains "DI" anywhere, otherwise "CRPT;station;yyyyMMdd;HHmmss;value". The
                // value is taken by offset, not from the split, so it may itself contain ';'.
                if (msg.StartsWith("CRPT;"))
                {
                    string[] stringList = msg.Split(new Char[] { ';' });

                    string tagDesc = string.Empty;
                    if (msg.Contains("DI"))
                    {
                        string timeStamp = stringList[3] + stringList[4];

                        DateTime tStamp = DateTime.ParseExact(timeStamp, "yyyyMMddHHmmss", provider);
                        // The value starts after the fixed parts: "CRPT;"(5) + type + ";" +
                        // station + ";yyyyMMdd;HHmmss;", so for type "1" and station "S1" it starts
                        // at index 26. The offset uses the original station text, taken before an
                        // empty station is renamed.
                        string tagValue = msg.Substring(stringList[1].Length + stringList[2].Length + 23);

                        // ID為空時指定為Unknown
                        if (stringList[2] == "")
                        {
                            stringList[2] = "unknown";
                        }

                        // 依照TagConfig[Descript] 將讀到內容先轉換，再交給DB或畫面顯示
                        NameValueCollection settings = ConfigurationManager.AppSettings;
                        if (stringList[1] == null)
                            tagDesc = "Other";
                        else
                            tagDesc = settings[stringList[1]];
                        if (tagDesc == null)
                            tagDesc = "Other";

                        Model.TagValueModel readData = new Model.TagValueModel("CRPT", tagDesc, stringList[2], tagValue, tStamp, _startDate, decSMS.phoneNumber);

                        Queue_InterProcess_TagData.Enqueue(readData);

                        msgShow = stringList[2] + ";" + tStamp.ToString("yyyy/MM/dd HH:mm:ss") + ";" + tagValue;
                        ReportIO.Show_RecvSMS(msgShow); // Show到ReportIOControl

                        // The dialog is shown for the first report of the run, and afterwards only
                        // while reports keep coming from the same description and station.
                        if (prevMsg == (tagDesc + ';' + stringList[2]) || prevMsg == null)
                        { CrptIO.ShowForm_RecvSMS(msgShow); }

                        prevMsg = tagDesc + ';' + stringList[2];
                    }
                    else
                    {
                        string timeStamp = stringList[2] + stringList[3];
                        DateTime tStamp = DateTime.ParseExact(timeStamp, "yyyyMMddHHmmss", provider);

                        // The offset is "CRPT;"(5) + station + ";yyyyMMdd;HHmmss;"(17), so for
                        // station "S1" the value starts at index 24. The offset uses the station
                        // text taken before an empty station is renamed to "unknown".
                        string tagValue = msg.Substring(stringList[1].Length + 22);

                        // ID為空時指定為Unknown
                        if (stringList[1] == "")
                        {
                            stringList[1] = "unknown";
                        }

                        tagDesc = "Other";


                        Model.TagValueModel readData = new Model.TagValueModel("CRPT", tagDesc, stringList[1], tagValue, tStamp, _startDate, decSMS.phoneNumber);

                        Queue_InterProcess_TagData.Enqueue(readData);

                        msgShow = stringList[1] + ";" + tStamp.ToString("yyyy/MM/dd HH:mm:ss") + ";" + tagValue;
                        ReportIO.Show_RecvSMS(msgShow); // Show到ReportIOControl

                        // The key is the description and the station. Unlike the branch above, a
                        // null prevMsg does not show the dialog.
                        if (prevMsg == (tagDesc + ';' + stringList[1]))
                        { CrptIO.ShowForm_RecvSMS(msgShow); }

                        prevMsg = tagDesc + ';' + stringList[1];
                    }
                }
                else
                {
                    // Every message not starting with "CRPT;" becomes an alarm. The layouts are
                    // tried in order, and the first whose two fields parse as yyyyMMdd + HHmmss
                    // decides where the station and the alarm text are.
                    string[] stringList = msg.Split(new Char[] { ';' });
                    // AlarmMessage
                    string alarmMsg = string.Empty;
                    string stationID = string.Empty;
                    DateTime timeStamp = DateTime.Now;
                    DateTime testTime = timeStamp;
                    string tagDesc = string.Empty;
                    if (msg.StartsWith("ALARM;"))
                    {
                        // Layout "ALARM;type;station;date;time;text". This is the only alarm
                        // layout that looks up a description from the settings; the two-field
                        // layouts without a type keep "Other" or an empty description.
                        if (stringList.Length >= 5 && (DateTime.TryParseExact(stringList[3] + stringList[4], "yyyyMMddHHmmss",
                            provider, DateTimeStyles.None, out testTime)))
                        {
                            if (stringList[2] == "")//Station
                            {
                                stationID = "unknown";
                            }
                            else
                            {
                                stationID = stringList[2];
                            }



                            // The offset is "ALARM;"(6) + station + ";yyyyMMdd;HHmmss;" = 23 +
                            // the station length, plus the type and its ";". The station's own
                            // length is used, so an empty station counts 0, not "unknown".
                            alarmMsg = msg.Substring(stringList[2].Length
                                            + 23
                                            + stringList[1].Length + 1); //type + ";"

                            NameValueCollection settings = ConfigurationManager.AppSettings;
                            if (stringList[1] == null)
                                tagDesc = "Other";
                            else
                                tagDesc = settings[stringList[1]];
                            if (tagDesc == null)
                                tagDesc = "Other";

                        }
                        else if (stringList.Length >=4 && (DateTime.TryParseExact(stringList[2] + stringList[3], "yyyyMMddHHmmss",
                           provider, DateTimeStyles.None, out testTime)))
                        {
                            // Layout "ALARM;station;date;time;text". The text offset is the
                            // station length + 23, as in the layout above.
                            tagDesc = "Other";
                            if (stringList[1] == "")//Station
                            {
                                stationID = "unknown";
                            }
                            else
                            {
                                stationID = stringList[1];
                            }

                            alarmMsg = msg.Substring(stringList[1].Length
                                          + 23);
                        }
                        else if (stringList.Length >= 3 && (DateTime.TryParseExact(stringList[1] + stringList[2], "yyyyMMddHHmmss",
                              provider, DateTimeStyles.None, out testTime)))
                        {
                            // Layout "ALARM;date;time;text": 6 + 8 + 1 + 6 + 1 = 22. The station
                            // and the description stay empty strings.
                            alarmMsg = msg.Substring(22);
                        }
                        else if (stringList.Length >= 3)
                        {
                            if (stringList[1] == "")//Station
                            {
                                stationID = "unknown";
                            }
                            else
                            {
                                stationID = stringList[1];
                            }
                            // No timestamp field, three or more fields: "ALARM;station;text", so
                            // the text starts after "ALARM;"(6) + station + ";", which is the
                            // station length + 7.
                            alarmMsg = msg.Substring(stringList[1].Length
                                                    + 7);
                        }
                        else
                        {
                            // Fewer than three fields: everything after "ALARM;" is the text, with
                            // an empty station.
                            alarmMsg = msg.Substring(6);
                        }

                    }
                    else
                    {                      
                        // Layout "station;date;time;text" without a prefix: station +
                        // ";yyyyMMdd;HHmmss;" is the station length + 17.
                        if ((stringList.Length >= 3) && (DateTime.TryParseExact(stringList[1] + stringList[2], "yyyyMMddHHmmss",
                               provider, DateTimeStyles.None, out testTime)))
                        {
                            if(stringList[0] == "")//Station
                            {
                                stationID = "unknown";
                            }
                            else
                            {
                                stationID = stringList[0];
                            }
                            alarmMsg = msg.Substring(stringList[0].Length
                                                    + 17);
                        }
                        else
                        {
                            if (stringList.Length >= 3 && (DateTime.TryParseExact(stringList[0] + stringList[1], "yyyyMMddHHmmss",
                              provider, DateTimeStyles.None, out testTime)))
                            {
                                // Layout "date;time;text": 8 + 1 + 6 + 1 = 16, with no station.
                                alarmMsg = msg.Substring(16);
                            }
                            else if ((stringList.Length >= 3) && (DateTime.TryParseExact(stringList[1] + stringList[2], "yyyyMMddHHmmss",
                                   provider, DateTimeStyles.None, out testTime) == false))
                            {
                                if (stringList[0] == "")//Station
                                {
                                    stationID = "unknown";
                                }
                                else
                                {
                                    stationID = stringList[0];
                                }

                                // With three or more fields and no timestamp in fields 1 and 2,
                                // the first field is the station and the rest, including any
                                // further ';', is the text.
                                alarmMsg = msg.Substring(stringList[0].Length + 1);

                            }
                            else if (stringList.Length == 2)
                            {
                                if (stringList[0] == "")//Station
                                {
                                    stationID = "unknown";
                                }
                                else
                                {
                                    stationID = stringList[0];
                                }

                                // Exactly two fields: "station;text".
                                alarmMsg = msg.Substring(stringList[0].Length + 1);
                            }
                            else
                            {
                                //直接抓後面的資料
                                alarmMsg = msg;
                            }

                        }
                    }
                    // A failed TryParseExact leaves MinValue in testTime, so when no layout parsed
                    // a timestamp the alarm gets the time the message was parsed. Example:
                    // "S1;Door open" ends with MinValue and uses that parse time.
                    if (testTime.CompareTo(DateTime.MinValue) <= 0)
                        testTime = timeStamp;

                    Model.AlarmValueModel readData = new Model.AlarmValueModel("ALARM", tagDesc ,stationID, alarmMsg, testTime, _startDate, decSMS.phoneNumber);

                    Queue_InterProcess_TagData.Enqueue(readData);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Accepts every sender when the SIM filter is off or its list is empty. Otherwise each
        /// listed number loses its leading zeros and is compared as a suffix. For example, a listed
        /// "0555" becomes "555", and a sender "+1555" ends with it and passes.
        /// </summary>
        private bool Check_SmsPhoneNo(string phoneNo)
        {
            ProjectManager.Projects.JS.DatabaseProject dProject = Globals.CurrentProject as ProjectManager.Projects.JS.DatabaseProject;
            if (!dProject.simFilter.enable || dProject.simFilter.simNoList.Count == 0)
            {
                return true;
            }

            for (int i = 0; i < dProject.simFilter.simNoList.Count; i++)
            {
                string strSimNo = dProject.simFilter.simNoList[i].TrimStart(new Char[] { '0' });

                if (phoneNo.EndsWith(strSimNo))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Recomputes the two-character check code from the message text (trailer already removed)
        /// and compares it as a plain, case-sensitive string with the code taken from the trailer.
        /// </summary>
        private bool Check_SmsCRC16(string smsMsg, string checkCode)
        {
            // Encoding.Unicode is UTF-16 little-endian, so "A" gives bytes 0x41, 0x00. The byte
            // sum for "A" is 65.
            byte[] msgbyte = Encoding.Unicode.GetBytes(smsMsg);
            uint byteSum = 0;
            for (int j = 0; j < msgbyte.Length; j++)
            {
                byteSum += msgbyte[j];
            }

            // The sum as eight hex digits gives four bytes: 65 becomes "00000041", which becomes
            // 00 00 00 41. The CRC16 is taken over these four bytes, not over the text itself.
            byte[] sumBytes = CodecMethods.HexStringToBytes(byteSum.ToString("X8"));
            uint crc = smsCRC16.crctablefast(sumBytes);

            // The low and high CRC bytes are added, and the byte cast keeps only the low 8 bits. A
            // CRC of 0x1234 gives 0x34 + 0x12 = 0x46, and 0xF020 gives 0x110, kept as 0x10. The
            // result is one byte, shown as two hex characters.
            string crc16Str = CodecMethods.BytesToHexString(new byte[] {
                        (byte)((crc & 0xFF) +(crc >> 8 & 0xFF))
                    }
                );

            return crc16Str == checkCode;
        }

        /// <summary>
        /// Intermediate thread. It moves items from the intermediate queue to the write queue and,
        /// while the main form exists, updates the SMS tree node for each station. It exits only
        /// when its queue is empty, the stop flag is set and the reader has reached STOP.
        /// </summary>
        void Process_Intermediate_TagData()
        {
            if (!PluginCore.Utilities.KeyProtector.CheckResult)
            {
                isStopExec = true;
            }

            this.execState_InterProc = ExecState.START;

            while (true)
            {
                try
                {
                    // The exit test runs only when the queue is empty, so items still queued at
                    // Stop are processed first.
                    if (this.Queue_InterProcess_TagData.Count < 1)
                    {
                        if (isStopExec && (ExecState_ReadProc == ExecState.STOP))
                        {
                            break;
                        }
                        Event_InterProcessTag.WaitOne();
                    }
                    // After a wake-up caused by Stop rather than a new item, the queue may be
                    // empty here. Any exception in an iteration is swallowed and the loop goes
                    // round again to the exit test.
                    object obj = this.Queue_InterProcess_TagData.Dequeue();

                    if (obj is Model.AlarmValueModel)
                    {
                        Model.AlarmValueModel alarmData = obj as Model.AlarmValueModel;

                        if (!Globals.IsMainFormDisposed)
                        {
                            // The item is already dequeued, so under a key halt it is dropped and
                            // never reaches the write queue.
                            if (isHaltByKeypro)
                                continue;

                            Model.SMS_AlarmNode smsAlarmNode = null;

                            string tagName = alarmData.TagName;
                            string stationID = alarmData.DeviceID;
                            // Tree nodes are keyed by group and station, here "ALARM;" + station.
                            // The first alarm from a station adds a node, and later ones are
                            // inserted into it.
                            string MIDMAPKEY = "ALARM;" + stationID;
                            if (Globals.MainForm.SMSTree.MIDMap.ContainsKey(MIDMAPKEY))
                            {
                                smsAlarmNode = Globals.MainForm.SMSTree.MIDMap[MIDMAPKEY] as Model.SMS_AlarmNode;

                                smsAlarmNode.Insert_AlarmMsg(stationID, tagName, alarmData.Msg, alarmData.TimeStamp, alarmData.PhoneNo);
                            }
                            else
                            {
                                smsAlarmNode = Globals.MainForm.SMSTree.Tree.AddNode_Alarm(stationID, tagName, alarmData.Msg, alarmData.TimeStamp, alarmData.PhoneNo) as Model.SMS_AlarmNode;
                            }

                                // The tree view is refreshed only while the realtime monitor is
                                // open or continuing and the run is not stopping; the node itself
                                // is updated either way.
                                if (Globals.MainForm.RTMonitorState == ViewState.OPEN ||
                                    Globals.MainForm.RTMonitorState == ViewState.CONTINUE)
                                {
                                    if(!isStopExec)
                                    {
                                        Globals.MainForm.UI_UpdateDatabaseTree(smsAlarmNode);
                                    }
                                   
                                }
                        }
                        // This is reached also when the main form is disposed, so items still go
                        // to the database without the UI.
                        this.Queue_Write_TagValueModel.Enqueue(alarmData);
                    }
                    else if (obj is Model.TagValueModel)
                    {
                        Model.TagValueModel tagData = obj as Model.TagValueModel;
                        if (!Globals.IsMainFormDisposed)
                        {
                            if (isHaltByKeypro)
                                continue;

                            Model.SMS_CRPTNode smsCrptNode = null;

                            string tagName = tagData.TagName;
                            string stationId = tagData.DeviceID;
                            string MIDMAP_KEY = "CRPT;" + stationId;
                            if (Globals.MainForm.SMSTree.MIDMap.ContainsKey(MIDMAP_KEY))
                            {
                                smsCrptNode = Globals.MainForm.SMSTree.MIDMap[MIDMAP_KEY] as Model.SMS_CRPTNode;

                                smsCrptNode.Set1st_CRPTMsg(stationId, tagName, tagData.Msg, tagData.TimeStamp, tagData.PhoneNo);
                            }
                            else
                            {
                                smsCrptNode = Globals.MainForm.SMSTree.Tree.AddNode_CRPT(stationId, tagName, tagData.Msg, tagData.TimeStamp, tagData.PhoneNo) as Model.SMS_CRPTNode;
                            }

                                if (Globals.MainForm.RTMonitorState == ViewState.OPEN ||
                                    Globals.MainForm.RTMonitorState == ViewState.CONTINUE)
                                {
                                    if(!isStopExec)
                                    {
                                        Globals.MainForm.UI_UpdateDatabaseTree(smsCrptNode);
                                    }

                                }
                        }
                        this.Queue_Write_TagValueModel.Enqueue(tagData);
                    }
                }
                catch { }
            }

            this.execState_InterProc = ExecState.STOP;

            string strMsg = PluginCore.Localization.TextHelper.GetString("Info.IntermediateThreadFinish");
            Globals.MainForm.OutputMsgList.AddState(strMsg +
                " [Msg Count = " + this.Queue_InterProcess_TagData.Count.ToString() + "]");

            Event_WriteTag.Set();
        }

        private void overTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// Writer thread. It turns each queued model into an SQL string for the collector. It exits
        /// only when the write queue is empty, the stop flag is set and the intermediate thread has
        /// reached STOP, and it then stops the collector.
        /// </summary>
        void Process_DB_writeTagData()
        {
            if (!PluginCore.Utilities.KeyProtector.CheckResult)
            {
                isStopExec = true;
            }

            string sql_cmd = string.Empty;

            this.execState_WriteProc = ExecState.START;

            while (true)
            {
                try
                {
                    if (!Globals.IsMainFormDisposed)
                    {
                        // Reports the write-queue length to the UI on each pass of the loop.
                        Globals.MainForm.UI_qTagCount(this.Queue_Write_TagValueModel.Count);
                    }
                    // While idle, the database state falls back to NOP unless it is already NOP or
                    // WRITE.
                    if (this.Queue_Write_TagValueModel.Count < 1)
                    {
                        if (isStopExec && this.execState_InterProc == ExecState.STOP)
                        {
                            break;
                        }
                        if (Globals.MainForm.CurrentDBState != DatabaseState.NOP &&
                            Globals.MainForm.CurrentDBState != DatabaseState.WRITE)
                        {
                            Globals.MainForm.UI_SetDatabaseState(DatabaseState.NOP);
                        }
                        Event_WriteTag.WaitOne();
                    }

                    // Checked again because WaitOne also returns on the Set from Stop or from the
                    // finishing intermediate thread, when nothing was queued.
                    if (this.Queue_Write_TagValueModel.Count > 0)
                    {
                        // Under a key halt the item is left in the queue, not dequeued, and the
                        // loop goes round again.
                        if (this.isHaltByKeypro && !MainForm.Instance.IsMainFormDisposed)
                            continue;

                        object obj = this.Queue_Write_TagValueModel.Dequeue();
                        // In STOP, PAUSE or EXCEPTION runtime states the dequeued item is
                        // discarded, not written. Alarms are tested before tags, in the same order
                        // as the intermediate thread.
                        if (Globals.MainForm.RTExecState != ExecState.STOP &&
                            Globals.MainForm.RTExecState != ExecState.PAUSE &&
                            Globals.MainForm.RTExecState != ExecState.EXCEPTION)
                        {
                            if (Globals.MainForm.CurrentDBState != DatabaseState.WRITE)
                            {
                                Globals.MainForm.UI_SetDatabaseState(DatabaseState.WRITE);
                            }
                            if (obj is Model.AlarmValueModel)
                            {
                                Model.AlarmValueModel tag = obj as Model.AlarmValueModel;
                                if (tag != null)
                                {
                                    sql_cmd = tag.ToSQLString();

                                    // collect data until writedata run is complete
                                    dbCollector.TypeAlarmData(sql_cmd);
                                }
                            }
                            else if (obj is Model.TagValueModel)
                            {
                                Model.TagValueModel tag = obj as Model.TagValueModel;
                                if (tag != null)
                                {
                                    sql_cmd = tag.ToSQLString();

                                    // collect data until writedata run is complete
                                    dbCollector.TypeTagData(sql_cmd);
                                }
                            }
                        }
                    }
                }
                catch { }
                

            }

            // Reached only after the loop ends. dbCollector is used here as created by
            // Process_Start.
            dbCollector.StopCollection();

            this.execState_WriteProc = ExecState.STOP;

            string strMsg = PluginCore.Localization.TextHelper.GetString("Info.WriteDataThreadFinish");
            Globals.MainForm.OutputMsgList.AddState(strMsg +
                " [Topic Count = " + this.Queue_Write_TagValueModel.Count.ToString() + "]");

            Globals.MainForm.UI_SetDatabaseState(DatabaseState.DISCONNECT);

            Globals.MainForm.UpdateMenuState(Globals.MainForm.RTExecState);
        }
        /// <summary>
        /// Blocks the caller until the writer thread leaves START, waking both threads every 100
        /// ms. Forcing the read state to STOP lets the intermediate thread exit even if the reader
        /// has not finished. It returns at once if the writer never started.
        /// </summary>
        public void UnlockMQThreads()
        {
            isStopExec = true;
            
            while(ExecState_WriteProc == ExecState.START)
            {
                 this.execState_ReadProc = ExecState.STOP;
            Event_InterProcessTag.Set();
            Event_WriteTag.Set();
            Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Returns the timerEnabled flag.
        /// </summary>
        public bool timerEnbale()
        {
            return timerEnabled;
        }
    }

    /// <summary>
    /// 裝置 GSM
    /// </summary>
    public class SMSClient
    {
       
        /// <summary>
        /// Both fields are null until SetComSetting is called; Connect returns false without trying
        /// the modem while the project is null.
        /// </summary>
        private ProjectManager.Projects.JS.DatabaseProject dProject = null;
        private ProjectManager.Projects.JS.ComSetting comSetting = null;
        


        public SMSClient()
        {
            dProject = null;
            comSetting = null;
        }

        /// <summary>
        /// Must be called with a non-null project before Connect, because it reads
        /// project.smsComSetting.
        /// </summary>
        public void SetComSetting(ProjectManager.Projects.JS.DatabaseProject project)
        {
            this.dProject = project;
            this.comSetting = project.smsComSetting;
        }

        /// <summary>
        /// Converts comNo to a port number, first sends the URC port command on that COM port, then
        /// initializes the modem through the GSM library. A return value of 0 counts as connected.
        /// Any exception, such as a comNo that is not a number, is logged and gives false.
        /// </summary>
        public bool Connect()
        {
            bool isConn = false;

            try
            {
                if (dProject != null)
                {
                    int port = Convert.ToInt32(this.dProject.smsComSetting.comNo);

                    URC_ComPort_Set(port , "USB");

                    // The serial port opened in URC_ComPort_Set is closed again before this call,
                    // so the library can open the same COM port.
                    int ret_value = GSM.GM_SYS_InitModem("0000", Convert.ToInt32(this.dProject.smsComSetting.comNo));

                    Globals.MainForm.OutputMsgList.Add("Open Com Port: " + Convert.ToInt32(this.dProject.smsComSetting.comNo));

                    if (ret_value == 0)
                    {
                        isConn = true;
                    }
                    else
                    {
                        Globals.MainForm.OutputMsgList.AddError("Modem init. fail : " + ret_value);
                    }
                }
            }
            catch (Exception e)
            {
                Globals.MainForm.OutputMsgList.AddError(e.Message);
            }
            return isConn;
        }
        /// <summary>
        /// Closes the modem with selector 0, then logs the port. If no project was set, building
        /// the log text throws after the close, and the exception is logged.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                int sim_select = 0;
                GSM.GM_SYS_CloseModem(sim_select);
                Globals.MainForm.OutputMsgList.AddMsgByTime("Close COM" + this.dProject.smsComSetting.comNo.ToString());
            }
            catch (Exception e)
            {
                Globals.MainForm.OutputMsgList.AddError(e.Message);
            }
        }

        /// <summary>
        /// 檢查 Modem 狀態 
        /// </summary>
        public void CheckModem()
        {
            // Updates the status labels from three modem queries. It touches form controls
            // directly, unlike Process_Start which goes through Invoke, so callers should run it
            // on the UI thread.
            try
            {

           

            int ret_value = GSMNet.GSM.GM_SYS_CheckModemStatus();
            if (ret_value == 0)
            {
                Globals.MainForm.label6.BackColor = System.Drawing.Color.LightGreen;
                Globals.MainForm.label6.Text = "Initializing success...";
            }
            else
            {
                Globals.MainForm.label6.BackColor = System.Drawing.Color.Orange;
                Globals.MainForm.label6.Text = "Initializing...";
            }
            int reg_statu = GSMNet.GSM.GM_SYS_CheckReg();
            // Codes 1 and 5 show as registered (home and roaming) in blue, 3 as denied, and every
            // other value as not registered.
            switch (reg_statu)
            {
                case 1:
                    Globals.MainForm.label11.BackColor = System.Drawing.Color.LightBlue;
                    Globals.MainForm.label11.Text = "Registered";
                    break;
                case 3:
                    Globals.MainForm.label11.BackColor = System.Drawing.Color.Salmon;
                    Globals.MainForm.label11.Text = "Registration denied";
                    break;
                case 5:
                    Globals.MainForm.label11.BackColor = System.Drawing.Color.LightBlue;
                    Globals.MainForm.label11.Text = "Registered, roaming";
                    break;
                default:
                    Globals.MainForm.label11.BackColor = System.Drawing.Color.Salmon;
                    Globals.MainForm.label11.Text = "Not registered";
                    break;
            }
            int strength_value = GSMNet.GSM.GM_SYS_CheckSignal();
            Globals.MainForm.label9.Text = strength_value.ToString();

            // Each call flips this label between green and white, so repeated calls make it blink.
            if (Globals.MainForm.label12.BackColor == System.Drawing.Color.Green)
            {
                Globals.MainForm.label12.BackColor = System.Drawing.Color.White;
            }
            else
            {
                Globals.MainForm.label12.BackColor = System.Drawing.Color.Green;
            }
            }
            catch (Exception e)
            {
                Globals.MainForm.OutputMsgList.AddError(e.Message);
            };
        }
        /// <summary>
        /// USB、UART切換
        /// 原理是送個同樣指令讓他認為有變化訊號而驅動
        /// </summary>
        /// <param name="modem_port">目前Modem Port</param>
        /// <param name="ConncetType">切換連線的方式， USB傳入USB，不是的話就是UART1</param>
        private void URC_ComPort_Set(int modem_port, string ConncetType)
        {
            // Builds AT+QURCCFG="urcport" with ,"usbat" or ,"uart1" and a closing carriage return.
            // Any connection type other than "USB" selects "uart1".
            string _sendPort = "COM" + modem_port.ToString();
            string SendAT_strings_ATPort = "AT+QURCCFG=\"urcport\"";
            string SendAT_strings_com = "";

            if (ConncetType == "USB")
            {
                SendAT_strings_com = SendAT_strings_ATPort + ",\"usbat\"\r";
            }
            else
            {
                SendAT_strings_com = SendAT_strings_ATPort + ",\"uart1\"\r";
            }



            Console.WriteLine("SendAT_com = " + SendAT_strings_com);


            int sendATLen = 0;

            sendATLen = SendAT_strings_com.Length;


            // A new SerialPort instance is opened at 115200 baud, 8 data bits, no parity and one
            // stop bit.
            System.IO.Ports.SerialPort ComPort = new System.IO.Ports.SerialPort();
            ComPort.PortName = _sendPort;
            ComPort.BaudRate = 115200;
            ComPort.Parity = System.IO.Ports.Parity.None;
            ComPort.DataBits = 8;
            ComPort.StopBits = System.IO.Ports.StopBits.One;

            try
            {
                // If opening fails, a message box is shown and the method goes on; the write below
                // then fails on the closed port and shows a second box.
                if (ComPort.IsOpen)
                {
                    ComPort.Close();
                    System.Threading.Thread.Sleep(100);
                    ComPort.Open();
                    Console.WriteLine("Close Com & Open Com");
                }
                else
                {
                    ComPort.Open();
                    Console.WriteLine("Open Com");
                }
            }
            catch (Exception serialExp)
            {
                System.Windows.Forms.MessageBox.Show(serialExp.Message);
              
            }


            try
            {
                // Each character is cast to a single byte, which is enough for this ASCII-only
                // command, ended by the carriage return the modem needs to run it.
                byte[] msg_byte = new byte[sendATLen];
                for (int i = 0; i < sendATLen; i++)
                {
                    msg_byte[i] = (byte)(SendAT_strings_com[i]);
                }
                ComPort.Write(msg_byte, 0, sendATLen);

                // Waits 500 ms after writing, then closes the port. No reply from the modem is
                // read.
                System.Threading.Thread.Sleep(500);
            }
            catch (Exception serialExp)
            {
                System.Windows.Forms.MessageBox.Show(serialExp.Message);
            }

            ComPort.Close();
        }
    }
}
