// Stand-in for the Aga.Controls tree-grid library (TreeViewAdv), which is not available here:
// the model side. A TreeModel holds a hidden root node; the nodes added to TreeModel.Nodes are its
// children, so their Parent is that root. Worker threads change the model, so every change of a
// child collection is made under one lock, and the trees showing the model are told afterwards.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace Aga.Controls.Tree
{
    public class Node
    {
        // One lock for all models and the trees showing them: taken for every structural change
        // and while a tree walks or paints the model.
        internal static readonly object SyncRoot = new object();

        private readonly NodeCollection _nodes;
        private string _text;
        private Image _image;
        private bool _isChecked;

        public Node(string text)
        {
            _text = text;
            _nodes = new NodeCollection(this);
        }

        // Set only on the hidden root of a TreeModel.
        internal TreeModel Model { get; set; }

        public string Text { get => _text; set { _text = value; NotifyModel(false); } }
        public Image Image { get => _image; set { _image = value; NotifyModel(false); } }
        public bool IsChecked { get => _isChecked; set { _isChecked = value; NotifyModel(false); } }
        public Node Parent { get; internal set; }
        public Collection<Node> Nodes => _nodes;
        public virtual bool IsLeaf => false;

        internal void NotifyModel(bool structure)
        {
            Node n = this;
            lock (SyncRoot) while (n.Parent != null) n = n.Parent;
            n.Model?.OnChanged(structure);
        }
    }

    // Keeps Parent in step with membership and tells the model after each change (outside the
    // lock, so a tree may post its repaint without holding it).
    internal class NodeCollection : Collection<Node>
    {
        private readonly Node _owner;

        public NodeCollection(Node owner) => _owner = owner;

        protected override void InsertItem(int index, Node item)
        {
            item.Parent?.Nodes.Remove(item);
            lock (Node.SyncRoot)
            {
                item.Parent = _owner;
                base.InsertItem(Math.Min(index, Count), item);
            }
            _owner.NotifyModel(true);
        }

        protected override void RemoveItem(int index)
        {
            lock (Node.SyncRoot)
            {
                this[index].Parent = null;
                base.RemoveItem(index);
            }
            _owner.NotifyModel(true);
        }

        protected override void ClearItems()
        {
            lock (Node.SyncRoot)
            {
                foreach (Node n in this) n.Parent = null;
                base.ClearItems();
            }
            _owner.NotifyModel(true);
        }
    }

    public class TreeModel
    {
        private readonly Node _root = new Node(string.Empty);

        public TreeModel() => _root.Model = this;

        public Collection<Node> Nodes => _root.Nodes;
        internal Node Root => _root;

        // true: nodes were added or removed; false: only something shown changed.
        internal event Action<bool> Changed;

        internal void OnChanged(bool structure)
        {
            Changed?.Invoke(structure);
        }
    }
}
