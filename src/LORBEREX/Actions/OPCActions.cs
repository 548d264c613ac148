#region ○ 사용된 NameSpace 목록 ○

using System;
using System.Text;
using System.Diagnostics;

using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using System.Data;


//
using LORBEREX;
using LORBEREX.Model;

// Register() Function을 통하여 기본 정보 다시 생성하기 위함
using static ProjectManager.Controls.DBProjectTreeControl;
using ICPDAS.OPC;
using ICPDAS.OPC.NET;
using ICPDAS.OPCDA;

#endregion

namespace LORBEREX.Actions
{
    /// <summary>
    /// Runs a three-stage logging pipeline: timers enqueue groups to read, the read thread turns
    /// OPC values into tag models, the intermediate thread evaluates alarms and updates the tree,
    /// and the write thread stores rows. Each stage wakes on its own AutoResetEvent when its queue
    /// becomes non-empty.
    /// </summary>
    public class OPCActions
    {
        private ProjectManager.Projects.JS.DatabaseProject dProject;
        private DataCollector dbCollector;
        
        private OPCClient opcClient;
        private List<System.Threading.Timer> groupUpdateTimers; // 주기적으로 OPCGroup을 갱신하는 TImer를 모아 둠.
        private List<GroupIO_Model> groupIOCollector; // OPCGroup의 Model 수집소
        private DateTime startDate;

        //쓰레드 동기화 개체
        private EventWaitHandle Event_ReadGroupIO;
        private EventWaitHandle Event_InterProcessTag;
        private EventWaitHandle Event_WriteTag;

        public NoticeQueue Queue_Read_GroupIO; // Group 읽기용 Queue
        public NoticeQueue Queue_InterProcess_TagData; // 중간 처리 Thread용 Queue
        public NoticeQueue Queue_Write_TagValueModel; // 파일 또는 DB 저장하는 Thread용 Queue

        //쓰레드들을 정의
        private Thread Thread_StartProcess;
        private Thread Thread_ReadGroupTags; // OPC Group의 데이터를 읽어오는 Thread
        private Thread Thread_InterProcess; // PLC Model -> OPC Model -> DB & CSV Model  변화를 위한 중간 Thread
        private Thread Thread_DBWriteTags; // DB 또는 CSV에 Tags Data 쓰기 위한 Thread

        /// <summary>
        /// Starts true so the worker loops do not run before Process_Start has connected,
        /// registered groups and cleared the queues. All three worker threads read this flag as
        /// their stop signal.
        /// </summary>
        private bool isStopExec;// Logging이야 시작하면 대기중, 완전히 끝나면 Stop
        private ExecState execState_StartProc, execState_ReadProc, execState_InterProc, execState_WriteProc;

        public DateTime StartDate
        {
            get { return startDate; }
        }

        public bool IsStopExec
        {
            get { return isStopExec; }
            set { isStopExec = value; }
        }

        public ExecState ExecState_StartProc
        {
            get { return execState_StartProc; }
        }

        public ExecState ExecState_ReadProc
        {
            get { return execState_ReadProc; }
        }

        public ExecState ExecState_InterProc
        {
            get { return execState_InterProc; }
        }

        public ExecState ExecState_WriteProc
        {
            get { return execState_WriteProc; }
        }

        // 생성자 메서드
        // 쓰레드 상태의 초기화
        // OPC 읽기 쓰레드, OPC 중간 처리 쓰레드, OPC 쓰기 쓰레드 생성 Event 및 Queue
        public OPCActions(OPCClient opcClient)
        {
            this.opcClient = opcClient;
            groupUpdateTimers = new List<System.Threading.Timer>();
            groupIOCollector = new List<GroupIO_Model>();

            Thread_StartProcess = null;
            Thread_ReadGroupTags = null;
            Thread_InterProcess = null;
            Thread_DBWriteTags = null;

            isStopExec = true;
            execState_StartProc = ExecState.INIT;
            execState_ReadProc = ExecState.INIT;
            execState_InterProc = ExecState.INIT;
            execState_WriteProc = ExecState.INIT;

            // Thread 동기화 초기화
            Event_ReadGroupIO = new AutoResetEvent(false);
            Event_InterProcessTag = new AutoResetEvent(false);
            Event_WriteTag = new AutoResetEvent(false);

            Queue_Read_GroupIO = new NoticeQueue();
            Queue_Read_GroupIO.QueueNotEmpty += Queue_Read_GroupIO_QueueNotEmpty;

            Queue_InterProcess_TagData = new NoticeQueue();
            Queue_InterProcess_TagData.QueueNotEmpty += Queue_InterProcess_TagData_QueueNotEmpty;

            Queue_Write_TagValueModel = new NoticeQueue();
            Queue_Write_TagValueModel.QueueNotEmpty += Queue_Write_TagValueModel_QueueNotEmpty;
        }

