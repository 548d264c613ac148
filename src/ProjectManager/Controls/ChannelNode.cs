/*
 * Holds the data of one leaf in an Aga tree: a display text with its outer whitespace trimmed,
 * plus topic, I/O type, four descriptions, plant number and item number. Three constructors fill
 * larger and larger subsets of these fields. Any field a constructor leaves out stays null until a
 * property setter assigns it. GroupNode's AddChildNode overloads create these nodes and attach
 * them under a group.
 */
using System;
using Aga.Controls.Tree;

namespace ProjectManager.Controls
{
    public class ChannelNode : Node
    {
        private string _topic;
        private string _ioType;
        private string _description;

        private string _description2;
        private string _description3;
        private string _description4;

        private string _plantNo;
        private string _itemNo;


        public string Topic
        {
            set { _topic = value; }
            get { return _topic; }
        }

        public string IOType
        {
            set { _ioType = value; }
            get { return _ioType; }
        }

        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }

        public string Description2
        {
            set { _description2 = value; }
            get { return _description2; }
        }

        public string Description3
        {
            set { _description3 = value; }
            get { return _description3; }
        }

        public string Description4
        {
            set { _description4 = value; }
            get { return _description4; }
        }

        public string PlantNo
        {
            set { _plantNo = value; }
            get { return _plantNo; }
        }

        public string ItemNo
        {
            set { _itemNo = value; }
            get { return _itemNo; }
        }

        /// <summary>
        /// Condition has no field of its own: it reads and writes _description2, so setting
        /// Condition changes what Description2 returns, and the reverse.
        /// </summary>
        public string Condition
        {
            set { _description2 = value; }
            get { return _description2; }
        }

        /// <summary>
        /// Text is trimmed before the base constructor runs, so it must not be null; for example "
        /// Pump1 " becomes "Pump1". IOType, PlantNo, ItemNo and Description2 to 4 stay null.
        /// </summary>
        public ChannelNode(string text, string topic, string description) : base(text.Trim())
        {
            _topic = topic;
            _description = description;
        }

        public ChannelNode(string text, string topic, string ioType, string description) : base(text.Trim())
        {
            _topic = topic;
            _ioType = ioType;
            _description = description;
        }

        /// <summary>
        /// The parameter order differs from the field order. description2 to description4 come
        /// after plantNo and itemNo.
        /// </summary>
        public ChannelNode(string text, string topic, string ioType, string description,
            string plantNo, string itemNo, string description2, string description3, string description4) : base(text.Trim())
        {
            _topic = topic;
            _ioType = ioType;
            _description = description;

            _plantNo = plantNo;
            _itemNo = itemNo;
            _description2 = description2;
            _description3 = description3;
            _description4 = description4;
        }

        /// <summary>
        /// Always true, so the tree model treats this node as a leaf whatever its Nodes collection
        /// holds.
        /// </summary>
        public override bool IsLeaf
        {
            get { return true; }
        }
    }
}
