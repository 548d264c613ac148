using System.Collections.Generic;

namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// A logging or alarm group: its name, update rate in whole seconds, and its channels.
    /// </summary>
    public class GroupView
    {
        public string name = string.Empty;
        public string updateRate = string.Empty;
        public string description = string.Empty;
        public List<ChannelData> channelList = new List<ChannelData>();
    }
}