        // Event Handler functions

        // OPC Read Queue - Intermediate Queue
        // 이벤트 타입이 { queue - Read GroupIO } 일때 이 메서드는 쓰레드 { OPCTag Read Process } 작동 시킨다.
        private void Queue_Read_GroupIO_QueueNotEmpty(object sender, EventArgs e)
        {
            //Queue가 Not Empty되었을 때 Thread_Read_GroupIO 쓰레드의 작동을 재개한다.
            //여기서는 Thread_Read_GroupIO에서 EventWaitHandle.WaitOne을 호출해서
            //쓰레드를 대기시키고 있다.
            Event_ReadGroupIO.Set();
        }

        // 이벤트 타입이 { Queue - Intermediate Tag Data } 일때 이 메서드는 쓰레드 { 중간 처리 프로세스 } 작동 시킨다.
        private void Queue_InterProcess_TagData_QueueNotEmpty(object sender, EventArgs e)
        {
            //Queue가 Not Empty되었을 때 Thread_Intermediate_TagData 쓰레드의 작동을 재개한다.
            //여기서는 Thread_Intermediate_TagData에서 EventWaitHandle.WaitOne을 호출해서
            //쓰레드를 대기시키고 있다.
            Event_InterProcessTag.Set();
        }

        // 이벤트 타입이 { Queue - Write TagValueModel } 일때 이 메서드는 쓰레드 { DB 쓰기 프로세스 } 작동 시킨다.
        private void Queue_Write_TagValueModel_QueueNotEmpty(object sender, EventArgs e)
        {
            //Queue가 Not Empty되었을 때 Thread_Write_TagValueModel 쓰레드의 작동을 재개한다.
            //여기서는 Thread_Write_TagValueModel에서 EventWaitHandle.WaitOne을 호출해서
            //쓰레드를 대기시키고 있다.
            Event_WriteTag.Set();
        }

        // Logging을 시작 한다.
        /// <summary>
        /// OPC Tag Database Logging을 시작 한다.
        /// </summary>
        public void Start()
        {
            dProject = Globals.CurrentProject as ProjectManager.Projects.JS.DatabaseProject;
            if ((opcClient == null) || (dProject == null)) return;
            // Only one start sequence may run at a time. Process_Start sets STOP when it finishes,
            // so a second Start after a completed start is also refused until Stop resets the
            // state to INIT.
            if (execState_StartProc != ExecState.INIT) return;

            // The connect and setup work runs on its own thread because Connect and database
            // creation can block, and the UI thread must stay free.
            Thread_StartProcess = new Thread(new ThreadStart(Process_Start));
            Thread_StartProcess.Start();
        }

        // Logging을 맘추고 있을 때 호출된다.
        /// <summary>
        /// TagLogger의 실행을 중지시킨다.
        /// </summary>
        public void Stop()
        {
            //3개의 쓰레드에서 공통으로 쓰이는 Flag
            isStopExec = true;

            // 타이머 정리
            foreach (System.Threading.Timer uTimer in groupUpdateTimers)
            uTimer.Dispose();

            groupUpdateTimers.Clear();
            groupIOCollector.Clear();

            //Event_ReadGroupIO.WaitOne 해서 대기중에 있으면 풀어줌
            Event_ReadGroupIO.Set();

            Event_InterProcessTag.Set();

            Event_WriteTag.Set();

            Thread_StartProcess = null;
            execState_StartProc = ExecState.INIT;
        }

        /// <summary>
        /// Registers the project's groups and tags in the database: at start, and again in each
        /// new Access file.
        /// </summary>
        private void Register()
        {
            // 데이터 로그 Group & Tag 등록
            foreach (ProjectManager.Projects.JS.GroupView item in dProject.groupLists)
            {
                // The second argument marks the group kind: 0 is a data-log group and 1 is an
                // alarm group. int.Parse throws if updateRate is not an integer, which would end
                // this thread before the workers start.
                GroupModel grpModel = new GroupModel(item.name, 0, int.Parse(item.updateRate), item.description, startDate);
                dbCollector.RegisterGroup(grpModel.ToSQLString());

                foreach (ProjectManager.Projects.JS.ChannelData Channel in item.channelList)
                {
                    TagModel tagModel = new TagModel(item.name, Channel.topic, Channel.nickname, Channel.ioType, Channel.plantNo, Channel.itemNo, Channel.description, Channel.description2, Channel.description3, Channel.description4, startDate);
                    dbCollector.RegisterTag(tagModel.ToSQLString());
                }
            }

            // 알람 로그 Group & Tag 등록
            foreach (ProjectManager.Projects.JS.GroupView item in dProject.alarmLists)
            {
                GroupModel grpModel = new GroupModel(item.name, 1, int.Parse(item.updateRate), item.description, startDate);
                dbCollector.RegisterGroup(grpModel.ToSQLString());

                foreach (ProjectManager.Projects.JS.ChannelData Channel in item.channelList)
                {
                    TagModel tagModel = new TagModel(item.name, Channel.topic, Channel.nickname, Channel.ioType, Channel.plantNo, Channel.itemNo, Channel.description, Channel.description2, Channel.description3, Channel.description4, startDate);
                    dbCollector.RegisterTag(tagModel.ToSQLString());
                }
            }
        }

