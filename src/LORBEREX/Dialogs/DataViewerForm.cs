using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using LORBEREX.Actions;
using LORBEREX.Controls;
using PluginCore.Localization;

namespace LORBEREX.Dialogs
{
    /// <summary>
    /// Shows the recorded rows of an Access file by group, machine IDs and time range, and exports
    /// the shown rows to Excel. The buttons call OpenDatabase, Query and Export.
    /// </summary>
    public class DataViewerForm : Form
    {
        /// <summary>
        /// The tables the table combo chooses from, in the order of its items.
        /// </summary>
        private static readonly string[] tableNames = { TableName.TagData, TableName.AlarmData };

        private DataExhibitor exhibitor;
        private string databasePath;

        private Button openButton;
        private Button queryButton;
        private Button exportButton;
        private Label fileLabel;
        private Label statusLabel;
        private ComboBox groupComboBox;
        private ComboBox tableComboBox;
        private CheckedListBox machineIdListBox;
        private TimeRangeBar timeRangeBar;
        private DataGridView recordsGridView;

        public DataViewerForm()
        {
            this.Text = "Data Viewer";
            this.Font = new Font("Tahoma", 9F);
            this.ClientSize = new Size(900, 560);
            this.StartPosition = FormStartPosition.CenterScreen;

            this.openButton = new Button { Name = "openButton", Text = "Open...", AutoSize = true };
            this.fileLabel = new Label { Name = "fileLabel", AutoEllipsis = true, Dock = DockStyle.Fill };
            this.groupComboBox = new ComboBox { Name = "groupComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            this.tableComboBox = new ComboBox { Name = "tableComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            this.tableComboBox.Items.AddRange(new object[] { "Tag data", "Alarm data" });
            this.tableComboBox.SelectedIndex = 0;
            this.machineIdListBox = new CheckedListBox { Name = "machineIdListBox", CheckOnClick = true, Dock = DockStyle.Fill, FormattingEnabled = true };
            this.machineIdListBox.Format += MachineIdListBox_Format;
            this.timeRangeBar = new TimeRangeBar { Name = "timeRangeBar", Dock = DockStyle.Fill };
            this.queryButton = new Button { Name = "queryButton", Text = "Query", AutoSize = true, Enabled = false };
            this.exportButton = new Button { Name = "exportButton", Text = "Export...", AutoSize = true, Enabled = false };

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
            buttonPanel.Controls.Add(this.queryButton);
            buttonPanel.Controls.Add(this.exportButton);

            TableLayoutPanel leftPanel = new TableLayoutPanel { Dock = DockStyle.Left, Width = 250, ColumnCount = 1, Padding = new Padding(4) };
            leftPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddRow(leftPanel, this.openButton, SizeType.AutoSize, 0);
            AddRow(leftPanel, this.fileLabel, SizeType.Absolute, 20);
            AddRow(leftPanel, new Label { Text = TextHelper.GetString("Label.GroupName"), AutoSize = true }, SizeType.AutoSize, 0);
            AddRow(leftPanel, this.groupComboBox, SizeType.AutoSize, 0);
            AddRow(leftPanel, new Label { Text = TextHelper.GetString("Label.DataTable"), AutoSize = true }, SizeType.AutoSize, 0);
            AddRow(leftPanel, this.tableComboBox, SizeType.AutoSize, 0);
            AddRow(leftPanel, new Label { Text = "Machine IDs", AutoSize = true }, SizeType.AutoSize, 0);
            AddRow(leftPanel, this.machineIdListBox, SizeType.Percent, 100F);
            AddRow(leftPanel, this.timeRangeBar, SizeType.Absolute, 80);
            AddRow(leftPanel, buttonPanel, SizeType.AutoSize, 0);

            this.recordsGridView = new DataGridView
            {
                Name = "recordsGridView",
                Dock = DockStyle.Fill,
                ReadOnly = true,
                // MSExcelActor writes every row of the grid, so the empty new row must not exist.
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false
            };
            this.statusLabel = new Label { Name = "statusLabel", Dock = DockStyle.Bottom, Height = 22, TextAlign = ContentAlignment.MiddleLeft };

            // The last added is docked first: the status line, then the left panel, then the grid.
            this.Controls.Add(this.recordsGridView);
            this.Controls.Add(leftPanel);
            this.Controls.Add(this.statusLabel);

            this.openButton.Click += OpenButton_Click;
            this.groupComboBox.SelectedIndexChanged += (s, e) => LoadMachineIds();
            this.tableComboBox.SelectedIndexChanged += (s, e) =>
            {
                LoadMachineIds();
                LoadTimeRange();
            };
            this.queryButton.Click += (s, e) => Query();
            this.exportButton.Click += ExportButton_Click;
        }

        private static void AddRow(TableLayoutPanel panel, Control control, SizeType sizeType, float height)
        {
            panel.RowStyles.Add(new RowStyle(sizeType, height));
            panel.Controls.Add(control, 0, panel.RowCount);
            panel.RowCount++;
        }

        private string SelectedTableName
        {
            get { return tableNames[Math.Max(0, this.tableComboBox.SelectedIndex)]; }
        }

        /// <summary>
        /// Opens the Access file, lists its groups and selects the first one (all of its machine
        /// IDs checked), and sets the time range to the chosen table's first and last rows.
        /// </summary>
        public void OpenDatabase(string path)
        {
            if (this.exhibitor != null)
            {
                this.exhibitor.Dispose();
            }
            this.exhibitor = new DataExhibitor();
            this.exhibitor.OpenExhibition(path);
            this.databasePath = path;

            this.fileLabel.Text = path;
            this.recordsGridView.DataSource = null;
            this.exportButton.Enabled = false;
            this.statusLabel.Text = string.Empty;

            DataTable groups = new DataTable(TableName.GroupDef);
            this.exhibitor.ShowGroups(ref groups);
            this.groupComboBox.Items.Clear();
            foreach (DataRow row in groups.Rows)
            {
                // The table gets a row per registration, so a name can occur more than once.
                string name = row["GroupName"].ToString();
                if (!this.groupComboBox.Items.Contains(name))
                {
                    this.groupComboBox.Items.Add(name);
                }
            }

            LoadTimeRange();
            if (this.groupComboBox.Items.Count > 0)
            {
                this.groupComboBox.SelectedIndex = 0;
            }
            this.queryButton.Enabled = true;
        }

        private void LoadMachineIds()
        {
            this.machineIdListBox.Items.Clear();
            string group = this.groupComboBox.SelectedItem as string;
            if (this.exhibitor == null || group == null)
            {
                return;
            }

            DataTable ids = new DataTable();
            this.exhibitor.ShowMachineID(ref ids, group, this.SelectedTableName);
            foreach (DataRow row in ids.Rows)
            {
                this.machineIdListBox.Items.Add(new IdPhoneElement(row["MachineID"].ToString(), row["PhoneNo"].ToString()), true);
            }
        }

        private void LoadTimeRange()
        {
            if (this.exhibitor == null)
            {
                return;
            }

            DateTime[] maxMin;
            try
            {
                maxMin = this.exhibitor.GetMaxMinDateTime(this.SelectedTableName);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException)
            {
                // Thrown when the stored date and time texts are not yyyyMMdd + HHmmss[fff].
                Globals.MainForm.OutputMsgList.AddError(ex.Message);
                return;
            }

            if (maxMin != null)
            {
                // GetMaxMinDateTime gives the latest first.
                this.timeRangeBar.SetTimeRangeLimit(maxMin[1], maxMin[0]);
            }
        }

        private void MachineIdListBox_Format(object sender, ListControlConvertEventArgs e)
        {
            if (e.ListItem is IdPhoneElement)
            {
                IdPhoneElement item = (IdPhoneElement)e.ListItem;
                e.Value = item.Id + "  (" + item.PhoneNo + ")";
            }
        }

        /// <summary>
        /// Shows the rows of the chosen group, checked machine IDs, table and time range. The
        /// query runs on a worker thread while the waiting dialog is shown; closing that dialog
        /// cancels it. Returns the number of rows shown.
        /// </summary>
        public int Query()
        {
            string group = this.groupComboBox.SelectedItem as string;
            List<IdPhoneElement> checkedList = new List<IdPhoneElement>();
            foreach (object item in this.machineIdListBox.CheckedItems)
            {
                checkedList.Add((IdPhoneElement)item);
            }
            if (this.exhibitor == null || group == null || checkedList.Count == 0)
            {
                this.statusLabel.Text = "Choose a group and at least one machine ID.";
                return 0;
            }

            DataExhibitor queryExhibitor = this.exhibitor;
            string tablename = this.SelectedTableName;
            DateTime startDate = this.timeRangeBar.StartDateTime;
            DateTime endDate = this.timeRangeBar.EndDateTime;
            // DBActor expects the bound table to carry the name of the database table.
            DataTable records = new DataTable(tablename);
            Thread worker = new Thread(() => queryExhibitor.ShowRecordsByGroup(ref records, group, tablename, checkedList, startDate, endDate));
            worker.IsBackground = true;
            bool cancelled = false;

            using (WaitingDialog waitingDialog = new WaitingDialog())
            using (System.Windows.Forms.Timer doneTimer = new System.Windows.Forms.Timer())
            {
                doneTimer.Interval = 100;
                doneTimer.Tick += (s, e) =>
                {
                    if (!worker.IsAlive)
                    {
                        waitingDialog.Close();
                    }
                };
                waitingDialog.FormClosing += (s, e) =>
                {
                    // Closed by the user while the query still runs.
                    if (worker.IsAlive)
                    {
                        cancelled = true;
                        queryExhibitor.CancelExhibition();
                    }
                };
                worker.Start();
                doneTimer.Start();
                waitingDialog.ShowDialog(this);
                doneTimer.Stop();
            }

            if (cancelled)
            {
                // Cancelling may not stop the query (see DBActor.CancleExecuteSQLCommand). The
                // worker keeps the old exhibitor, which disconnects when the query ends; the view
                // goes on with a new one on the same file.
                this.exhibitor = new DataExhibitor();
                this.exhibitor.OpenExhibition(this.databasePath);
                this.statusLabel.Text = "Query cancelled.";
                return 0;
            }

            // The worker has ended; the join makes its table safe to read here.
            worker.Join();
            this.recordsGridView.DataSource = records;
            this.exportButton.Enabled = true;
            this.statusLabel.Text = records.Rows.Count + " rows";
            return records.Rows.Count;
        }

        /// <summary>
        /// Writes the shown rows to a new Excel file (an existing one is replaced). Returns false
        /// when nothing has been queried or the export failed.
        /// </summary>
        public bool Export(string path)
        {
            if (this.recordsGridView.DataSource == null)
            {
                return false;
            }

            bool result = false;
            MSExcelActor excelActor = new MSExcelActor();
            try
            {
                excelActor.ConnectDatabase(path);
                // Only the data sheet is written: the tag definition grid has no data source.
                using (DataGridView tagDefGridView = new DataGridView())
                {
                    result = excelActor.CreateTable(tagDefGridView, this.recordsGridView) &&
                             excelActor.AddDataRowsToTable(tagDefGridView, this.recordsGridView);
                }
            }
            catch (Exception ex)
            {
                // ConnectDatabase throws when the old file cannot be deleted or the new one opened.
                Globals.MainForm.OutputMsgList.AddError(ex.Message);
            }
            finally
            {
                excelActor.DisconnectDatabase();
            }

            this.statusLabel.Text = result ? "Exported to " + path : "Export failed.";
            return result;
        }

        private void OpenButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Access files (*.mdb)|*.mdb|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    OpenDatabase(dialog.FileName);
                }
            }
        }

        private void ExportButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Excel files (*.xls)|*.xls";
                dialog.DefaultExt = "xls";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Export(dialog.FileName);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.exhibitor != null)
            {
                this.exhibitor.Dispose();
                this.exhibitor = null;
            }
            base.Dispose(disposing);
        }
    }
}
