/*
 * Fixed-size modal dialog that shows the hardware serial number read-only next to a multiline box
 * for a registration code. The constructor builds the controls first and then replaces their
 * designer English texts with localized strings. SetDisplay fills in the serial number, and if
 * that lookup fails it locks the form against registering. Close closes the dialog; the order
 * button is created hidden.
 */
namespace LORBEREX.Dialogs
{
    using LORBEREX;
    using PluginCore.Localization;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// This form is used to raise a registration process for user
    /// </summary>
    public class RegisterDialog : Form
    {
        private IContainer components;
        private Button closeButton;
        private Button registerButton;
        private Label enterRegistInfoLabel;
        private Label regDescriptLabel;
        private SplitContainer splitContainer1;
        private Label registInfoLabel;
        private TextBox regCodeTextBox;
        private TextBox snTextBox;
        private Label label3;
        private Label label2;
        private Button orderButton;

        public RegisterDialog()
        {
            InitializeComponent();
            // Must run after InitializeComponent, because the controls it relabels do not exist
            // until then.
            this.InitializeLocalization();
        }

        /// <summary>
        /// Initialize localization strings for UI controls of this form
        /// </summary>
        private void InitializeLocalization()
        {
            closeButton.Text = TextHelper.GetString("Label.Close");
            registerButton.Text = TextHelper.GetString("Label.Register");
            enterRegistInfoLabel.Text = TextHelper.GetString("Label.KeyInRegInfo");
            regDescriptLabel.Text = TextHelper.GetString("Label.RegTipLabel");
            registInfoLabel.Text = TextHelper.GetString("Label.RegInfo");
            label3.Text = TextHelper.GetString("Label.RegCode") + ":";
            label2.Text = TextHelper.GetString("Label.HWSerial") + ":";
            orderButton.Text = TextHelper.GetString("Label.OrderLicense");

            this.Text = TextHelper.GetString("Title.RegDialog");
        }

        /// <summary>
        /// Any exception from the serial lookup puts the localized error text, in red, into the
        /// serial box. It also disables Register and makes the code box read-only.
        /// </summary>
        public void SetDisplay()
        {
            try
            {
                snTextBox.Text = Globals.MainForm.AppVerifier.PC_GetSerialNumber();
            }
            catch
            {
                string errMsg = TextHelper.GetString("Info.FailedGetHWSerial");

                snTextBox.Text = errMsg;
                snTextBox.ForeColor = Color.Red;
                registerButton.Enabled = false;
                regCodeTextBox.ReadOnly = true;
                // A read-only TextBox normally turns grey, so the back colour is reset to white
                // here.
                regCodeTextBox.BackColor = Color.White;
            }
        }

        private void orderButton_Click(object sender, EventArgs e)
        {
        }

