namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// One tag of a group. For alarm groups description2 holds the alarm condition. Strings start
    /// empty, as a loaded channel has them when the file leaves them out.
    /// </summary>
    public class ChannelData
    {
        public string nickname = string.Empty;
        public string topic = string.Empty;
        public string ioType = string.Empty;
        public string plantNo = string.Empty;
        public string itemNo = string.Empty;
        public string description = string.Empty;
        public string description2 = string.Empty;
        public string description3 = string.Empty;
        public string description4 = string.Empty;
    }
}
