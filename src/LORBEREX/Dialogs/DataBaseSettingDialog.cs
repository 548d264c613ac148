/*
 * Edits the current database project's primary and backup connection settings. The constructor
 * localizes the labels and copies the project's existing settings into fields, and Load pushes
 * them into the two setting controls, switching to browse-only mode unless the run state is INIT
 * or STOP. Choosing SQL Server as the primary type reveals the backup section and grows the
 * window, while Access or None hides it and shrinks the window. OK validates both controls and
 * enforces the rules for an Access backup behind a SQL Server primary. It then builds new setting
 * objects from the controls and writes them back to the project.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ADOX;
using JRO;
using System.Data.Odbc;
using LORBEREX;
using LORBEREX.Actions;
using ProjectManager.Projects.JS;
using PluginCore.Localization;

namespace LORBEREX.Dialogs
{
	/// <summary>
	/// Description of DataBaseSettingDialog.
	/// </summary>
	public partial class DataBaseSettingDialog : Form
	{
        /// <summary>
        /// Settings read from the project at construction; each stays null when the project has
        /// none, which tells Load not to fill the matching control.
        /// </summary>
        private DbConnSetting primaryDbSetting = null;
        private DbConnSetting secondaryDbSetting = null;
        /// <summary>
        /// Requires the current project to be a DatabaseProject, because the result of the as-cast
        /// is used without a null check.
        /// </summary>
        private DatabaseProject dbproj = null;
	
		public DataBaseSettingDialog()
		{
			// Must run first: localization and Load both set properties on controls that only
			// exist after this call.
			InitializeComponent();
            this.InitializeLocalization();
			this.InitializeCustomSetting();
		}

        /// <summary>
        /// Replaces the designer texts with localized strings; the primary and backup header rows
        /// reuse the same keys apart from the storage label.
        /// </summary>
        void InitializeLocalization()
        {
            this.Text = TextHelper.GetString("Label.DatabaseSetting");      // "資料庫屬性設定";
            lblHeaderInfo2.Text = TextHelper.GetString("Label.PrimaryStorage");// "[主要儲存]";
            lblHeaderInfo3.Text = TextHelper.GetString("Label.DbProperties");  // "資料庫的連線屬性";
            lblHeaderInfo1.Text = TextHelper.GetString("Label.PleaseSetting"); // "請設定";
          
            label1.Text = TextHelper.GetString("Label.BackupStorage");         // "[斷線備分]";
            label2.Text = TextHelper.GetString("Label.DbProperties");          // "資料庫的連線屬性";
            label3.Text = TextHelper.GetString("Label.PleaseSetting");         // "請設定";

            btnCancel.Text = TextHelper.GetString("Label.Cancel");             // "取消";  
            btnOK.Text = TextHelper.GetString("Label.Ok");                     // "確定";
        }

        void InitializeCustomSetting()
		{
            dbproj = Globals.CurrentProject as DatabaseProject;
            // Only non-null settings are copied, so a missing setting leaves its field null rather
            // than clearing anything.
            if (dbproj.PrimaryDbConnSetting != null)
            {
                primaryDbSetting = dbproj.PrimaryDbConnSetting;
            }
            if (dbproj.SecondaryDbConnSetting != null)
            {
                secondaryDbSetting = dbproj.SecondaryDbConnSetting;
            }
        }

		 void DataBaseSettingDialog_Load(object sender, System.EventArgs e)
		 {
            // The backup section starts hidden and disabled whatever was saved; only the primary
            // type handler shows it.
            backupDbSettingControl.Visible = false;
            backupDbSettingControl.Enabled = false;
            // Subscribed before the controls are filled, so any DbTypeChanged raised while loading
            // the primary setting already reaches the handler.
            primaryDbSettingControl.DbTypeChanged += new EventHandler(primaryDbSettingControl_DbTypeChanged);
            if (primaryDbSetting != null)
            {
                this.GetDbConnectionSetting(this.primaryDbSetting, ref primaryDbSettingControl);
            }
            // The backup is filled after the primary because the primary handler resets the backup
            // type to None, which would discard values loaded earlier.
            if (secondaryDbSetting != null)
            {
                this.GetDbConnectionSetting(this.secondaryDbSetting, ref backupDbSettingControl);
            }

            // Settings can only be changed while RTExecState is INIT or STOP. In any other state
            // the dialog is browse-only: OK is disabled and both controls are read-only, so
            // nothing can be saved.
            if (Globals.MainForm.RTExecState != ExecState.INIT && Globals.MainForm.RTExecState != ExecState.STOP)
            {
                // Appends a localized browse-only note to the title.
                this.Text += "  (" + TextHelper.GetString("Info.BrowseOnlyMode") + ")";
                this.btnOK.Enabled = false;
                primaryDbSettingControl.SetBrowseOnlyMode();
                backupDbSettingControl.SetBrowseOnlyMode();
            }
		}

         /// <summary>
         /// Primary database type changed
         /// </summary>
         void primaryDbSettingControl_DbTypeChanged(object sender, EventArgs e)
         {
             // The layout is recalculated from the backup control's position, e.g. Y 355 + height
             // 290 puts the buttons at Y 645 and makes the client height 645 + 39 = 684.
             if (primaryDbSettingControl.Dbtype == DatabaseType.MsSqlServer)
             {
                 panelSecondary.Visible = true;
                 backupDbSettingControl.Visible = true;
                 backupDbSettingControl.Enabled = true;
                 // The backup type goes back to None each time SQL Server is chosen, so the backup
                 // must be picked again.
                 backupDbSettingControl.Dbtype = DatabaseType.None;
                 panelButtons.Location = new Point(panelButtons.Location.X, 
                     backupDbSettingControl.Location.Y + backupDbSettingControl.Size.Height);
                 this.ClientSize = new Size(this.ClientSize.Width, 
                     panelButtons.Location.Y + panelButtons.Size.Height);
             }
             else if (primaryDbSettingControl.Dbtype == DatabaseType.MsAccess
                        || primaryDbSettingControl.Dbtype == DatabaseType.None) 
             {
                 panelSecondary.Visible = false;
                 backupDbSettingControl.Dbtype = DatabaseType.None;
                 backupDbSettingControl.Visible = false;
                 backupDbSettingControl.Enabled = false;
                 // The buttons move up to where the backup header panel starts, e.g. Y 323, giving
                 // a client height of 323 + 39 = 362; primary types other than these three leave
                 // the layout unchanged.
                 panelButtons.Location = new Point(panelButtons.Location.X, panelSecondary.Location.Y);
                 this.ClientSize = new Size(this.ClientSize.Width,
                     panelSecondary.Location.Y + panelButtons.Size.Height);
             }
         }

         void backupDbSettingControl_DbTypeChanged(object sender, EventArgs e)
         {           
             // Presets an Access backup behind a SQL Server primary: no new file when the file is
             // full, delete records instead, and never delete the old database when the disk is
             // full.
             if (primaryDbSettingControl.Dbtype == DatabaseType.MsSqlServer 
                 && backupDbSettingControl.Dbtype == DatabaseType.MsAccess)
             {
                 backupDbSettingControl.AccessDbFileFullNewDBEnabled = false;
                 backupDbSettingControl.AccessDbFileFullDelRecordsEnabled = true;
                 backupDbSettingControl.AccessDbHDFullDeleteOldDdEnabled = false;
             }
         }      

		 void btOK_Click(object sender, System.EventArgs e)
		 {
            // A false result from either control's check keeps the dialog open with nothing
            // written; the hidden backup control is checked too.
            if (!this.primaryDbSettingControl.CheckValidate())
            {
                return;
            }
            if (!this.backupDbSettingControl.CheckValidate())
            {
                return;
            }
            if (primaryDbSettingControl.Dbtype == DatabaseType.MsSqlServer
                 && backupDbSettingControl.Dbtype == DatabaseType.MsAccess)
            {
                // Both rules are checked before returning, so the user sees a warning for every
                // violated option at once.
                bool breachFound = false;
                if (backupDbSettingControl.AccessDbFileFullNewDBEnabled)
                {
                    string caption = TextHelper.GetString("Title.WarningDialog");
                    string text = String.Format(TextHelper.GetString("Info.UnableChecked"),
                        TextHelper.GetString("Label.AutoReNewMDB"));
                    MessageBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    breachFound = true;
                }
                if (!backupDbSettingControl.AccessDbFileFullDelRecordsEnabled)
                {
                    string caption = TextHelper.GetString("Title.WarningDialog");
                    string text = String.Format(TextHelper.GetString("Info.UnableUnChecked"),
                        TextHelper.GetString("Label.AutoTruncateMDB"));
                    MessageBox.Show(this, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    breachFound = true;
                }
                if (breachFound)
                {
                    // Restores the required values, including deleting old records on a full disk,
                    // then returns so the user has to press OK again.
                    backupDbSettingControl.AccessDbFileFullNewDBEnabled = false;
                    backupDbSettingControl.AccessDbFileFullDelRecordsEnabled = true;
                    backupDbSettingControl.AccessDbHDFullDeleteOldDdEnabled = false;
                    backupDbSettingControl.AccessDbHDFullDelRecordsEnabled = true;
                    backupDbSettingControl.Focus();
                    return;
                }
            }            
            // A control whose type is None yields null here, so the project ends up with no
            // setting of that kind.
            this.primaryDbSetting = SetDbConnectionSetting(ref this.primaryDbSettingControl);
            dbproj.PrimaryDbConnSetting = this.primaryDbSetting;             
            this.secondaryDbSetting = SetDbConnectionSetting(ref this.backupDbSettingControl);
            dbproj.SecondaryDbConnSetting = this.secondaryDbSetting;

            // Set before Close so the caller of ShowDialog receives OK.
            this.DialogResult = DialogResult.OK;	   
			this.Close();
		}

        void GetDbConnectionSetting(DbConnSetting dbConnSetting, ref LORBEREX.Controls.DBSettingControl dbSettingControl)
        {
            // The Type tag must match the runtime subclass, since each as-cast result is used
            // directly; None leaves the control at its designer defaults.
            switch (dbConnSetting.Type)
            {
                case DatabaseType.None:
                    break;
                case DatabaseType.MsAccess:
                    MsAccessDbConnSetting dbconn = dbConnSetting as MsAccessDbConnSetting;
                    dbSettingControl.Dbtype = dbconn.Type;
                    dbSettingControl.AccessDbName = dbconn.Dbname;
                    dbSettingControl.AccessDbLocation = dbconn.Location;
                    dbSettingControl.AccessDbMaxMBFilSize = dbconn.MaxMBFileSize;
                    dbSettingControl.AccessDbMinMBDiskFreeSapce = dbconn.MinMBDiskFreeSpace;
                    dbSettingControl.AccessDbFileFullNewDBEnabled = dbconn.FileFullNewDbFileEnabled;
                    dbSettingControl.AccessDbFileFullDelRecordsEnabled = dbconn.FileFullDelRecordsEnabled;
                    dbSettingControl.AccessDbHDFullDelRecordsEnabled = dbconn.HDFullDelOldRecordsEnabled;
                    dbSettingControl.AccessDbHDFullDeleteOldDdEnabled = dbconn.HDFullDelOldDbEnabled;
                    break;
                case DatabaseType.MsSqlServer:
                    MsSqlDbConnSetting sqldbconn = dbConnSetting as MsSqlDbConnSetting;
                    dbSettingControl.Dbtype = sqldbconn.Type;
                    dbSettingControl.MSSqlDbName = sqldbconn.Dbname;
                    dbSettingControl.MSSqlDbIPAddress = sqldbconn.Ip;
                    dbSettingControl.MSSqlDbPorNumber = sqldbconn.Port;
                    dbSettingControl.MSSqlDbUsrName = sqldbconn.Usrname;
                    dbSettingControl.MSSqlDbPassword = sqldbconn.Pwd;
                    break;
            }
        }

        /// <summary>
        /// Builds a new setting object from the control's current values; any type other than
        /// Access or SQL Server returns null.
        /// </summary>
        DbConnSetting SetDbConnectionSetting(ref LORBEREX.Controls.DBSettingControl settingControl)
        {
            DbConnSetting dbConnSetting = null;
            switch (settingControl.Dbtype)
            {
                case DatabaseType.MsAccess:
                    // The database name goes through the constructor and the remaining Access
                    // options are copied one by one.
                    MsAccessDbConnSetting access = new MsAccessDbConnSetting(settingControl.AccessDbName);
                    access.Location = settingControl.AccessDbLocation;
                    access.MaxMBFileSize = settingControl.AccessDbMaxMBFilSize;
                    access.MinMBDiskFreeSpace = settingControl.AccessDbMinMBDiskFreeSapce;
                    access.FileFullNewDbFileEnabled = settingControl.AccessDbFileFullNewDBEnabled;
                    access.FileFullDelRecordsEnabled = settingControl.AccessDbFileFullDelRecordsEnabled;
                    access.HDFullDelOldRecordsEnabled = settingControl.AccessDbHDFullDelRecordsEnabled;
                    access.HDFullDelOldDbEnabled = settingControl.AccessDbHDFullDeleteOldDdEnabled;
                    dbConnSetting = access;
                    break;
                case DatabaseType.MsSqlServer:
                    // The server name goes through the constructor, followed by address, port and
                    // credentials as entered.
                    MsSqlDbConnSetting sql = new MsSqlDbConnSetting(settingControl.MSSqlDbName);
                    sql.Ip = settingControl.MSSqlDbIPAddress;
                    sql.Port = settingControl.MSSqlDbPorNumber;
                    sql.Usrname = settingControl.MSSqlDbUsrName;
                    sql.Pwd = settingControl.MSSqlDbPassword;
                    dbConnSetting = sql;
                    break;
            }
            return dbConnSetting;
        }

        /// <summary>
        /// The Cancel button's designer-set DialogResult makes the modal result Cancel, and nothing
        /// is written to the project.
        /// </summary>
        void btCancle_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }   
	}
}