        private void registerButton_Click(object sender, EventArgs e)
        {
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The components container is disposed only on explicit disposal, not on the finalizer
        /// path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are configured and resumed at the end, so all
        /// controls are laid out in a single pass. The Close button is wired to cancelButton_Click.
        /// </summary>
        private void InitializeComponent()
        {
            closeButton = new Button();
            registerButton = new Button();
            enterRegistInfoLabel = new Label();
            regDescriptLabel = new Label();
            splitContainer1 = new SplitContainer();
            registInfoLabel = new Label();
            regCodeTextBox = new TextBox();
            snTextBox = new TextBox();
            label3 = new Label();
            label2 = new Label();
            orderButton = new Button();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
        
            closeButton.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            closeButton.Location = new Point(383, 275);
            closeButton.Name = "closeButton";
            closeButton.Size = new Size(92, 28);
            closeButton.TabIndex = 17;
            closeButton.Text = "Close";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += new EventHandler(cancelButton_Click);
        
            registerButton.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            registerButton.Location = new Point(274, 275);
            registerButton.Name = "registerButton";
            registerButton.Size = new Size(92, 28);
            registerButton.TabIndex = 16;
            registerButton.Text = "Register";
            registerButton.UseVisualStyleBackColor = true;
            registerButton.Click += new EventHandler(registerButton_Click);
        
            enterRegistInfoLabel.AutoSize = true;
            enterRegistInfoLabel.Font = new Font("Tahoma", 11.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            enterRegistInfoLabel.ForeColor = Color.Blue;
            enterRegistInfoLabel.Location = new Point(17, 17);
            enterRegistInfoLabel.Name = "enterRegistInfoLabel";
            enterRegistInfoLabel.Size = new Size(238, 18);
            enterRegistInfoLabel.TabIndex = 18;
            enterRegistInfoLabel.Text = "Enter Registration Information";
        
            regDescriptLabel.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            regDescriptLabel.Location = new Point(20, 43);
            regDescriptLabel.Name = "regDescriptLabel";
            regDescriptLabel.Size = new Size(438, 33);
            regDescriptLabel.TabIndex = 19;
            regDescriptLabel.Text = "If you have received registration code from LANNOTRA, please enter the registration code in the table below:";
        
            splitContainer1.BorderStyle = BorderStyle.FixedSingle;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new Point(20, 97);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.BackColor = SystemColors.Info;
            splitContainer1.Panel1.Controls.Add(registInfoLabel);
            splitContainer1.Panel2.Controls.Add(regCodeTextBox);
            splitContainer1.Panel2.Controls.Add(snTextBox);
            splitContainer1.Panel2.Controls.Add(label3);
            splitContainer1.Panel2.Controls.Add(label2);
            splitContainer1.Size = new Size(456, 164);
            splitContainer1.SplitterDistance = 28;
            splitContainer1.SplitterWidth = 1;
            splitContainer1.TabIndex = 20;
        
            registInfoLabel.BackColor = Color.LightGoldenrodYellow;
            registInfoLabel.Dock = DockStyle.Fill;
            registInfoLabel.Font = new Font("Tahoma", 11.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            registInfoLabel.ForeColor = Color.Black;
            registInfoLabel.Location = new Point(0, 0);
            registInfoLabel.Name = "registInfoLabel";
            registInfoLabel.Size = new Size(454, 26);
            registInfoLabel.TabIndex = 19;
            registInfoLabel.Text = "Registration Information";
            registInfoLabel.TextAlign = ContentAlignment.MiddleCenter;

            regCodeTextBox.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            regCodeTextBox.Location = new Point(179, 59);
            regCodeTextBox.Multiline = true;
            regCodeTextBox.Name = "regCodeTextBox";
            regCodeTextBox.Size = new Size(258, 53);
            regCodeTextBox.TabIndex = 21;
        
            snTextBox.BackColor = Color.Lavender;
            snTextBox.Font = new Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            snTextBox.Location = new Point(179, 18);
            snTextBox.Name = "snTextBox";
            snTextBox.ReadOnly = true;
            snTextBox.Size = new Size(258, 23);
            snTextBox.TabIndex = 21;

            label3.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label3.ForeColor = Color.Black;
            label3.Location = new Point(13, 59);
            label3.Name = "label3";
            label3.Size = new Size(160, 33);
            label3.TabIndex = 20;
            label3.Text = "Registration Code:";
            label3.TextAlign = ContentAlignment.MiddleRight;
        
            label2.Font = new Font("Tahoma", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label2.ForeColor = Color.Black;
            label2.Location = new Point(-12, 15);
            label2.Name = "label2";
            label2.Size = new Size(185, 28);
            label2.TabIndex = 20;
            label2.Text = "Hardware Serial Number:";
            label2.TextAlign = ContentAlignment.MiddleRight;
        
            orderButton.Font = new Font("Tahoma", 11.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            orderButton.Location = new Point(20, 275);
            orderButton.Name = "orderButton";
            orderButton.Size = new Size(135, 28);
            orderButton.TabIndex = 16;
            orderButton.Text = "Order License";
            orderButton.UseVisualStyleBackColor = true;
            orderButton.Visible = false;
            orderButton.Click += new EventHandler(orderButton_Click);
        
            AutoScaleMode = AutoScaleMode.Inherit;
            ClientSize = new Size(489, 317);
            Controls.Add(splitContainer1);
            Controls.Add(regDescriptLabel);
            Controls.Add(enterRegistInfoLabel);
            Controls.Add(closeButton);
            Controls.Add(orderButton);
            Controls.Add(registerButton);
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RegisterDialog";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "RegisterDialog";
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
