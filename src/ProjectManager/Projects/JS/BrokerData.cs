namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// Address of one MQ broker.
    /// </summary>
    public class BrokerData
    {
        public string ip;
        public string port;
    }
}
