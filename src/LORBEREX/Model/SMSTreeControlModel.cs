/*
 * Keeps two tree views, one for periodic reports (CRPT) and one for alarms, each fed by its own
 * TreeModel with one group root whose children are device nodes holding message nodes. The
 * constructor that takes trees wires the models and tracks the summed column widths of each tree.
 * RebuildTree or AddGroupNodes must run before AddNode_CRPT or AddNode_Alarm, which return null
 * while no group root exists. Each add also records the new nodes in shared maps and asks the main
 * form's SMS tree to expand the new device node.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Aga.Controls.Tree;
using LORBEREX;
using LORBEREX.Forms;
using ProjectManager.Controls;



namespace LORBEREX.Model
{
    /// <summary>
    /// for content of treeView in structure TreeNode.
    /// singleton instance
    /// </summary>
    public class SMSTreeControlModel
    {
        #region Field Declarations

        private TreeViewAdv _tree_CRPT;                   //從主表單傳過來的tvCRPT物件
        private TreeViewAdv _tree_ALARM;                  //從主表單傳過來的tvAlarm物件

        private TreeModel _model_CRPT;                    //treeview物件 For CRPT tree
        private TreeModel _model_ALARM;                   //treeview物件 For Alarm tree

        private Node _crptGroup;                            //配合tvCRPT所建立的節點
        
        private Node _alarmGroup;                           //配合tvAlarm所建立的節點
        /// <summary>
        /// Replaced by every AddNode_CRPT call, so it holds only the most recently added device
        /// node.
        /// </summary>
        private Node _crptDid;                              //(Device_ID)節點 For CRPT tree

        /// <summary>
        /// Replaced by every AddNode_Alarm call in the same way.
        /// </summary>
        private Node _alarmDid;                             //(Device_ID)節點 For Alarm tree

        private int _rowWidth_CRPT;                       //紀錄欄的寬度 For CRPT tree

        private int _rowWidth_ALARM;                      //紀錄欄的寬度 For Alarm tree

        /// <summary>
        /// Shared by both trees; keys carry a "CRPT;" or "ALARM;" prefix, so device "D7" gives
        /// "CRPT;D7" and "ALARM;D7" without collision.
        /// </summary>
        private Dictionary<string, Node> _midMap;
        /// <summary>
        /// Maps a DeviceID to the newest device node created for it in the CRPT tree.
        /// </summary>
        private Dictionary<string, Node> crpt_didMap;
        /// <summary>
        /// Same mapping for the alarm tree.
        /// </summary>
        private Dictionary<string, Node> alarm_didMap;

        #endregion

        #region static member declarations

        
        /// <summary>
        /// Each constructor overwrites it, so the instance built last wins.
        /// </summary>
        public static SMSTreeControlModel Instance;

        #endregion

        #region Constructors

        #region SMSTreeControlModel

        /// <summary>
        /// Default constructor with no args
        /// </summary>
        public SMSTreeControlModel()
        {
            // With no trees, the maps stay null, every clear or add method returns early, and both
            // add methods return null.
            Instance = this;
            _tree_CRPT = null;      // 這一行多餘，因為初始設定之前均為 null
            _tree_ALARM = null;     // 這一行多餘，因為初始設定之前均為 null

            _model_CRPT = null;     // 這一行多餘，因為初始設定之前均為 null
            _model_ALARM = null;    // 這一行多餘，因為初始設定之前均為 null

            _crptGroup = null;      // 這一行多餘，因為初始設定之前均為 null
            _alarmGroup = null;     // 這一行多餘，因為初始設定之前均為 null

            _rowWidth_CRPT = 0;
            _rowWidth_ALARM = 0;

            _midMap = null;
            crpt_didMap = null;
            alarm_didMap = null;
        }

        /// <summary>
        /// Both trees must be non-null, since their Model is set and their column events are
        /// subscribed here.
        /// </summary>
        public SMSTreeControlModel(TreeViewAdv crptTree, TreeViewAdv almTree)
        {
            Instance = this;
            _tree_CRPT = crptTree;
            _tree_ALARM = almTree;

            _model_CRPT = new TreeModel();
            _model_ALARM = new TreeModel();

            _tree_CRPT.Model = _model_CRPT;
            _tree_ALARM.Model = _model_ALARM;

            _midMap = new Dictionary<string, Node>();
            crpt_didMap = new Dictionary<string, Node>();
            alarm_didMap = new Dictionary<string, Node>();

            // 群組名稱欄位寬度事件
            _tree_CRPT.ColumnWidthChanged += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.TreeCrpt_ColumnWidthChanged);
            // Keeps the stored row widths in step with any later column resize.
            _tree_ALARM.ColumnWidthChanged += new System.EventHandler<Aga.Controls.Tree.TreeColumnEventArgs>(this.TreeAlarm_ColumnWidthChanged);

            // 計算群組名稱欄位寬度
            this.TreeCrpt_ColumnWidthChanged(null, null);
            // Called directly with nulls so the widths are correct before any resize event fires.
            this.TreeAlarm_ColumnWidthChanged(null, null);
        }

        #endregion

        #endregion

        #region event handler

        /// <summary>
        /// 修改欄位事件處理序
        /// </summary>
        private void TreeCrpt_ColumnWidthChanged(object sender, TreeColumnEventArgs e)
        {
            // Sums every column's width, e.g. columns of 120, 80 and 60 give 260.
            int width = 0;
            foreach (TreeColumn column in _tree_CRPT.Columns)
            {
                width += column.Width;
            }
            this._rowWidth_CRPT = width;
        }
        /// <summary>
        /// 修改欄位事件處理序
        /// </summary>
        private void TreeAlarm_ColumnWidthChanged(object sender, TreeColumnEventArgs e)
        {
            // Same summation for the alarm tree's columns.
            int width = 0;
            foreach (TreeColumn column in _tree_ALARM.Columns)
            {
                width += column.Width;
            }
            this._rowWidth_ALARM = width;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the static Instance, which is this object only if no later instance has been
        /// constructed.
        /// </summary>
        public SMSTreeControlModel SMSTree
        {
            get { return Instance; }
        }

        public Node CRPT_Group
        {
            get { return _crptGroup; }
        }

        public Node ALARM_Group
        {
            get { return _alarmGroup; }
        }

        public Node ALARM_Device_ID
        {
            get { return _alarmDid; }
        }

        public Node CRPT_Device_ID
        {
            get { return _crptDid; }
        }

        /// <summary>
        /// 儲存回傳之Message ID和節點的對應關係
        /// 以方便之後自動產生的回傳訊息，得以找到產生變數的來源節點
        /// </summary>
        public Dictionary<string, Node> MIDMap
        {
            // Values are the message nodes added last for each prefixed device key.
            get { return _midMap; }
        }

        public Dictionary<string, Node> CRPT_DIDMap
        {
            get { return crpt_didMap; }
        }

        public Dictionary<string, Node> ALARM_DIDMap
        {
            get { return alarm_didMap; }
        }

        public int RowWidth_CRPT
        {
            get { return _rowWidth_CRPT; }
        }

        public int RowWidth_ALARM
        {
            get { return _rowWidth_ALARM; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 清除類別層級(class level)的集合物件，群組節點變數，次數統計變數等物件。
        /// </summary>
        public void Clear()
        {
            // Removes the group roots from both models too, but _crptGroup and _alarmGroup still
            // reference the detached nodes until AddGroupNodes replaces them.
            if (_tree_ALARM == null || _tree_CRPT == null) return;

            this.MIDMap.Clear();
            this.CRPT_DIDMap.Clear();
            this.ALARM_DIDMap.Clear();

            this._model_CRPT.Nodes.Clear();
            this._model_ALARM.Nodes.Clear();
        }

        /// <summary>
        /// 清除群組節點的子項，集合物件，群組節點變數，次數統計變數等物件。
        /// </summary>
        public void ClearChildNodes()
        {
            // Unlike Clear, keeps both group roots in the view and empties only their children, so
            // nodes can be added again at once.
            if (_tree_ALARM == null || _tree_CRPT == null || _crptGroup == null || _alarmGroup==null) return;

            this.MIDMap.Clear();
            this.CRPT_DIDMap.Clear();
            this.ALARM_DIDMap.Clear();

            this._crptGroup.Nodes.Clear();
            this._alarmGroup.Nodes.Clear();
        }

        /// <summary>
        /// 清除主畫面treeview的樹狀結構，重新再建立群組節點和所屬子項。
        /// </summary>
        public void RebuildTree()
        {
            // Must come first: without Clear, AddGroupNodes would add a second pair of group roots
            // beside the old ones.
            this.Clear();                               // 清除類別層級(class level)的集合物件，群組節點變數，次數統計變數等物件。
            this.AddGroupNodes("Periodic Report Group", "Alarm Event Group");     // 將（定期報告、警報）群組兩個Node物件加入treeview的Nodes
        }
        
        /// <summary>
        /// 將（定期報告、警報）群組兩個Node物件加入treeview的Nodes
        /// </summary>
        /// <param name="crptGroupName">定期報告群組名稱</param>
        /// <param name="alarmGroupName">警報群組名稱</param>
        public void AddGroupNodes(string crptGroupName, string alarmGroupName)
        {
            // Every successful call creates new group roots and appends them, so calling it twice
            // without Clear leaves two roots per tree.
            if (_tree_ALARM == null || _tree_CRPT == null) return;

            this._crptGroup = new SMS_CRPTGroupNode(crptGroupName);
            this._alarmGroup = new SMS_AlarmGroupNode(alarmGroupName);

            //設定群組節點圖示!!
            this._crptGroup.Image = ProjectManager.Controls.Icons.GroupView.Img;
            this._alarmGroup.Image = ProjectManager.Controls.Icons.Alarm.Img;

            // 群組節點加入treeview
            this._model_CRPT.Nodes.Add(this._crptGroup);

            // From here on AddNode_CRPT and AddNode_Alarm can attach device nodes under these
            // roots.
            this._model_ALARM.Nodes.Add(this._alarmGroup);
        }

        //--for CRPT tree
        /// <summary>
        /// 根據參數傳入節點集合加入主樹狀結構中
        /// 代表所有接收到的次數記錄在此。
        /// </summary>
        public Node AddNode_CRPT(string DeviceID,string mId, string msg, System.DateTime dt, string phoneNo)
        {
            // 先行判斷物件是否已為null
            // System.ArgumentNullException
            if (_tree_CRPT == null || _crptGroup == null) return null;

            // The message node goes under a fresh device node; every call creates a new device
            // node even for a DeviceID already shown.
            SMS_CRPTNode crptNode = new SMS_CRPTNode(mId, msg, dt, phoneNo);

            //********************【拓樹狀結構】********************
            //【往下拓展下一層--Device ID】
            _crptDid = new Node( DeviceID );

            //【往左拓展節點的追蹤】
            string key = "CRPT;" + DeviceID;
            // Overwrites any earlier entry for the same device, so the maps always hold the newest
            // nodes.
            this.MIDMap[key] = crptNode;
            this.CRPT_DIDMap[DeviceID] = this.CRPT_Device_ID;

            //【顯示Device ID 節點】
            CRPT_Device_ID.Image = ProjectManager.Controls.Icons.ChannelData.Img;
            // Index 0 puts the newest device at the top of the group.
            CRPT_Group.Nodes.Insert(0, CRPT_Device_ID);
            //【往左拓展最終一層--Message ID】
            CRPT_Device_ID.Nodes.Add(crptNode);


            // Expands only after the message node is attached, so its new child is shown.
            Globals.MainForm.SMSTree.CrptTreeNode_Expand(this.CRPT_Device_ID);

            return crptNode;
        }

        //--for ALARM tree
        /// <summary>
        /// 根據參數傳入節點集合加入主樹狀結構中
        /// 代表所有接收到的次數記錄在此。
        /// </summary>
        public Node AddNode_Alarm(string DeviceID,string mid, string msg, System.DateTime dt, string phoneNo)
        {
            // 先行判斷物件是否已為null
            // System.ArgumentNullException
            if (_tree_ALARM == null || _alarmGroup == null) return null;

            // Mirrors AddNode_CRPT for the alarm tree, using the "ALARM;" key prefix and the
            // analog tag icon.
            SMS_AlarmNode alarmNode = new SMS_AlarmNode(mid, msg, dt, phoneNo);

            //********************【拓樹狀結構】********************
            //【往下拓展下一層--Device ID】
            _alarmDid = new Node( DeviceID );    

            //【往左拓展節點的追蹤】
            string key = "ALARM;" + DeviceID;
            // As in the CRPT tree, a repeated DeviceID overwrites its map entries with the newest
            // nodes.
            this.MIDMap[key] = alarmNode;
            this.ALARM_DIDMap[DeviceID] = this.ALARM_Device_ID;

            //【顯示Device ID 節點】
            ALARM_Group.Nodes.Insert(0, ALARM_Device_ID);
            // Setting the icon after insertion still applies, because the inserted object is the
            // same node.
            ALARM_Device_ID.Image = ProjectManager.Controls.Icons.Tag_Analog.Img;
            //【往左拓展最終一層--Message ID】
            ALARM_Device_ID.Nodes.Add(alarmNode);
            
            // Expands the device node after its message child is added.
            Globals.MainForm.SMSTree.AlarmTreeNode_Expand(this.ALARM_Device_ID);

            return alarmNode;
        }

        #endregion

    }
}
