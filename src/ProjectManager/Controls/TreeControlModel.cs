/*
 * Keeps a TreeViewAdv together with the TreeModel it displays, and adds and finds group, topic and
 * condition nodes in it. Every add and find works on GroupNodes: the project node's children when
 * one is set, the model's root nodes otherwise. Setting DBProjectNode therefore changes where
 * later nodes go. RowWidth keeps the total column width and is refreshed whenever a column is
 * resized.
 */
using System;
using Aga.Controls.Tree;

namespace ProjectManager.Controls
{
    public class TreeControlModel
    {
        private TreeViewAdv _tree;
        private TreeModel _model;

        private DBProjectNode _dbProjectNode;
        private GroupNode _currGroupNode;

        /// <summary>
        /// Sum of all column widths, read by row drawing to shade the full row.
        /// </summary>
        private int _rowWidth;
        #region Class Default Implementations
        /// <summary>
        /// With no tree view, the add methods return null without adding anything.
        /// </summary>
        public TreeControlModel()
        {
            _tree = null;
            _model = null;

            _dbProjectNode = null;
            _currGroupNode = null;

            _rowWidth = 0;
        }

        public TreeControlModel(TreeViewAdv groupTreeView)
        {
            _tree = groupTreeView;
            _model = new TreeModel();
            // The new empty model is attached to the tree view at once, so nodes added later show
            // without further setup.
            _tree.Model = _model;

            _dbProjectNode = null;
            _currGroupNode = null;

            _tree.ColumnWidthChanged += new EventHandler<TreeColumnEventArgs>(Tree_ColumnWidthChanged);
            // Called directly so RowWidth is set before any column is resized; the handler ignores
            // both arguments.
            Tree_ColumnWidthChanged(null, null);
        }

        /// <summary>
        /// Puts a project node at the root, so groups added afterwards become its children.
        /// </summary>
        public TreeControlModel(TreeViewAdv groupTreeView, string projectName)
            : this(groupTreeView)
        {
            _dbProjectNode = new DBProjectNode(projectName);
            _dbProjectNode.Image = Icons.Database.Img;
            _model.Nodes.Add(_dbProjectNode);
        }
        #endregion

        private void Tree_ColumnWidthChanged(object sender, TreeColumnEventArgs e)
        {
            int rWidth = 0;

            foreach (TreeColumn col in _tree.Columns)
            {
                rWidth += col.Width;
            }

            _rowWidth = rWidth;
        }

        #region Properties and Methods

        public TreeViewAdv Tree
        {
            get { return _tree; }
        }

        public TreeModel Model
        {
            get { return _model; }
        }

        public DBProjectNode DBProjectNode
        {
            get { return _dbProjectNode; }
            set { _dbProjectNode = value; }
        }

        /// <summary>
        /// The level that all add and find methods in this class work on; they look only at direct
        /// children here, never deeper.
        /// </summary>
        public System.Collections.ObjectModel.Collection<Node> GroupNodes
        {
            get
            {
                if (_dbProjectNode == null)
                    return _model.Nodes;
                else
                    return _dbProjectNode.Nodes;
            }
        }
        public int RowWidth { get { return _rowWidth; } }



        public virtual GroupNode AddGroupNode(string groupName, string description)
        {
            if (_tree == null)
                return null;

            GroupNode node = new GroupNode(groupName, description);
            node.Image = Icons.GroupView.Img;

            // Same sorted insert as the DB override: the new group goes before the first existing
            // node whose text sorts after it, or at the end.
            int i = 0;
            for (; i < GroupNodes.Count; i++ )
            {
                if (groupName.CompareTo(GroupNodes[i].Text) < 0)
                    break;
            }

            if (i < GroupNodes.Count)
                GroupNodes.Insert(i, node);
            else
                GroupNodes.Add(node);

            _currGroupNode = node;
            return node;
        }

        /// <summary>
        /// Sorted like a data group and differing only in icon; returns null when no tree view is
        /// attached.
        /// </summary>
        public virtual GroupNode AddAlarmGroupNode(string groupName, string description)
        {
            GroupNode node = AddGroupNode(groupName, description);
            if (node != null)
                node.Image = Icons.Alarm.Img;
            return node;
        }

        /// <summary>
        /// Passes an empty ioType to the full overload.
        /// </summary>
        public TopicNode AddTopicNode(string name, string topic, string description)
        {
            return AddTopicNode(name, topic, string.Empty, description);
        }

        public TopicNode AddTopicNode(string name, string topic, string ioType, string description)
        {
            if (_tree == null)
                return null;

            TopicNode node = new TopicNode(name, topic, ioType, description);

            // Topic nodes are appended at the same level as groups, without sorting.
            GroupNodes.Add(node);

            return node;
        }

        public ConditionNode AddConditionNode(string name, string topic, string Operator, string value, string ioType, string description)
        {
            if (_tree == null)
                return null;

            ConditionNode node = new ConditionNode(name, topic, Operator, value, ioType, description);

            GroupNodes.Add(node);

            return node;
        }

        /// <summary>
        /// Returns the first node at the GroupNodes level whose text matches exactly, or null.
        /// </summary>
        public Node FindNode(string nName)
        {
            foreach (Node node in GroupNodes)
            {
                if (nName == node.Text)
                    return node;
            }

            return null;
        }

        public GroupNode FindGroupNode(string grpName)
        {
            return FindNode(grpName) as GroupNode;
        }

        /// <summary>
        /// Skips nodes that are not TopicNode and returns the first one whose topic matches, or
        /// null.
        /// </summary>
        public TopicNode FindTopicNode(string topic)
        {
            TopicNode tNode;
            foreach (Node node in GroupNodes)
            {
                tNode = node as TopicNode;
                if (tNode != null && topic == tNode.Topic)
                    return tNode;
            }

            return null;
        }

        public ConditionNode FindConditionNode(string topic)
        {
            ConditionNode cNode;
            foreach (Node node in GroupNodes)
            {
                cNode = node as ConditionNode;
                if (cNode != null && topic == cNode.Topic)
                    return cNode;
            }

            return null;
        }
        #endregion
    }
}
