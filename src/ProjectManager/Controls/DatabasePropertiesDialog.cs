/*
 * Edits a database project's settings in a dialog with two working tabs. The Group tab builds
 * named groups of channels from checked rows of a topic grid. The Alarm tab builds alarm groups
 * from checked rows of a condition grid, where each row carries an operator and a value.
 * SetProject creates the four tree models, the row brushes and the draw handlers, then calls
 * BuildDisplay, which fills every grid from the project and the global topic list; SetProject must
 * run before the dialog is shown. Edits call Modified, which enables Apply, and Apply writes the
 * trees, text fields and edited column headers back into the DatabaseProject. Static helpers write
 * the broker and topic listing as XML, and Gen_Database_PubSub_Topics writes the plain-text
 * Pub_Set and Sub_Set files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using PluginCore.Localization;
using ProjectManager.Projects;
using ProjectManager.Projects.JS;
using Aga.Controls.Tree;
using LORBEREX;

namespace ProjectManager.Controls
{
	/// <summary>
	/// Project properties dialog panel
	/// </summary>
	public class DatabasePropertiesDialog : Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnApply;
		private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl WinProTab;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Label ipLabel;
        /// <summary>
        /// Holds the project IP; its Leave handler marks the dialog modified only when the text
        /// differs from old_ipAddress.
        /// </summary>
        private IPTextBox.IPTextBox ipAddressTextBox;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.TextBox groupNameTextBox;
        private System.Windows.Forms.Label groupNameLabel;
        private System.Windows.Forms.Label recordTimeLabel;
        private System.Windows.Forms.TextBox recordTimeTextBox;
        /// <summary>
        /// Starts hidden; both Add/Modify handlers hide it again before they rebuild a group.
        /// </summary>
        private System.Windows.Forms.Label reportErrorLabel;
        private System.Windows.Forms.Label emptyBrokerLabel;
        private System.Windows.Forms.CheckBox autoExecCheckBox;
        private System.Windows.Forms.Label hourLabel;
        private System.Windows.Forms.TextBox memoTextBox;
        private System.Windows.Forms.Label MemoLabel;
        private TreeColumn topicCol_nickname;
        private TreeColumn topicCol_topic;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_topicName;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_topic;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox3;
        private System.Windows.Forms.Label groupListingLabel;
        /// <summary>
        /// Lists every source topic, one checkable row each; the checked rows become the channels
        /// of the group named in groupNameTextBox.
        /// </summary>
        private TreeViewAdv topicTreeViewAdv;
        private TreeColumn topicCol_description2;
        private TreeColumn topicCol_description3;
        private TreeColumn topicCol_description4;
        private TreeColumn topicCol_plantNo;
        private TreeColumn topicCol_itemNo;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox nodeCheck_topic;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox4;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox5;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox6;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox7;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox8;
        private TreeColumn topicCol_description;
        /// <summary>
        /// Shows the group/channel hierarchy that Apply saves; top-level group rows are painted
        /// with groupBrush by groupTreeViewAdv_RowDraw.
        /// </summary>
        private TreeViewAdv groupTreeViewAdv;
        private TreeColumn groupCol_name;
        private TreeColumn groupCol_topic;
        private TreeColumn groupCol_description;
        private TreeColumn groupCol_description2;
        private TreeColumn groupCol_description3;
        private TreeColumn groupCol_description4;
        private TreeColumn groupCol_plantNo;
        private TreeColumn groupCol_itemNo;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon_grp;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpName;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpTopic;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpDescription;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpDescription2;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpDescription3;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpDescription4;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpPlantNo;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpItemNo;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox17;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_grpIOType;
        private SplitContainer splitContainer1;
        private Label grpUpdateRateLabel;
        private TextBox grpUpdateRateTextBox;
        private Label secLabel;
        /// <summary>
        /// An inline editor that renames a column header; groupTreeViewAdv_MouseDoubleClick moves
        /// it into the split panel of whichever tree was double-clicked.
        /// </summary>
        private TextBox modHeaderTextBox;
        private TreeColumn topicCol_ioType;
        private TreeColumn groupCol_ioType;
        private Label grpDescriptionLabel;
        private TextBox grpDescriptionTextBox;
        private TreeColumn topicCol_check;
        private TabPage tabPage3;
        private SplitContainer splitContainer2;
        private Label almGroupListLabel;
        private Label secLabel2;
        private Label almDescriptionLabel;
        private Label almUpdateRateLabel;
        private Label alarmGroupLabel;
        /// <summary>
        /// Holds one condition row per source topic; the checked rows become the members of the
        /// alarm group named in alarmGroupTextBox.
        /// </summary>
        private TreeViewAdv conditionTreeViewAdv;
        private TextBox almDescriptionTextBox;
        private TextBox almUpdateRateTextBox;
        private TextBox alarmGroupTextBox;
        private Button almAddModifyButton;
        private Button almDeleteButton;
        /// <summary>
        /// Shows alarm groups and their members; it shares its click, scroll and header-edit
        /// handlers with groupTreeViewAdv.
        /// </summary>
        private TreeViewAdv alarmGrpTreeViewAdv;
        private TreeColumn condCol_check;
        private TreeColumn condCol_nickname;
        private TreeColumn condCol_condition;
        private TreeColumn condCol_description;
        private Aga.Controls.Tree.NodeControls.NodeCheckBox nodeCheckBox2;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox19;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox20;
        /// <summary>
        /// Its visibility is decided per row by nodeTB_condValue_IsVisibleValueNeeded, so
        /// transition operators show no value.
        /// </summary>
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_condValue;
        /// <summary>
        /// Offers five comparison operators and three bracketed transition operators; the leading
        /// '[' is what the rest of the file tests to tell the two kinds apart.
        /// </summary>
        private Aga.Controls.Tree.NodeControls.NodeComboBox nodeCombo_condOperator;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTextBox22;
        private TreeColumn alarmCol_name;
        private TreeColumn alarmCol_condition;
        private TreeColumn alarmCol_description;
        private TreeColumn alarmCol_plantNo;
        private TreeColumn alarmCol_itemNo;
        private TreeColumn alarmCol_description3;
        private TreeColumn alarmCol_description4;
        private Aga.Controls.Tree.NodeControls.NodeIcon nodeIcon_alm;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almName;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almDescription2;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almDescription;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almPlantNo;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almItemNo;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almDescription3;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almDescription4;
        private Aga.Controls.Tree.NodeControls.NodeTextBox nodeTB_almTopic;
        /// <summary>
        /// Designer container; it is disposed in Dispose together with the brushes created in
        /// SetProject.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Releases the designer components, plus the five GDI brushes owned by this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // SetProject creates all five brushes together, so a non-null groupBrush stands for
            // the whole set; before SetProject runs, none of them exist and the block is skipped.
            if (disposing && groupBrush != null)
            {
                groupBrush.Dispose();
                alarmGroupBrush.Dispose();
                conditionBrush.Dispose();
                BG_topicBrush.Dispose();
                BG_conditionBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the designer layout: a three-tab control, with OK, Cancel and an Apply button
        /// that starts disabled. The tabs are Settings, Group Configuration and Alarm
        /// Configuration, and each of the last two has a split container with a picker grid above
        /// and a result tree below.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.WinProTab = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.memoTextBox = new System.Windows.Forms.TextBox();
            this.MemoLabel = new System.Windows.Forms.Label();
            this.autoExecCheckBox = new System.Windows.Forms.CheckBox();
            this.emptyBrokerLabel = new System.Windows.Forms.Label();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.hourLabel = new System.Windows.Forms.Label();
            this.recordTimeLabel = new System.Windows.Forms.Label();
            this.ipLabel = new System.Windows.Forms.Label();
            this.recordTimeTextBox = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupListingLabel = new System.Windows.Forms.Label();
            this.secLabel = new System.Windows.Forms.Label();
            this.grpDescriptionLabel = new System.Windows.Forms.Label();
            this.grpUpdateRateLabel = new System.Windows.Forms.Label();
            this.groupNameLabel = new System.Windows.Forms.Label();
            this.topicTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.topicCol_check = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_nickname = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_topic = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_ioType = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_description = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_plantNo = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_itemNo = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_description2 = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_description3 = new Aga.Controls.Tree.TreeColumn();
            this.topicCol_description4 = new Aga.Controls.Tree.TreeColumn();
            this.nodeCheck_topic = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this.nodeTB_topicName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_topic = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox3 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox4 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox5 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox6 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox7 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox8 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox17 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.grpDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.modHeaderTextBox = new System.Windows.Forms.TextBox();
            this.grpUpdateRateTextBox = new System.Windows.Forms.TextBox();
            this.groupNameTextBox = new System.Windows.Forms.TextBox();
            this.addButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.groupTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.groupCol_name = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_topic = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_ioType = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_description = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_plantNo = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_itemNo = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_description2 = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_description3 = new Aga.Controls.Tree.TreeColumn();
            this.groupCol_description4 = new Aga.Controls.Tree.TreeColumn();
            this.nodeIcon_grp = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTB_grpName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpTopic = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpDescription = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpDescription2 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpDescription3 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpDescription4 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpPlantNo = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpItemNo = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_grpIOType = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.almGroupListLabel = new System.Windows.Forms.Label();
            this.secLabel2 = new System.Windows.Forms.Label();
            this.almDescriptionLabel = new System.Windows.Forms.Label();
            this.almUpdateRateLabel = new System.Windows.Forms.Label();
            this.alarmGroupLabel = new System.Windows.Forms.Label();
            this.conditionTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.condCol_check = new Aga.Controls.Tree.TreeColumn();
            this.condCol_nickname = new Aga.Controls.Tree.TreeColumn();
            this.condCol_condition = new Aga.Controls.Tree.TreeColumn();
            this.condCol_description = new Aga.Controls.Tree.TreeColumn();
            this.nodeCheckBox2 = new Aga.Controls.Tree.NodeControls.NodeCheckBox();
            this.nodeTextBox19 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox20 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeCombo_condOperator = new Aga.Controls.Tree.NodeControls.NodeComboBox();
            this.nodeTB_condValue = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTextBox22 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.almDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.almUpdateRateTextBox = new System.Windows.Forms.TextBox();
            this.alarmGroupTextBox = new System.Windows.Forms.TextBox();
            this.almAddModifyButton = new System.Windows.Forms.Button();
            this.almDeleteButton = new System.Windows.Forms.Button();
            this.alarmGrpTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.alarmCol_name = new Aga.Controls.Tree.TreeColumn();
            this.alarmCol_condition = new Aga.Controls.Tree.TreeColumn();
            this.alarmCol_description = new Aga.Controls.Tree.TreeColumn();
            this.alarmCol_plantNo = new Aga.Controls.Tree.TreeColumn();
            this.alarmCol_itemNo = new Aga.Controls.Tree.TreeColumn();
            this.alarmCol_description3 = new Aga.Controls.Tree.TreeColumn();
            this.alarmCol_description4 = new Aga.Controls.Tree.TreeColumn();
            this.nodeIcon_alm = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTB_almName = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almTopic = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almDescription2 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almDescription = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almPlantNo = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almItemNo = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almDescription3 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_almDescription4 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.reportErrorLabel = new System.Windows.Forms.Label();
            this.ipAddressTextBox = new IPTextBox.IPTextBox();
            this.panel1.SuspendLayout();
            this.WinProTab.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOK.Location = new System.Drawing.Point(603, 617);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 26);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(684, 617);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnApply.Enabled = false;
            this.btnApply.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.Location = new System.Drawing.Point(765, 617);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 26);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "&Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.panel1.Controls.Add(this.WinProTab);
            this.panel1.Location = new System.Drawing.Point(9, 9);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(836, 602);
            this.panel1.TabIndex = 4;
            // 
            // WinProTab
            // 
            this.WinProTab.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.WinProTab.Controls.Add(this.tabPage1);
            this.WinProTab.Controls.Add(this.tabPage2);
            this.WinProTab.Controls.Add(this.tabPage3);
            this.WinProTab.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WinProTab.Location = new System.Drawing.Point(0, 0);
            this.WinProTab.Name = "WinProTab";
            this.WinProTab.SelectedIndex = 0;
            this.WinProTab.Size = new System.Drawing.Size(833, 599);
            this.WinProTab.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.memoTextBox);
            this.tabPage1.Controls.Add(this.MemoLabel);
            this.tabPage1.Controls.Add(this.autoExecCheckBox);
            this.tabPage1.Controls.Add(this.emptyBrokerLabel);
            this.tabPage1.Controls.Add(this.ipAddressTextBox);
            this.tabPage1.Controls.Add(this.nameTextBox);
            this.tabPage1.Controls.Add(this.descriptionLabel);
            this.tabPage1.Controls.Add(this.hourLabel);
            this.tabPage1.Controls.Add(this.recordTimeLabel);
            this.tabPage1.Controls.Add(this.ipLabel);
            this.tabPage1.Controls.Add(this.recordTimeTextBox);
            this.tabPage1.Location = new System.Drawing.Point(4, 27);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(825, 568);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = " Settings ";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // memoTextBox
            // 
            this.memoTextBox.AcceptsReturn = true;
            this.memoTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.memoTextBox.Location = new System.Drawing.Point(163, 198);
            this.memoTextBox.Multiline = true;
            this.memoTextBox.Name = "memoTextBox";
            this.memoTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.memoTextBox.Size = new System.Drawing.Size(633, 337);
            this.memoTextBox.TabIndex = 14;
            // 
            // MemoLabel
            // 
            this.MemoLabel.AutoSize = true;
            this.MemoLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MemoLabel.Location = new System.Drawing.Point(27, 195);
            this.MemoLabel.Name = "MemoLabel";
            this.MemoLabel.Size = new System.Drawing.Size(57, 18);
            this.MemoLabel.TabIndex = 13;
            this.MemoLabel.Text = "Memo:";
            // 
            // autoExecCheckBox
            // 
            this.autoExecCheckBox.AutoSize = true;
            this.autoExecCheckBox.Location = new System.Drawing.Point(27, 21);
            this.autoExecCheckBox.Name = "autoExecCheckBox";
            this.autoExecCheckBox.Size = new System.Drawing.Size(407, 22);
            this.autoExecCheckBox.TabIndex = 12;
            this.autoExecCheckBox.Text = "Auto Execute Project When TorvaTix NetDB Start Up";
            this.autoExecCheckBox.UseVisualStyleBackColor = true;
            this.autoExecCheckBox.CheckedChanged += new System.EventHandler(this.autoExecCheckBox_CheckedChanged);
            // 
            // emptyBrokerLabel
            // 
            this.emptyBrokerLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.emptyBrokerLabel.AutoSize = true;
            this.emptyBrokerLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.emptyBrokerLabel.ForeColor = System.Drawing.Color.Red;
            this.emptyBrokerLabel.Location = new System.Drawing.Point(24, 541);
            this.emptyBrokerLabel.Name = "emptyBrokerLabel";
            this.emptyBrokerLabel.Size = new System.Drawing.Size(686, 18);
            this.emptyBrokerLabel.TabIndex = 6;
            this.emptyBrokerLabel.Text = "[Warring:] Major Broker's IP is empty. Please assign it before editing Database properties!";
            this.emptyBrokerLabel.Visible = false;
            // 
            // nameTextBox
            // 
            this.nameTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nameTextBox.Location = new System.Drawing.Point(163, 63);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(263, 26);
            this.nameTextBox.TabIndex = 7;
            this.nameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionLabel.Location = new System.Drawing.Point(27, 66);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(99, 18);
            this.descriptionLabel.TabIndex = 3;
            this.descriptionLabel.Text = "Description:";
            // 
            // hourLabel
            // 
            this.hourLabel.AutoSize = true;
            this.hourLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.hourLabel.Location = new System.Drawing.Point(265, 152);
            this.hourLabel.Name = "hourLabel";
            this.hourLabel.Size = new System.Drawing.Size(44, 18);
            this.hourLabel.TabIndex = 4;
            this.hourLabel.Text = "Hour";
            // 
            // recordTimeLabel
            // 
            this.recordTimeLabel.AutoSize = true;
            this.recordTimeLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.recordTimeLabel.Location = new System.Drawing.Point(27, 152);
            this.recordTimeLabel.Name = "recordTimeLabel";
            this.recordTimeLabel.Size = new System.Drawing.Size(106, 18);
            this.recordTimeLabel.TabIndex = 4;
            this.recordTimeLabel.Text = "Record Time:";
            // 
            // ipLabel
            // 
            this.ipLabel.AutoSize = true;
            this.ipLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ipLabel.Location = new System.Drawing.Point(27, 109);
            this.ipLabel.Name = "ipLabel";
            this.ipLabel.Size = new System.Drawing.Size(94, 18);
            this.ipLabel.TabIndex = 4;
            this.ipLabel.Text = "IP Address:";
            // 
            // recordTimeTextBox
            // 
            this.recordTimeTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.recordTimeTextBox.Location = new System.Drawing.Point(163, 149);
            this.recordTimeTextBox.Name = "recordTimeTextBox";
            this.recordTimeTextBox.Size = new System.Drawing.Size(96, 26);
            this.recordTimeTextBox.TabIndex = 7;
            this.recordTimeTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.recordTimeTextBox.TextChanged += new System.EventHandler(this.recordTimeTextBox_TextChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainer1);
            this.tabPage2.Location = new System.Drawing.Point(4, 27);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(825, 568);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = " Group Configuration ";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainer1.Location = new System.Drawing.Point(11, 8);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.PeachPuff;
            this.splitContainer1.Panel1.Controls.Add(this.groupListingLabel);
            this.splitContainer1.Panel1.Controls.Add(this.secLabel);
            this.splitContainer1.Panel1.Controls.Add(this.grpDescriptionLabel);
            this.splitContainer1.Panel1.Controls.Add(this.grpUpdateRateLabel);
            this.splitContainer1.Panel1.Controls.Add(this.groupNameLabel);
            this.splitContainer1.Panel1.Controls.Add(this.topicTreeViewAdv);
            this.splitContainer1.Panel1.Controls.Add(this.grpDescriptionTextBox);
            this.splitContainer1.Panel1.Controls.Add(this.modHeaderTextBox);
            this.splitContainer1.Panel1.Controls.Add(this.grpUpdateRateTextBox);
            this.splitContainer1.Panel1.Controls.Add(this.groupNameTextBox);
            this.splitContainer1.Panel1.Controls.Add(this.addButton);
            this.splitContainer1.Panel1.Controls.Add(this.deleteButton);
            this.splitContainer1.Panel1MinSize = 160;
            this.splitContainer1.Panel2.Controls.Add(this.groupTreeViewAdv);
            this.splitContainer1.Panel2MinSize = 60;
            this.splitContainer1.Size = new System.Drawing.Size(804, 552);
            this.splitContainer1.SplitterDistance = 280;
            this.splitContainer1.TabIndex = 21;
            // 
            // groupListingLabel
            // 
            this.groupListingLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.groupListingLabel.AutoSize = true;
            this.groupListingLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupListingLabel.Location = new System.Drawing.Point(4, 260);
            this.groupListingLabel.Name = "groupListingLabel";
            this.groupListingLabel.Size = new System.Drawing.Size(113, 18);
            this.groupListingLabel.TabIndex = 0;
            this.groupListingLabel.Text = "Group Listing:";
            // 
            // secLabel
            // 
            this.secLabel.AutoSize = true;
            this.secLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secLabel.Location = new System.Drawing.Point(484, 12);
            this.secLabel.Name = "secLabel";
            this.secLabel.Size = new System.Drawing.Size(33, 18);
            this.secLabel.TabIndex = 0;
            this.secLabel.Text = "sec";
            // 
            // grpDescriptionLabel
            // 
            this.grpDescriptionLabel.AutoSize = true;
            this.grpDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDescriptionLabel.Location = new System.Drawing.Point(548, 12);
            this.grpDescriptionLabel.Name = "grpDescriptionLabel";
            this.grpDescriptionLabel.Size = new System.Drawing.Size(99, 18);
            this.grpDescriptionLabel.TabIndex = 0;
            this.grpDescriptionLabel.Text = "Description:";
            // 
            // grpUpdateRateLabel
            // 
            this.grpUpdateRateLabel.AutoSize = true;
            this.grpUpdateRateLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpUpdateRateLabel.Location = new System.Drawing.Point(289, 12);
            this.grpUpdateRateLabel.Name = "grpUpdateRateLabel";
            this.grpUpdateRateLabel.Size = new System.Drawing.Size(105, 18);
            this.grpUpdateRateLabel.TabIndex = 0;
            this.grpUpdateRateLabel.Text = "Update Rate:";
            // 
            // groupNameLabel
            // 
            this.groupNameLabel.AutoSize = true;
            this.groupNameLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupNameLabel.Location = new System.Drawing.Point(13, 12);
            this.groupNameLabel.Name = "groupNameLabel";
            this.groupNameLabel.Size = new System.Drawing.Size(105, 18);
            this.groupNameLabel.TabIndex = 0;
            this.groupNameLabel.Text = "Group Name:";
            // 
            // topicTreeViewAdv
            // 
            this.topicTreeViewAdv.AllowColumnReorder = true;
            this.topicTreeViewAdv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.topicTreeViewAdv.AutoRowHeight = true;
            this.topicTreeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.topicTreeViewAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.topicTreeViewAdv.Columns.Add(this.topicCol_check);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_nickname);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_topic);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_ioType);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_description);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_plantNo);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_itemNo);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_description2);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_description3);
            this.topicTreeViewAdv.Columns.Add(this.topicCol_description4);
            this.topicTreeViewAdv.DefaultToolTipProvider = null;
            this.topicTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.topicTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.topicTreeViewAdv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.topicTreeViewAdv.FullRowSelect = true;
            this.topicTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.HorizontalAndVertical;
            this.topicTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.topicTreeViewAdv.Location = new System.Drawing.Point(16, 41);
            this.topicTreeViewAdv.Model = null;
            this.topicTreeViewAdv.Name = "topicTreeViewAdv";
            this.topicTreeViewAdv.NodeControls.Add(this.nodeCheck_topic);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTB_topicName);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTB_topic);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox3);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox4);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox5);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox6);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox7);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox8);
            this.topicTreeViewAdv.NodeControls.Add(this.nodeTextBox17);
            this.topicTreeViewAdv.SelectedNode = null;
            this.topicTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.topicTreeViewAdv.ShowLines = false;
            this.topicTreeViewAdv.ShowPlusMinus = false;
            this.topicTreeViewAdv.Size = new System.Drawing.Size(772, 196);
            this.topicTreeViewAdv.TabIndex = 20;
            this.topicTreeViewAdv.Text = "treeViewAdv";
            this.topicTreeViewAdv.UseColumns = true;
            this.topicTreeViewAdv.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.topicTreeViewAdv_MouseDoubleClick);
            this.topicTreeViewAdv.ColumnReordered += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.topicTreeViewAdv_ColumnReordered);
            // 
            // topicCol_check
            // 
            this.topicCol_check.Header = "";
            this.topicCol_check.MaxColumnWidth = 32;
            this.topicCol_check.MinColumnWidth = 32;
            this.topicCol_check.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_check.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.topicCol_check.TooltipText = null;
            this.topicCol_check.Width = 32;
            // 
            // topicCol_nickname
            // 
            this.topicCol_nickname.Header = "Nickname";
            this.topicCol_nickname.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_nickname.TooltipText = null;
            this.topicCol_nickname.Width = 200;
            // 
            // topicCol_topic
            // 
            this.topicCol_topic.Header = "Tag Name";
            this.topicCol_topic.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_topic.TooltipText = null;
            this.topicCol_topic.Width = 215;
            // 
            // topicCol_ioType
            // 
            this.topicCol_ioType.Header = "Type";
            this.topicCol_ioType.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_ioType.TooltipText = null;
            this.topicCol_ioType.Width = 72;
            // 
            // topicCol_description
            // 
            this.topicCol_description.Header = "Description";
            this.topicCol_description.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_description.TooltipText = null;
            this.topicCol_description.Width = 250;
            // 
            // topicCol_plantNo
            // 
            this.topicCol_plantNo.Header = "Plant No";
            this.topicCol_plantNo.IsVisible = false;
            this.topicCol_plantNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_plantNo.TooltipText = null;
            this.topicCol_plantNo.Width = 100;
            // 
            // topicCol_itemNo
            // 
            this.topicCol_itemNo.Header = "Item No";
            this.topicCol_itemNo.IsVisible = false;
            this.topicCol_itemNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_itemNo.TooltipText = null;
            this.topicCol_itemNo.Width = 100;
            // 
            // topicCol_description2
            // 
            this.topicCol_description2.Header = "Description2";
            this.topicCol_description2.IsVisible = false;
            this.topicCol_description2.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_description2.TooltipText = null;
            this.topicCol_description2.Width = 100;
            // 
            // topicCol_description3
            // 
            this.topicCol_description3.Header = "Description3";
            this.topicCol_description3.IsVisible = false;
            this.topicCol_description3.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_description3.TooltipText = null;
            this.topicCol_description3.Width = 100;
            // 
            // topicCol_description4
            // 
            this.topicCol_description4.Header = "Description4";
            this.topicCol_description4.IsVisible = false;
            this.topicCol_description4.SortOrder = System.Windows.Forms.SortOrder.None;
            this.topicCol_description4.TooltipText = null;
            this.topicCol_description4.Width = 100;
            // 
            // nodeCheck_topic
            // 
            this.nodeCheck_topic.DataPropertyName = "IsChecked";
            this.nodeCheck_topic.EditEnabled = true;
            this.nodeCheck_topic.LeftMargin = 3;
            this.nodeCheck_topic.ParentColumn = this.topicCol_check;
            // 
            // nodeTB_topicName
            // 
            this.nodeTB_topicName.DataPropertyName = "Text";
            this.nodeTB_topicName.EditEnabled = true;
            this.nodeTB_topicName.EditOnClick = true;
            this.nodeTB_topicName.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTB_topicName.IncrementalSearchEnabled = true;
            this.nodeTB_topicName.LeftMargin = 3;
            this.nodeTB_topicName.ParentColumn = this.topicCol_nickname;
            // 
            // nodeTB_topic
            // 
            this.nodeTB_topic.DataPropertyName = "Topic";
            this.nodeTB_topic.IncrementalSearchEnabled = true;
            this.nodeTB_topic.LeftMargin = 3;
            this.nodeTB_topic.ParentColumn = this.topicCol_topic;
            // 
            // nodeTextBox3
            // 
            this.nodeTextBox3.DataPropertyName = "Description";
            this.nodeTextBox3.EditEnabled = true;
            this.nodeTextBox3.EditOnClick = true;
            this.nodeTextBox3.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTextBox3.IncrementalSearchEnabled = true;
            this.nodeTextBox3.LeftMargin = 3;
            this.nodeTextBox3.ParentColumn = this.topicCol_description;
            // 
            // nodeTextBox4
            // 
            this.nodeTextBox4.DataPropertyName = "Description2";
            this.nodeTextBox4.EditEnabled = true;
            this.nodeTextBox4.EditOnClick = true;
            this.nodeTextBox4.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeTextBox4.IncrementalSearchEnabled = true;
            this.nodeTextBox4.LeftMargin = 3;
            this.nodeTextBox4.ParentColumn = this.topicCol_description2;
            // 
            // nodeTextBox5
            // 
            this.nodeTextBox5.DataPropertyName = "Description3";
            this.nodeTextBox5.EditEnabled = true;
            this.nodeTextBox5.EditOnClick = true;
            this.nodeTextBox5.IncrementalSearchEnabled = true;
            this.nodeTextBox5.LeftMargin = 3;
            this.nodeTextBox5.ParentColumn = this.topicCol_description3;
            // 
            // nodeTextBox6
            // 
            this.nodeTextBox6.DataPropertyName = "Description4";
            this.nodeTextBox6.EditEnabled = true;
            this.nodeTextBox6.EditOnClick = true;
            this.nodeTextBox6.IncrementalSearchEnabled = true;
            this.nodeTextBox6.LeftMargin = 3;
            this.nodeTextBox6.ParentColumn = this.topicCol_description4;
            // 
            // nodeTextBox7
            // 
            this.nodeTextBox7.DataPropertyName = "PlantNo";
            this.nodeTextBox7.EditEnabled = true;
            this.nodeTextBox7.EditOnClick = true;
            this.nodeTextBox7.IncrementalSearchEnabled = true;
            this.nodeTextBox7.LeftMargin = 3;
            this.nodeTextBox7.ParentColumn = this.topicCol_plantNo;
            // 
            // nodeTextBox8
            // 
            this.nodeTextBox8.DataPropertyName = "ItemNo";
            this.nodeTextBox8.EditEnabled = true;
            this.nodeTextBox8.EditOnClick = true;
            this.nodeTextBox8.IncrementalSearchEnabled = true;
            this.nodeTextBox8.LeftMargin = 3;
            this.nodeTextBox8.ParentColumn = this.topicCol_itemNo;
            // 
            // nodeTextBox17
            // 
            this.nodeTextBox17.DataPropertyName = "IOType";
            this.nodeTextBox17.EditOnClick = true;
            this.nodeTextBox17.IncrementalSearchEnabled = true;
            this.nodeTextBox17.LeftMargin = 3;
            this.nodeTextBox17.ParentColumn = this.topicCol_ioType;
            // 
            // grpDescriptionTextBox
            // 
            this.grpDescriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpDescriptionTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpDescriptionTextBox.Location = new System.Drawing.Point(653, 9);
            this.grpDescriptionTextBox.Name = "grpDescriptionTextBox";
            this.grpDescriptionTextBox.Size = new System.Drawing.Size(135, 26);
            this.grpDescriptionTextBox.TabIndex = 8;
            this.grpDescriptionTextBox.TextChanged += new System.EventHandler(this.GroupTextBox_TextChanged);
            // 
            // modHeaderTextBox
            // 
            this.modHeaderTextBox.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.modHeaderTextBox.Location = new System.Drawing.Point(627, 248);
            this.modHeaderTextBox.Name = "modHeaderTextBox";
            this.modHeaderTextBox.Size = new System.Drawing.Size(91, 23);
            this.modHeaderTextBox.TabIndex = 8;
            this.modHeaderTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.modHeaderTextBox.Visible = false;
            this.modHeaderTextBox.TextChanged += new System.EventHandler(this.GroupTextBox_TextChanged);
            this.modHeaderTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.modHeaderTextBox_KeyPress);
            this.modHeaderTextBox.LostFocus += new System.EventHandler(this.modHeaderTextBox_LostFocus);
            // 
            // grpUpdateRateTextBox
            // 
            this.grpUpdateRateTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpUpdateRateTextBox.Location = new System.Drawing.Point(400, 9);
            this.grpUpdateRateTextBox.Name = "grpUpdateRateTextBox";
            this.grpUpdateRateTextBox.Size = new System.Drawing.Size(78, 26);
            this.grpUpdateRateTextBox.TabIndex = 8;
            this.grpUpdateRateTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.grpUpdateRateTextBox.TextChanged += new System.EventHandler(this.GroupTextBox_TextChanged);
            // 
            // groupNameTextBox
            // 
            this.groupNameTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupNameTextBox.Location = new System.Drawing.Point(124, 9);
            this.groupNameTextBox.Name = "groupNameTextBox";
            this.groupNameTextBox.Size = new System.Drawing.Size(122, 26);
            this.groupNameTextBox.TabIndex = 8;
            this.groupNameTextBox.TextChanged += new System.EventHandler(this.GroupTextBox_TextChanged);
            // 
            // addButton
            // 
            this.addButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.addButton.Location = new System.Drawing.Point(211, 244);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(167, 29);
            this.addButton.TabIndex = 4;
            this.addButton.Text = "Add/Modify";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.deleteButton.Location = new System.Drawing.Point(428, 244);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(167, 29);
            this.deleteButton.TabIndex = 4;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // groupTreeViewAdv
            // 
            this.groupTreeViewAdv.AllowColumnReorder = true;
            this.groupTreeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.groupTreeViewAdv.Columns.Add(this.groupCol_name);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_topic);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_ioType);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_description);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_plantNo);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_itemNo);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_description2);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_description3);
            this.groupTreeViewAdv.Columns.Add(this.groupCol_description4);
            this.groupTreeViewAdv.DefaultToolTipProvider = null;
            this.groupTreeViewAdv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.groupTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupTreeViewAdv.FullRowSelect = true;
            this.groupTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.HorizontalAndVertical;
            this.groupTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.groupTreeViewAdv.Location = new System.Drawing.Point(0, 0);
            this.groupTreeViewAdv.Model = null;
            this.groupTreeViewAdv.Name = "groupTreeViewAdv";
            this.groupTreeViewAdv.NodeControls.Add(this.nodeIcon_grp);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpName);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpTopic);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpDescription);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpDescription2);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpDescription3);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpDescription4);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpPlantNo);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpItemNo);
            this.groupTreeViewAdv.NodeControls.Add(this.nodeTB_grpIOType);
            this.groupTreeViewAdv.SelectedNode = null;
            this.groupTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.groupTreeViewAdv.Size = new System.Drawing.Size(804, 268);
            this.groupTreeViewAdv.TabIndex = 19;
            this.groupTreeViewAdv.Text = "treeViewAdv";
            this.groupTreeViewAdv.UseColumns = true;
            this.groupTreeViewAdv.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.groupTreeViewAdv_NodeMouseDoubleClick);
            this.groupTreeViewAdv.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.groupTreeViewAdv_MouseDoubleClick);
            this.groupTreeViewAdv.ColumnClicked += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.groupTreeViewAdv_ColumnClicked);
            this.groupTreeViewAdv.Scroll += new System.Windows.Forms.ScrollEventHandler(this.groupTreeViewAdv_Scroll);
            this.groupTreeViewAdv.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupTreeViewAdv_MouseClick);
            this.groupTreeViewAdv.DoubleClick += new System.EventHandler(this.groupTreeViewAdv_DoubleClick);
            this.groupTreeViewAdv.ColumnReordered += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.groupTreeViewAdv_ColumnReordered);
            // 
            // groupCol_name
            // 
            this.groupCol_name.Header = "Group | Nickname";
            this.groupCol_name.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_name.TooltipText = null;
            this.groupCol_name.Width = 250;
            // 
            // groupCol_topic
            // 
            this.groupCol_topic.Header = "MQ Topic";
            this.groupCol_topic.Sortable = true;
            this.groupCol_topic.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_topic.TooltipText = null;
            this.groupCol_topic.Width = 220;
            // 
            // groupCol_ioType
            // 
            this.groupCol_ioType.Header = "Type";
            this.groupCol_ioType.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_ioType.TooltipText = null;
            this.groupCol_ioType.Width = 72;
            // 
            // groupCol_description
            // 
            this.groupCol_description.Header = "Description";
            this.groupCol_description.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_description.TooltipText = null;
            this.groupCol_description.Width = 260;
            // 
            // groupCol_plantNo
            // 
            this.groupCol_plantNo.Header = "Plant No";
            this.groupCol_plantNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_plantNo.TooltipText = null;
            this.groupCol_plantNo.Width = 120;
            // 
            // groupCol_itemNo
            // 
            this.groupCol_itemNo.Header = "Item No";
            this.groupCol_itemNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_itemNo.TooltipText = null;
            this.groupCol_itemNo.Width = 100;
            // 
            // groupCol_description2
            // 
            this.groupCol_description2.Header = "Description2";
            this.groupCol_description2.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_description2.TooltipText = null;
            this.groupCol_description2.Width = 100;
            // 
            // groupCol_description3
            // 
            this.groupCol_description3.Header = "Description3";
            this.groupCol_description3.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_description3.TooltipText = null;
            this.groupCol_description3.Width = 100;
            // 
            // groupCol_description4
            // 
            this.groupCol_description4.Header = "Description4";
            this.groupCol_description4.SortOrder = System.Windows.Forms.SortOrder.None;
            this.groupCol_description4.TooltipText = null;
            this.groupCol_description4.Width = 100;
            // 
            // nodeIcon_grp
            // 
            this.nodeIcon_grp.DataPropertyName = "Image";
            this.nodeIcon_grp.LeftMargin = 1;
            this.nodeIcon_grp.ParentColumn = this.groupCol_name;
            this.nodeIcon_grp.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTB_grpName
            // 
            this.nodeTB_grpName.DataPropertyName = "Text";
            this.nodeTB_grpName.IncrementalSearchEnabled = true;
            this.nodeTB_grpName.LeftMargin = 3;
            this.nodeTB_grpName.ParentColumn = this.groupCol_name;
            // 
            // nodeTB_grpTopic
            // 
            this.nodeTB_grpTopic.DataPropertyName = "Topic";
            this.nodeTB_grpTopic.IncrementalSearchEnabled = true;
            this.nodeTB_grpTopic.LeftMargin = 3;
            this.nodeTB_grpTopic.ParentColumn = this.groupCol_topic;
            // 
            // nodeTB_grpDescription
            // 
            this.nodeTB_grpDescription.DataPropertyName = "Description";
            this.nodeTB_grpDescription.IncrementalSearchEnabled = true;
            this.nodeTB_grpDescription.LeftMargin = 3;
            this.nodeTB_grpDescription.ParentColumn = this.groupCol_description;
            // 
            // nodeTB_grpDescription2
            // 
            this.nodeTB_grpDescription2.DataPropertyName = "Description2";
            this.nodeTB_grpDescription2.EditEnabled = true;
            this.nodeTB_grpDescription2.EditOnClick = true;
            this.nodeTB_grpDescription2.IncrementalSearchEnabled = true;
            this.nodeTB_grpDescription2.LeftMargin = 3;
            this.nodeTB_grpDescription2.ParentColumn = this.groupCol_description2;
            // 
            // nodeTB_grpDescription3
            // 
            this.nodeTB_grpDescription3.DataPropertyName = "Description3";
            this.nodeTB_grpDescription3.EditEnabled = true;
            this.nodeTB_grpDescription3.EditOnClick = true;
            this.nodeTB_grpDescription3.IncrementalSearchEnabled = true;
            this.nodeTB_grpDescription3.LeftMargin = 3;
            this.nodeTB_grpDescription3.ParentColumn = this.groupCol_description3;
            // 
            // nodeTB_grpDescription4
            // 
            this.nodeTB_grpDescription4.DataPropertyName = "Description4";
            this.nodeTB_grpDescription4.EditEnabled = true;
            this.nodeTB_grpDescription4.EditOnClick = true;
            this.nodeTB_grpDescription4.IncrementalSearchEnabled = true;
            this.nodeTB_grpDescription4.LeftMargin = 3;
            this.nodeTB_grpDescription4.ParentColumn = this.groupCol_description4;
            // 
            // nodeTB_grpPlantNo
            // 
            this.nodeTB_grpPlantNo.DataPropertyName = "PlantNo";
            this.nodeTB_grpPlantNo.EditEnabled = true;
            this.nodeTB_grpPlantNo.EditOnClick = true;
            this.nodeTB_grpPlantNo.IncrementalSearchEnabled = true;
            this.nodeTB_grpPlantNo.LeftMargin = 3;
            this.nodeTB_grpPlantNo.ParentColumn = this.groupCol_plantNo;
            // 
            // nodeTB_grpItemNo
            // 
            this.nodeTB_grpItemNo.DataPropertyName = "ItemNo";
            this.nodeTB_grpItemNo.EditEnabled = true;
            this.nodeTB_grpItemNo.EditOnClick = true;
            this.nodeTB_grpItemNo.IncrementalSearchEnabled = true;
            this.nodeTB_grpItemNo.LeftMargin = 3;
            this.nodeTB_grpItemNo.ParentColumn = this.groupCol_itemNo;
            // 
            // nodeTB_grpIOType
            // 
            this.nodeTB_grpIOType.DataPropertyName = "IOType";
            this.nodeTB_grpIOType.IncrementalSearchEnabled = true;
            this.nodeTB_grpIOType.LeftMargin = 3;
            this.nodeTB_grpIOType.ParentColumn = this.groupCol_ioType;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.splitContainer2);
            this.tabPage3.Location = new System.Drawing.Point(4, 27);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(825, 568);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = " Alarm Configuration ";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.splitContainer2.Location = new System.Drawing.Point(11, 8);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.Thistle;
            this.splitContainer2.Panel1.Controls.Add(this.almGroupListLabel);
            this.splitContainer2.Panel1.Controls.Add(this.secLabel2);
            this.splitContainer2.Panel1.Controls.Add(this.almDescriptionLabel);
            this.splitContainer2.Panel1.Controls.Add(this.almUpdateRateLabel);
            this.splitContainer2.Panel1.Controls.Add(this.alarmGroupLabel);
            this.splitContainer2.Panel1.Controls.Add(this.conditionTreeViewAdv);
            this.splitContainer2.Panel1.Controls.Add(this.almDescriptionTextBox);
            this.splitContainer2.Panel1.Controls.Add(this.almUpdateRateTextBox);
            this.splitContainer2.Panel1.Controls.Add(this.alarmGroupTextBox);
            this.splitContainer2.Panel1.Controls.Add(this.almAddModifyButton);
            this.splitContainer2.Panel1.Controls.Add(this.almDeleteButton);
            this.splitContainer2.Panel1MinSize = 160;
            this.splitContainer2.Panel2.Controls.Add(this.alarmGrpTreeViewAdv);
            this.splitContainer2.Panel2MinSize = 60;
            this.splitContainer2.Size = new System.Drawing.Size(804, 552);
            this.splitContainer2.SplitterDistance = 280;
            this.splitContainer2.TabIndex = 22;
            // 
            // almGroupListLabel
            // 
            this.almGroupListLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.almGroupListLabel.AutoSize = true;
            this.almGroupListLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.almGroupListLabel.Location = new System.Drawing.Point(4, 260);
            this.almGroupListLabel.Name = "almGroupListLabel";
            this.almGroupListLabel.Size = new System.Drawing.Size(113, 18);
            this.almGroupListLabel.TabIndex = 0;
            this.almGroupListLabel.Text = "Group Listing:";
            // 
            // secLabel2
            // 
            this.secLabel2.AutoSize = true;
            this.secLabel2.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.secLabel2.Location = new System.Drawing.Point(484, 12);
            this.secLabel2.Name = "secLabel2";
            this.secLabel2.Size = new System.Drawing.Size(33, 18);
            this.secLabel2.TabIndex = 0;
            this.secLabel2.Text = "sec";
            // 
            // almDescriptionLabel
            // 
            this.almDescriptionLabel.AutoSize = true;
            this.almDescriptionLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.almDescriptionLabel.Location = new System.Drawing.Point(548, 12);
            this.almDescriptionLabel.Name = "almDescriptionLabel";
            this.almDescriptionLabel.Size = new System.Drawing.Size(99, 18);
            this.almDescriptionLabel.TabIndex = 0;
            this.almDescriptionLabel.Text = "Description:";
            // 
            // almUpdateRateLabel
            // 
            this.almUpdateRateLabel.AutoSize = true;
            this.almUpdateRateLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.almUpdateRateLabel.Location = new System.Drawing.Point(289, 12);
            this.almUpdateRateLabel.Name = "almUpdateRateLabel";
            this.almUpdateRateLabel.Size = new System.Drawing.Size(105, 18);
            this.almUpdateRateLabel.TabIndex = 0;
            this.almUpdateRateLabel.Text = "Update Rate:";
            // 
            // alarmGroupLabel
            // 
            this.alarmGroupLabel.AutoSize = true;
            this.alarmGroupLabel.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmGroupLabel.Location = new System.Drawing.Point(13, 12);
            this.alarmGroupLabel.Name = "alarmGroupLabel";
            this.alarmGroupLabel.Size = new System.Drawing.Size(106, 18);
            this.alarmGroupLabel.TabIndex = 0;
            this.alarmGroupLabel.Text = "Alarm Group:";
            // 
            // conditionTreeViewAdv
            // 
            this.conditionTreeViewAdv.AllowColumnReorder = true;
            this.conditionTreeViewAdv.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.conditionTreeViewAdv.AutoRowHeight = true;
            this.conditionTreeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.conditionTreeViewAdv.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.conditionTreeViewAdv.Columns.Add(this.condCol_check);
            this.conditionTreeViewAdv.Columns.Add(this.condCol_nickname);
            this.conditionTreeViewAdv.Columns.Add(this.condCol_condition);
            this.conditionTreeViewAdv.Columns.Add(this.condCol_description);
            this.conditionTreeViewAdv.DefaultToolTipProvider = null;
            this.conditionTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.conditionTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.conditionTreeViewAdv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.conditionTreeViewAdv.FullRowSelect = true;
            this.conditionTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.HorizontalAndVertical;
            this.conditionTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.conditionTreeViewAdv.Location = new System.Drawing.Point(16, 41);
            this.conditionTreeViewAdv.Model = null;
            this.conditionTreeViewAdv.Name = "conditionTreeViewAdv";
            this.conditionTreeViewAdv.NodeControls.Add(this.nodeCheckBox2);
            this.conditionTreeViewAdv.NodeControls.Add(this.nodeTextBox19);
            this.conditionTreeViewAdv.NodeControls.Add(this.nodeTextBox20);
            this.conditionTreeViewAdv.NodeControls.Add(this.nodeCombo_condOperator);
            this.conditionTreeViewAdv.NodeControls.Add(this.nodeTB_condValue);
            this.conditionTreeViewAdv.NodeControls.Add(this.nodeTextBox22);
            this.conditionTreeViewAdv.SelectedNode = null;
            this.conditionTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.conditionTreeViewAdv.ShowPlusMinus = false;
            this.conditionTreeViewAdv.Size = new System.Drawing.Size(772, 196);
            this.conditionTreeViewAdv.TabIndex = 20;
            this.conditionTreeViewAdv.Text = "treeViewAdv";
            this.conditionTreeViewAdv.UseColumns = true;
            this.conditionTreeViewAdv.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.topicTreeViewAdv_MouseDoubleClick);
            this.conditionTreeViewAdv.ColumnReordered += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.conditionTreeViewAdv_ColumnReordered);
            // 
            // condCol_check
            // 
            this.condCol_check.Header = "";
            this.condCol_check.SortOrder = System.Windows.Forms.SortOrder.None;
            this.condCol_check.TooltipText = null;
            this.condCol_check.Width = 32;
            // 
            // condCol_nickname
            // 
            this.condCol_nickname.Header = "Nickname";
            this.condCol_nickname.SortOrder = System.Windows.Forms.SortOrder.None;
            this.condCol_nickname.TooltipText = null;
            this.condCol_nickname.Width = 192;
            // 
            // condCol_condition
            // 
            this.condCol_condition.Header = "Condition";
            this.condCol_condition.SortOrder = System.Windows.Forms.SortOrder.None;
            this.condCol_condition.TooltipText = null;
            this.condCol_condition.Width = 300;
            // 
            // condCol_description
            // 
            this.condCol_description.Header = "Description";
            this.condCol_description.SortOrder = System.Windows.Forms.SortOrder.None;
            this.condCol_description.TooltipText = null;
            this.condCol_description.Width = 220;
            // 
            // nodeCheckBox2
            // 
            this.nodeCheckBox2.DataPropertyName = "IsChecked";
            this.nodeCheckBox2.EditEnabled = true;
            this.nodeCheckBox2.LeftMargin = 3;
            this.nodeCheckBox2.ParentColumn = this.condCol_check;
            // 
            // nodeTextBox19
            // 
            this.nodeTextBox19.DataPropertyName = "Text";
            this.nodeTextBox19.EditEnabled = true;
            this.nodeTextBox19.EditOnClick = true;
            this.nodeTextBox19.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nodeTextBox19.IncrementalSearchEnabled = true;
            this.nodeTextBox19.LeftMargin = 3;
            this.nodeTextBox19.ParentColumn = this.condCol_nickname;
            // 
            // nodeTextBox20
            // 
            this.nodeTextBox20.DataPropertyName = "Topic";
            this.nodeTextBox20.IncrementalSearchEnabled = true;
            this.nodeTextBox20.LeftMargin = 3;
            this.nodeTextBox20.ParentColumn = this.condCol_condition;
            // 
            // nodeCombo_condOperator
            // 
            this.nodeCombo_condOperator.DataPropertyName = "Operator";
            this.nodeCombo_condOperator.DropDownItems.Add("=");
            this.nodeCombo_condOperator.DropDownItems.Add(">");
            this.nodeCombo_condOperator.DropDownItems.Add("<");
            this.nodeCombo_condOperator.DropDownItems.Add(">=");
            this.nodeCombo_condOperator.DropDownItems.Add("<=");
            this.nodeCombo_condOperator.DropDownItems.Add("[On -> Off]");
            this.nodeCombo_condOperator.DropDownItems.Add("[Off -> On]");
            this.nodeCombo_condOperator.DropDownItems.Add("[Changed]");
            this.nodeCombo_condOperator.EditEnabled = true;
            this.nodeCombo_condOperator.EditOnClick = true;
            this.nodeCombo_condOperator.EditorWidth = 50;
            this.nodeCombo_condOperator.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nodeCombo_condOperator.IncrementalSearchEnabled = true;
            this.nodeCombo_condOperator.LeftMargin = 10;
            this.nodeCombo_condOperator.ParentColumn = this.condCol_condition;
            this.nodeCombo_condOperator.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // nodeTB_condValue
            // 
            this.nodeTB_condValue.DataPropertyName = "Value";
            this.nodeTB_condValue.EditEnabled = true;
            this.nodeTB_condValue.EditOnClick = true;
            this.nodeTB_condValue.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nodeTB_condValue.IncrementalSearchEnabled = true;
            this.nodeTB_condValue.LeftMargin = 10;
            this.nodeTB_condValue.ParentColumn = this.condCol_condition;
            // 
            // nodeTextBox22
            // 
            this.nodeTextBox22.DataPropertyName = "Description";
            this.nodeTextBox22.EditEnabled = true;
            this.nodeTextBox22.EditOnClick = true;
            this.nodeTextBox22.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nodeTextBox22.IncrementalSearchEnabled = true;
            this.nodeTextBox22.LeftMargin = 3;
            this.nodeTextBox22.ParentColumn = this.condCol_description;
            // 
            // almDescriptionTextBox
            // 
            this.almDescriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.almDescriptionTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.almDescriptionTextBox.Location = new System.Drawing.Point(653, 9);
            this.almDescriptionTextBox.Name = "almDescriptionTextBox";
            this.almDescriptionTextBox.Size = new System.Drawing.Size(135, 26);
            this.almDescriptionTextBox.TabIndex = 8;
            // 
            // almUpdateRateTextBox
            // 
            this.almUpdateRateTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.almUpdateRateTextBox.Location = new System.Drawing.Point(400, 9);
            this.almUpdateRateTextBox.Name = "almUpdateRateTextBox";
            this.almUpdateRateTextBox.Size = new System.Drawing.Size(78, 26);
            this.almUpdateRateTextBox.TabIndex = 8;
            this.almUpdateRateTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // alarmGroupTextBox
            // 
            this.alarmGroupTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmGroupTextBox.Location = new System.Drawing.Point(124, 9);
            this.alarmGroupTextBox.Name = "alarmGroupTextBox";
            this.alarmGroupTextBox.Size = new System.Drawing.Size(122, 26);
            this.alarmGroupTextBox.TabIndex = 8;
            // 
            // almAddModifyButton
            // 
            this.almAddModifyButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.almAddModifyButton.Location = new System.Drawing.Point(211, 244);
            this.almAddModifyButton.Name = "almAddModifyButton";
            this.almAddModifyButton.Size = new System.Drawing.Size(167, 29);
            this.almAddModifyButton.TabIndex = 4;
            this.almAddModifyButton.Text = "Add/Modify";
            this.almAddModifyButton.UseVisualStyleBackColor = true;
            this.almAddModifyButton.Click += new System.EventHandler(this.almAddModifyButton_Click);
            // 
            // almDeleteButton
            // 
            this.almDeleteButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.almDeleteButton.Location = new System.Drawing.Point(428, 244);
            this.almDeleteButton.Name = "almDeleteButton";
            this.almDeleteButton.Size = new System.Drawing.Size(167, 29);
            this.almDeleteButton.TabIndex = 4;
            this.almDeleteButton.Text = "Delete";
            this.almDeleteButton.UseVisualStyleBackColor = true;
            this.almDeleteButton.Click += new System.EventHandler(this.almDeleteButton_Click);
            // 
            // alarmGrpTreeViewAdv
            // 
            this.alarmGrpTreeViewAdv.AllowColumnReorder = true;
            this.alarmGrpTreeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_name);
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_condition);
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_description);
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_plantNo);
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_itemNo);
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_description3);
            this.alarmGrpTreeViewAdv.Columns.Add(this.alarmCol_description4);
            this.alarmGrpTreeViewAdv.DefaultToolTipProvider = null;
            this.alarmGrpTreeViewAdv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.alarmGrpTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.alarmGrpTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.alarmGrpTreeViewAdv.FullRowSelect = true;
            this.alarmGrpTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.HorizontalAndVertical;
            this.alarmGrpTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.alarmGrpTreeViewAdv.Location = new System.Drawing.Point(0, 0);
            this.alarmGrpTreeViewAdv.Model = null;
            this.alarmGrpTreeViewAdv.Name = "alarmGrpTreeViewAdv";
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeIcon_alm);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almName);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almTopic);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almDescription2);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almDescription);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almPlantNo);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almItemNo);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almDescription3);
            this.alarmGrpTreeViewAdv.NodeControls.Add(this.nodeTB_almDescription4);
            this.alarmGrpTreeViewAdv.SelectedNode = null;
            this.alarmGrpTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.alarmGrpTreeViewAdv.Size = new System.Drawing.Size(804, 268);
            this.alarmGrpTreeViewAdv.TabIndex = 19;
            this.alarmGrpTreeViewAdv.Text = "treeViewAdv";
            this.alarmGrpTreeViewAdv.UseColumns = true;
            this.alarmGrpTreeViewAdv.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.groupTreeViewAdv_NodeMouseDoubleClick);
            this.alarmGrpTreeViewAdv.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.groupTreeViewAdv_MouseDoubleClick);
            this.alarmGrpTreeViewAdv.ColumnClicked += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.groupTreeViewAdv_ColumnClicked);
            this.alarmGrpTreeViewAdv.Scroll += new System.Windows.Forms.ScrollEventHandler(this.groupTreeViewAdv_Scroll);
            this.alarmGrpTreeViewAdv.MouseClick += new System.Windows.Forms.MouseEventHandler(this.groupTreeViewAdv_MouseClick);
            this.alarmGrpTreeViewAdv.DoubleClick += new System.EventHandler(this.alarmGrpTreeViewAdv_DoubleClick);
            this.alarmGrpTreeViewAdv.ColumnReordered += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.alarmGrpTreeViewAdv_ColumnReordered);
            // 
            // alarmCol_name
            // 
            this.alarmCol_name.Header = "Alarm  |  Name";
            this.alarmCol_name.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_name.TooltipText = null;
            this.alarmCol_name.Width = 240;
            // 
            // alarmCol_condition
            // 
            this.alarmCol_condition.Header = "Condition";
            this.alarmCol_condition.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_condition.TooltipText = null;
            this.alarmCol_condition.Width = 300;
            // 
            // alarmCol_description
            // 
            this.alarmCol_description.Header = "Description";
            this.alarmCol_description.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_description.TooltipText = null;
            this.alarmCol_description.Width = 240;
            // 
            // alarmCol_plantNo
            // 
            this.alarmCol_plantNo.Header = "Plant No";
            this.alarmCol_plantNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_plantNo.TooltipText = null;
            this.alarmCol_plantNo.Width = 120;
            // 
            // alarmCol_itemNo
            // 
            this.alarmCol_itemNo.Header = "Item No";
            this.alarmCol_itemNo.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_itemNo.TooltipText = null;
            this.alarmCol_itemNo.Width = 100;
            // 
            // alarmCol_description3
            // 
            this.alarmCol_description3.Header = "Description3";
            this.alarmCol_description3.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_description3.TooltipText = null;
            this.alarmCol_description3.Width = 100;
            // 
            // alarmCol_description4
            // 
            this.alarmCol_description4.Header = "Description4";
            this.alarmCol_description4.SortOrder = System.Windows.Forms.SortOrder.None;
            this.alarmCol_description4.TooltipText = null;
            this.alarmCol_description4.Width = 100;
            // 
            // nodeIcon_alm
            // 
            this.nodeIcon_alm.DataPropertyName = "Image";
            this.nodeIcon_alm.LeftMargin = 1;
            this.nodeIcon_alm.ParentColumn = this.alarmCol_name;
            this.nodeIcon_alm.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTB_almName
            // 
            this.nodeTB_almName.DataPropertyName = "Text";
            this.nodeTB_almName.IncrementalSearchEnabled = true;
            this.nodeTB_almName.LeftMargin = 3;
            this.nodeTB_almName.ParentColumn = this.alarmCol_name;
            // 
            // nodeTB_almTopic
            // 
            this.nodeTB_almTopic.DataPropertyName = "Topic";
            this.nodeTB_almTopic.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nodeTB_almTopic.IncrementalSearchEnabled = true;
            this.nodeTB_almTopic.LeftMargin = 3;
            this.nodeTB_almTopic.ParentColumn = this.alarmCol_condition;
            // 
            // nodeTB_almDescription2
            // 
            this.nodeTB_almDescription2.DataPropertyName = "Description2";
            this.nodeTB_almDescription2.IncrementalSearchEnabled = true;
            this.nodeTB_almDescription2.LeftMargin = 3;
            this.nodeTB_almDescription2.ParentColumn = this.alarmCol_condition;
            // 
            // nodeTB_almDescription
            // 
            this.nodeTB_almDescription.DataPropertyName = "Description";
            this.nodeTB_almDescription.IncrementalSearchEnabled = true;
            this.nodeTB_almDescription.LeftMargin = 3;
            this.nodeTB_almDescription.ParentColumn = this.alarmCol_description;
            // 
            // nodeTB_almPlantNo
            // 
            this.nodeTB_almPlantNo.DataPropertyName = "PlantNo";
            this.nodeTB_almPlantNo.EditEnabled = true;
            this.nodeTB_almPlantNo.EditOnClick = true;
            this.nodeTB_almPlantNo.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.nodeTB_almPlantNo.IncrementalSearchEnabled = true;
            this.nodeTB_almPlantNo.LeftMargin = 3;
            this.nodeTB_almPlantNo.ParentColumn = this.alarmCol_plantNo;
            // 
            // nodeTB_almItemNo
            // 
            this.nodeTB_almItemNo.DataPropertyName = "ItemNo";
            this.nodeTB_almItemNo.EditEnabled = true;
            this.nodeTB_almItemNo.EditOnClick = true;
            this.nodeTB_almItemNo.IncrementalSearchEnabled = true;
            this.nodeTB_almItemNo.LeftMargin = 3;
            this.nodeTB_almItemNo.ParentColumn = this.alarmCol_itemNo;
            // 
            // nodeTB_almDescription3
            // 
            this.nodeTB_almDescription3.DataPropertyName = "Description3";
            this.nodeTB_almDescription3.EditEnabled = true;
            this.nodeTB_almDescription3.EditOnClick = true;
            this.nodeTB_almDescription3.IncrementalSearchEnabled = true;
            this.nodeTB_almDescription3.LeftMargin = 3;
            this.nodeTB_almDescription3.ParentColumn = this.alarmCol_description3;
            // 
            // nodeTB_almDescription4
            // 
            this.nodeTB_almDescription4.DataPropertyName = "Description4";
            this.nodeTB_almDescription4.EditEnabled = true;
            this.nodeTB_almDescription4.EditOnClick = true;
            this.nodeTB_almDescription4.IncrementalSearchEnabled = true;
            this.nodeTB_almDescription4.LeftMargin = 3;
            this.nodeTB_almDescription4.ParentColumn = this.alarmCol_description4;
            // 
            // reportErrorLabel
            // 
            this.reportErrorLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.reportErrorLabel.AutoSize = true;
            this.reportErrorLabel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.reportErrorLabel.ForeColor = System.Drawing.Color.Red;
            this.reportErrorLabel.Location = new System.Drawing.Point(37, 623);
            this.reportErrorLabel.Name = "reportErrorLabel";
            this.reportErrorLabel.Size = new System.Drawing.Size(368, 14);
            this.reportErrorLabel.TabIndex = 6;
            this.reportErrorLabel.Text = "* Invalid topics has been used, please check and modify it!";
            this.reportErrorLabel.Visible = false;
            // 
            // ipAddressTextBox
            // 
            this.ipAddressTextBox.AutoSize = true;
            this.ipAddressTextBox.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ipAddressTextBox.Location = new System.Drawing.Point(163, 105);
            this.ipAddressTextBox.Name = "ipAddressTextBox";
            this.ipAddressTextBox.Size = new System.Drawing.Size(169, 28);
            this.ipAddressTextBox.TabIndex = 9;
            this.ipAddressTextBox.ToolTipText = "";
            this.ipAddressTextBox.Leave += new System.EventHandler(this.ipAddressTextBox_Leave);
            // 
            // DatabasePropertiesDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(855, 652);
            this.Controls.Add(this.reportErrorLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "DatabasePropertiesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Database Properties";
            this.panel1.ResumeLayout(false);
            this.WinProTab.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Header text a column had before its last commit in LostFocus or Scroll; the Escape key
        /// in modHeaderTextBox writes it back.
        /// </summary>
        private string last_modHeader = string.Empty;

        /// <summary>
        /// Remembers the column order of each grid, one slot per column (9, 10, 7 and 4). The
        /// ColumnReordered handlers record moves here and rebuild a grid from it when its first
        /// column is moved.
        /// </summary>
        public TreeColumn[] oldGroupColumn = new TreeColumn[9];
        public TreeColumn[] oldTopicColumn = new TreeColumn[10];
        public TreeColumn[] oldAlarmColumn = new TreeColumn[7];
        public TreeColumn[] oldConditionColumn = new TreeColumn[4];

		/// <summary>
		/// The Settings page is localized while it is still present, because InitializeLocalization
		/// addresses three tab indexes, and is removed afterwards. Only the Group and Alarm tabs
		/// remain, at indexes 0 and 1.
		/// </summary>
		public DatabasePropertiesDialog()
		{
			InitializeComponent();
			InitializeLocalization();
            WinProTab.TabPages.RemoveAt(0);	// Remove "Settings" tab page
		}

		/// <summary>
		/// Replaces the designer captions with localized strings. It runs from the constructor,
		/// when project is still null, so the project-name title is skipped here and set later by
		/// BuildDisplay.
		/// </summary>
		private void InitializeLocalization()
		{
			btnOK.Text = TextHelper.GetString("Label.OK");
			btnApply.Text = TextHelper.GetString("Label.Apply");
			btnCancel.Text = TextHelper.GetString("Label.Cancel");

			if (project != null) this.Text = TextHelper.GetString("Info.DatabaseProperties") + " - " + Path.GetFileNameWithoutExtension(project.ProjectPath);

			WinProTab.TabPages[0].Text = " " + TextHelper.GetString("Label.Settings");
			WinProTab.TabPages[1].Text = " " + TextHelper.GetString("Label.GroupConfiguration");
            WinProTab.TabPages[2].Text = " " + TextHelper.GetString("Label.AlarmConfiguration");

			descriptionLabel.Text = TextHelper.GetString("Label.Description") + ":";
            ipLabel.Text = TextHelper.GetString("Label.IPAddress") + ":";
            recordTimeLabel.Text = TextHelper.GetString("Label.RecordTime") + ":";
            hourLabel.Text = TextHelper.GetString("Label.Hour");
            MemoLabel.Text = TextHelper.GetString("Label.Memo") + ":";
            reportErrorLabel.Text = TextHelper.GetString("Label.ReportErrorTopics");
            emptyBrokerLabel.Text = TextHelper.GetString("Label.EmptyBrokerIP");

            groupNameLabel.Text = TextHelper.GetString("Label.GroupName") + ":";
            grpUpdateRateLabel.Text = TextHelper.GetString("Label.UpdateRate") + ":";
            secLabel.Text = TextHelper.GetString("Label.Sec");
            grpDescriptionLabel.Text = TextHelper.GetString("Label.Description") + ":";
            addButton.Text = TextHelper.GetString("Label.AddModify");
            deleteButton.Text = TextHelper.GetString("Label.Delete");
			groupListingLabel.Text = TextHelper.GetString("Label.GroupListing") + ":";

            topicCol_nickname.Header = TextHelper.GetString("Label.Nickname");			
            // The tag-name column is labeled as an OPC tag or as an MQ topic, depending on the
            // source type of the main form; the topic and group grids get the same label.
            if (Globals.MainForm.RTSrcOpType == SrcOpType.OPC) {
                topicCol_topic.Header = TextHelper.GetString("Label.OPCTagName");
                groupCol_topic.Header = TextHelper.GetString("Label.OPCTagName");
            }
            else {
                topicCol_topic.Header = TextHelper.GetString("Label.MQTopic");
                groupCol_topic.Header = TextHelper.GetString("Label.MQTopic");
            }
            topicCol_ioType.Header = TextHelper.GetString("Label.IOType");
            topicCol_description.Header = TextHelper.GetString("Label.Description");

            groupCol_name.Header = TextHelper.GetString("Label.GroupNickname");
            groupCol_ioType.Header = TextHelper.GetString("Label.IOType");
            groupCol_description.Header = TextHelper.GetString("Label.Description");
            groupCol_description2.Header = TextHelper.GetString("Label.Description2");
            groupCol_description3.Header = TextHelper.GetString("Label.Description3");
            groupCol_description4.Header = TextHelper.GetString("Label.Description4");
            groupCol_plantNo.Header = TextHelper.GetString("Label.PlantNo");
            groupCol_itemNo.Header = TextHelper.GetString("Label.ItemNo");

            // Alarm Configuration
            alarmGroupLabel.Text = TextHelper.GetString("Label.AlarmGroup") + ":";
            almUpdateRateLabel.Text = TextHelper.GetString("Label.UpdateRate") + ":";
            secLabel2.Text = TextHelper.GetString("Label.Sec");
            almDescriptionLabel.Text = TextHelper.GetString("Label.Description") + ":";
            almAddModifyButton.Text = TextHelper.GetString("Label.AddModify");
            almDeleteButton.Text = TextHelper.GetString("Label.Delete");
            almGroupListLabel.Text = TextHelper.GetString("Label.GroupListing") + ":";

            // Only the nickname, condition and description captions of the condition grid are
            // localized; the check column keeps its empty header.
            condCol_nickname.Header = TextHelper.GetString("Label.Nickname");
            condCol_condition.Header = TextHelper.GetString("Label.Condition");
            condCol_description.Header = TextHelper.GetString("Label.Description");

            // The alarm tree reuses the group-nickname and group description labels; BuildDisplay
            // can still override any of these with the stored custom headers.
            alarmCol_name.Header = TextHelper.GetString("Label.GroupNickname");
            alarmCol_condition.Header = TextHelper.GetString("Label.Condition");
            alarmCol_description.Header = TextHelper.GetString("Label.Description");
            alarmCol_description3.Header = TextHelper.GetString("Label.Description3");
            alarmCol_description4.Header = TextHelper.GetString("Label.Description4");
            alarmCol_plantNo.Header = TextHelper.GetString("Label.PlantNo");
            alarmCol_itemNo.Header = TextHelper.GetString("Label.ItemNo");
        }

		/// <summary>
		/// Set to true by every successful Apply and reset to false by BuildDisplay; callers can
		/// read it after the dialog closes.
		/// </summary>
		public bool PropertiesChanged
		{
			get { return this.propertiesChanged; }
			protected set { this.propertiesChanged = value; }
		}

        /// <summary>
        /// Set by classpathControl_Changed and reset by BuildDisplay.
        /// </summary>
        public bool ClasspathsChanged
        {
            get { return this.classpathsChanged; }
            protected set { this.classpathsChanged = value; }
        }

        /// <summary>
        /// Reset to false by BuildDisplay.
        /// </summary>
        public bool AssetsChanged
        {
            get { return this.assetsChanged; }
            protected set { this.assetsChanged = value; }
        }

		/// <summary>
		/// Returns the project passed to SetProject, or null before that call.
		/// </summary>
		protected Project BaseProject
		{
			get { return this.project; }
		}

        private bool propertiesChanged;
        private bool classpathsChanged;
        private bool assetsChanged;
		private Project project;
        /// <summary>
        /// Number used for the next proposed group name, e.g. 3 gives "Group03"; add increments it
        /// only when a new group is created.
        /// </summary>
        private int gCount;
        /// <summary>
        /// Alarm counterpart of gCount, giving names such as "Alarm03".
        /// </summary>
        private int aCount;
        /// <summary>
        /// Next number for a generated group-channel item number such as "Item012"; BuildDisplay
        /// seeds it and addButton_Click advances it.
        /// </summary>
        private int ItemNo_Count_g;
        /// <summary>
        /// Next number for a generated alarm item number such as "Chk004".
        /// </summary>
        private int ItemNo_Count_a;
        private TreeControlModel topicControlModel;
        private TreeControlModel groupControlModel;
        private TreeControlModel conditionControlModel;
        private TreeControlModel alarmControlModel;
        private System.Drawing.Drawing2D.LinearGradientBrush groupBrush;
        private System.Drawing.Drawing2D.LinearGradientBrush alarmGroupBrush;
        private System.Drawing.Drawing2D.LinearGradientBrush conditionBrush;
        private System.Drawing.Brush BG_topicBrush;
        private System.Drawing.Brush BG_conditionBrush;
        /// <summary>
        /// Last IP text seen, compared on Leave so that leaving the box without a change does not
        /// enable Apply.
        /// </summary>
        private string old_ipAddress;
        /// <summary>
        /// Snapshot of the group headers as displayed after BuildDisplay; Apply compares against it
        /// and writes back only the headers that changed.
        /// </summary>
        private CustomColumnHeader grpCustomColHeader = null;
        private CustomColumnHeader almCustomColHeader = null;

        /// <summary>
        /// Header the user last clicked in a group or alarm tree; it is non-null only between a
        /// header click and the commit or cancel of a header edit.
        /// </summary>
        private TreeColumn clickedColumn = null;
        /// <summary>
        /// Column whose header Escape restores; it is cleared by Enter and Escape.
        /// </summary>
        private TreeColumn last_modColumn = null;

		/// <summary>
		/// Binds the dialog to a project and prepares all drawing resources before BuildDisplay
		/// fills the grids. The models must exist first because BuildDisplay adds nodes through
		/// them. Draw handlers are attached here rather than in the designer code because they use
		/// the brushes created here.
		/// </summary>
		public void SetProject(Project project)
		{
            this.project = project;
            topicControlModel = new TreeControlModel(this.topicTreeViewAdv);
            groupControlModel = new TreeControlModel(this.groupTreeViewAdv);
            conditionControlModel = new TreeControlModel(this.conditionTreeViewAdv);
            alarmControlModel = new TreeControlModel(this.alarmGrpTreeViewAdv);

            // Each gradient spans one font height of the tree, e.g. 16 pixels, going top to
            // bottom. With the default tile wrap it repeats down taller rows.
            Rectangle rect = new Rectangle(0, 0, 1, this.topicTreeViewAdv.Font.Height);
            groupBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.LightCyan, Color.LightSkyBlue, 
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            alarmGroupBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.LemonChiffon, Color.Gold,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            // The condition gradient is half as tall, e.g. 16/2 + 1 = 9 pixels for a 16-pixel
            // font, so it fits behind the operator combo text.
            Rectangle rect2 = new Rectangle(0, 0, 1, this.conditionTreeViewAdv.Font.Height/2 + 1);
            conditionBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, Color.PaleTurquoise, Color.DeepSkyBlue, 
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            conditionBrush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipX;

            BG_topicBrush = new SolidBrush(Color.LemonChiffon);
            BG_conditionBrush = new SolidBrush(Color.Lavender);
            
            this.groupTreeViewAdv.RowDraw += new EventHandler<Aga.Controls.Tree.TreeViewRowDrawEventArgs>(groupTreeViewAdv_RowDraw);
            this.alarmGrpTreeViewAdv.RowDraw += new EventHandler<Aga.Controls.Tree.TreeViewRowDrawEventArgs>(alarmGrpTreeViewAdv_RowDraw);
            this.topicTreeViewAdv.RowDraw += new EventHandler<Aga.Controls.Tree.TreeViewRowDrawEventArgs>(topicTreeViewAdv_RowDraw);
            conditionTreeViewAdv.RowDraw += new EventHandler<Aga.Controls.Tree.TreeViewRowDrawEventArgs>(conditionTreeViewAdv_RowDraw);

            // Operator cells get the condition gradient as background, and value cells are hidden
            // for bracketed operators.
            nodeCombo_condOperator.DrawText += new EventHandler<Aga.Controls.Tree.NodeControls.DrawEventArgs>(condtionNodeComboBox_DrawText);
            nodeTB_condValue.IsVisibleValueNeeded += new EventHandler<Aga.Controls.Tree.NodeControls.NodeControlValueEventArgs>(nodeTB_condValue_IsVisibleValueNeeded);

            // Must be last: it depends on the models and brushes created above.
            this.BuildDisplay();
		}

        /// <summary>
        /// Paints top-level alarm group rows with the gold gradient across the model's full row
        /// width, not just the row rectangle, so the band reaches past the last column; channel
        /// rows are left to default painting.
        /// </summary>
        private void alarmGrpTreeViewAdv_RowDraw(object sender, Aga.Controls.Tree.TreeViewRowDrawEventArgs e) {
            if (e.Node.Tag is GroupNode) {
                e.Graphics.FillRectangle(alarmGroupBrush, e.RowRect.X, e.RowRect.Y, this.alarmControlModel.RowWidth, e.RowRect.Height);
            }
        }
        /// <summary>
        /// Same as the alarm version, with the blue group gradient on group rows.
        /// </summary>
        private void groupTreeViewAdv_RowDraw(object sender, Aga.Controls.Tree.TreeViewRowDrawEventArgs e) {
            if (e.Node.Tag is GroupNode) {
                e.Graphics.FillRectangle(groupBrush, e.RowRect.X, e.RowRect.Y, this.groupControlModel.RowWidth, e.RowRect.Height);
            }
        }

        /// <summary>
        /// Shades odd-numbered rows (1, 3, 5, ...) in lavender to band the condition grid; even
        /// rows keep the window background.
        /// </summary>
        private void conditionTreeViewAdv_RowDraw(object sender, Aga.Controls.Tree.TreeViewRowDrawEventArgs e) {
            if (e.Row % 2 == 1) {
                e.Graphics.FillRectangle(BG_conditionBrush, e.RowRect.X, e.RowRect.Y, this.conditionControlModel.RowWidth, e.RowRect.Height);
            }
        }
        /// <summary>
        /// Bands odd topic rows in lemon chiffon, the same way as the condition grid.
        /// </summary>
        private void topicTreeViewAdv_RowDraw(object sender, Aga.Controls.Tree.TreeViewRowDrawEventArgs e) {
            if (e.Row % 2 == 1) {
                e.Graphics.FillRectangle(BG_topicBrush, e.RowRect.X, e.RowRect.Y, this.topicControlModel.RowWidth, e.RowRect.Height);
            }
        }

        /// <summary>
        /// Decides per row whether the value cell is shown. Rows that are not ConditionNodes, or
        /// have no operator yet, keep the default.
        /// </summary>
        private void nodeTB_condValue_IsVisibleValueNeeded(object sender, Aga.Controls.Tree.NodeControls.NodeControlValueEventArgs e) {
            ConditionNode condNode = e.Node.Tag as ConditionNode;
            if (condNode == null || condNode.Operator == null) return;

            // Bracketed operators such as "[Changed]" compare against no value, so the value cell
            // is hidden; "=", ">", "<", ">=" and "<=" show it.
            if (condNode.Operator.StartsWith("[")) {   // On -> Off, Off -> On, Changed
                e.Value = false;
            }
            else {
                e.Value = true;
            }
        }

        private void condtionNodeComboBox_DrawText(object sender, Aga.Controls.Tree.NodeControls.DrawEventArgs e) {
            e.BackgroundBrush = conditionBrush;
        }
        /// <summary>
        /// For group rows, paints the text background with the group gradient unless the row is the
        /// selected node of a focused tree. In that case a null brush leaves the default selection
        /// color visible.
        /// </summary>
        private void groupNodeTextBox_DrawText(object sender, Aga.Controls.Tree.NodeControls.DrawEventArgs e) {
            Aga.Controls.Tree.TreeViewAdv tree = e.Node.Tree;
            if (e.Node.Tag is GroupNode) {
                if (tree.SelectedNode != e.Node || !tree.Focused)
                    e.BackgroundBrush = groupBrush;
                else
                    e.BackgroundBrush = null;   // Use default selection brush
            }
        }

        /// <summary>
        /// Alarm-tree version of the group text painter, using the gold gradient.
        /// </summary>
        private void AlarmNodeTextBox_DrawText(object sender, Aga.Controls.Tree.NodeControls.DrawEventArgs e) {
            Aga.Controls.Tree.TreeViewAdv tree = e.Node.Tree;
            if (e.Node.Tag is GroupNode) {
                if (tree.SelectedNode != e.Node || !tree.Focused)
                    e.BackgroundBrush = alarmGroupBrush;
                else
                    e.BackgroundBrush = null;   // Use default selection brush
            }
        }

		/// <summary>
		/// Selects a tab by caller page number: 1 opens the Group tab and 2 the Alarm tab, each
		/// focusing its name box with the text selected. The indexes are counted back from TabCount
		/// because the Settings tab was removed in the constructor. Other values in range select
		/// nothing.
		/// </summary>
		public void SetTabPage(int page)
		{
            if (page >= 0 && page <= this.WinProTab.TabCount) {

                if (page == 1) {
                    this.WinProTab.SelectedIndex = WinProTab.TabCount-2;
                    this.ActiveControl = this.groupNameTextBox;
                    this.groupNameTextBox.SelectAll();
                }
                else if (page == 2) {
                    this.WinProTab.SelectedIndex = WinProTab.TabCount-1;
                    this.ActiveControl = this.alarmGroupTextBox;
                    this.alarmGroupTextBox.SelectAll();
                }
			}
            
		}

		/// <summary>
		/// Returns a fresh dialog; the project argument is not stored, so SetProject must still be
		/// called before use.
		/// </summary>
		public static DatabasePropertiesDialog Create(Project project)
		{
            return new DatabasePropertiesDialog();
		}

        /// <summary>
        /// Loads the project into the controls and fills all four grids. The topic and condition
        /// grids come from the global source topic list, and the group and alarm trees from the
        /// project's saved lists. Next-name and item-number counters are computed from what was
        /// loaded. Filling text boxes fires their TextChanged handlers, so the change flags and
        /// Apply are reset at the end.
        /// </summary>
        protected virtual void BuildDisplay()
		{
            DatabaseProject database = project as DatabaseProject;
            this.Text = TextHelper.GetString("Info.DatabaseProperties") + " - " + Path.GetFileNameWithoutExtension(project.ProjectPath);
            // Browse only while the project is running
            if (Globals.MainForm.RTExecState != ExecState.INIT && Globals.MainForm.RTExecState != ExecState.STOP) {
                this.addButton.Enabled = false;
                this.deleteButton.Enabled = false;
                this.almAddModifyButton.Enabled = false;
                this.almDeleteButton.Enabled = false;

                // Adds a browse-only note to the title while the runtime is active; the add and
                // delete buttons above are disabled so the trees cannot be changed.
                Text = Text + "  (" + TextHelper.GetString("Info.BrowseOnlyMode") + ")";
            }
            
            this.autoExecCheckBox.Checked = database.autoExec;
			this.nameTextBox.Text = database.Name;
            this.ipAddressTextBox.Text = database.ipAddress;
            this.old_ipAddress = ipAddressTextBox.Text;
            this.recordTimeTextBox.Text = database.recordTime;
            this.memoTextBox.Text = database.memo;

            // An empty record time defaults to "1", and empty name boxes get the first proposed
            // names; the group and alarm names are recomputed below.
            if (String.IsNullOrEmpty(this.recordTimeTextBox.Text.Trim())) {
                this.recordTimeTextBox.Text = "1";
            }
            if (String.IsNullOrEmpty(this.groupNameTextBox.Text.Trim())) {
                this.groupNameTextBox.Text = "Group01";
            }
            if (String.IsNullOrEmpty(this.alarmGroupTextBox.Text.Trim())) {
                this.alarmGroupTextBox.Text = "Alarm01";
            }

            if (Globals.MainForm.RTSrcOpType == SrcOpType.OPC) {
                this.grpUpdateRateTextBox.Text = "1";
                this.almUpdateRateTextBox.Text = "1";
            }
            else {
                this.grpUpdateRateTextBox.Text = "1";
                this.almUpdateRateTextBox.Text = "1";
            }

            // topic
            int ch_count = 1;
            // Each source topic gives one topic row, with the topic itself as nickname, and one
            // condition row named by position with operator "=" and value "0". The third topic,
            // for example, becomes "Event003".
            foreach (ProjectManager.Projects.JS.TopicInfo ti in Globals.MainForm.SrcTopicInfoList) {
                topicControlModel.AddTopicNode(ti.topic, ti.topic, ti.ioType, ti.description);
                conditionControlModel.AddConditionNode(("Event" + ch_count.ToString("D3")), ti.topic, "=", "0", ti.ioType, ti.description);
                ch_count++;
            }

            // Both item counters start at 1 and are raised below past every item already stored.
            ItemNo_Count_g = 1;       //Item Count.
            ItemNo_Count_a = 1;       //Item Count.
            // groups
            string descripton;
            GroupNode gpNode;
            ChannelNode ch;
            foreach (ProjectManager.Projects.JS.GroupView gv in database.groupLists) {
                // Rebuilds the display description in the form Apply and the double-click handler
                // parse back. A rate of 5 with description "Boiler" gives "Update Rate: 5 sec,
                // Boiler"; an empty description gives "Update Rate: 5 sec".
                descripton = gv.description;
                if (!string.IsNullOrEmpty(gv.updateRate)) {
                    if (!string.IsNullOrEmpty(descripton))
                        descripton = "Update Rate: " +gv.updateRate+ " sec, " + descripton;
                    else
                        descripton = "Update Rate: " + gv.updateRate + " sec";
                }
                gpNode = groupControlModel.AddGroupNode(gv.name, descripton);

                ch = null;
                foreach (ProjectManager.Projects.JS.ChannelData cl in gv.channelList) {
                    ch = gpNode.AddChildNode(cl.nickname, cl.topic, cl.ioType, cl.description, cl.plantNo, cl.itemNo, cl.description2, cl.description3, cl.description4);
                    // A topic row already used by a saved channel takes that channel's nickname
                    // and description, so the picker shows the saved names.
                    TopicNode tn = topicControlModel.FindTopicNode(cl.topic);
                    if (tn != null) {
                        tn.Text = cl.nickname;
                        tn.Description = cl.description;
                    }
                }
                // The counter grows by each group's channel count. Groups of 2 and 3 channels give
                // 1 + 2 + 3 = 6.
                ItemNo_Count_g += gv.channelList.Count;
                // The last channel of the group can push the counter further. If it is "Item010",
                // the counter becomes 11 so new items never repeat it.
                if (ch != null) {
                    string item = ch.ItemNo;
                    if (item.StartsWith("Item")) {
                        int num;
                        if (int.TryParse(item.Substring(4), out num)) {
                            if (num >= ItemNo_Count_g) {
                                ItemNo_Count_g = num + 1;
                            }
                        }
                    }
                }
            }
            this.groupControlModel.Tree.ExpandAll();
            // Starts from group count + 1. If the last group's name is "GroupNN" with NN at least
            // that value, the next number follows it: 2 groups with the last named "Group07"
            // propose "Group08".
            gCount = groupControlModel.GroupNodes.Count + 1;
            if (gCount > 1) {
                string desc = groupControlModel.GroupNodes[gCount - 2].Text;
                if (desc.StartsWith("Group")) {
                    int num;
                    if (int.TryParse(desc.Substring(5), out num)) {
                        if (num >= gCount) {
                            gCount = num + 1;
                        }
                    }
                }
            }
            // D2 pads to two digits, so 8 gives "Group08" while 120 gives "Group120".
            this.groupNameTextBox.Text = "Group" + gCount.ToString("D2");
            
            // alarms
            foreach (ProjectManager.Projects.JS.GroupView gv in database.alarmLists) {
                descripton = gv.description;
                if (!string.IsNullOrEmpty(gv.updateRate)) {
                    if (!string.IsNullOrEmpty(descripton))
                        descripton = "Update Rate: " +gv.updateRate+ " sec, " + descripton;
                    else
                        descripton = "Update Rate: " + gv.updateRate + " sec";
                }
                gpNode = alarmControlModel.AddAlarmGroupNode(gv.name, descripton);

                ch = null;
                foreach (ProjectManager.Projects.JS.ChannelData cl in gv.channelList) {
                    ch = gpNode.AddAlarmChildNode(cl.nickname, cl.topic, cl.ioType, cl.description, cl.plantNo, cl.itemNo, cl.description2, cl.description3, cl.description4);
                    // Names the condition row after the saved alarm member, matched by topic, as
                    // the group loop does for topic rows.
                    ConditionNode tn = conditionControlModel.FindConditionNode(cl.topic);
                    if (tn != null) {
                        tn.Text = cl.nickname;
                        tn.Description = cl.description;
                    }
                }
                ItemNo_Count_a += gv.channelList.Count;
                if (ch != null) {
                    string item = ch.ItemNo;
                    if (item.StartsWith("Chk")) {
                        int num;
                        if (int.TryParse(item.Substring(3), out num)) {
                            if (num >= ItemNo_Count_a) {
                                ItemNo_Count_a = num + 1;
                            }
                        }
                    }
                }
            }
            this.alarmControlModel.Tree.ExpandAll();
            // Same rule as gCount: 3 alarm groups with the last named "Alarm05" propose "Alarm06".
            aCount = alarmControlModel.GroupNodes.Count + 1;
            if (aCount > 1) {
                string desc = alarmControlModel.GroupNodes[aCount - 2].Text;
                if (desc.StartsWith("Alarm")) {
                    int num;
                    if (int.TryParse(desc.Substring(5), out num)) {
                        if (num >= aCount) {
                            aCount = num + 1;
                        }
                    }
                }
            }
            this.alarmGroupTextBox.Text = "Alarm" + aCount.ToString("D2");

            // Custom Column Header
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.nickname))
                this.groupCol_name.Header = database.grpCustomColumnHeader.nickname;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.topic))
                this.groupCol_topic.Header = database.grpCustomColumnHeader.topic;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.description))
                this.groupCol_description.Header = database.grpCustomColumnHeader.description;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.description2))
                this.groupCol_description2.Header = database.grpCustomColumnHeader.description2;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.description3))
                this.groupCol_description3.Header = database.grpCustomColumnHeader.description3;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.description4))
                this.groupCol_description4.Header = database.grpCustomColumnHeader.description4;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.plantNo))
                this.groupCol_plantNo.Header = database.grpCustomColumnHeader.plantNo;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.itemNo))
                this.groupCol_itemNo.Header = database.grpCustomColumnHeader.itemNo;
            if (!string.IsNullOrEmpty(database.grpCustomColumnHeader.ioType))
                this.groupCol_ioType.Header = database.grpCustomColumnHeader.ioType;

            // The snapshot is taken after the overrides, so Apply sees a difference only when the
            // user renames a header in this session.
            grpCustomColHeader = new CustomColumnHeader();
            grpCustomColHeader.nickname = this.groupCol_name.Header;
            grpCustomColHeader.topic = this.groupCol_topic.Header;
            grpCustomColHeader.description = this.groupCol_description.Header;
            grpCustomColHeader.description2 = this.groupCol_description2.Header;
            grpCustomColHeader.description3 = this.groupCol_description3.Header;
            grpCustomColHeader.description4 = this.groupCol_description4.Header;
            grpCustomColHeader.plantNo = this.groupCol_plantNo.Header;
            grpCustomColHeader.itemNo = this.groupCol_itemNo.Header;
            grpCustomColHeader.ioType = this.groupCol_ioType.Header;

            // Alarm Configuration
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.nickname))
                this.alarmCol_name.Header = database.almCustomColumnHeader.nickname;
            // For alarms, the stored description2 header belongs to the condition column, matching
            // the description2 field that holds each member's condition text.
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.description2))
                this.alarmCol_condition.Header = database.almCustomColumnHeader.description2;
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.description))
                this.alarmCol_description.Header = database.almCustomColumnHeader.description;
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.description3))
                this.alarmCol_description3.Header = database.almCustomColumnHeader.description3;
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.description4))
                this.alarmCol_description4.Header = database.almCustomColumnHeader.description4;
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.plantNo))
                this.alarmCol_plantNo.Header = database.almCustomColumnHeader.plantNo;
            if (!string.IsNullOrEmpty(database.almCustomColumnHeader.itemNo))
                this.alarmCol_itemNo.Header = database.almCustomColumnHeader.itemNo;

            almCustomColHeader = new CustomColumnHeader();
            almCustomColHeader.nickname = this.alarmCol_name.Header;
            almCustomColHeader.description = this.alarmCol_description.Header;
            almCustomColHeader.description2 = this.alarmCol_condition.Header;
            almCustomColHeader.description3 = this.alarmCol_description3.Header;
            almCustomColHeader.description4 = this.alarmCol_description4.Header;
            almCustomColHeader.plantNo = this.alarmCol_plantNo.Header;
            almCustomColHeader.itemNo = this.alarmCol_itemNo.Header;

			if (this.nameTextBox.Visible)
            {
				this.ActiveControl = this.nameTextBox;
				this.nameTextBox.Select(0,0);
			}
            // Setting the text boxes above fired TextChanged and Modified; clearing the flags and
            // Apply here makes a freshly opened dialog start unchanged.
            propertiesChanged = false;
            classpathsChanged = false;
            assetsChanged = false;
            btnApply.Enabled = false;
		}

        /// <summary>
        /// Marks a class path change and enables Apply through Modified.
        /// </summary>
        private void classpathControl_Changed(object sender, EventArgs e)
        {
            classpathsChanged = true;
            this.Modified();
        }

        /// <summary>
        /// Enables Apply only while the runtime state is INIT or STOP; in any other state edits
        /// leave Apply disabled.
        /// </summary>
        protected void Modified()
        {
            if (Globals.MainForm.RTExecState != ExecState.INIT && Globals.MainForm.RTExecState != ExecState.STOP)
                return;    // Disable this function

            this.btnApply.Enabled = true;
        }

        /// <summary>
        /// Accepts an empty box and "..." as no address. Otherwise it validates through a temporary
        /// IPTextBox and shows a warning naming the quoted text when the address is invalid,
        /// returning false.
        /// </summary>
        public bool CheckIP(string ip)
        {
			IPTextBox.IPTextBox text = new IPTextBox.IPTextBox();
            text.Text = ip;
            if (ip == "" || ip == "...") return true;
			if (!text.IsValid())
			{
				string caption	= TextHelper.GetString("FlashDevelop.Title.WarningDialog");
				string message	= TextHelper.GetString("Info.InvalidIP");
                MessageBox.Show(string.Format(message, "\"" + ip + "\""), caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
			}
            return true;
        }

		/// <summary>
		/// Writes the dialog back into the project and returns false only when the IP check fails,
		/// which keeps the dialog open. While the runtime is active it saves nothing and returns
		/// true, so OK still closes. The group and alarm lists are rebuilt from scratch, and groups
		/// with no channels are dropped.
		/// </summary>
		protected virtual bool Apply()
		{
            if (Globals.MainForm.RTExecState != ExecState.INIT && Globals.MainForm.RTExecState != ExecState.STOP)
                return true;    // Disable this function

            // Check IP
            if (!CheckIP(ipAddressTextBox.Text)) return false;

            DatabaseProject database = project as DatabaseProject;
            database.DatabaseName = this.nameTextBox.Text.Trim();
            database.ipAddress = this.ipAddressTextBox.Text.Trim();
            this.old_ipAddress = this.ipAddressTextBox.Text.Trim();
            database.memo = this.memoTextBox.Text;
            database.recordTime = this.recordTimeTextBox.Text.Trim();
            database.autoExec = this.autoExecCheckBox.Checked;

            // Group info.
            database.groupLists.Clear();
            foreach (Aga.Controls.Tree.Node rN in this.groupControlModel.GroupNodes) {
                GroupNode gNode = rN as GroupNode;
                if (gNode.Nodes.Count > 0) {
                    GroupView gView = new GroupView();
                    gView.name = gNode.Text;
                    string desc = gNode.Description;
                    // Splits the description built by BuildDisplay or Add. In "Update Rate: 5 sec,
                    // Boiler", " sec" starts at index 14, so the rate is Substring(13, 1) = "5"
                    // and the description starts at 14 + 6 = 20, giving "Boiler". "Update Rate: 5
                    // sec" is only 18 long, so no description is set.
                    if (desc.StartsWith("Update Rate: ")) {
                        int t = desc.IndexOf(" sec");
                        gView.updateRate = desc.Substring(13, t-13);
                        if (desc.Length > t + 6) {
                            gView.description = desc.Substring(t + 6);
                        }
                    }
                    else {
                        gView.description = desc;
                    }
                    
                    // Every child of a group row is copied field by field into a new ChannelData
                    // in tree order.
                    foreach (Aga.Controls.Tree.Node childNode in gNode.Nodes) {
                        ChannelNode cNode = childNode as ChannelNode;
                        ChannelData cData = new ChannelData();
                        cData.nickname = cNode.Text;
                        cData.topic = cNode.Topic;
                        cData.ioType = cNode.IOType;
                        cData.description = cNode.Description;
                        cData.plantNo = cNode.PlantNo;
                        cData.itemNo = cNode.ItemNo;
                        cData.description2 = cNode.Description2;
                        cData.description3 = cNode.Description3;
                        cData.description4 = cNode.Description4;
                        gView.channelList.Add(cData);
                    }
                    database.groupLists.Add(gView);
                }
            }

            //// alarms
            database.alarmLists.Clear();
            foreach (Aga.Controls.Tree.Node rN in this.alarmControlModel.GroupNodes) {
                GroupNode gNode = rN as GroupNode;
                if (gNode.Nodes.Count > 0) {
                    GroupView gView = new GroupView();
                    gView.name = gNode.Text;
                    string desc = gNode.Description;
                    // Alarm group descriptions use the same "Update Rate: N sec, ..." layout as
                    // groups and are split the same way.
                    if (desc.StartsWith("Update Rate: ")) {
                        int t = desc.IndexOf(" sec");
                        gView.updateRate = desc.Substring(13, t-13);
                        if (desc.Length > t + 6) {
                            gView.description = desc.Substring(t + 6);
                        }
                    }
                    else {
                        gView.description = desc;
                    }
                    foreach (Aga.Controls.Tree.Node childNode in gNode.Nodes) {
                        ChannelNode cNode = childNode as ChannelNode;
                        ChannelData cData = new ChannelData();
                        cData.nickname = cNode.Text;
                        cData.topic = cNode.Topic;
                        cData.ioType = cNode.IOType;
                        cData.description = cNode.Description;
                        cData.plantNo = cNode.PlantNo;
                        cData.itemNo = cNode.ItemNo;
                        cData.description2 = cNode.Description2;
                        cData.description3 = cNode.Description3;
                        cData.description4 = cNode.Description4;
                        gView.channelList.Add(cData);
                    }
                    database.alarmLists.Add(gView);
                }
            }

            /// Custom Colume Header
            if (grpCustomColHeader.nickname != groupCol_name.Header) {
                grpCustomColHeader.nickname = groupCol_name.Header;
                database.grpCustomColumnHeader.nickname = grpCustomColHeader.nickname;
            }
            if (grpCustomColHeader.topic != groupCol_topic.Header) {
                grpCustomColHeader.topic = groupCol_topic.Header;
                database.grpCustomColumnHeader.topic = grpCustomColHeader.topic;
            }
            if (grpCustomColHeader.description != groupCol_description.Header) {
                grpCustomColHeader.description = groupCol_description.Header;
                database.grpCustomColumnHeader.description = grpCustomColHeader.description;
            }
            if (grpCustomColHeader.description2 != groupCol_description2.Header) {
                grpCustomColHeader.description2 = groupCol_description2.Header;
                database.grpCustomColumnHeader.description2 = grpCustomColHeader.description2;
            }
            if (grpCustomColHeader.description3 != groupCol_description3.Header) {
                grpCustomColHeader.description3 = groupCol_description3.Header;
                database.grpCustomColumnHeader.description3 = grpCustomColHeader.description3;
            }
            if (grpCustomColHeader.description4 != groupCol_description4.Header) {
                grpCustomColHeader.description4 = groupCol_description4.Header;
                database.grpCustomColumnHeader.description4 = grpCustomColHeader.description4;
            }
            if (grpCustomColHeader.plantNo != groupCol_plantNo.Header) {
                grpCustomColHeader.plantNo = groupCol_plantNo.Header;
                database.grpCustomColumnHeader.plantNo = grpCustomColHeader.plantNo;
            }
            if (grpCustomColHeader.itemNo != groupCol_itemNo.Header) {
                grpCustomColHeader.itemNo = groupCol_itemNo.Header;
                database.grpCustomColumnHeader.itemNo = grpCustomColHeader.itemNo;
            }
            if (grpCustomColHeader.ioType != groupCol_ioType.Header) {
                grpCustomColHeader.ioType = groupCol_ioType.Header;
                database.grpCustomColumnHeader.ioType = grpCustomColHeader.ioType;
            }
            /// CustomColumnHeader for the alarm configuration
            if (almCustomColHeader.nickname != alarmCol_name.Header) {
                almCustomColHeader.nickname = alarmCol_name.Header;
                database.almCustomColumnHeader.nickname = almCustomColHeader.nickname;
            }
            // The alarm condition column's header travels in the description2 slot, matching
            // BuildDisplay.
            if (almCustomColHeader.description2 != alarmCol_condition.Header) {
                almCustomColHeader.description2 = alarmCol_condition.Header;
                database.almCustomColumnHeader.description2 = almCustomColHeader.description2;
            }
            if (almCustomColHeader.description != alarmCol_description.Header) {
                almCustomColHeader.description = alarmCol_description.Header;
                database.almCustomColumnHeader.description = almCustomColHeader.description;
            }
            if (almCustomColHeader.description3 != alarmCol_description3.Header) {
                almCustomColHeader.description3 = alarmCol_description3.Header;
                database.almCustomColumnHeader.description3 = almCustomColHeader.description3;
            }
            if (almCustomColHeader.description4 != alarmCol_description4.Header) {
                almCustomColHeader.description4 = alarmCol_description4.Header;
                database.almCustomColumnHeader.description4 = almCustomColHeader.description4;
            }
            if (almCustomColHeader.plantNo != alarmCol_plantNo.Header) {
                almCustomColHeader.plantNo = alarmCol_plantNo.Header;
                database.almCustomColumnHeader.plantNo = almCustomColHeader.plantNo;
            }
            if (almCustomColHeader.itemNo != alarmCol_itemNo.Header) {
                almCustomColHeader.itemNo = alarmCol_itemNo.Header;
                database.almCustomColumnHeader.itemNo = almCustomColHeader.itemNo;
            }

            // A successful save disables Apply until the next edit and reports the change through
            // PropertiesChanged.
            this.btnApply.Enabled = false;
			this.propertiesChanged = true;
            return true;
		}

        /// <summary>
        /// Writes an indented XML file, with tabs and ASCII encoding, whose DataLogger root holds
        /// the broker settings of the current project and the global active topic list. An empty
        /// path writes nothing.
        /// </summary>
        public static void Output_MQActiveTopic_ListFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return;

            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(filePath, Encoding.ASCII);
            if (writer == null) return;
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 1;
            writer.IndentChar = '\t';

            // A write error is shown in an error box; the file may be left partial. The writer is
            // still closed in finally.
            try {
                writer.WriteStartElement("DataLogger");
                writeMQSettings(writer);
                writeActiveTopicsListing(writer, Globals.MainForm.SrcTopicInfoList);
                writer.WriteEndElement();
                writer.Flush();
            }
            catch (Exception ex) {
                PluginCore.Managers.ErrorManager.ShowError(ex);
            }
            finally {
                writer.Close();
            }
        }

        /// <summary>
        /// Write Major Broker's MQ Setting to xml.
        /// </summary>
        public static void writeMQSettings(System.Xml.XmlTextWriter writer)
        {
            // Needs the current project to be a DatabaseProject; otherwise nothing is written, not
            // even the MQ_Settings element.
            DatabaseProject proj = Globals.CurrentProject as DatabaseProject;
            if (proj == null) return;

            // Writes one property element per broker, up to brokerCount. Brokers 1 to 4 get their
            // IP and port; a count above 4 yields bare property elements for the extra slots.
            int count = proj.brokerCount;
            writer.WriteStartElement("MQ_Settings");
            writer.WriteAttributeString("count", count.ToString());
            for (int i = 1; i <= count; ++i) {
                writer.WriteStartElement("property");
                switch (i) {
                    case 1:
                        writer.WriteAttributeString("brokerIP", proj.broker1.ip);
                        writer.WriteAttributeString("port", proj.broker1.port);
                        break;
                    case 2:
                        writer.WriteAttributeString("brokerIP", proj.broker2.ip);
                        writer.WriteAttributeString("port", proj.broker2.port);
                        break;
                    case 3:
                        writer.WriteAttributeString("brokerIP", proj.broker3.ip);
                        writer.WriteAttributeString("port", proj.broker3.port);
                        break;
                    case 4:
                        writer.WriteAttributeString("brokerIP", proj.broker4.ip);
                        writer.WriteAttributeString("port", proj.broker4.port);
                        break;
                }
                writer.WriteEndElement();
            }
            // With no brokers, a newline and tab are written as content, so the element gets an
            // explicit end tag on its own line instead of closing itself.
            if (count == 0) writer.WriteString("\n\t");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Write Active Topics to XML
        /// </summary>
        public static void writeActiveTopicsListing(System.Xml.XmlTextWriter writer, List<TopicInfo> topicsList)
        {
            // Writes one property element per topic with its topic, type and description, in list
            // order; an empty list gets the same newline-tab content as the broker element.
            int count = topicsList.Count;
            writer.WriteStartElement("ActiveTopics");
            writer.WriteAttributeString("count", count.ToString());
            foreach (TopicInfo ti in topicsList) {
                writer.WriteStartElement("property");
                writer.WriteAttributeString("topic", ti.topic);
                writer.WriteAttributeString("type", ti.ioType);
                writer.WriteAttributeString("description", ti.description);
                writer.WriteEndElement();
            }
            if (count == 0) writer.WriteString("\n\t");
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gen Pub_Set and Sub_Set topic files
        /// </summary>
        public void Gen_Database_PubSub_Topics()
        {
            DatabaseProject database = project as DatabaseProject;
            string pub = Path.Combine(database.Directory, "Pub_Set");
            string sub = Path.Combine(database.Directory, "Sub_Set");
            using StreamWriter wtPub = new StreamWriter(pub, false);
            using StreamWriter wtSub = new StreamWriter(sub, false);
            if (wtPub == null || wtSub == null) return;

            wtPub.WriteLine(Path.GetFileNameWithoutExtension(database.ProjectPath) + "/alive");
            wtPub.Close();

            // Only the group tree feeds Sub_Set; alarm members are not listed.
            foreach (Aga.Controls.Tree.Node rN in this.groupControlModel.GroupNodes) {
                foreach (Aga.Controls.Tree.Node rC in rN.Nodes) {
                    ChannelNode node = rC as ChannelNode;
                    if (!string.IsNullOrEmpty(node.Topic)) {
                        // Dots become slashes, so a topic "plant.line1.temp" is written as
                        // "plant/line1/temp".
                        wtSub.WriteLine(node.Topic.Replace('.', '/'));
                    }
                }
            }
            wtSub.Close();
        }
		#region UI Events
		
		/// <summary>
		/// Saves pending changes first and stays open if Apply fails; with Apply disabled it simply
		/// closes.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (this.btnApply.Enabled)
            {
                if (!Apply())
                {
                    return;
                }
			}
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// The return value is ignored; a failed IP check has already shown its warning.
		/// </summary>
		private void btnApply_Click(object sender, System.EventArgs e)
		{
			Apply();
		}

		private void nameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			this.Modified();
		}

		#endregion

		private void ipAddressTextBox_TextChanged(object sender, EventArgs e)
		{
            this.Modified();
		}

		/// <summary>
		/// Compares against the last seen value so that only real edits enable Apply, then takes
		/// the new text as the baseline.
		/// </summary>
		private void ipAddressTextBox_Leave(object sender, EventArgs e)
		{
            if (this.old_ipAddress != this.ipAddressTextBox.Text) {
                this.Modified();
                this.old_ipAddress = this.ipAddressTextBox.Text;
            }
		}

		private void GroupTextBox_TextChanged(object sender, EventArgs e)
		{
			this.Modified();
		}

		/// <summary>
		/// Creates a group, or replaces the channels of an existing group with the same name, from
		/// the checked topic rows. Nothing happens if no row is checked. The proposed name advances
		/// only when a new group is created, so modifying "Group02" leaves the next proposal
		/// unchanged.
		/// </summary>
		private void addButton_Click(object sender, EventArgs e)
		{
            bool anySelected = false;
            foreach (Aga.Controls.Tree.Node rowNode in this.topicControlModel.GroupNodes) {
                if (rowNode.IsChecked) {
                    anySelected = true;
                    break;
                }
            }
            if (anySelected == false) {
                return;
            }

            this.reportErrorLabel.Visible = false;

            // An empty rate defaults to "1" and is folded into the description in the "Update
            // Rate: N sec, ..." form that Apply splits back.
            string updateRate = string.IsNullOrEmpty(grpUpdateRateTextBox.Text) ? "1" : grpUpdateRateTextBox.Text;
            string grpDesc = this.grpDescriptionTextBox.Text;
            if (!string.IsNullOrEmpty(grpDesc)) {
                grpDesc = "Update Rate: " + updateRate+ " sec, " + grpDesc;
            }
            else {
                grpDesc = "Update Rate: " + updateRate + " sec";
            }

            // An existing group keeps its row but loses all its channels before the checked rows
            // are added again; this is the modify path.
            GroupNode gpNode = this.groupControlModel.FindGroupNode(this.groupNameTextBox.Text);
            if (gpNode != null) {
                gpNode.Description = grpDesc;
                gpNode.Nodes.Clear();
            }
            else {
                gpNode = this.groupControlModel.AddGroupNode(this.groupNameTextBox.Text, grpDesc);        
                gCount++;
            }
            TopicNode topicNode;
            ChannelNode chNode;
            foreach (Aga.Controls.Tree.Node rowNode in this.topicControlModel.GroupNodes) {
                if (rowNode.IsChecked) {
                    topicNode = rowNode as TopicNode;
                    chNode = gpNode.AddChildNode(topicNode.Text, topicNode.Topic, topicNode.IOType, topicNode.Description);
                    if (!string.IsNullOrEmpty(topicNode.Description2))
                        chNode.Description2 = topicNode.Description2;
                    if (!string.IsNullOrEmpty(topicNode.Description3))
                        chNode.Description3 = topicNode.Description3;
                    if (!string.IsNullOrEmpty(topicNode.Description4))
                        chNode.Description4 = topicNode.Description4;
                    if (!string.IsNullOrEmpty(topicNode.PlantNo))
                        chNode.PlantNo = topicNode.PlantNo;
                    // A row loaded by a group double-click keeps that channel's item number.
                    // Otherwise a new one is issued from the counter: with the counter at 7,
                    // "Item007", and the counter then becomes 8.
                    if (!string.IsNullOrEmpty(topicNode.ItemNo))
                        chNode.ItemNo = topicNode.ItemNo;
                    else {
                        chNode.ItemNo = ("Item" + ItemNo_Count_g.ToString("D3"));
                        ItemNo_Count_g++;
                    }
                    // Clears the row's item number so a later add to another group issues a new
                    // one instead of repeating this channel's.
                    topicNode.ItemNo = string.Empty;
                }
            }
            TreeNodeAdv gpTreeNode = this.groupControlModel.Tree.FindNodeByTag(gpNode);
            gpTreeNode.Expand();
            // At least one row was checked, so the group has a last child; the tree scrolls to it
            // and then selects the group row.
            TreeNodeAdv lastNode = this.groupControlModel.Tree.FindNodeByTag(gpNode.Nodes[gpNode.Nodes.Count - 1]);
            this.groupControlModel.Tree.EnsureVisible(lastNode);
            this.groupControlModel.Tree.SelectedNode = gpTreeNode;

            // Proposes the next name, clears every check and gives focus to the result tree, ready
            // for the next group.
            this.groupNameTextBox.Text = "Group" + gCount.ToString("D2");
            foreach (Aga.Controls.Tree.Node rowNode in this.topicControlModel.GroupNodes) {
                rowNode.IsChecked = false;
            }
            this.topicControlModel.Tree.SelectedNode = null;
            this.ActiveControl = groupTreeViewAdv;

            this.Modified();
		}

		/// <summary>
		/// Removes every selected row from the group tree. The selection is copied first because
		/// removing nodes changes SelectedNodes while it is being walked. A selected group goes
		/// with all its channels. Removing a group's last channel also removes the now empty group.
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
            
            if (this.groupTreeViewAdv.SelectedNodes.Count > 0) {
                List<TreeNodeAdv> tobeRemoved = new List<TreeNodeAdv>();
                tobeRemoved.AddRange(this.groupTreeViewAdv.SelectedNodes);
                GroupNode pNode;
                ChannelNode chNode;
                Aga.Controls.Tree.Node parentNode;
                foreach (TreeNodeAdv node in tobeRemoved) {
                    if (node.Tag is GroupNode) {
                        pNode = node.Tag as GroupNode;
                        pNode.Nodes.Clear();
                        pNode.Parent.Nodes.Remove(pNode);
                    }
                    else {
                        chNode = node.Tag as ChannelNode;
                        // Skips rows that are not channels or have no parent, for example a
                        // channel whose group was removed earlier in this loop.
                        if (chNode != null && chNode.Parent != null) {
                            parentNode = chNode.Parent;
                            parentNode.Nodes.Remove(chNode);
                            if (parentNode.Nodes.Count == 0)
                                parentNode.Parent.Nodes.Remove(parentNode);
                        }
                    }
                }
            }
            this.Modified();
		}

        /// <summary>
        /// Loads a group back into the editor. Level 1 rows are top-level groups, so a double-click
        /// on a channel does nothing. The group name always fills the name box. A left double-click
        /// on a row, with no header click pending, also fills the rate and description and checks
        /// the topic rows of the group's channels. Any other double-click clears the selection.
        /// </summary>
        private void groupTreeViewAdv_DoubleClick(object sender, EventArgs e) {
            Point pt = (e as MouseEventArgs).Location;
            TreeNodeAdv node = this.groupTreeViewAdv.GetNodeAt(pt);
            MouseButtons mButton = (e as MouseEventArgs).Button;
            if (this.groupTreeViewAdv.SelectedNode != null && this.groupTreeViewAdv.SelectedNode.Level == 1) {
                TreeNodeAdv gNode = this.groupTreeViewAdv.SelectedNode;
                this.groupNameTextBox.Text = gNode.ToString();
                if (node != null && mButton == System.Windows.Forms.MouseButtons.Left && clickedColumn == null) {

                    // Splits "Update Rate: N sec[, text]" back into the two boxes. A description
                    // without the prefix goes whole into the description box and leaves the rate
                    // box unchanged.
                    string desc = (gNode.Tag as GroupNode).Description;
                    if (desc.StartsWith("Update Rate: ")) {
                        int t = desc.IndexOf(" sec");
                        if (t > 0) {
                            this.grpUpdateRateTextBox.Text = desc.Substring(13, t-13);
                            if (desc.Length > t + 6) {
                                this.grpDescriptionTextBox.Text = desc.Substring(t + 6);
                            }
                            else {
                                this.grpDescriptionTextBox.Text = string.Empty;
                            }
                        }
                    }
                    else {
                        this.grpDescriptionTextBox.Text = desc;
                    }
                    // Clears all checks and item numbers first, so only this group's topics end up
                    // checked and carry item numbers.
                    foreach (Aga.Controls.Tree.Node rN in this.topicControlModel.GroupNodes) {
                        rN.IsChecked = false;
                        (rN as TopicNode).ItemNo = string.Empty;
                    }
                    this.topicControlModel.Tree.SelectedNode = null;
                    
                    TreeNodeAdv lastTreeNode = null;
                    // Each channel whose topic still exists in the topic grid copies its fields
                    // onto that row, so Add/Modify writes them back unchanged. Channels whose
                    // topic is gone are skipped. The view scrolls to the first matched row.
                    foreach (TreeNodeAdv cNode in gNode.Children) {
                        ChannelNode cObj = cNode.Tag as ChannelNode;
                        string tp = cObj.Topic;
                        TopicNode tpNode = this.topicControlModel.FindTopicNode(tp);
                        if (tpNode != null) {
                            tpNode.IsChecked = true;
                            tpNode.Text = cObj.Text;
                            tpNode.Description = cObj.Description;
                            tpNode.Description2 = cObj.Description2;
                            tpNode.Description3 = cObj.Description3;
                            tpNode.Description4 = cObj.Description4;
                            tpNode.PlantNo = cObj.PlantNo;
                            tpNode.ItemNo = cObj.ItemNo;
                            TreeNodeAdv tn = this.topicTreeViewAdv.FindNodeByTag(tpNode);
                            if (tn != null) {
                                tn.IsSelected = true;
                                if (lastTreeNode == null) {
                                    lastTreeNode = tn;
                                }
                            }
                        }
                    }
                    if (lastTreeNode != null) {
                        this.topicTreeViewAdv.EnsureVisible(lastTreeNode);
                    }
                    this.ActiveControl = groupNameTextBox;
                    this.groupNameTextBox.Select();
                }
                else {
                    this.groupTreeViewAdv.SelectedNode = null;
                }
            }
        }

        /// <summary>
        /// Toggles the expansion of the double-clicked row; both result trees use this handler.
        /// </summary>
        private void groupTreeViewAdv_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e) {
            e.Node.IsExpanded = !e.Node.IsExpanded;
        }

        #region Alarm configuration

        /// <summary>
        /// Alarm version of addButton_Click. Each checked condition row becomes a member whose
        /// description2 holds its condition text, and item numbers use the "Chk" prefix.
        /// </summary>
        private void almAddModifyButton_Click(object sender, EventArgs e) {
            bool anySelected = false;
            foreach (Aga.Controls.Tree.Node rowNode in this.conditionControlModel.GroupNodes) {
                if (rowNode.IsChecked) {
                    anySelected = true;
                    break;
                }
            }
            if (anySelected == false) {
                return;
            }

            this.reportErrorLabel.Visible = false;

            // An empty rate defaults to "1", as in the group add.
            string updateRate = string.IsNullOrEmpty(almUpdateRateTextBox.Text) ? "1" : almUpdateRateTextBox.Text;
            string almDesc = this.almDescriptionTextBox.Text;
            if (!string.IsNullOrEmpty(almDesc)) {
                almDesc = "Update Rate: " + updateRate + " sec, " + almDesc;
            }
            else {
                almDesc = "Update Rate: " + updateRate + " sec";
            }

            GroupNode gpNode = this.alarmControlModel.FindGroupNode(this.alarmGroupTextBox.Text);
            if (gpNode != null) {
                gpNode.Description = almDesc;
                gpNode.Nodes.Clear();
            }
            else {
                gpNode = this.alarmControlModel.AddAlarmGroupNode(this.alarmGroupTextBox.Text, almDesc);
                aCount++;
            }
            ConditionNode condNode;
            string strChk;
            foreach (Aga.Controls.Tree.Node rowNode in this.conditionControlModel.GroupNodes) {
                if (rowNode.IsChecked) {
                    condNode = rowNode as ConditionNode;
                    // A bracketed operator is stored alone, e.g. "[Changed]". A comparison is
                    // stored with its value after one space, e.g. "> 50", which
                    // alarmGrpTreeViewAdv_DoubleClick splits again at that space.
                    if (condNode.Operator.StartsWith("["))
                        strChk = condNode.Operator;
                    else
                        strChk = condNode.Operator + " " + condNode.Value.ToString();

                    // A row without an item number is given one before the member is created, e.g.
                    // "Chk004" with the counter at 4. The row's number is cleared after use.
                    if (string.IsNullOrEmpty(condNode.ItemNo)) {
                        condNode.ItemNo = ("Chk" + ItemNo_Count_a.ToString("D3"));
                        ItemNo_Count_a++;
                    }
                    gpNode.AddAlarmChildNode(condNode.Text, condNode.Topic, condNode.IOType, condNode.Description, 
                        condNode.PlantNo, condNode.ItemNo, strChk, condNode.Description3, condNode.Description4);

                    condNode.ItemNo = string.Empty;
                }
            }
            TreeNodeAdv gpTreeNode = this.alarmControlModel.Tree.FindNodeByTag(gpNode);
            gpTreeNode.Expand();
            TreeNodeAdv lastNode = this.alarmControlModel.Tree.FindNodeByTag(gpNode.Nodes[gpNode.Nodes.Count - 1]);
            // The second assignment wins, so the group row ends up selected.
            this.alarmControlModel.Tree.SelectedNode = lastNode;
            this.alarmControlModel.Tree.SelectedNode = gpTreeNode;

            // Proposes the next alarm name and resets the condition grid for the next entry.
            this.alarmGroupTextBox.Text = "Alarm" + aCount.ToString("D2");
            foreach (Aga.Controls.Tree.Node rowNode in this.conditionControlModel.GroupNodes) {
                rowNode.IsChecked = false;
            }
            this.conditionControlModel.Tree.SelectedNode = null;
            this.ActiveControl = alarmGrpTreeViewAdv;

            this.Modified();
        }

        /// <summary>
        /// Alarm version of deleteButton_Click: it works on a copy of the selection and removes
        /// emptied groups.
        /// </summary>
        private void almDeleteButton_Click(object sender, EventArgs e) {

            if (this.alarmGrpTreeViewAdv.SelectedNodes.Count > 0) {
                List<TreeNodeAdv> tobeRemoved = new List<TreeNodeAdv>();
                tobeRemoved.AddRange(this.alarmGrpTreeViewAdv.SelectedNodes);
                GroupNode pNode;
                ChannelNode chNode;
                Aga.Controls.Tree.Node parentNode;
                foreach (TreeNodeAdv node in tobeRemoved) {
                    if (node.Tag is GroupNode) {
                        pNode = node.Tag as GroupNode;
                        pNode.Nodes.Clear();
                        pNode.Parent.Nodes.Remove(pNode);
                    }
                    else {
                        chNode = node.Tag as ChannelNode;
                        if (chNode != null && chNode.Parent != null) {
                            parentNode = chNode.Parent;
                            parentNode.Nodes.Remove(chNode);
                            if (parentNode.Nodes.Count == 0)
                                parentNode.Parent.Nodes.Remove(parentNode);
                        }
                    }
                }
            }
            this.Modified();
        }

        /// <summary>
        /// Loads an alarm group back into the alarm editor, following the same rules as the group
        /// double-click. It also restores each condition row's operator and value from the member's
        /// stored condition text.
        /// </summary>
        private void alarmGrpTreeViewAdv_DoubleClick(object sender, EventArgs e) {
            TreeViewAdv tView = sender as TreeViewAdv;
            Point pt = (e as MouseEventArgs).Location;
            TreeNodeAdv node = tView.GetNodeAt(pt);
            MouseButtons mButton = (e as MouseEventArgs).Button;
            if (tView.SelectedNode != null && tView.SelectedNode.Level == 1) {
                TreeNodeAdv gNode = tView.SelectedNode;
                this.alarmGroupTextBox.Text = gNode.ToString();
                if (node != null && mButton == System.Windows.Forms.MouseButtons.Left && clickedColumn == null) {

                    string desc = (gNode.Tag as GroupNode).Description;
                    if (desc.StartsWith("Update Rate: ")) {
                        int t = desc.IndexOf(" sec");
                        if (t > 0) {
                            this.almUpdateRateTextBox.Text = desc.Substring(13, t-13);
                            if (desc.Length > t + 6) {
                                this.almDescriptionTextBox.Text = desc.Substring(t + 6);
                            }
                            else {
                                this.almDescriptionTextBox.Text = string.Empty;
                            }
                        }
                    }
                    else {
                        this.almDescriptionTextBox.Text = desc;
                    }
                    foreach (Aga.Controls.Tree.Node rN in this.conditionControlModel.GroupNodes) {
                        rN.IsChecked = false;
                        (rN as ConditionNode).ItemNo = string.Empty;
                    }
                    this.conditionControlModel.Tree.SelectedNode = null;

                    TreeNodeAdv lastTreeNode = null;
                    foreach (TreeNodeAdv cNode in gNode.Children) {
                        ChannelNode cObj = cNode.Tag as ChannelNode;
                        string tp = cObj.Topic;
                        ConditionNode condNode = this.conditionControlModel.FindConditionNode(tp);
                        if (condNode != null) {
                            condNode.IsChecked = true;
                            condNode.Text = cObj.Text;
                            condNode.Description = cObj.Description;
                            // "[Off -> On]" is restored as the operator alone. "> 50" splits at
                            // its first space into operator ">" and value "50". Text with no space
                            // leaves the row's operator and value as they were.
                            if (cObj.Description2.StartsWith("[")) {
                                condNode.Operator = cObj.Description2;
                            }
                            else {
                                int i = cObj.Description2.IndexOf(' ');
                                if (i >= 0) {
                                    condNode.Operator = cObj.Description2.Substring(0, i);
                                    condNode.Value = cObj.Description2.Substring(i + 1);
                                }
                            }
                            condNode.Description3 = cObj.Description3;
                            condNode.Description4 = cObj.Description4;
                            condNode.PlantNo = cObj.PlantNo;
                            condNode.ItemNo = cObj.ItemNo;
                            TreeNodeAdv tn = this.conditionControlModel.Tree.FindNodeByTag(condNode);
                            if (tn != null) {
                                tn.IsSelected = true;
                                if (lastTreeNode == null) {
                                    lastTreeNode = tn;
                                }
                            }
                        }
                    }
                    if (lastTreeNode != null) {
                        this.conditionControlModel.Tree.EnsureVisible(lastTreeNode);
                    }
                    this.ActiveControl = alarmGroupTextBox;
                    this.alarmGroupTextBox.Select();
                }
                else {
                    tView.SelectedNode = null;
                }
            }
        }
        #endregion

        private void autoExecCheckBox_CheckedChanged(object sender, EventArgs e) {
            this.Modified();
        }

        private void recordTimeTextBox_TextChanged(object sender, EventArgs e) {
            this.Modified();
        }

        /// <summary>
        /// Toggles the check of the selected row when the double-click lands on a row; the topic
        /// and condition grids share this handler.
        /// </summary>
        private void topicTreeViewAdv_MouseDoubleClick(object sender, MouseEventArgs e) {
            TreeViewAdv tView = sender as TreeViewAdv;
            if (tView == null) return;
            TreeNodeAdv node = tView.GetNodeAt(e.Location);
            if (node != null) {
                if (tView.SelectedNode != null) {
                    Aga.Controls.Tree.Node rowNode = tView.SelectedNode.Tag as Aga.Controls.Tree.Node;
                    rowNode.IsChecked = !rowNode.IsChecked;
                }
            }
        }

        /// <summary>
        /// Remembers the header that was clicked, so a following double-click opens the header
        /// editor instead of loading a group.
        /// </summary>
        private void groupTreeViewAdv_ColumnClicked(object sender, TreeColumnEventArgs e) {
            clickedColumn = e.Column;
            last_modColumn = clickedColumn;
        }

        /// <summary>
        /// A click that reaches this handler forgets the pending header, so a later double-click is
        /// treated as a row double-click.
        /// </summary>
        private void groupTreeViewAdv_MouseClick(object sender, MouseEventArgs e) {
            clickedColumn = null;
        }

        /// <summary>
        /// Opens the inline editor over a clicked header. Its x position is the sum of the widths
        /// of the columns to its left, plus 1, minus the horizontal scroll: with widths 250 and 220
        /// before the third column and no scroll, x = 471. The left margin of the node control
        /// found under that point is added, 3 if none is found. The editor width is the column
        /// width minus that margin plus 1.
        /// </summary>
        private void groupTreeViewAdv_MouseDoubleClick(object sender, MouseEventArgs e) {
            TreeViewAdv tView = sender as TreeViewAdv;
            if (clickedColumn != null) {
                
                int col_margin = 3;     // left margin of row_node
                int x = 0, col_index = 0;
                int y = 1;

                for (col_index = 0; col_index < tView.Columns.Count; col_index++) {
                    if (tView.Columns[col_index] == clickedColumn) {
                        break;
                    }
                    x = x + tView.Columns[col_index].Width;
                }
                x = x + 1 - tView.OffsetX;

                // Find margin, if have
                NodeControlInfo nci = tView.GetNodeControlInfoAt(new Point(x, 20));
                if (nci.Control != null) {
                    col_margin = nci.Control.LeftMargin;
                }
                x = x + col_margin;
                int editBoxWidth = clickedColumn.Width - col_margin + 1;

                modHeaderTextBox.Location = new Point(x, y);
                modHeaderTextBox.Text = clickedColumn.Header;
                modHeaderTextBox.Size = new Size(editBoxWidth, modHeaderTextBox.Size.Height);
                // Adding the box to a panel moves it out of its previous parent, so one editor
                // serves both the group and the alarm tree.
                if (tView == groupTreeViewAdv)
                    this.splitContainer1.Panel2.Controls.Add(modHeaderTextBox);
                else
                    this.splitContainer2.Panel2.Controls.Add(modHeaderTextBox);
                modHeaderTextBox.Visible = true;
                modHeaderTextBox.BringToFront();
                modHeaderTextBox.TextAlign = HorizontalAlignment.Left;

                this.ActiveControl = modHeaderTextBox;
                modHeaderTextBox.SelectAll();
            }
        }

        /// <summary>
        /// Enter hides the editor and commits its text to the clicked header. Escape hides it and
        /// writes last_modHeader back to last_modColumn; last_modHeader is recorded by LostFocus or
        /// Scroll just before they commit. Both keys end the edit by clearing the column
        /// references.
        /// </summary>
        private void modHeaderTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == '\r') {      // Enter key
                modHeaderTextBox.Visible = false;
                if (clickedColumn != null) {
                    clickedColumn.Header = modHeaderTextBox.Text;
                    this.Modified();
                }
                clickedColumn = null;
                last_modColumn = null;
            }
            else if (e.KeyChar == (char)Keys.Escape) {     // Esc key
                modHeaderTextBox.Visible = false;
                if (last_modColumn != null) {  // Restore column's header caption
                    last_modColumn.Header = last_modHeader;
                }
                last_modColumn = null;
                clickedColumn = null;
            }
        }

        /// <summary>
        /// Commits the edit when focus leaves the editor, first saving the previous header in
        /// last_modHeader so Escape can restore it.
        /// </summary>
        private void modHeaderTextBox_LostFocus(object sender, EventArgs e) {
            if (clickedColumn != null) {
                last_modHeader = clickedColumn.Header;
                clickedColumn.Header = modHeaderTextBox.Text;
                clickedColumn = null;
                modHeaderTextBox.Visible = false;
                this.Modified();
            }
        }

        /// <summary>
        /// Scrolling shifts the columns under the editor, so any open edit is committed and the
        /// editor hidden, exactly as on focus loss.
        /// </summary>
        private void groupTreeViewAdv_Scroll(object sender, ScrollEventArgs e) {
            if (clickedColumn != null) {
                last_modHeader = clickedColumn.Header;
                clickedColumn.Header = modHeaderTextBox.Text;
                clickedColumn = null;
                modHeaderTextBox.Visible = false;
                this.Modified();
            }
        }

        /// <summary>
        /// Keeps the name column first. If it was dragged, or another column was dropped at index
        /// 0, the columns are rebuilt from the last recorded order, or from the designer order if
        /// none has been recorded yet. Any other move records the new position of each column by
        /// its index.
        /// </summary>
        private void groupTreeViewAdv_ColumnReordered(object sender, TreeColumnEventArgs e) {
            TreeColumn tCol = e.Column;
            if (tCol == this.groupCol_name || tCol.Index == 0) {   // Header Row has been moved
                this.groupTreeViewAdv.Columns.Clear();
                if (oldGroupColumn[0] == null) {
                    oldGroupColumn[0] = groupCol_name;
                    oldGroupColumn[1] = groupCol_topic;
                    oldGroupColumn[2] = groupCol_ioType;
                    oldGroupColumn[3] = groupCol_description;
                    oldGroupColumn[4] = groupCol_plantNo;
                    oldGroupColumn[5] = groupCol_itemNo;
                    oldGroupColumn[6] = groupCol_description2;
                    oldGroupColumn[7] = groupCol_description3;
                    oldGroupColumn[8] = groupCol_description4;
                }
                for (int i=0; i<oldGroupColumn.Length; i++) {
                    this.groupTreeViewAdv.Columns.Add(oldGroupColumn[i]);
                }
            }
            else {      // move the columns
                oldGroupColumn[groupCol_name.Index] = groupCol_name;
                oldGroupColumn[groupCol_topic.Index] = groupCol_topic;
                oldGroupColumn[groupCol_ioType.Index] = groupCol_ioType;
                oldGroupColumn[groupCol_description.Index] = groupCol_description;
                oldGroupColumn[groupCol_description2.Index] = groupCol_description2;
                oldGroupColumn[groupCol_description3.Index] = groupCol_description3;
                oldGroupColumn[groupCol_description4.Index] = groupCol_description4;
                oldGroupColumn[groupCol_plantNo.Index] = groupCol_plantNo;
                oldGroupColumn[groupCol_itemNo.Index] = groupCol_itemNo;
            }
        }

        /// <summary>
        /// Keeps the check column first in the topic grid, with the same rebuild-or-record rule as
        /// the group tree, over ten columns.
        /// </summary>
        private void topicTreeViewAdv_ColumnReordered(object sender, TreeColumnEventArgs e) {
            TreeColumn tCol = e.Column;
            if (tCol == this.topicCol_check || tCol.Index == 0) {   // Header Row has been moved
                this.topicTreeViewAdv.Columns.Clear();
                if (oldTopicColumn[0] == null) {
                    oldTopicColumn[0] = topicCol_check;
                    oldTopicColumn[1] = topicCol_nickname;
                    oldTopicColumn[2] = topicCol_topic;
                    oldTopicColumn[3] = topicCol_ioType;
                    oldTopicColumn[4] = topicCol_description;
                    oldTopicColumn[5] = topicCol_plantNo;
                    oldTopicColumn[6] = topicCol_itemNo;
                    oldTopicColumn[7] = topicCol_description2;
                    oldTopicColumn[8] = topicCol_description3;
                    oldTopicColumn[9] = topicCol_description4;
                }
                for (int i = 0; i < oldTopicColumn.Length; i++) {
                    this.topicTreeViewAdv.Columns.Add(oldTopicColumn[i]);
                }
            }
            else {      // move the columns
                oldTopicColumn[topicCol_check.Index] = topicCol_check;
                oldTopicColumn[topicCol_nickname.Index] = topicCol_nickname;
                oldTopicColumn[topicCol_topic.Index] = topicCol_topic;
                oldTopicColumn[topicCol_ioType.Index] = topicCol_ioType;
                oldTopicColumn[topicCol_description.Index] = topicCol_description;
                oldTopicColumn[topicCol_plantNo.Index] = topicCol_plantNo;
                oldTopicColumn[topicCol_itemNo.Index] = topicCol_itemNo;
                oldTopicColumn[topicCol_description2.Index] = topicCol_description2;
                oldTopicColumn[topicCol_description3.Index] = topicCol_description3;
                oldTopicColumn[topicCol_description4.Index] = topicCol_description4;
            }
        }

        /// <summary>
        /// Keeps the alarm name column first, with the same rule over seven columns.
        /// </summary>
        private void alarmGrpTreeViewAdv_ColumnReordered(object sender, TreeColumnEventArgs e) {
            TreeColumn tCol = e.Column;
            if (tCol == this.alarmCol_name || tCol.Index == 0) {   // Header Row has been moved
                this.alarmGrpTreeViewAdv.Columns.Clear();
                if (oldAlarmColumn[0] == null) {
                    oldAlarmColumn[0] = alarmCol_name;
                    oldAlarmColumn[1] = alarmCol_condition;
                    oldAlarmColumn[2] = alarmCol_description;
                    oldAlarmColumn[3] = alarmCol_plantNo;
                    oldAlarmColumn[4] = alarmCol_itemNo;
                    oldAlarmColumn[5] = alarmCol_description3;
                    oldAlarmColumn[6] = alarmCol_description4;
                }
                for (int i = 0; i < oldAlarmColumn.Length; i++) {
                    this.alarmGrpTreeViewAdv.Columns.Add(oldAlarmColumn[i]);
                }
            }
            else {      // move the columns
                oldAlarmColumn[alarmCol_name.Index] = alarmCol_name;
                oldAlarmColumn[alarmCol_condition.Index] = alarmCol_condition;
                oldAlarmColumn[alarmCol_description.Index] = alarmCol_description;
                oldAlarmColumn[alarmCol_plantNo.Index] = alarmCol_plantNo;
                oldAlarmColumn[alarmCol_itemNo.Index] = alarmCol_itemNo;
                oldAlarmColumn[alarmCol_description3.Index] = alarmCol_description3;
                oldAlarmColumn[alarmCol_description4.Index] = alarmCol_description4;
            }
        }

        /// <summary>
        /// Keeps the check column first in the condition grid, with the same rule over four
        /// columns.
        /// </summary>
        private void conditionTreeViewAdv_ColumnReordered(object sender, TreeColumnEventArgs e) {
            TreeColumn tCol = e.Column;
            if (tCol == this.condCol_check || tCol.Index == 0) {   // Header Row has been moved
                this.conditionTreeViewAdv.Columns.Clear();
                if (oldConditionColumn[0] == null) {
                    oldConditionColumn[0] = condCol_check;
                    oldConditionColumn[1] = condCol_nickname;
                    oldConditionColumn[2] = condCol_condition;
                    oldConditionColumn[3] = condCol_description;
                }
                for (int i = 0; i < oldConditionColumn.Length; i++) {
                    this.conditionTreeViewAdv.Columns.Add(oldConditionColumn[i]);
                }
            }
            else {      // move the columns
                oldConditionColumn[condCol_check.Index] = condCol_check;
                oldConditionColumn[condCol_nickname.Index] = condCol_nickname;
                oldConditionColumn[condCol_condition.Index] = condCol_condition;
                oldConditionColumn[condCol_description.Index] = condCol_description;
            }
        }

	}
}