        // Thread에 의해서 처음 시작 한다. - 모든 Logging을 시작 하기 전 모든 필요 세팅 정보를 초기화 한다.
        private void Process_Start()
        {
            execState_StartProc = ExecState.START;
            dProject = Globals.CurrentProject as ProjectManager.Projects.JS.DatabaseProject;

            //-------------------------------------------------------------//
            // OPC Server와 Connection을 시도
            Globals.MainForm.UI_SetSrcOpState(SrcOpState.CONNECT);
            // A negative result from Connect is treated as failure. The start state becomes STOP
            // rather than INIT, so a later Start is ignored until Stop is called.
            if (opcClient.Connect() < 0)
            {
                execState_StartProc = ExecState.STOP;
                Globals.MainForm.UI_SetSrcOpState(SrcOpState.ERROR);
                return;
            }
            //-------------------------------------------------------------//

            //-------------------------------------------------------------//
            // OPC Server와 Connection 성공. Tag Read 환경 처리 SetGroups
            Globals.MainForm.UI_SetSrcOpState(SrcOpState.SETUP);
            // OPC groups are rebuilt from the project on every start, so the list from an earlier
            // run must not carry over.
            groupIOCollector.Clear();

            // 데이터 로그 Tag Group
            foreach (ProjectManager.Projects.JS.GroupView item in dProject.groupLists)
            {
                List<string> tagName_lst = new List<string>();
                List<string> tagType_lst = new List<string>();

                foreach (ProjectManager.Projects.JS.ChannelData Channel in item.channelList)
                {
                    tagName_lst.Add(Channel.topic);
                    tagType_lst.Add(Channel.ioType);
                }
                SetGroupTags(item.name, item.updateRate, tagName_lst, tagType_lst);
            }

            // 알람 로그 Tag Group
            foreach (ProjectManager.Projects.JS.GroupView item in dProject.alarmLists)
            {
                List<string> tagName_lst = new List<string>();
                List<string> tagType_lst = new List<string>();
                List<ConditionExp> cExp_lst = new List<ConditionExp>();

                // .cnf File에서 읽어 온 정보 이며 {연산자} + {기준값}으로 구성 됨
                // 예) "[Off -> On]" + "0.00000"
                foreach (ProjectManager.Projects.JS.ChannelData Channel in item.channelList)
                {
                    tagName_lst.Add(Channel.topic);
                    tagType_lst.Add(Channel.ioType);
                    // The condition is parsed from description2 in operator-plus-reference form.
                    // Its list index must match the tag's index in tagName_lst, because the
                    // intermediate thread looks up the condition by tag position.
                    cExp_lst.Add(new ConditionExp(Channel.description2)); // 조건식을 DataBase에 저장
                }
                SetAlarmGroupTags(item.name, item.updateRate, tagName_lst, tagType_lst, cExp_lst);
            }

            Globals.MainForm.UI_SetSrcOpState(SrcOpState.NOP);
            //-------------------------------------------------------------//

            //-------------------------------------------------------------//
            // DataBaes 제어 인터페이스 생성 과 동시에 DataBase 테이블도 생성 및 초기화
            Globals.MainForm.UI_SetDatabaseState(DatabaseState.CONNECT);
            dbCollector = new DataCollector(); // New DataCollector()--> CreateNewDataBase()
            dbCollector.GroupAndTagIsNeeded += (sender, e) => Register();

            // 로깅에 추가된 Group & Tag 정보를 DataBase에 기록
            DateTime curDate = DateTime.Now; // Group & Tag 각각의 Time-Stamp는 dateTime이 다를 수가 있음
            // Milliseconds are removed so that every group, every tag and StartDate share the same
            // whole-second timestamp. For example, 12:00:05.734 becomes 12:00:05.000.
            curDate = curDate.AddMilliseconds(-(curDate.Millisecond));
            startDate = curDate;

            Globals.MainForm.UI_SetDatabaseState(DatabaseState.WRITE);

            Register();
            //-------------------------------------------------------------//

            //-------------------------------------------------------------//
            // DataBase 제어 인터페이스 쓰레드 시작
            Globals.MainForm.UI_SetDatabaseState(DatabaseState.NOP);
            // The flag is cleared only after setup and registration succeed. The worker loops test
            // it on entry, so clearing it later would make them exit at once.
            isStopExec = false;

            // 쓰레드 시작 전 Queue를 초기화
            Queue_Read_GroupIO.Reset();
            Queue_InterProcess_TagData.Reset();
            Queue_Write_TagValueModel.Reset();

            // OPC Tag Value - Timer의 주기적 수행에 의해서 Read Queue에 Data 대기
            // 1) GroupTags Process thread 시작
            Thread_ReadGroupTags = new Thread(new ThreadStart(Process_GroupIO_readTagData));
            Thread_ReadGroupTags.Start();

            // 2) 중계 프로세스 쓰레드 시작
            Thread_InterProcess = new Thread(new ThreadStart(Process_Intermediate_TagData));
            Thread_InterProcess.Start();

            // 3) DB Tags 기록 쓰레드 시작
            Thread_DBWriteTags = new Thread(new ThreadStart(Process_DB_writeTagData));
            Thread_DBWriteTags.Start();
            //-------------------------------------------------------------//

            // OPC Group 처리 및 OPC Tag Value Model 처리 타이머 시작
            foreach (GroupIO_Model grpIOModel in groupIOCollector)
            {
                // Each timer callback receives its own GroupIO_Model as its state argument. Timers
                // run on thread-pool threads, so overlapping ticks only add more queue entries.
                System.Threading.Timer upTimer = new System.Threading.Timer(new TimerCallback(SendUpdateOPCGroup), grpIOModel, 2000, grpIOModel.updateRate);
                groupUpdateTimers.Add(upTimer);
            }

            //SendUpdateOPCGroup ---> 마지막 수행 비동기로 실행 됨
            execState_StartProc = ExecState.STOP;
        }

