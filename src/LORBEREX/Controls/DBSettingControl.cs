/*
 * Lets the user pick a database type from a drop-down list and edit the fields for that type. The
 * fields sit in two group boxes placed on the same spot. A change of the list selection, made by
 * mouse or through Dbtype, runs typeComboBox_SelectedIndexChanged. That handler stores the new
 * type in dbtype, shows the matching group box and raises DbTypeChanged. The other properties read
 * and write the text boxes, numeric fields and check boxes directly and keep no copy of their own,
 * so a value is current as soon as the user types it. CheckValidate looks only at the SQL Server
 * address.
 */
namespace LORBEREX.Controls
{
    using LORBEREX.Actions;
    using PluginCore.Localization;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Edits one database connection: no database, an MS Access file (name, folder, size limits
    /// and what to do when the file or the disk is full) or an MS SQL Server database (name,
    /// server address, port and login). Only the part for the chosen type is shown.
    /// </summary>
    public class DBSettingControl : UserControl
    {
        /// <summary>
        /// The database types in the order of the type list.
        /// </summary>
        private static readonly DatabaseType[] TypeItems =
            { DatabaseType.None, DatabaseType.MsAccess, DatabaseType.MsSqlServer };

        /// <summary>
        /// Its items are added in InitializeComponent in the same order as TypeItems, so a list
        /// index is an index into TypeItems. Reordering either one breaks Dbtype and the change
        /// handler.
        /// </summary>
        private Label typeLabel;
        private ComboBox typeComboBox;

        /// <summary>
        /// Shares its location and size with sqlGroupBox; UpdateTypeView keeps at most one of the
        /// two visible.
        /// </summary>
        private GroupBox accessGroupBox;
        private Label accessNameLabel;
        private TextBox accessNameTextBox;
        private Label accessLocationLabel;
        private TextBox accessLocationTextBox;
        private Button accessBrowseButton;
        private Label maxFileSizeLabel;
        private NumericUpDown maxFileSizeUpDown;
        private Label minDiskFreeLabel;
        private NumericUpDown minDiskFreeUpDown;
        private CheckBox fileFullNewDbCheckBox;
        private CheckBox fileFullDelRecordsCheckBox;
        private CheckBox hdFullDelOldDbCheckBox;
        private CheckBox hdFullDelRecordsCheckBox;

        private GroupBox sqlGroupBox;
        private Label sqlNameLabel;
        private TextBox sqlNameTextBox;
        private Label sqlIPLabel;
        private TextBox sqlIPTextBox;
        private Label sqlPortLabel;
        private TextBox sqlPortTextBox;
        private Label sqlUserLabel;
        private TextBox sqlUserTextBox;
        private Label sqlPasswordLabel;
        private TextBox sqlPasswordTextBox;

        /// <summary>
        /// The type last taken over by the change handler; Dbtype reads this field, not the list.
        /// It starts as None, which matches index 0 set in the constructor.
        /// </summary>
        private DatabaseType dbtype = DatabaseType.None;

        /// <summary>
        /// Raised after Dbtype has changed, by the user or in code.
        /// </summary>
        public event EventHandler DbTypeChanged;

        public DBSettingControl()
        {
            InitializeComponent();
            // Index 0 is set before the handler is attached, so building the control raises no
            // DbTypeChanged. UpdateTypeView then hides both group boxes because dbtype is still
            // None.
            typeComboBox.SelectedIndex = 0;
            UpdateTypeView();
            typeComboBox.SelectedIndexChanged += new EventHandler(typeComboBox_SelectedIndexChanged);
        }

        #region Properties

        public DatabaseType Dbtype
        {
            get { return dbtype; }
            // A value missing from TypeItems gives IndexOf -1, which clears the selection, and the
            // handler maps that to None. dbtype changes only in the handler, so the getter
            // reflects the new type once the list has raised SelectedIndexChanged.
            set { typeComboBox.SelectedIndex = Array.IndexOf(TypeItems, value); }
        }

        public string AccessDbName
        {
            // Like the other text properties except the password, the value is trimmed on read
            // while the box keeps the spaces.
            get { return accessNameTextBox.Text.Trim(); }
            set { accessNameTextBox.Text = value; }
        }

        /// <summary>
        /// Folder of the Access file.
        /// </summary>
        public string AccessDbLocation
        {
            get { return accessLocationTextBox.Text.Trim(); }
            set { accessLocationTextBox.Text = value; }
        }

        /// <summary>
        /// Largest size of the Access file in MB.
        /// </summary>
        public long AccessDbMaxMBFilSize
        {
            // The cast to long drops any fraction the decimal value might hold.
            get { return (long)maxFileSizeUpDown.Value; }
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum and Maximum,
            // so Clamp pulls the value into the 0 to 999,999,999 range first: -5 becomes 0 and
            // 2,000,000,000 becomes 999,999,999.
            set { maxFileSizeUpDown.Value = Clamp(maxFileSizeUpDown, value); }
        }

        /// <summary>
        /// Free disk space in MB below which the disk counts as full.
        /// </summary>
        public long AccessDbMinMBDiskFreeSapce
        {
            get { return (long)minDiskFreeUpDown.Value; }
            set { minDiskFreeUpDown.Value = Clamp(minDiskFreeUpDown, value); }
        }

        /// <summary>
        /// File full: start a new database file.
        /// </summary>
        public bool AccessDbFileFullNewDBEnabled
        {
            get { return fileFullNewDbCheckBox.Checked; }
            set { fileFullNewDbCheckBox.Checked = value; }
        }

        /// <summary>
        /// File full: delete old records from the file.
        /// </summary>
        public bool AccessDbFileFullDelRecordsEnabled
        {
            get { return fileFullDelRecordsCheckBox.Checked; }
            set { fileFullDelRecordsCheckBox.Checked = value; }
        }

        /// <summary>
        /// Disk full: delete old records.
        /// </summary>
        public bool AccessDbHDFullDelRecordsEnabled
        {
            get { return hdFullDelRecordsCheckBox.Checked; }
            set { hdFullDelRecordsCheckBox.Checked = value; }
        }

        /// <summary>
        /// Disk full: delete the oldest database file.
        /// </summary>
        public bool AccessDbHDFullDeleteOldDdEnabled
        {
            get { return hdFullDelOldDbCheckBox.Checked; }
            set { hdFullDelOldDbCheckBox.Checked = value; }
        }

        public string MSSqlDbName
        {
            get { return sqlNameTextBox.Text.Trim(); }
            set { sqlNameTextBox.Text = value; }
        }

        public string MSSqlDbIPAddress
        {
            get { return sqlIPTextBox.Text.Trim(); }
            set { sqlIPTextBox.Text = value; }
        }

        public string MSSqlDbPorNumber
        {
            get { return sqlPortTextBox.Text.Trim(); }
            set { sqlPortTextBox.Text = value; }
        }

        public string MSSqlDbUsrName
        {
            get { return sqlUserTextBox.Text.Trim(); }
            set { sqlUserTextBox.Text = value; }
        }

        public string MSSqlDbPassword
        {
            // Unlike the other text properties, the password is returned untrimmed, so spaces at
            // either end stay part of it.
            get { return sqlPasswordTextBox.Text; }
            set { sqlPasswordTextBox.Text = value; }
        }

        #endregion

        /// <summary>
        /// Returns false, after telling the user, when the settings of the chosen type cannot be
        /// used: a SQL Server address must be an IPv4 address.
        /// </summary>
        public bool CheckValidate()
        {
            // Only the SQL Server type is checked. For None and MS Access the method returns true
            // without looking at any field.
            if (dbtype == DatabaseType.MsSqlServer && !IsValidIP(MSSqlDbIPAddress))
            {
                string caption = TextHelper.GetString("Title.WarningDialog");
                string message = TextHelper.GetString("Info.InvalidIP");
                // The address is wrapped in quotes inside the localized message, so an empty entry
                // still shows as a pair of quotes.
                MessageBox.Show(this, string.Format(message, "\"" + MSSqlDbIPAddress + "\""), caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                sqlIPTextBox.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Makes every field read-only.
        /// </summary>
        public void SetBrowseOnlyMode()
        {
            // Disabling a group box disables every control inside it, so these three assignments
            // cover all fields.
            typeComboBox.Enabled = false;
            accessGroupBox.Enabled = false;
            sqlGroupBox.Enabled = false;
        }

        private static bool IsValidIP(string ip)
        {
            string[] parts = ip.Split('.');
            if (parts.Length != 4)
                return false;
            foreach (string part in parts)
            {
                if (part.Length == 0 || part.Length > 3)
                    return false;
                foreach (char c in part)
                {
                    if (c < '0' || c > '9')
                        return false;
                }
                if (int.Parse(part) > 255)
                    return false;
            }
            return true;
        }

        private static decimal Clamp(NumericUpDown upDown, long value)
        {
            return Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, value));
        }

        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = typeComboBox.SelectedIndex;
            DatabaseType newType = index >= 0 ? TypeItems[index] : DatabaseType.None;
            // Selecting the same type again leaves the view alone and raises no event.
            if (newType == dbtype)
                return;

            // dbtype is stored before the view update and the event, so DbTypeChanged handlers
            // that read Dbtype see the new type.
            dbtype = newType;
            UpdateTypeView();
            if (DbTypeChanged != null)
                DbTypeChanged(this, EventArgs.Empty);
        }

        private void UpdateTypeView()
        {
            // For None both boxes are hidden and only the type list is left.
            accessGroupBox.Visible = dbtype == DatabaseType.MsAccess;
            sqlGroupBox.Visible = dbtype == DatabaseType.MsSqlServer;
        }

        private void accessBrowseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The dialog opens on the current folder text. On Cancel the location stays as it
                // was.
                dialog.SelectedPath = AccessDbLocation;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    AccessDbLocation = dialog.SelectedPath;
                }
            }
        }

        #region Layout

        /// <summary>
        /// Builds the type list, the two overlapping group boxes and their child controls, with the
        /// Setup helpers setting position, size and tab order. Tab indexes restart at 0 inside each
        /// group box because they count within the box.
        /// </summary>
        private void InitializeComponent()
        {
            this.typeLabel = new Label();
            this.typeComboBox = new ComboBox();
            this.accessGroupBox = new GroupBox();
            this.accessNameLabel = new Label();
            this.accessNameTextBox = new TextBox();
            this.accessLocationLabel = new Label();
            this.accessLocationTextBox = new TextBox();
            this.accessBrowseButton = new Button();
            this.maxFileSizeLabel = new Label();
            this.maxFileSizeUpDown = new NumericUpDown();
            this.minDiskFreeLabel = new Label();
            this.minDiskFreeUpDown = new NumericUpDown();
            this.fileFullNewDbCheckBox = new CheckBox();
            this.fileFullDelRecordsCheckBox = new CheckBox();
            this.hdFullDelOldDbCheckBox = new CheckBox();
            this.hdFullDelRecordsCheckBox = new CheckBox();
            this.sqlGroupBox = new GroupBox();
            this.sqlNameLabel = new Label();
            this.sqlNameTextBox = new TextBox();
            this.sqlIPLabel = new Label();
            this.sqlIPTextBox = new TextBox();
            this.sqlPortLabel = new Label();
            this.sqlPortTextBox = new TextBox();
            this.sqlUserLabel = new Label();
            this.sqlUserTextBox = new TextBox();
            this.sqlPasswordLabel = new Label();
            this.sqlPasswordTextBox = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.maxFileSizeUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minDiskFreeUpDown)).BeginInit();
            this.accessGroupBox.SuspendLayout();
            this.sqlGroupBox.SuspendLayout();
            this.SuspendLayout();

            SetupLabel(this.typeLabel, "Type:", 12, 10);
            this.typeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.typeComboBox.Items.AddRange(new object[] { "None", "MS Access", "MS SQL Server" });
            this.typeComboBox.Location = new Point(180, 8);
            this.typeComboBox.Size = new Size(200, 24);
            this.typeComboBox.TabIndex = 0;

            // MS Access
            SetupLabel(this.accessNameLabel, "Name:", 12, 26);
            SetupTextBox(this.accessNameTextBox, 180, 24, 290, 0);
            SetupLabel(this.accessLocationLabel, "Location:", 12, 56);
            SetupTextBox(this.accessLocationTextBox, 180, 54, 252, 1);
            this.accessBrowseButton.Location = new Point(438, 53);
            this.accessBrowseButton.Size = new Size(32, 24);
            this.accessBrowseButton.Text = "...";
            this.accessBrowseButton.TabIndex = 2;
            this.accessBrowseButton.UseVisualStyleBackColor = true;
            this.accessBrowseButton.Click += new EventHandler(this.accessBrowseButton_Click);
            SetupLabel(this.maxFileSizeLabel, "Max. file size (MB):", 12, 86);
            SetupUpDown(this.maxFileSizeUpDown, 180, 84, 3);
            SetupLabel(this.minDiskFreeLabel, "Min. free disk space (MB):", 12, 116);
            SetupUpDown(this.minDiskFreeUpDown, 180, 114, 4);
            SetupCheckBox(this.fileFullNewDbCheckBox, TextHelper.GetString("Label.AutoReNewMDB"), 144, 5);
            SetupCheckBox(this.fileFullDelRecordsCheckBox, TextHelper.GetString("Label.AutoTruncateMDB"), 168, 6);
            SetupCheckBox(this.hdFullDelOldDbCheckBox, "Disk full: delete the oldest database file", 192, 7);
            SetupCheckBox(this.hdFullDelRecordsCheckBox, "Disk full: delete old records", 216, 8);
            this.accessGroupBox.Controls.AddRange(new Control[] {
                this.accessNameLabel, this.accessNameTextBox,
                this.accessLocationLabel, this.accessLocationTextBox, this.accessBrowseButton,
                this.maxFileSizeLabel, this.maxFileSizeUpDown,
                this.minDiskFreeLabel, this.minDiskFreeUpDown,
                this.fileFullNewDbCheckBox, this.fileFullDelRecordsCheckBox,
                this.hdFullDelOldDbCheckBox, this.hdFullDelRecordsCheckBox });
            this.accessGroupBox.Location = new Point(8, 38);
            this.accessGroupBox.Size = new Size(487, 246);
            this.accessGroupBox.TabIndex = 1;
            this.accessGroupBox.TabStop = false;
            this.accessGroupBox.Text = "MS Access";

            // MS SQL Server
            SetupLabel(this.sqlNameLabel, "Name:", 12, 26);
            SetupTextBox(this.sqlNameTextBox, 180, 24, 290, 0);
            SetupLabel(this.sqlIPLabel, TextHelper.GetString("Label.IPAddress") + ":", 12, 56);
            SetupTextBox(this.sqlIPTextBox, 180, 54, 160, 1);
            SetupLabel(this.sqlPortLabel, "Port:", 12, 86);
            SetupTextBox(this.sqlPortTextBox, 180, 84, 80, 2);
            SetupLabel(this.sqlUserLabel, "User:", 12, 116);
            SetupTextBox(this.sqlUserTextBox, 180, 114, 160, 3);
            SetupLabel(this.sqlPasswordLabel, "Password:", 12, 146);
            SetupTextBox(this.sqlPasswordTextBox, 180, 144, 160, 4);
            this.sqlPasswordTextBox.UseSystemPasswordChar = true;
            this.sqlGroupBox.Controls.AddRange(new Control[] {
                this.sqlNameLabel, this.sqlNameTextBox, this.sqlIPLabel, this.sqlIPTextBox,
                this.sqlPortLabel, this.sqlPortTextBox, this.sqlUserLabel, this.sqlUserTextBox,
                this.sqlPasswordLabel, this.sqlPasswordTextBox });
            this.sqlGroupBox.Location = new Point(8, 38);
            this.sqlGroupBox.Size = new Size(487, 246);
            this.sqlGroupBox.TabIndex = 2;
            this.sqlGroupBox.TabStop = false;
            this.sqlGroupBox.Text = "MS SQL Server";

            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.typeComboBox);
            this.Controls.Add(this.accessGroupBox);
            this.Controls.Add(this.sqlGroupBox);
            this.Name = "DBSettingControl";
            this.Size = new Size(503, 291);
            ((System.ComponentModel.ISupportInitialize)(this.maxFileSizeUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minDiskFreeUpDown)).EndInit();
            this.accessGroupBox.ResumeLayout(false);
            this.sqlGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private static void SetupLabel(Label label, string text, int x, int y)
        {
            label.Location = new Point(x, y);
            label.Size = new Size(165, 20);
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleLeft;
        }

        private static void SetupTextBox(TextBox textBox, int x, int y, int width, int tabIndex)
        {
            textBox.Location = new Point(x, y);
            textBox.Size = new Size(width, 23);
            textBox.TabIndex = tabIndex;
        }

        /// <summary>
        /// Clamp and the two size properties rely on the 0 to 999,999,999 range set here.
        /// </summary>
        private static void SetupUpDown(NumericUpDown upDown, int x, int y, int tabIndex)
        {
            upDown.Location = new Point(x, y);
            upDown.Size = new Size(100, 23);
            upDown.Minimum = 0;
            upDown.Maximum = 999999999;
            upDown.TabIndex = tabIndex;
        }

        private static void SetupCheckBox(CheckBox checkBox, string text, int y, int tabIndex)
        {
            checkBox.Location = new Point(12, y);
            checkBox.Size = new Size(460, 22);
            checkBox.Text = text;
            checkBox.TabIndex = tabIndex;
            checkBox.UseVisualStyleBackColor = true;
        }

        #endregion
    }
}
