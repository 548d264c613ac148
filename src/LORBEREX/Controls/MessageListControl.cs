/*
 * A WinForms user control that lists messages in a two-column detail view (date/time and text) and
 * can append them to a log file. Every Add variant adds its row on the main form's thread, using
 * Invoke when called from another thread. The colored, timestamped variants go through
 * AddMessageWithTimeColor, and all file output goes through Log2File. Log2File serializes writes
 * under lockobj and rotates the file once it reaches 1 MiB. A right-click menu copies the selected
 * rows or clears the list, and a double-click opens a MessageDialog showing the selected row.
 */
#region Using Directives

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using PluginCore.Localization;

using LORBEREX.Dialogs;
#endregion

namespace LORBEREX.Controls {
    public class MessageListControl: UserControl {

        #region Controls

        private ListView messageListView;
        private ColumnHeader colHeader_Message;
        private ColumnHeader colHeader_DateTime;
        private ContextMenuStrip _contextMenuStrip;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem clearMenuItem;

        #endregion

        #region constructor
        /// <summary>
        /// InitializeComponent must run first because customInitialization attaches its menu to
        /// messageListView. Both must come before InitializeLocalization, which writes to the menu
        /// items they create.
        /// </summary>
        public MessageListControl() {
            InitializeComponent();
            customInitialization();

            InitializeLocalization();
        }