        // 타이머 updateRate 주기로 수행됨
        // Queue - Read Not Empty
        private void SendUpdateOPCGroup(Object grpIOModel)
        {
            Queue_Read_GroupIO.Enqueue(grpIOModel);
        }

        // --------------------------------------------------------------------
        // STEP1 : startLogging-> group 설정 & save information on TagLogger.dbc- define GroupView & Channel Structure
        public void SetGroupTags(string groupName, string updateRate, List<string> tagNameList, List<string> dataTypeList)
        {
            // The configured rate is in seconds. For example, "5" becomes 5000 ms, which is used
            // both as the OPC group rate and as the timer period.
            int msUpdateRate = int.Parse(updateRate) * 1000;
            GroupIO_Synchronous groupIO = opcClient.SetGroup(msUpdateRate);
            opcClient.GroupIO_AddTags(groupIO, tagNameList);
            GroupIO_Model myGroup = new GroupIO_Model(groupName, groupIO, msUpdateRate, tagNameList, dataTypeList);
            groupIOCollector.Add(myGroup);
        }

        public void SetAlarmGroupTags(string groupName, string updateRate, List<string> tagNameList, List<string> dataTypeList, List<ConditionExp> conditionList)
        {
            int msUpdateRate = int.Parse(updateRate) * 1000;
            GroupIO_Synchronous groupIO = opcClient.SetGroup(msUpdateRate);
            opcClient.GroupIO_AddTags(groupIO, tagNameList);
            // The condition list is stored in tag order, parallel to tagNameList. The intermediate
            // thread relies on this alignment when it indexes by tag position.
            AlarmIO_Model myGroup = new AlarmIO_Model(groupName, groupIO, msUpdateRate, tagNameList, dataTypeList, conditionList);
            groupIOCollector.Add(myGroup);
        }

