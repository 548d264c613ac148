namespace LORBEREX.Controls
{
    partial class TimeRangeBar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.startDateLabel = new System.Windows.Forms.Label();
            this.startTimeLabel = new System.Windows.Forms.Label();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.endTimeLabel = new System.Windows.Forms.Label();
            this.toLabel = new System.Windows.Forms.Label();
            this.numRangeBar = new LORBEREX.RangeBar.RangeBar();
            this.SuspendLayout();
            // 
            // startDateLabel
            // 
            this.startDateLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startDateLabel.Location = new System.Drawing.Point(3, 34);
            this.startDateLabel.Name = "startDateLabel";
            this.startDateLabel.Size = new System.Drawing.Size(86, 21);
            this.startDateLabel.TabIndex = 18;
            this.startDateLabel.Text = "2009/09/09";
            this.startDateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // startTimeLabel
            // 
            this.startTimeLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startTimeLabel.Location = new System.Drawing.Point(3, 54);
            this.startTimeLabel.Name = "startTimeLabel";
            this.startTimeLabel.Size = new System.Drawing.Size(86, 21);
            this.startTimeLabel.TabIndex = 18;
            this.startTimeLabel.Text = "18:06:00";
            this.startTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // endDateLabel
            // 
            this.endDateLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.endDateLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.endDateLabel.Location = new System.Drawing.Point(143, 33);
            this.endDateLabel.Name = "endDateLabel";
            this.endDateLabel.Size = new System.Drawing.Size(86, 22);
            this.endDateLabel.TabIndex = 18;
            this.endDateLabel.Text = "2009/09/09";
            this.endDateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // endTimeLabel
            // 
            this.endTimeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.endTimeLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.endTimeLabel.Location = new System.Drawing.Point(143, 54);
            this.endTimeLabel.Name = "endTimeLabel";
            this.endTimeLabel.Size = new System.Drawing.Size(86, 21);
            this.endTimeLabel.TabIndex = 18;
            this.endTimeLabel.Text = "18:06:00";
            this.endTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toLabel
            // 
            this.toLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toLabel.Location = new System.Drawing.Point(92, 46);
            this.toLabel.Name = "toLabel";
            this.toLabel.Size = new System.Drawing.Size(45, 22);
            this.toLabel.TabIndex = 18;
            this.toLabel.Text = "到";
            this.toLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numRangeBar
            // 
            this.numRangeBar.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numRangeBar.DivisionNum = 10;
            this.numRangeBar.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numRangeBar.HeightOfBar = 8;
            this.numRangeBar.HeightOfMark = 24;
            this.numRangeBar.HeightOfTick = 6;
            this.numRangeBar.InnerColor = System.Drawing.Color.LightGreen;
            this.numRangeBar.Location = new System.Drawing.Point(4, 4);
            this.numRangeBar.MinimumSize = new System.Drawing.Size(0, 10);
            this.numRangeBar.Name = "numRangeBar";
            this.numRangeBar.Orientation = LORBEREX.RangeBar.RangeBar.RangeBarOrientation.horizontal;
            this.numRangeBar.RangeMaximum = 5;
            this.numRangeBar.RangeMinimum = 3;
            this.numRangeBar.ScaleOrientation = LORBEREX.RangeBar.RangeBar.TopBottomOrientation.bottom;
            this.numRangeBar.Size = new System.Drawing.Size(223, 27);
            this.numRangeBar.TabIndex = 19;
            this.numRangeBar.TotalMaximum = 10;
            this.numRangeBar.TotalMinimum = 0;
            this.numRangeBar.RangeChanging += new LORBEREX.RangeBar.RangeBar.RangeChangedEventHandler(this.numRangeBar_RangeChanging);
            // 
            // TimeRangeBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.numRangeBar);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.endTimeLabel);
            this.Controls.Add(this.endDateLabel);
            this.Controls.Add(this.startTimeLabel);
            this.Controls.Add(this.startDateLabel);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "TimeRangeBar";
            this.Size = new System.Drawing.Size(230, 74);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.Label startTimeLabel;
        private System.Windows.Forms.Label endDateLabel;
        private System.Windows.Forms.Label endTimeLabel;
        private System.Windows.Forms.Label toLabel;
        private LORBEREX.RangeBar.RangeBar numRangeBar;
    }
}
