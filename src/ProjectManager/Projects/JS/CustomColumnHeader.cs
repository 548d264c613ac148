namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// Custom column captions; an empty caption keeps the default one.
    /// </summary>
    public class CustomColumnHeader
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
