/*
 * Shows two multi-column trees stacked in a horizontal split: report nodes with an I/O detail
 * panel on top, alarm nodes below, both fed by an SMSTreeControlModel built over the two
 * TreeViewAdv instances. The isShowTreeColumns flag is the shared switch: the Show and Hide
 * methods set it and toggle columns, grid lines and the panel's timer, while draw and visibility
 * callbacks read it on each paint to decide whether to paint group gradients and show date or
 * message text. InitializeComponent must run before customInitialization, because the latter wires
 * events on the designer-made node controls and calls Hide, which stops the panel's timer. Public
 * members let callers clear, expand, refresh and look up nodes through the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using LORBEREX.Model;

namespace LORBEREX.Controls
{
    public class SMSTreeControl : UserControl
    {
        private Aga.Controls.Tree.TreeColumn crptTreeCol_MID;
        private Aga.Controls.Tree.TreeColumn crptTreeCol_DI;
        private Aga.Controls.Tree.TreeColumn crptTreeCol_DO;
        private Aga.Controls.Tree.TreeColumn crptTreeCol_AI;
        private Aga.Controls.Tree.TreeColumn crptTreeCol_AO;
        private Aga.Controls.Tree.TreeColumn crptTreeCol_COUNTER;
        private Aga.Controls.Tree.TreeColumn crptTreeCol_DateTime;
        private Aga.Controls.Tree.TreeColumn almTreeCol_MID;
        private Aga.Controls.Tree.TreeColumn almTreeCol_Msg;
        private Aga.Controls.Tree.TreeColumn almTreeCol_DateTime;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_MID;
        private Aga.Controls.Tree.NodeControls.NodeTextBox almNodeTB_MID;
        private Aga.Controls.Tree.NodeControls.NodeIcon crptNodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DI0;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DI1;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DI2;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DI3;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DI4;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DI5;
        private Aga.Controls.Tree.NodeControls.NodeTextBox crptNodeTB_DateTime;

        private Aga.Controls.Tree.NodeControls.NodeIcon almNodeIcon;
        private Aga.Controls.Tree.NodeControls.NodeTextBox almNodeTB_Msg;
        private Aga.Controls.Tree.NodeControls.NodeTextBox almNodeTB_DateTime;
        private Aga.Controls.Tree.TreeViewAdv alarmTreeViewAdv;
        private LORBEREX.Model.SMSTreeControlModel smsTreeControlModel;

        private System.Drawing.Drawing2D.LinearGradientBrush crptGroupBrush = null;
        private System.Drawing.Drawing2D.LinearGradientBrush alarmGroupBrush = null;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Aga.Controls.Tree.TreeViewAdv crptTreeViewAdv;
        private ReportIOControl reportIOControl1;
        /// <summary>
        /// Starts false and is read during painting by nodeTB_DB_IsVisibleValueNeeded and
        /// SMSTree_RowDraw, so a change to it shows in the trees only on their next paint.
        /// </summary>
        private bool isShowTreeColumns = false;

        public SMSTreeControl()
        {
            InitializeComponent();
            customInitialization();
        }

        /// <summary>
        /// The report tree's Columns collection receives only Machine ID and Report Date Time; the
        /// DI, DO, AI, AO and COUNTER columns are configured but not added, while crptNodeTB_DI0 to
        /// DI4 are parented to them in that order and DI5 has no parent column. Alarm columns are
        /// added as Machine ID, Report Date Time, Alarm Message, so the date sits before the
        /// message.
        /// </summary>
        private void InitializeComponent()
        {
            this.almTreeCol_MID = new Aga.Controls.Tree.TreeColumn();
            this.almTreeCol_Msg = new Aga.Controls.Tree.TreeColumn();
            this.almTreeCol_DateTime = new Aga.Controls.Tree.TreeColumn();
            this.almNodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.almNodeTB_MID = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.almNodeTB_Msg = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.almNodeTB_DateTime = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptTreeCol_MID = new Aga.Controls.Tree.TreeColumn();
            this.crptTreeCol_DateTime = new Aga.Controls.Tree.TreeColumn();
            this.crptTreeCol_DI = new Aga.Controls.Tree.TreeColumn();
            this.crptTreeCol_DO = new Aga.Controls.Tree.TreeColumn();
            this.crptTreeCol_AI = new Aga.Controls.Tree.TreeColumn();
            this.crptTreeCol_AO = new Aga.Controls.Tree.TreeColumn();
            this.crptTreeCol_COUNTER = new Aga.Controls.Tree.TreeColumn();
            this.crptNodeIcon = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.crptNodeTB_MID = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DateTime = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DI0 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DI1 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DI2 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DI3 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DI4 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.crptNodeTB_DI5 = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.alarmTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.reportIOControl1 = new LORBEREX.Controls.ReportIOControl();
            this.crptTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // almTreeCol_MID
            // 
            this.almTreeCol_MID.Header = "Machine ID";
            this.almTreeCol_MID.MaxColumnWidth = 200;
            this.almTreeCol_MID.MinColumnWidth = 200;
            this.almTreeCol_MID.SortOrder = System.Windows.Forms.SortOrder.None;
            this.almTreeCol_MID.TooltipText = null;
            this.almTreeCol_MID.Width = 200;
            // 
            // almTreeCol_Msg
            // 
            this.almTreeCol_Msg.Header = "Alarm Message";
            this.almTreeCol_Msg.MinColumnWidth = 10;
            this.almTreeCol_Msg.SortOrder = System.Windows.Forms.SortOrder.None;
            this.almTreeCol_Msg.TooltipText = null;
            this.almTreeCol_Msg.Width = 336;
            // 
            // almTreeCol_DateTime
            // 
            this.almTreeCol_DateTime.Header = "Report Date Time";
            this.almTreeCol_DateTime.MaxColumnWidth = 170;
            this.almTreeCol_DateTime.MinColumnWidth = 170;
            this.almTreeCol_DateTime.SortOrder = System.Windows.Forms.SortOrder.None;
            this.almTreeCol_DateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.almTreeCol_DateTime.TooltipText = null;
            this.almTreeCol_DateTime.Width = 170;
            // 
            // almNodeIcon
            // 
            this.almNodeIcon.DataPropertyName = "Image";
            this.almNodeIcon.LeftMargin = 1;
            this.almNodeIcon.ParentColumn = this.almTreeCol_MID;
            this.almNodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // almNodeTB_MID
            // 
            this.almNodeTB_MID.DataPropertyName = "Text";
            this.almNodeTB_MID.Font = new System.Drawing.Font("Tahoma", 9F);
            this.almNodeTB_MID.IncrementalSearchEnabled = true;
            this.almNodeTB_MID.LeftMargin = 3;
            this.almNodeTB_MID.ParentColumn = this.almTreeCol_MID;
            this.almNodeTB_MID.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // almNodeTB_Msg
            // 
            this.almNodeTB_Msg.DataPropertyName = "Message";
            this.almNodeTB_Msg.Font = new System.Drawing.Font("Tahoma", 9F);
            this.almNodeTB_Msg.IncrementalSearchEnabled = true;
            this.almNodeTB_Msg.LeftMargin = 3;
            this.almNodeTB_Msg.ParentColumn = this.almTreeCol_Msg;
            this.almNodeTB_Msg.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // almNodeTB_DateTime
            // 
            this.almNodeTB_DateTime.DataPropertyName = "ReportDateTime";
            this.almNodeTB_DateTime.Font = new System.Drawing.Font("Tahoma", 9F);
            this.almNodeTB_DateTime.IncrementalSearchEnabled = true;
            this.almNodeTB_DateTime.LeftMargin = 3;
            this.almNodeTB_DateTime.ParentColumn = this.almTreeCol_DateTime;
            this.almNodeTB_DateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.almNodeTB_DateTime.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptTreeCol_MID
            // 
            this.crptTreeCol_MID.Header = "Machine ID";
            this.crptTreeCol_MID.MaxColumnWidth = 200;
            this.crptTreeCol_MID.MinColumnWidth = 200;
            this.crptTreeCol_MID.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_MID.TooltipText = null;
            this.crptTreeCol_MID.Width = 200;
            // 
            // crptTreeCol_DateTime
            // 
            this.crptTreeCol_DateTime.Header = "Report Date Time";
            this.crptTreeCol_DateTime.MaxColumnWidth = 170;
            this.crptTreeCol_DateTime.MinColumnWidth = 170;
            this.crptTreeCol_DateTime.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_DateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptTreeCol_DateTime.TooltipText = null;
            this.crptTreeCol_DateTime.Width = 170;
            // 
            // crptTreeCol_DI
            // 
            this.crptTreeCol_DI.Header = "DI";
            this.crptTreeCol_DI.IsVisible = false;
            this.crptTreeCol_DI.MinColumnWidth = 10;
            this.crptTreeCol_DI.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_DI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptTreeCol_DI.TooltipText = null;
            this.crptTreeCol_DI.Width = 67;
            // 
            // crptTreeCol_DO
            // 
            this.crptTreeCol_DO.Header = "DO";
            this.crptTreeCol_DO.IsVisible = false;
            this.crptTreeCol_DO.MinColumnWidth = 10;
            this.crptTreeCol_DO.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_DO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptTreeCol_DO.TooltipText = null;
            this.crptTreeCol_DO.Width = 67;
            // 
            // crptTreeCol_AI
            // 
            this.crptTreeCol_AI.Header = "AI";
            this.crptTreeCol_AI.IsVisible = false;
            this.crptTreeCol_AI.MinColumnWidth = 10;
            this.crptTreeCol_AI.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_AI.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptTreeCol_AI.TooltipText = null;
            this.crptTreeCol_AI.Width = 67;
            // 
            // crptTreeCol_AO
            // 
            this.crptTreeCol_AO.Header = "AO";
            this.crptTreeCol_AO.IsVisible = false;
            this.crptTreeCol_AO.MinColumnWidth = 10;
            this.crptTreeCol_AO.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_AO.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptTreeCol_AO.TooltipText = null;
            this.crptTreeCol_AO.Width = 67;
            // 
            // crptTreeCol_COUNTER
            // 
            this.crptTreeCol_COUNTER.Header = "COUNTER";
            this.crptTreeCol_COUNTER.IsVisible = false;
            this.crptTreeCol_COUNTER.MinColumnWidth = 10;
            this.crptTreeCol_COUNTER.SortOrder = System.Windows.Forms.SortOrder.None;
            this.crptTreeCol_COUNTER.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptTreeCol_COUNTER.TooltipText = null;
            this.crptTreeCol_COUNTER.Width = 75;
            // 
            // crptNodeIcon
            // 
            this.crptNodeIcon.DataPropertyName = "Image";
            this.crptNodeIcon.LeftMargin = 1;
            this.crptNodeIcon.ParentColumn = this.crptTreeCol_MID;
            this.crptNodeIcon.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // crptNodeTB_MID
            // 
            this.crptNodeTB_MID.DataPropertyName = "Text";
            this.crptNodeTB_MID.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_MID.IncrementalSearchEnabled = true;
            this.crptNodeTB_MID.LeftMargin = 3;
            this.crptNodeTB_MID.ParentColumn = this.crptTreeCol_MID;
            this.crptNodeTB_MID.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DateTime
            // 
            this.crptNodeTB_DateTime.DataPropertyName = "ReportDateTime";
            this.crptNodeTB_DateTime.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DateTime.IncrementalSearchEnabled = true;
            this.crptNodeTB_DateTime.LeftMargin = 3;
            this.crptNodeTB_DateTime.ParentColumn = this.crptTreeCol_DateTime;
            this.crptNodeTB_DateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.crptNodeTB_DateTime.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DI0
            // 
            this.crptNodeTB_DI0.DataPropertyName = "DI0";
            this.crptNodeTB_DI0.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DI0.IncrementalSearchEnabled = true;
            this.crptNodeTB_DI0.LeftMargin = 3;
            this.crptNodeTB_DI0.ParentColumn = this.crptTreeCol_DI;
            this.crptNodeTB_DI0.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.crptNodeTB_DI0.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DI1
            // 
            this.crptNodeTB_DI1.DataPropertyName = "DI1";
            this.crptNodeTB_DI1.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DI1.IncrementalSearchEnabled = true;
            this.crptNodeTB_DI1.LeftMargin = 3;
            this.crptNodeTB_DI1.ParentColumn = this.crptTreeCol_DO;
            this.crptNodeTB_DI1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.crptNodeTB_DI1.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DI2
            // 
            this.crptNodeTB_DI2.DataPropertyName = "DI2";
            this.crptNodeTB_DI2.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DI2.IncrementalSearchEnabled = true;
            this.crptNodeTB_DI2.LeftMargin = 3;
            this.crptNodeTB_DI2.ParentColumn = this.crptTreeCol_AI;
            this.crptNodeTB_DI2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.crptNodeTB_DI2.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DI3
            // 
            this.crptNodeTB_DI3.DataPropertyName = "DI3";
            this.crptNodeTB_DI3.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DI3.IncrementalSearchEnabled = true;
            this.crptNodeTB_DI3.LeftMargin = 3;
            this.crptNodeTB_DI3.ParentColumn = this.crptTreeCol_AO;
            this.crptNodeTB_DI3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.crptNodeTB_DI3.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DI4
            // 
            this.crptNodeTB_DI4.DataPropertyName = "DI4";
            this.crptNodeTB_DI4.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DI4.IncrementalSearchEnabled = true;
            this.crptNodeTB_DI4.LeftMargin = 3;
            this.crptNodeTB_DI4.ParentColumn = this.crptTreeCol_COUNTER;
            this.crptNodeTB_DI4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.crptNodeTB_DI4.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // crptNodeTB_DI5
            // 
            this.crptNodeTB_DI5.DataPropertyName = "DI5";
            this.crptNodeTB_DI5.Font = new System.Drawing.Font("Tahoma", 9F);
            this.crptNodeTB_DI5.IncrementalSearchEnabled = true;
            this.crptNodeTB_DI5.LeftMargin = 3;
            this.crptNodeTB_DI5.ParentColumn = null;
            this.crptNodeTB_DI5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.crptNodeTB_DI5.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            // 
            // alarmTreeViewAdv
            // 
            this.alarmTreeViewAdv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.alarmTreeViewAdv.AutoRowHeight = true;
            this.alarmTreeViewAdv.BackColor = System.Drawing.Color.Snow;
            this.alarmTreeViewAdv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.alarmTreeViewAdv.Columns.Add(this.almTreeCol_MID);
            this.alarmTreeViewAdv.Columns.Add(this.almTreeCol_DateTime);
            this.alarmTreeViewAdv.Columns.Add(this.almTreeCol_Msg);
            this.alarmTreeViewAdv.DefaultToolTipProvider = null;
            this.alarmTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.alarmTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.alarmTreeViewAdv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.alarmTreeViewAdv.FullRowSelect = true;
            this.alarmTreeViewAdv.GridLineStyle = ((Aga.Controls.Tree.GridLineStyle)((Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical)));
            this.alarmTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.alarmTreeViewAdv.Location = new System.Drawing.Point(0, 0);
            this.alarmTreeViewAdv.Model = null;
            this.alarmTreeViewAdv.Name = "alarmTreeViewAdv";
            this.alarmTreeViewAdv.NodeControls.Add(this.almNodeIcon);
            this.alarmTreeViewAdv.NodeControls.Add(this.almNodeTB_MID);
            this.alarmTreeViewAdv.NodeControls.Add(this.almNodeTB_Msg);
            this.alarmTreeViewAdv.NodeControls.Add(this.almNodeTB_DateTime);
            this.alarmTreeViewAdv.SelectedNode = null;
            this.alarmTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.alarmTreeViewAdv.ShowNodeToolTips = true;
            this.alarmTreeViewAdv.Size = new System.Drawing.Size(902, 249);
            this.alarmTreeViewAdv.TabIndex = 22;
            this.alarmTreeViewAdv.Text = "treeViewAdv";
            this.alarmTreeViewAdv.UseColumns = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.Tan;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.splitContainer1.Panel1.Controls.Add(this.reportIOControl1);
            this.splitContainer1.Panel1.Controls.Add(this.crptTreeViewAdv);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.alarmTreeViewAdv);
            this.splitContainer1.Size = new System.Drawing.Size(900, 501);
            this.splitContainer1.SplitterDistance = 250;
            this.splitContainer1.SplitterWidth = 2;
            this.splitContainer1.TabIndex = 23;
            // 
            // reportIOControl1
            // 
            this.reportIOControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.reportIOControl1.AutoSize = true;
            this.reportIOControl1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.reportIOControl1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.reportIOControl1.Location = new System.Drawing.Point(369, -6);
            this.reportIOControl1.Name = "reportIOControl1";
            this.reportIOControl1.Size = new System.Drawing.Size(533, 255);
            this.reportIOControl1.TabIndex = 26;
            // 
            // crptTreeViewAdv
            // 
            this.crptTreeViewAdv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.crptTreeViewAdv.AutoRowHeight = true;
            this.crptTreeViewAdv.BackColor = System.Drawing.Color.AntiqueWhite;
            this.crptTreeViewAdv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.crptTreeViewAdv.Columns.Add(this.crptTreeCol_MID);
            this.crptTreeViewAdv.Columns.Add(this.crptTreeCol_DateTime);
            this.crptTreeViewAdv.DefaultToolTipProvider = null;
            this.crptTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.crptTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.crptTreeViewAdv.ForeColor = System.Drawing.SystemColors.ControlText;
            this.crptTreeViewAdv.FullRowSelect = true;
            this.crptTreeViewAdv.GridLineStyle = ((Aga.Controls.Tree.GridLineStyle)((Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical)));
            this.crptTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.crptTreeViewAdv.Location = new System.Drawing.Point(-2, -2);
            this.crptTreeViewAdv.Model = null;
            this.crptTreeViewAdv.Name = "crptTreeViewAdv";
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeIcon);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_MID);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DateTime);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DI0);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DI1);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DI2);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DI3);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DI4);
            this.crptTreeViewAdv.NodeControls.Add(this.crptNodeTB_DI5);
            this.crptTreeViewAdv.SelectedNode = null;
            this.crptTreeViewAdv.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.crptTreeViewAdv.ShowNodeToolTips = true;
            this.crptTreeViewAdv.Size = new System.Drawing.Size(904, 253);
            this.crptTreeViewAdv.TabIndex = 21;
            this.crptTreeViewAdv.Text = "treeViewAdv";
            this.crptTreeViewAdv.UseColumns = true;
            this.crptTreeViewAdv.NodeMouseClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.crptTreeViewAdv_NodeMouseClick);
            this.crptTreeViewAdv.NodeMouseDoubleClick += new System.EventHandler<Aga.Controls.Tree.TreeNodeAdvMouseEventArgs>(this.crptTreeViewAdv_NodeMouseDoubleClick);
            // 
            // SMSTreeControl
            // 
            this.AutoScroll = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.splitContainer1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "SMSTreeControl";
            this.Size = new System.Drawing.Size(900, 501);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region additional code

        private void customInitialization()
        {
            isShowTreeColumns = false;
            smsTreeControlModel = new LORBEREX.Model.SMSTreeControlModel(crptTreeViewAdv, alarmTreeViewAdv);

            // Each brush is 1 pixel wide and one row high with a vertical gradient; GDI+ tiles a
            // brush by default, so the same brush can fill a row of any width.
            Rectangle brushSize = new Rectangle(0, 0, 1, crptTreeViewAdv.RowHeight);
            crptGroupBrush = new LinearGradientBrush(brushSize, Color.LightCyan, Color.LightSkyBlue, LinearGradientMode.Vertical);
            alarmGroupBrush = new LinearGradientBrush(brushSize, Color.LemonChiffon, Color.Gold, LinearGradientMode.Vertical);

            // All three alarm text boxes share one DrawText handler, so the level-2 colour rule
            // applies to every column of an alarm row.
            almNodeTB_MID.DrawText += new EventHandler<DrawEventArgs>(almNodeTB_MID_DrawText);
            almNodeTB_Msg.DrawText += new EventHandler<DrawEventArgs>(almNodeTB_MID_DrawText);
            almNodeTB_DateTime.DrawText += new EventHandler<DrawEventArgs>(almNodeTB_MID_DrawText);
            crptTreeViewAdv.RowDraw += new EventHandler<TreeViewRowDrawEventArgs>(SMSTree_RowDraw);
            alarmTreeViewAdv.RowDraw += new EventHandler<TreeViewRowDrawEventArgs>(SMSTree_RowDraw);

            // Date and message text are shown only in column mode; the Machine ID text boxes get
            // no such handler and stay visible in both modes.
            crptNodeTB_DateTime.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);
            almNodeTB_Msg.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);
            almNodeTB_DateTime.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);

            // Starts in the single-column, collapsed mode; the Globals.MainForm check inside Hide
            // skips the collapse step when no main form or alarm group is present yet.
            SMSTreeColumns_Hide();
            crptNodeTB_MID.ToolTipProvider = new ToolTipProvider();
            almNodeTB_MID.ToolTipProvider = new ToolTipProvider();
        }

        /// <summary>
        /// Called per node and per control, but returns the same value for every node, so
        /// visibility follows the mode flag alone.
        /// </summary>
        void nodeTB_DB_IsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            e.Value = this.isShowTreeColumns;
        }

        /// <summary>
        /// Paints a gradient band behind group rows only in column mode; the band width comes from
        /// the model's RowWidth_ALARM or RowWidth_CRPT rather than the row rectangle, and rows
        /// whose tag is neither group type get no band. The brush is rebuilt with the actual row
        /// height so the gradient spans exactly that row.
        /// </summary>
        private void SMSTree_RowDraw(object sender, TreeViewRowDrawEventArgs e)
        {
            if (isShowTreeColumns)
            {
                System.Drawing.Rectangle brushSize = new System.Drawing.Rectangle(0, 0, 1, e.RowRect.Height);
                if (e.Node.Tag is SMS_AlarmGroupNode)
                {
                    alarmGroupBrush = new LinearGradientBrush(brushSize, Color.LemonChiffon, Color.Gold, LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(alarmGroupBrush, e.RowRect.X, e.RowRect.Y, smsTreeControlModel.RowWidth_ALARM, e.RowRect.Height);
                }
                else if (e.Node.Tag is SMS_CRPTGroupNode)
                {
                    crptGroupBrush =new LinearGradientBrush(brushSize, Color.LightCyan, Color.LightSkyBlue, LinearGradientMode.Vertical);
                    e.Graphics.FillRectangle(crptGroupBrush, e.RowRect.X, e.RowRect.Y, smsTreeControlModel.RowWidth_CRPT, e.RowRect.Height);
                }
            }
        }

        /// <summary>
        /// Recolours text only on level-2 nodes: yellow when the node is selected in a tree that
        /// has focus, firebrick otherwise; other levels keep the default colour.
        /// </summary>
        void almNodeTB_MID_DrawText(object sender, DrawEventArgs e)
        {
            if (e.Node.Level == 2)
            {
                if (e.Node.IsSelected && e.Node.Tree.Focused)
                {
                    e.TextColor = Color.Yellow;
                }
                else 
                {
                    e.TextColor = Color.Firebrick;
                }
            }
        }

        /// <summary>
        /// Both properties pass through to the model built in customInitialization, so they reflect
        /// its current state.
        /// </summary>
        public Dictionary<string, Node> MIDMap { get { return smsTreeControlModel.MIDMap; } }

        public LORBEREX.Model.SMSTreeControlModel Tree { get { return smsTreeControlModel.SMSTree; } }

        public void Clear() { smsTreeControlModel.Clear(); }

        public void ExpandAll()
        {
            crptTreeViewAdv.ExpandAll();
            alarmTreeViewAdv.ExpandAll();
        }

        /// <summary>
        /// Finds the displayed row by its model tag; if that tree shows no row for the node, the
        /// lookup returns null and nothing expands.
        /// </summary>
        public void CrptTreeNode_Expand(Node node)
        {
            TreeNodeAdv tn = crptTreeViewAdv.FindNodeByTag(node);
            if (tn != null) tn.Expand();
        }
        public void AlarmTreeNode_Expand(Node node)
        {
            TreeNodeAdv tn = alarmTreeViewAdv.FindNodeByTag(node);
            if (tn != null) tn.Expand();
        }

        /// <summary>
        /// Enters column mode: the flag is set first so repaints caused by the column changes
        /// already see it, then the panel timer starts, every column of both trees is made visible
        /// and all nodes are expanded.
        /// </summary>
        public void SMSTreeColumns_Show()
        {
            isShowTreeColumns = true;
            Start_Update_reportIO();
            reportIOControl1.Visible = true;
            crptTreeViewAdv.UseColumns = true;
            crptTreeViewAdv.GridLineStyle = (Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical);
            int i = 0;
            for (i = 0; i < crptTreeViewAdv.Columns.Count; i++)
            {
                crptTreeViewAdv.Columns[i].IsVisible = true;
            }

            alarmTreeViewAdv.UseColumns = true;
            alarmTreeViewAdv.GridLineStyle = (Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical);
            for (i = 0; i < alarmTreeViewAdv.Columns.Count; i++)
            {
                alarmTreeViewAdv.Columns[i].IsVisible = true;
            }
            this.ExpandAll();
        }

        /// <summary>
        /// Leaves column mode; the loops start at index 1, so the first column, Machine ID in both
        /// trees, stays visible while the rest hide.
        /// </summary>
        public void SMSTreeColumns_Hide()
        {
            isShowTreeColumns = false;
            reportIOControl1.Visible = false;
            Stop_Update_reportIO();
            crptTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.None;
            for (int i = 1; i < crptTreeViewAdv.Columns.Count; i++)
            {
                crptTreeViewAdv.Columns[i].IsVisible = false;
            }

            alarmTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.None;
            for (int i = 1; i < alarmTreeViewAdv.Columns.Count; i++)
            {
                alarmTreeViewAdv.Columns[i].IsVisible = false;
            }

            // Collapses only the direct children of each group node, leaving the groups themselves
            // open; the lookup goes through Globals.MainForm's SMSTree rather than this instance's
            // model, and the guard tests only ALARM_Group before both lookups.
            if (null != Globals.MainForm && null != Globals.MainForm.SMSTree.Tree.ALARM_Group)
            {
                TreeNodeAdv alarm_group = alarmTreeViewAdv.FindNodeByTag(Globals.MainForm.SMSTree.Tree.ALARM_Group);
                TreeNodeAdv crpt_group = crptTreeViewAdv.FindNodeByTag(Globals.MainForm.SMSTree.Tree.CRPT_Group);
                if (alarm_group != null || crpt_group != null)
                {
                    if (alarm_group != null)
                    {
                        foreach (TreeNodeAdv nd in alarm_group.Children)
                        {
                            nd.Collapse();
                        }
                    }
                    if (crpt_group != null)
                    {
                        foreach (TreeNodeAdv nd in crpt_group.Children)
                        {
                            nd.Collapse();
                        }
                    }
                }
            }

        }

        public void SMSTreeColumns_AutoScaleWidth()
        {
        }

        /// <summary>
        /// Chooses which tree to redraw by node type: alarm and alarm-group nodes refresh the lower
        /// tree, report and report-group nodes the upper one, and any other node type refreshes
        /// neither.
        /// </summary>
        public void SMSTree_Update(Node node)
        {
            if (node is SMS_AlarmNode || node is SMS_AlarmGroupNode)
            {
                alarmTreeViewAdv.FullUpdate();
            }
            else if (node is SMS_CRPTNode || node is SMS_CRPTGroupNode)
            {
                crptTreeViewAdv.FullUpdate();
            }
        }
        
        #region DoubleClick CRPT treenode
        /// <summary>
        /// Both click handlers toggle the clicked node's expansion and, for level-3 nodes, build a
        /// semicolon-joined token of seven fields: Text, ReportDateTime, then DI0 to DI4, leaving
        /// out DI5. For example Text "A", ReportDateTime "T" and DI values 1, 0, 1, 0, 5 give
        /// "A;T;1;0;1;0;5". Here the token goes to a modal CrptDialog.
        /// </summary>
        private void crptTreeViewAdv_NodeMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            using (LORBEREX.Dialogs.CrptDialog subForm = new LORBEREX.Dialogs.CrptDialog())
            {
                LORBEREX.Model.SMS_CRPTNode node = e.Node.Tag as LORBEREX.Model.SMS_CRPTNode;
                string token = string.Empty;

                e.Node.IsExpanded = !e.Node.IsExpanded;

                if (e.Node.Level == 3)//DI0, DO0~DO2 data node
                {
                    token = node.Text + ";" + node.ReportDateTime + ";"  
                        + node.DI0 + ";" + node.DI1 + ";" + node.DI2 + ";"
                        + node.DI3 + ";" + node.DI4;
                    subForm.ShowForm_RecvSMS(token);
                    subForm.ShowDialog();
                }
                subForm.Dispose();
            }
        }
        #endregion

        #region single click CRPT treenode

        /// <summary>
        /// The token goes to a ReportIOControl created inside this method and disposed at its end;
        /// this local variable hides the field of the same name.
        /// </summary>
        private void crptTreeViewAdv_NodeMouseClick(object sender, TreeNodeAdvMouseEventArgs e)
        {
            LORBEREX.Controls.ReportIOControl reportIOControl1 = new LORBEREX.Controls.ReportIOControl();
            LORBEREX.Model.SMS_CRPTNode node = e.Node.Tag as LORBEREX.Model.SMS_CRPTNode;
            string token = string.Empty;

            e.Node.IsExpanded = !e.Node.IsExpanded;

            if (e.Node.Level == 3)//DI0, DO0~DO2 data node
            {
                token = node.Text + ";" + node.ReportDateTime + ";"
                    + node.DI0 + ";" + node.DI1 + ";" + node.DI2 + ";"
                    + node.DI3 + ";" + node.DI4;
                reportIOControl1.Show_RecvSMS(token);
            }
            reportIOControl1.Dispose();
        }

        #endregion

        private class ToolTipProvider : IToolTipProvider
        {
            #region IToolTipProvider Members

            public string GetToolTip(TreeNodeAdv node)
            {
                return GetToolTip(node, null);
            }

            /// <summary>
            /// Returns "Phone:  " plus PhoneNo for alarm and report nodes; because that prefix
            /// makes their text non-empty, null is returned only for nodes with any other tag. The
            /// nodeControl argument is not read.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node, Aga.Controls.Tree.NodeControls.NodeControl nodeControl)
            {
                string tooltip = string.Empty;

                if (node.Tag is LORBEREX.Model.SMS_AlarmNode)
                {
                    LORBEREX.Model.SMS_AlarmNode tag = node.Tag as LORBEREX.Model.SMS_AlarmNode;
                    tooltip = "Phone:  " + tag.PhoneNo;
                }
                else if (node.Tag is LORBEREX.Model.SMS_CRPTNode)
                {
                    tooltip = "Phone:  " + (node.Tag as LORBEREX.Model.SMS_CRPTNode).PhoneNo;
                }

                if (string.IsNullOrEmpty(tooltip)) return null;
                else return tooltip;
            }

            #endregion
        }
        #endregion

        #region ReportIOControl
        /// <summary>
        /// These two methods are paired with Hide and Show; the timer belongs to the
        /// reportIOControl1 field, so they depend on InitializeComponent having created it.
        /// </summary>
        public void Stop_Update_reportIO()
        {
            reportIOControl1.ReportIO_timer.Stop();
            reportIOControl1.ReportIO_timer.Enabled = false;
        }

        public void Start_Update_reportIO()
        {
            reportIOControl1.ReportIO_timer.Enabled = true;
            reportIOControl1.ReportIO_timer.Start();
        }

        /// <summary>
        /// Passes null as the token, then clears the panel's I/O status.
        /// </summary>
        public void Clear_reportIO()
        {
            reportIOControl1.Show_RecvSMS(null);
            reportIOControl1.Clear_IO_status();
        }

        #endregion

    }
}
