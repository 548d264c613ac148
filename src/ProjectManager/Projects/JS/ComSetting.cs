namespace ProjectManager.Projects.JS
{
    /// <summary>
    /// The COM port number of the GSM modem.
    /// </summary>
    public class ComSetting
    {
        public string comNo;
    }
}
