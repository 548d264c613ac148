namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// One topic offered by the data source.
    /// </summary>
    public class TopicInfo
    {
        public string topic;
        public string ioType;
        public string description;
    }
}
