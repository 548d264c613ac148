namespace LORBEREX.Dialogs
{
	using System;
	using ProjectManager.Projects.JS;

	/// <summary>
	/// Description of DataBaseSettingDialog.
	/// </summary>
	partial class DataBaseSettingDialog
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Disposes resources used by the form.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.panelPrimary = new System.Windows.Forms.Panel();
            this.lblHeaderInfo2 = new System.Windows.Forms.Label();
            this.lblHeaderInfo3 = new System.Windows.Forms.Label();
            this.lblHeaderInfo1 = new System.Windows.Forms.Label();
            this.primaryDbSettingControl = new LORBEREX.Controls.DBSettingControl();
            this.panelSecondary = new System.Windows.Forms.Panel();
            this.backupDbSettingControl = new LORBEREX.Controls.DBSettingControl();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panelPrimary.SuspendLayout();
            this.panelSecondary.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelPrimary
            // 
            this.panelPrimary.Controls.Add(this.lblHeaderInfo2);
            this.panelPrimary.Controls.Add(this.lblHeaderInfo3);
            this.panelPrimary.Controls.Add(this.lblHeaderInfo1);
            this.panelPrimary.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.panelPrimary.Location = new System.Drawing.Point(0, 0);
            this.panelPrimary.Name = "panelPrimary";
            this.panelPrimary.Size = new System.Drawing.Size(505, 33);
            this.panelPrimary.TabIndex = 2;
            // 
            // lblHeaderInfo2
            // 
            this.lblHeaderInfo2.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderInfo2.ForeColor = System.Drawing.Color.Blue;
            this.lblHeaderInfo2.Location = new System.Drawing.Point(74, 9);
            this.lblHeaderInfo2.Name = "lblHeaderInfo2";
            this.lblHeaderInfo2.Size = new System.Drawing.Size(92, 20);
            this.lblHeaderInfo2.TabIndex = 2;
            this.lblHeaderInfo2.Text = "[主要儲存]";
            this.lblHeaderInfo2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblHeaderInfo3
            // 
            this.lblHeaderInfo3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderInfo3.Location = new System.Drawing.Point(166, 9);
            this.lblHeaderInfo3.Name = "lblHeaderInfo3";
            this.lblHeaderInfo3.Size = new System.Drawing.Size(314, 20);
            this.lblHeaderInfo3.TabIndex = 1;
            this.lblHeaderInfo3.Text = "資料庫的連線屬性";
            // 
            // lblHeaderInfo1
            // 
            this.lblHeaderInfo1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeaderInfo1.Location = new System.Drawing.Point(12, 9);
            this.lblHeaderInfo1.Name = "lblHeaderInfo1";
            this.lblHeaderInfo1.Size = new System.Drawing.Size(62, 20);
            this.lblHeaderInfo1.TabIndex = 0;
            this.lblHeaderInfo1.Text = "請設定";
            this.lblHeaderInfo1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // primaryDbSettingControl
            // 
            this.primaryDbSettingControl.AccessDbFileFullDelRecordsEnabled = true;
            this.primaryDbSettingControl.AccessDbFileFullNewDBEnabled = true;
            this.primaryDbSettingControl.AccessDbHDFullDeleteOldDdEnabled = true;
            this.primaryDbSettingControl.AccessDbHDFullDelRecordsEnabled = true;
            this.primaryDbSettingControl.AccessDbLocation = "";
            this.primaryDbSettingControl.AccessDbMaxMBFilSize = ((long)(0));
            this.primaryDbSettingControl.AccessDbMinMBDiskFreeSapce = ((long)(0));
            this.primaryDbSettingControl.AccessDbName = "";
            this.primaryDbSettingControl.BackColor = System.Drawing.SystemColors.Control;
            this.primaryDbSettingControl.Dbtype = LORBEREX.Actions.DatabaseType.None;
            this.primaryDbSettingControl.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.primaryDbSettingControl.ForeColor = System.Drawing.Color.Blue;
            this.primaryDbSettingControl.Location = new System.Drawing.Point(2, 32);
            this.primaryDbSettingControl.MSSqlDbIPAddress = "";
            this.primaryDbSettingControl.MSSqlDbName = "";
            this.primaryDbSettingControl.MSSqlDbPassword = "";
            this.primaryDbSettingControl.MSSqlDbPorNumber = "";
            this.primaryDbSettingControl.MSSqlDbUsrName = "";
            this.primaryDbSettingControl.Name = "primaryDbSettingControl";
            this.primaryDbSettingControl.Size = new System.Drawing.Size(503, 291);
            this.primaryDbSettingControl.TabIndex = 3;
            // 
            // panelSecondary
            // 
            this.panelSecondary.Controls.Add(this.label1);
            this.panelSecondary.Controls.Add(this.label2);
            this.panelSecondary.Controls.Add(this.label3);
            this.panelSecondary.Location = new System.Drawing.Point(0, 323);
            this.panelSecondary.Name = "panelSecondary";
            this.panelSecondary.Size = new System.Drawing.Size(505, 52);
            this.panelSecondary.TabIndex = 8;
            this.panelSecondary.Visible = false;
            // 
            // backupDbSettingControl
            // 
            this.backupDbSettingControl.AccessDbFileFullDelRecordsEnabled = true;
            this.backupDbSettingControl.AccessDbFileFullNewDBEnabled = true;
            this.backupDbSettingControl.AccessDbHDFullDeleteOldDdEnabled = true;
            this.backupDbSettingControl.AccessDbHDFullDelRecordsEnabled = true;
            this.backupDbSettingControl.AccessDbLocation = "";
            this.backupDbSettingControl.AccessDbMaxMBFilSize = ((long)(0));
            this.backupDbSettingControl.AccessDbMinMBDiskFreeSapce = ((long)(0));
            this.backupDbSettingControl.AccessDbName = "";
            this.backupDbSettingControl.BackColor = System.Drawing.SystemColors.Control;
            this.backupDbSettingControl.Dbtype = LORBEREX.Actions.DatabaseType.None;
            this.backupDbSettingControl.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.backupDbSettingControl.ForeColor = System.Drawing.Color.Green;
            this.backupDbSettingControl.Location = new System.Drawing.Point(2, 355);
            this.backupDbSettingControl.MSSqlDbIPAddress = "";
            this.backupDbSettingControl.MSSqlDbName = "";
            this.backupDbSettingControl.MSSqlDbPassword = "";
            this.backupDbSettingControl.MSSqlDbPorNumber = "";
            this.backupDbSettingControl.MSSqlDbUsrName = "";
            this.backupDbSettingControl.Name = "backupDbSettingControl";
            this.backupDbSettingControl.Size = new System.Drawing.Size(503, 290);
            this.backupDbSettingControl.TabIndex = 1;
            this.backupDbSettingControl.DbTypeChanged += new System.EventHandler(this.backupDbSettingControl_DbTypeChanged);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Controls.Add(this.btnOK);
            this.panelButtons.Location = new System.Drawing.Point(2, 644);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(503, 39);
            this.panelButtons.TabIndex = 9;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(413, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(74, 27);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btCancle_Click);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(324, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(74, 27);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "確定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.Green;
            this.label1.Location = new System.Drawing.Point(74, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "[斷線備分]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(166, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(314, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "資料庫的連線屬性";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "請設定";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // DataBaseSettingDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(504, 684);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.primaryDbSettingControl);
            this.Controls.Add(this.backupDbSettingControl);
            this.Controls.Add(this.panelPrimary);
            this.Controls.Add(this.panelSecondary);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataBaseSettingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "資料庫屬性設定";
            this.Load += new System.EventHandler(this.DataBaseSettingDialog_Load);
            this.panelPrimary.ResumeLayout(false);
            this.panelSecondary.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		private LORBEREX.Controls.DBSettingControl primaryDbSettingControl;
		private LORBEREX.Controls.DBSettingControl backupDbSettingControl;
		private System.Windows.Forms.Label lblHeaderInfo1;
		private System.Windows.Forms.Panel panelPrimary;
		private System.Windows.Forms.Label lblHeaderInfo2;
		private System.Windows.Forms.Label lblHeaderInfo3;
        private System.Windows.Forms.Panel panelSecondary;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
    }
}
