// Stand-in for the OPC DA client library, which is not available here: browsing the simulated
// server's address space. Dots in an item ID separate the branches; the last part is the tag.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ICPDAS.OPC.NET
{
    public class ServerTreeBrowser
    {
        private readonly ICPDAS_OPCServer server;
        private readonly Dictionary<TreeNode, string> leaves = new Dictionary<TreeNode, string>();
        private TreeNode[] root;

        public ServerTreeBrowser(ICPDAS_OPCServer server)
        {
            this.server = server;
        }

        public void CreateTreeNode()
        {
            if (server == null || !server.IsConnected)
                throw new InvalidOperationException("The OPC server is not connected.");

            List<TreeNode> top = new List<TreeNode>();
            Dictionary<string, TreeNode> branches = new Dictionary<string, TreeNode>();
            leaves.Clear();

            foreach (SimTag tag in TagFile.Tags())
            {
                string[] parts = tag.ItemID.Split('.');
                TreeNode parent = null;
                string path = null;
                for (int i = 0; i < parts.Length - 1; i++)
                {
                    path = (path == null) ? parts[i] : path + "." + parts[i];
                    TreeNode branch;
                    if (!branches.TryGetValue(path, out branch))
                    {
                        branch = new TreeNode(parts[i]);
                        AddNode(top, parent, branch);
                        branches.Add(path, branch);
                    }
                    parent = branch;
                }

                TreeNode leaf = new TreeNode(parts[parts.Length - 1]);
                AddNode(top, parent, leaf);
                leaves.Add(leaf, tag.ItemID);
            }

            root = (top.Count == 0) ? null : top.ToArray();
        }

        private static void AddNode(List<TreeNode> top, TreeNode parent, TreeNode node)
        {
            if (parent == null)
                top.Add(node);
            else
                parent.Nodes.Add(node);
        }

        // The top level nodes, null when the server has no tags.
        public TreeNode[] Root()
        {
            return root;
        }

        // True for a tag, false for a branch.
        public bool TagorBranch(TreeNode node)
        {
            return node != null && leaves.ContainsKey(node);
        }

        // The full item ID of a tag node.
        public string TagName(TreeNode node)
        {
            string itemId;
            return (node != null && leaves.TryGetValue(node, out itemId)) ? itemId : null;
        }
    }
}
