// Stand-in for the Aga.Controls tree-grid library (TreeViewAdv), which is not available here:
// the node controls that draw one value of a row. Each reads the public property named by
// DataPropertyName from the row's Node by reflection (a missing property draws blank) and the
// editable ones write the edited value back to it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public class NodeEventArgs : EventArgs
    {
        internal NodeEventArgs(TreeNodeAdv node) => Node = node;

        public TreeNodeAdv Node { get; }
    }

    public class NodeControlValueEventArgs : NodeEventArgs
    {
        internal NodeControlValueEventArgs(TreeNodeAdv node, object value) : base(node) => Value = value;

        public object Value { get; set; }
    }

    public class DrawEventArgs : NodeEventArgs
    {
        internal DrawEventArgs(TreeNodeAdv node, Font font, Color textColor) : base(node)
        {
            Font = font;
            TextColor = textColor;
        }

        public Color TextColor { get; set; }
        public Font Font { get; set; }
        public Brush BackgroundBrush { get; set; }
    }

    public abstract class NodeControl
    {
        public TreeColumn ParentColumn { get; set; }
        public int LeftMargin { get; set; }
        public IToolTipProvider ToolTipProvider { get; set; }

        public event EventHandler<NodeControlValueEventArgs> IsVisibleValueNeeded;

        // Asked on every layout; a handler that leaves Value alone keeps the control shown.
        internal bool IsVisibleFor(TreeNodeAdv node)
        {
            if (IsVisibleValueNeeded == null) return true;
            NodeControlValueEventArgs args = new NodeControlValueEventArgs(node, true);
            IsVisibleValueNeeded(this, args);
            return !(args.Value is bool) || (bool)args.Value;
        }

        internal abstract int MeasureWidth(TreeNodeAdv node, TreeViewAdv tree);

        internal abstract void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, TreeViewAdv tree);
    }

    public abstract class BindableControl : NodeControl
    {
        private static readonly Dictionary<KeyValuePair<Type, string>, PropertyInfo> Properties =
            new Dictionary<KeyValuePair<Type, string>, PropertyInfo>();

        public string DataPropertyName { get; set; }
        public bool IncrementalSearchEnabled { get; set; }

        private PropertyInfo FindProperty(object target)
        {
            if (target == null || string.IsNullOrEmpty(DataPropertyName)) return null;
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(target.GetType(), DataPropertyName);
            lock (Properties)
            {
                PropertyInfo p;
                if (!Properties.TryGetValue(key, out p))
                {
                    // Most derived declaration first, so a property hidden with 'new' is not
                    // ambiguous.
                    for (Type t = key.Key; t != null && p == null; t = t.BaseType)
                        p = t.GetProperty(DataPropertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    Properties[key] = p;
                }
                return p;
            }
        }

        internal object GetValue(TreeNodeAdv node)
        {
            PropertyInfo p = FindProperty(node.Tag);
            return p != null && p.CanRead && p.GetIndexParameters().Length == 0 ? p.GetValue(node.Tag, null) : null;
        }

        internal void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo p = FindProperty(node.Tag);
            if (p == null || !p.CanWrite) return;
            try
            {
                if (value != null && !p.PropertyType.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
                p.SetValue(node.Tag, value, null);
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            node.Tree.Invalidate();
        }
    }

    public class NodeIcon : BindableControl
    {
        public ImageScaleMode ScaleMode { get; set; }

        internal override int MeasureWidth(TreeNodeAdv node, TreeViewAdv tree)
        {
            Image img = GetValue(node) as Image;
            return img == null ? 0 : img.Width;
        }

        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, TreeViewAdv tree)
        {
            // Clip: natural size, centred in the row height; the tree clips drawing to the cell.
            Image img = GetValue(node) as Image;
            if (img != null)
                g.DrawImage(img, new Rectangle(bounds.X, bounds.Y + (bounds.Height - img.Height) / 2, img.Width, img.Height));
        }
    }

    public abstract class InteractiveControl : BindableControl
    {
        public bool EditEnabled { get; set; }
    }

    public class NodeCheckBox : InteractiveControl
    {
        private const int BoxSize = 13;

        internal override int MeasureWidth(TreeNodeAdv node, TreeViewAdv tree) => BoxSize + 2;

        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, TreeViewAdv tree)
        {
            object v = GetValue(node);
            ButtonState state = (v is bool && (bool)v) ? ButtonState.Checked : ButtonState.Normal;
            if (!EditEnabled) state |= ButtonState.Inactive;
            ControlPaint.DrawCheckBox(g, new Rectangle(bounds.X, bounds.Y + (bounds.Height - BoxSize) / 2, BoxSize, BoxSize), state);
        }

        internal void Toggle(TreeNodeAdv node)
        {
            object v = GetValue(node);
            SetValue(node, !(v is bool && (bool)v));
        }
    }

    public abstract class BaseTextControl : InteractiveControl
    {
        public bool EditOnClick { get; set; }
        public Font Font { get; set; }
        public HorizontalAlignment TextAlign { get; set; }
        public StringTrimming Trimming { get; set; }

        public event EventHandler<DrawEventArgs> DrawText;

        internal string GetText(TreeNodeAdv node) => Convert.ToString(GetValue(node)) ?? string.Empty;

        internal override int MeasureWidth(TreeNodeAdv node, TreeViewAdv tree)
        {
            return TextRenderer.MeasureText(GetText(node), Font ?? tree.Font).Width + 2;
        }

        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, TreeViewAdv tree)
        {
            bool selected = node.IsSelected;
            bool focused = tree.Focused;
            DrawEventArgs args = new DrawEventArgs(node, Font ?? tree.Font,
                selected && focused ? SystemColors.HighlightText : tree.ForeColor);
            DrawText?.Invoke(this, args);
            if (args.BackgroundBrush != null)
                g.FillRectangle(args.BackgroundBrush, bounds);
            else if (selected && !tree.FullRowSelect)
                g.FillRectangle(focused ? SystemBrushes.Highlight : SystemBrushes.ControlLight, bounds);
            using (StringFormat sf = TreeViewAdv.TextFormat(TextAlign, Trimming))
            using (Brush brush = new SolidBrush(args.TextColor))
            {
                g.DrawString(GetText(node), args.Font ?? tree.Font, brush, bounds, sf);
            }
        }

        // The in-place editor over bounds; TreeViewAdv wires its keys and focus.
        internal abstract Control CreateEditor(TreeNodeAdv node, TreeViewAdv tree, Rectangle bounds);

        internal abstract object EditorValue(Control editor);
    }

    public class NodeTextBox : BaseTextControl
    {
        internal override Control CreateEditor(TreeNodeAdv node, TreeViewAdv tree, Rectangle bounds)
        {
            EditorTextBox box = new EditorTextBox();
            box.Font = Font ?? tree.Font;
            box.TextAlign = TextAlign;
            box.Text = GetText(node);
            box.Bounds = bounds;
            box.SelectAll();
            return box;
        }

        internal override object EditorValue(Control editor) => editor.Text;
    }

    public class NodeComboBox : BaseTextControl
    {
        public List<object> DropDownItems { get; } = new List<object>();
        public int EditorWidth { get; set; }

        internal override Control CreateEditor(TreeNodeAdv node, TreeViewAdv tree, Rectangle bounds)
        {
            EditorComboBox box = new EditorComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Font = Font ?? tree.Font;
            box.Items.AddRange(DropDownItems.ToArray());
            int widest = bounds.Width;
            foreach (object item in DropDownItems)
                widest = Math.Max(widest, TextRenderer.MeasureText(Convert.ToString(item), box.Font).Width + SystemInformation.VerticalScrollBarWidth + 4);
            box.Bounds = new Rectangle(bounds.X, bounds.Y, EditorWidth > 0 ? EditorWidth : bounds.Width, bounds.Height);
            box.DropDownWidth = widest;
            string value = GetText(node);
            for (int i = 0; i < box.Items.Count; i++) if (Convert.ToString(box.Items[i]) == value) box.SelectedIndex = i;
            return box;
        }

        internal override object EditorValue(Control editor) => ((ComboBox)editor).SelectedItem ?? editor.Text;
    }

    // Enter and Escape reach the editor's KeyDown instead of the form's Accept/Cancel buttons.
    internal class EditorTextBox : TextBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Enter || keyData == Keys.Escape || base.IsInputKey(keyData);
        }
    }

    internal class EditorComboBox : ComboBox
    {
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Enter || keyData == Keys.Escape || base.IsInputKey(keyData);
        }
    }
}
