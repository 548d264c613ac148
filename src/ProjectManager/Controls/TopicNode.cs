/*
 * Holds topic data for a leaf in an Aga tree. It has the same fields and properties as
 * ChannelNode, but no Condition alias and no constructor for plant, item or extra descriptions.
 * PlantNo, ItemNo and Description2 to 4 stay null until their setters are called.
 */
using Aga.Controls.Tree;

namespace ProjectManager.Controls
{
    public class TopicNode : Node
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
        /// The text is trimmed before the base call, so null text is not allowed. The I/O type is
        /// left null.
        /// </summary>
        public TopicNode(string text, string topic, string description) : base(text.Trim())
        {
            _topic = topic;
            _description = description;
        }

        public TopicNode(string text, string topic, string ioType, string description) : base(text.Trim())
        {
            _topic = topic;
            _ioType = ioType;
            _description = description;
        }

        /// <summary>
        /// Always true, so the tree treats this node as a leaf whatever its Nodes collection
        /// contains.
        /// </summary>
        public override bool IsLeaf
        {
            get { return true; }
        }
    }
}
