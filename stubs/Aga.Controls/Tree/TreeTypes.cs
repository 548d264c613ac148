// Stand-in for the Aga.Controls tree-grid library (TreeViewAdv), which is not available here:
// columns, the view's node wrapper, enums and event arguments.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    [Flags]
    public enum GridLineStyle
    {
        None = 0,
        Horizontal = 1,
        Vertical = 2,
        HorizontalAndVertical = Horizontal | Vertical
    }

    public enum ImageScaleMode
    {
        Clip
    }

    public enum TreeSelectionMode
    {
        Single,
        Multi
    }

    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }

    public struct NodeControlInfo
    {
        internal NodeControlInfo(NodeControl control) => Control = control;

        public NodeControl Control { get; }
    }

    public class TreeColumn
    {
        private string _header = string.Empty;
        private int _width = 50;
        private bool _isVisible = true;

        internal TreeViewAdv Owner { get; set; }

        public string Header { get => _header; set { _header = value; Owner?.OnColumnsChanged(); } }
        public bool IsVisible { get => _isVisible; set { _isVisible = value; Owner?.OnColumnsChanged(); } }

        public int Width
        {
            get => _width;
            set
            {
                if (_width == value) return;
                _width = value;
                Owner?.OnColumnWidthChanged(this);
            }
        }

        // Bounds for dragging the header edge; MaxColumnWidth 0 = no upper bound.
        public int MinColumnWidth { get; set; }
        public int MaxColumnWidth { get; set; }
        public HorizontalAlignment TextAlign { get; set; }
        public SortOrder SortOrder { get; set; }
        public string TooltipText { get; set; }
        public bool Sortable { get; set; }

        // Current place in the tree's Columns (changes when the user drags a header).
        public int Index => Owner == null ? -1 : Owner.Columns.IndexOf(this);
    }

    internal class TreeColumnCollection : Collection<TreeColumn>
    {
        private readonly TreeViewAdv _owner;

        public TreeColumnCollection(TreeViewAdv owner) => _owner = owner;

        protected override void InsertItem(int index, TreeColumn item)
        {
            item.Owner = _owner;
            base.InsertItem(index, item);
            _owner.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            _owner.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            foreach (TreeColumn c in this) c.Owner = null;
            base.ClearItems();
            _owner.OnColumnsChanged();
        }
    }

    // The view's wrapper of one model node: Tag is the Node. Expansion and selection live here.
    public class TreeNodeAdv
    {
        private bool _expanded;

        internal TreeNodeAdv(TreeViewAdv tree, Node node)
        {
            Tree = tree;
            Node = node;
        }

        internal Node Node { get; }
        internal bool Selected { get; set; }
        internal bool CanExpand => Node.Nodes.Count > 0 && !Node.IsLeaf;

        public object Tag => Node;
        public TreeViewAdv Tree { get; }
        public bool IsSelected { get => Selected; set => Tree.SetSelected(this, value); }
        public ReadOnlyCollection<TreeNodeAdv> Children => Tree.GetChildren(this);

        // Depth below the model's hidden root: a top-level row is 1.
        public int Level
        {
            get
            {
                int level = 0;
                lock (Node.SyncRoot) for (Node n = Node; n.Parent != null; n = n.Parent) level++;
                return level;
            }
        }

        public bool IsExpanded
        {
            get => _expanded;
            set
            {
                if (_expanded == value) return;
                _expanded = value;
                Tree.RequestRefresh(true);
            }
        }

        internal void SetExpandedQuiet(bool value) => _expanded = value;

        public void Expand() => IsExpanded = true;
        public void Collapse() => IsExpanded = false;
        public override string ToString() => Node.Text ?? string.Empty;
    }

    public class TreeColumnEventArgs : EventArgs
    {
        internal TreeColumnEventArgs(TreeColumn column) => Column = column;

        public TreeColumn Column { get; }
    }

    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        internal TreeNodeAdvMouseEventArgs(MouseEventArgs e, TreeNodeAdv node)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; }
    }

    public class TreeViewRowDrawEventArgs : PaintEventArgs
    {
        internal TreeViewRowDrawEventArgs(Graphics graphics, Rectangle clipRect, TreeNodeAdv node, int row, Rectangle rowRect)
            : base(graphics, clipRect)
        {
            Node = node;
            Row = row;
            RowRect = rowRect;
        }

        public TreeNodeAdv Node { get; }
        // Index of the row among all shown rows (not only those on screen), from 0.
        public int Row { get; }
        public Rectangle RowRect { get; }
    }
}
