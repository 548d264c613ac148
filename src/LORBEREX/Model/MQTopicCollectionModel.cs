/*
 * Groups the channel nodes of the database project tree by their MQ topic. BuildTopicCollection
 * empties the map, walks two levels under the project root and files each ChannelNode under its
 * Topic, creating entries through AddTopic. The newest instance is published in a static field.
 */
using System.Collections.Generic;
using LORBEREX;
using ProjectManager.Controls;
using Aga.Controls.Tree;

namespace LORBEREX.Model
{
    public class TopicCollectionNode
    {
        // for update channel name
        public string topicName;
        /// <summary>
        /// Channel nodes that share topicName, in the order the tree walk met them.
        /// </summary>
        public List<Node> nodeCollection;

        public TopicCollectionNode(string name)
        {
            topicName = name;
            nodeCollection = new List<Node>();
        }
    }
    /// <summary>
    /// MQTopicCollectionModel for PlotMain control and RTPlotMain control
    /// </summary>
    public class MQTopicCollectionModel
    {
        private Dictionary<string, TopicCollectionNode> topicMap;
        /// <summary>
        /// Set by each constructor call, so it points at the newest instance.
        /// </summary>
        public static MQTopicCollectionModel Instance;
        private DBProjectTreeControl dbTree;
        public MQTopicCollectionModel()
        {
            Instance = this;
            topicMap = new Dictionary<string, TopicCollectionNode>();
            // Read once here; if the main form has no database tree yet, BuildTopicCollection
            // never does anything for this instance.
            dbTree = Globals.MainForm.DatabaseTree;
        }

        public Dictionary<string, TopicCollectionNode> TopicMap { get { return topicMap; } }

        /// <summary>
        /// Empties each node list before dropping the entries, so lists already handed out through
        /// TopicMap also end up empty.
        /// </summary>
        public void ClearNode()
        {
            foreach (string key in topicMap.Keys)
            {
                topicMap[key].nodeCollection.Clear();
            }
            TopicMap.Clear();
        }

        public void BuildTopicCollection()
        {
            if (dbTree == null)
            {
                return;
            }
            ClearNode();
            // Only children of the project root's children are visited, and only ChannelNode items
            // among them are kept; e.g. two channels with topic "t1" end up in one entry holding
            // both.
            foreach (Node dbNode in dbTree.DBProjectNode.Nodes)
            {
                foreach (Node subNode in dbNode.Nodes)
                {
                    ChannelNode cNode;
                    if ((cNode = subNode as ChannelNode) != null)
                    {
                        if (!TopicMap.ContainsKey(cNode.Topic)) AddTopic(cNode.Topic);
                        TopicMap[cNode.Topic].nodeCollection.Add(cNode);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any entry already stored under topicName, discarding the nodes it held.
        /// </summary>
        public TopicCollectionNode AddTopic(string topicName)
        {
            TopicCollectionNode node = new TopicCollectionNode(topicName);
            TopicMap[topicName] = node;
            return node;
        }
    }
}
