namespace LORBEREX.Dialogs
{
    partial class WaitingDialog
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.waitingLabel = new System.Windows.Forms.Label();
            this.infoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // waitingLabel
            // 
            this.waitingLabel.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.waitingLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.waitingLabel.Location = new System.Drawing.Point(81, 18);
            this.waitingLabel.Margin = new System.Windows.Forms.Padding(12, 0, 3, 0);
            this.waitingLabel.Name = "waitingLabel";
            this.waitingLabel.Size = new System.Drawing.Size(272, 65);
            this.waitingLabel.TabIndex = 0;
            this.waitingLabel.Text = "資料處理中，請稍後…";
            this.waitingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.waitingLabel.UseWaitCursor = true;
            // 
            // infoPictureBox
            // 
            this.infoPictureBox.Location = new System.Drawing.Point(26, 35);
            this.infoPictureBox.Name = "infoPictureBox";
            this.infoPictureBox.Size = new System.Drawing.Size(40, 40);
            this.infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.infoPictureBox.TabIndex = 18;
            this.infoPictureBox.TabStop = false;
            this.infoPictureBox.UseWaitCursor = true;
            // 
            // WaitingDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(365, 110);
            this.Controls.Add(this.infoPictureBox);
            this.Controls.Add(this.waitingLabel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WaitingDialog";
            this.UseWaitCursor = true;
            ((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label waitingLabel;
        private System.Windows.Forms.PictureBox infoPictureBox;
    }
}
