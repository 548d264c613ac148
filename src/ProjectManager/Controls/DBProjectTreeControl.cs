/*
 * Shows a database project as a tree in a TreeViewAdv: a project node at the root, data groups in
 * sorted order and alarm groups after them, and channel nodes under each group. RebuildTree clears
 * everything, then RebuildGroupNodes walks the project's group and alarm lists and creates nodes
 * through the nested DBTreeControlModel. That model also records each group and channel in a
 * string-keyed map, which GetNode reads later. Group classes reach the map through the static
 * Instance field, so they write into whichever model was constructed last. One flag switches the
 * value, last value and date/time columns and the group row shading on or off together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace ProjectManager.Controls
{
    public class DBProjectTreeControl : UserControl
    {
		#region definitions
		private TreeViewAdv dbProjectTreeViewAdv;
		private TreeColumn treeCol_DB_name;
		private TreeColumn treeCol_DB_value;
		private TreeColumn treeCol_DB_lastValue;
		private TreeColumn treeCol_DB_DateTime;
		private NodeTextBox nodeTB_DB_name;
		private NodeIcon nodeIcon_DB;
		private NodeIcon nodeIcon_DB_alarmState;
		private NodeTextBox nodeTB_DB_value;
		private NodeTextBox nodeTB_DB_lastValue;
		private NodeTextBox nodeTB_DB_dateTime;
        private DBTreeControlModel dbTreeControlModel;
        /// <summary>
        /// Set by RebuildTree to the project passed in when it is a DatabaseProject, and to null
        /// otherwise.
        /// </summary>
        private ProjectManager.Projects.JS.DatabaseProject dproject;

        /// <summary>
        /// Vertical gradients that shade data group rows and alarm group rows; DBTree_RowDraw
        /// rebuilds both for each row it draws.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush groupBrush;
        private System.Drawing.Drawing2D.LinearGradientBrush alarmGroupBrush;
        /// <summary>
        /// When false, the value, last value, date/time and alarm icon controls report themselves
        /// invisible, columns are off and rows are not shaded.
        /// </summary>
        private bool isShowTreeColumns;
        /// <summary>
        /// Bold font that replaces the tree font only when the name of the project node is drawn.
        /// </summary>
        private Font projectNodeFont = new Font("Tahoma", 11.25F, FontStyle.Bold);

		#endregion

		#region Class default implementation
		public DBProjectTreeControl()
		{
			InitializeComponent();
			customInitialization();
		}
		private void InitializeComponent()
		{
            this.dbProjectTreeViewAdv = new Aga.Controls.Tree.TreeViewAdv();
            this.treeCol_DB_name = new Aga.Controls.Tree.TreeColumn();
            this.treeCol_DB_value = new Aga.Controls.Tree.TreeColumn();
            this.treeCol_DB_lastValue = new Aga.Controls.Tree.TreeColumn();
            this.treeCol_DB_DateTime = new Aga.Controls.Tree.TreeColumn();
            this.nodeIcon_DB = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTB_DB_name = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeIcon_DB_alarmState = new Aga.Controls.Tree.NodeControls.NodeIcon();
            this.nodeTB_DB_value = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_DB_lastValue = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.nodeTB_DB_dateTime = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.SuspendLayout();
            // 
            // dbProjectTreeViewAdv
            // 
            this.dbProjectTreeViewAdv.AutoRowHeight = true;
            this.dbProjectTreeViewAdv.BackColor = System.Drawing.SystemColors.Window;
            this.dbProjectTreeViewAdv.Columns.Add(this.treeCol_DB_name);
            this.dbProjectTreeViewAdv.Columns.Add(this.treeCol_DB_value);
            this.dbProjectTreeViewAdv.Columns.Add(this.treeCol_DB_lastValue);
            this.dbProjectTreeViewAdv.Columns.Add(this.treeCol_DB_DateTime);
            this.dbProjectTreeViewAdv.DefaultToolTipProvider = null;
            this.dbProjectTreeViewAdv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dbProjectTreeViewAdv.DragDropMarkColor = System.Drawing.Color.Black;
            this.dbProjectTreeViewAdv.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dbProjectTreeViewAdv.FullRowSelect = true;
            this.dbProjectTreeViewAdv.GridLineStyle = Aga.Controls.Tree.GridLineStyle.Horizontal | Aga.Controls.Tree.GridLineStyle.Vertical;
            this.dbProjectTreeViewAdv.LineColor = System.Drawing.SystemColors.ControlDark;
            this.dbProjectTreeViewAdv.Location = new System.Drawing.Point(0, 0);
            this.dbProjectTreeViewAdv.Model = null;
            this.dbProjectTreeViewAdv.Name = "dbProjectTreeViewAdv";
            this.dbProjectTreeViewAdv.NodeControls.Add(this.nodeIcon_DB);
            this.dbProjectTreeViewAdv.NodeControls.Add(this.nodeTB_DB_name);
            this.dbProjectTreeViewAdv.NodeControls.Add(this.nodeIcon_DB_alarmState);
            this.dbProjectTreeViewAdv.NodeControls.Add(this.nodeTB_DB_value);
            this.dbProjectTreeViewAdv.NodeControls.Add(this.nodeTB_DB_lastValue);
            this.dbProjectTreeViewAdv.NodeControls.Add(this.nodeTB_DB_dateTime);
            this.dbProjectTreeViewAdv.SelectedNode = null;
            this.dbProjectTreeViewAdv.Size = new System.Drawing.Size(567, 470);
            this.dbProjectTreeViewAdv.TabIndex = 19;
            this.dbProjectTreeViewAdv.Text = "treeViewAdv1";
            this.dbProjectTreeViewAdv.UseColumns = true;
            // 
            // treeCol_DB_name
            // 
            this.treeCol_DB_name.Header = "Name";
            this.treeCol_DB_name.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeCol_DB_name.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeCol_DB_name.TooltipText = null;
            this.treeCol_DB_name.Width = 360;
            // 
            // treeCol_DB_value
            // 
            this.treeCol_DB_value.Header = "Value";
            this.treeCol_DB_value.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeCol_DB_value.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeCol_DB_value.TooltipText = null;
            this.treeCol_DB_value.Width = 120;
            // 
            // treeCol_DB_lastValue
            // 
            this.treeCol_DB_lastValue.Header = "Last Value";
            this.treeCol_DB_lastValue.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeCol_DB_lastValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeCol_DB_lastValue.TooltipText = null;
            this.treeCol_DB_lastValue.Width = 120;
            // 
            // treeCol_DB_DateTime
            // 
            this.treeCol_DB_DateTime.Header = "Date / Time";
            this.treeCol_DB_DateTime.SortOrder = System.Windows.Forms.SortOrder.None;
            this.treeCol_DB_DateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.treeCol_DB_DateTime.TooltipText = null;
            this.treeCol_DB_DateTime.Width = 200;
            // 
            // nodeIcon_DB
            // 
            this.nodeIcon_DB.DataPropertyName = "Image";
            this.nodeIcon_DB.LeftMargin = 1;
            this.nodeIcon_DB.ParentColumn = this.treeCol_DB_name;
            this.nodeIcon_DB.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTB_DB_name
            // 
            this.nodeTB_DB_name.DataPropertyName = "Text";
            this.nodeTB_DB_name.IncrementalSearchEnabled = true;
            this.nodeTB_DB_name.LeftMargin = 3;
            this.nodeTB_DB_name.ParentColumn = this.treeCol_DB_name;
            // 
            // nodeIcon_DB_alarmState
            // 
            this.nodeIcon_DB_alarmState.DataPropertyName = "StateImage";
            this.nodeIcon_DB_alarmState.LeftMargin = 1;
            this.nodeIcon_DB_alarmState.ParentColumn = this.treeCol_DB_value;
            this.nodeIcon_DB_alarmState.ScaleMode = Aga.Controls.Tree.ImageScaleMode.Clip;
            // 
            // nodeTB_DB_value
            // 
            this.nodeTB_DB_value.DataPropertyName = "Value";
            this.nodeTB_DB_value.IncrementalSearchEnabled = true;
            this.nodeTB_DB_value.LeftMargin = 3;
            this.nodeTB_DB_value.ParentColumn = this.treeCol_DB_value;
            this.nodeTB_DB_value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nodeTB_DB_lastValue
            // 
            this.nodeTB_DB_lastValue.DataPropertyName = "LastValue";
            this.nodeTB_DB_lastValue.IncrementalSearchEnabled = true;
            this.nodeTB_DB_lastValue.LeftMargin = 3;
            this.nodeTB_DB_lastValue.ParentColumn = this.treeCol_DB_lastValue;
            this.nodeTB_DB_lastValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // nodeTB_DB_dateTime
            // 
            this.nodeTB_DB_dateTime.DataPropertyName = "DateTime";
            this.nodeTB_DB_dateTime.IncrementalSearchEnabled = true;
            this.nodeTB_DB_dateTime.LeftMargin = 3;
            this.nodeTB_DB_dateTime.ParentColumn = this.treeCol_DB_DateTime;
            this.nodeTB_DB_dateTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // DBProjectTreeControl
            // 
            this.Controls.Add(this.dbProjectTreeViewAdv);
            this.Name = "DBProjectTreeControl";
            this.Size = new System.Drawing.Size(567, 470);
            this.ResumeLayout(false);

		}

		private void customInitialization()
		{
            isShowTreeColumns = false;

            // Must come before the next line, because Tree reads its value from this model; the
            // model constructor also attaches a new TreeModel to the tree view.
            dbTreeControlModel = new DBTreeControlModel(dbProjectTreeViewAdv);
			Tree.Font = new Font("Tahoma", 11.25F, FontStyle.Regular);

            // One pixel wide and one row high, so the vertical gradient runs from top to bottom
            // within a row.
            Rectangle r = new Rectangle(0, 0, 1, Tree.RowHeight);

            groupBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.LightCyan, Color.LightSkyBlue, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            alarmGroupBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.LemonChiffon, Color.Gold, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            // Only the alarm icon and the three value text controls get the visibility handler;
            // the name and node icon controls stay visible in both modes.
            dbTreeControlModel.Tree.RowDraw += new EventHandler<TreeViewRowDrawEventArgs>(DBTree_RowDraw);
            nodeTB_DB_name.DrawText += new EventHandler<DrawEventArgs>(nodeTB_DB_name_DrawText);
            nodeIcon_DB_alarmState.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);
            nodeTB_DB_value.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);
            nodeTB_DB_lastValue.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);
            nodeTB_DB_dateTime.IsVisibleValueNeeded += new EventHandler<NodeControlValueEventArgs>(nodeTB_DB_IsVisibleValueNeeded);

            // The control starts in the hidden-columns mode.
            HideTreeDBColumns();
        }
        #endregion

        private void nodeTB_DB_IsVisibleValueNeeded(object sender, NodeControlValueEventArgs e)
        {
            e.Value = isShowTreeColumns;
        }
        
        /// <summary>
        /// Shades data group and alarm group rows across the full width of all columns, using
        /// RowWidth, which is 800 with the default widths 360 + 120 + 120 + 200.
        /// </summary>
        private void DBTree_RowDraw(object sender, TreeViewRowDrawEventArgs e)
        {
            if (isShowTreeColumns)
            {
                // Rows can differ in height because AutoRowHeight is on, so the gradient is
                // rebuilt at this row's height.
                Rectangle r = new Rectangle(0, 0, 1, e.RowRect.Height);

                // The old brushes are disposed before being replaced, so each GDI brush is
                // released once it is no longer used.
                groupBrush.Dispose();
                alarmGroupBrush.Dispose();
                groupBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.LightCyan, Color.LightSkyBlue, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                alarmGroupBrush = new System.Drawing.Drawing2D.LinearGradientBrush(r, Color.LemonChiffon, Color.Gold, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

                // Alarm groups are tested first because DB_AlarmGroupNode derives from
                // DB_GroupNode; with the tests swapped, alarm rows would get the data group
                // colours.
                if(e.Node.Tag is DB_AlarmGroupNode)
                    e.Graphics.FillRectangle(alarmGroupBrush, e.RowRect.X, e.RowRect.Y, dbTreeControlModel.RowWidth, e.RowRect.Height);
                else if (e.Node.Tag is DB_GroupNode)
                    e.Graphics.FillRectangle(groupBrush, e.RowRect.X, e.RowRect.Y, dbTreeControlModel.RowWidth, e.RowRect.Height);
            }
        }

        private void nodeTB_DB_name_DrawText(object sender, DrawEventArgs e)
        {
            if (e.Node.Tag is DBProjectNode)
            {
                e.Font = projectNodeFont;
            }
        }

        public TreeViewAdv Tree
		{
			get { return dbTreeControlModel.Tree; }
		}

        public TreeModel Model
		{
			get { return dbTreeControlModel.Model; }
		}

		public DBProjectNode DBProjectNode
		{
			get { return dbTreeControlModel.DBProjectNode; }
		}

        /// <summary>
        /// Adds DB-specific group and channel nodes and keys them in NodeMap: a group under its
        /// name, a channel under "group\topic".
        /// </summary>
        public class DBTreeControlModel : TreeControlModel
        { 
            private Dictionary<string, Aga.Controls.Tree.Node> nodeMap;
        	/// <summary>
        	/// Last model constructed; the nested group classes write their channel keys into its
        	/// NodeMap.
        	/// </summary>
        	public static DBTreeControlModel Instance;
            
            public DBTreeControlModel(TreeViewAdv groupTreeView)
                : base(groupTreeView)
            {
                Instance = this;
                nodeMap = new Dictionary<string,Node>();
            }

            public Dictionary<string, Node> NodeMap
            {
                get { return nodeMap; }
            }

            /// <summary>
            /// Drops the project node reference, every root node and every map entry, so the next
            /// AddGroupNode would go to the model root until a project node is added again.
            /// </summary>
            public void ClearProjectNode()
            {
                DBProjectNode = null;
                this.Model.Nodes.Clear();
                this.NodeMap.Clear();
            }

            /// <summary>
            /// Returns null when no tree view is attached; otherwise the new node becomes
            /// DBProjectNode, so GroupNodes then returns its children.
            /// </summary>
            public DBProjectNode AddProjectNode(string projectName)
            {
                if (Tree == null)
                    return null;

                DBProjectNode node = new DBProjectNode(projectName);
                node.Image = Icons.Database.Img;
                Model.Nodes.Add(node);
                DBProjectNode = node;

                return node;
            }

            public override GroupNode AddGroupNode(string groupName, string description)
            {
                if (Tree == null)
                    return null;

                DB_GroupNode node = new DB_GroupNode(groupName, description);
                node.Image = Icons.GroupView.Img;

                // Finds the first node whose text sorts after the new name: with "Alpha" and
                // "Gamma" present, "Beta" stops at index 1 and goes between them. The scan
                // includes alarm groups, since they share the same collection.
                int i = 0;
                for (; i < GroupNodes.Count; i++)
                {
                    if (groupName.CompareTo(GroupNodes[i].Text) < 0)
                        break;
                }

                if (i < GroupNodes.Count)
                    GroupNodes.Insert(i, node);
                else
                    GroupNodes.Add(node);

                // A repeated group name replaces the map entry, but both nodes stay in the tree.
                nodeMap[groupName] = node;

                return node;
            }

            public override GroupNode AddAlarmGroupNode(string groupName, string description)
            {
                if (Tree == null)
                    return null;

                DB_AlarmGroupNode node = new DB_AlarmGroupNode(groupName, description);
                node.Image = Icons.Alarm.Img;
                // Alarm groups are appended without sorting, so after a rebuild they follow all
                // data groups.
                GroupNodes.Add(node);

                nodeMap[groupName] = node;

                return node;
            }
        }

        /// <summary>
        /// Data group node whose children are DB_ChannelNode entries, registered in the shared map
        /// as they are added.
        /// </summary>
        public class DB_GroupNode : GroupNode
        {
            public LORBEREX.Dialogs.CrptDialog rtTrend;

            public DB_GroupNode(string text, string description)
                : base(text, description)
            {
            }

            public override ChannelNode AddChildNode(string name, string topic, string description, string ioType)
            {
                if (this == null)
                    return null;

                // The constructor takes description before ioType and passes them to ChannelNode
                // in the opposite order.
                DB_ChannelNode childNode = new DB_ChannelNode(name, topic, description, ioType);
                childNode.Image = Icons.ChannelData.Img;
                Nodes.Add(childNode);

                string groupName = Text;
                // A channel with topic "T1" in group "Pumps" is stored as "Pumps\T1", the key
                // GetNode builds from the same two strings.
                string key = groupName + @"\" + topic;
                DBTreeControlModel.Instance.NodeMap[key] = childNode;

                return childNode;
            }
        }

        public class DB_AlarmGroupNode : DB_GroupNode
        {
            public DB_AlarmGroupNode(string text, string description)
                : base(text, description)
            {
            }

            public ChannelNode AddAlarmChildNode(string name, string topic, string description2, string ioType)
            {
                if (this == null)
                    return null;

                DB_AlarmChannelNode childNode = new DB_AlarmChannelNode(name, topic, description2, ioType);
                Nodes.Add(childNode);

                string groupName = Text;
                string key = groupName + @"\" + topic;
                DBTreeControlModel.Instance.NodeMap[key] = childNode;

                // A condition text that starts with "[" gets the on/off icon; any other text gets
                // the analog icon.
                if (description2.StartsWith("["))
                {
                    childNode.Image = Icons.Tag_OnOff.Img;
                }
                else
                {
                    childNode.Image = Icons.Tag_Analog.Img;
                }

                return childNode;
            }
        }

        /// <summary>
        /// 데이터베이스 프로젝트용 채널 노드
        /// </summary>
        public class DB_ChannelNode : ChannelNode
        {
            private string _value;
            private string _lastValue;
            private string _dateTime;

            /// <summary>
            /// For "VT_BOOL" channels the raw text is shown as "0" → "OFF", null or empty → empty,
            /// any other text such as "1" → "ON"; other types return the raw text.
            /// </summary>
            public string Value
            {
                get 
                {
                    if (IOType == "VT_BOOL")
                    {
                        if(_value == "0")
                            return "OFF";
                        else if(string.IsNullOrEmpty(_value))
                            return string.Empty;
                        else
                            return "ON";

                    }
                    else
                    {
                        return _value; 
                    }
                
                }
                set
                {
                    // Each assignment moves the previous value into LastValue: setting "12" and
                    // then "15" leaves Value "15" and LastValue "12".
                    _lastValue = _value;
                    _value = value;
                }
            }

            /// <summary>
            /// Read-only; it changes only through the Value setter and Clear, and uses the same
            /// "VT_BOOL" mapping as Value.
            /// </summary>
            public string LastValue
            {
                get {
                        if (IOType == "VT_BOOL")
                        {
                            if (_lastValue == "0")
                                return "OFF";
                            else if (string.IsNullOrEmpty(_lastValue))
                                return string.Empty;
                            else
                                return "ON";

                        }
                        else
                        {
                            return _lastValue;
                        }
                }
            }

            public string DateTime
            {
                get { return _dateTime; }
                set { _dateTime = value; }
            }

            public DB_ChannelNode(string text, string topic, string description, string ioType)
                : base(text, topic, ioType, description)
            {
                // Starting from empty strings makes boolean channels show nothing instead of "ON"
                // until a value is set.
                _value = _lastValue = _dateTime = string.Empty;
            }

            public void Clear()
            {
                _value = _lastValue = _dateTime = string.Empty;
            }
        }

        public class DB_AlarmChannelNode : DB_ChannelNode
        {
            private bool _alarmState = false;

            public bool AlarmState
            {
                get { return _alarmState; }
                set { _alarmState = value; }
            }

            /// <summary>
            /// Gives the alarm icon only while AlarmState is true; null means the alarm column
            /// shows no icon.
            /// </summary>
            public Image StateImage
            {
                get
                {
                    if (AlarmState)
                        return Icons.AlarmState_On.Img;

                    return null;
                }
            }

            public string cpOperator;
            public float cpValue;

            public bool lastState;

            public DB_AlarmChannelNode(string text, string topic, string description2, string ioType)
                : base(text, topic, string.Empty, ioType)
            {
                this._alarmState = false;

                this.Description2 = description2;
                // Parsed as the recording parses its alarm conditions: "> 50" or ">50" gives ">"
                // and 50; an unparsable number clears the operator and sets -9999.
                LORBEREX.Actions.ConditionExp condition = new LORBEREX.Actions.ConditionExp(description2);
                cpOperator = condition.Operator;
                cpValue = condition.cpValue;
            }
        }

        #region Common Method
        public void Clear()
        {
            dbTreeControlModel.ClearProjectNode();
        }


        /// <summary>
        /// Clears the project node's children when one exists, otherwise every root node, together
        /// with the whole key map.
        /// </summary>
        public void ClearGroupNodes()
        {
            dbTreeControlModel.GroupNodes.Clear();
            dbTreeControlModel.NodeMap.Clear();
        }

        /// <summary>
        /// Each new project node switches the control back to hidden columns.
        /// </summary>
        public DBProjectNode AddProjectNode(string projectName)
        {
            DBProjectNode projectNode = dbTreeControlModel.AddProjectNode(projectName);
            HideTreeDBColumns();
            return projectNode;
        }

        public GroupNode AddGroupNode(string gName)
        {
            return dbTreeControlModel.AddGroupNode(gName, string.Empty);
        }

        public GroupNode AddGroupNode(string gName, string updateRate)
        {
            return dbTreeControlModel.AddGroupNode(gName, updateRate);
        }

        public GroupNode AddAlarmGroupNode(string gName)
        {
            return dbTreeControlModel.AddAlarmGroupNode(gName, string.Empty);
        }

        public GroupNode AddAlarmGroupNode(string gName, string updateRate)
        {
            return dbTreeControlModel.AddAlarmGroupNode(gName, updateRate);
        }

        /// <summary>
        /// Does nothing for projects that are not DatabaseProject; otherwise clears the project
        /// node too, so RebuildGroupNodes then adds a fresh one with the project's name.
        /// </summary>
        public void RebuildTree(ProjectManager.Projects.Project project)
        {
            dproject = project as ProjectManager.Projects.JS.DatabaseProject;
            if (dproject == null)
                return;

            Clear();

            RebuildGroupNodes(project);

        }

        /// <summary>
        /// Rebuilds only the groups, keeping an existing project node, so data groups are added in
        /// sorted order and alarm groups after them.
        /// </summary>
        public void RebuildGroupNodes(ProjectManager.Projects.Project project)
        {
            ProjectManager.Projects.JS.DatabaseProject dp = project as ProjectManager.Projects.JS.DatabaseProject;
            if (dp == null)
                return;

            ClearGroupNodes();

            if(dbTreeControlModel.DBProjectNode == null)
                AddProjectNode(project.Name);

            DB_GroupNode groupNode;
            foreach (var group in dp.groupLists)
            {
                // Relies on the DB model's override returning DB_GroupNode, and an alarm group on
                // the alarm override returning DB_AlarmGroupNode.
                groupNode = AddGroupNode(group.name, group.updateRate) as DB_GroupNode;
                foreach (var tag in group.channelList)
                {
                    groupNode.AddChildNode(tag.nickname, tag.topic, tag.description, tag.ioType);
                }
            }

            DB_AlarmGroupNode alarmNode;
            foreach (var group in dp.alarmLists)
            {
                alarmNode = AddAlarmGroupNode(group.name, group.updateRate) as DB_AlarmGroupNode;
                foreach (var tag in group.channelList)
                {
                    alarmNode.AddAlarmChildNode(tag.nickname, tag.topic, tag.description2, tag.ioType);
                }
            }

            dbTreeControlModel.Tree.ExpandAll();
        }

        /// <summary>
        /// An empty or null topic looks up the group itself by name; otherwise the key is
        /// "group\topic". Returns null when no such key was registered.
        /// </summary>
        public Node GetNode(string groupName, string topic)
        {
            string key = groupName;
            if (!string.IsNullOrEmpty(topic))
                key += @"\" + topic;

            if (dbTreeControlModel.NodeMap.ContainsKey(key))
                return dbTreeControlModel.NodeMap[key];
                
            return null;
        }
        #endregion

        /// <summary>
        /// Shows and hides must go through these methods, because the flag, columns and grid lines
        /// are changed together and row drawing and visibility read the flag.
        /// </summary>
        public void ShowTreeDBColumns()
        {
            isShowTreeColumns = true;
            dbTreeControlModel.Tree.UseColumns = true;
            dbTreeControlModel.Tree.GridLineStyle = GridLineStyle.Horizontal | GridLineStyle.Vertical;
        }

        public void HideTreeDBColumns()
        {
            isShowTreeColumns = false;
            dbTreeControlModel.Tree.UseColumns = false;
            dbTreeControlModel.Tree.GridLineStyle = GridLineStyle.None;
        }
    }
}