        // STEP2 : 읽기 쓰레드 연산 수행이 일어 난다.
        // STEP2-1: OPC Interface -> OPC Server - tag List 대한 Read Request
        // STEP2-2: OPC Interface <- OPC Server - tag에 대한 Value Read
        // OPC Tag Value - Timer의 주기적 수행에 의해서 Read Queue에 Data 대기
        private void Process_GroupIO_readTagData()
        {
            // OPC Tag Value - Timer의 주기적 수행에 의해서 Read Queue에 Data 대기
            execState_ReadProc = ExecState.START;
            // Every row written in this run carries the same StartDate as its log date, so the
            // rows can be grouped with the registration timestamp.
            DateTime logDate = StartDate;

            while (!isStopExec)
            {
                // Read Group Queue의 대기 Tag Group 수
                if (!Globals.IsMainFormDisposed)
                {
                    Globals.MainForm.UI_qGroupCount(Queue_Read_GroupIO.Count);
                }

                // Read Group Queue 내부의 대기 Tag Group이 없으면 장비 신호 대기
                if (Queue_Read_GroupIO.Count < 1)
                {
                    // OPC - Source Operation State : Read -> NOP
                    if (Globals.MainForm.CurrentSrcOpState != SrcOpState.NOP)
                    {
                        Globals.MainForm.UI_SetSrcOpState(SrcOpState.NOP);
                    }

                    // The loop waits only when the queue is empty. A queued item is processed
                    // right away even if its Set has already been used up.
                    Event_ReadGroupIO.WaitOne();
                }

                // Checked again after waking, because Stop and UnlockOPCThreads set the event to
                // release this wait.
                if (isStopExec) break;

                // OPC - Source Operation State : NOP -> Read
                if (Globals.MainForm.CurrentSrcOpState != SrcOpState.READ)
                {
                    Globals.MainForm.UI_SetSrcOpState(SrcOpState.READ);
                }

                // OPC Server에서 데이터 읽기
                object obj = Queue_Read_GroupIO.Dequeue();
                GroupIO_Model grpIO = obj as GroupIO_Model;
                if (grpIO != null)
                {
                    ICPDAS_OPCTagState opcTagState;
                    int result;

                    foreach (string tagName in grpIO.tagNameLists)
                    {
                        // Read OPC Server에서 데이터 읽기
                        // OPC Tag Value - Timer의 주기적 수행에 의해서 Read Queue에 Data 대기
                        result = opcClient.GroupIO_Read(grpIO.groupIO, tagName, out opcTagState);
                        DateTime tagDateTime = DateTime.Now;
                        float tagValue = 0;

                        // 하드웨어에서는 문제가 없음
                        if (HRESULTS.Succeeded(result))
                        {
                            if (opcTagState != null)
                            {  
                                // A tag whose per-item error is a failure, or whose value does not
                                // parse as a float, is skipped with a warning. Nothing is
                                // forwarded for it in this cycle.
                                if (!HRESULTS.Succeeded(opcTagState.Error) || !float.TryParse(opcTagState.DataValue.ToString(), out tagValue))
                                {
                                    string quality = grpIO.groupIO.GetQualityString(opcTagState.Quality);
                                    Globals.MainForm.OutputMsgList.AddWarning(quality + " ==> " + tagName);
                                    continue;
                                }
                                else
                                {                                   
                                    // opcTagState.TimeStamp(long)--> DateTime
                                    tagDateTime = DateTime.FromFileTime(opcTagState.TimeStamp);

                                    // Model.Tag.QualityString
                                    string quality = grpIO.groupIO.GetQualityString(opcTagState.Quality);
                                }
                            }
                        }
                        // Rslt = null이면 쓰레기 값이 있으므로 Exception 발생됨.
                        else
                        {
                            string errType = grpIO.groupIO.GetErrorString(result);
                            Globals.MainForm.OutputMsgList.AddWarning(errType + " ==> " + tagName);
                            continue;
                        }

                        // OPC Group Tag Data를 pipe 쓰레드에 Enqueue
                        // Intermediate Tag Data
                        if (grpIO is AlarmIO_Model)
                        {
                            AlarmValueModel alarmModel = new AlarmValueModel(grpIO.groupName, tagName, tagValue, tagDateTime, logDate, 0);
                            alarmModel.GrpIOModel = grpIO;
                            Queue_InterProcess_TagData.Enqueue(alarmModel); // 외부에서 넣어주는 Thread Queue Sender
                        }
                        else
                        {
                            TagValueModel tagModel = new TagValueModel(grpIO.groupName, tagName, tagValue, tagDateTime, logDate);
                            tagModel.GrpIOModel = grpIO;
                            Queue_InterProcess_TagData.Enqueue(tagModel); // 외부에서 넣어주는 Thread Queue Sender
                        }
                        // Intermediate Tag Data
                    }
                }
            }

            //종료 처리
            //노드 상태를 Sopped로 변화
            //쓰레드가 종료하기 전에 변화 시킨 것은 이 쓰레드가 종료하면
            //OPC 아이템과 그룹도 해제되기 때문이다.
            execState_ReadProc = ExecState.STOP;
            opcClient.Disconnect();
            string dialogMsg = PluginCore.Localization.TextHelper.GetString("Info.OPCReadThreadFinish");
            Globals.MainForm.OutputMsgList.AddState(dialogMsg + " [Group Count = " + Queue_Read_GroupIO.Count.ToString() + "]");

            // The intermediate thread may be waiting on an empty queue, so this Set lets it notice
            // the STOP state and end.
            Event_InterProcessTag.Set();

            Globals.MainForm.UI_SetSrcOpState(SrcOpState.DISCONNECT);
        }

