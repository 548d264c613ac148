/*
 * A Windows Forms dialog that edits a database project's SIM phone-number filter, which is a list
 * of number strings plus an enable flag. SetProject stores the project and calls BuildDisplay,
 * which copies the project's list into a flat tree model that the TreeViewAdv shows. Add and
 * Delete change only that model. Only OK runs Apply, which writes the model's node texts and the
 * checkbox state back to the project. SetProject must run first with a DatabaseProject, because
 * BuildDisplay and Apply cast the stored project and use it directly.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using PluginCore.Localization;

using LORBEREX;

using Aga.Controls.Tree;

using LORBEREX.Controls;

using ProjectManager.Projects.JS;
using ProjectManager.Projects;



namespace LORBEREX.Dialogs
{
    public class SimNoSettingDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only by SetProject and read through an `as DatabaseProject` cast by BuildDisplay and
        /// Apply.
        /// </summary>
        private Project project;
        /// <summary>
        /// Cleared by BuildDisplay and set by Apply, so it is true only after OK has been pressed.
        /// </summary>
        private bool propertiesChanged;
        private Aga.Controls.Tree.TreeViewAdv _tree = null;
        private Aga.Controls.Tree.TreeModel _model = null;

        public SimNoSettingDialog()
        {
            InitializeComponent();
            this._tree = phoneNoTreeViewAdv;
            // The model stays flat: every number is a root node with no children, so a scan of
            // _model.Nodes sees the whole list.
            this._model = new Aga.Controls.Tree.TreeModel();
            this._tree.Model = this._model;

            this.phoneNoTreeViewAdv.RowDraw += new EventHandler<TreeViewRowDrawEventArgs>(phoneNoTreeViewAdv_RowDraw);

            this.InitializeLocalization();
        }
        private void InitializeLocalization()
        {
            this.Text = TextHelper.GetString("Label.SimNoSetting");
            this.descriptionLabel.Text = TextHelper.GetString("Label.SimDescription");
            this.enableFilterCheckBox.Text = TextHelper.GetString("Label.EnablePhoneNumberFilter");
            this.simNoGroupBox.Text = TextHelper.GetString("Label.SimInformation");
            this.simNoLabel1.Text = TextHelper.GetString("Label.SimNumber1") + ":";
            this.simNoLabel2.Text = TextHelper.GetString("Label.SimNumber2") + ":";
            this.simNoLabel3.Text = TextHelper.GetString("Label.SimNumber3") + ":";
            this.phoneNoLabel.Text = TextHelper.GetString("Label.PhoneNumber") + ":";
            this.btnAdd.Text = TextHelper.GetString("Label.Add");
            this.btnDelete.Text = TextHelper.GetString("Label.Delete");
            this.tCol_PhoneNo.Header = TextHelper.GetString("Label.PhoneNumberList");
            this.btnCancel.Text = TextHelper.GetString("Label.Cancel");
            this.btnOK.Text = TextHelper.GetString("Label.Ok");

        }
        /// <summary>
        /// Paints lavender stripes behind even-numbered rows (0, 2, 4 and so on), leaving odd rows
        /// plain. The rectangle spans the full control width and starts one pixel below the row's
        /// top edge.
        /// </summary>
        private void phoneNoTreeViewAdv_RowDraw(object sender, TreeViewRowDrawEventArgs e)
        {
            if (e.Row % 2 == 0)
            {
                Rectangle rowRect = new Rectangle(
                       e.RowRect.X, e.RowRect.Y+1, phoneNoTreeViewAdv.Width, e.RowRect.Height);
                e.Graphics.FillRectangle(Brushes.Lavender, rowRect);
            }
        }
        #region properties
        /// <summary>
        /// After OK this reads true even if the list and flag were left as they were; after Cancel
        /// it keeps the false set by BuildDisplay.
        /// </summary>
        public bool PropertiesChanged
        {
            get
            {
                return propertiesChanged;
            }
            protected set
            {
                propertiesChanged = value;
            }
        }

        #endregion
        /// <summary>
        /// Linear scan with ordinal, case-sensitive string equality. It returns the first root node
        /// whose Text matches, or null, and btnAdd_Click uses it to reject duplicates.
        /// </summary>
        public Node FindNode(string nName)
        {
            foreach (Node node in _model.Nodes)
            {
                if (nName == node.Text)
                    return node;
            }
            return null;
        }
        #region Private & Protected Methods

        protected virtual void BuildDisplay()
        {
            // Any state other than INIT or STOP makes the dialog browse-only: OK is disabled, so
            // Apply can't run and Cancel is the only way out.
            if (Globals.MainForm.RTExecState != ExecState.INIT && Globals.MainForm.RTExecState != ExecState.STOP)
            {
                this.Text = this.Text + "  (" + PluginCore.Localization.TextHelper.GetString("Info.BrowseOnlyMode") + ")";
                this.btnOK.Enabled = false;
            }
            DatabaseProject dbProject = this.project as DatabaseProject;
            // Clearing the text box and the model means a repeated SetProject replaces the rows
            // rather than appending to them. It also drops the designer's sample text.
            this.phoneNoTextBox.Text = string.Empty;
            this._model.Nodes.Clear();

            // Rows appear in the same order as the project's list.
            foreach (string phoneNo in dbProject.simFilter.simNoList)
            {
                Node vNode = new Aga.Controls.Tree.Node(phoneNo);
                this._model.Nodes.Add(vNode);
            }
            this.enableFilterCheckBox.Checked = dbProject.simFilter.enable;
            // Synced explicitly because assigning Checked raises CheckedChanged only when the
            // value actually changes.
            this.simNoGroupBox.Enabled = this.enableFilterCheckBox.Checked;

            this.ActiveControl = this.phoneNoTextBox;
            this.phoneNoTextBox.Select();
            // Reset after loading, so filling the controls does not count as a change.
            this.propertiesChanged = false;
        }
        public void SetProject(Project project)
        {
            this.project = project;
            this.BuildDisplay();
        }
        private void Apply()
        {
            ProjectManager.Projects.JS.DatabaseProject dbProject = this.project as ProjectManager.Projects.JS.DatabaseProject;
            if (dbProject.simFilter.simNoList.Count != 0)
            {
                this.propertiesChanged = true;
            }
            // The project's list becomes exactly the model's nodes in display order. For example,
            // project ["111","222"] plus an added "333" gives a model of ["333","111","222"], and
            // the project gets that same order.
            dbProject.simFilter.simNoList.Clear();
            foreach (Node node in this._model.Nodes)
            {
                dbProject.simFilter.simNoList.Add(node.Text);
            }
            this.propertiesChanged = true;
            dbProject.simFilter.enable = this.enableFilterCheckBox.Checked;

        }

        #endregion

        #region Events Handler

        /// <summary>
        /// Apply writes to the project before Close, so the edits are saved before the form goes
        /// away.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Apply();
            this.Close();
        }

        /// <summary>
        /// Leaves the project untouched; the designer sets this button's DialogResult to Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The input is trimmed first. For example, " 123 " becomes "123" and is skipped if
            // "123" is already listed; empty or whitespace-only input adds nothing.
            string strTxt = this.phoneNoTextBox.Text.Trim();
            if (!string.IsNullOrEmpty(strTxt) && (null == this.FindNode(strTxt)))
            {
                // New numbers go to the top of the list, index 0.
                this._model.Nodes.Insert(0, new Aga.Controls.Tree.Node(this.phoneNoTextBox.Text.Trim()));
            }
            // Focus returns to the text box for the next entry, and its text is kept rather than
            // cleared.
            this.phoneNoTextBox.Select();
            
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this._tree.SelectedNode != null || this._tree.SelectedNodes.Count > 0)
            {
                // Model nodes are gathered into a separate list before any removal, so
                // SelectedNodes is not being enumerated while the model changes. View nodes whose
                // Tag is not a model Node are skipped.
                List<Node> deleteList = new List<Node>();
                foreach (TreeNodeAdv vNode in this._tree.SelectedNodes)
                {
                    Node modelNode = vNode.Tag as Node;
                    if (modelNode != null)
                    {
                        deleteList.Add(modelNode);
                    }
                }
                foreach (Node dNode in deleteList)
                {
                    this._model.Nodes.Remove(dNode);
                }
                // Rebuilds and redraws the view after the removals.
                _tree.FullUpdate();
            }
        }
        private void enableFilterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group box also disables everything inside it: the list, the text box,
            // and the Add and Delete buttons.
            this.simNoGroupBox.Enabled = this.enableFilterCheckBox.Checked;
        }
        private void phoneNoTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.')
            {
                e.Handled = true;
            }
            else
            {
                // Digits and backspace (8) pass through. Every other typed character, including
                // '.', is swallowed; arrow, Home and End keys raise no KeyPress.
                if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            }

        }
        #endregion

        private System.Windows.Forms.Label simNoLabel1;
        private System.Windows.Forms.GroupBox simNoGroupBox;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.TextBox simNoTextBox1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox simNoTextBox3;
        private System.Windows.Forms.Label simNoLabel3;
        private System.Windows.Forms.TextBox simNoTextBox2;
        private System.Windows.Forms.Label simNoLabel2;
        private System.Windows.Forms.Panel normalPanel;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private Aga.Controls.Tree.TreeViewAdv phoneNoTreeViewAdv;
        private Aga.Controls.Tree.TreeColumn tCol_PhoneNo;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_PhoneNo;
        private System.Windows.Forms.Label phoneNoLabel;
        private System.Windows.Forms.TextBox phoneNoTextBox;
        private System.Windows.Forms.CheckBox enableFilterCheckBox;
        #region System Windows Fom Designed
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer-created components only when called from Dispose, not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.simNoLabel1 = new System.Windows.Forms.Label();
            this.simNoGroupBox = new System.Windows.Forms.GroupBox();
            this.normalPanel = new System.Windows.Forms.Panel();
            this.phoneNoTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.tCol_PhoneNo = new Aga.Controls.Tree.TreeColumn();
            this.nodeTB_PhoneNo = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.phoneNoLabel = new System.Windows.Forms.Label();
            this.phoneNoTextBox = new System.Windows.Forms.TextBox();
            this.simNoTextBox3 = new System.Windows.Forms.TextBox();
            this.simNoLabel3 = new System.Windows.Forms.Label();
            this.simNoTextBox2 = new System.Windows.Forms.TextBox();
            this.simNoLabel2 = new System.Windows.Forms.Label();
            this.simNoTextBox1 = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.enableFilterCheckBox = new System.Windows.Forms.CheckBox();
            this.simNoGroupBox.SuspendLayout();
            this.normalPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // simNoLabel1
            // 
            this.simNoLabel1.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simNoLabel1.Location = new System.Drawing.Point(11, 46);
            this.simNoLabel1.Name = "simNoLabel1";
            this.simNoLabel1.Size = new System.Drawing.Size(142, 18);
            this.simNoLabel1.TabIndex = 4;
            this.simNoLabel1.Text = "Phone Number 1:";
            this.simNoLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // simNoGroupBox
            // 
            this.simNoGroupBox.Controls.Add(this.normalPanel);
            this.simNoGroupBox.Controls.Add(this.simNoTextBox3);
            this.simNoGroupBox.Controls.Add(this.simNoLabel3);
            this.simNoGroupBox.Controls.Add(this.simNoTextBox2);
            this.simNoGroupBox.Controls.Add(this.simNoLabel2);
            this.simNoGroupBox.Controls.Add(this.simNoTextBox1);
            this.simNoGroupBox.Controls.Add(this.simNoLabel1);
            this.simNoGroupBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simNoGroupBox.Location = new System.Drawing.Point(16, 117);
            this.simNoGroupBox.Name = "simNoGroupBox";
            this.simNoGroupBox.Size = new System.Drawing.Size(381, 297);
            this.simNoGroupBox.TabIndex = 6;
            this.simNoGroupBox.TabStop = false;
            this.simNoGroupBox.Text = "GT-530 SIM Card Information";
            // 
            // normalPanel
            // 
            this.normalPanel.Controls.Add(this.phoneNoTreeViewAdv);
            this.normalPanel.Controls.Add(this.btnDelete);
            this.normalPanel.Controls.Add(this.btnAdd);
            this.normalPanel.Controls.Add(this.phoneNoLabel);
            this.normalPanel.Controls.Add(this.phoneNoTextBox);
            this.normalPanel.Location = new System.Drawing.Point(8, 26);
            this.normalPanel.Name = "normalPanel";
            this.normalPanel.Size = new System.Drawing.Size(365, 265);
            this.normalPanel.TabIndex = 22;
            // 
            // phoneNoTreeViewAdv
            // 
            this.phoneNoTreeViewAdv.AllowColumnReorder = true;
            this.phoneNoTreeViewAdv.AutoRowHeight = true;
            this.phoneNoTreeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.phoneNoTreeViewAdv.Columns.Add(this.tCol_PhoneNo);
            this.phoneNoTreeViewAdv.DefaultToolTipProvider = null;
            this.phoneNoTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.phoneNoTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.phoneNoTreeViewAdv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.phoneNoTreeViewAdv.FullRowSelect = true;
            this.phoneNoTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Horizontal;
            this.phoneNoTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.phoneNoTreeViewAdv.Location = new System.Drawing.Point(37, 75);
            this.phoneNoTreeViewAdv.Model = null;
            this.phoneNoTreeViewAdv.Name = "phoneNoTreeViewAdv";
            this.phoneNoTreeViewAdv.NodeControls.Add(this.nodeTB_PhoneNo);
            this.phoneNoTreeViewAdv.SelectedNode = null;
            this.phoneNoTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.phoneNoTreeViewAdv.ShowLines = false;
            this.phoneNoTreeViewAdv.ShowPlusMinus = false;
            this.phoneNoTreeViewAdv.Size = new System.Drawing.Size(314, 181);
            this.phoneNoTreeViewAdv.TabIndex = 22;
            this.phoneNoTreeViewAdv.Text = "treeViewAdv";
            this.phoneNoTreeViewAdv.UseColumns = true;
            // 
            // tCol_PhoneNo
            // 
            this.tCol_PhoneNo.Header = "Phone Number List";
            this.tCol_PhoneNo.Sortable = true;
            this.tCol_PhoneNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.tCol_PhoneNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tCol_PhoneNo.TooltipText = null;
            this.tCol_PhoneNo.Width = 280;
            // 
            // nodeTB_PhoneNo
            // 
            this.nodeTB_PhoneNo.DataPropertyName = "Text";
            this.nodeTB_PhoneNo.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTB_PhoneNo.IncrementalSearchEnabled = true;
            this.nodeTB_PhoneNo.LeftMargin = 10;
            this.nodeTB_PhoneNo.ParentColumn = this.tCol_PhoneNo;
            this.nodeTB_PhoneNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nodeTB_PhoneNo.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // btnDelete
            // 
            this.btnDelete.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnDelete.Location = new System.Drawing.Point(264, 40);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(87, 29);
            this.btnDelete.TabIndex = 21;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAdd.Location = new System.Drawing.Point(160, 40);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(87, 29);
            this.btnAdd.TabIndex = 21;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // phoneNoLabel
            // 
            this.phoneNoLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.phoneNoLabel.Location = new System.Drawing.Point(3, 9);
            this.phoneNoLabel.Name = "phoneNoLabel";
            this.phoneNoLabel.Size = new System.Drawing.Size(146, 18);
            this.phoneNoLabel.TabIndex = 4;
            this.phoneNoLabel.Text = "Phone Number:";
            this.phoneNoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // phoneNoTextBox
            // 
            this.phoneNoTextBox.BackColor = System.Drawing.Color.GhostWhite;
            this.phoneNoTextBox.Location = new System.Drawing.Point(160, 6);
            this.phoneNoTextBox.Name = "phoneNoTextBox";
            this.phoneNoTextBox.Size = new System.Drawing.Size(191, 26);
            this.phoneNoTextBox.TabIndex = 6;
            this.phoneNoTextBox.Text = "555010000000";
            this.phoneNoTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.phoneNoTextBox_KeyPress);
            // 
            // simNoTextBox3
            // 
            this.simNoTextBox3.BackColor = System.Drawing.Color.GhostWhite;
            this.simNoTextBox3.Location = new System.Drawing.Point(168, 137);
            this.simNoTextBox3.Name = "simNoTextBox3";
            this.simNoTextBox3.Size = new System.Drawing.Size(191, 26);
            this.simNoTextBox3.TabIndex = 6;
            this.simNoTextBox3.Text = "555010000000";
            this.simNoTextBox3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // simNoLabel3
            // 
            this.simNoLabel3.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simNoLabel3.Location = new System.Drawing.Point(11, 140);
            this.simNoLabel3.Name = "simNoLabel3";
            this.simNoLabel3.Size = new System.Drawing.Size(142, 18);
            this.simNoLabel3.TabIndex = 4;
            this.simNoLabel3.Text = "Phone Number 3:";
            this.simNoLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // simNoTextBox2
            // 
            this.simNoTextBox2.BackColor = System.Drawing.Color.GhostWhite;
            this.simNoTextBox2.Location = new System.Drawing.Point(168, 90);
            this.simNoTextBox2.Name = "simNoTextBox2";
            this.simNoTextBox2.Size = new System.Drawing.Size(191, 26);
            this.simNoTextBox2.TabIndex = 6;
            this.simNoTextBox2.Text = "555010000000";
            this.simNoTextBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // simNoLabel2
            // 
            this.simNoLabel2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.simNoLabel2.Location = new System.Drawing.Point(11, 93);
            this.simNoLabel2.Name = "simNoLabel2";
            this.simNoLabel2.Size = new System.Drawing.Size(142, 18);
            this.simNoLabel2.TabIndex = 4;
            this.simNoLabel2.Text = "Phone Number 2:";
            this.simNoLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // simNoTextBox1
            // 
            this.simNoTextBox1.BackColor = System.Drawing.Color.GhostWhite;
            this.simNoTextBox1.Location = new System.Drawing.Point(168, 43);
            this.simNoTextBox1.Name = "simNoTextBox1";
            this.simNoTextBox1.Size = new System.Drawing.Size(191, 26);
            this.simNoTextBox1.TabIndex = 6;
            this.simNoTextBox1.Text = "555010000000";
            this.simNoTextBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.BackColor = System.Drawing.Color.Honeydew;
            this.descriptionLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.descriptionLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionLabel.Location = new System.Drawing.Point(-3, 0);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Padding = new System.Windows.Forms.Padding(20, 10, 10, 10);
            this.descriptionLabel.Size = new System.Drawing.Size(417, 76);
            this.descriptionLabel.TabIndex = 4;
            this.descriptionLabel.Text = "Please Input the GT-530 SIM Card Phone Numbers in the table below:";
            this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(316, 425);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(81, 29);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(229, 425);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(81, 29);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // enableFilterCheckBox
            // 
            this.enableFilterCheckBox.AutoSize = true;
            this.enableFilterCheckBox.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.enableFilterCheckBox.Location = new System.Drawing.Point(20, 86);
            this.enableFilterCheckBox.Name = "enableFilterCheckBox";
            this.enableFilterCheckBox.Size = new System.Drawing.Size(362, 23);
            this.enableFilterCheckBox.TabIndex = 23;
            this.enableFilterCheckBox.Text = "Enable phone Numbers Filtering Function";
            this.enableFilterCheckBox.UseVisualStyleBackColor = true;
            this.enableFilterCheckBox.CheckedChanged += new System.EventHandler(this.enableFilterCheckBox_CheckedChanged);
            // 
            // SimNoSettingDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(413, 459);
            this.Controls.Add(this.enableFilterCheckBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.simNoGroupBox);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimNoSettingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SIM Card Numbers Setting";
            this.simNoGroupBox.ResumeLayout(false);
            this.simNoGroupBox.PerformLayout();
            this.normalPanel.ResumeLayout(false);
            this.normalPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion
    }
}
