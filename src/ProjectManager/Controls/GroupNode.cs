/*
 * Represents a group node in an Aga tree that collects ChannelNode children. Each AddChildNode
 * overload builds a ChannelNode from its arguments, gives it the ChannelData icon, appends it to
 * this node's Nodes and returns it. AddAlarmChildNode reuses the full overload, then replaces that
 * icon with an on/off or analog tag icon chosen from description2.
 */
using System;
using Aga.Controls.Tree;

namespace ProjectManager.Controls
{
    public class GroupNode : Node
    {
        private string _description;

        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        /// <summary>
        /// The text is trimmed before the base Node constructor runs, so it must not be null.
        /// </summary>
        public GroupNode(string text, string description)
            : base(text.Trim())
        {
            _description = description;
        }

        public virtual ChannelNode AddChildNode(string name, string topic, string description)
        {
            if (this == null) return null;

            ChannelNode node = new ChannelNode(name, topic, description);
            node.Image = ProjectManager.Controls.Icons.ChannelData.Img;
            this.Nodes.Add(node);
            return node;
        }

        public virtual ChannelNode AddChildNode(string name, string topic, string ioType, string description)
        {
            if (this == null) return null;

            ChannelNode node = new ChannelNode(name, topic, ioType, description);
            node.Image = ProjectManager.Controls.Icons.ChannelData.Img;
            this.Nodes.Add(node);
            return node;
        }

        /// <summary>
        /// This is the only overload that takes the plant number, item number and extra
        /// descriptions. AddAlarmChildNode builds on it.
        /// </summary>
        public ChannelNode AddChildNode(string name, string topic, string ioType, string description,
           string plantNo, string itemNo, string description2, string description3, string description4)
        {
            if (this == null) return null;

            ChannelNode node = new ChannelNode(name, topic, ioType, description,
                plantNo, itemNo, description2, description3, description4);
            
            node.Image = ProjectManager.Controls.Icons.ChannelData.Img;
            this.Nodes.Add(node);
            return node;
        }

        public ChannelNode AddAlarmChildNode(string name, string topic, string ioType, string description,
           string plantNo, string itemNo, string description2, string description3, string description4)
        {
            ChannelNode node = AddChildNode(name, topic, ioType, description,
            plantNo, itemNo, description2, description3, description4);

            // description2 must be non-null. A value starting with "[", such as "[A]", selects
            // Tag_OnOff. Anything else, such as "0-100", selects Tag_Analog. Either choice
            // overwrites the ChannelData image that AddChildNode set.
            if (description2.StartsWith("["))
                node.Image = ProjectManager.Controls.Icons.Tag_OnOff.Img;
            else
                node.Image = ProjectManager.Controls.Icons.Tag_Analog.Img;

            return node;
        }
    }
}
