/*
 * A WinForms user control that shows input and output states in five grids: digital inputs,
 * digital outputs, analog inputs, analog outputs and counters. Five tab buttons share one click
 * handler, which shows one grid and hides the other four. Show_RecvSMS only stores the latest
 * message in the static MSG. The display changes on the next tick of ReportIO_timer, which passes
 * MSG to UpdateLabel to parse into ';' fields and ',' values and paint the status labels. The
 * constructor must create the designer controls before the label grids are built and filled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace LORBEREX.Controls
{
    public class ReportIOControl : UserControl
    {
        /// <summary>
        /// DI and DO each have 32 cells. Each cell is a number label over a status label. Every
        /// array index matches one table position set in DIO_initialize and one value position in
        /// UpdateLabel.
        /// </summary>
        Label[] DI_Item = new Label[32];
        Label[] DO_Item = new Label[32];
        Label[] DI_status = new Label[32];
        Label[] DO_status = new Label[32];

        /// <summary>
        /// AI, AO and counter each have 16 cells. Clear_IO_status walks all three with one loop
        /// bounded by AI_Item.Length, so the five arrays here must keep the same length.
        /// </summary>
        Label[] AI_Item = new Label[16];
        Label[] AO_Item = new Label[16];
        Label[] Counter_Item = new Label[16];
        Label[] AI_status = new Label[16];
        Label[] AO_status = new Label[16];
        Label[] Counter_status = new Label[16];

        /// <summary>
        /// Static, so every instance of the control shares it. Show_RecvSMS writes it and each
        /// instance's timer tick reads it.
        /// </summary>
        public static string MSG;
        /// <summary>
        /// Last message UpdateLabel drew. It starts as null, so the first non-null message always
        /// clears the cells before drawing.
        /// </summary>
        string Old_msg;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel DO_tableLayoutPanel;
        private Button DI_button;
        private Button DO_button;
        private Button AI_button;
        private Button AO_button;
        private Button COUNTER_button;
        private TableLayoutPanel DI_tableLayoutPanel;
        private TableLayoutPanel AI_tableLayoutPanel;
        private TableLayoutPanel COUNTER_tableLayoutPanel;
        private TableLayoutPanel AO_tableLayoutPanel;
        private Panel panel1;
        /// <summary>
        /// Public, and created disabled in InitializeComponent. Nothing shown here starts it, so
        /// the display stays blank until the timer is enabled from outside.
        /// </summary>
        public Timer ReportIO_timer;

        ToolTip IOtoolTip = new ToolTip();
        public ReportIOControl()
        {
            // InitializeComponent must run first. It creates the table panels the two grid
            // builders add labels to, and the tooltip setup needs the status labels those builders
            // create.
            InitializeComponent();
            DIO_initialize();
            AIO_initialize();
            IO_toolTip_initialize();
        }

        /// <summary>
        /// Creates the 32 DI and 32 DO label pairs. It places each bank of 8 in two table rows: the
        /// index number in the upper row and its status cell in the row below.
        /// </summary>
        private void DIO_initialize()
        {
            for (int i = 0; i < DI_Item.Length; i++)
            {
                DI_Item[i] = new Label();
                DI_Item[i].Text = i.ToString();
                DI_Item[i].ForeColor = Color.Gray;
                DI_Item[i].BackColor = Color.AntiqueWhite;
                DI_Item[i].Dock = DockStyle.Fill;
                DI_Item[i].TextAlign = ContentAlignment.MiddleCenter;
                DI_Item[i].Size = new Size(35, 20);

                DI_status[i] = new Label();
                DI_status[i].AutoSize = true;
                DI_status[i].Margin = new Padding(0);
                DI_status[i].BackColor = Color.Gainsboro;
                DI_status[i].Dock = DockStyle.Fill;
                DI_status[i].TextAlign = ContentAlignment.MiddleCenter;
                DI_status[i].Size = new Size(35, 20);
                DI_status[i].Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));

                // The column is i modulo 8 and the rows are 2×(i/8) and the row after it. For
                // example, i=19 falls in 16..23, so it goes to column 3, with the number in row 4
                // and the status in row 5.
                if (i < 8)
                {
                    DI_tableLayoutPanel.Controls.Add(DI_Item[i], i, 0);
                    DI_tableLayoutPanel.Controls.Add(DI_status[i], i, 1);
                }
                else if (i >= 8 && i < 16)
                {
                    DI_tableLayoutPanel.Controls.Add(DI_Item[i], i - 8, 2);
                    DI_tableLayoutPanel.Controls.Add(DI_status[i], i - 8, 3);
                }
                else if (i >= 16 && i < 24)
                {
                    DI_tableLayoutPanel.Controls.Add(DI_Item[i], i - 16, 4);
                    DI_tableLayoutPanel.Controls.Add(DI_status[i], i - 16, 5);
                }
                else
                {
                    DI_tableLayoutPanel.Controls.Add(DI_Item[i], i - 24, 6);
                    DI_tableLayoutPanel.Controls.Add(DI_status[i], i - 24, 7);
                }
            }

            // Same layout as the DI loop, applied to the DO panel.
            for (int i = 0; i < DO_Item.Length; i++)
            {
                DO_Item[i] = new Label();
                DO_Item[i].Text = i.ToString();
                DO_Item[i].ForeColor = Color.Gray;
                DO_Item[i].BackColor = Color.AntiqueWhite;
                DO_Item[i].Dock = DockStyle.Fill;
                DO_Item[i].TextAlign = ContentAlignment.MiddleCenter;
                DO_Item[i].Size = new Size(35, 20);

                DO_status[i] = new Label();
                DO_status[i].AutoSize = true;
                DO_status[i].Margin = new Padding(0);
                DO_status[i].BackColor = Color.Gainsboro;
                DO_status[i].Dock = DockStyle.Fill;
                DO_status[i].TextAlign = ContentAlignment.MiddleCenter;
                DO_status[i].Size = new Size(35, 20);
                DO_status[i].Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));

                if (i < 8)
                {
                    DO_tableLayoutPanel.Controls.Add(DO_Item[i], i, 0);
                    DO_tableLayoutPanel.Controls.Add(DO_status[i], i, 1);
                }
                else if (i >= 8 && i < 16)
                {
                    DO_tableLayoutPanel.Controls.Add(DO_Item[i], i - 8, 2);
                    DO_tableLayoutPanel.Controls.Add(DO_status[i], i - 8, 3);
                }
                else if (i >= 16 && i < 24)
                {
                    DO_tableLayoutPanel.Controls.Add(DO_Item[i], i - 16, 4);
                    DO_tableLayoutPanel.Controls.Add(DO_status[i], i - 16, 5);
                }
                else
                {
                    DO_tableLayoutPanel.Controls.Add(DO_Item[i], i - 24, 6);
                    DO_tableLayoutPanel.Controls.Add(DO_status[i], i - 24, 7);
                }
            }
        }

        /// <summary>
        /// Builds the AI, AO and counter grids. Each has 16 label pairs in banks of 4 per row pair,
        /// so each panel uses 4 columns and 8 rows.
        /// </summary>
        private void AIO_initialize()
        {
            for (int i = 0; i < AI_Item.Length; i++)
            {
                AI_Item[i] = new Label();
                AI_Item[i].Text = i.ToString();
                AI_Item[i].ForeColor = Color.Gray;
                AI_Item[i].BackColor = Color.AntiqueWhite;
                AI_Item[i].Dock = DockStyle.Fill;
                AI_Item[i].TextAlign = ContentAlignment.MiddleCenter;
                AI_Item[i].Size = new Size(35, 20);

                AI_status[i] = new Label();
                AI_status[i].BackColor = Color.Gainsboro;
                AI_status[i].AutoSize = true;
                AI_status[i].Margin = new Padding(0);
                AI_status[i].Dock = DockStyle.Fill;
                AI_status[i].TextAlign = ContentAlignment.MiddleCenter;
                AI_status[i].Size = new Size(35, 20);
                AI_status[i].Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));


                // The column is i modulo 4 and the rows are 2×(i/4) and the row after it. For
                // example, i=9 lands in column 1, with the number in row 4 and the status in row
                // 5.
                if (i < 4)
                {
                    AI_tableLayoutPanel.Controls.Add(AI_Item[i], i, 0);
                    AI_tableLayoutPanel.Controls.Add(AI_status[i], i, 1);
                }
                else if (i >= 4 && i < 8)
                {
                    AI_tableLayoutPanel.Controls.Add(AI_Item[i], i - 4, 2);
                    AI_tableLayoutPanel.Controls.Add(AI_status[i], i - 4, 3);
                }
                else if (i >= 8 && i < 12)
                {
                    AI_tableLayoutPanel.Controls.Add(AI_Item[i], i - 8, 4);
                    AI_tableLayoutPanel.Controls.Add(AI_status[i], i - 8, 5);
                }
                else
                {
                    AI_tableLayoutPanel.Controls.Add(AI_Item[i], i - 12, 6);
                    AI_tableLayoutPanel.Controls.Add(AI_status[i], i - 12, 7);
                }

                // This resets the panel to 4 columns, replacing the 16 given in
                // InitializeComponent. The 16 percent column styles added there stay in the style
                // list.
                AI_tableLayoutPanel.ColumnCount = 4;
            }

            for (int i = 0; i < AO_Item.Length; i++)
            {
                AO_Item[i] = new Label();
                AO_Item[i].Text = i.ToString();
                AO_Item[i].ForeColor = Color.Gray;
                AO_Item[i].BackColor = Color.AntiqueWhite;
                AO_Item[i].Dock = DockStyle.Fill;
                AO_Item[i].TextAlign = ContentAlignment.MiddleCenter;
                AO_Item[i].Size = new Size(35, 20);

                AO_status[i] = new Label();
                AO_status[i].BackColor = Color.Gainsboro;
                AO_status[i].AutoSize = true;
                AO_status[i].Margin = new Padding(0);
                AO_status[i].Dock = DockStyle.Fill;
                AO_status[i].TextAlign = ContentAlignment.MiddleCenter;
                AO_status[i].Size = new Size(35, 20);
                AO_status[i].Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));


                if (i < 4)
                {
                    AO_tableLayoutPanel.Controls.Add(AO_Item[i], i, 0);
                    AO_tableLayoutPanel.Controls.Add(AO_status[i], i, 1);
                }
                else if (i >= 4 && i < 8)
                {
                    AO_tableLayoutPanel.Controls.Add(AO_Item[i], i - 4, 2);
                    AO_tableLayoutPanel.Controls.Add(AO_status[i], i - 4, 3);
                }
                else if (i >= 8 && i < 12)
                {
                    AO_tableLayoutPanel.Controls.Add(AO_Item[i], i - 8, 4);
                    AO_tableLayoutPanel.Controls.Add(AO_status[i], i - 8, 5);
                }
                else
                {
                    AO_tableLayoutPanel.Controls.Add(AO_Item[i], i - 12, 6);
                    AO_tableLayoutPanel.Controls.Add(AO_status[i], i - 12, 7);
                }

                AO_tableLayoutPanel.ColumnCount = 4;
            }

            for (int i = 0; i < Counter_Item.Length; i++)
            {
                Counter_Item[i] = new Label();
                Counter_Item[i].Text = i.ToString();
                Counter_Item[i].ForeColor = Color.Gray;
                Counter_Item[i].BackColor = Color.AntiqueWhite;
                Counter_Item[i].Dock = DockStyle.Fill;
                Counter_Item[i].TextAlign = ContentAlignment.MiddleCenter;
                Counter_Item[i].Size = new Size(35, 20);

                Counter_status[i] = new Label();
                Counter_status[i].BackColor = Color.Gainsboro;
                Counter_status[i].AutoSize = true;
                Counter_status[i].Margin = new Padding(0);
                Counter_status[i].Dock = DockStyle.Fill;
                Counter_status[i].TextAlign = ContentAlignment.MiddleCenter;
                Counter_status[i].Size = new Size(35, 20);
                Counter_status[i].Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));


                if (i < 4)
                {
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_Item[i], i, 0);
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_status[i], i, 1);
                }
                else if (i >= 4 && i < 8)
                {
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_Item[i], i - 4, 2);
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_status[i], i - 4, 3);
                }
                else if (i >= 8 && i < 12)
                {
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_Item[i], i - 8, 4);
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_status[i], i - 8, 5);
                }
                else
                {
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_Item[i], i - 12, 6);
                    COUNTER_tableLayoutPanel.Controls.Add(Counter_status[i], i - 12, 7);
                }

                COUNTER_tableLayoutPanel.ColumnCount = 4;
            }
        }

        /// <summary>
        /// Tooltips stay up 5000 ms and appear after 500 ms. ShowAlways lets them show even when
        /// the form is not active.
        /// </summary>
        private void IO_toolTip_initialize()
        {
            IOtoolTip.AutoPopDelay = 5000;
            IOtoolTip.InitialDelay = 500;
            IOtoolTip.ReshowDelay = 500;
            IOtoolTip.ShowAlways = true;

            // The bound 32 matches the DI and DO array length. Every digital cell starts with an
            // Off tooltip until UpdateLabel rewrites it.
            for (int i = 0; i < 32; i++)
            {
                IOtoolTip.SetToolTip(DI_status[i],"IO"+i.ToString()+"_Off");
                IOtoolTip.SetToolTip(DO_status[i], "IO" + i.ToString() + "_Off");
            }
        }

        /// <summary>
        /// The tab button clicked last. Button_Click uses it to return that button to the
        /// unselected colours.
        /// </summary>
        Button prevBtn;
        /// <summary>
        /// Highlights the clicked button, shows the matching panel and hides the other four. The
        /// match is made on the button's Name string, so the names passed to SetupTabButton must
        /// equal these case labels. A button with any other name is highlighted but changes no
        /// panel.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            btn.BackColor = Color.White;
            btn.ForeColor = SystemColors.Desktop;
            switch (btn.Name)
            {
                case "DI_button":
                    DI_tableLayoutPanel.Visible = true;
                    DO_tableLayoutPanel.Visible = false;
                    AI_tableLayoutPanel.Visible = false;
                    AO_tableLayoutPanel.Visible = false;
                    COUNTER_tableLayoutPanel.Visible = false;
                    break;
                case "DO_button":
                    DO_tableLayoutPanel.Visible = true;
                    DI_tableLayoutPanel.Visible = false;
                    AI_tableLayoutPanel.Visible = false;
                    AO_tableLayoutPanel.Visible = false;
                    COUNTER_tableLayoutPanel.Visible = false;
                    break;
                case "AI_button":
                    AI_tableLayoutPanel.Visible = true;
                    DI_tableLayoutPanel.Visible = false;
                    DO_tableLayoutPanel.Visible = false;
                    AO_tableLayoutPanel.Visible = false;
                    COUNTER_tableLayoutPanel.Visible = false;
                    break;
                case "AO_button":
                    AO_tableLayoutPanel.Visible = true;
                    DI_tableLayoutPanel.Visible = false;
                    DO_tableLayoutPanel.Visible = false;
                    AI_tableLayoutPanel.Visible = false;
                    COUNTER_tableLayoutPanel.Visible = false;
                    break;
                case "COUNTER_button":
                    COUNTER_tableLayoutPanel.Visible = true;
                    DI_tableLayoutPanel.Visible = false;
                    DO_tableLayoutPanel.Visible = false;
                    AI_tableLayoutPanel.Visible = false;
                    AO_tableLayoutPanel.Visible = false;
                    break;
 
            }
            // The previous button gets back the Gainsboro and ControlDark colours SetupTabButton
            // gave it. Clicking the same button again skips this, so that button stays
            // highlighted.
            if (prevBtn != null && prevBtn != btn)
            {
                prevBtn.BackColor = Color.Gainsboro;
                prevBtn.ForeColor = SystemColors.ControlDark;
            }
            prevBtn = btn;
        }

        public delegate void Label_Change(string Recv_Msg);

        /// <summary>
        /// Parses the message and paints the cells. A null message leaves the display untouched.
        /// Only value positions present in the message are painted, and every other cell stays as
        /// Clear_IO_status left it.
        /// </summary>
        private void UpdateLabel(string Recv_Msg)
        {
            // Updates are made only on the UI thread. A call from another thread drops that call,
            // but MSG still holds the text, so the next timer tick can draw it.
            if (this.InvokeRequired)
            {
                return;
            }
            else
            {
                if (Recv_Msg != null)
                {
                    // A different message clears all cells first, so values from a longer earlier
                    // message do not linger. An unchanged message is simply redrawn over itself on
                    // each tick.
                    if (Recv_Msg != Old_msg)
                    {
                        Clear_IO_status();
                        Old_msg = Recv_Msg;
                    }

                    string[] fields = Recv_Msg.Split(';');

                    // Only the presence of the five tokens anywhere in the text is checked, not
                    // where they sit. Fields 2 to 6 are always read as DI, DO, AI, AO and counter,
                    // so a message with fewer than 7 ';'-separated fields is shown as plain values.
                    if (fields.Length > 6 && Recv_Msg.Contains("DI") && Recv_Msg.Contains("DO") && Recv_Msg.Contains("AI") && Recv_Msg.Contains("AO") && Recv_Msg.Contains("CT"))
                    {
                        // Each field's first comma entry is skipped by the loops below, so entry i
                        // goes to cell i-1. Each field may carry at most 32 DI or DO values, or 16
                        // analog or counter values, after that first entry, or the cell index runs
                        // past the array.
                        string[] DI_str = fields[2].Split(',');
                        string[] DO_str = fields[3].Split(',');
                        string[] AI_str = fields[4].Split(',');
                        string[] AO_str = fields[5].Split(',');
                        string[] Counter_str = fields[6].Split(',');

                        // For example, DI field "DI,1,0,1" paints cell 0 green with tooltip
                        // IO0_ON, cell 1 red with IO1_Off, and cell 2 green with IO2_ON.
                        for (int i = 1; i < DI_str.Length; i++)
                        {
                            DI_status[i - 1].BackColor = Color.Transparent;
                            DI_status[i - 1].Text = "●";
                            // Only the exact string "0" counts as off. Any other value, including
                            // an empty one from two commas in a row, is shown as on.
                            if (DI_str[i] == "0")
                            {
                                DI_status[i - 1].ForeColor = Color.Red;
                                IOtoolTip.SetToolTip(DI_status[i - 1], "IO" + (i - 1).ToString() + "_Off");
                            }
                            else
                            {
                                DI_status[i - 1].ForeColor = Color.LimeGreen;
                                IOtoolTip.SetToolTip(DI_status[i - 1], "IO" + (i - 1).ToString() + "_ON");
                            }
                        }
                        for (int i = 1; i < DO_str.Length; i++)
                        {
                            DO_status[i - 1].BackColor = Color.Transparent;
                            DO_status[i - 1].Text = "●";
                            if (DO_str[i] == "0")
                            {
                                DO_status[i - 1].ForeColor = Color.Red;
                                IOtoolTip.SetToolTip(DO_status[i - 1], "IO" + (i - 1).ToString() + "_Off");
                            }
                            else
                            {
                                DO_status[i - 1].ForeColor = Color.LimeGreen;
                                IOtoolTip.SetToolTip(DO_status[i - 1], "IO" + (i - 1).ToString() + "_ON");
                            }
                        }
                        // Analog and counter values are shown as raw text, with no parsing or
                        // range check.
                        for (int i = 1; i < AI_str.Length; i++)
                        {
                            AI_status[i - 1].BackColor = Color.Transparent;
                            AI_status[i - 1].Text = AI_str[i];
                        }
                        for (int i = 1; i < AO_str.Length; i++)
                        {
                            AO_status[i - 1].BackColor = Color.Transparent;
                            AO_status[i - 1].Text = AO_str[i];
                        }
                        for (int i = 1; i < Counter_str.Length; i++)
                        {
                            Counter_status[i - 1].BackColor = Color.Transparent;
                            Counter_status[i - 1].Text = Counter_str[i];
                        }
                    }
                    else
                    {
                        // A message without all five tokens or fields is shown as plain values from
                        // field 2 onward in the counter cells. It can hold at most 16 such fields.
                        for (int i = 2; i < fields.Length; i++)
                        {
                            Counter_status[i - 2].BackColor = Color.AntiqueWhite;
                            Counter_status[i - 2].Text = fields[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores the message for the next timer tick and echoes it to the console. It does not
        /// touch any control.
        /// </summary>
        public void Show_RecvSMS(string Recv_Msg)
        {

            MSG = Recv_Msg;
            Console.WriteLine("REPIO_Show recvMsg");
            Console.WriteLine(Recv_Msg);
        }

        /// <summary>
        /// Runs every 1000 ms once the timer is enabled, drawing whatever message MSG holds at that
        /// moment.
        /// </summary>
        private void ReportIO_timer_Tick(object sender, EventArgs e)
        {
            UpdateLabel(MSG);
        }

        /// <summary>
        /// Blanks the text and restores the grey background of every status cell. It leaves
        /// foreground colours and tooltips as they were, so tooltips keep their last ON or Off text
        /// until a new message rewrites them.
        /// </summary>
        public void Clear_IO_status()
        {
            // DI_Item.Length bounds both the DI and DO clearing, which relies on both arrays
            // having 32 entries.
            for (int i = 0; i < DI_Item.Length; i++)
            {
                DI_status[i].Text = String.Empty;
                DO_status[i].Text = String.Empty;
                DI_status[i].BackColor = Color.Gainsboro;
                DO_status[i].BackColor = Color.Gainsboro;
            }
            for (int i = 0; i < AI_Item.Length; i++)
            {
                AI_status[i].Text = String.Empty;
                AO_status[i].Text = String.Empty;
                Counter_status[i].Text = String.Empty;
                AI_status[i].BackColor = Color.Gainsboro;
                AO_status[i].BackColor = Color.Gainsboro;
                Counter_status[i].BackColor = Color.Gainsboro;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns ReportIO_timer, so disposing it disposes the timer too. The labels
            // are disposed with the panels that hold them through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds count equal percent columns. For example, 8 × 12.5 = 100 percent and 16 × 6.25 =
        /// 100 percent.
        /// </summary>
        private void AddColumnStyles(TableLayoutPanel panel, int count, float percent)
        {
            for (int i = 0; i < count; i++)
            {
                panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, percent));
            }
        }

        /// <summary>
        /// Adds count equal percent rows. The panels use 8 rows × 12.5 = 100 percent.
        /// </summary>
        private void AddRowStyles(TableLayoutPanel panel, int count, float percent)
        {
            for (int i = 0; i < count; i++)
            {
                panel.RowStyles.Add(new RowStyle(SizeType.Percent, percent));
            }
        }

        /// <summary>
        /// Gives a tab button its unselected look and position on the top strip. Name is what
        /// Button_Click switches on.
        /// </summary>
        private void SetupTabButton(Button button, string name, string text, int x, Size minimumSize, Size size, int tabIndex)
        {
            button.AutoSize = true;
            button.BackColor = Color.Gainsboro;
            button.FlatAppearance.BorderColor = Color.Gainsboro;
            button.FlatAppearance.MouseDownBackColor = Color.White;
            button.FlatAppearance.MouseOverBackColor = SystemColors.GradientInactiveCaption;
            button.FlatStyle = FlatStyle.Flat;
            button.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            button.ForeColor = SystemColors.ControlDark;
            button.Location = new Point(x, 0);
            button.Margin = new Padding(0);
            button.MinimumSize = minimumSize;
            button.Name = name;
            button.Size = size;
            button.TabIndex = tabIndex;
            button.Text = text;
            button.UseCompatibleTextRendering = true;
            button.UseVisualStyleBackColor = false;
            // Every tab button shares one handler. Calling this twice for the same button would
            // subscribe it twice.
            button.Click += new EventHandler(this.Button_Click);
        }

        /// <summary>
        /// Every panel is placed at (1, 24), just under the 24-pixel-high button strip, so all five
        /// panels overlap. Button_Click decides which one shows.
        /// </summary>
        private void SetupTablePanel(TableLayoutPanel panel, string name, int columnCount, float columnPercent, int tabIndex)
        {
            panel.AutoSize = true;
            panel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            panel.ColumnCount = columnCount;
            AddColumnStyles(panel, columnCount, columnPercent);
            panel.Location = new Point(1, 24);
            panel.Name = name;
            panel.RowCount = 8;
            AddRowStyles(panel, 8, 12.5F);
            panel.Size = new Size(356, 225);
            panel.TabIndex = tabIndex;
            // All panels start hidden, so no grid shows until a tab button is clicked.
            panel.Visible = false;
        }

        /// <summary>
        /// Creates the timer, five table panels and five tab buttons. The buttons sit side by side
        /// at x = 0, 68, 136, 204 and 272, and the first four are 68 wide. Layout is suspended
        /// until every child is added, and the timer is wired to ReportIO_timer_Tick but left
        /// disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ReportIO_timer = new Timer(this.components);
            this.DO_tableLayoutPanel = new TableLayoutPanel();
            this.DI_button = new Button();
            this.DO_button = new Button();
            this.AI_button = new Button();
            this.AO_button = new Button();
            this.COUNTER_button = new Button();
            this.DI_tableLayoutPanel = new TableLayoutPanel();
            this.AI_tableLayoutPanel = new TableLayoutPanel();
            this.COUNTER_tableLayoutPanel = new TableLayoutPanel();
            this.AO_tableLayoutPanel = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ReportIO_timer
            // 
            this.ReportIO_timer.Enabled = false;
            this.ReportIO_timer.Interval = 1000;
            this.ReportIO_timer.Tick += new EventHandler(this.ReportIO_timer_Tick);
            // 
            // DO_tableLayoutPanel
            // 
            SetupTablePanel(this.DO_tableLayoutPanel, "DO_tableLayoutPanel", 8, 6.25F, 37);
            // 
            // DI_button
            // 
            SetupTabButton(this.DI_button, "DI_button", "DI", 0, new Size(65, 24), new Size(68, 30), 39);
            this.DI_button.Cursor = Cursors.Default;
            // 
            // DO_button
            // 
            SetupTabButton(this.DO_button, "DO_button", "DO", 68, new Size(65, 24), new Size(68, 30), 40);
            // 
            // AI_button
            // 
            SetupTabButton(this.AI_button, "AI_button", "AI", 136, new Size(65, 24), new Size(68, 30), 41);
            // 
            // AO_button
            // 
            SetupTabButton(this.AO_button, "AO_button", "AO", 204, new Size(65, 24), new Size(68, 30), 42);
            // 
            // COUNTER_button
            // 
            SetupTabButton(this.COUNTER_button, "COUNTER_button", "COUNTER", 272, new Size(80, 24), new Size(85, 30), 43);
            // 
            // DI_tableLayoutPanel
            // 
            this.DI_tableLayoutPanel.BackgroundImageLayout = ImageLayout.None;
            SetupTablePanel(this.DI_tableLayoutPanel, "DI_tableLayoutPanel", 8, 12.5F, 38);
            // 
            // AI_tableLayoutPanel
            // 
            SetupTablePanel(this.AI_tableLayoutPanel, "AI_tableLayoutPanel", 16, 6.25F, 44);
            // 
            // COUNTER_tableLayoutPanel
            // 
            SetupTablePanel(this.COUNTER_tableLayoutPanel, "COUNTER_tableLayoutPanel", 16, 6.25F, 45);
            // 
            // AO_tableLayoutPanel
            // 
            SetupTablePanel(this.AO_tableLayoutPanel, "AO_tableLayoutPanel", 16, 6.25F, 46);
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.DI_button);
            this.panel1.Controls.Add(this.COUNTER_button);
            this.panel1.Controls.Add(this.AO_button);
            this.panel1.Controls.Add(this.AI_button);
            this.panel1.Controls.Add(this.DO_button);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(702, 24);
            this.panel1.TabIndex = 47;
            // 
            // ReportIOControl
            // 
            this.AutoSize = true;
            this.BackColor = Color.AntiqueWhite;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.DI_tableLayoutPanel);
            this.Controls.Add(this.DO_tableLayoutPanel);
            this.Controls.Add(this.AI_tableLayoutPanel);
            this.Controls.Add(this.AO_tableLayoutPanel);
            this.Controls.Add(this.COUNTER_tableLayoutPanel);
            this.Name = "ReportIOControl";
            this.Size = new Size(702, 252);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
