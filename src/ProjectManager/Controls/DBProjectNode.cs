/*
 * A plain tree node that carries only its trimmed text and no other data.
 */
using System;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace ProjectManager.Controls
{
    public class DBProjectNode : Node
    {
        public DBProjectNode(string text) : base(text.Trim())
        {
        }
    }
}
