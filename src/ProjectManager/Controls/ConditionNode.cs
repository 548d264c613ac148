/*
 * Holds one comparison leaf for an Aga tree: a topic, an operator and a value, plus I/O type,
 * description, plant number and item number. The display text is trimmed before it reaches Node.
 * No constructor sets Description3, Description4, PlantNo or ItemNo, so they start null and change
 * only through their properties. Unlike ChannelNode, there is no Description2 or Condition
 * property.
 */
using System;
using Aga.Controls.Tree;

namespace ProjectManager.Controls
{
    public class ConditionNode : Node
    {
        private string _topic;
        private string _ioType;
        private string _operator;
        private string _value;
        private string _description;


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

        public string Operator
        {
            set { _operator = value; }
            get { return _operator; }
        }

        public string Value
        {
            set { _value = value; }
            get { return _value; }
        }

        public string Description
        {
            set { _description = value; }
            get { return _description; }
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
        /// Text must be non-null because it is trimmed before the base call. Operator, value and
        /// I/O type are left null.
        /// </summary>
        public ConditionNode(string text, string topic, string description) : base(text.Trim())
        {
            _topic = topic;
            _description = description;
        }

        /// <summary>
        /// The argument order is text, topic, Operator, value, ioType, description. Here ioType
        /// comes after the comparison parts, while in ChannelNode it comes before description.
        /// </summary>
        public ConditionNode(string text, string topic, string Operator, string value, string ioType, string description) : base(text.Trim())
        {
            _topic = topic;
            _operator = Operator;
            _value = value;
            _ioType = ioType;
            _description = description;
        }

        /// <summary>
        /// Fixed at true, so the node counts as a leaf regardless of its Nodes.
        /// </summary>
        public override bool IsLeaf
        {
            get { return true; }
        }
    }
}
