/*
 * Shows a time and a message in a read-only, word-wrapped, vertically scrolling box at a screen
 * point the caller chooses. The caller fills Time, Message and MessageColor before showing it, and
 * the close button or the Escape key closes it.
 */
namespace LORBEREX.Dialogs
{
    using PluginCore.Localization;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows one row of the message list in full: its time and its text, in the row's colour.
    /// </summary>
    public class MessageDialog : Form
    {
        private Label timeLabel;
        private TextBox messageTextBox;
        private Button closeButton;

        /// <summary>
        /// Opens at the given screen position.
        /// </summary>
        public MessageDialog(Point location)
        {
            InitializeComponent();
            // Without Manual start position the form would place itself by default and ignore the
            // Location set next.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = location;
        }

        public string Time
        {
            get { return timeLabel.Text; }
            set { timeLabel.Text = value; }
        }

        public string Message
        {
            get { return messageTextBox.Text; }
            set { messageTextBox.Text = value; }
        }

        /// <summary>
        /// Colour of the message text.
        /// </summary>
        public Color MessageColor
        {
            get { return messageTextBox.ForeColor; }
            set { messageTextBox.ForeColor = value; }
        }

        private void InitializeComponent()
        {
            this.timeLabel = new Label();
            this.messageTextBox = new TextBox();
            this.closeButton = new Button();
            this.SuspendLayout();

            this.timeLabel.Location = new Point(8, 8);
            this.timeLabel.Size = new Size(384, 20);
            this.timeLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.timeLabel.TextAlign = ContentAlignment.MiddleLeft;

            this.messageTextBox.Location = new Point(8, 32);
            this.messageTextBox.Size = new Size(384, 120);
            this.messageTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.messageTextBox.Multiline = true;
            this.messageTextBox.ReadOnly = true;
            this.messageTextBox.WordWrap = true;
            this.messageTextBox.ScrollBars = ScrollBars.Vertical;
            // A read-only text box keeps a custom ForeColor only when BackColor is set too.
            this.messageTextBox.BackColor = Color.White;
            this.messageTextBox.ForeColor = Color.Black;

            this.closeButton.Location = new Point(317, 160);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.closeButton.Text = TextHelper.GetString("Label.Close");
            this.closeButton.Click += new EventHandler(this.closeButton_Click);

            this.ClientSize = new Size(400, 193);
            this.Controls.Add(this.timeLabel);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.closeButton);
            this.CancelButton = this.closeButton;
            this.ActiveControl = this.closeButton;
            this.Font = new Font("Tahoma", 9F);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(200, 120);
            this.ShowInTaskbar = false;
            this.Text = TextHelper.GetString("Title.InfoDialog");
            this.ResumeLayout(false);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
