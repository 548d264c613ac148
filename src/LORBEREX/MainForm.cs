/*
 * Runs the application window: the menus, the trees, the message list and the status strip are all
 * built in code, and settings are read from a binary file before the layout is built and saved
 * again on exit. Opening a project loads it and its topics XML into SrcTopicInfoList and rebuilds
 * both trees. Starting a recording creates SMS or OPC action objects according to RTSrcOpType.
 * UpdateMenuState decides which commands are enabled from the recording state, whether a project
 * is open, and two licence flags that are set from outside. Worker threads report through the UI_
 * methods, which post to the UI thread, and the form only closes after those threads have been
 * drained on a pool thread.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Configuration;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

using Aga.Controls.Tree;
using LORBEREX.Actions;
using LORBEREX.Controls;
using LORBEREX.Dialogs;
using LORBEREX.Settings;
using LORBEREX.Properties;
using PluginCore;
using PluginCore.Managers;
using PluginCore.Utilities;
using PluginCore.Localization;
using ProjectManager.Controls;
using ProjectManager.Projects;
using ProjectManager.Projects.JS;

namespace LORBEREX
{
    /// <summary>
    /// The main window: project and recording commands, the tree of the source mode, the message
    /// list and the status bar. Worker threads reach it through Globals.MainForm.
    /// </summary>
    public class MainForm : Form
    {
        #region Static Members
        /// <summary>
        /// Set in the constructor right after the layout exists, so it holds the most recently
        /// constructed form.
        /// </summary>
        private static MainForm instance;
        /// <summary>
        /// Static so LoadSettings can fill it before InitializeComponent reads the window size,
        /// position and state from it.
        /// </summary>
        private static SettingObject appSettings;

        public static MainForm Instance { get { return instance; } }

        public static string AppName { get { return "LORBEREX"; } }

        public static SettingObject AppSettings { get { return appSettings; } }

        /// <summary>
        /// The settings file lives next to the executable, not in a user folder.
        /// </summary>
        public static string SettingsPath { get { return Path.Combine(Application.StartupPath, "Settings.fdb"); } }
        #endregion

        #region Controls
        public MessageListControl OutputMsgList;
        public DBProjectTreeControl DatabaseTree;
        public SMSTreeControl SMSTree;
        public Label label6, label9, label11, label12;
        private FlowLayoutPanel modemPanel;

        public ToolStripMenuItem TSMenuItemNewProject, TSMenuItemOpenProject, TSMenuItemSaveProject, TSMenuItemCloseProject;
        public ToolStripMenuItem TSMenuItemProperties, TSMenuItemSimNo, TSMenuItemDatabaseSetting, TSMenuItemDataView;
        public ToolStripMenuItem TSMenuItemStartRecord, TSMenuItemPauseRecord, TSMenuItemStopRecord;
        public ToolStripMenuItem TSMenuItem_OpenView, TSMenuItem_CloseView;
        public ToolStripMenuItem TSMenuItemSettings, TSMenuItemRegister, TSMenuItemExit;
        private ToolStripStatusLabel srcStateLabel, dbStateLabel, groupCountLabel, tagCountLabel, activeDbLabel;
        private System.Windows.Forms.Timer modemTimer;
        #endregion

        #region State
        /// <summary>
        /// Set on the first close request, before the form is actually disposed, so UI_ calls from
        /// worker threads stop posting work while the threads drain.
        /// </summary>
        private bool isMainFormDisposed;
        private bool projectFunction;
        private bool databaseFunction;
        /// <summary>
        /// Set when the last project is reopened with AutoExecuteProject on. It is consumed once,
        /// by Set_ProjectFunction(true), while a project is loaded.
        /// </summary>
        private bool autoExecPending;
        /// <summary>
        /// Becomes true on the pool thread after the Unlock calls return; the second close pass
        /// checks it.
        /// </summary>
        private bool threadsDrained;
        /// <summary>
        /// True only if KeyProtector.Start succeeded, so Stop is called on exit only in that case.
        /// </summary>
        private bool keyproStarted;
        private Project currentProject;
        private OPCClient opcClient;
        private OPCActions opcActions;
        private SMSActions smsActions;
        private SrcOpType srcOpType;

        /// <summary>
        /// Reports true from the first close request onward, not only once the form has been
        /// disposed.
        /// </summary>
        public bool IsMainFormDisposed { get { return isMainFormDisposed || IsDisposed; } }
        public Project CurrentProject { get { return currentProject; } }
        public string ProjectPath { get; set; }
        public string TopicListPath { get; set; }
        public ExecState RTExecState { get; set; }
        public ViewState RTMonitorState { get; set; }
        public DatabaseState CurrentDBState { get; set; }
        public SrcOpState CurrentSrcOpState { get; set; }
        public SMSClient SmsClient { get; set; }
        public AppVerify AppVerifier { get; set; }
        public List<TopicInfo> SrcTopicInfoList { get; set; }

        /// <summary>
        /// OPC or SMS, read once at start from the appSettings key SrcOpType. Setting it shows the
        /// tree of that mode.
        /// </summary>
        public SrcOpType RTSrcOpType
        {
            get { return srcOpType; }
            set
            {
                srcOpType = value;
                // The SMS tree and the modem panel are shown and hidden together; the database
                // tree takes the opposite state.
                SMSTree.Visible = modemPanel.Visible = (value == SrcOpType.SMS);
                DatabaseTree.Visible = (value != SrcOpType.SMS);
            }
        }
        #endregion

        public MainForm()
        {
            // Must run before InitializeComponent, which reads the window bounds from appSettings.
            LoadSettings();
            InitializeComponent();
            instance = this;
            PluginBase.Initialize(this);

            RTExecState = ExecState.INIT;
            RTMonitorState = ViewState.CLOSE;
            SrcTopicInfoList = new List<TopicInfo>();
            string opType = ConfigurationManager.AppSettings["SrcOpType"];
            // A missing or empty key falls back to SMS. Parsing ignores case, and a name that is
            // not a SrcOpType member makes Enum.Parse throw here. This setter touches the trees
            // and the modem panel, so it must come after InitializeComponent.
            RTSrcOpType = (SrcOpType)Enum.Parse(typeof(SrcOpType), string.IsNullOrEmpty(opType) ? "SMS" : opType, true);
            // Both licence flags start false. UpdateMenuState disables the project, record and
            // database commands, while Settings, Register, the monitor items and Exit are left
            // enabled.
            Set_ProjectFunction(false);
            Set_DatabaseFunction(false);
            // SmsClient exists only in SMS mode; StartRecord hands it to SMSActions, and the modem
            // timer checks it for null.
            if (RTSrcOpType == SrcOpType.SMS) SmsClient = new SMSClient();
        }

        #region Layout
        /// <summary>
        /// The Controls.Add order sets docking: the status strip is added last, so it docks first
        /// at the bottom. The menu then docks at the top, the modem panel docks below it, and the
        /// split fills the rest. Both trees share the upper split panel, and RTSrcOpType keeps only
        /// one of them visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = AppName;
            this.Size = appSettings.WindowSize;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = appSettings.WindowPosition;
            this.WindowState = appSettings.WindowState;

            MenuStrip menu = new MenuStrip();
            TSMenuItemNewProject = MenuItem("&New Project...", null, (s, e) => NewProject());
            TSMenuItemOpenProject = MenuItem("&Open Project...", null, (s, e) => OpenProject());
            TSMenuItemSaveProject = MenuItem("&Save Project", null, (s, e) => SaveProject());
            TSMenuItemCloseProject = MenuItem("&Close Project", null, (s, e) => CloseProject());
            TSMenuItemExit = MenuItem("E&xit", null, (s, e) => Close());
            menu.Items.Add(MenuGroup("&File", TSMenuItemNewProject, TSMenuItemOpenProject, TSMenuItemSaveProject, TSMenuItemCloseProject, TSMenuItemExit));

            TSMenuItemProperties = MenuItem("&Properties...", null, (s, e) => ShowProperties());
            TSMenuItemSimNo = MenuItem("S&IM Numbers...", null, (s, e) => ShowSimNoSetting());
            TSMenuItemDatabaseSetting = MenuItem("&Database Setting...", null, (s, e) => ShowDatabaseSetting());
            menu.Items.Add(MenuGroup("&Project", TSMenuItemProperties, TSMenuItemSimNo, TSMenuItemDatabaseSetting));

            TSMenuItemStartRecord = MenuItem("&Start", Resources.startRec, (s, e) => StartRecord());
            TSMenuItemPauseRecord = MenuItem("&Pause", null, (s, e) => PauseRecord());
            TSMenuItemStopRecord = MenuItem("S&top", Resources.stopRec, TSMenuItemStopRecord_Click);
            menu.Items.Add(MenuGroup("&Record", TSMenuItemStartRecord, TSMenuItemPauseRecord, TSMenuItemStopRecord));

            TSMenuItem_OpenView = MenuItem("&Open Monitor", Resources.OpenView, (s, e) => SetMonitor(ViewState.OPEN));
            TSMenuItem_CloseView = MenuItem("&Close Monitor", Resources.CloseView, (s, e) => SetMonitor(ViewState.CLOSE));
            TSMenuItemDataView = MenuItem("&Data Viewer...", Resources.database_search, (s, e) => new DataViewerForm().Show(this));
            menu.Items.Add(MenuGroup("&View", TSMenuItem_OpenView, TSMenuItem_CloseView, TSMenuItemDataView));

            TSMenuItemSettings = MenuItem("&Settings...", null, (s, e) => ShowSettings());
            TSMenuItemRegister = MenuItem("&Register...", null, (s, e) => ShowRegister());
            menu.Items.Add(MenuGroup("&Tools", TSMenuItemSettings, TSMenuItemRegister));

            StatusStrip status = new StatusStrip();
            srcStateLabel = new ToolStripStatusLabel("Source: INIT");
            dbStateLabel = new ToolStripStatusLabel("Database: INIT");
            groupCountLabel = new ToolStripStatusLabel("Groups: 0");
            tagCountLabel = new ToolStripStatusLabel("Tags: 0");
            activeDbLabel = new ToolStripStatusLabel(string.Empty);
            status.Items.AddRange(new ToolStripItem[] { srcStateLabel, dbStateLabel, groupCountLabel, tagCountLabel, activeDbLabel });

            // Modem status labels, refreshed by CheckModem in SMS mode.
            modemPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26 };
            label6 = ModemLabel("Modem");
            label11 = ModemLabel("Registration");
            label9 = ModemLabel("0");
            label12 = ModemLabel(string.Empty);
            label12.Width = 20;
            modemPanel.Controls.AddRange(new Control[] { label6, label11, label9, label12 });

            OutputMsgList = new MessageListControl { Dock = DockStyle.Fill };
            DatabaseTree = new DBProjectTreeControl { Dock = DockStyle.Fill };
            SMSTree = new SMSTreeControl { Dock = DockStyle.Fill };

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(DatabaseTree);
            split.Panel1.Controls.Add(SMSTree);
            split.Panel2.Controls.Add(OutputMsgList);

            this.Controls.Add(split);
            this.Controls.Add(modemPanel);
            this.Controls.Add(menu);
            this.Controls.Add(status);
            this.MainMenuStrip = menu;

            modemTimer = new System.Windows.Forms.Timer { Interval = 1000 };
            modemTimer.Tick += (s, e) =>
            {
                if (smsActions != null && smsActions.timerEnbale() && SmsClient != null) SmsClient.CheckModem();
            };
        }

        private static ToolStripMenuItem MenuItem(string text, Image image, EventHandler onClick)
        {
            return new ToolStripMenuItem(text, image, onClick);
        }

        private static ToolStripMenuItem MenuGroup(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem group = new ToolStripMenuItem(text);
            group.DropDownItems.AddRange(items);
            return group;
        }

        /// <summary>
        /// A fixed width of 140 keeps the modem boxes aligned; label12 is narrowed to 20 after
        /// creation.
        /// </summary>
        private static Label ModemLabel(string text)
        {
            return new Label { Text = text, AutoSize = false, Width = 140, TextAlign = ContentAlignment.MiddleCenter, BorderStyle = BorderStyle.FixedSingle };
        }
        #endregion

        #region Start And Exit
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (RTSrcOpType == SrcOpType.SMS)
            {
                // The handlers are attached before Start, so a tolerance change reported right
                // after starting still reaches the source state label.
                KeyProtector.BeyondTolerance += (s, a) => UI_SetSrcOpState(SrcOpState.WARNING);
                KeyProtector.ReBelowTolerance += (s, a) => UI_SetSrcOpState(SrcOpState.READ);
                try
                {
                    keyproStarted = KeyProtector.Start(10, 3);
                }
                catch
                {
                    // A throwing Start leaves keyproStarted false, so KeyProtector.Stop is skipped
                    // on exit.
                    OutputMsgList.AddError(TextHelper.GetString("Info.KeyproNotExist"));
                }
                modemTimer.Start();
            }
            if (File.Exists(appSettings.LastProjectPath))
            {
                // The flag is set before OpenProject, so recording starts only when
                // Set_ProjectFunction(true) arrives with this project loaded.
                autoExecPending = appSettings.AutoExecuteProject;
                OpenProject(appSettings.LastProjectPath);
            }
            // Created after the window exists: its one-shot check enables or disables the commands.
            AppVerifier = new AppVerify();
        }

        /// <summary>
        /// Stops recording and drains the worker threads on a pool thread, because they Invoke into
        /// this UI thread; the form closes when they are done.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!threadsDrained)
            {
                // The first pass always cancels. Stopping the actions and draining the threads
                // runs off the UI thread, because those threads Invoke into it and would deadlock
                // a blocking wait here.
                e.Cancel = true;
                // A second close request while draining is cancelled and otherwise ignored.
                if (isMainFormDisposed) return;
                isMainFormDisposed = true;
                StopActions();
                ThreadPool.QueueUserWorkItem(delegate
                {
                    if (opcActions != null) opcActions.UnlockOPCThreads();
                    if (smsActions != null) smsActions.UnlockMQThreads();
                    threadsDrained = true;
                    // Posts Close back to the UI thread; with threadsDrained now true, that call
                    // takes the real closing path below.
                    BeginInvoke(new MethodInvoker(Close));
                });
                return;
            }
            modemTimer.Stop();
            if (keyproStarted) KeyProtector.Stop();
            // Size and location are stored only from the Normal state, so a maximized or minimized
            // window does not overwrite the restore bounds. The window state itself is always
            // stored.
            if (WindowState == FormWindowState.Normal)
            {
                appSettings.WindowSize = Size;
                appSettings.WindowPosition = Location;
            }
            appSettings.WindowState = WindowState;
            SaveSettings();
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Any read or deserialization failure, or an object of another type, silently leaves the
        /// defaults of a new SettingObject.
        /// </summary>
        private static void LoadSettings()
        {
            appSettings = null;
            try
            {
                if (File.Exists(SettingsPath))
                {
                    using (FileStream stream = File.OpenRead(SettingsPath))
                        appSettings = new BinaryFormatter().Deserialize(stream) as SettingObject;
                }
            }
            catch
            {
            }
            if (appSettings == null) appSettings = new SettingObject();
        }

        /// <summary>
        /// Overwrites the whole file. Failures are shown through ErrorManager and not rethrown, so
        /// callers such as the closing path carry on.
        /// </summary>
        public static void SaveSettings()
        {
            try
            {
                using (FileStream stream = File.Create(SettingsPath))
                    new BinaryFormatter().Serialize(stream, appSettings);
            }
            catch (Exception ex)
            {
                ErrorManager.ShowError(ex);
            }
        }
        #endregion

        #region Licence And Menu State
        public void Set_ProjectFunction(bool enabled)
        {
            // Stores the licence flag. When it enables the project commands, any pending
            // auto-execution runs once here.
            projectFunction = enabled;
            UpdateMenuState(RTExecState);
            if (enabled && autoExecPending && currentProject != null)
            {
                autoExecPending = false;
                StartRecord();
            }
        }

        public void Set_DatabaseFunction(bool enabled)
        {
            databaseFunction = enabled;
            UpdateMenuState(RTExecState);
        }

        public void Disable_AutoExecProject()
        {
            // Clears both the pending start and the persisted setting, and saves at once so the
            // next launch does not auto-start either.
            autoExecPending = false;
            appSettings.AutoExecuteProject = false;
            SaveSettings();
        }

        /// <summary>
        /// Enables the commands for the given recording state, never beyond what the licence state
        /// allows.
        /// </summary>
        public void UpdateMenuState(ExecState state)
        {
            if (InvokeRequired)
            {
                // Callable from any thread: off the UI thread it re-posts itself, and the call is
                // dropped once closing has begun.
                if (!IsMainFormDisposed) BeginInvoke(new MethodInvoker(() => UpdateMenuState(state)));
                return;
            }
            // PAUSE and CONTINUE count as recording; INIT and STOP do not. For example, in PAUSE
            // with a project and the licence on, Start is disabled, Pause reads Continue, and Stop
            // is enabled.
            bool recording = (state == ExecState.START || state == ExecState.PAUSE || state == ExecState.CONTINUE);
            bool hasProject = currentProject != null;
            TSMenuItemNewProject.Enabled = TSMenuItemOpenProject.Enabled = projectFunction && !recording;
            TSMenuItemSaveProject.Enabled = TSMenuItemCloseProject.Enabled = projectFunction && hasProject && !recording;
            TSMenuItemProperties.Enabled = TSMenuItemSimNo.Enabled = projectFunction && hasProject;
            TSMenuItemStartRecord.Enabled = projectFunction && hasProject && !recording;
            TSMenuItemPauseRecord.Enabled = projectFunction && recording;
            TSMenuItemStopRecord.Enabled = projectFunction && recording;
            // Database settings need an open project, while the data viewer needs only the
            // database licence.
            TSMenuItemDatabaseSetting.Enabled = databaseFunction && hasProject;
            TSMenuItemDataView.Enabled = databaseFunction;
            TSMenuItemPauseRecord.Text = (state == ExecState.PAUSE) ? "&Continue" : "&Pause";
        }

        private void ShowRegister()
        {
            using (RegisterDialog dialog = new RegisterDialog())
            {
                dialog.SetDisplay();
                dialog.ShowDialog(this);
            }
        }

        private void ShowSettings()
        {
            // The locale is captured before editing, so the message list is re-localized only when
            // it actually changed.
            LocaleVersion locale = appSettings.LocaleVersion;
            // The title is the menu text without accelerators or ellipsis: "&Settings..." becomes
            // "Settings".
            using (Form dialog = new Form { Text = TSMenuItemSettings.Text.Replace("&", "").Replace("...", ""), Size = new Size(480, 520), StartPosition = FormStartPosition.CenterParent })
            {
                dialog.Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = appSettings });
                dialog.ShowDialog(this);
            }
            // Saved however the dialog closes, because the PropertyGrid edits appSettings in
            // place.
            SaveSettings();
            if (locale != appSettings.LocaleVersion) OutputMsgList.InitializeLocalization();
        }
        #endregion

        #region Project
        private void NewProject()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Database Project (*.cnf)|*.cnf" })
            {
                // An empty default project folder falls back to the folder of the last dialog.
                dialog.InitialDirectory = string.IsNullOrEmpty(appSettings.NewProjectDefaultDirectory) ? appSettings.LatestDialogPath : appSettings.NewProjectDefaultDirectory;
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                CreateProject(dialog.FileName);
            }
        }

        /// <summary>
        /// Creates and opens an empty project; with CreateProjectDirectory it goes into a folder of
        /// its own name.
        /// </summary>
        public void CreateProject(string path)
        {
            if (appSettings.CreateProjectDirectory)
            {
                string name = Path.GetFileNameWithoutExtension(path);
                // Example: a chosen path of D:\work\Plant.cnf becomes D:\work\Plant\Plant.cnf.
                path = Path.Combine(Path.Combine(Path.GetDirectoryName(path), name), Path.GetFileName(path));
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            DatabaseProject project = new DatabaseProject(path);
            // A bare file name: OpenProject resolves it against the project's folder.
            project.topicsFile = "topics.xml";
            new DatabaseProjectWriter(project, path).WriteProject();
            // The new project is reopened from disk through ProjectLoader, like any other project.
            OpenProject(path);
        }

        private void OpenProject()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Database Project (*.cnf)|*.cnf|All Files (*.*)|*.*" })
            {
                dialog.InitialDirectory = appSettings.LatestDialogPath;
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // The remembered folder changes only when a file was actually chosen.
                appSettings.LatestDialogPath = Path.GetDirectoryName(dialog.FileName);
                OpenProject(dialog.FileName);
            }
        }

        public void OpenProject(string path)
        {
            Project project;
            try
            {
                project = ProjectLoader.Load(path);
            }
            catch (Exception ex)
            {
                // On a load failure the error goes to the message list and the current project
                // stays as it was.
                OutputMsgList.AddError(ex.Message);
                return;
            }
            currentProject = project;
            PluginBase.CurrentProject = project;
            ProjectPath = project.ProjectPath;
            appSettings.LastProjectPath = project.ProjectPath;
            DatabaseProject dProject = project as DatabaseProject;
            TopicListPath = Path.Combine(project.Directory, dProject.topicsFile);
            LoadTopicInfoList();
            RebuildTrees();
            UpdateMenuState(RTExecState);
            OutputMsgList.AddMsgByTime(project.ProjectPath);
        }

        /// <summary>
        /// Reads the ActiveTopics of the project's topics file into SrcTopicInfoList.
        /// </summary>
        private void LoadTopicInfoList()
        {
            // Replaced even when the file is missing, so topics from a previous project never
            // carry over.
            SrcTopicInfoList = new List<TopicInfo>();
            if (!File.Exists(TopicListPath)) return;
            XmlDocument doc = new XmlDocument();
            doc.Load(TopicListPath);
            // Each property element becomes one TopicInfo; a missing attribute gives an empty
            // string, because GetAttribute returns empty for absent attributes.
            foreach (XmlElement element in doc.SelectNodes("/DataLogger/ActiveTopics/property"))
            {
                TopicInfo info = new TopicInfo();
                info.topic = element.GetAttribute("topic");
                info.ioType = element.GetAttribute("type");
                info.description = element.GetAttribute("description");
                SrcTopicInfoList.Add(info);
            }
        }

        private void RebuildTrees()
        {
            SMSTree.Tree.RebuildTree();
            DatabaseTree.RebuildTree(currentProject);
            // Reapplies the database columns when the monitor is open, so the rebuilt tree matches
            // the monitor state.
            if (RTMonitorState == ViewState.OPEN) DatabaseTree.ShowTreeDBColumns();
        }

        public void SaveProject()
        {
            DatabaseProject project = currentProject as DatabaseProject;
            // Only a DatabaseProject is written; with no project, or another project type, nothing
            // happens.
            if (project != null) new DatabaseProjectWriter(project, project.ProjectPath).WriteProject();
        }

        public void CloseProject()
        {
            // Recording is not stopped here; UpdateMenuState keeps Close disabled while recording.
            currentProject = null;
            PluginBase.CurrentProject = null;
            ProjectPath = null;
            TopicListPath = null;
            SrcTopicInfoList = new List<TopicInfo>();
            DatabaseTree.Clear();
            SMSTree.Clear();
            UpdateMenuState(RTExecState);
        }

        /// <summary>
        /// In OPC mode the server's tags are browsed first and written to the topics file the
        /// dialog reads.
        /// </summary>
        private void ShowProperties()
        {
            // Browsing is skipped only in START. PAUSE and CONTINUE still connect and browse.
            if (RTSrcOpType == SrcOpType.OPC && RTExecState != ExecState.START) BrowseOPCTopics();
            using (DatabasePropertiesDialog dialog = new DatabasePropertiesDialog())
            {
                dialog.SetProject(currentProject);
                dialog.SetTabPage(0);
                dialog.ShowDialog(this);
                // The project is saved and the trees rebuilt only when the dialog reports a
                // change.
                if (dialog.PropertiesChanged)
                {
                    SaveProject();
                    RebuildTrees();
                }
            }
        }

        public void BrowseOPCTopics()
        {
            OPCClient client = new OPCClient();
            // A negative result from Connect ends the browse, leaving SrcTopicInfoList and the
            // topics file unchanged.
            if (client.Connect() < 0) return;
            client.GetOPCTagsName();
            SrcTopicInfoList = new List<TopicInfo>();
            // TagNameLists and DataTypeLists are read in parallel: the i-th type belongs to the
            // i-th tag name.
            for (int i = 0; i < client.TagNameLists.Count; i++)
            {
                TopicInfo info = new TopicInfo();
                info.topic = client.TagNameLists[i];
                info.ioType = client.DataTypeLists[i];
                info.description = string.Empty;
                SrcTopicInfoList.Add(info);
            }
            client.Disconnect();
            DatabasePropertiesDialog.Output_MQActiveTopic_ListFile(TopicListPath);
        }

        private void ShowSimNoSetting()
        {
            using (SimNoSettingDialog dialog = new SimNoSettingDialog())
            {
                dialog.SetProject(currentProject);
                dialog.ShowDialog(this);
                if (dialog.PropertiesChanged) SaveProject();
            }
        }

        private void ShowDatabaseSetting()
        {
            using (DataBaseSettingDialog dialog = new DataBaseSettingDialog())
            {
                // Saved only when the dialog is confirmed with OK.
                if (dialog.ShowDialog(this) == DialogResult.OK) SaveProject();
            }
        }
        #endregion

        #region Recording
        public void StartRecord()
        {
            // Does nothing without a project; the menu keeps Start disabled in that case.
            if (currentProject == null) return;
            RTExecState = ExecState.START;
            if (RTSrcOpType == SrcOpType.SMS)
            {
                // SMSActions is created once and reused on every start, whereas the OPC branch
                // builds a new client and new actions each time.
                if (smsActions == null) smsActions = new SMSActions(SmsClient);
                smsActions.Start();
            }
            else
            {
                opcClient = new OPCClient();
                opcActions = new OPCActions(opcClient);
                opcActions.Start();
            }
            UpdateMenuState(RTExecState);
        }

        /// <summary>
        /// Pause and continue only switch RTExecState; the writers drop rows while paused.
        /// </summary>
        public void PauseRecord()
        {
            // Toggles: PAUSE goes to CONTINUE, and START or CONTINUE goes to PAUSE.
            RTExecState = (RTExecState == ExecState.PAUSE) ? ExecState.CONTINUE : ExecState.PAUSE;
            UpdateMenuState(RTExecState);
        }

        public void TSMenuItemStopRecord_Click(object sender, EventArgs e)
        {
            RTExecState = ExecState.STOP;
            StopActions();
            UpdateMenuState(RTExecState);
        }

        /// <summary>
        /// Shared by Stop and by closing. The action objects are kept, not cleared, so the drain in
        /// OnFormClosing can still call their Unlock methods.
        /// </summary>
        private void StopActions()
        {
            if (opcActions != null) opcActions.Stop();
            if (smsActions != null) smsActions.Stop();
        }

        private void SetMonitor(ViewState state)
        {
            // The columns are switched on both trees whatever the source mode.
            RTMonitorState = state;
            if (state == ViewState.OPEN)
            {
                DatabaseTree.ShowTreeDBColumns();
                SMSTree.SMSTreeColumns_Show();
            }
            else
            {
                DatabaseTree.HideTreeDBColumns();
                SMSTree.SMSTreeColumns_Hide();
            }
        }
        #endregion

        #region Calls From Worker Threads
        /// <summary>
        /// Runs the action on the UI thread without blocking the caller; nothing runs once the form
        /// is closing.
        /// </summary>
        private void OnUIThread(MethodInvoker action)
        {
            // Checked first, so nothing is posted once closing has begun; BeginInvoke lets the
            // worker thread continue without waiting.
            if (IsMainFormDisposed) return;
            if (InvokeRequired) BeginInvoke(action);
            else action();
        }

        public void UI_SetSrcOpState(SrcOpState state)
        {
            // The state field changes at once on the calling thread; only the label text waits for
            // the UI thread.
            CurrentSrcOpState = state;
            OnUIThread(() => srcStateLabel.Text = "Source: " + state);
        }

        public void UI_SetDatabaseState(DatabaseState state)
        {
            CurrentDBState = state;
            OnUIThread(() => dbStateLabel.Text = "Database: " + state);
        }

        public void UI_qGroupCount(int count)
        {
            OnUIThread(() => groupCountLabel.Text = "Groups: " + count);
        }

        public void UI_qTagCount(int count)
        {
            OnUIThread(() => tagCountLabel.Text = "Tags: " + count);
        }

        public void UI_UpdateDatabaseTree(Node node)
        {
            OnUIThread(() =>
            {
                // In SMS mode only the given node is refreshed. In OPC mode the node is ignored
                // and the whole database tree is redrawn.
                if (RTSrcOpType == SrcOpType.SMS) SMSTree.SMSTree_Update(node);
                else DatabaseTree.Tree.FullUpdate();
            });
        }

        public void UpdateActiveDBStatusLabel(string message)
        {
            OnUIThread(() => activeDbLabel.Text = message);
        }
        #endregion
    }
}
