/*
 * Shows a report string in a dialog: a machine label, a time label and a list with one row per I/O
 * value. A caller hands the string to ShowForm_RecvSMS, which stores it under syncLock. Once the
 * window exists, ShowForm_RecvSMS runs ShowReport on the form's thread; before that, OnLoad shows
 * the stored string. ShowReport rebuilds the list each time from the latest stored string.
 */
namespace LORBEREX.Dialogs
{
    using PluginCore.Localization;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows one periodic report (CRPT): the machine, the report time and every I/O value.
    /// The report text is "machine;time;section;section;...", where a section is either
    /// "name,value0,value1,..." (for example "DI,1,0,1") or a single value. Sections without a
    /// name are named by position: DI, DO, AI, AO, COUNTER.
    /// </summary>
    public class CrptDialog : Form
    {
        /// <summary>
        /// Sections that have no name are named by their position after the time field. From the
        /// sixth section on, such sections get an empty name.
        /// </summary>
        private static readonly string[] SectionNames = { "DI", "DO", "AI", "AO", "COUNTER" };

        private Label machineLabel;
        private Label timeLabel;
        private ListView valueListView;
        private ColumnHeader colHeader_IO;
        private ColumnHeader colHeader_Channel;
        private ColumnHeader colHeader_Value;
        private Button closeButton;

        /// <summary>
        /// Guards reportMessage, which the calling thread writes and the UI thread reads.
        /// </summary>
        private readonly object syncLock = new object();
        private string reportMessage;

        public CrptDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the given report. May be called from any thread: the display is updated on the
        /// form's own thread, or when the form is first loaded if it has no window yet.
        /// </summary>
        public void ShowForm_RecvSMS(string message)
        {
            lock (syncLock)
            {
                reportMessage = message;
            }

            if (!IsHandleCreated)
                return;

            try
            {
                // BeginInvoke returns without waiting, and ShowReport reads the message only when
                // it runs, so several quick calls may show just the last one.
                if (InvokeRequired)
                    BeginInvoke(new MethodInvoker(ShowReport));
                else
                    ShowReport();
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                // The window was destroyed in the meantime.
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowReport();
        }

        private void ShowReport()
        {
            string message;
            lock (syncLock)
            {
                message = reportMessage;
            }
            if (message == null)
                return;

            // "M1;T;DI,1,0;5" gives machine M1 and time T, then rows DI/0/1 and DI/1/0. The single
            // value 5 sits at position 1 and is listed as DO with no channel. A message without
            // ';' fills only the machine label.
            string[] parts = message.Split(';');
            machineLabel.Text = "Machine ID: " + parts[0];
            timeLabel.Text = "Report Date Time: " + (parts.Length > 1 ? parts[1] : string.Empty);

            valueListView.BeginUpdate();
            // Clearing first makes each report replace the previous one.
            valueListView.Items.Clear();
            for (int i = 2; i < parts.Length; i++)
            {
                int position = i - 2;
                string positionName = position < SectionNames.Length ? SectionNames[position] : string.Empty;
                string[] values = parts[i].Split(',');
                if (values.Length > 1)
                {
                    string name = values[0].Trim();
                    // A section such as ",4,7" at position 2 is listed as AI.
                    if (name == string.Empty)
                        name = positionName;
                    for (int j = 1; j < values.Length; j++)
                    {
                        // Channels count from 0 for the first value after the name.
                        AddRow(name, (j - 1).ToString(), values[j]);
                    }
                }
                else
                {
                    AddRow(positionName, string.Empty, parts[i]);
                }
            }
            valueListView.EndUpdate();
        }

        private void AddRow(string io, string channel, string value)
        {
            ListViewItem item = new ListViewItem(io);
            item.SubItems.Add(channel);
            item.SubItems.Add(value);
            valueListView.Items.Add(item);
        }

        private void InitializeComponent()
        {
            this.machineLabel = new Label();
            this.timeLabel = new Label();
            this.valueListView = new ListView();
            this.colHeader_IO = new ColumnHeader();
            this.colHeader_Channel = new ColumnHeader();
            this.colHeader_Value = new ColumnHeader();
            this.closeButton = new Button();
            this.SuspendLayout();

            this.machineLabel.Location = new Point(8, 8);
            this.machineLabel.Size = new Size(344, 20);
            this.machineLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.machineLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.machineLabel.Text = "Machine ID: ";

            this.timeLabel.Location = new Point(8, 30);
            this.timeLabel.Size = new Size(344, 20);
            this.timeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.timeLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.timeLabel.Text = "Report Date Time: ";

            this.colHeader_IO.Text = "I/O";
            this.colHeader_IO.Width = 90;
            this.colHeader_Channel.Text = "Channel";
            this.colHeader_Channel.Width = 70;
            this.colHeader_Value.Text = "Value";
            this.colHeader_Value.Width = 150;

            this.valueListView.Location = new Point(8, 56);
            this.valueListView.Size = new Size(344, 260);
            this.valueListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.valueListView.View = View.Details;
            this.valueListView.FullRowSelect = true;
            this.valueListView.GridLines = true;
            this.valueListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.valueListView.Columns.AddRange(new ColumnHeader[] {
                this.colHeader_IO, this.colHeader_Channel, this.colHeader_Value });

            this.closeButton.Location = new Point(277, 324);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Text = TextHelper.GetString("Label.Close");
            this.closeButton.DialogResult = DialogResult.Cancel;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);

            this.ClientSize = new Size(360, 357);
            this.Controls.Add(this.machineLabel);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.valueListView);
            this.Controls.Add(this.closeButton);
            this.CancelButton = this.closeButton;
            this.Font = new Font("Tahoma", 9F);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.MinimumSize = new Size(260, 200);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CRPT";
            this.ResumeLayout(false);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