        private void InitializeComponent() {
            this.messageListView = new System.Windows.Forms.ListView();
            this.colHeader_DateTime = new System.Windows.Forms.ColumnHeader();
            this.colHeader_Message = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            
            this.messageListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHeader_DateTime,
            this.colHeader_Message});
            this.messageListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageListView.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.messageListView.FullRowSelect = true;
            this.messageListView.GridLines = true;
            this.messageListView.Location = new System.Drawing.Point(0, 0);
            this.messageListView.Name = "messageListView";
            this.messageListView.ShowGroups = false;
            this.messageListView.Size = new System.Drawing.Size(451, 121);
            this.messageListView.TabIndex = 0;
            this.messageListView.UseCompatibleStateImageBehavior = false;
            this.messageListView.View = System.Windows.Forms.View.Details;
            this.messageListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.messageListView_MouseDoubleClick);
            this.messageListView.Resize += new System.EventHandler(this.messageListView_Resize);
            this.messageListView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.messageListView_ColumnWidthChanged);
            // 
            // colHeader_DateTime
            // 
            this.colHeader_DateTime.Text = "Date / Time";
            this.colHeader_DateTime.Width = 173;
            // 
            // colHeader_Message
            // 
            this.colHeader_Message.Text = "Message";
            this.colHeader_Message.Width = 272;
            this.Controls.Add(this.messageListView);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MessageListControl";
            this.Size = new System.Drawing.Size(451, 121);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds the right-click menu with Copy and Clear entries. It also creates lockobj, which
        /// Log2File needs before its first write.
        /// </summary>
        private void customInitialization() {
            _contextMenuStrip = new ContextMenuStrip();
            messageListView.ContextMenuStrip = _contextMenuStrip;

            string CopyOutputString = TextHelper.GetString("Label.CopyOutput");
            string ClearOutputString = TextHelper.GetString("Label.ClearOutput");

            copyMenuItem = new System.Windows.Forms.ToolStripMenuItem(CopyOutputString, null, new System.EventHandler(CopyItemClick));
            clearMenuItem = new System.Windows.Forms.ToolStripMenuItem(ClearOutputString, null, new System.EventHandler(ClearItemClick));

            this._contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripMenuItem[]{ copyMenuItem, clearMenuItem});

            lockobj = new object();
        }

        /// <summary>
        /// Public so the menu texts can be reloaded from TextHelper later. At construction it
        /// repeats the texts customInitialization has already set.
        /// </summary>
        public void InitializeLocalization()
        {
            copyMenuItem.Text = TextHelper.GetString("Label.CopyOutput");
            clearMenuItem.Text = TextHelper.GetString("Label.ClearOutput");
        }

        #endregion

        #region Form controlling
        /// <summary>
        /// Gives the message column whatever width is left after the date column and a fixed 24
        /// pixels. With the designer sizes that is 451 - 173 - 24 = 254.
        /// </summary>
        private void messageListView_Resize(object sender, EventArgs e) {
            colHeader_Message.Width = messageListView.Width - colHeader_DateTime.Width - 24;
        }

        /// <summary>
        /// Keeps the date column at least 100 pixels wide and refits the message column. The widths
        /// set here raise this event again, but the date column is then 100, so the nested call
        /// changes nothing.
        /// </summary>
        void messageListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e) {
            if (colHeader_DateTime.Width < 100) {
                colHeader_DateTime.Width = 100;
                colHeader_Message.Width = messageListView.Width - colHeader_DateTime.Width - 24;
            }
        }

        /// <summary>
        /// Shows the first selected row in a MessageDialog placed at the mouse's X and the parent
        /// control's Y. The row's back color is passed on only when it is red or gold, so error
        /// rows appear colored while warning (orange) and alarm (purple) rows keep the dialog's
        /// default color.
        /// </summary>
        void messageListView_MouseDoubleClick(object sender, MouseEventArgs e) {
            if (messageListView.SelectedItems != null && messageListView.SelectedItems.Count > 0) {
                ListViewItem item = messageListView.SelectedItems[0];
                Point point=new Point(e.X,Parent.Location.Y);
                MessageDialog messageDialog=new MessageDialog(point);
                messageDialog.Time=item.SubItems[0].Text;
                messageDialog.Message=item.SubItems[1].Text;
                Color rowColor=item.BackColor;
                if(rowColor==Color.Red || rowColor==Color.Gold)
                    messageDialog.MessageColor=rowColor;

                messageDialog.Show();
            }
        }

        private void CopyItemClick(object sender, EventArgs e)
        {
            // Joins the selected rows into one clipboard string, each as time, space, tab, message
            // and newline. Rows added by Add have an empty time column, so their lines begin with
            // the space and tab.
            if (messageListView.SelectedItems != null && messageListView.SelectedItems.Count !=0)
            {
                string clipbuffer=string.Empty;
                foreach(ListViewItem item in messageListView.SelectedItems)
                {
                    clipbuffer += item.SubItems[0].Text + " \t"
                        +item.SubItems[1].Text + "\n";
                }
                Clipboard.SetText(clipbuffer);
            }
        }

        void ClearItemClick(object sender, EventArgs e)
        {            
            Clear();
        }

        /// <summary>
        /// Shared by AddMsgByTime, AddAlarm, AddWarning and AddError. The timestamp is taken once,
        /// before any marshalling, so the row and the log line carry the same time. The row is
        /// added only while the main form is not disposed, but the file is still written in that
        /// case as long as Globals.MainForm is set. Any exception is swallowed, so a failing add
        /// never reaches the caller.
        /// </summary>
        private void AddMessageWithTimeColor(string message,Color foreColor,Color backColor, bool isLogged)
        {
            try
            {
                if (Globals.MainForm != null) 
                {
                    string dateTimeStr = System.DateTime.Now.ToString("yyyy/MM/dd  HH:mm:ss");
                    if (!Globals.IsMainFormDisposed && !MainForm.Instance.IsDisposed)
                    {
                        if (MainForm.Instance.InvokeRequired)
                        {
                            Globals.MainForm.Invoke(new MethodInvoker(() =>
                            {
                                ListViewItem listViewItem = new ListViewItem(new[] { dateTimeStr, message });
                                messageListView.Items.Add(listViewItem);
                                listViewItem.ForeColor = foreColor;
                                listViewItem.BackColor = backColor;
                                messageListView.EnsureVisible(listViewItem.Index);
                            }));
                        }
                        else
                        {
                            ListViewItem listViewItem = new ListViewItem(new[] { dateTimeStr, message });
                            messageListView.Items.Add(listViewItem);
                            listViewItem.ForeColor = foreColor;
                            listViewItem.BackColor = backColor;
                            messageListView.EnsureVisible(listViewItem.Index);
                        }
                    }

                    if (isLogged)
                    {
                        Log2File(dateTimeStr + "   " + message);
                    }
                }
            }
            catch
            {

            }

        }

        public void Clear() {
            messageListView.Items.Clear();
        }

        public void Add(string message) {
            Add(message, true);
        }

        /// <summary>
        /// Adds a row with an empty time column, marshalled the same way as
        /// AddMessageWithTimeColor. While Globals.MainForm is null nothing happens, not even
        /// logging. The log line gets a run of spaces in place of the timestamp.
        /// </summary>
        public void Add(string message, bool isLogged) {
            if (Globals.MainForm != null) 
            {
                if (!Globals.IsMainFormDisposed)
                {
                    if (Globals.MainForm.InvokeRequired)
                    {
                        Globals.MainForm.Invoke(new MethodInvoker(() =>
                        {
                            ListViewItem listViewItem = new ListViewItem(new string[] { string.Empty, message });
                            messageListView.Items.Add(listViewItem);
                            messageListView.EnsureVisible(listViewItem.Index);
                        }));
                    }
                    else
                    {
                        ListViewItem listViewItem = new ListViewItem(new string[] { string.Empty, message });
                        messageListView.Items.Add(listViewItem);
                        messageListView.EnsureVisible(listViewItem.Index);
                    }
                }

                if(isLogged)
                    Log2File("                       "+message);
            }
        }

        public void Debug(string message) {
        }

        public void AddWithoutLog(string message) {
            Add(message, false);
        }

        /// <summary>
        /// Foreground and background pairs for the four colored variants are black on white, white
        /// on purple, blue on orange and white on red, and all four are logged.
        /// </summary>
        public void AddMsgByTime(string message)
        {
            AddMessageWithTimeColor(message, Color.Black, Color.White, true);
        }

        public void AddAlarm(string message)
        {
            AddMessageWithTimeColor(message, Color.White, Color.Purple, true);
        }

        public void AddWarning(string message) {
            AddMessageWithTimeColor(message, Color.Blue, Color.Orange,true);
        }

        public void AddError(string message) {
            AddMessageWithTimeColor(message, Color.White, Color.Red,true);     
        }

        /// <summary>
        /// Writes to the log file only; nothing appears in the list.
        /// </summary>
        public void AddState(string message)
        {
            AddLog(message);
        }

        /// <summary>
        /// Skips the write while the main form is disposed. Unlike Add, it does not require
        /// Globals.MainForm to be set.
        /// </summary>
        public void AddLog(string message)
        {
            if (!Globals.IsMainFormDisposed)
            {
                string dateTimeStr = System.DateTime.Now.ToString("yyyy/MM/dd  HH:mm:ss");
                Log2File(dateTimeStr + "   " + message);
            }
        }
        #endregion

        /// <summary>
        /// Serializes log writes and rotation across threads; created in customInitialization.
        /// </summary>
        object lockobj;

        /// <summary>
        /// Appends msg as one line to databaseMsg.log in the folder of Globals.ProjectPath, and
        /// does nothing when that path is null or empty. Each call opens a new StreamWriter in
        /// append mode, which creates the file if it is missing.
        /// </summary>
        void Log2File(string msg)
        {
            if (string.IsNullOrEmpty(Globals.ProjectPath))
                return;
            
            try
            { 
                string logFilePath = Globals.ProjectPath;
                logFilePath = Path.Combine(Path.GetDirectoryName(logFilePath), "databaseMsg.log");
                lock (lockobj)
                {
                    if (File.Exists(logFilePath))
                    {
                        FileInfo fileInfo = new FileInfo(logFilePath);
                        long byteNum=fileInfo.Length;
                        // Rotation happens at 1 MiB (1,048,576 bytes). The full file is moved into
                        // Globals.CurrentProject.Directory, named databaseMsg_ plus its creation
                        // time as yyyyMMddHHmmss. If that name exists, the time is bumped by 1 s,
                        // then 2 s, and so on until a free name is found.
                        if (byteNum >= 1024 * 1024)
                        {
                            string newFileName = Path.Combine(Globals.CurrentProject.Directory, "databaseMsg_" + fileInfo.CreationTime.ToString("yyyyMMddHHmmss") + ".log");
                            int extraSeconds = 1;
                            while (File.Exists(newFileName))
                            {
                                newFileName = Path.Combine(Globals.CurrentProject.Directory, "databaseMsg_" + fileInfo.CreationTime.AddSeconds(extraSeconds++).ToString("yyyyMMddHHmmss") + ".log");
                            }
                            fileInfo.MoveTo(newFileName);
                            // Recreates an empty log at the old path and sets its creation time to
                            // now, because the next rotation names the archive after that creation
                            // time.
                            StreamWriter clearWriter = new StreamWriter(logFilePath, true);
                            clearWriter.Close();
                            FileInfo tempfileInfo = new FileInfo(logFilePath);
                            tempfileInfo.CreationTime = System.DateTime.Now;
                        }
                    }
                    StreamWriter writer = new StreamWriter(logFilePath, true);
                    if (writer != null)
                    {
                        writer.WriteLine(msg);
                        writer.Close();
                    }
                }
            }
            catch (Exception ee)
            {
                // A failed write is not thrown; instead the exception message is added to the list
                // as a timestamped row.
                if (Globals.MainForm != null)
                {
                    string dateTimeStr = System.DateTime.Now.ToString("yyyy/MM/dd  HH:mm:ss");
                    if (!Globals.IsMainFormDisposed)
                    {
                        Globals.MainForm.Invoke(new MethodInvoker(() =>
                        {
                            ListViewItem listViewItem = new ListViewItem(new string[] { dateTimeStr, ee.Message });
                            messageListView.Items.Add(listViewItem);
                            messageListView.EnsureVisible(listViewItem.Index);
                        }));
                    }
                }
                
            }
        }  
    }
}