        private void Process_Intermediate_TagData()
        {
            execState_InterProc = ExecState.START;
            // 현재 날짜 값
            DateTime logDate = StartDate;

            // The loop has no stop test at the top. It ends only when the queue is empty and the
            // read thread has stopped, so items already queued are still processed before
            // shutdown.
            while (true)
            {
                // Intermediate Queue 내부의 대기 Queue이 없으면 장비 신호 대기
                if (Queue_InterProcess_TagData.Count < 1)
                {
                    //읽기 쓰레드 종료 Flag가 true이고 읽기 대기 쓰레드도 종료했으면 처리 끝
                    if (isStopExec && ExecState_ReadProc == ExecState.STOP) break;

                    Event_InterProcessTag.WaitOne();
                }

                object obj = Queue_InterProcess_TagData.Dequeue();

                if (obj is AlarmValueModel)
                {
                    // ====알람값인 경우====
                    AlarmValueModel alarmModel = obj as AlarmValueModel;

                    if (alarmModel != null)
                    {
                        bool alarmState = false; // alarm이 발생하면 true가 Set 된다.
                        bool notifyState = false; // 조건식을 만족하면 true가 Set 된다.

                        // CND File에서 현재 Tag에 해당하는 Condition에 해당하는 정보(기준값, 연산자, 이전값, 통보여부)를 추출
                        // Tag에 해당하는 {Condition 정보}를 알기 위해서 OPC Group를 이용
                        AlarmIO_Model aIO = alarmModel.GrpIOModel as AlarmIO_Model;
                        // The condition index is the tag's position in the group's tag list. If
                        // two tags share a name, IndexOf returns the first one.
                        int conditionIndex = aIO.tagNameLists.IndexOf(alarmModel.TagName);

                        // 타입 BOOL인 경우 Alarm 발생 가능한 Value를 1로 해서 기록 한다.
                        if (aIO.dataTypeLists[conditionIndex] == "VT_BOOL" &&
                            alarmModel.Value != 0)
                            alarmModel.Value = 1;
                        alarmModel.Msg = alarmModel.Value.ToString();

                        float alarm_value = alarmModel.Value;
                        string operName = aIO.conditionList[conditionIndex].Operator;
                        float cpValue = aIO.conditionList[conditionIndex].cpValue;

                        // 조건식에 의한 판단
                        switch (operName)
                        {
                            case "=":
                                alarmState = (alarm_value == cpValue);
                                // 알람 상태에서 정상으로 복귀한 경우 통보
                                notifyState = !alarmState && aIO.conditionList[conditionIndex].lastState;
                                break;

                            case ">":
                                alarmState = (alarm_value > cpValue);
                                notifyState = !alarmState && aIO.conditionList[conditionIndex].lastState;
                                break;

                            case "<":
                                alarmState = (alarm_value < cpValue);
                                notifyState = !alarmState && aIO.conditionList[conditionIndex].lastState;
                                break;

                            case ">=":
                                alarmState = (alarm_value >= cpValue);
                                notifyState = !alarmState && aIO.conditionList[conditionIndex].lastState;
                                break;

                            case "<=":
                                alarmState = (alarm_value <= cpValue);
                                notifyState = !alarmState && aIO.conditionList[conditionIndex].lastState;
                                break;

                            // For edge operators, cpValue holds the previous value, not a fixed
                            // reference. The configured value only seeds the first comparison, and
                            // afterwards it is overwritten on every cycle.
                            case "[On -> Off]":
                                // This is an alarm on a transition from nonzero to zero. The
                                // reverse transition, from zero to nonzero, is recorded as a
                                // notice.
                                alarmState = (cpValue != 0) && (alarm_value == 0);
                                notifyState = (cpValue == 0) && (alarm_value != 0);

                                aIO.conditionList[conditionIndex].cpValue = alarm_value;
                                break;
                            case "[Off -> On]":
                                alarmState = (cpValue == 0) && (alarm_value != 0);
                                notifyState = (cpValue != 0) && (alarm_value == 0);

                                aIO.conditionList[conditionIndex].cpValue = alarm_value;
                                break;
                            case "[Changed]":
                                // Every change from the previous value is an alarm. No notice is
                                // raised, because there is no return to normal for a change.
                                alarmState = (cpValue != alarm_value);
                                aIO.conditionList[conditionIndex].cpValue = alarm_value;
                                break;
                        }
                        alarmModel.AlarmState = (alarmState) ? 1 : 0;
                        // This saves the state for the next cycle, so comparison operators can
                        // detect the alarm-to-normal edge.
                        aIO.conditionList[conditionIndex].lastState = alarmState;

                        // Alarm 또는 Notify가 필요한 경우 해당 AlarmValueModel을 Database에 보관
                        if (alarmState || notifyState)
                        {
                            Queue_Write_TagValueModel.Enqueue(alarmModel);
                        }

                        // MainForm에 TreeNode상태 갱신
                        if (Globals.IsMainFormDisposed) continue;
                        // 데이터베이스를 관리하는 트리에 있는 노드의 현재 값 및 시간 갱신
                        DB_AlarmChannelNode node = Globals.MainForm.DatabaseTree.GetNode(alarmModel.GroupName, alarmModel.TagName) as ProjectManager.Controls.DBProjectTreeControl.DB_AlarmChannelNode;

                        // 실시간 Monitor가 CONTINUE는 계속 갱신되는 경우 또는 OPEN은 현재 시점 값만 보여 주는 경우
                        if ((Globals.MainForm.RTMonitorState != ViewState.OPEN) &&
                            (Globals.MainForm.RTMonitorState != ViewState.CONTINUE)) continue;

                        if (node != null)
                        {
                            node.Value = alarmModel.Value.ToString();
                            node.DateTime = alarmModel.TimeStamp.ToString("yyyy/MM/dd  HH:mm:ss");
                            node.AlarmState = alarmState;

                            // 프로그램 종료 시점인 경우 갱신을 멈추게 함.
                            if (!isStopExec && !Globals.MainForm.IsDisposed)
                            {
                                Globals.MainForm.UI_UpdateDatabaseTree(node);
                            }
                        }
                        
                    }
                }
                else if (obj is TagValueModel)
                {
                    // ====일반값인 경우====
                    TagValueModel tagModel = obj as TagValueModel;

                    if (tagModel != null)
                    {
                        // OPC Group Tag Data의 읽기 쓰레드에서 Group에 대한 세부 정보를 추출함
                        GroupIO_Model grpIO = tagModel.GrpIOModel;
                        int tagIndex = grpIO.tagNameLists.IndexOf(tagModel.TagName);

                        // 타입 BOOL인 경우 Value를 1로 해서 기록 한다.
                        if (grpIO.dataTypeLists[tagIndex] == "VT_BOOL" &&
                            tagModel.Value != 0)
                            tagModel.Value = 1;
                        tagModel.Msg = tagModel.Value.ToString();

                        // OPC Group Tag Data의 Data Base에 Data 저장
                        Queue_Write_TagValueModel.Enqueue(tagModel); // 외부에서 넣어주는 Thread Queue Sender

                        // MainForm에 TreeNode상태 갱신
                        if (Globals.IsMainFormDisposed) continue;
                        // 데이터베이스를 관리하는 트리에 있는 노드의 현재 값 및 시간 갱신
                        DB_ChannelNode node = Globals.MainForm.DatabaseTree.GetNode(tagModel.GroupName, tagModel.TagName) as ProjectManager.Controls.DBProjectTreeControl.DB_ChannelNode;

                        // 실시간 Monitor가 CONTINUE는 계속 갱신되는 경우 또는 OPEN은 현재 시점 값만 보여 주는 경우
                        if ((Globals.MainForm.RTMonitorState != ViewState.OPEN) &&
                            (Globals.MainForm.RTMonitorState != ViewState.CONTINUE)) continue;

                        if (node != null)
                        {
                            node.Value = tagModel.Value.ToString();
                            node.DateTime = tagModel.TimeStamp.ToString("yyyy/MM/dd  HH:mm:ss");

                            // 프로그램 종료 시점인 경우 갱신을 멈추게 함.
                            if (!isStopExec && !Globals.MainForm.IsDisposed)
                            {
                                Globals.MainForm.UI_UpdateDatabaseTree(node);
                            }
                        }
                    }
                }//else if (obj is TagValueModel)
            }

            //종료 처리
            execState_InterProc = ExecState.STOP;
            string dialogMsg = PluginCore.Localization.TextHelper.GetString("Info.IntermediateThreadFinish");
            Globals.MainForm.OutputMsgList.AddState(dialogMsg + " [Tag Count = " + Queue_InterProcess_TagData.Count.ToString() + "]");

            // The write thread ends only after this thread reports STOP, so this Set releases its
            // final wait.
            Event_WriteTag.Set();
        }

        private void Process_DB_writeTagData()
        {
            string str_sql = string.Empty;
            execState_WriteProc = ExecState.START;

            // Like the intermediate loop, this one drains the write queue completely before it
            // exits. It stops only when the queue is empty and the intermediate thread has
            // stopped.
            while (true)
            {
                // DataBase에 대기 중인 Tag 값을 MainForm에 표시
                if (!Globals.IsMainFormDisposed)
                {
                    Globals.MainForm.UI_qTagCount(Queue_Write_TagValueModel.Count);
                }

                // Write Tag Queue 내부의 대기 Tag가 없으면 장비 신호 대기
                if (Queue_Write_TagValueModel.Count < 1)
                {
                    // 읽기 쓰레드 종료 Flag가 true이고 중간 처리 쓰레드도 종료 했으면 처리 끝
                    if (isStopExec && execState_InterProc == ExecState.STOP) break;

                    // DataBase State : Write -> NOP
                    if (Globals.MainForm.CurrentDBState != DatabaseState.NOP)
                    {
                        Globals.MainForm.UI_SetDatabaseState(DatabaseState.NOP);
                    }

                    //대기중인 Tag가 없눈 경우 Logging 제어가 정지된 상태가 아닌데 센서의 상태에 의해서 Logging이 대기중인 경우
                    Event_WriteTag.WaitOne();
                }

                // 큐에 쌓여 있는 향목을 처리
                if (Queue_Write_TagValueModel.Count > 0)
                {
                    object obj = Queue_Write_TagValueModel.Dequeue();

                    if (obj is AlarmValueModel)
                    {
                        // ====알람값인 경우====
                        AlarmValueModel alarmModel = obj as AlarmValueModel;

                        if (alarmModel != null)
                        {
                            // RT Logging State Check [INIT,PAUSE,EXCEPTION 상태인 경우는 기록하지 않음]
                            if ((Globals.MainForm.RTExecState != ExecState.INIT)
                                && (Globals.MainForm.RTExecState != ExecState.PAUSE)
                                && (Globals.MainForm.RTExecState != ExecState.EXCEPTION))
                            {
                                // DataBase State : NOP-> Write
                                if (Globals.MainForm.CurrentDBState != DatabaseState.WRITE)
                                {
                                    Globals.MainForm.UI_SetDatabaseState(DatabaseState.WRITE);
                                }

                                str_sql = alarmModel.ToSQLString();
                                dbCollector.TypeAlarmData(str_sql);
                            }
                        }
                    }
                    else if (obj is TagValueModel)
                    {
                        // ====일반값인 경우====
                        TagValueModel tagModel = obj as TagValueModel;

                        if (tagModel != null)
                        {
                            // RT Logging State Check [INIT,PAUSE,EXCEPTION 상태인 경우는 기록하지 않음]
                            if ((Globals.MainForm.RTExecState != ExecState.INIT)
                                && (Globals.MainForm.RTExecState != ExecState.PAUSE)
                                && (Globals.MainForm.RTExecState != ExecState.EXCEPTION))
                            {
                                // DataBase State : NOP-> Write
                                if (Globals.MainForm.CurrentDBState != DatabaseState.WRITE)
                                {
                                    Globals.MainForm.UI_SetDatabaseState(DatabaseState.WRITE);
                                }

                                str_sql = tagModel.ToSQLString();
                                dbCollector.TypeTagData(str_sql);
                            }
                        }
                    }
                }
            }

            //종료 처리
            dbCollector.StopCollection();
            execState_WriteProc = ExecState.STOP;
            string dialogMsg = PluginCore.Localization.TextHelper.GetString("Info.WriteDataThreadFinish");
            Globals.MainForm.OutputMsgList.AddState(dialogMsg + " [Tag Count = " + Queue_Write_TagValueModel.Count.ToString() + "]");

            Globals.MainForm.UI_SetDatabaseState(DatabaseState.DISCONNECT);
            Globals.MainForm.UpdateMenuState(Globals.MainForm.RTExecState);
        }

        /// <summary>
        /// Thread-Lock을 닫고 종료 한다.
        /// </summary>
        //프로그램이 종료할 때 쓰레드 통신 처리를 안전하게 종료 시킬 목적
        public void UnlockOPCThreads()
        {
            isStopExec = true;

            // This is a busy loop with no sleep. It spins on the calling thread until the write
            // thread finishes draining.
            while (this.ExecState_WriteProc == ExecState.START)
            {
                Event_ReadGroupIO.Set();

                if (ExecState_ReadProc != ExecState.STOP)
                {
                    Event_ReadGroupIO.Set();
                    execState_ReadProc = ExecState.STOP;
                }

                Event_InterProcessTag.Set();

                Event_WriteTag.Set();
            }
        }
    }
}
